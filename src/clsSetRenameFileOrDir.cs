/*
 * Holds the settings for a rename pass: the folder to work in, and a PointSet table whose rows
 * pair a text to find (clSetPoint) with its replacement (clSetScore). newRow appends a pair, and
 * the rows are applied in the order they were added.
 */
using System.Data;

namespace FileManageSystem
{
    /// <summary>
    /// 重命名文件或目录相关设定
    /// </summary>
    public class clsSetRenameFileOrDir
    {
        //重命名所在目录

        public string DirAddress;

        //排查列表与对应（等价）项数据集
        public DataTable PointSet;

        /// <summary>
        /// 忽略空白
        /// </summary>
        public bool isIgnoreSpace;

        /// <summary>
        /// 忽略大小写
        /// </summary>
        public bool isIgnoreUpper;

        /// <summary>
        /// 重命名相关设定信息
        /// </summary>
        public clsSetRenameFileOrDir()
        {

            // clsRenameFileOrDir reads these exact column names, so the two classes must keep them
            // in step.
            PointSet = new DataTable();
            PointSet.Columns.Add("clSetPoint", typeof(string));
            PointSet.Columns.Add("clSetScore", typeof(string));
        }

        /// <summary>
        /// 向查询列表中增加数据
        /// </summary>
        /// <param name="strPoint">查询内容</param>
        /// <param name="strScore">等价内容</param>
        public void newRow(string strPoint, string strScore)
        {

            DataRow myDataRow = PointSet.NewRow();
            myDataRow["clSetPoint"] = strPoint;
            myDataRow["clSetScore"] = strScore;
            PointSet.Rows.Add(myDataRow);
        }
    }
}
