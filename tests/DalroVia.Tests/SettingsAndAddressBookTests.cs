/*
 * Exercises the business layer's XML members on copies of the shipped XML files, kept in a new
 * temp folder for each test. GetDataSetFromXML is the read side of every check, and it verifies
 * what UpdateSettings, fbm_AddUpdateCustomer and UpdateQuotationInformation wrote: a single
 * settings row, one record per customer number in a fixed column order, and a quotation number
 * recorded once. The tests also cover a file that is missing, which gives no tables and is created
 * on save, and a file that is not XML, which gives null and false and is left untouched.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BLL_MELRONIXClient;
using MELRONIXStructure;
using Xunit;

namespace DalroVia.Tests
{
    /// <summary>
    /// The business layer's XML members, on temporary copies of the files that ship in src/AddressBook.
    /// </summary>
    public class SettingsAndAddressBookTests
    {
        /// <summary>
        /// Set per instance, so each test gets its own folder, since xUnit constructs the class
        /// anew for every test.
        /// </summary>
        private readonly string strFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly BLL_MELRONIX objBLL;

        public SettingsAndAddressBookTests()
        {
            Directory.CreateDirectory(strFolder);
            // The business layer is given a Logs folder inside the test folder, so anything it
            // logs stays with the test.
            objBLL = new BLL_MELRONIX(Path.Combine(strFolder, "Logs"));
        }

        private string CopyShipped(string strFile)
        {
            string strPath = Path.Combine(strFolder, strFile);
            // Copies from the AddressBook folder beside the test assembly, so each test edits its
            // own copy and the shipped file is never changed.
            File.Copy(Path.Combine(AppContext.BaseDirectory, "AddressBook", strFile), strPath);
            return strPath;
        }

        [Fact]
        public void SettingsAreSavedAndReadBack()
        {
            string strPath = CopyShipped("Settings.xml");

            // The signature holds a newline to show that multi-line text survives the write and
            // the read back.
            Assert.True(objBLL.UpdateSettings(strPath, new cSettings(@"C:\Logo\MELRONIXLogo.jpg", "Regards\nJ. Smith", "J. Smith", "Sales",
                "1 Main St", "2 Side St", @"C:\Quotes", "Net 30")));

            DataTable dtSettings = objBLL.GetDataSetFromXML(strPath).Tables[0];
            // Assert.Single checks that saving replaced the one settings row rather than adding a
            // second, and it returns that row.
            DataRow drSettings = Assert.Single(dtSettings.Rows.Cast<DataRow>());
            Assert.Equal(@"C:\Logo\MELRONIXLogo.jpg", drSettings["LogoPath"]);
            Assert.Equal("Regards\nJ. Smith", drSettings["Signature"]);
            Assert.Equal("J. Smith", drSettings["RetAddName"]);
            Assert.Equal("Sales", drSettings["RetAddTitle"]);
            Assert.Equal("1 Main St", drSettings["RetAddCorporateAddress"]);
            Assert.Equal("2 Side St", drSettings["RetAddLocalAddress"]);
            Assert.Equal(@"C:\Quotes", drSettings["Config"]);
            Assert.Equal("Net 30", drSettings["Terms"]);
        }

        [Fact]
        public void CustomerIsAddedThenChangedUnderTheSameNumber()
        {
            string strPath = CopyShipped("AddressBook.xml");
            // The shipped address book already has a table with no rows, so Tables[0] exists
            // before any customer is added.
            Assert.Empty(objBLL.GetDataSetFromXML(strPath).Tables[0].Rows);

            Assert.True(objBLL.fbm_AddUpdateCustomer(strPath, new cAddressBook("C1", "Mr.", "Smith", "Dear John", "Acme", "1 Main St", "Erie", "PA", "16501"), "A"));
            // The same number C1 with mode "A" a second time must change the existing record, not
            // add a second one.
            Assert.True(objBLL.fbm_AddUpdateCustomer(strPath, new cAddressBook("C1", "Dr.", "Smith", "Dear John", "Acme Air", "9 Lake Rd", "Erie", "PA", "16502"), "A"));

            DataTable dtAddressBook = objBLL.GetDataSetFromXML(strPath).Tables[0];
            Assert.Equal("Rec", dtAddressBook.TableName);
            // SearchCustomer reads the grid's columns by position.
            Assert.Equal(new object[] { "C1", "Dr.", "Smith", "Dear John", "Acme Air", "9 Lake Rd", "Erie", "PA", "16502" },
                Assert.Single(dtAddressBook.Rows.Cast<DataRow>()).ItemArray);
        }

        [Fact]
        public void AddressBookWithItsLastCustomerDeletedStillGivesItsTable()
        {
            string strPath = CopyShipped("AddressBook.xml");
            objBLL.fbm_AddUpdateCustomer(strPath, new cAddressBook("C1", "Mr.", "Smith", "", "", "", "", "", ""), "A");

            // As SearchCustomer's Delete does; it then fills the grid from Tables[0].
            XDocument xdAddressBook = XDocument.Load(strPath);
            // Removes every Rec whose CustNo is C1 straight in the XML, which leaves the file with
            // no Rec elements at all.
            xdAddressBook.Descendants("Rec").Where(xeRec => xeRec.Element("CustNo").Value == "C1").Remove();
            xdAddressBook.Save(strPath);

            // Even with no records left, Tables[0] must still exist, so indexing the first table
            // does not fail.
            Assert.Empty(objBLL.GetDataSetFromXML(strPath).Tables[0].Rows);
        }

        [Fact]
        public void QuotationNumberIsRecordedOnce()
        {
            string strPath = CopyShipped("Quotation.xml");
            // UpdateQuotationNo selects on Tables[0] before any number is recorded.
            Assert.Empty(objBLL.GetDataSetFromXML(strPath).Tables[0].Select("QuoteNo='Q-100'"));

            objBLL.UpdateQuotationInformation(strPath, "Q-100");
            // Recording the same number twice must leave exactly one matching row, which the
            // Select below counts.
            objBLL.UpdateQuotationInformation(strPath, "Q-100");

            Assert.Single(objBLL.GetDataSetFromXML(strPath).Tables[0].Select("QuoteNo='Q-100'"));
        }

        [Fact]
        public void MissingFileGivesNoTablesAndIsCreatedOnSave()
        {
            string strPath = Path.Combine(strFolder, "AddressBook.xml");

            // SearchCustomer refills an address book that has no table.
            Assert.Empty(objBLL.GetDataSetFromXML(strPath).Tables);

            // The file does not exist before this call, and an empty mode still saves. The created
            // table must put CustNo at index 0 and ZIP at index 8, the order of cAddressBook's
            // arguments.
            Assert.True(objBLL.fbm_AddUpdateCustomer(strPath, new cAddressBook("C2", "Ms.", "Jones", "", "", "", "", "", ""), ""));
            DataTable dtAddressBook = objBLL.GetDataSetFromXML(strPath).Tables[0];
            Assert.Equal("CustNo", dtAddressBook.Columns[0].ColumnName);
            Assert.Equal("ZIP", dtAddressBook.Columns[8].ColumnName);
            Assert.Equal("Jones", Assert.Single(dtAddressBook.Select("CustNo='C2'"))["CustName"]);
        }

        [Fact]
        public void UnreadableFileGivesNullAndFalseAndStaysAsItWas()
        {
            string strPath = Path.Combine(strFolder, "Settings.xml");
            File.WriteAllText(strPath, "not xml");

            // GetDataSetFromXML returns null rather than throwing on text that is not XML, both
            // writers then report false, and the last assert shows that neither of them overwrote
            // the file.
            Assert.Null(objBLL.GetDataSetFromXML(strPath));
            Assert.False(objBLL.UpdateSettings(strPath, new cSettings("", "", "", "", "", "", "", "")));
            Assert.False(objBLL.fbm_AddUpdateCustomer(strPath, new cAddressBook("C3", "", "X", "", "", "", "", "", ""), "A"));
            Assert.Equal("not xml", File.ReadAllText(strPath));
        }
    }
}
