/*
 * Builds quotation documents through WordDocumentGeneration and checks the RTF text it saves. The
 * constructor reaches the private configuration by reflection, points templates at the shipped
 * folder and error logs at the test folder, writes small RTF cover and specification parts, and
 * copies the quotation template. The MakeWholeDocument tests cover joining the parts, leaving out
 * a missing part and keeping the cover's logo. SavedQuote builds a product database and a quote
 * XML, read back through the business layer, which feed AddQuotationPage, AddSpecificationPage and
 * AddCoverPage. A missing ErrorLogs folder shows that nothing was logged.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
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
        /// <summary>
        /// Ends with the separator, so file names are appended by plain concatenation throughout
        /// the class.
        /// </summary>
        private readonly string strFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()) + Path.DirectorySeparatorChar;
        private readonly WordDocumentGeneration wdgDocument = new WordDocumentGeneration();
        private readonly GlobalModule gcSettings;

        public WordDocumentTests()
        {
            // GlobalModule roots TemplatePath at the program's folder: point it at the shipped templates.
            gcSettings = (GlobalModule)typeof(WordDocumentGeneration).GetField("gcGlobalConfiguration", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(wdgDocument);
            gcSettings.strTemplatePath = Path.Combine(AppContext.BaseDirectory, "TemplatePath") + Path.DirectorySeparatorChar;
            // ErrorLogs is not created here, so later asserts that it does not exist mean no error
            // was logged.
            gcSettings.strErrorLoggerPath = strFolder + "ErrorLogs";
            Directory.CreateDirectory(strFolder);
            // Each part is minimal RTF saved under a .doc name. The specification's Max Pressure
            // line is found later in the joined document.
            File.WriteAllText(strFolder + "Cover.doc", @"{\rtf1 Dear Mr. Smith,\par Thank you for your interest.}");
            File.Copy(gcSettings.strTemplatePath + "MELRONIX Quotation Page.dot", strFolder + "Quotation.doc");
            File.WriteAllText(strFolder + "Specification.doc", @"{\rtf1 Specifications:\par Max Pressure : 150 psig}");
        }

        private string MakeWholeDocument(string strSpecification)
        {
            DataTable dtSettings = new DataTable();
            dtSettings.Columns.Add("RetAddName");
            dtSettings.Rows.Add("MELRONIX Dryers Inc.");
            // The settings table needs only RetAddName, the return address that the joined
            // document must contain.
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
            // The positions must rise from cover to quotation to specification. The cover index
            // must be above 0 because it follows the RTF header. The document is passed as the
            // failure message.
            Assert.True(intCover > 0 && intQuotation > intCover && intSpecification > intQuotation, strDocument);
            // the return address heads every page but the first (the cover page)
            Assert.Contains(@"\titlepg{\header", strDocument);
            Assert.Contains("MELRONIX Dryers Inc.", strDocument);
            Assert.False(Directory.Exists(strFolder + "ErrorLogs"));
        }

        [Fact]
        public void MakeWholeDocumentLeavesOutAMissingPart()
        {
            // none.doc does not exist, so only the cover and quotation text may appear.
            string strDocument = MakeWholeDocument(strFolder + "none.doc");

            Assert.Contains("Dear Mr. Smith,", strDocument);
            Assert.Contains("Description", strDocument);
            Assert.DoesNotContain("Max Pressure", strDocument);
        }

        [Fact]
        public void MakeWholeDocumentKeepsTheLogoOfTheCoverPage()
        {
            // the cover page as AddCoverPage leaves it: GetImage's picture group ahead of the bold company name
            string strLogo = @"{\pict\jpegblip\picwgoal3456\pichgoal1728 FFD8FFD9}";
            File.WriteAllText(strFolder + "Cover.doc", @"{\rtf1 " + strLogo + @" {\b MELRONIX}\par Dear Mr. Smith,}");

            string strDocument = MakeWholeDocument(strFolder + "Specification.doc");

            // The picture group must come through unchanged, after the bold control word and
            // before the company name.
            Assert.Contains(@"\b " + strLogo + " MELRONIX", strDocument);
        }

        /// <summary>
        /// One item of a saved quote, as the Quotation window writes it, and any more items, on a product database of its model.
        /// </summary>
        private DataSet SavedQuote(string strMoreItems = "")
        {
            // Model 3 is 50HSA in subcategory Cycling. Its specifications mix the units $, HP,
            // TEXT and Text, and optional equipment 2 is Water Cooled at 250.
            gcSettings.strConnectionString = DatabaseTests.BuildDatabase(strFolder, @"
INSERT INTO SubCategory VALUES (1, 1, 'Cycling', 1);
INSERT INTO Product VALUES (3, 1, '50HSA', '', 50, 4, NULL);
INSERT INTO Specification VALUES (1, 3, 0, 'Base Price', '1000', '$', 'N'), (2, 3, 1, 'Fan Motor', '0.5', 'HP', 'N'), (3, 3, 0, 'Drain', 'Timed', 'TEXT', 'Y'),
    (4, 3, 0, 'Refrigerant', 'R-134a', 'Text', 'N');
INSERT INTO OptionalEquipmentType VALUES (1, 'Condenser');
INSERT INTO OptionalEquipment VALUES (3, 2, 1, 'Water Cooled', '250', 'N');");
            // One Item with Qty 2, Discount 0.6, Markup 20, BasePrice 1000 and one optional
            // equipment child at 250. strMoreItems adds Item elements before MasterData.
            File.WriteAllText(strFolder + "Q100.xml", @"<Quotation><Item><Element>1</Element><CatID>1</CatID><SubCatId>1</SubCatId><QuoteNo>Q100</QuoteNo>
<ModelID>3</ModelID><Qty>2</Qty><Discount>0.6</Discount><Markup>20</Markup><Flow>100</Flow><InletPressure>100</InletPressure><InletTemp>100</InletTemp>
<AmbientAirTemp>90</AmbientAirTemp><OutLetDewPoint38>0</OutLetDewPoint38><OutLetDewPoint50 /><PressureDrop>2</PressureDrop><PurgeRate /><OutletFlow />
<FilterGrade /><BasePrice>1000</BasePrice><OptionalEquipment><OptEquipChild OEID=""2"" Price=""250"" OptEquipName=""Water Cooled"" EquipType=""1"" />
</OptionalEquipment></Item>" + strMoreItems + @"<MasterData><QuoteNo>Q100</QuoteNo><CustomerNo>C1</CustomerNo></MasterData></Quotation>");
            // Read through the business layer, so the tables carry the element names that the page
            // builders are given below.
            return new BLL_MELRONIXClient.BLL_MELRONIX(strFolder).GetDataSetFromXML(strFolder + "Q100.xml");
        }

        private string QuotationPage(DataSet dsQuote)
        {
            DataTable dtSettings = new DataTable();
            dtSettings.Columns.Add("Signature");
            dtSettings.Columns.Add("RetAddTitle");
            dtSettings.Rows.Add("J. Doe", "MELRONIX");

            wdgDocument.AddQuotationPage(new Application(), dsQuote.Tables["Item"], dsQuote.Tables["OptionalEquipment"], dsQuote.Tables["OptEquipChild"], dtSettings, strFolder + "Q100 QuotationPage.doc");
            return File.ReadAllText(strFolder + "Q100 QuotationPage.doc");
        }

        [Fact]
        public void AddQuotationPageListsTheSavedQuoteAtNetPrices()
        {
            string strPage = QuotationPage(SavedQuote());
            // 1000 at multiplier 0.6 and markup 20 is 750; the option's 250 gives 187.50; two of them
            Assert.Matches(@"MELRONIX Model 50HSA  Cycling\\cell.*\$ 750\.00", strPage);
            Assert.Matches(@"Water Cooled\\cell.*\$ 187\.50", strPage);
            // (?s) lets the dot cross line breaks, so Drain only has to come somewhere before the
            // fan motor line.
            Assert.Matches(@"(?s)Drain\\cell.*Fan Motor : 0\.5 HP", strPage);
            // 1000 · 0.6 = 600 divided by 0.8 gives 750, not 600 · 1.2 = 720. 750 + 187.50 =
            // 937.50, times Qty 2 is 1,875.00. The search starts at Total NET Price so the item
            // lines cannot match.
            Assert.Contains("$ 1,875.00", strPage.Substring(strPage.IndexOf("Total NET Price")));
            Assert.Contains(@"\b NET Price\cell", strPage);
            Assert.False(Directory.Exists(strFolder + "ErrorLogs"));
        }

        [Fact]
        public void AddQuotationPageListsAnItemWithoutOptionalEquipment()
        {
            // The second item has no Discount, Markup or optional equipment, so it counts at 1000:
            // 1,875 + 1,000 = 2,875.
            string strPage = QuotationPage(SavedQuote(@"<Item><Element>2</Element><SubCatId>1</SubCatId><ModelID>3</ModelID><Qty>1</Qty><BasePrice>1000</BasePrice></Item>"));

            // the first item's 1,875.00 and the second's list price of 1000
            Assert.Matches(@"Total NET Price\\cell.*\$ 2,875\.00", strPage);
        }

        [Fact]
        public void PagesThatCannotBeSavedLeaveNoDocumentOpen()
        {
            DataSet dsQuote = SavedQuote();
            BLL_MELRONIXClient.BLL_MELRONIX objBLL = new BLL_MELRONIXClient.BLL_MELRONIX(strFolder);
            DataTable dtSettings = objBLL.GetDataSetFromXML(Path.Combine(AppContext.BaseDirectory, "AddressBook", "Settings.xml")).Tables[0];
            Application wrdApp = new Application();

            // the quotation folder is missing: neither page can be saved, and neither may stay open in Word
            wdgDocument.AddCoverPage(wrdApp, dsQuote.Tables["MasterData"], dsQuote.Tables["Item"], dtSettings, objBLL.GetDataSetFromXML(Path.Combine(AppContext.BaseDirectory, "AddressBook", "AddressBook.xml")), strFolder + "none/Q100 CoverPage.doc", "NET");
            wdgDocument.AddQuotationPage(wrdApp, dsQuote.Tables["Item"], dsQuote.Tables["OptionalEquipment"], dsQuote.Tables["OptEquipChild"], dtSettings, strFolder + "none/Q100 QuotationPage.doc");

            // Word's ActiveDocument throws COMException when no document is open, which proves
            // both pages were closed after their saves failed.
            Assert.Throws<COMException>(() => wrdApp.ActiveDocument);
        }

        [Fact]
        public void AddSpecificationPageWritesTheSpecificationsByTheQuotationPagesRule()
        {
            DataSet dsQuote = SavedQuote();

            wdgDocument.AddSpecificationPage(new Application(), dsQuote.Tables["Item"], dsQuote.Tables["OptionalEquipment"], dsQuote.Tables["OptEquipChild"], strFolder + "Q100 SpecificationPage.doc");

            string strPage = File.ReadAllText(strFolder + "Q100 SpecificationPage.doc");
            // table rows without the base price, a "Text" unit blanked
            Assert.Contains(@"Fan Motor : 0.5 HP\cell", strPage);
            // The blanked Text unit still leaves the space after the value, ahead of \cell.
            Assert.Contains(@"Refrigerant : R-134a \cell", strPage);
            Assert.DoesNotContain("Base Price", strPage);
            Assert.False(Directory.Exists(strFolder + "ErrorLogs"));
        }
    }
}
