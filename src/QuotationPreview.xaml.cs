/*
 * Shows a quotation built from three Word files (cover page, quotation body and specification) and
 * lets the user edit the cover page, print, export to PDF or open the combined document. The
 * caller sets the public path fields before the window loads. Window_Loaded then converts each
 * file to XPS through a hidden Word instance, falls back to RTF when XPS export keeps failing, and
 * shows the result in a DocumentViewer or RichTextBox. The cover page RTF is kept in three places:
 * a CoverPage CDATA element of the quotation XML, a temporary .txt copy and the cover page file.
 * Saving rewrites all three, rebuilds the combined document and refreshes the preview.
 */
#region Using references
using System;
using System.Data;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Xps.Packaging;
using System.Xml.Linq;
using System.Diagnostics;
using BLL_MELRONIXClient;
using Microsoft.Win32;
using Microsoft.Office.Interop.Word;
using MelronixComponents;
#endregion

namespace DalroVia
{
    /// <summary>
    /// Interaction logic for QuotationPreview.xaml
    /// </summary>
    public partial class QuotationPreview : System.Windows.Window
    {
        #region Variables
        /// <summary>
        /// Set by key presses in the cover page editor and cleared after a completed save; while it
        /// is set, Window_Closing offers to save the cover page into the quotation XML.
        /// </summary>
        private bool DirtyBit = false;
        /// <summary>
        /// In this class it is used only in the constructor, to read the settings XML into
        /// dsSettings.
        /// </summary>
        private BLL_MELRONIX BLL_MELRONIX;
        private string strXMLSettings;
        /// <summary>
        /// Paths the caller supplies before the window loads: the cover page, quotation and
        /// specification Word files, the combined output document, and the quotation XML that holds
        /// the cover page RTF. Window_Loaded skips any part whose file does not exist.
        /// </summary>
        public string strCoverPage = string.Empty;
        public string strQuotation = string.Empty;
        public string strSpecification = string.Empty;
        public string strFullQuotationDoc = string.Empty;
        public string strXMLFile = string.Empty;
        private GlobalModule gcGlobalConfiguration;
        /// <summary>
        /// Loaded once in the constructor; its first table is passed to every MakeWholeDocument
        /// call, so a settings file that yields no table makes those calls throw, and their
        /// handlers log it.
        /// </summary>
        private DataSet dsSettings;
        /// <summary>
        /// Builds the combined document from the three part files, and reads the cover page's
        /// content when the XML has no CDATA yet.
        /// </summary>
        private WordDocumentGeneration wrdDocGenerator;
        private Object objMissing = System.Reflection.Missing.Value;
        #endregion

        #region Constructor
        public QuotationPreview()
        {
            // Created first because logging and every folder path used below come from it.
            gcGlobalConfiguration = new GlobalModule();
            gcGlobalConfiguration.SendLogs("Start of QuotationPreview function");
            InitializeComponent();
            BLL_MELRONIX = new BLL_MELRONIX(gcGlobalConfiguration.strLoggerPath);
            // Path.Combine receives a single element and returns it unchanged, so the folder is
            // joined by plain concatenation: a repository of C:\Repo\ gives
            // C:\Repo\AddressBook\Settings.xml, and the repository path has to end with a
            // separator.
            strXMLSettings = Path.Combine(new string[] { gcGlobalConfiguration.strMELRONIXLocalRepository + "AddressBook\\" }) + "Settings.xml";
            dsSettings = BLL_MELRONIX.GetDataSetFromXML(strXMLSettings);
            wrdDocGenerator = new WordDocumentGeneration();
            gcGlobalConfiguration.SendLogs("End of QuotationPreview function");
        }
        #endregion

        #region Functions
        /// <summary>
        /// Converts a Word file with ExportToXPSOrRTF and shows the result. When export succeeds,
        /// the XPS file goes into the DocumentViewer; otherwise the RTF file is loaded into the
        /// RichTextBox. Whichever control is used is made visible and the other is hidden. Errors
        /// are logged, not thrown.
        /// </summary>
        private void ShowInDocumentViewer(string strDocumentToShow, DocumentViewer dvDocumentViewer, RichTextBox rtbDocumentViewer)
        {
            string strExportedFilename = string.Empty;
            FileStream fsDocumentToShow = null;
            XpsDocument xpsDocument = null;

            try
            {
                // Base name in the temp folder without an extension; ExportToXPSOrRTF appends .xps
                // or .rtf plus any retry suffix and hands the final path back through ref. For
                // Quote.docx this starts as the temp path followed by Quote.
                strExportedFilename = gcGlobalConfiguration.strXMLTmpPath + System.IO.Path.GetFileNameWithoutExtension(strDocumentToShow);

                // Clears the viewer first, so a conversion that throws leaves it empty instead of
                // showing the previous document.
                dvDocumentViewer.Document = null;
                dvDocumentViewer.Document = null;
                if (ExportToXPSOrRTF(strDocumentToShow, ref strExportedFilename))
                {
                    // The file is checked even on success, because ExportToXPSOrRTF also returns
                    // true when Word's Open returns null and no XPS is written.
                    if (File.Exists(strExportedFilename))
                    {
                        dvDocumentViewer.Visibility = Visibility.Visible;
                        rtbDocumentViewer.Visibility = Visibility.Hidden;

                        // Opened read-only; the fixed document sequence is taken from the package
                        // before it is closed.
                        xpsDocument = new XpsDocument(strExportedFilename, System.IO.FileAccess.Read);
                        dvDocumentViewer.Document = xpsDocument.GetFixedDocumentSequence();
                        xpsDocument.Close();
                    }
                }
                else
                {
                    // When no RTF file exists, visibility is left as it was and the viewer stays
                    // empty.
                    if (File.Exists(strExportedFilename))
                    {
                        dvDocumentViewer.Visibility = Visibility.Hidden;
                        rtbDocumentViewer.Visibility = Visibility.Visible;

                        using (FileStream fsExportedFilename = fsDocumentToShow = new FileStream(strExportedFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
                        {
                            // The range spans the whole RichTextBox document, so Load replaces any
                            // earlier content with the RTF.
                            TextRange range = new TextRange(rtbDocumentViewer.Document.ContentStart, rtbDocumentViewer.Document.ContentEnd);
                            range.Load(fsDocumentToShow, DataFormats.Rtf);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
            finally
            {
                if (fsDocumentToShow != null)
                {
                    fsDocumentToShow.Close();
                    fsDocumentToShow.Dispose();
                }

            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Runs once the caller's paths are set. The cover page goes first because ShowCoverPage
        /// also rebuilds and previews the combined document; the quotation and specification then
        /// go to their own viewers.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                gcGlobalConfiguration.SendLogs("Start of Quotation Preview-Window Load event");
                // The Word conversions below can take a while; the wait cursor is cleared again on
                // success, in the catch and in the finally block.
                System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;

                // Sizes the cover page editor 120 units narrower than the window's width at load
                // time.
                wrtbCoverPage.Width = this.Width - 120;

                if (File.Exists(strCoverPage)) ShowCoverPage();
                if (File.Exists(strQuotation)) ShowInDocumentViewer(strQuotation, dvQuotation, rtbQuotation);
                if (File.Exists(strSpecification)) ShowInDocumentViewer(strSpecification, dvSpecification, rtbSpecification);

                if (System.Windows.Input.Mouse.OverrideCursor != null)
                {
                    System.Windows.Input.Mouse.OverrideCursor = null;
                }

                gcGlobalConfiguration.SendLogs("End of Quotation Preview-Window Load event");
            }
            catch (Exception ex)
            {
                if (System.Windows.Input.Mouse.OverrideCursor != null)
                {
                    System.Windows.Input.Mouse.OverrideCursor = null;
                }

                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
            finally
            {
                if (System.Windows.Input.Mouse.OverrideCursor != null)
                {
                    System.Windows.Input.Mouse.OverrideCursor = null;
                }
            }
        }

        private void butGoBackQuotation_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Opens the combined document in a visible Word instance, shows Word's print dialog and
        /// prints only when the dialog returns OK. The document and Word are closed and their COM
        /// objects released in the finally block, whatever the outcome.
        /// </summary>
        private void butPrint_Click(object sender, RoutedEventArgs e)
        {
            // Word is started before the try block, so a failure to start it is neither caught nor
            // logged here.
            Microsoft.Office.Interop.Word.Application applicationclass = new Microsoft.Office.Interop.Word.Application();
            gcGlobalConfiguration.SendLogs("Start of butPrint_Click");
            Document document = null;
            try
            {
                object Missing = System.Reflection.Missing.Value;

                document = applicationclass.Documents.Open(strFullQuotationDoc);

                document.Activate();

                applicationclass.Visible = true;

                // Shows Word's built-in print dialog; its return value decides below whether
                // PrintOut runs.
                int dialogResult = applicationclass.Dialogs[Microsoft.Office.Interop.Word.WdWordDialog.wdDialogFilePrint].Show(ref Missing);

                if (dialogResult == 1) // OK = 1, Cancel = 0
                {
                    document.PrintOut();
                }
                gcGlobalConfiguration.SendLogs("End of butPrint_Click");
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
            finally
            {
                // The COM references are released explicitly rather than left to garbage
                // collection, so the Word process can exit after Quit.
                if (document != null)
                {
                    object missing = System.Reflection.Missing.Value;
                    (document as Microsoft.Office.Interop.Word._Document).Close(ref missing, ref missing, ref missing);
                    if (System.Runtime.InteropServices.Marshal.IsComObject(document)) System.Runtime.InteropServices.Marshal.ReleaseComObject(document);
                    document = null;
                }

                if (applicationclass != null)
                {
                    gcGlobalConfiguration.SendLogs("End of butPrint_Click");
                    object missing = System.Reflection.Missing.Value;
                    (applicationclass as Microsoft.Office.Interop.Word._Application).Quit(ref missing, ref missing, ref missing);
                    if (System.Runtime.InteropServices.Marshal.IsComObject(applicationclass)) System.Runtime.InteropServices.Marshal.ReleaseComObject(applicationclass);
                    applicationclass = null;
                }
            }
        }

        /// <summary>
        /// Saves the edited cover page everywhere it is kept and rebuilds the preview. A hidden
        /// Word instance is started for MakeWholeDocument and is quit in the finally block even if
        /// saving fails.
        /// </summary>
        private void butSaveQuotation_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Office.Interop.Word.Application applicationclass = new Microsoft.Office.Interop.Word.Application();
            applicationclass.Visible = false;
            gcGlobalConfiguration.SendLogs("Open butSaveQuotation_Click");
            try
            {
                gcGlobalConfiguration.SendLogs("Start of button save quotation event");

                string strRtf = string.Empty;

                // GetRtf serializes the editor's whole content; the same string goes to the temp
                // .txt file, the XML CDATA and the cover page file.
                strRtf = wrtbCoverPage.GetRtf();

                // The temporary copy is named after the cover page: for Cover.docx it is Cover.txt
                // in the temp path, the same file ShowCoverPage reads back.
                GenerateTextFile(gcGlobalConfiguration.strXMLTmpPath + Path.GetFileNameWithoutExtension(strCoverPage).ToString() + ".txt", strRtf);

                // Without the quotation XML nothing else is saved and no message is shown.
                // DirtyBit stays set, so closing the window will still prompt.
                if (File.Exists(strXMLFile))
                {
                    XDocument xdocQuotation = XDocument.Load(strXMLFile);

                    // Removes every CoverPage element anywhere in the XML, so a single fresh
                    // CoverPage holding the RTF as CDATA ends up under the Quotation root. If the
                    // root has another name, Element returns null, the Add throws and the catch
                    // logs it.
                    xdocQuotation.Descendants("CoverPage").Remove();
                    XElement xeleCoverPage = xdocQuotation.Element("CoverPage");

                    if (xeleCoverPage != null)
                    {
                        xeleCoverPage.ReplaceNodes(new XCData(strRtf));
                    }
                    else
                    {
                        xeleCoverPage = new XElement("CoverPage");
                        xeleCoverPage.Add(new XCData(strRtf));

                        xdocQuotation.Element("Quotation").Add(xeleCoverPage);
                    }

                    // The XML is saved before the Word files are rebuilt, so a failure in
                    // MakeWholeDocument still leaves the new RTF in the XML.
                    xdocQuotation.Save(strXMLFile);

                    //generate Cover Page
                    GenerateCoverPage(strRtf, strCoverPage);

                    // Rebuilds the combined document from the three part files and shows it in the
                    // preview viewer.
                    wrdDocGenerator.MakeWholeDocument(applicationclass, dsSettings.Tables[0], strCoverPage, strQuotation, strSpecification, strFullQuotationDoc);
                    ShowInDocumentViewer(strFullQuotationDoc, dvPreview, rtbPreview);

                    MessageBox.Show("Cover Page saved.", gcGlobalConfiguration.strProjectName, MessageBoxButton.OK);

                    // Cleared only after the whole sequence has run; if anything above throws, the
                    // flag stays set and closing still offers to save.
                    DirtyBit = false;
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
            finally
            {
                gcGlobalConfiguration.SendLogs("Close butSaveQuotation_Click");
                object missing = System.Reflection.Missing.Value;
                (applicationclass as Microsoft.Office.Interop.Word._Application).Quit(ref missing, ref missing, ref missing);
                if (System.Runtime.InteropServices.Marshal.IsComObject(applicationclass)) System.Runtime.InteropServices.Marshal.ReleaseComObject(applicationclass);
                applicationclass = null;
            }
        }

        /// <summary>
        /// Opens the combined document in a Word instance, asks for a target file name that
        /// defaults to the document's own name, and saves a PDF copy there.
        /// </summary>
        private void butExportPDF_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Office.Interop.Word.Application applicationclass = new Microsoft.Office.Interop.Word.Application();
            Document document = null;
            gcGlobalConfiguration.SendLogs("Open butExportPDF_Click");
            try
            {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.DefaultExt = ".pdf";
                dialog.Filter = "PDF (.pdf)|*.pdf";
                dialog.FileName = System.IO.Path.GetFileNameWithoutExtension(strFullQuotationDoc);

                // Opened before the dialog, so Word is already running while the user picks a
                // file.
                document = applicationclass.Documents.Open(strFullQuotationDoc);

                string strQuotationName = Path.GetFileNameWithoutExtension(strQuotation);

                Nullable<bool> dialogResult = dialog.ShowDialog();

                // Both a false result and a null result skip the save, so cancelling writes
                // nothing.
                if (dialogResult == true)
                {
                    string strFilename = dialog.FileName;
                    document.SaveAs(strFilename, Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatPDF);
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
            finally
            {
                if (document != null)
                {
                    // Marks the document as having no pending changes before it is closed.
                    document.Saved = true;
                    object missing = System.Reflection.Missing.Value;
                    (document as Microsoft.Office.Interop.Word._Document).Close(ref missing, ref missing, ref missing);
                    if (System.Runtime.InteropServices.Marshal.IsComObject(document)) System.Runtime.InteropServices.Marshal.ReleaseComObject(document);
                    document = null;
                }

                if (applicationclass != null)
                {
                    gcGlobalConfiguration.SendLogs("Close butExportPDF_Click");
                    object Missing = System.Reflection.Missing.Value;
                    (applicationclass as _Application).Quit(ref Missing, ref Missing, ref Missing);

                    if (System.Runtime.InteropServices.Marshal.IsComObject(applicationclass)) System.Runtime.InteropServices.Marshal.ReleaseComObject(applicationclass);
                    applicationclass = null;
                }
            }
        }

        /// <summary>
        /// Opens the combined document with the application Windows associates with its extension;
        /// UseShellExecute is what lets a document path, rather than an executable, be started.
        /// </summary>
        private void butExportMSWord_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                gcGlobalConfiguration.SendLogs("Start of button export to MS Word");
                Process pprocess = new Process();

                pprocess.StartInfo.FileName = strFullQuotationDoc;
                pprocess.StartInfo.UseShellExecute = true;
                pprocess.Start();
                gcGlobalConfiguration.SendLogs("End of button export to MS Word");
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Asks about unsaved cover page edits. Either answer lets the window close, since Cancel
        /// is never set to true here.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (DirtyBit) //DirtyBit To be used to know if a quote has been modified
            {
                string strPrompt = "You have made changes to the Cover Page.  Do you want to save your changes?";
                MessageBoxButton btnMsgBox = MessageBoxButton.YesNo;
                MessageBoxImage icnMsgBox = MessageBoxImage.Question;
                if (MessageBox.Show(strPrompt, gcGlobalConfiguration.strProjectName, btnMsgBox, icnMsgBox) == MessageBoxResult.No)
                {
                    e.Cancel = false;
                }
                else
                {
                    // Yes repeats the temp-file and CoverPage CDATA update of
                    // butSaveQuotation_Click, but it neither regenerates the cover page file nor
                    // rebuilds the combined document. If the XML is missing, only the temp file is
                    // written.
                    string strRtf = wrtbCoverPage.GetRtf();

                    GenerateTextFile(gcGlobalConfiguration.strXMLTmpPath + Path.GetFileNameWithoutExtension(strCoverPage).ToString() + ".txt", strRtf);

                    if (File.Exists(strXMLFile))
                    {
                        XDocument xdocQuotation = XDocument.Load(strXMLFile);

                        xdocQuotation.Descendants("CoverPage").Remove();
                        XElement xeleCoverPage = xdocQuotation.Element("CoverPage");

                        if (xeleCoverPage != null)
                        {
                            xeleCoverPage.ReplaceNodes(new XCData(strRtf));
                        }
                        else
                        {
                            xeleCoverPage = new XElement("CoverPage");
                            xeleCoverPage.Add(new XCData(strRtf));

                            xdocQuotation.Element("Quotation").Add(xeleCoverPage);
                        }

                        xdocQuotation.Save(strXMLFile);

                        // Cleared only when the XML was written.
                        DirtyBit = false;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the given text followed by a line break into the file at the strCoverPage
        /// parameter, replacing its contents; the parameter hides the field of the same name.
        /// Callers pass RTF, so that file then holds RTF text. Errors are logged, not thrown.
        /// </summary>
        private void GenerateCoverPage(string strWordContent, string strCoverPage)
        {
            FileStream fsCoverPage = null;
            StreamWriter swCoverPage = null;

            try
            {
                gcGlobalConfiguration.SendLogs("Start of Generate Cover Page function");
                // Either branch ends with an empty file to write into: CreateNew when the path is
                // absent, Create truncating an existing file. If the file appears between the
                // check and the open, CreateNew throws and the catch logs it.
                if (!File.Exists(strCoverPage))
                {
                    fsCoverPage = new FileStream(strCoverPage, FileMode.CreateNew);
                }
                else
                {
                    fsCoverPage = new FileStream(strCoverPage, FileMode.Create);
                }

                swCoverPage = new StreamWriter(fsCoverPage);
                swCoverPage.WriteLine(strWordContent.ToString());
                gcGlobalConfiguration.SendLogs("End of Generate Cover Page function");
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
            finally
            {
                if (swCoverPage != null)
                {
                    swCoverPage.Close();
                    swCoverPage.Dispose();
                }

                if (fsCoverPage != null)
                {
                    fsCoverPage.Close();
                    fsCoverPage.Dispose();
                }
            }
        }

        private void butSave_Click(object sender, RoutedEventArgs e)
        {
            string strWordContent = string.Empty;

            GenerateCoverPage(strWordContent, strCoverPage);
        }

        /// <summary>
        /// This function is used to load export the Microsoft Word 2010 document to either a XPS/RTF file and load it on the DocumentViewer/RichTextBox.
        /// There are 2 steps on the conversion
        /// 1. LOAD the .DOCX file on Microsoft Word 2010 (Hidden Mode)
        /// 2. EXPORT the .DOCX file to "xxx.xps". If the export fails, accompany the .RTF file format
        /// </summary>
        private bool ExportToXPSOrRTF(string strFullQuotationFilename, ref string strExportedFilename)
        {
            // Each call starts and quits its own Word instance, so loading a preview with every
            // part present starts Word several times in a row.
            Microsoft.Office.Interop.Word.Application applicationclass = new Microsoft.Office.Interop.Word.Application();
            applicationclass.Application.Visible = false;
            gcGlobalConfiguration.SendLogs("Open ExportToXPSOrRTF");

            applicationclass.WindowState = WdWindowState.wdWindowStateMinimize;

            Document document = null;

            // Counts failed XPS exports; the fifth failure ends the retries.
            int intFailCount = 0;
            try
            {
                // The caller's base name gains .xps: a base of Quote in the temp path first
                // targets Quote.xps.
                strExportedFilename = strExportedFilename + ".xps";

                document = applicationclass.Documents.Open(strFullQuotationFilename);

                if (document != null)
                {
                    // Each retry writes to a different file name.
                    while (intFailCount < 5)
                    {
                        try
                        {
                            object optionalParameters = System.Reflection.Missing.Value;
                            document.ExportAsFixedFormat(strExportedFilename,
                              WdExportFormat.wdExportFormatXPS, false, WdExportOptimizeFor.wdExportOptimizeForPrint,
                              WdExportRange.wdExportAllDocument, 1, 1,
                              WdExportItem.wdExportDocumentContent, false,
                              true, WdExportCreateBookmarks.wdExportCreateNoBookmarks,
                              true, true, false, ref optionalParameters);

                            break;
                        }
                        catch (Exception ex)
                        {
                            intFailCount++;
                            // Appends the failure count to the current name, so the names grow.
                            // Quote.xps becomes Quote1.xps, then Quote12.xps, Quote123.xps and
                            // Quote1234.xps; after the fifth failure the name is Quote12345.xps.
                            // The folder is always the temp path.
                            strExportedFilename = gcGlobalConfiguration.strXMLTmpPath + System.IO.Path.GetFileNameWithoutExtension(strExportedFilename) + intFailCount.ToString() + System.IO.Path.GetExtension(strExportedFilename);
                            // After five failures the exception leaves the loop and reaches the
                            // outer catch, which falls back to RTF.
                            if (intFailCount >= 5)
                            {
                                throw ex;
                            }
                        }
                    }
                }

                // Also reached when Open returns null and nothing was exported;
                // ShowInDocumentViewer checks that the file exists.
                return true;
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);

                // The .rtf extension is appended to the full current name. A failed Quote export
                // therefore becomes Quote12345.xps.rtf, or Quote.xps.rtf if Open itself threw. The
                // caller receives this path through ref.
                strExportedFilename = strExportedFilename + ".rtf";
                // If Open threw, there is no document and no RTF file is written here.
                if (document != null)
                {
                    document.SaveAs(strExportedFilename, WdSaveFormat.wdFormatRTF);
                }

                // False tells ShowInDocumentViewer to load the RTF into the RichTextBox instead of
                // the DocumentViewer.
                return false;
            }
            finally
            {
                if (document != null)
                {
                    object missing = System.Reflection.Missing.Value;
                    (document as Microsoft.Office.Interop.Word._Document).Close(ref missing, ref missing, ref missing);
                    if (System.Runtime.InteropServices.Marshal.IsComObject(document)) System.Runtime.InteropServices.Marshal.ReleaseComObject(document);
                    document = null;
                }

                if (applicationclass != null)
                {
                    gcGlobalConfiguration.SendLogs("Close ExportToXPSOrRTF");
                    // Quits without saving, so nothing done during the conversion is written back
                    // to the source file.
                    object doNotSaveChanges = WdSaveOptions.wdDoNotSaveChanges;
                    (applicationclass as _Application).Quit(ref doNotSaveChanges);
                    if (System.Runtime.InteropServices.Marshal.IsComObject(applicationclass)) System.Runtime.InteropServices.Marshal.ReleaseComObject(applicationclass);
                    applicationclass = null;
                }
            }
        }

        private System.Windows.Xps.Packaging.XpsDocument OpenXpsDocument()
        {
            byte[] storeXPS = DisplayXPS(1);
            System.IO.Packaging.Package package = System.IO.Packaging.Package.Open(new MemoryStream(storeXPS));

            XpsDocument xpsDocument = new XpsDocument(package);
            return xpsDocument;
        }

        private byte[] DisplayXPS(int iDocumentID)
        {
            return null;
        }

        /// <summary>
        /// Reads the cover page RTF, rewrites the cover page file, and then rebuilds and previews
        /// the combined document the same way ShowCoverPage does, without loading the editor.
        /// Returns the RTF, or an empty string when the XML file is missing or an error was logged.
        /// </summary>
        private string GetCoverPageContent()
        {
            Microsoft.Office.Interop.Word.Application applicationclass = new Microsoft.Office.Interop.Word.Application();
            applicationclass.Visible = false;
            gcGlobalConfiguration.SendLogs("Open GetCoverPageContent");
            System.Xml.Linq.XDocument xdocQuotation = null;
            try
            {
                string strRtf = string.Empty;

                if (File.Exists(strXMLFile))
                {
                    xdocQuotation = XDocument.Load(strXMLFile);

                    // Takes the first CDATA node anywhere in the XML as the cover page, so a CDATA
                    // node placed before CoverPage would be picked instead.
                    XCData xdata = xdocQuotation.DescendantNodes().OfType<XCData>().FirstOrDefault();

                    // With no CDATA yet, the content is read from the cover page file itself.
                    if (xdata != null)
                        strRtf = xdata.Value;
                    else
                        strRtf = wrdDocGenerator.GetDocContent(strCoverPage);

                    // Rewrites the cover page file with the RTF, even when the RTF was just read
                    // from that same file.
                    GenerateCoverPage(strRtf, strCoverPage);

                    // The combined document is built only when all three parts exist; otherwise
                    // any combined file already on disk is previewed as it is.
                    if (File.Exists(strCoverPage) && File.Exists(strQuotation) && File.Exists(strSpecification))
                    {
                        wrdDocGenerator.MakeWholeDocument(applicationclass, dsSettings.Tables[0], strCoverPage, strQuotation, strSpecification, strFullQuotationDoc);
                    }

                    if (File.Exists(strFullQuotationDoc)) ShowInDocumentViewer(strFullQuotationDoc, dvPreview, rtbPreview);

                }
                gcGlobalConfiguration.SendLogs("End of GetCoverPageContent function");
                return strRtf;
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
                return "";
            }
            finally
            {
                if (xdocQuotation != null) xdocQuotation = null;
                object missing = System.Reflection.Missing.Value;
                (applicationclass as Microsoft.Office.Interop.Word._Application).Quit(ref missing, ref missing, ref missing);
                if (System.Runtime.InteropServices.Marshal.IsComObject(applicationclass)) System.Runtime.InteropServices.Marshal.ReleaseComObject(applicationclass);
                applicationclass = null;
                gcGlobalConfiguration.SendLogs("Close GetCoverPageContent");
            }
        }

        /// <summary>
        /// Fills the cover page editor at load and refreshes the preview of the combined document.
        /// The RTF comes from the XML's first CDATA node, which is also written to the cover page
        /// file, or otherwise from the cover page file through GetDocContent. Returns that RTF, or
        /// an empty string when the XML is missing or an error was logged.
        /// </summary>
        private string ShowCoverPage()
        {
            Microsoft.Office.Interop.Word.Application applicationclass = new Microsoft.Office.Interop.Word.Application();
            applicationclass.Visible = false;
            gcGlobalConfiguration.SendLogs("Open ShowCoverPage");
            System.Xml.Linq.XDocument xdocQuotation = null;
            try
            {
                string strRtf = string.Empty;

                if (File.Exists(strXMLFile))
                {
                    xdocQuotation = XDocument.Load(strXMLFile);

                    XCData xdata = xdocQuotation.DescendantNodes().OfType<XCData>().FirstOrDefault();

                    if (xdata != null)
                    {
                        strRtf = xdata.Value;
                        GenerateCoverPage(strRtf, strCoverPage);
                    }
                    else
                    {
                        strRtf = wrdDocGenerator.GetDocContent(strCoverPage);
                    }
                    wrtbCoverPage.SetRtf(strRtf);

                    // The editor's own GetRtf output is written to the temp .txt file and read
                    // back into the editor, so the editor shows exactly what that file holds. The
                    // save handlers later overwrite the same file.
                    GenerateTextFile(gcGlobalConfiguration.strXMLTmpPath + Path.GetFileNameWithoutExtension(strCoverPage).ToString() + ".txt", wrtbCoverPage.GetRtf());

                    wrtbCoverPage.SetRtf(ReadTextFile(gcGlobalConfiguration.strXMLTmpPath + Path.GetFileNameWithoutExtension(strCoverPage).ToString() + ".txt"));


                    if (File.Exists(strCoverPage) && File.Exists(strQuotation) && File.Exists(strSpecification))
                    {
                        wrdDocGenerator.MakeWholeDocument(applicationclass, dsSettings.Tables[0], strCoverPage, strQuotation, strSpecification, strFullQuotationDoc);
                    }

                    // The preview is refreshed only if a combined document exists, whether it was
                    // just built or already on disk.
                    if (File.Exists(strFullQuotationDoc)) ShowInDocumentViewer(strFullQuotationDoc, dvPreview, rtbPreview);

                }
                return strRtf;
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
                return "";
            }
            finally
            {
                if (xdocQuotation != null) xdocQuotation = null;
                object missing = System.Reflection.Missing.Value;
                (applicationclass as Microsoft.Office.Interop.Word._Application).Quit(ref missing, ref missing, ref missing);
                if (System.Runtime.InteropServices.Marshal.IsComObject(applicationclass)) System.Runtime.InteropServices.Marshal.ReleaseComObject(applicationclass);
                applicationclass = null;
                gcGlobalConfiguration.SendLogs("Close ShowCoverPage");
            }
        }

        /// <summary>
        /// Writes the string and a line break to the path, replacing any previous contents; errors
        /// are logged, not thrown.
        /// </summary>
        public void GenerateTextFile(string strFilePath, string strRtf)
        {
            try
            {
                FileStream fsRtf = null;

                if (!File.Exists(strFilePath))
                {
                    fsRtf = new FileStream(strFilePath, FileMode.CreateNew);
                }
                else
                {
                    fsRtf = new FileStream(strFilePath, FileMode.Create);
                }

                // Disposing the writer also closes the underlying FileStream.
                using (StreamWriter swRtf = new StreamWriter(fsRtf))
                {
                    swRtf.WriteLine(strRtf);
                    swRtf.Close();
                }

            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Returns the whole file as one string, including the trailing line break GenerateTextFile
        /// wrote. The result is an empty string when the file is missing or reading fails.
        /// </summary>
        private string ReadTextFile(string strFilePath)
        {
            string strLine = string.Empty;
            try
            {
                if (File.Exists(strFilePath))
                {
                    StreamReader sr = new StreamReader(strFilePath);
                    strLine = sr.ReadToEnd();
                    sr.Close();
                    sr.Dispose();
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }

            return strLine;
        }

        /// <summary>
        /// Any key press that reaches this handler marks the cover page as changed.
        /// </summary>
        private void wrtbCoverPage_KeyDown(object sender, KeyEventArgs e)
        {
            DirtyBit = true;
        }
        #endregion

        /// <summary>
        /// Marking the request handled stops it from bubbling up to ancestors, so an enclosing
        /// ScrollViewer does not scroll to bring the viewer into view. The two handlers below do
        /// the same for the other viewers.
        /// </summary>
        private void dvQuotation_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            e.Handled = true;
        }

        private void dvPreview_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            e.Handled = true;
        }

        private void dvSpecification_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            e.Handled = true;
        }
    }
}
