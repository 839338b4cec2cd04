// Stand-in for Microsoft Word: the enumerations and values that MELRONIXPro passes to Word.
namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// Each enumeration holds only a few of Word's members, at Word's own values; members not
    /// listed here are absent.
    /// </summary>
    public enum WdSaveFormat
    {
        wdFormatDocument = 0,
        wdFormatRTF = 6,
        wdFormatPDF = 17
    }

    public enum WdSaveOptions
    {
        wdDoNotSaveChanges = 0
    }

    public enum WdWindowState
    {
        wdWindowStateMinimize = 2
    }

    public enum WdWordDialog
    {
        wdDialogFilePrint = 88
    }

    public enum WdHeaderFooterIndex
    {
        wdHeaderFooterPrimary = 1
    }

    public enum WdParagraphAlignment
    {
        wdAlignParagraphLeft = 0,
        wdAlignParagraphRight = 2
    }

    public enum WdHorizontalLineAlignment
    {
        wdHorizontalLineAlignCenter = 1
    }

    public enum WdExportFormat
    {
        wdExportFormatXPS = 18
    }

    public enum WdExportOptimizeFor
    {
        wdExportOptimizeForPrint = 0
    }

    public enum WdExportRange
    {
        wdExportAllDocument = 0
    }

    public enum WdExportItem
    {
        wdExportDocumentContent = 0
    }

    public enum WdExportCreateBookmarks
    {
        wdExportCreateNoBookmarks = 0
    }
}
