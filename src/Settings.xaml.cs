/*
 * Lets the user view and edit the quotation settings kept in Settings.xml under the local
 * repository's AddressBook folder: logo path, signature, terms, return-address fields and the
 * document folder. Window_Loaded fixes the file path, reads it into dsSettings and fills the
 * controls from its first row. Every save button calls SaveSettings, which rebuilds all fields
 * from the controls and writes them back through BLL_MELRONIX, so saving one section also saves
 * the rest. On close, the window named winMainWindow is made visible again.
 */
using BLL_MELRONIXClient;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using MELRONIXStructure;
using File = System.IO.File;
using MessageBox = System.Windows.MessageBox;
using Path = System.IO.Path;

namespace DalroVia
{
    /// <summary>
    /// To Save the configuration details e.g. Settings, Corporate Information, etc.
    /// </summary>
    public partial class Settings : Window
    {
        BLL_MELRONIX BLL_MELRONIX;
        /// <summary>
        /// Field initializers run before the constructor body, so the configuration is already
        /// loaded when the business layer is built with its logger path.
        /// </summary>
        GlobalModule gcGlobalConfiguration = new GlobalModule();

        public Settings()
        {
            InitializeComponent();
            BLL_MELRONIX = new BLL_MELRONIX(gcGlobalConfiguration.strLoggerPath);
        }

        /// <summary>
        /// Set only in Window_Loaded; SaveSettings relies on the window having loaded first.
        /// </summary>
        string strXMLSettings;

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        /// <summary>
        /// To find and browse Logo 
        /// </summary>
        private void butBrowse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog objBrowseLogo = new OpenFileDialog();
                objBrowseLogo.DefaultExt = ".jpg";
                objBrowseLogo.Filter = "JPEG (.jpg)|*.jpg";

                // Opens the dialog in the stored logo's folder, but only while a stored row was
                // read and that file still exists; otherwise the dialog picks its own start folder.
                if (dsSettings != null && dsSettings.Tables.Count > 0 && dsSettings.Tables[0].Rows.Count > 0 && File.Exists(dsSettings.Tables[0].Rows[0]["LogoPath"].ToString()))
                {
                    objBrowseLogo.InitialDirectory = Path.GetDirectoryName(dsSettings.Tables[0].Rows[0]["LogoPath"].ToString());
                }

                Nullable<bool> result = objBrowseLogo.ShowDialog();
                if (result == true)
                {
                    string strFileName = objBrowseLogo.FileName;
                    txtLogoPath.Text = strFileName;
                    imgLogo.Source = new BitmapImage(new Uri(strFileName));
                    txtLogoInstructions.Visibility = Visibility.Hidden;
                }
                else
                {
                    // Cancelling brings back the instructions only when no logo image is shown.
                    if (imgLogo.Source == null)
                        txtLogoInstructions.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                MelronixComponents.ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        private void butLogoSave_Click(object sender, RoutedEventArgs e)
        {
            SaveSettings();
        }

        /// <summary>
        /// Starts as an empty DataSet and is replaced by the one read in Window_Loaded.
        /// </summary>
        DataSet dsSettings = new DataSet();

        /// <summary>
        /// To Retrieve existing Settings
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            string strLogo = string.Empty;

            try
            {
                scvMain.Height = this.Height - 25;
                scvMain.Width = this.Width;
                // Path.Combine with a single argument returns it unchanged, so the repository
                // setting must end with a backslash. For example, "D:\Repo\" gives
                // "D:\Repo\AddressBook\Settings.xml".
                strXMLSettings = Path.Combine(gcGlobalConfiguration.strMELRONIXLocalRepository + "AddressBook\\") + "Settings.xml";
                // The rich text boxes are filled with AppendText, which adds to what is already
                // there, so they are emptied first. txtDocumentFolder is not cleared here.
                ClearControls();
                dsSettings = BLL_MELRONIX.GetDataSetFromXML(strXMLSettings);

                // A file that yields no table makes Tables[0] throw. The catch below logs this and
                // tells the user, and the controls stay empty.
                DataTable dtSettings = dsSettings.Tables[0];

                if (dtSettings.Rows.Count > 0)
                {
                    strLogo = dtSettings.Rows[0]["LogoPath"].ToString();

                    // The stored path goes into the text box even when the file no longer exists;
                    // only the preview is skipped.
                    if (File.Exists(strLogo))
                    {
                        imgLogo.Source = new BitmapImage(new Uri(strLogo));
                        txtLogoInstructions.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        txtLogoInstructions.Visibility = Visibility.Visible;
                    }

                    txtLogoPath.Text = dtSettings.Rows[0]["LogoPath"].ToString();
                    rtbSignature.AppendText(dtSettings.Rows[0]["Signature"].ToString());
                    rtbTerms.AppendText(dtSettings.Rows[0]["Terms"].ToString());
                    txtName.Text = dtSettings.Rows[0]["RetAddName"].ToString();
                    txtTitle.Text = dtSettings.Rows[0]["RetAddTitle"].ToString();
                    rbCorporateAddress.AppendText(dtSettings.Rows[0]["RetAddCorporateAddress"].ToString());
                    rbLocalAddress.AppendText(dtSettings.Rows[0]["RetAddLocalAddress"].ToString());
                    txtDocumentFolder.Text = dtSettings.Rows[0]["Config"].ToString();
                }
            }
            catch (Exception ex)
            {
                MelronixComponents.ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
                MessageBox.Show("The settings could not be read: " + ex.Message, gcGlobalConfiguration.strProjectName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }//End of function

        /// <summary>
        /// To Clear the controls
        /// </summary>
        private void ClearControls()
        {
            rtbSignature.Document.Blocks.Clear();
            rtbTerms.Document.Blocks.Clear();
            rbCorporateAddress.Document.Blocks.Clear();
            rbLocalAddress.Document.Blocks.Clear();
            txtLogoPath.Text = string.Empty;
            txtName.Text = string.Empty;
            txtTitle.Text = string.Empty;

        }//End of function

        private void butSigSave_Click(object sender, RoutedEventArgs e)
        {
            SaveSettings();
        }

        /// <summary>
        /// Reads every control, not just one section. The settings object takes positional
        /// arguments, so their order must match the cSettings constructor. Nothing is shown when
        /// UpdateSettings returns false.
        /// </summary>
        private void SaveSettings()
        {
            string strFile = txtLogoPath.Text;
            // TextRange.Text gives plain text, so any formatting typed into the box is dropped and
            // paragraphs come back as line breaks. The line break that ends the last paragraph is
            // trimmed, or each load would append it as one more empty paragraph.
            string strSignature = new TextRange(rtbSignature.Document.ContentStart, rtbSignature.Document.ContentEnd).Text.TrimEnd('\r', '\n');
            string strCorporateAddress = new TextRange(rbCorporateAddress.Document.ContentStart, rbCorporateAddress.Document.ContentEnd).Text.TrimEnd('\r', '\n');
            string strLocalAddress = new TextRange(rbLocalAddress.Document.ContentStart, rbLocalAddress.Document.ContentEnd).Text.TrimEnd('\r', '\n');
            string strName = txtName.Text;
            string strTitle = txtTitle.Text;
            string strConfig = txtDocumentFolder.Text;
            string strTerms = new TextRange(rtbTerms.Document.ContentStart, rtbTerms.Document.ContentEnd).Text.TrimEnd('\r', '\n');

            cSettings objSettings = new cSettings(strFile, strSignature, strName, strTitle, strCorporateAddress, strLocalAddress, strConfig, strTerms);

            if (BLL_MELRONIX.UpdateSettings(strXMLSettings, objSettings))
            {
                string strMsg = "Record Updated Successfully.";
                MessageBox.Show(strMsg, gcGlobalConfiguration.strProjectName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        private void butRetAdd_Click(object sender, RoutedEventArgs e)
        {
            SaveSettings();
        }

        private void butSave_Click(object sender, RoutedEventArgs e)
        {
            SaveSettings();
        }

        private void winSettings_Closed(object sender, EventArgs e)
        {
            try
            {
                // Every open window named winMainWindow is shown and focused again.
                WindowCollection applicationWindows = Application.Current.Windows;
                foreach (Window item in applicationWindows)
                {
                    if (item.Name == "winMainWindow")
                    {
                        item.Visibility = Visibility.Visible;
                        item.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                MelronixComponents.ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        private void butFolderSelector_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.FolderBrowserDialog SaveDialog = new System.Windows.Forms.FolderBrowserDialog();

                // On Cancel, the folder text stays as it was.
                System.Windows.Forms.DialogResult result = SaveDialog.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    txtDocumentFolder.Text = SaveDialog.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                MelronixComponents.ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        private void winSettings_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Keeps the scroll viewer 30 pixels shorter and 10 narrower than the window. The first
            // layout in Window_Loaded uses 25 and the full width.
            scvMain.Height = this.Height - 30;
            scvMain.Width = this.Width - 10;
        }

        private void winSettings_StateChanged(object sender, EventArgs e)
        {
            WindowState ws = this.WindowState;

            switch (ws)
            {
                // Only the maximized state is handled: the window is sized to the work area minus
                // 30 pixels of height. Other states leave the size unchanged.
                case WindowState.Maximized:
                        this.Height = SystemParameters.WorkArea.Height- 30;
                        this.Width = SystemParameters.WorkArea.Width;
                    break;
            }
        }

        /// <summary>
        /// Like the other save buttons, this saves all fields through SaveSettings.
        /// </summary>
        private void SigSave_Click(object sender, RoutedEventArgs e)
        {
            SaveSettings();
        }

        private void TermsSave_Click(object sender, RoutedEventArgs e)
        {
            SaveSettings();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            SaveSettings();
        }
    }//End of class
}//End of namespace
