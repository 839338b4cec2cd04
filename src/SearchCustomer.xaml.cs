/*
 * Lets the user pick or delete a customer from an XML address book and hands the chosen row back
 * to the caller. On load, the book is read into a DataSet. If it has no table or no rows, files
 * from the AddressBook folder under LocalApplicationData are copied into strAddressBook, and the
 * same XML path is read again. pm_FillAddressBook then filters the rows by the two public search
 * fields and binds the grid. A double-click or the Select button turns the chosen row into
 * clAddressBook and closes the window with DialogResult true. Delete removes matching records from
 * the XML file and then runs the load again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using BLL_MELRONIXClient;
using System.Text;
using MelronixComponents;
using MELRONIXStructure;
using System.Configuration;
using System.Xml.Linq;


namespace DalroVia
{
    /// <summary>
    /// Interaction logic for SearchCustomer.xaml
    /// </summary>
    public partial class SearchCustomer : Window
    {
        #region Variables

        /// <summary>
        /// Built in the constructor with the logger path, and supplies GetDataSetFromXML for every
        /// read of the address book.
        /// </summary>
        private BLL_MELRONIXClient.BLL_MELRONIX BLL_MELRONIX;
        /// <summary>
        /// Holds the address book read in Window_Loaded; pm_FillAddressBook filters its first
        /// table.
        /// </summary>
        private DataSet ds_AddressBook;
        /// <summary>
        /// Search criteria read by pm_FillAddressBook during Window_Loaded, so they must be set
        /// before the window loads; an empty string means no filter on that column.
        /// </summary>
        public string sg_SearchCustName;
        public string sg_SearchCustCode;
        GlobalModule gcGlobalConfiguration = new GlobalModule();

        /// <summary>
        /// Set by GetGridData from the chosen row just before the window closes with DialogResult
        /// true; it stays null when nothing is picked.
        /// </summary>
        public cAddressBook clAddressBook;

        string sl_XMLAddressBookPath;

        #endregion


        #region Constructors
        public SearchCustomer()
        {
            this.InitializeComponent();
            BLL_MELRONIX = new BLL_MELRONIXClient.BLL_MELRONIX(gcGlobalConfiguration.strLoggerPath);
            
        }

        #endregion

        #region Events
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                gcGlobalConfiguration.SendLogs("Start of Search Customer-Window Load event");

                sl_XMLAddressBookPath = ConfigurationManager.AppSettings.Get("DataFilePath");

                // Path.Combine with one argument returns it unchanged, so
                // strMELRONIXLocalRepository must already end with a separator.
                string sourcePath = System.IO.Path.Combine(gcGlobalConfiguration.strMELRONIXLocalRepository + "AddressBook\\") + "AddressBook.xml";

                ds_AddressBook = BLL_MELRONIX.GetDataSetFromXML(sourcePath);

                string customPath = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                
                string subPath = System.IO.Path.Combine(customPath,"AddressBook");
                
                // Created when missing so that Directory.GetFiles in CopyAddressBookContent does
                // not throw on a first run.
                if (!Directory.Exists(subPath))
                {
                    Directory.CreateDirectory(subPath);
                }
                
                string destinationPath = gcGlobalConfiguration.strAddressBook;

                // A file with no tables, or a first table with no rows, starts the copy into
                // strAddressBook, after which sourcePath is read again; in every branch the grid
                // is filled once.
                if (ds_AddressBook.Tables.Count>0)
                {
                    if (ds_AddressBook.Tables[0].Rows.Count > 0)
                    {
                        pm_FillAddressBook();
                    }
                    else
                    {
                        CopyAddressBookContent(subPath, destinationPath);
                        ds_AddressBook = BLL_MELRONIX.GetDataSetFromXML(sourcePath);
                        pm_FillAddressBook();
                    }
                }
                else
                {
                    CopyAddressBookContent(subPath, destinationPath);
                    ds_AddressBook = BLL_MELRONIX.GetDataSetFromXML(sourcePath);
                    pm_FillAddressBook();
                }
                
                gcGlobalConfiguration.SendLogs("End of Search Customer-Window Load event");
            }
            catch (Exception ex)
            {
                // A failure while loading or copying is only logged, and the window stays open
                // with whatever the grid already held.
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
            
        }

        /// <summary>
        /// Copies only the top-level files of sourceDirectory and overwrites files of the same
        /// name; the destination folder must already exist, and an empty source copies nothing.
        /// </summary>
        public void CopyAddressBookContent(string sourceDirectory, string destinationDirectory)
        {

            string[] filePaths = Directory.GetFiles(sourceDirectory);

            foreach (string filePath in filePaths)
            {

                string fileName = System.IO.Path.GetFileName(filePath);
                
                File.Copy(System.IO.Path.Combine(sourceDirectory, fileName), System.IO.Path.Combine(destinationDirectory, fileName), true);

            }

        }

        private void pm_FillAddressBook()
        {
            DataTable dtCustcodes = new DataTable();
            DataTable dtAddressbook = null;
            try
            {
                gcGlobalConfiguration.SendLogs("Start of fill address book function");

                dtAddressbook = ds_AddressBook.Tables[0];

                string sqlExpression = "1=1";

                // A null criterion is not equal to string.Empty, so it still adds a clause:
                // EscapeLikeValue returns null unchanged and the pattern becomes '%%'. Example:
                // code 10 and an empty name give the filter 1=1 And CustNo Like'%10%'.
                if (sg_SearchCustCode != string.Empty)
                    sqlExpression += " And CustNo Like'%" + EscapeLikeValue(sg_SearchCustCode) + "%'";
                
                if (sg_SearchCustName != string.Empty)
                    sqlExpression += " And CustName Like'%" + EscapeLikeValue(sg_SearchCustName) + "%'";

                DataView dView = dtAddressbook.DefaultView;
                dView.RowFilter = sqlExpression;
                // ToTable copies only the rows that pass the filter, so the grid binds to a
                // snapshot rather than to the loaded table.
                dtCustcodes = dView.ToTable();

                dgCustomers.ItemsSource = dtCustcodes.DefaultView;
                // Headers are set by position, so the grid needs at least six columns; with fewer,
                // the indexer throws and the catch logs it. Column 3 keeps its own header.
                dgCustomers.Columns[0].Header = "Cust. No.";
                dgCustomers.Columns[1].Header = "Title";
                dgCustomers.Columns[2].Header = "Customer Name";
                dgCustomers.Columns[4].Header = "Customer Company";
                dgCustomers.Columns[5].Header = "Street Address";
                // Columns 9 and 10 are hidden, and the widths below are set, only when the grid
                // has more than ten columns.
                if (dgCustomers.Columns.Count > 10)
                {
                    dgCustomers.Columns[9].Visibility = Visibility.Collapsed;
                    dgCustomers.Columns[10].Visibility = Visibility.Collapsed;
                }

                if (dgCustomers.Columns.Count > 10)
                {
                    dgCustomers.Columns[0].Width = 60;
                    dgCustomers.Columns[2].Width = 200;
                    dgCustomers.Columns[3].Width = 100;
                    dgCustomers.Columns[4].Width = 150;                   
                    dgCustomers.Columns[5].Width = 300;                   
                   
                    dgCustomers.ColumnHeaderHeight = 20;
                }
                gcGlobalConfiguration.SendLogs("End of fill address book function");
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
            finally
            {
                if (dtCustcodes != null)
                    dtCustcodes.Dispose();
                if (dtAddressbook != null)
                    dtAddressbook.Dispose();
            }
           
        }

        /// <summary>
        /// Makes a value usable inside a quoted LIKE pattern of a DataColumn expression. The
        /// wildcards % and * and the brackets are wrapped in brackets so they are taken literally,
        /// and a single quote is doubled so it stays inside the string literal. Example: 50%'s
        /// becomes 50[%]''s. Null or empty input comes back unchanged.
        /// </summary>
        private static string EscapeLikeValue(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char ch in value)
            {
                switch (ch)
                {
                    case '[':
                    case ']':
                    case '%':
                    case '*':
                        sb.Append('[').Append(ch).Append(']');
                        break;
                    case '\'':
                        sb.Append("''");
                        break;
                    default:
                        sb.Append(ch);
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// A double-click and the Select button share one selection path.
        /// </summary>
        private void dgCustomers_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            GetGridData();
        }

        private void butSelect_Click(object sender, RoutedEventArgs e)
        {
            GetGridData();
        }

        #endregion

        #region Methods
        private void GetGridData()
        {
            try
            {
                string strCustNo = string.Empty; ;
                string strPreFix = string.Empty; ;
                string strCustName = string.Empty; ;
                string strSalutation = string.Empty; ;
                string strCompany = string.Empty; ;
                string strStreetAddress = string.Empty; ;
                string strCity = string.Empty; ;
                string strState = string.Empty; ;
                string strZIP = string.Empty; ;
                gcGlobalConfiguration.SendLogs("Start of GetGridData function");
                // With no selected row the cast yields null and the first indexer throws; the
                // catch logs it and the window stays open.
                DataRowView dr = ((DataRowView)dgCustomers.SelectedItem);
                // Columns are read by position 0 to 8, so the table's column order decides which
                // field each value fills. A null cell comes back as DBNull, whose ToString is an
                // empty string.
                if (dr[0] != null)
                    strCustNo = dr[0].ToString();
                if (dr[1] != null)
                    strPreFix = dr[1].ToString();
                if (dr[2] != null)
                    strCustName = dr[2].ToString();
                if (dr[3] != null)
                    strSalutation = dr[3].ToString();
                if (dr[4] != null)
                    strCompany = dr[4].ToString();
                if (dr[5] != null)
                    strStreetAddress = dr[5].ToString();
                if (dr[6] != null)
                    strCity = dr[6].ToString();
                if (dr[7] != null)
                    strState = dr[7].ToString();
                if (dr[8] != null)
                    strZIP = dr[8].ToString();

                clAddressBook = new cAddressBook(strCustNo, strPreFix, strCustName, strSalutation, strCompany, strStreetAddress, strCity, strState, strZIP);

                // Setting DialogResult requires the window to have been opened with ShowDialog;
                // otherwise it throws, and the catch logs the error instead of closing the window.
                DialogResult = true;
                gcGlobalConfiguration.SendLogs("End of GetGridData function");
                this.Close();
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
           
        }
        #endregion

        private void butDelete_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is deleted when no row is selected.
            DataRowView dr = ((DataRowView)dgCustomers.SelectedItem);
            if (dr == null)
                return;
            string strCustNo = string.Empty;
            if (dr[0] != null)
                strCustNo = dr[0].ToString();

            string sourcePath = System.IO.Path.Combine(gcGlobalConfiguration.strMELRONIXLocalRepository + "AddressBook\\") + "AddressBook.xml";

            XDocument document = XDocument.Load(sourcePath);

            // Every Rec element whose CustNo text equals the selected number exactly is removed,
            // so duplicate records go together.
            document.Descendants("Rec")
                .Where(item => item.Element("CustNo").Value == strCustNo)
                .Remove();

            document.Save(sourcePath);

            // Running the load handler again reads the saved file and reapplies the same search
            // criteria to refresh the grid.
            Window_Loaded(sender, e);

        }


    }
}
