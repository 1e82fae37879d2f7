/*
 * Mirrors the first argument's folder into the second's with updates allowed, then prints each
 * summary row's change kind, name and target path.
 */
using System;
using System.Data;

namespace FileManageSystem
{
    class Program
    {
        /// <summary>
        /// 将第一个参数的目录同步到第二个参数的目录，并输出每一项改动
        /// </summary>
        static void Main(string[] args)
        {
            DataTable dtSummary = new clsDirSynchronous().synchronousDir(args[0], args[1], true);
            foreach (DataRow row in dtSummary.Rows)
            {
                Console.WriteLine(row["clDefferent"] + " " + row["clNum"] + " " + row["clSubFileAddress"]);
            }
        }
    }
}
