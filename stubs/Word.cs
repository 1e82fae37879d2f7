// Stands in for Office's interop types (Microsoft.Office.Interop.Word), which NuGet does not serve here.
// Word itself is started by class id through COM, so only the save format is needed.
namespace Microsoft.Office.Interop.Word
{
    public enum WdSaveFormat
    {
        wdFormatFilteredHTML
    }
}
