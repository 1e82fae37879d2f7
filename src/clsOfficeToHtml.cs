/*
 * Converts Office documents to HTML files saved beside the originals through COM automation.
 * translateWordToHtml and translateExcelToHtml list *.doc or *.xls files under a folder and build
 * three index-aligned arrays: names, source paths and .html target paths. wordToHtml or
 * excelToHtml then converts each file and records the successes in a table. Word goes through
 * late-bound InvokeMember calls, after which TransHTMLEncoding rewrites the meta tags. Excel uses
 * typed interop, followed by releasing its COM objects and a sweep of recently started EXCEL
 * processes. GetPathByPptToHTML converts a single presentation and is not called by the batch
 * methods.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Data;
namespace FileManageSystem
{
    public class clsOfficeToHtml
    {
        /// <summary>
        /// word文档转化为html
        /// </summary>
        /// <param name="strDirAddress">主目录地址</param>
        public DataTable translateWordToHtml(string strDirAddress)
        {
            if (!Directory.Exists(strDirAddress))
            {
                throw new Exception("主目录地址不存在");
            }
            // The three arrays start as copies of the same recursive listing and are rewritten in
            // place, so index i names the same document in each.
            string[] arrOpenFilesAddressList = Directory.GetFiles(strDirAddress, "*.doc", SearchOption.AllDirectories);
            string[] arrNumList = (string[])arrOpenFilesAddressList.Clone();
            string[] arrSaveFilesAddressList = (string[])arrOpenFilesAddressList.Clone();

            // For D:\q\a.doc, the name becomes a.doc and the target D:\q\a.html: everything from
            // the last dot is replaced, so the HTML lands next to its source.
            for (int i = 0; i <= arrNumList.Length - 1; i++)
            {
                //获取到的是全路径，需要换成文件名
                arrNumList[i] = arrNumList[i].Substring(arrNumList[i].LastIndexOf(Path.DirectorySeparatorChar) + 1);
                //替换为存储的html路径
                arrSaveFilesAddressList[i] = arrOpenFilesAddressList[i].Substring(0, arrOpenFilesAddressList[i].LastIndexOf(".")) + ".html";
            }

            DataTable dtReturn = wordToHtml(arrNumList, arrOpenFilesAddressList, arrSaveFilesAddressList);
            return dtReturn;
        }

        /// <summary>
        /// excel文档转化为html
        /// </summary>
        /// <param name="strDirAddress">主目录地址</param>
        public DataTable translateExcelToHtml(string strDirAddress)
        {
            if (!Directory.Exists(strDirAddress))
            {
                throw new Exception("试题所在的主目录地址不存在");
            }
            string[] arrOpenFilesAddressList = Directory.GetFiles(strDirAddress, "*.xls", SearchOption.AllDirectories);
            string[] arrNumList = (string[])arrOpenFilesAddressList.Clone();
            string[] arrSaveFilesAddressList = (string[])arrOpenFilesAddressList.Clone();

            // Same array preparation as the Word path, for *.xls files.
            for (int i = 0; i <= arrNumList.Length - 1; i++)
            {
                //获取到的是全路径，需要换成文件名
                arrNumList[i] = arrNumList[i].Substring(arrNumList[i].LastIndexOf(Path.DirectorySeparatorChar) + 1);
                //替换为存储的html路径
                arrSaveFilesAddressList[i] = arrOpenFilesAddressList[i].Substring(0, arrOpenFilesAddressList[i].LastIndexOf(".")) + ".html";
            }

            DataTable dtReturn = excelToHtml(arrNumList, arrOpenFilesAddressList, arrSaveFilesAddressList);
            return dtReturn;
        }


        /// <summary>
        /// Only entries whose two paths are both non-empty are converted, and a row is added when
        /// the conversion returns true. GetPathByDocToHTML returns true or throws, so a failure
        /// leaves this loop through the exception and no table is returned.
        /// </summary>
        public DataTable wordToHtml(string[] arrNumList, string[] arrOpenFilesAddressList, string[] arrSaveFilesAddressList)
        {
            DataTable myDataTable = new DataTable();
            myDataTable.Columns.Add("clNum", typeof(string));
            myDataTable.Columns.Add("clSaveFilesAddressList", typeof(string));
            myDataTable.Columns.Add("clOpenFilesAddressList", typeof(string));

            for (int i = 0; i <= arrOpenFilesAddressList.Length - 1; i++)
            {
                if (!(string.IsNullOrEmpty(arrOpenFilesAddressList[i]) || string.IsNullOrEmpty(arrSaveFilesAddressList[i])))
                {
                    if (GetPathByDocToHTML(arrOpenFilesAddressList[i], arrSaveFilesAddressList[i]))
                    {
                        DataRow myDataRow = myDataTable.NewRow();
                        myDataRow["clNum"] = arrNumList[i];
                        myDataRow["clSaveFilesAddressList"] = arrSaveFilesAddressList[i];
                        myDataRow["clOpenFilesAddressList"] = arrOpenFilesAddressList[i];

                        myDataTable.Rows.Add(myDataRow);
                    }
                }
            }

            return myDataTable;
        }

        /// <summary>
        /// Same loop as wordToHtml with the Excel converter; every index is read from all three
        /// arrays, so they must be the same length.
        /// </summary>
        public DataTable excelToHtml(string[] arrNumList, string[] arrOpenFilesAddressList, string[] arrSaveFilesAddressList)
        {
            DataTable myDataTable = new DataTable();
            myDataTable.Columns.Add("clNum", typeof(string));
            myDataTable.Columns.Add("clSaveFilesAddressList", typeof(string));
            myDataTable.Columns.Add("clOpenFilesAddressList", typeof(string));

            for (int i = 0; i <= arrOpenFilesAddressList.Length - 1; i++)
            {
                if (!(string.IsNullOrEmpty(arrOpenFilesAddressList[i]) || string.IsNullOrEmpty(arrSaveFilesAddressList[i])))
                {
                    if (GetPathByXlsToHTML(arrOpenFilesAddressList[i], arrSaveFilesAddressList[i]))
                    {
                        DataRow myDataRow = myDataTable.NewRow();
                        myDataRow["clNum"] = arrNumList[i];
                        myDataRow["clSaveFilesAddressList"] = arrSaveFilesAddressList[i];
                        myDataRow["clOpenFilesAddressList"] = arrOpenFilesAddressList[i];
                        myDataTable.Rows.Add(myDataRow);
                    }
                }
            }

            return myDataTable;
        }

        /// <summary>
        /// 将doc转换成HTML
        /// </summary>
        /// <param name="strFile">要转换的文件路径</param>
        /// <param name="strSaveFile">html保存路径</param>
        /// <returns>返回转换结果</returns>
        public bool GetPathByDocToHTML(string strFile, string strSaveFile)
        {
            if (string.IsNullOrEmpty(strFile))
            {
                throw new Exception("文件路径错误！");
            }
            // The COM object is created from its class ID and driven by InvokeMember late binding;
            // only the save format value comes from the interop assembly.
            Type wordType = Type.GetTypeFromCLSID(new Guid("000209FF-0000-0000-C000-000000000046"));
            // This starts a new Word instance for every document and quits it below, also when
            // the document fails to open or save.
            object obj = Activator.CreateInstance(wordType);
            Type objType = obj.GetType();

            try
            {
                object docs = objType.InvokeMember("Documents", System.Reflection.BindingFlags.GetProperty, null, obj, null);
                Type docsType = docs.GetType();

                // Open gets the path plus two positional arguments set to true. The document it
                // returns is the object SaveAs and Close act on.
                object docOpenPara = strFile;
                //打开文档  
                object doc = docsType.InvokeMember("Open", System.Reflection.BindingFlags.InvokeMethod, null, docs, new object[]{   
                                docOpenPara,true,true});

                Type docType = doc.GetType();

                // SaveAs writes strSaveFile in Word's filtered HTML format, and Close is then
                // called with three null arguments.
                object docSavePara = strSaveFile;
                //将doc文档另存为html文件  
                docType.InvokeMember("SaveAs", System.Reflection.BindingFlags.InvokeMethod, null, doc, new object[]{
                                docSavePara,Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatFilteredHTML});

                //关闭当前打开的doc文档  
                docType.InvokeMember("Close", System.Reflection.BindingFlags.InvokeMethod, null, doc, new object[3]);
            }
            finally
            {
                //退出Word  
                objType.InvokeMember("Quit", System.Reflection.BindingFlags.InvokeMethod, null, obj, null);
            }
            // This runs after Quit in the finally block, once Word has released the HTML file. If
            // any step above threw, the exception leaves the method and this never runs.
            TransHTMLEncoding(strSaveFile);
            return true;
        }

        /// <summary>
        /// 由于生成的html为GB2312格式，读到的数据全为乱码符号，故需要改编码为gb2312
        /// </summary>
        private void TransHTMLEncoding(string strFilePath) 
        {
            // Reads the whole file with the system default encoding and replaces every meta tag,
            // whatever it held, with one declaring gb2312. It then writes the text back over the
            // same file with Encoding.Default, so a page with two meta tags ends with two
            // identical charset tags.
            StreamReader sr = new StreamReader(strFilePath, Encoding.GetEncoding(0));
            string stmpTxt = sr.ReadToEnd();
            sr.Close();
            //将文件打开，并更改编码格式
            stmpTxt = System.Text.RegularExpressions.Regex.Replace(stmpTxt, @"<meta[^>]*>", @"<meta http-equiv=Content-Type content='text/html; charset=gb2312'>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            StreamWriter sw = new StreamWriter(strFilePath, false,Encoding.Default);
            sw.Write(stmpTxt);
            sw.Close();
        }

        /// <summary>
        /// 将ppt转换成HTML
        /// </summary>
        /// <param name="strFile">要转换的文件路径</param>
        /// <param name="strSaveFile">html保存路径</param>
        /// <returns>返回转换结果</returns>
        public bool GetPathByPptToHTML(string strFile, string strSaveFile)
        {
            //父文件关联
            Microsoft.Office.Interop.PowerPoint.Application app = null;
            //子文件
            Microsoft.Office.Interop.PowerPoint.Presentation presentation = null;
            // Uses typed PowerPoint interop. The presentation is opened read-only with no window,
            // saved as HTML without embedding fonts, and closed; Quit runs even if one of these
            // throws.
            app = new Microsoft.Office.Interop.PowerPoint.Application();
            try
            {
                presentation = app.Presentations.Open(strFile, Microsoft.Office.Core.MsoTriState.msoTrue, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse);
                presentation.SaveAs(strSaveFile, Microsoft.Office.Interop.PowerPoint.PpSaveAsFileType.ppSaveAsHTML, Microsoft.Office.Core.MsoTriState.msoFalse);
                presentation.Close();
            }
            finally
            {
                app.Quit();
            }
            return true;
        }

        /// <summary>
        /// 将Xls转换成HTML
        /// </summary>
        /// <param name="strFile">要转换的文件路径</param>
        /// <param name="strSaveFile">html保存路径</param>
        /// <returns>返回转换结果</returns>
        public bool GetPathByXlsToHTML(string strFile, string strSaveFile)
        {
            if (string.IsNullOrEmpty(strFile))
            {
                throw new Exception("文件路径错误！");
            }
            Type excelType = Type.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046"));
            // The object created from the class ID is cast to the typed Excel Application, and
            // each optional argument below is passed as Type.Missing.
            Microsoft.Office.Interop.Excel.Application objApp = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(excelType);

            Microsoft.Office.Interop.Excel.Workbook xWorkBook = null;
            Microsoft.Office.Interop.Excel.Worksheet xWorkSheet = null;

            try
            {
                xWorkBook = objApp.Workbooks.Open(strFile
                                                    , Type.Missing
                                                    , Type.Missing
                                                    , Type.Missing
                                                    , Type.Missing
                                                    , Type.Missing
                                                    , Type.Missing
                                                    , Type.Missing
                                                    , Type.Missing
                                                    , Type.Missing
                                                    , Type.Missing
                                                    , Type.Missing
                                                    , Type.Missing
                                                    , Type.Missing
                                                    , Type.Missing);



                // The first sheet (Excel collections start at 1) is fetched only so it can be
                // released below; SaveAs writes the whole workbook.
                xWorkSheet = (Microsoft.Office.Interop.Excel.Worksheet)xWorkBook.Worksheets[1];


                // The workbook is saved in Excel's HTML format with the access mode unchanged,
                // then closed without saving changes to the source.
                object format = Microsoft.Office.Interop.Excel.XlFileFormat.xlHtml;
                xWorkBook.SaveAs(strSaveFile
                                    , format
                                    , Type.Missing
                                    , Type.Missing
                                    , Type.Missing
                                    , Type.Missing
                                    , Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange
                                    , Type.Missing
                                    , Type.Missing
                                    , Type.Missing
                                    , Type.Missing
                                    , Type.Missing);


                object doNotSaveChanges = false;
                xWorkBook.Close(doNotSaveChanges, Type.Missing, Type.Missing);
            }
            finally
            {
                objApp.Quit();
            }

            // Reached only when the try block completed, since an exception leaves after Quit. The
            // worksheet, workbook, Workbooks collection and application are released in turn, with
            // a garbage collection after each.
            Marshal.ReleaseComObject(xWorkSheet);
            xWorkSheet = null;
            GC.Collect();

            Marshal.ReleaseComObject(xWorkBook);
            xWorkBook = null;
            GC.Collect();

            Marshal.ReleaseComObject(objApp.Workbooks);
            GC.Collect();

            Marshal.ReleaseComObject(objApp);
            objApp = null;
            GC.Collect();

            //检查是否有残留，有则关闭
            Process[] arrExcelProcess = Process.GetProcessesByName("EXCEL");
            foreach (Process excelProcess in arrExcelProcess)
            {
                DateTime dtNow = DateTime.Now;
                // Full timestamps are compared, so an EXCEL process is killed only when it started
                // in the last 5 seconds, not one the user started before.
                if ((dtNow - excelProcess.StartTime).TotalSeconds > 0)
                {
                    dtNow = DateTime.Now;
                    if ((dtNow - excelProcess.StartTime).TotalSeconds<5)
                    {
                        excelProcess.Kill();
                    }
                    
                }
            }
            // The method returns true or throws; it never reports failure through false.
            return true;
        }
    }
}
