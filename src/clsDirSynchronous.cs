/*
 * Makes a second folder tree match a first one. Files missing from the second tree are copied in,
 * older copies are overwritten when updating is asked for, and files and folders that exist only
 * in the second tree are deleted. synchronousDir checks and trims both roots, lists the files and
 * hands them to searchDefferentFileAndCopy. It then lists the folders again and passes them to
 * searchDefferentDirAndCopy and searchDefferentDirAndDelete. Each helper returns a table with the
 * same four string columns, and synchronousDir joins the three into one report; isWriteTimeNewer
 * decides whether an existing copy is stale.
 */
using System;
using System.IO;
using System.Data;

namespace FileManageSystem
{
    /// <summary>
    /// The class has no fields, so each call depends only on its arguments and the file system.
    /// </summary>
    public class clsDirSynchronous
    {
        /// <summary>
        /// Returns one table of all changes made: file rows first, then created folders, then
        /// deleted folders. The home root is only read and the sub root is changed. isUpdate
        /// controls only whether existing files are overwritten; missing files are copied and extra
        /// ones deleted either way.
        /// </summary>
        public DataTable synchronousDir(string strHomeDirAddress, string strSubDirAddress, bool isUpdate)
        {
            // A missing root throws before any copy or delete happens.
            if (!Directory.Exists(strHomeDirAddress))
            {
                throw new Exception("主目录地址不存在");
            }
            if (!Directory.Exists(strSubDirAddress))
            {
                throw new Exception("次目录地址不存在");
            }
            // Trailing separators are stripped so the prefix lengths used in the Substring calls
            // below match. A drive root like "C:\" becomes "C:", so the listings below add the
            // separator back to list the root and not the drive's current folder.
            while (strHomeDirAddress.Substring(strHomeDirAddress.Length - 1) == Path.DirectorySeparatorChar.ToString())
            {
                //去除多余的"\\"
                strHomeDirAddress = strHomeDirAddress.Substring(0, strHomeDirAddress.Length - 1);
            }
            while (strSubDirAddress.Substring(strSubDirAddress.Length - 1) == Path.DirectorySeparatorChar.ToString())
            {
                //去除多余的"\\"
                strSubDirAddress = strSubDirAddress.Substring(0, strSubDirAddress.Length - 1);
            }
            //文件同步
            string[] arrHomeFilesAddressList = Directory.GetFiles(strHomeDirAddress + Path.DirectorySeparatorChar, "*", SearchOption.AllDirectories);
            // Both file lists are taken before any change, so the delete pass sees the sub tree as
            // it was before copying.
            string[] arrSubFilesAddressList = Directory.GetFiles(strSubDirAddress + Path.DirectorySeparatorChar, "*", SearchOption.AllDirectories);
            DataTable dtFilesSummary = searchDefferentFileAndCopy(strHomeDirAddress, strSubDirAddress, arrHomeFilesAddressList, arrSubFilesAddressList, isUpdate);

            //目录同步
            string[] arrHomeDirAddressList = Directory.GetDirectories(strHomeDirAddress + Path.DirectorySeparatorChar, "*", SearchOption.AllDirectories);
            string[] arrSubDirAddressList = Directory.GetDirectories(strSubDirAddress + Path.DirectorySeparatorChar, "*", SearchOption.AllDirectories);
            // Because the file pass creates every parent of a copied file, this step only adds
            // home folders that have no file anywhere beneath them.
            DataTable dtDirAddSummary = searchDefferentDirAndCopy(strHomeDirAddress, strSubDirAddress, arrHomeDirAddressList, arrSubDirAddressList);
            // Deletion is recursive, so a listed folder inside one already removed fails its
            // Exists check and is skipped rather than reported twice.
            DataTable dtDirDeleteSummary = searchDefferentDirAndDelete(strHomeDirAddress, strSubDirAddress, arrHomeDirAddressList, arrSubDirAddressList);

            // Clone copies only the columns; ImportRow relies on the three tables sharing that
            // schema to carry every value over.
            DataTable dtReturn = dtFilesSummary.Clone();
            foreach(DataRow row in dtFilesSummary.Rows)
            {
                dtReturn.ImportRow(row);
            }
            foreach (DataRow row in dtDirAddSummary.Rows)
            {
                dtReturn.ImportRow(row);
            }
            foreach (DataRow row in dtDirDeleteSummary.Rows)
            {
                dtReturn.ImportRow(row);
            }


            return dtReturn;
        }

        /// <summary>
        /// 判断文件是否需要更新
        /// </summary>
        public bool isWriteTimeNewer(string strFileHome, string strFileSub)
        {
            // True only when both files exist and the home file was last written at least 2
            // seconds after the sub file. Home written 3 s later gives true, 1 s later gives
            // false, and a newer sub copy gives a negative difference and false.
            FileInfo fileinfoHome = new FileInfo(strFileHome);
            FileInfo fileinfoSub = new FileInfo(strFileSub);
            if (fileinfoHome.Exists && fileinfoSub.Exists)
            {
                //写入时间比较
                if ((fileinfoHome.LastWriteTime - fileinfoSub.LastWriteTime).TotalSeconds>=2)
                {
                    //源文件写入时间较新
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 查找不同的文件进行复制
        /// </summary>
        private DataTable searchDefferentFileAndCopy(string strHomeDirAddress, string strSubDirAddress, string[] arrHomeFilesAddressList, string[] arrSubFilesAddressList, bool isUpdate)
        {
            // clNum holds the bare name and clDefferent the change label (新增 added, 更新 updated, 删除
            // deleted). The last two columns hold the home and sub paths, with the home path empty
            // for deletions.
            DataTable myDataTable = new DataTable();
            //文件名、文件新旧状态（新增、更新、删除）、主文件完整地址、次文件完整地址
            myDataTable.Columns.Add("clNum", typeof(string));
            myDataTable.Columns.Add("clDefferent", typeof(string));
            myDataTable.Columns.Add("clHomeFileAddress", typeof(string));
            myDataTable.Columns.Add("clSubFileAddress", typeof(string));

            //主目录新增文件和跟新文件的处理
            for (int i = 0; i <= arrHomeFilesAddressList.Length - 1; i++)
            {
                //过滤空数据
                if (arrHomeFilesAddressList[i] != "")
                {
                    //生成待判断文件完整路径
                    string strSubFileAddress = strSubDirAddress + arrHomeFilesAddressList[i].Substring(strHomeDirAddress.Length);
                    // The sub path swaps the home root prefix for the sub root. With home D:\A,
                    // sub E:\B and file D:\A\x\y.txt, cutting 4 characters leaves \x\y.txt, giving
                    // E:\B\x\y.txt. This needs both roots stripped of trailing separators.
                    if (File.Exists(arrHomeFilesAddressList[i]) && !File.Exists(strSubFileAddress))
                    {
                        //复制目录文件
                        string strSubDir = Path.GetDirectoryName(strSubFileAddress);
                        // CreateDirectory makes every missing level; without this, File.Copy would
                        // fail for a file in a folder the sub tree lacks.
                        if (!Directory.Exists(strSubDir))
                        {
                            Directory.CreateDirectory(strSubDir);
                        }
                        File.Copy(arrHomeFilesAddressList[i], strSubFileAddress,true);

                        //将进行了改动的文件生成列表
                        DataRow myDataRow = myDataTable.NewRow();
                        // The name is the text after the last separator, e.g. y.txt from
                        // D:\A\x\y.txt.
                        myDataRow["clNum"] = arrHomeFilesAddressList[i].Substring(arrHomeFilesAddressList[i].LastIndexOf(Path.DirectorySeparatorChar)+1);
                        myDataRow["clDefferent"] = "新增";
                        myDataRow["clHomeFileAddress"] = arrHomeFilesAddressList[i];
                        myDataRow["clSubFileAddress"] = strSubFileAddress;
                        myDataTable.Rows.Add(myDataRow);
                    }
                    else if (File.Exists(arrHomeFilesAddressList[i]) && File.Exists(strSubFileAddress))
                    {
                        // An existing file is overwritten only when updating is on and the home
                        // copy is newer; otherwise it adds no row.
                        if (isUpdate && isWriteTimeNewer(arrHomeFilesAddressList[i], strSubFileAddress))
                        {
                            //源文件比次文件写入时间更新
                            File.Copy(arrHomeFilesAddressList[i], strSubFileAddress, true);
                            //将进行了改动的文件生成列表
                            DataRow myDataRow = myDataTable.NewRow();
                            myDataRow["clNum"] = arrHomeFilesAddressList[i].Substring(arrHomeFilesAddressList[i].LastIndexOf(Path.DirectorySeparatorChar) + 1);
                            myDataRow["clDefferent"] = "更新";
                            myDataRow["clHomeFileAddress"] = arrHomeFilesAddressList[i];
                            myDataRow["clSubFileAddress"] = strSubFileAddress;
                            myDataTable.Rows.Add(myDataRow);
                        }
                    }
                }
            }

            //次目录删除文件的处理
            for (int i = 0; i <= arrSubFilesAddressList.Length - 1; i++)
            {
                //过滤空数据
                if (arrSubFilesAddressList[i] != "")
                {
                    //生成待判断文件完整路径
                    string strHomeFileAddress = strHomeDirAddress + arrSubFilesAddressList[i].Substring(strSubDirAddress.Length);
                    // This is the same mapping in reverse: a sub file with no home counterpart is
                    // deleted.
                    if (File.Exists(arrSubFilesAddressList[i]) && !File.Exists(strHomeFileAddress))
                    {
                        //删除目录文件
                        File.Delete(arrSubFilesAddressList[i]);
                        DataRow myDataRow = myDataTable.NewRow();
                        myDataRow["clNum"] = arrSubFilesAddressList[i].Substring(arrSubFilesAddressList[i].LastIndexOf(Path.DirectorySeparatorChar) + 1);
                        myDataRow["clDefferent"] = "删除";
                        myDataRow["clHomeFileAddress"] = "";
                        myDataRow["clSubFileAddress"] = arrSubFilesAddressList[i];
                        myDataTable.Rows.Add(myDataRow);
                    }
                }
            }

            return myDataTable;
        }

        /// <summary>
        /// 查找不同的文件夹进行复制
        /// </summary>
        private DataTable searchDefferentDirAndCopy(string strHomeDirAddress, string strSubDirAddress, string[] arrHomeFilesAddressList, string[] arrSubFilesAddressList)
        {
            // Both arrays here hold folder paths, whatever their names say, and only the home list
            // is read. The columns match the file report so the rows can be merged.
            DataTable myDataTable = new DataTable();
            //文件名、文件新旧状态（新增、更新、删除）、主文件完整地址、次文件完整地址
            myDataTable.Columns.Add("clNum", typeof(string));
            myDataTable.Columns.Add("clDefferent", typeof(string));
            myDataTable.Columns.Add("clHomeFileAddress", typeof(string));
            myDataTable.Columns.Add("clSubFileAddress", typeof(string));

            //主目录新增文件的处理
            for (int i = 0; i <= arrHomeFilesAddressList.Length - 1; i++)
            {
                //过滤空数据
                if (arrHomeFilesAddressList[i] != "")
                {
                    //生成待判断文件夹完整路径
                    string strSubFileAddress = strSubDirAddress + arrHomeFilesAddressList[i].Substring(strHomeDirAddress.Length);
                    // CreateDirectory also makes missing parents. If a child entry comes before
                    // its parent, the parent is created with it and then gets no row of its own.
                    if (Directory.Exists(arrHomeFilesAddressList[i]) && !Directory.Exists(strSubFileAddress))
                    {
                        //复制目录文件夹
                        Directory.CreateDirectory(strSubFileAddress);

                        //将进行了改动的文件夹生成列表
                        DataRow myDataRow = myDataTable.NewRow();
                        myDataRow["clNum"] = arrHomeFilesAddressList[i].Substring(arrHomeFilesAddressList[i].LastIndexOf(Path.DirectorySeparatorChar) + 1);
                        myDataRow["clDefferent"] = "新增";
                        myDataRow["clHomeFileAddress"] = arrHomeFilesAddressList[i];
                        myDataRow["clSubFileAddress"] = strSubFileAddress;
                        myDataTable.Rows.Add(myDataRow);
                    }
                }
            }
            return myDataTable;
        }

        /// <summary>
        /// 查找不同的文件夹进行删除
        /// </summary>
        private DataTable searchDefferentDirAndDelete(string strHomeDirAddress, string strSubDirAddress, string[] arrHomeFilesAddressList, string[] arrSubFilesAddressList)
        {
            // Only the sub list is read: each sub folder with no home counterpart is deleted with
            // its contents.
            DataTable myDataTable = new DataTable();
            //文件名、文件新旧状态（新增、更新、删除）、主文件完整地址、次文件完整地址
            myDataTable.Columns.Add("clNum", typeof(string));
            myDataTable.Columns.Add("clDefferent", typeof(string));
            myDataTable.Columns.Add("clHomeFileAddress", typeof(string));
            myDataTable.Columns.Add("clSubFileAddress", typeof(string));

            //次目录文件夹删除的处理
            for (int i = 0; i <= arrSubFilesAddressList.Length - 1; i++)
            {
                //过滤空数据
                if (arrSubFilesAddressList[i] != "")
                {
                    //生成待判断文件夹完整路径
                    string strHomeFileAddress = strHomeDirAddress + arrSubFilesAddressList[i].Substring(strSubDirAddress.Length);
                    // With home D:\A, sub E:\B and folder E:\B\old, the path checked is D:\A\old.
                    if (Directory.Exists(arrSubFilesAddressList[i]) && !Directory.Exists(strHomeFileAddress))
                    {
                        //删除目录文件夹
                        Directory.Delete(arrSubFilesAddressList[i], true);
                        DataRow myDataRow = myDataTable.NewRow();
                        myDataRow["clNum"] = arrSubFilesAddressList[i].Substring(arrSubFilesAddressList[i].LastIndexOf(Path.DirectorySeparatorChar) + 1);
                        myDataRow["clDefferent"] = "删除";
                        myDataRow["clHomeFileAddress"] = "";
                        myDataRow["clSubFileAddress"] = arrSubFilesAddressList[i];
                        myDataTable.Rows.Add(myDataRow);
                    }
                }
            }

            return myDataTable;
        }
    }
}
