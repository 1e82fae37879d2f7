// Stands in for Office's interop types (Microsoft.Office.Interop.Excel), which NuGet does not serve here.
// Excel is started by class id through COM, so these stay interfaces with only the members that
// src/clsOfficeToHtml.cs calls; nothing here implements them.
namespace Microsoft.Office.Interop.Excel
{
    public interface Application
    {
        Workbooks Workbooks { get; }
        void Quit();
    }

    public interface Workbooks
    {
        Workbook Open(string Filename, object Option2, object Option3, object Option4, object Option5, object Option6, object Option7, object Option8,
            object Option9, object Option10, object Option11, object Option12, object Option13, object Option14, object Option15);
    }

    public interface Workbook
    {
        Sheets Worksheets { get; }
        void SaveAs(object Filename, object FileFormat, object Option3, object Option4, object Option5, object Option6, XlSaveAsAccessMode AccessMode,
            object Option8, object Option9, object Option10, object Option11, object Option12);
        void Close(object SaveChanges, object Option2, object Option3);
    }

    public interface Sheets
    {
        object this[object Index] { get; }
    }

    public interface Worksheet
    {
    }

    public enum XlFileFormat
    {
        xlHtml
    }

    public enum XlSaveAsAccessMode
    {
        xlNoChange
    }
}
