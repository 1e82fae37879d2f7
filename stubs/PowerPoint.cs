// Stands in for Office's interop types (Microsoft.Office.Interop.PowerPoint), which NuGet does not serve here,
// and for PowerPoint itself: it opens a presentation that exists and saves a small HTML page that names it.
using System.IO;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Application
    {
        public Presentations Presentations = new Presentations();

        public void Quit()
        {
        }
    }

    public class Presentations
    {
        public Presentation Open(string FileName, MsoTriState ReadOnly, MsoTriState Untitled, MsoTriState WithWindow)
        {
            if (!File.Exists(FileName))
            {
                throw new FileNotFoundException("文件不存在", FileName);
            }
            return new Presentation(FileName);
        }
    }

    public class Presentation
    {
        private string strFileName;

        public Presentation(string FileName)
        {
            strFileName = FileName;
        }

        public void SaveAs(string FileName, PpSaveAsFileType FileFormat, MsoTriState EmbedFonts)
        {
            string strName = Path.GetFileName(strFileName);
            File.WriteAllText(FileName, "<html><head><title>" + strName + "</title></head><body><p>" + strName + "</p></body></html>");
        }

        public void Close()
        {
        }
    }

    public enum PpSaveAsFileType
    {
        ppSaveAsHTML
    }
}
