// Stand-in for Microsoft Word: a document keeps the paragraphs, tables and header text that the code
// writes into it. It is read from and saved to RTF (which Word, WordPad and a WPF RichTextBox open
// whatever the file's extension), and saved as PDF through iTextSharp.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("86684DDE-19D3-4B54-95C3-B18BDBB6BFE9"), CoClass(typeof(DocumentClass))]
    public interface Document : _Document
    {
    }

    [ComImport, Guid("36404440-E7A3-4DC2-B91D-E41AA8CFA15C")]
    public interface _Document
    {
        bool Saved { get; set; }
        Range Content { get; }
        Tables Tables { get; }
        Sections Sections { get; }
        Paragraphs Paragraphs { get; }
        Bookmarks Bookmarks { get; }

        Range Range([Optional] ref object Start, [Optional] ref object End);
        void Activate();
        void Save();
        void PrintOut();
        void Close([Optional] ref object SaveChanges, [Optional] ref object OriginalFormat, [Optional] ref object RouteDocument);

        void SaveAs([Optional] ref object FileName, [Optional] ref object FileFormat, [Optional] ref object LockComments, [Optional] ref object Password,
            [Optional] ref object AddToRecentFiles, [Optional] ref object WritePassword, [Optional] ref object ReadOnlyRecommended, [Optional] ref object EmbedTrueTypeFonts,
            [Optional] ref object SaveNativePictureFormat, [Optional] ref object SaveFormsData, [Optional] ref object SaveAsAOCELetter, [Optional] ref object Encoding,
            [Optional] ref object InsertLineBreaks, [Optional] ref object AllowSubstitutions, [Optional] ref object LineEnding, [Optional] ref object AddBiDiMarks);

        void ExportAsFixedFormat(string OutputFileName, WdExportFormat ExportFormat, bool OpenAfterExport, WdExportOptimizeFor OptimizeFor,
            WdExportRange Range, int From, int To, WdExportItem Item, bool IncludeDocProps, bool KeepIRM,
            WdExportCreateBookmarks CreateBookmarks, bool DocStructureTags, bool BitmapMissingFonts, bool UseISO19005_1,
            [Optional] ref object FixedFormatExtClassPtr);
    }

    /// <summary>
    /// The document: its body is a list of blocks, each a paragraph (a Range) or a Table; it has one
    /// section, whose header is written on every page but the first when
    /// DifferentFirstPageHeaderFooter is set.
    /// </summary>
    public class DocumentClass : Document
    {
        internal readonly List<object> lstBlocks = new List<object>();
        internal readonly Section secMain = new Section();
        internal DocumentList lstOwner;
        internal string strFullName = string.Empty;
        /// <summary>
        /// The file's own text and this document's RTF as read, so that a document saved unchanged
        /// keeps every byte of its file (fonts, colours and all).
        /// </summary>
        private string strFileText;
        private string strReadRtf;

        /// <summary>
        /// A blank document: one empty paragraph.
        /// </summary>
        public DocumentClass()
        {
            lstBlocks.Add(new Range(this));
        }

        internal static DocumentClass Load(string strFileName)
        {
            if (!File.Exists(strFileName))
                throw new COMException("The file could not be found: " + strFileName);

            DocumentClass docLoaded = new DocumentClass();
            docLoaded.lstBlocks.Clear();
            docLoaded.strFileText = File.ReadAllText(strFileName);
            Rtf.Read(docLoaded, docLoaded.strFileText);
            docLoaded.strReadRtf = Rtf.Write(docLoaded);
            docLoaded.strFullName = strFileName;
            return docLoaded;
        }

        public bool Saved { get; set; }

        public Range Content
        {
            get { return new Range(this) { intStart = 0, intEnd = Length() }; }
        }

        public Tables Tables
        {
            get { return new Tables(lstBlocks); }
        }

        public Sections Sections
        {
            get { return new Sections(secMain); }
        }

        public Paragraphs Paragraphs
        {
            get { return new Paragraphs(this); }
        }

        public Bookmarks Bookmarks
        {
            get { return new Bookmarks(); }
        }

        /// <summary>
        /// A place in the document, counted in characters: each paragraph and each table cell
        /// counts its text and one mark, each table row one more.
        /// </summary>
        public Range Range(ref object Start, ref object End)
        {
            int intFrom = Start is int ? (int)Start : 0;
            return new Range(this) { intStart = intFrom, intEnd = End is int ? (int)End : intFrom };
        }

        public void Activate()
        {
            if (lstOwner != null)
                lstOwner.docActive = this;
        }

        public void Save()
        {
            if (strFullName == string.Empty)
                throw new COMException("The document has never been saved; use SaveAs.");
            WriteFile(strFullName, WdSaveFormat.wdFormatRTF);
        }

        /// <summary>
        /// Hands the document's file to the system's printing (its "print" verb).
        /// </summary>
        public void PrintOut()
        {
            Process.Start(new ProcessStartInfo(strFullName) { Verb = "print", UseShellExecute = true });
        }

        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            if (lstOwner == null)
                return;
            lstOwner.lstOpen.Remove(this);
            if (lstOwner.docActive == this)
                lstOwner.docActive = lstOwner.lstOpen.Count > 0 ? lstOwner.lstOpen[lstOwner.lstOpen.Count - 1] : null;
        }

        /// <summary>
        /// Writes the document to the named file: as PDF for wdFormatPDF, else as RTF. Without a
        /// file format, or as RTF or Word document, the document takes that file's name.
        /// </summary>
        public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
            ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts,
            ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding,
            ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks)
        {
            string strFileName = Convert.ToString(FileName);
            WdSaveFormat wsfFormat = FileFormat is WdSaveFormat || FileFormat is int ? (WdSaveFormat)FileFormat : WdSaveFormat.wdFormatRTF;
            WriteFile(strFileName, wsfFormat);
            if (wsfFormat != WdSaveFormat.wdFormatPDF)
                strFullName = strFileName;
            Saved = true;
        }

        /// <summary>
        /// Laying out pages for XPS needs Word itself: the export fails, as Word's does when it
        /// cannot export, and the caller falls back to its RTF copy.
        /// </summary>
        public void ExportAsFixedFormat(string OutputFileName, WdExportFormat ExportFormat, bool OpenAfterExport, WdExportOptimizeFor OptimizeFor,
            WdExportRange Range, int From, int To, WdExportItem Item, bool IncludeDocProps, bool KeepIRM,
            WdExportCreateBookmarks CreateBookmarks, bool DocStructureTags, bool BitmapMissingFonts, bool UseISO19005_1,
            ref object FixedFormatExtClassPtr)
        {
            throw new COMException("The stand-in for Word cannot export " + ExportFormat + ": " + OutputFileName);
        }

        private void WriteFile(string strFileName, WdSaveFormat wsfFormat)
        {
            if (wsfFormat == WdSaveFormat.wdFormatPDF)
            {
                Pdf.Write(this, strFileName);
                return;
            }
            string strRtf = Rtf.Write(this);
            File.WriteAllText(strFileName, strRtf == strReadRtf ? strFileText : strRtf);
        }

        /// <summary>
        /// The document's length in characters (see Range).
        /// </summary>
        internal int Length()
        {
            int intLength = 0;
            foreach (object objBlock in lstBlocks)
                intLength += BlockLength(objBlock);
            return intLength;
        }

        private static int BlockLength(object objBlock)
        {
            Table tblBlock = objBlock as Table;
            if (tblBlock == null)
                return ((Range)objBlock).strText.Length + 1;
            int intLength = 0;
            foreach (Row rowTable in tblBlock.lstRows)
            {
                foreach (Range rgCell in rowTable.lstCells)
                    intLength += rgCell.strText.Length + 1;
                intLength++;
            }
            return intLength;
        }

        /// <summary>
        /// Puts blocks in at a place: before the block that starts there, else after the block that
        /// holds it.
        /// </summary>
        internal void InsertBlocks(int intPosition, List<object> lstNew)
        {
            int intIndex = 0;
            int intBlockStart = 0;
            while (intIndex < lstBlocks.Count && intBlockStart < intPosition)
            {
                intBlockStart += BlockLength(lstBlocks[intIndex]);
                intIndex++;
            }
            foreach (object objBlock in lstNew)
            {
                Range rgParagraph = objBlock as Range;
                if (rgParagraph != null)
                    rgParagraph.docOwner = this;
            }
            lstBlocks.InsertRange(intIndex, lstNew);
        }
    }
}
