// Stand-in for Microsoft Word: what a document holds (paragraphs, pictures, tables, the header,
// bookmarks) and the formatting that the code sets on it, with only the members that MELRONIXPro
// calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// A piece of a document: a paragraph, a table cell or the header, with its text and formatting;
    /// a table or a row (formatting set on it goes to each of its cells); or a place in the document
    /// (Content, Document.Range, a bookmark), where text and files are put in.
    /// </summary>
    public class Range
    {
        internal DocumentClass docOwner;
        internal string strText = string.Empty;
        internal List<Range> lstParts;
        internal int intStart = -1;
        internal int intEnd = -1;
        internal bool blnPageBreak;
        internal bool blnLine;
        internal int intBold;
        /// <summary>
        /// The paragraph's pictures: each RTF picture group as it was read.
        /// </summary>
        internal List<string> lstPictures = new List<string>();

        internal Range(DocumentClass docOwner)
        {
            this.docOwner = docOwner;
            Font = new Font(this);
            ParagraphFormat = new ParagraphFormat(this);
        }

        internal Range(List<Range> lstParts) : this((DocumentClass)null)
        {
            this.lstParts = lstParts;
        }

        public Font Font { get; }

        public ParagraphFormat ParagraphFormat { get; }

        /// <summary>
        /// Text set at a place goes in there as a paragraph of its own.
        /// </summary>
        public string Text
        {
            get { return lstParts == null ? strText : string.Join("\r", lstParts.ConvertAll(rgPart => rgPart.strText)); }
            set
            {
                if (intStart < 0)
                    strText = value;
                else if (value != string.Empty)
                    docOwner.InsertBlocks(intStart, new List<object> { new Range(docOwner) { strText = value } });
            }
        }

        public int Bold
        {
            get { return intBold; }
            set
            {
                intBold = value;
                Each(rgPart => rgPart.Bold = value);
            }
        }

        public int End
        {
            get { return intEnd; }
        }

        public InlineShapes InlineShapes
        {
            get { return new InlineShapes(this); }
        }

        public void InsertBefore(string Text)
        {
            strText = Text + strText;
        }

        /// <summary>
        /// Puts the whole content of a file in at this place; the file's final empty paragraph
        /// stays behind.
        /// </summary>
        public void InsertFile(string FileName, ref object Range, ref object ConfirmConversions, ref object Link, ref object Attachment)
        {
            List<object> lstNew = DocumentClass.Load(FileName).lstBlocks;
            Range rgLast = lstNew[lstNew.Count - 1] as Range;
            if (rgLast != null && rgLast.strText == string.Empty && !rgLast.blnPageBreak)
                lstNew.RemoveAt(lstNew.Count - 1);
            docOwner.InsertBlocks(intStart, lstNew);
        }

        internal void Each(Action<Range> actPart)
        {
            if (lstParts != null)
                foreach (Range rgPart in lstParts)
                    actPart(rgPart);
        }
    }

    public class Font
    {
        private readonly Range rgOwner;
        private float fltSize = 10;
        private string strName = "Arial";

        internal Font(Range rgOwner)
        {
            this.rgOwner = rgOwner;
        }

        public float Size
        {
            get { return fltSize; }
            set
            {
                fltSize = value;
                rgOwner.Each(rgPart => rgPart.Font.Size = value);
            }
        }

        public string Name
        {
            get { return strName; }
            set
            {
                strName = value;
                rgOwner.Each(rgPart => rgPart.Font.Name = value);
            }
        }

        public int Bold
        {
            get { return rgOwner.Bold; }
            set { rgOwner.Bold = value; }
        }
    }

    public class ParagraphFormat
    {
        private readonly Range rgOwner;
        private WdParagraphAlignment wpaAlignment = WdParagraphAlignment.wdAlignParagraphLeft;

        internal ParagraphFormat(Range rgOwner)
        {
            this.rgOwner = rgOwner;
        }

        public WdParagraphAlignment Alignment
        {
            get { return wpaAlignment; }
            set
            {
                wpaAlignment = value;
                rgOwner.Each(rgPart => rgPart.ParagraphFormat.Alignment = value);
            }
        }

        /// <summary>
        /// Kept only: the saved files use single spacing and Word's default space after.
        /// </summary>
        public float SpaceAfter { get; set; }

        public void Space1()
        {
        }
    }

    public class Paragraphs
    {
        private readonly DocumentClass docOwner;

        internal Paragraphs(DocumentClass docOwner)
        {
            this.docOwner = docOwner;
        }

        /// <summary>
        /// Adds an empty paragraph at the end of the document.
        /// </summary>
        public Paragraph Add(ref object Range)
        {
            Range rgNew = new Range(docOwner);
            docOwner.lstBlocks.Add(rgNew);
            return new Paragraph(rgNew);
        }

        public Paragraph Last
        {
            get { return new Paragraph((Range)docOwner.lstBlocks.FindLast(objBlock => objBlock is Range)); }
        }
    }

    public class Paragraph
    {
        internal Paragraph(Range rgParagraph)
        {
            Range = rgParagraph;
        }

        public Range Range { get; }

        public WdParagraphAlignment Alignment
        {
            get { return Range.ParagraphFormat.Alignment; }
            set { Range.ParagraphFormat.Alignment = value; }
        }

        public float SpaceAfter
        {
            get { return Range.ParagraphFormat.SpaceAfter; }
            set { Range.ParagraphFormat.SpaceAfter = value; }
        }
    }

    public class Tables
    {
        private readonly List<object> lstBlocks;

        internal Tables(List<object> lstBlocks)
        {
            this.lstBlocks = lstBlocks;
        }

        public Table this[int Index]
        {
            get
            {
                List<object> lstTables = lstBlocks.FindAll(objBlock => objBlock is Table);
                if (Index < 1 || Index > lstTables.Count)
                    throw new COMException("The document has no table " + Index + ".");
                return (Table)lstTables[Index - 1];
            }
        }

        /// <summary>
        /// Puts a table of empty cells in the place of a paragraph; the page's width is shared
        /// evenly between its columns.
        /// </summary>
        public Table Add(Range Range, int NumRows, int NumColumns, ref object DefaultTableBehavior, ref object AutoFitBehavior)
        {
            Table tblNew = new Table();
            for (int intRow = 0; intRow < NumRows; intRow++)
            {
                Row rowNew = new Row();
                for (int intCell = 0; intCell < NumColumns; intCell++)
                    rowNew.lstCells.Add(new Range((DocumentClass)null));
                tblNew.lstRows.Add(rowNew);
            }
            lstBlocks[lstBlocks.IndexOf(Range)] = tblNew;
            return tblNew;
        }
    }

    public class Table
    {
        internal readonly List<Row> lstRows = new List<Row>();

        public Rows Rows
        {
            get { return new Rows(this); }
        }

        public Range Range
        {
            get
            {
                List<Range> lstCells = new List<Range>();
                foreach (Row rowTable in lstRows)
                    lstCells.AddRange(rowTable.lstCells);
                return new Range(lstCells);
            }
        }
    }

    public class Rows
    {
        private readonly Table tblOwner;

        internal Rows(Table tblOwner)
        {
            this.tblOwner = tblOwner;
        }

        public Row this[int Index]
        {
            get { return tblOwner.lstRows[Index - 1]; }
        }

        /// <summary>
        /// Adds a row at the end of the table, with the cells and formatting of the last row and no
        /// text.
        /// </summary>
        public Row Add(ref object BeforeRow)
        {
            Row rowNew = new Row();
            Row rowLast = tblOwner.lstRows[tblOwner.lstRows.Count - 1];
            rowNew.lstWidths.AddRange(rowLast.lstWidths);
            foreach (Range rgCell in rowLast.lstCells)
            {
                Range rgNew = new Range((DocumentClass)null) { intBold = rgCell.intBold };
                rgNew.Font.Size = rgCell.Font.Size;
                rgNew.Font.Name = rgCell.Font.Name;
                rgNew.ParagraphFormat.Alignment = rgCell.ParagraphFormat.Alignment;
                rowNew.lstCells.Add(rgNew);
            }
            tblOwner.lstRows.Add(rowNew);
            return rowNew;
        }
    }

    public class Row
    {
        internal readonly List<Range> lstCells = new List<Range>();
        /// <summary>
        /// The right edge of each cell, in twips from the margin.
        /// </summary>
        internal readonly List<int> lstWidths = new List<int>();

        public Cells Cells
        {
            get { return new Cells(lstCells); }
        }

        public Range Range
        {
            get { return new Range(lstCells); }
        }
    }

    public class Cells
    {
        private readonly List<Range> lstCells;

        internal Cells(List<Range> lstCells)
        {
            this.lstCells = lstCells;
        }

        public Cell this[int Index]
        {
            get { return new Cell(lstCells[Index - 1]); }
        }
    }

    public class Cell
    {
        internal Cell(Range rgCell)
        {
            Range = rgCell;
        }

        public Range Range { get; }
    }

    public class Sections : IEnumerable
    {
        private readonly Section secMain;

        internal Sections(Section secMain)
        {
            this.secMain = secMain;
        }

        public Section this[int Index]
        {
            get { return secMain; }
        }

        public IEnumerator GetEnumerator()
        {
            yield return secMain;
        }
    }

    public class Section
    {
        public HeadersFooters Headers { get; } = new HeadersFooters();

        public PageSetup PageSetup { get; } = new PageSetup();
    }

    public class HeadersFooters
    {
        internal readonly HeaderFooter hfPrimary = new HeaderFooter();

        public HeaderFooter this[WdHeaderFooterIndex Index]
        {
            get { return hfPrimary; }
        }
    }

    public class HeaderFooter
    {
        public Range Range { get; } = new Range((DocumentClass)null);
    }

    public class PageSetup
    {
        public int DifferentFirstPageHeaderFooter { get; set; }
    }

    public class InlineShapes
    {
        private readonly Range rgOwner;

        internal InlineShapes(Range rgOwner)
        {
            this.rgOwner = rgOwner;
        }

        /// <summary>
        /// Draws a line under the paragraph (a bottom border in the saved file).
        /// </summary>
        public InlineShape AddHorizontalLineStandard(ref object Range)
        {
            rgOwner.blnLine = true;
            return new InlineShape();
        }
    }

    /// <summary>
    /// The line's look is kept only: the saved files draw a plain full-width line.
    /// </summary>
    public class InlineShape
    {
        public float Height { get; set; }

        public FillFormat Fill { get; } = new FillFormat();

        public HorizontalLineFormat HorizontalLineFormat { get; } = new HorizontalLineFormat();
    }

    public class FillFormat
    {
        public ColorFormat ForeColor { get; } = new ColorFormat();

        public void Solid()
        {
        }
    }

    public class ColorFormat
    {
        public int RGB { get; set; }
    }

    public class HorizontalLineFormat
    {
        public bool NoShade { get; set; }

        public float PercentWidth { get; set; }

        public WdHorizontalLineAlignment Alignment { get; set; }
    }

    public class Bookmarks
    {
        /// <summary>
        /// Marks a place; the mark itself is not saved.
        /// </summary>
        public Bookmark Add(string Name, ref object Range)
        {
            return new Bookmark((Range)Range);
        }
    }

    public class Bookmark
    {
        internal Bookmark(Range rgPlace)
        {
            Range = rgPlace;
        }

        public Range Range { get; }
    }
}
