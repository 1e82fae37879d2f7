/*
 * Tests clsRenameFileOrDir with rules built by clsSetRenameFileOrDir, where each newRow adds an
 * old and a new string and DirAddress names the root. The first test covers renaming files, name
 * clashes and a missing root; the second covers renaming nested folders.
 */
using System;
using System.Data;
using System.IO;
using FileManageSystem;
using Xunit;

public class clsRenameFileOrDirTests
{
    [Fact]
    public void FindRenameFile_RenamesNamesHoldingEveryString_InRowOrder()
    {
        string strDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        string strFolder = Directory.CreateDirectory(Path.Combine(strDir, "A")).FullName;
        File.WriteAllText(Path.Combine(strFolder, "AB.txt"), "");
        File.WriteAllText(Path.Combine(strFolder, "A.txt"), "");
        File.WriteAllText(Path.Combine(strFolder, "xAB.txt"), "");
        File.WriteAllText(Path.Combine(strFolder, "xCC.txt"), "");
        clsSetRenameFileOrDir objSet = new clsSetRenameFileOrDir();
        objSet.DirAddress = strDir;
        // Rules apply in row order, so AB.txt becomes BB.txt and then CC.txt. A.txt lacks "B" and
        // stays unchanged, since only names holding every old string are renamed.
        objSet.newRow("A", "B");
        objSet.newRow("B", "C");

        DataTable dtSummary = new clsRenameFileOrDir().findRenameFile(objSet).Tables["Summary"];

        Assert.Equal(2, dtSummary.Rows.Count);
        Assert.Equal("CC.txt", dtSummary.Select("clNum = 'AB.txt'")[0]["clNewNum"]);
        // xAB.txt would become xCC.txt, which already exists, so the row reports "文件已存在" as its
        // new name and the file keeps its old name.
        Assert.Equal("文件已存在", dtSummary.Select("clNum = 'xAB.txt'")[0]["clNewNum"]);
        string[] arrNames = Array.ConvertAll(Directory.GetFiles(strFolder), Path.GetFileName);
        Array.Sort(arrNames, StringComparer.Ordinal);
        // Folder "A" keeps its name, since findRenameFile renames files only.
        Assert.Equal(new[] { "A.txt", "CC.txt", "xAB.txt", "xCC.txt" }, arrNames);
        objSet.DirAddress = Path.Combine(strDir, "none");
        Assert.Equal("试题所在的主目录地址不存在", Assert.Throws<Exception>(() => new clsRenameFileOrDir().findRenameFile(objSet)).Message);
        Directory.Delete(strDir, true);
    }

    [Fact]
    public void FindRenameDir_RenamesFolderAndTheFolderInsideIt()
    {
        string strDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        Directory.CreateDirectory(Path.Combine(strDir, "oldA", "subA"));
        clsSetRenameFileOrDir objSet = new clsSetRenameFileOrDir();
        objSet.DirAddress = strDir;
        objSet.newRow("A", "B");

        DataTable dtSummary = new clsRenameFileOrDir().findRenameDir(objSet).Tables["Summary"];

        // Each row holds the old name, the new name and the new full path. The parent is renamed
        // first, so the child's path already runs through oldB.
        Assert.Equal(new object[] { "oldA", "oldB", Path.Combine(strDir, "oldB") }, dtSummary.Rows[0].ItemArray);
        Assert.Equal(new object[] { "subA", "subB", Path.Combine(strDir, "oldB", "subB") }, dtSummary.Rows[1].ItemArray);
        Assert.True(Directory.Exists(Path.Combine(strDir, "oldB", "subB")));
        Directory.Delete(strDir, true);
    }
}
