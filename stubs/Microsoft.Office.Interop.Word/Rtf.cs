// Stand-in for Microsoft Word: reads a document from RTF and writes it as RTF. Only the text, the
// paragraphs, page breaks, tables, the header, bold, size, right alignment and the body's pictures
// (each picture group as it came, at the start of its paragraph) are kept; fonts, colours and the
// like are passed over.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Microsoft.Office.Interop.Word
{
    internal static class Rtf
    {
        /// <summary>
        /// The formatting in force inside one RTF group.
        /// </summary>
        private class State
        {
            internal bool blnSkip;
            internal bool blnHeader;
            internal bool blnInTable;
            internal bool blnRight;
            internal bool blnLine;
            internal int intBold;
            internal float fltSize = 12;
            internal int intUnicodeSkip = 1;

            internal State Copy()
            {
                return (State)MemberwiseClone();
            }
        }

        /// <summary>
        /// Groups that hold no text of the document (tables of fonts, colours and styles, pictures
        /// that are not kept, other headers and footers, field codes …).
        /// </summary>
        private static readonly HashSet<string> hsSkippedGroups = new HashSet<string>
        {
            "fonttbl", "colortbl", "stylesheet", "info", "pict", "object", "nonshppict", "fldinst", "footer", "footerl", "footerr",
            "footerf", "headerl", "headerf", "listtable", "listoverridetable", "rsidtbl", "generator", "themedata", "latentstyles", "datastore"
        };

        /// <summary>
        /// The Windows code page of \ansi RTF, for the \'hh characters.
        /// </summary>
        private static readonly Encoding encAnsi = GetAnsi();

        private static Encoding GetAnsi()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            // The \'hh characters are always read as code page 1252, whatever \ansicpg the file
            // names, unlike Word, which reads them in the code page the file declares.
            return Encoding.GetEncoding(1252);
        }

        internal static void Read(DocumentClass docRead, string strRtf)
        {
            Stack<State> stkStates = new Stack<State>();
            State stNow = new State();
            StringBuilder sbText = new StringBuilder();
            StringBuilder sbHeader = new StringBuilder();
            State stText = null;
            Row rowNow = new Row();
            Table tblNow = null;
            int intCharsToSkip = 0;
            List<string> lstPictures = new List<string>();
            bool blnBlank = true;   // the paragraph's text so far is spaces only

            void AddChar(char chText)
            {
                if (stNow.blnSkip)
                    return;
                if (intCharsToSkip > 0)
                {
                    intCharsToSkip--;
                    return;
                }
                if (stNow.blnHeader)
                {
                    sbHeader.Append(chText);
                    return;
                }
                // a paragraph is formatted as its first character, or as its first after leading
                // spaces (a space between a picture and the bold company name)
                if (stText == null || blnBlank && chText != ' ')
                    stText = stNow.Copy();
                blnBlank = blnBlank && chText == ' ';
                sbText.Append(chText);
            }

            Range TakeText()
            {
                State stFormat = stText ?? stNow;
                Range rgText = new Range(docRead) { strText = sbText.ToString(), intBold = stFormat.intBold };
                rgText.Font.Size = stFormat.fltSize;
                // the paragraph's own formatting may come after its text
                if (stFormat.blnRight || stNow.blnRight)
                    rgText.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphRight;
                rgText.blnLine = stFormat.blnLine || stNow.blnLine;
                rgText.lstPictures = lstPictures;
                lstPictures = new List<string>();
                sbText.Clear();
                stText = null;
                blnBlank = true;
                return rgText;
            }

            int intIndex = 0;
            while (intIndex < strRtf.Length)
            {
                char chNow = strRtf[intIndex++];
                if (chNow == '{' && !stNow.blnSkip && !stNow.blnHeader && string.CompareOrdinal(strRtf, intIndex, @"\pict", 0, 5) == 0)
                {
                    // a picture of the body: its whole group, kept as it came for its paragraph
                    int intGroupStart = intIndex - 1;
                    for (int intDepth = 1; intDepth > 0 && intIndex < strRtf.Length; intIndex++)
                        intDepth += strRtf[intIndex] == '{' ? 1 : strRtf[intIndex] == '}' ? -1 : 0;
                    lstPictures.Add(strRtf.Substring(intGroupStart, intIndex - intGroupStart));
                }
                else if (chNow == '{')
                {
                    stkStates.Push(stNow);
                    stNow = stNow.Copy();
                }
                else if (chNow == '}')
                {
                    // the end of the document's own group ends the reading
                    if (stkStates.Count <= 1)
                        break;
                    stNow = stkStates.Pop();
                }
                else if (chNow != '\\')
                {
                    if (chNow != '\r' && chNow != '\n')
                        AddChar(chNow);
                }
                else if (intIndex < strRtf.Length && !char.IsLetter(strRtf[intIndex]))
                {
                    // a control symbol: \' with two hex digits, \* (an optional group), \~, or a
                    // character that stands for itself
                    char chSymbol = strRtf[intIndex++];
                    // Of these symbols, \* skips its whole group (apart from \*\shppict), unlike
                    // Word, which skips only groups it cannot read and keeps, for instance,
                    // bookmarks from \*\bkmkstart.
                    if (chSymbol == '\'' && intIndex + 2 <= strRtf.Length)
                    {
                        byte[] bytChar = { byte.Parse(strRtf.Substring(intIndex, 2), NumberStyles.HexNumber) };
                        AddChar(encAnsi.GetString(bytChar)[0]);
                        intIndex += 2;
                    }
                    else if (chSymbol == '*')
                        stNow.blnSkip = true;
                    else if (chSymbol == '~')
                        AddChar('\u00A0');
                    else if (chSymbol == '\\' || chSymbol == '{' || chSymbol == '}')
                        AddChar(chSymbol);
                }
                else
                {
                    // a control word, its number if any, and the space that ends it
                    int intWordStart = intIndex;
                    while (intIndex < strRtf.Length && char.IsLetter(strRtf[intIndex]))
                        intIndex++;
                    string strWord = strRtf.Substring(intWordStart, intIndex - intWordStart);
                    int intNumberStart = intIndex;
                    if (intIndex < strRtf.Length && strRtf[intIndex] == '-')
                        intIndex++;
                    while (intIndex < strRtf.Length && char.IsDigit(strRtf[intIndex]))
                        intIndex++;
                    int? intNumber = intIndex > intNumberStart ? int.Parse(strRtf.Substring(intNumberStart, intIndex - intNumberStart)) : (int?)null;
                    if (intIndex < strRtf.Length && strRtf[intIndex] == ' ')
                        intIndex++;

                    if (hsSkippedGroups.Contains(strWord))
                        stNow.blnSkip = true;
                    switch (strWord)
                    {
                        case "header":
                        case "headerr":
                            stNow.blnHeader = true;
                            break;
                        case "shppict":
                            // a picture as Word and the RichTextBox write it ({\*\shppict{\pict …}}): the group
                            // is read as the one around it, so that its picture is kept
                            stNow.blnSkip = stkStates.Peek().blnSkip;
                            break;
                        case "titlepg":
                            docRead.secMain.PageSetup.DifferentFirstPageHeaderFooter = -1;
                            break;
                        // Inside the header a \par adds nothing, so a header of several paragraphs
                        // is read as one run of text, unlike Word, which keeps its paragraphs; in
                        // a table a \par becomes a line break within the cell's single paragraph.
                        case "par":
                            if (stNow.blnInTable)
                                AddChar('\n');
                            else if (!stNow.blnHeader && !stNow.blnSkip)
                            {
                                docRead.lstBlocks.Add(TakeText());
                                tblNow = null;
                            }
                            break;
                        case "line":
                            AddChar('\n');
                            break;
                        case "tab":
                            AddChar('\t');
                            break;
                        // A section break (\sect) is read as a plain page break and the document
                        // keeps its one section, unlike Word, which starts a new section, a
                        // continuous one without any new page.
                        case "page":
                        case "sect":
                            if (sbText.Length > 0)
                                docRead.lstBlocks.Add(TakeText());
                            docRead.lstBlocks.Add(new Range(docRead) { blnPageBreak = true });
                            tblNow = null;
                            break;
                        // A \pagebb that comes after some of the paragraph's text is ignored,
                        // unlike Word, which still starts that paragraph on a new page.
                        case "pagebb":
                            if (sbText.Length == 0)
                                docRead.lstBlocks.Add(new Range(docRead) { blnPageBreak = true });
                            break;
                        case "pard":
                            stNow.blnRight = false;
                            stNow.blnInTable = false;
                            stNow.blnLine = false;
                            break;
                        case "brdrb":
                            // Only a bottom border is noted, and on writing it always becomes a
                            // thin single line (\brdrs\brdrw10), whatever style and width the file
                            // gave it, unlike Word, which keeps them.
                            stNow.blnLine = true;
                            break;
                        case "cellx":
                            rowNow.lstWidths.Add(intNumber ?? 0);
                            break;
                        case "plain":
                            stNow.intBold = 0;
                            stNow.fltSize = 12;
                            break;
                        case "b":
                            stNow.intBold = intNumber == 0 ? 0 : 1;
                            break;
                        case "fs":
                            stNow.fltSize = (intNumber ?? 24) / 2f;
                            break;
                        case "qr":
                            stNow.blnRight = true;
                            break;
                        // Centred and justified paragraphs are read as left-aligned, unlike Word,
                        // which keeps \qc and \qj.
                        case "ql":
                        case "qc":
                        case "qj":
                            stNow.blnRight = false;
                            break;
                        case "intbl":
                            stNow.blnInTable = true;
                            break;
                        case "cell":
                            Range rgCell = TakeText();
                            rgCell.strText = rgCell.strText.TrimEnd('\n');
                            rowNow.lstCells.Add(rgCell);
                            break;
                        case "row":
                            if (tblNow == null)
                            {
                                tblNow = new Table();
                                docRead.lstBlocks.Add(tblNow);
                            }
                            tblNow.lstRows.Add(rowNow);
                            rowNow = new Row();
                            break;
                        case "u":
                            int intCode = intNumber ?? 0;
                            AddChar((char)(intCode < 0 ? intCode + 65536 : intCode));
                            intCharsToSkip = stNow.intUnicodeSkip;
                            break;
                        case "uc":
                            stNow.intUnicodeSkip = intNumber ?? 1;
                            break;
                        case "bin":
                            intIndex += intNumber ?? 0;
                            break;
                        case "bullet":
                            AddChar('\u2022');
                            break;
                        case "emdash":
                            AddChar('\u2014');
                            break;
                        case "endash":
                            AddChar('\u2013');
                            break;
                        case "lquote":
                            AddChar('\u2018');
                            break;
                        case "rquote":
                            AddChar('\u2019');
                            break;
                        case "ldblquote":
                            AddChar('\u201C');
                            break;
                        case "rdblquote":
                            AddChar('\u201D');
                            break;
                    }
                }
            }
            // the final paragraph: the text after the last \par, even when there is none
            docRead.lstBlocks.Add(TakeText());
            docRead.secMain.Headers.hfPrimary.Range.strText = sbHeader.ToString();
        }

        internal static string Write(DocumentClass docWritten)
        {
            StringBuilder sbRtf = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}");
            if (docWritten.secMain.PageSetup.DifferentFirstPageHeaderFooter != 0)
                sbRtf.Append(@"\titlepg");
            Range rgHeader = docWritten.secMain.Headers.hfPrimary.Range;
            if (rgHeader.strText != string.Empty)
                sbRtf.Append(@"{\header").Append(Paragraph(rgHeader, string.Empty)).Append(@"\par}");
            sbRtf.Append("\r\n");

            List<object> lstBlocks = docWritten.lstBlocks;
            for (int intBlock = 0; intBlock < lstBlocks.Count; intBlock++)
            {
                Table tblBlock = lstBlocks[intBlock] as Table;
                Range rgBlock = lstBlocks[intBlock] as Range;
                if (tblBlock != null)
                {
                    // each cell's right edge as read, else the page's 9360 twips (6.5 in) shared evenly
                    foreach (Row rowTable in tblBlock.lstRows)
                    {
                        sbRtf.Append(@"\trowd");
                        for (int intCell = 1; intCell <= rowTable.lstCells.Count; intCell++)
                            sbRtf.Append(@"\cellx").Append(intCell <= rowTable.lstWidths.Count ? rowTable.lstWidths[intCell - 1] : 9360 * intCell / rowTable.lstCells.Count);
                        foreach (Range rgCell in rowTable.lstCells)
                            sbRtf.Append(Paragraph(rgCell, @"\intbl")).Append(@"\cell");
                        sbRtf.Append(@"\row").Append("\r\n");
                    }
                }
                else if (rgBlock.blnPageBreak)
                    sbRtf.Append(@"\page").Append("\r\n");
                else
                {
                    // the last paragraph is the document's final one and has no \par
                    sbRtf.Append(Paragraph(rgBlock, string.Empty));
                    sbRtf.Append(intBlock < lstBlocks.Count - 1 ? "\\par\r\n" : string.Empty);
                }
            }
            return sbRtf.Append('}').ToString();
        }

        private static string Paragraph(Range rgParagraph, string strInTable)
        {
            StringBuilder sbParagraph = new StringBuilder(@"\pard").Append(strInTable);
            sbParagraph.Append(rgParagraph.ParagraphFormat.Alignment == WdParagraphAlignment.wdAlignParagraphRight ? @"\qr" : @"\ql");
            if (rgParagraph.blnLine)
                sbParagraph.Append(@"\brdrb\brdrs\brdrw10");
            sbParagraph.Append(@"\plain\fs").Append((int)(rgParagraph.Font.Size * 2));
            if (rgParagraph.intBold != 0)
                sbParagraph.Append(@"\b");
            sbParagraph.Append(' ').Append(string.Concat(rgParagraph.lstPictures));

            string strText = rgParagraph.strText;
            for (int intChar = 0; intChar < strText.Length; intChar++)
            {
                char chText = strText[intChar];
                if (chText == '\\' || chText == '{' || chText == '}')
                    sbParagraph.Append('\\').Append(chText);
                else if (chText == '\r' || chText == '\v' || (chText == '\n' && (intChar == 0 || strText[intChar - 1] != '\r')))
                    sbParagraph.Append(@"\line ");
                else if (chText == '\t')
                    sbParagraph.Append(@"\tab ");
                else if (chText > 127)
                    sbParagraph.Append(@"\u").Append((int)(short)chText).Append('?');
                else if (chText != '\n')
                    sbParagraph.Append(chText);
            }
            return sbParagraph.ToString();
        }
    }
}
