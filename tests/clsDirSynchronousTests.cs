/*
 * xUnit tests for clsDirSynchronous.synchronousDir. Each test builds a fresh temp root holding a
 * home folder "h" and a sub folder "s", runs the sync, then checks both the returned summary
 * DataTable and what is on disk afterwards. Each test removes its temp root at the end. The first
 * test covers adding, updating and deleting files and folders. The second covers the update
 * conditions, and the third covers missing folders and a trailing separator.
 */
using System;
using System.Data;
using System.IO;
using FileManageSystem;
using Xunit;

public class clsDirSynchronousTests
{
    [Fact]
    public void SynchronousDir_MirrorsHomeIntoSub()
    {
        string strDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        string strHome = Directory.CreateDirectory(Path.Combine(strDir, "h")).FullName;
        string strSub = Directory.CreateDirectory(Path.Combine(strDir, "s")).FullName;
        Directory.CreateDirectory(Path.Combine(strHome, "a"));
        File.WriteAllText(Path.Combine(strHome, "a", "x.txt"), "x");
        File.WriteAllText(Path.Combine(strHome, "upd.txt"), "new");
        File.WriteAllText(Path.Combine(strSub, "upd.txt"), "old");
        // Backdates the sub copy by 3 seconds so it is older than the home copy; the second test
        // shows that a 1-second gap does not cause an update.
        File.SetLastWriteTime(Path.Combine(strSub, "upd.txt"), DateTime.Now.AddSeconds(-3));
        // Exists only in the sub folder, so it is expected to be deleted.
        File.WriteAllText(Path.Combine(strSub, "only.txt"), "o");
        // An empty folder only in home is expected to be created in sub and reported.
        Directory.CreateDirectory(Path.Combine(strHome, "empty"));
        // A folder only in sub is expected to be removed.
        Directory.CreateDirectory(Path.Combine(strSub, "gone"));

        DataTable dtSummary = new clsDirSynchronous().synchronousDir(strHome, strSub, true);

        // Five rows: x.txt added, upd.txt updated, only.txt, empty and gone; the new folder "a"
        // gets no row of its own even though x.txt lands inside it.
        Assert.Equal(5, dtSummary.Rows.Count);
        // clNum holds the bare file name, not the path relative to home. Rows 0 and 1 are looked
        // up by name because their order is not asserted, while rows 2 to 4 are checked by index.
        DataRow rowNew = dtSummary.Select("clNum = 'x.txt'")[0];
        Assert.Equal("新增", rowNew["clDefferent"]);
        Assert.Equal(Path.Combine(strHome, "a", "x.txt"), rowNew["clHomeFileAddress"]);
        Assert.Equal(Path.Combine(strSub, "a", "x.txt"), rowNew["clSubFileAddress"]);
        Assert.Equal("x", File.ReadAllText(Path.Combine(strSub, "a", "x.txt")));
        Assert.Equal("更新", dtSummary.Select("clNum = 'upd.txt'")[0]["clDefferent"]);
        Assert.Equal("new", File.ReadAllText(Path.Combine(strSub, "upd.txt")));
        // Deletions are reported as "删除", additions as "新增" and updates as "更新".
        Assert.Equal(new object[] { "only.txt", "删除" }, new[] { dtSummary.Rows[2]["clNum"], dtSummary.Rows[2]["clDefferent"] });
        Assert.False(File.Exists(Path.Combine(strSub, "only.txt")));
        Assert.Equal(new object[] { "empty", "新增" }, new[] { dtSummary.Rows[3]["clNum"], dtSummary.Rows[3]["clDefferent"] });
        Assert.True(Directory.Exists(Path.Combine(strSub, "empty")));
        Assert.Equal(new object[] { "gone", "删除" }, new[] { dtSummary.Rows[4]["clNum"], dtSummary.Rows[4]["clDefferent"] });
        Assert.False(Directory.Exists(Path.Combine(strSub, "gone")));
        Directory.Delete(strDir, true);
    }

    [Fact]
    public void SynchronousDir_UpdatesOnlyWithIsUpdateAndTwoSecondsNewer()
    {
        string strDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        string strHome = Directory.CreateDirectory(Path.Combine(strDir, "h")).FullName;
        string strSub = Directory.CreateDirectory(Path.Combine(strDir, "s")).FullName;
        File.WriteAllText(Path.Combine(strHome, "f.txt"), "new");
        File.WriteAllText(Path.Combine(strSub, "f.txt"), "old");
        DateTime dtHome = File.GetLastWriteTime(Path.Combine(strHome, "f.txt"));

        // The sub copy is 10 seconds older but isUpdate is false, and no rows come back, so the
        // flag alone holds updates back.
        File.SetLastWriteTime(Path.Combine(strSub, "f.txt"), dtHome.AddSeconds(-10));
        Assert.Empty(new clsDirSynchronous().synchronousDir(strHome, strSub, false).Rows);
        // Now isUpdate is true but the gap is only 1 second, still too small; the content check
        // afterwards shows neither call rewrote the file.
        File.SetLastWriteTime(Path.Combine(strSub, "f.txt"), dtHome.AddSeconds(-1));
        Assert.Empty(new clsDirSynchronous().synchronousDir(strHome, strSub, true).Rows);
        Assert.Equal("old", File.ReadAllText(Path.Combine(strSub, "f.txt")));
        Directory.Delete(strDir, true);
    }

    [Fact]
    public void SynchronousDir_AbsentFolderThrows_TrailingSeparatorGivesSameMirror()
    {
        string strDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        string strHome = Directory.CreateDirectory(Path.Combine(strDir, "h")).FullName;
        string strSub = Directory.CreateDirectory(Path.Combine(strDir, "s")).FullName;
        string strAbsent = Path.Combine(strDir, "none");
        Directory.CreateDirectory(Path.Combine(strHome, "a"));
        File.WriteAllText(Path.Combine(strHome, "a", "x.txt"), "x");

        // Assert.Throws needs the exact type, so both failures must be plain Exception, and home
        // and sub each have their own message.
        Assert.Equal("主目录地址不存在", Assert.Throws<Exception>(() => new clsDirSynchronous().synchronousDir(strAbsent, strSub, true)).Message);
        Assert.Equal("次目录地址不存在", Assert.Throws<Exception>(() => new clsDirSynchronous().synchronousDir(strHome, strAbsent, true)).Message);
        // A trailing separator on home must not change relative paths: the copy still lands at
        // s/a/x.txt and is reported in the first row.
        DataTable dtSummary = new clsDirSynchronous().synchronousDir(strHome + Path.DirectorySeparatorChar, strSub, true);
        Assert.Equal("x.txt", dtSummary.Rows[0]["clNum"]);
        Assert.Equal(Path.Combine(strSub, "a", "x.txt"), dtSummary.Rows[0]["clSubFileAddress"]);
        Assert.True(File.Exists(Path.Combine(strSub, "a", "x.txt")));
        Directory.Delete(strDir, true);
    }
}
