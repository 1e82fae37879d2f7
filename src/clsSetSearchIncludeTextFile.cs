/*
 * Holds the settings for finding files by their text: a folder, a file name, option flags, and a
 * PointSet table whose single clSetPoint column lists the texts to search for.
 */
using System.Data;
namespace FileManageSystem
{
    /// <summary>
    /// 查找包含文本内容的文件相关设定
    /// </summary>
    public class clsSetSearchIncludeTextFile
    {
        //查找目录
        public string DirAddress;
        //查找文件名
        public string FileName;

        //查找文本相关内容数据集

        public DataTable PointSet;
        //忽略空白

        public bool isIgnoreSpace;

        public bool isCheckCopy;

        /// <summary>
        /// 忽略大小写
        /// </summary>
        public bool isIgnoreUpper;

        /// <summary>
        /// 查找相关设定信息
        /// </summary>
        public clsSetSearchIncludeTextFile()
        {

            // PointSet starts empty; each newRow call appends one search text at the end.
            PointSet = new DataTable();
            PointSet.Columns.Add("clSetPoint", typeof(string));

        }

        /// <summary>
        /// 向查询列表中增加数据
        /// </summary>
        /// <param name="strPoint">查询内容</param>
        public void newRow(string strPoint)
        {

            DataRow myDataRow = PointSet.NewRow();
            myDataRow["clSetPoint"] = strPoint;
            PointSet.Rows.Add(myDataRow);
        }
    }
}
