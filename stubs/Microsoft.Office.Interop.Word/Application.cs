// Stand-in for Microsoft Word: the application, its open documents and its dialogs, with only the
// members that MELRONIXPro calls. The interfaces are COM-shaped, so "new Application()" and the
// calls that leave out "ref" or optional arguments compile as they would against Word itself.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("E44A8D34-42CE-4D33-985D-80B70B721B7A"), CoClass(typeof(ApplicationClass))]
    public interface Application : _Application
    {
    }

    [ComImport, Guid("873425A8-676E-421D-B4DE-4A2B405CC7E5")]
    public interface _Application
    {
        Documents Documents { get; }
        bool Visible { get; set; }
        Application Application { get; }
        WdWindowState WindowState { get; set; }
        Document ActiveDocument { get; }
        Dialogs Dialogs { get; }
        void Quit([Optional] ref object SaveChanges, [Optional] ref object OriginalFormat, [Optional] ref object RouteDocument);
    }

    /// <summary>
    /// The application: a list of open documents. It has no window, so Visible and WindowState are
    /// only kept.
    /// </summary>
    public class ApplicationClass : Application
    {
        private readonly DocumentList lstDocuments = new DocumentList();

        public Documents Documents
        {
            get { return lstDocuments; }
        }

        public bool Visible { get; set; }

        public Application Application
        {
            get { return this; }
        }

        public WdWindowState WindowState { get; set; }

        public Document ActiveDocument
        {
            get
            {
                if (lstDocuments.docActive == null)
                    throw new COMException("No document is open.");
                return lstDocuments.docActive;
            }
        }

        public Dialogs Dialogs { get; } = new Dialogs();

        /// <summary>
        /// Closes every open document without saving it.
        /// </summary>
        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            lstDocuments.lstOpen.Clear();
            lstDocuments.docActive = null;
        }
    }

    [ComImport, Guid("60A2FCAA-A2A6-428A-A34C-7C74B3E7B70F")]
    public interface Documents
    {
        Document Add([Optional] ref object Template, [Optional] ref object NewTemplate, [Optional] ref object DocumentType, [Optional] ref object Visible);

        Document Open(ref object FileName, [Optional] ref object ConfirmConversions, [Optional] ref object ReadOnly, [Optional] ref object AddToRecentFiles,
            [Optional] ref object PasswordDocument, [Optional] ref object PasswordTemplate, [Optional] ref object Revert, [Optional] ref object WritePasswordDocument,
            [Optional] ref object WritePasswordTemplate, [Optional] ref object Format, [Optional] ref object Encoding, [Optional] ref object Visible,
            [Optional] ref object OpenAndRepair, [Optional] ref object DocumentDirection, [Optional] ref object NoEncodingDialog, [Optional] ref object XMLTransform);
    }

    /// <summary>
    /// The open documents of one application; the last one added, opened or activated is active.
    /// </summary>
    internal class DocumentList : Documents
    {
        internal readonly List<DocumentClass> lstOpen = new List<DocumentClass>();
        internal DocumentClass docActive;

        /// <summary>
        /// A new, unsaved document: a copy of the template file's content, or blank without one.
        /// </summary>
        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            DocumentClass docNew = Template is string ? DocumentClass.Load((string)Template) : new DocumentClass();
            docNew.strFullName = string.Empty;
            return Keep(docNew);
        }

        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
            ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
            ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible,
            ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform)
        {
            return Keep(DocumentClass.Load(Convert.ToString(FileName)));
        }

        private Document Keep(DocumentClass docOpened)
        {
            docOpened.lstOwner = this;
            lstOpen.Add(docOpened);
            docActive = docOpened;
            return docOpened;
        }
    }

    public class Dialogs
    {
        public Dialog this[WdWordDialog Index]
        {
            get { return new Dialog(); }
        }
    }

    /// <summary>
    /// Word's own dialogs cannot be shown without Word: the print dialog answers OK (1), so the
    /// caller goes on to PrintOut, which hands the document's file to the system's printing.
    /// </summary>
    public class Dialog
    {
        public int Show(ref object TimeOut)
        {
            return 1;
        }
    }
}
