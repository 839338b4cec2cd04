// Stand-in for Microsoft Word: saves a document as PDF (Word's "Save As PDF"), handing the layout on
// to iTextSharp: the paragraphs, pictures, page breaks, tables and header that the document keeps.
using System;
using System.IO;
using System.Text.RegularExpressions;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Microsoft.Office.Interop.Word
{
    internal static class Pdf
    {
        internal static void Write(DocumentClass docSaved, string strFileName)
        {
            iTextSharp.text.Document pdfDocument = new iTextSharp.text.Document(PageSize.Letter);
            using (FileStream fsPdf = new FileStream(strFileName, FileMode.Create))
            {
                PdfWriter.GetInstance(pdfDocument, fsPdf);
                string strHeader = docSaved.secMain.Headers.hfPrimary.Range.strText;
                iTextSharp.text.HeaderFooter hfHeader = new iTextSharp.text.HeaderFooter(new Phrase(strHeader, FontFactory.GetFont(FontFactory.HELVETICA, 9, iTextSharp.text.Font.BOLD)), false) { Border = 0 };
                // a header set before Open is on the first page too, one set after it from the next page on
                bool blnFirstPageToo = docSaved.secMain.PageSetup.DifferentFirstPageHeaderFooter == 0;
                if (strHeader != string.Empty && blnFirstPageToo)
                    pdfDocument.Header = hfHeader;
                pdfDocument.Open();
                if (strHeader != string.Empty && !blnFirstPageToo)
                    pdfDocument.Header = hfHeader;

                foreach (object objBlock in docSaved.lstBlocks)
                {
                    Table tblBlock = objBlock as Table;
                    Range rgBlock = objBlock as Range;
                    if (tblBlock != null)
                    {
                        PdfPTable pdfTable = new PdfPTable(tblBlock.lstRows[0].lstCells.Count) { WidthPercentage = 100 };
                        foreach (Row rowTable in tblBlock.lstRows)
                            foreach (Range rgCell in rowTable.lstCells)
                                pdfTable.AddCell(new PdfPCell(TextOf(rgCell)) { Border = 0, HorizontalAlignment = AlignmentOf(rgCell) });
                        pdfDocument.Add(pdfTable);
                    }
                    else if (rgBlock.blnPageBreak)
                        pdfDocument.NewPage();
                    else
                    {
                        // the paragraph's pictures first: the bytes of each are the hex digits after its
                        // group's last control word or inner group, drawn at the size the group asks
                        // for (\picwgoal and \pichgoal, in twips) where it gives one
                        foreach (string strPicture in rgBlock.lstPictures)
                        {
                            string strHex = Regex.Match(strPicture, @"(?>\\[a-z]+-?\d* ?|})([0-9A-Fa-f\s]+)}$").Groups[1].Value;
                            Image imgPicture = Image.GetInstance(Convert.FromHexString(Regex.Replace(strHex, @"\s", string.Empty)));
                            Match mtWidth = Regex.Match(strPicture, @"\\picwgoal(\d+)"), mtHeight = Regex.Match(strPicture, @"\\pichgoal(\d+)");
                            if (mtWidth.Success && mtHeight.Success)
                                imgPicture.ScaleAbsolute(int.Parse(mtWidth.Groups[1].Value) / 20f, int.Parse(mtHeight.Groups[1].Value) / 20f);
                            pdfDocument.Add(imgPicture);
                        }
                        pdfDocument.Add(new iTextSharp.text.Paragraph(TextOf(rgBlock)) { Alignment = AlignmentOf(rgBlock) });
                    }
                }
                pdfDocument.Close();
            }
        }

        private static Phrase TextOf(Range rgText)
        {
            // an empty paragraph still takes a line
            string strText = rgText.strText == string.Empty ? " " : rgText.strText.Replace("\r\n", "\n").Replace('\r', '\n').Replace('\v', '\n');
            return new Phrase(strText, FontFactory.GetFont(FontFactory.HELVETICA, rgText.Font.Size, rgText.intBold != 0 ? iTextSharp.text.Font.BOLD : iTextSharp.text.Font.NORMAL));
        }

        private static int AlignmentOf(Range rgText)
        {
            return rgText.ParagraphFormat.Alignment == WdParagraphAlignment.wdAlignParagraphRight ? Element.ALIGN_RIGHT : Element.ALIGN_LEFT;
        }
    }
}
