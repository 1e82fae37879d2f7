/*
 * Renames files or folders under a folder by replacing text in their names, as set in a
 * clsSetRenameFileOrDir. findRenameFile and findRenameDir list every file or folder recursively
 * and keep the bare names in an array aligned with the full paths. renameFile or renameDir then
 * renames an entry only when its name contains every search text in PointSet, applying the
 * replacements in row order and moving the item within its own folder. Each returns a DataSet
 * holding one table named Summary.
 */
using System;
using System.IO;
using System.Data;

namespace FileManageSystem
{
    public class clsRenameFileOrDir
    {
        /// <summary>
        /// 查找文件名相关内容重命名
        /// </summary>
        /// <param name="objSet">重命名设定</param>
        public DataSet findRenameFile(clsSetRenameFileOrDir objSet)
        {
            if (!Directory.Exists(objSet.DirAddress))
            {
                throw new Exception("试题所在的主目录地址不存在");
            }
            string[] arrFilesAddressList = Directory.GetFiles(objSet.DirAddress, "*", SearchOption.AllDirectories);
            //获取到的是全路径，需要换成文件名
            string[] arrNumList = (string[])arrFilesAddressList.Clone();
            for (int i = 0; i <= arrNumList.Length - 1; i++)
            {
                // Keeps only the text after the last separator. For "C:\a\b\x.txt" on Windows
                // this yields "x.txt". The extension is part of the name and can be replaced
                // too.
                arrNumList[i] = arrNumList[i].Substring(arrNumList[i].LastIndexOf(Path.DirectorySeparatorChar) + 1);
            }

            DataSet dsReturn = renameFile(arrNumList, arrFilesAddressList, objSet);
            return dsReturn;
        }

        /// <summary>
        /// 查找目录名相关内容重命名
        /// </summary>
        /// <param name="objSet">重命名设定</param>
        public DataSet findRenameDir(clsSetRenameFileOrDir objSet)
        {
            if (!Directory.Exists(objSet.DirAddress))
            {
                throw new Exception("试题所在的主目录地址不存在");
            }
            // The list is parent-first. Once a parent is renamed, renameDir moves the stored paths
            // of its children under the new name, so they are renamed too.
            string[] arrFilesAddressList = Directory.GetDirectories(objSet.DirAddress, "*", SearchOption.AllDirectories);
            //获取到的是全路径，需要换成文件名
            string[] arrNumList = (string[])arrFilesAddressList.Clone();
            for (int i = 0; i <= arrNumList.Length - 1; i++)
            {
                arrNumList[i] = arrNumList[i].Substring(arrNumList[i].LastIndexOf(Path.DirectorySeparatorChar) + 1);
            }

            DataSet dsReturn = renameDir(arrNumList, arrFilesAddressList, objSet);
            return dsReturn;
        }

        /// <summary>
        /// Summary columns: clNum is the old name, clNewNum the new name or 文件已存在 (file already
        /// exists) when the target is taken, and clFileAddress the target path in both cases.
        /// </summary>
        private DataSet renameFile(string[] arrNumList, string[] arrFilesAddressList, clsSetRenameFileOrDir objSet)
        {
            DataSet dsReturn = new DataSet();
            DataTable myDataTable = new DataTable("Summary");
            myDataTable.Columns.Add("clNum", typeof(string));
            myDataTable.Columns.Add("clNewNum", typeof(string));
            myDataTable.Columns.Add("clFileAddress", typeof(string));
            for (int i = 0; i <= arrFilesAddressList.Length - 1; i++)
            {
                //是否进行主数据替换
                bool isReplace = true;
                //若排查列表里的项在源文件中不能找到则不进行替换

                //判断符合替换条件
                if (File.Exists(arrFilesAddressList[i]))
                {
                    // The test is a case-sensitive IndexOf on the name alone, so folder names in
                    // the path never match. With an empty PointSet, nothing is rejected and the
                    // new name equals the old, so the check below reports 文件已存在 without moving. An
                    // empty search text passes here but makes string.Replace throw
                    // ArgumentException below.
                    foreach (DataRow row in objSet.PointSet.Rows)
                    {
                        string strPoint = row["clSetPoint"].ToString();
                        string strNum = arrNumList[i];
                        if (strNum.IndexOf(strPoint) < 0)
                        {
                            isReplace = false;
                            break;
                        }
                    }
                }
                else
                {
                    isReplace = false;
                }

                //符合条件则进行替换

                if (isReplace)
                {
                    string strNumNew = arrNumList[i];
                    foreach (DataRow row in objSet.PointSet.Rows)
                    {
                        string strPoint = row["clSetPoint"].ToString();
                        string strScore = row["clSetScore"].ToString();
                        // Replacements apply in row order, each on the previous result. With rows
                        // ("a"→"b") and ("b"→"c"), "ab.txt" becomes "cc.txt".
                        strNumNew = strNumNew.Replace(strPoint, strScore);
                    }
                    // Only the name changes. The new path keeps the original folder, up to and
                    // including its last separator.
                    string strNewAddress = arrFilesAddressList[i].Substring(0, arrFilesAddressList[i].LastIndexOf(Path.DirectorySeparatorChar) + 1) + strNumNew;
                    DataRow myDataRow = myDataTable.NewRow();
                    myDataRow["clNum"] = arrNumList[i];
                    // Any existing file at the target blocks the move, so nothing is overwritten;
                    // the row still records the target path.
                    if (File.Exists(strNewAddress))
                    {
                        myDataRow["clNewNum"] = "文件已存在";
                    }
                    else
                    {
                        File.Move(arrFilesAddressList[i], strNewAddress);
                        myDataRow["clNewNum"] = strNumNew;
                    }

                    myDataRow["clFileAddress"] = strNewAddress;
                    myDataTable.Rows.Add(myDataRow);
                }

            }
            dsReturn.Tables.Add(myDataTable);
            return dsReturn;
        }

        /// <summary>
        /// Works like renameFile but on folders, checking directories instead of files.
        /// arrFilesAddressList is updated in place as parents move, which also changes the array
        /// findRenameDir passed in.
        /// </summary>
        private DataSet renameDir(string[] arrNumList, string[] arrFilesAddressList, clsSetRenameFileOrDir objSet)
        {
            DataSet dsReturn = new DataSet();
            DataTable myDataTable = new DataTable("Summary");
            myDataTable.Columns.Add("clNum", typeof(string));
            myDataTable.Columns.Add("clNewNum", typeof(string));
            myDataTable.Columns.Add("clFileAddress", typeof(string));
            for (int i = 0; i <= arrFilesAddressList.Length - 1; i++)
            {
                //是否进行主数据替换
                bool isReplace = true;
                //若排查列表里的项在源文件中不能找到则不进行替换

                //判断符合替换条件
                if (Directory.Exists(arrFilesAddressList[i]))
                {
                    foreach (DataRow row in objSet.PointSet.Rows)
                    {
                        string strPoint = row["clSetPoint"].ToString();
                        string strNum = arrNumList[i];
                        if (strNum.IndexOf(strPoint) < 0)
                        {
                            isReplace = false;
                            break;
                        }
                    }
                }
                else
                {
                    isReplace = false;
                }

                //符合条件则进行替换

                if (isReplace)
                {
                    string strNumNew = arrNumList[i];
                    foreach (DataRow row in objSet.PointSet.Rows)
                    {
                        string strPoint = row["clSetPoint"].ToString();
                        string strScore = row["clSetScore"].ToString();
                        strNumNew = strNumNew.Replace(strPoint, strScore);
                    }
                    string strNewAddress = arrFilesAddressList[i].Substring(0, arrFilesAddressList[i].LastIndexOf(Path.DirectorySeparatorChar) + 1) + strNumNew;
                    DataRow myDataRow = myDataTable.NewRow();
                    myDataRow["clNum"] = arrNumList[i];
                    if (Directory.Exists(strNewAddress))
                    {
                        myDataRow["clNewNum"] = "文件已存在";
                    }
                    else
                    {
                        Directory.Move(arrFilesAddressList[i], strNewAddress);
                        // The folders below the renamed one now stand under its new name.
                        for (int j = i + 1; j <= arrFilesAddressList.Length - 1; j++)
                        {
                            if (arrFilesAddressList[j].StartsWith(arrFilesAddressList[i] + Path.DirectorySeparatorChar))
                            {
                                // Example: after R\a moves to R\c, the later entry R\a\b becomes
                                // R\c\b. The separator in the StartsWith test keeps a sibling like
                                // R\ab from matching R\a. The names in arrNumList stay valid
                                // because only the parent part of each path changes.
                                arrFilesAddressList[j] = strNewAddress + arrFilesAddressList[j].Substring(arrFilesAddressList[i].Length);
                            }
                        }
                        myDataRow["clNewNum"] = strNumNew;
                    }

                    myDataRow["clFileAddress"] = strNewAddress;
                    myDataTable.Rows.Add(myDataRow);
                }

            }
            dsReturn.Tables.Add(myDataTable);
            return dsReturn;
        }
    }
}
