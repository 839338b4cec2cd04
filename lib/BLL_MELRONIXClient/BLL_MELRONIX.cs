using System;
using System.Data;
using System.IO;
using MelronixComponents;
using MELRONIXStructure;

namespace BLL_MELRONIXClient
{
    /// <summary>
    /// The business layer: the program's XML files and the product database.
    /// </summary>
    public class BLL_MELRONIX
    {
        /// <summary>
        /// The folder of the business layer's trace log (the LoggerPath setting).
        /// </summary>
        private string strLoggerPath;

        public BLL_MELRONIX(string strLoggerPath)
        {
            this.strLoggerPath = strLoggerPath;
        }

        #region XML

        /// <summary>
        /// Reads an XML file into a new DataSet with the schema it carries, or else the one that
        /// ReadXml infers, so every column is text. A missing file gives a DataSet with no tables,
        /// which the address book takes as an empty book; an unreadable file is logged and gives null.
        /// </summary>
        public DataSet GetDataSetFromXML(string strXmlFilePath)
        {
            DataSet dsXML = new DataSet();
            try
            {
                if (File.Exists(strXmlFilePath))
                {
                    dsXML.ReadXml(strXmlFilePath);
                }
                return dsXML;
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, strLoggerPath);
                return null;
            }
        }

        /// <summary>
        /// Writes the settings into the single row of Settings.xml, creating the table and the row
        /// when the file has none. Returns false, after logging, when the file cannot be written.
        /// </summary>
        public bool UpdateSettings(string strXmlSettingsPath, cSettings objSettings)
        {
            try
            {
                SaveRow(strXmlSettingsPath, "Settings", "Setting", string.Empty,
                    new string[] { "LogoPath", "Signature", "RetAddName", "RetAddTitle", "RetAddCorporateAddress", "RetAddLocalAddress", "Config", "Terms" },
                    new string[] { objSettings.LogoPath, objSettings.Signature, objSettings.RetAddName, objSettings.RetAddTitle,
                        objSettings.RetAddCorporateAddress, objSettings.RetAddLocalAddress, objSettings.Config, objSettings.Terms });
                return true;
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, strLoggerPath);
                return false;
            }
        }

        /// <summary>
        /// Saves the customer as a Rec of AddressBook.xml: the Rec with the same CustNo is changed,
        /// else a new one is added. strFlag is "A" once the Add button was used and stays so for
        /// later saves, so it does not decide between the two. Returns false, after logging, on error.
        /// </summary>
        public bool fbm_AddUpdateCustomer(string strXmlAddressBookPath, cAddressBook objAddressBook, string strFlag)
        {
            try
            {
                SaveRow(strXmlAddressBookPath, "AddressBook", "Rec", "CustNo='" + objAddressBook.CustNo.Replace("'", "''") + "'",
                    new string[] { "CustNo", "CustTitle", "CustName", "Salutation", "Company", "StreetAddress", "City", "State", "ZIP" },
                    new string[] { objAddressBook.CustNo, objAddressBook.CustTitle, objAddressBook.CustName, objAddressBook.Salutation,
                        objAddressBook.Company, objAddressBook.StreetAddress, objAddressBook.City, objAddressBook.State, objAddressBook.ZIP });
                return true;
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, strLoggerPath);
                return false;
            }
        }

        /// <summary>
        /// Records the quotation number in Quotation.xml, once: a number already there (one the
        /// user agreed to replace) is not added again. An error is logged.
        /// </summary>
        public void UpdateQuotationInformation(string strXmlQuotationPath, string strQuoteNo)
        {
            try
            {
                SaveRow(strXmlQuotationPath, "Quotations", "Quotation", "QuoteNo='" + strQuoteNo.Replace("'", "''") + "'",
                    new string[] { "QuoteNo" }, new string[] { strQuoteNo });
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, strLoggerPath);
            }
        }

        /// <summary>
        /// Writes the values into the first row of the file's first table that matches strFilter
        /// (an empty filter matches every row), or into a new row, and saves the file. A file
        /// without a table (missing or emptied) gets one under the given names, and missing
        /// columns are added in the given order. An unreadable file throws.
        /// </summary>
        private void SaveRow(string strXmlFilePath, string strDataSetName, string strTableName, string strFilter, string[] strColumns, string[] strValues)
        {
            DataSet dsXML = new DataSet();
            if (File.Exists(strXmlFilePath))
            {
                dsXML.ReadXml(strXmlFilePath);
            }
            if (dsXML.Tables.Count == 0)
            {
                dsXML.DataSetName = strDataSetName;
                dsXML.Tables.Add(strTableName);
            }
            DataTable dtXML = dsXML.Tables[0];
            foreach (string strColumn in strColumns)
            {
                if (!dtXML.Columns.Contains(strColumn))
                {
                    dtXML.Columns.Add(strColumn);
                }
            }

            DataRow[] drRows = dtXML.Select(strFilter);
            DataRow drRow = drRows.Length > 0 ? drRows[0] : dtXML.Rows.Add();
            for (int intColumn = 0; intColumn < strColumns.Length; intColumn++)
            {
                drRow[strColumns[intColumn]] = strValues[intColumn];
            }
            dsXML.WriteXml(strXmlFilePath);
        }

        #endregion
    }
}
