/*
 * Checks clsFile.CheckIsTextFile on three temp files, expecting a zero byte to mark a file as
 * binary and a zero-length file to count as text.
 */
using System.IO;
using FileManageSystem;
using Xunit;

public class clsFileTests
{
    [Fact]
    public void CheckIsTextFile_ZeroByteMeansBinary_EmptyIsText()
    {
        string strDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        File.WriteAllText(Path.Combine(strDir, "a.txt"), "文本 text\r\n");
        // Letters A and B, then a zero byte, then C.
        File.WriteAllBytes(Path.Combine(strDir, "b.bin"), new byte[] { 65, 66, 0, 67 });
        File.WriteAllBytes(Path.Combine(strDir, "c.txt"), new byte[0]);

        Assert.True(clsFile.CheckIsTextFile(Path.Combine(strDir, "a.txt")));
        Assert.False(clsFile.CheckIsTextFile(Path.Combine(strDir, "b.bin")));
        Assert.True(clsFile.CheckIsTextFile(Path.Combine(strDir, "c.txt")));
        Directory.Delete(strDir, true);
    }
}
