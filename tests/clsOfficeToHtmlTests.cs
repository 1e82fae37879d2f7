using System;
using System.IO;
using FileManageSystem;
using Xunit;

public class clsOfficeToHtmlTests
{
    [Fact]
    public void GetPathByPptToHTML_WritesHtml_MissingSourceFails()
    {
        string strDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        string strPpt = Path.Combine(strDir, "slides.ppt");
        string strHtml = Path.Combine(strDir, "slides.html");
        File.WriteAllBytes(strPpt, new byte[] { 1, 2, 3 });

        Assert.True(new clsOfficeToHtml().GetPathByPptToHTML(strPpt, strHtml));
        Assert.Contains("slides.ppt", File.ReadAllText(strHtml));
        Assert.ThrowsAny<Exception>(() => new clsOfficeToHtml().GetPathByPptToHTML(Path.Combine(strDir, "none.ppt"), strHtml));
        Directory.Delete(strDir, true);
    }

    [Fact]
    public void WordAndExcel_StopBeforeOfficeIsStarted()
    {
        clsOfficeToHtml objOffice = new clsOfficeToHtml();
        string strAbsent = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        Assert.Equal("主目录地址不存在", Assert.Throws<Exception>(() => objOffice.translateWordToHtml(strAbsent)).Message);
        Assert.Equal("试题所在的主目录地址不存在", Assert.Throws<Exception>(() => objOffice.translateExcelToHtml(strAbsent)).Message);
        // Each index has either an empty source or an empty target entry, and no conversion rows
        // are expected.
        Assert.Empty(objOffice.wordToHtml(new[] { "a.doc", "b.doc" }, new[] { "", "b.doc" }, new[] { "a.html", "" }).Rows);
        Assert.Empty(objOffice.excelToHtml(new[] { "a.xls", "b.xls" }, new[] { "", "b.xls" }, new[] { "a.html", "" }).Rows);
        Assert.Equal("文件路径错误！", Assert.Throws<Exception>(() => objOffice.GetPathByDocToHTML("", "a.html")).Message);
    }
}
