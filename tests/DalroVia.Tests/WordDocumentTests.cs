using System;
using System.Data;
using System.IO;
using System.Reflection;
using Microsoft.Office.Interop.Word;
using Xunit;

namespace DalroVia.Tests
{
    /// <summary>
    /// The full quotation document, built by the program's WordDocumentGeneration through the
    /// stand-in for Word from the shipped template.
    /// </summary>
    public class WordDocumentTests
    {
        private readonly string strFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()) + Path.DirectorySeparatorChar;
        private readonly WordDocumentGeneration wdgDocument = new WordDocumentGeneration();

        public WordDocumentTests()
        {
            // GlobalModule roots TemplatePath at the program's folder: point it at the shipped templates.
            GlobalModule gcSettings = (GlobalModule)typeof(WordDocumentGeneration).GetField("gcGlobalConfiguration", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(wdgDocument);
            gcSettings.strTemplatePath = Path.Combine(AppContext.BaseDirectory, "TemplatePath") + Path.DirectorySeparatorChar;
            gcSettings.strErrorLoggerPath = strFolder + "ErrorLogs";
            Directory.CreateDirectory(strFolder);
            File.WriteAllText(strFolder + "Cover.doc", @"{\rtf1 Dear Mr. Smith,\par Thank you for your interest.}");
            File.Copy(gcSettings.strTemplatePath + "MELRONIX Quotation Page.dot", strFolder + "Quotation.doc");
            File.WriteAllText(strFolder + "Specification.doc", @"{\rtf1 Specifications:\par Max Pressure : 150 psig}");
        }

        private string MakeWholeDocument(string strSpecification)
        {
            DataTable dtSettings = new DataTable();
            dtSettings.Columns.Add("RetAddName");
            dtSettings.Rows.Add("MELRONIX Dryers Inc.");
            wdgDocument.MakeWholeDocument(new Application(), dtSettings, strFolder + "Cover.doc", strFolder + "Quotation.doc", strSpecification, strFolder + "Q100.doc");
            return File.ReadAllText(strFolder + "Q100.doc");
        }

        [Fact]
        public void MakeWholeDocumentJoinsThePartsUnderTheReturnAddress()
        {
            string strDocument = MakeWholeDocument(strFolder + "Specification.doc");

            int intCover = strDocument.IndexOf("Dear Mr. Smith,");
            int intQuotation = strDocument.IndexOf("Description");
            int intSpecification = strDocument.IndexOf("Max Pressure : 150 psig");
            Assert.True(intCover > 0 && intQuotation > intCover && intSpecification > intQuotation, strDocument);
            // the return address heads every page but the first (the cover page)
            Assert.Contains(@"\titlepg{\header", strDocument);
            Assert.Contains("MELRONIX Dryers Inc.", strDocument);
            Assert.False(Directory.Exists(strFolder + "ErrorLogs"));
        }

        [Fact]
        public void MakeWholeDocumentLeavesOutAMissingPart()
        {
            string strDocument = MakeWholeDocument(strFolder + "none.doc");

            Assert.Contains("Dear Mr. Smith,", strDocument);
            Assert.Contains("Description", strDocument);
            Assert.DoesNotContain("Max Pressure", strDocument);
        }
    }
}
