// Stands in for Office's interop types (Microsoft.Office.Core), which NuGet does not serve here.
// Only what src/clsOfficeToHtml.cs uses; the values need not match Office's.
namespace Microsoft.Office.Core
{
    public enum MsoTriState
    {
        msoTrue,
        msoFalse
    }
}
