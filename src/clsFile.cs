/*
 * Tells text files from binary ones by reading a file byte by byte and treating any zero byte as
 * binary; an empty file counts as text.
 */
using System;
using System.IO;

namespace FileManageSystem
{
    public static class clsFile
    {
        /// <summary>
        /// 判断是否为文本格式文件
        /// </summary>
        /// <param name="fileName">文件路径名</param>
        /// <returns>如果为文本文件，返回真，否则，返回假</returns>
        public static bool CheckIsTextFile(string fileName)
        {
            //读取文件的字节流
            //打开文件
            FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            // rel turns false at the first zero byte, and the loop condition stops there, so a
            // file whose third byte is zero is read only three bytes.
            Boolean rel = true;
            try
            {
                //判断文件是否为空文件
                if (fs.Length == 0)
                    //空文件 确定为“文本文件”
                    return true;
                else
                {
                    for (int i = 0, fsLen = (int)fs.Length; i < fsLen && rel != false; i++)
                    {
                        //逐个字节读取，读取过程中进行判断，如果字节为0x00，则判断为非文本格式文件
                        byte read = (byte)fs.ReadByte();

                        if (read == 0x00)
                        {
                            rel = false;
                        }
                    }
                    return rel;       
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on every exit, including the early return for an empty file and a rethrown
                // read error.
                fs.Close();
            }

        }
    }
}
