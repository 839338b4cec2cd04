/*
 * Runs an update check when the window is built, then on load prepares a local repository folder
 * (address book, settings file, logo and a quotes folder) and opens the quotation screen.
 * RunSynchronizer calls a SOAP service with the last update date. Depending on the status it gets
 * back, it asks the user, downloads files through DBSynchronizer and passes them to WaitProcess
 * for the bulk copy; on failure CallBackFunction offers a retry that calls RunSynchronizer again.
 * The FTP host, user and password returned by the service are kept in fields and reused later when
 * logs are uploaded. Toolbar handlers open each child window only when no window with that Name is
 * open, and size it to the screen work area.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Net;
using System.IO;
using System.Xml.XPath;
/*Added Namespace*/
using BLL_MELRONIXClient;
using System.Net.NetworkInformation;
using DalroVia.MELRONIXService;
using System.Data.SqlClient;
using System.Data;
using System.Threading;
using System.ServiceModel;
using It = iTextSharp.text;
using iT = iTextSharp.text.pdf;
using System.DirectoryServices.AccountManagement;
using System.Security.Principal;
using MELRONIXStructure;
using System.Windows.Threading;
using System.Collections;
using MelronixComponents;
namespace DalroVia
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow 
    {
        #region Variables
        /// <summary>
        /// String Variables
        /// </summary>
        string strHost = string.Empty, strFtpUser = string.Empty, strFtpPass = string.Empty;

        /// <summary>
        /// Source of paths, connection string, project name and log calls; RunSynchronizer and
        /// InvokeService each replace it with a new GlobalModule, so later readers see the last
        /// instance created.
        /// </summary>
        private GlobalModule gcGlobalConfiguration;
        /// <summary>
        /// Set by InvokeService, either from the splash status or to a date far in the past, and
        /// read by RunSynchronizer when it calls DownLoadFile, so InvokeService must run before the
        /// download.
        /// </summary>
        private DateTime dtUpdateDate;

        private Dictionary<string, string> _childWindows = new Dictionary<string, string>();
        public MainWindow()
        {
            gcGlobalConfiguration = new GlobalModule();
            InitializeComponent();
            // Runs synchronously inside the constructor, so update prompts, wait windows and
            // downloads all finish before the main window is shown and before Window_Loaded runs;
            // RunSynchronizer catches and logs its own exceptions.
            RunSynchronizer();
        }
        /// <summary>
        /// Invoke MELRONIXPro About screen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuAboutMelronixPro_Click(object sender, RoutedEventArgs e)
        {
            AboutMelronixPro objAboutMelronixPro = new AboutMelronixPro();
            objAboutMelronixPro.ShowInTaskbar = false;
            // The dialog is owned by the application's main window and ShowDialog blocks until it
            // closes; butAboutMELRONIXPro_Click repeats these same steps.
            objAboutMelronixPro.Owner = Application.Current.MainWindow;
            objAboutMelronixPro.ShowDialog();
        }
        #region Event
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // If DirectoryCheck throws, it has already shown its message box, and the catch below
            // only logs, so the quotation screen is not opened on that start.
            try
            {
               
                #region Following Paths are got from the App.Config file

                // The repository path is later joined to folder names by plain concatenation, so
                // it needs a trailing separator; for example "C:\Repo\" plus "AddressBook" gives
                // "C:\Repo\AddressBook".
                string strLocalDir = gcGlobalConfiguration.strMELRONIXLocalRepository;
                string strAddrRootDir = gcGlobalConfiguration.strAddressBook;
                string strLogoRootDir = gcGlobalConfiguration.strMELRONIXLogo;
                string strMELRONIXQoutesRootDir = gcGlobalConfiguration.strMELRONIXQuotes;

                #endregion

                #region Checkes the Directory Exists Default Path

                DirectoryCheck(strLocalDir, strAddrRootDir, strLogoRootDir, strMELRONIXQoutesRootDir);
                
                #endregion
                // Runs only after the folder check, because OpenQuotationScreen reads the
                // Settings.xml that DirectoryCheck seeds into the local repository.
                OpenQuotationScreen(); 

            }
            catch (Exception exp)
            {
                ErrorLogger.LogError(exp, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }
        #endregion       

        /// <summary>
        /// Check From C: Drive
        /// </summary>
        /// <param name="strLocalDir"></param>
        /// <param name="strAddrRootDir"></param>
        /// <param name="strLogoRootDir"></param>
        /// <param name="strMELRONIXQoutesRootDir"></param>
        private void DirectoryCheck(string strLocalDir, string strAddrRootDir, string strLogoRootDir, string strMELRONIXQoutesRootDir)
        {
            // Each step acts only on what is missing, so folders and files that already exist
            // locally are left as they are on every start.
            try
            {

                string strAddr = "AddressBook.xml";
                string strSettings = "Settings.xml";
                string strLogo = "MELRONIXLogo.jpg";

                // Becomes true only when Settings.xml or the logo had to be copied, not the
                // address book; it decides whether the local paths are written into the settings
                // file at the end.
                bool isCreated = false;

                #region Creates Directory

                #region Check the AddressBook Dir Exists

                // The AddressBook folder has to exist before the two copies below write into it.
                if (!Directory.Exists(strLocalDir + "AddressBook"))
                {
                    Directory.CreateDirectory(strLocalDir + "AddressBook");
                }

                #endregion

                #region Check the AddressBook XML Exists

                if (!File.Exists(strLocalDir + "AddressBook\\" + strAddr))
                {
                    // The source is built with Path.Combine, so the configured address book root
                    // folder may or may not end in a separator; the target uses the concatenated
                    // local path.
                    File.Copy(System.IO.Path.Combine(strAddrRootDir, strAddr), strLocalDir + "AddressBook\\" + strAddr, true);
                }
                #endregion

                #region Check the Settings XML Exists

                if (!File.Exists(strLocalDir + "AddressBook\\" + strSettings))
                {
                    // Settings.xml is taken from the same source folder as AddressBook.xml.
                    File.Copy(System.IO.Path.Combine(strAddrRootDir, strSettings), strLocalDir + "AddressBook\\" + strSettings, true);
                    isCreated = true;
                }
                #endregion

                #region Check the Logo Dir Exists

                if (!Directory.Exists(strLocalDir + "Logo"))
                {
                    Directory.CreateDirectory(strLocalDir + "Logo");
                }
                #endregion

                #region Check the Logo Exists

                if (!File.Exists(strLocalDir + "Logo\\" + strLogo))
                {
                    File.Copy(System.IO.Path.Combine(strLogoRootDir, strLogo), strLocalDir + "Logo\\" + strLogo, true);
                    isCreated = true;
                }

                #endregion

                #region Check the Quotes Dir Exists

                // The quotes folder name comes from configuration and sits inside the local
                // repository; this folder becomes the document path saved into the settings.
                if (!Directory.Exists(strLocalDir + strMELRONIXQoutesRootDir))
                {
                    Directory.CreateDirectory(strLocalDir + strMELRONIXQoutesRootDir);
                }

                #endregion

                // Points the settings at the local copies: the local settings file, the local logo
                // file and the local quotes folder.
                if (isCreated)
                    SaveSettings(strLocalDir + "AddressBook\\" + strSettings, strLocalDir + "Logo\\" + strLogo, strLocalDir + strMELRONIXQoutesRootDir);

                #endregion
                
            }
            catch(Exception exp)
            {
                // Any failure in the steps above shows this message and then rethrows, so
                // Window_Loaded's catch logs the error.
                System.Windows.MessageBox.Show("You do not have permission on C: drive or Drive does not exists. Kindly contact Administrator/Support Team", gcGlobalConfiguration.strProjectName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                throw exp;

            }
        }
        #region Events

        /// <summary>
        /// Save the Default Paths to the XML File
        /// </summary>
        /// <param name="strXMLSettings"></param>
        /// <param name="strLogoPath"></param>
        /// <param name="strDocPath"></param>
        /// <returns></returns>
        private void SaveSettings(string strXMLSettings, string strLogoPath, string strDocPath)
        {
            #region variables

            string strDBPath = strXMLSettings;
            string strSignature = string.Empty,strRetAddLocalAddress=string.Empty;
            string strRetAddCorporateAddress = string.Empty, strTerms = string.Empty;
            string strRetAddName = string.Empty, strRetAddTitle = string.Empty;
            #endregion

            // Only the logo path and the document path carry values here; the signature, the
            // return address fields and the terms are passed as empty strings.
            cSettings objSettings = new cSettings(strLogoPath, strSignature, strRetAddName, strRetAddTitle, strRetAddCorporateAddress, strRetAddLocalAddress, strDocPath, strTerms);

            BLL_MELRONIX objBLL_MELRONIX = new BLL_MELRONIX(gcGlobalConfiguration.strLoggerPath);
            if (objBLL_MELRONIX.UpdateSettings(strXMLSettings, objSettings))
            {
                string strX = "Record Updated Successfully.";
            }
        }
        /// <summary>
        /// Window Close
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Queues a shutdown of this thread's dispatcher at background priority, so work
            // already queued at higher priority runs first and the UI message loop then ends.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvokeShutdown(System.Windows.Threading.DispatcherPriority.Background);
        }
        #endregion 

        #region Synchronizer

        /// <summary>
        /// To check network 
        /// </summary>
        /// <returns></returns>               
    private static bool IsNetworkAvailable()
{
    // Passes on the first interface that is up, is neither a tunnel nor loopback, and has both
    // received and sent IPv4 bytes; an adapter that is up but has had no traffic in either
    // direction does not count.
    if (NetworkInterface.GetIsNetworkAvailable())
    {
        NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
        foreach (NetworkInterface n in interfaces)
        {
            if (n.OperationalStatus == OperationalStatus.Up)
            {
                if (n.NetworkInterfaceType != NetworkInterfaceType.Tunnel)
                {
                    if (n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    {
                        IPv4InterfaceStatistics statistics = n.GetIPv4Statistics();
                        // Both counters must be above zero; for example an interface with 5000
                        // bytes received and 0 sent is skipped.
                        if ((statistics.BytesReceived > 0) && (statistics.BytesSent > 0))
                        {
                            return true;
                        }
                    }
                }
            }
        }
    }
    // Reached when the OS reports no network or no interface passes every check; RunSynchronizer
    // then closes its wait window and skips the update check without any message.
    return false;
}


        /// <summary>
        /// MELRONIXClient Data Syncronizer
        /// </summary>        
        public void RunSynchronizer()
        {
            #region Variables
            string strStatus = string.Empty;
            string returnMsg = string.Empty;
            // win is shown at once for the service check; win1 is shown only when files were
            // downloaded and a bulk copy has to run.
            WaitWindow win = new WaitWindow();
            WaitProcess win1 = new WaitProcess();
            #endregion
            try
            {
                        win.lblStatus.Content = "Invoking Application. Please wait";
                        win.Show();
                if (IsNetworkAvailable())
                {
                    // Replaces the instance the constructor created before its settings are read
                    // again.
                    gcGlobalConfiguration = new GlobalModule();
                    // Created before the service call so that the same instance can run
                    // DownLoadFile later.
                    DBSynchronizer DataSync = new DBSynchronizer(gcGlobalConfiguration.strConnectionString, gcGlobalConfiguration.strLoggerPath, gcGlobalConfiguration.strCheckDBFile);

                    gcGlobalConfiguration.SendLogs("Start To Call Service");


                    win.lblStatus.Content = "Checking for updates. Please wait....";
                    // Forces a render so the new label text appears before the blocking service
                    // call that follows holds the UI thread.
                    ChangeLabelText(win);
                    // Besides returning the reply, InvokeService sets dtUpdateDate, which
                    // DownLoadFile reads below.
                    ArrayList arrNew = InvokeService();
                    string strUpdateDateSvcReceived = string.Empty;
                    string strFile = string.Empty;

                    if (arrNew != null)
                    {
                        // The reply is positional: 0 status, 1 FTP host, 2 update date from the
                        // service, 3 FTP user, 4 FTP password. A reply with fewer than five
                        // entries throws at the missing index, and the outer catch logs it. The
                        // host and credentials stay in fields for sendLogs.
                        strStatus = arrNew[0].ToString();
                        strHost = arrNew[1].ToString();
                        strUpdateDateSvcReceived = arrNew[2].ToString();
                        strFtpUser = arrNew[3].ToString();
                        strFtpPass = arrNew[4].ToString();


                        gcGlobalConfiguration.SendLogs("Service Successfull");

                        // Only these two exact status strings count as pending updates; any other
                        // status leads to the up-to-date message.
                        if (strStatus == "File Generated" || strStatus == "Do File Transer")
                        {
                            MessageBoxResult result =
                                System.Windows.MessageBox.Show("There are updates for MELRONIXPro. Do you want to install updates at this time?",
                                gcGlobalConfiguration.strProjectName, MessageBoxButton.YesNo, MessageBoxImage.Question);
                            if (result == MessageBoxResult.Yes)
                            {
                                /* To check the timestamp of monitoring */
                                string strFilePath = gcGlobalConfiguration.strAppDirectory + "\\about.txt";
                                // FileMode.Create replaces any earlier content, so the file holds
                                // only the time at which the latest update was accepted, and it is
                                // written before the download starts.
                                FileStream fs = new FileStream(strFilePath, FileMode.Create);

                                using (StreamWriter write = new StreamWriter(fs))
                                {
                                    write.WriteLine(DateTime.Now.ToString());
                                    write.Close();
                                }
                                fs.Close();
                                /* To check the timestamp of monitoring */

                                        win.lblStatus.Content = "Installing updates. Please wait....";
                                        // Refreshes the label before the blocking download.
                                        ChangeLabelText(win);
                                // The configured XML data path is passed to DownLoadFile as its
                                // file argument.
                                strFile = gcGlobalConfiguration.strXMLDataPath;
                                string strSenderName = strFile;
                                gcGlobalConfiguration.SendLogs("Downloading Start");

                                bool isSuccess = false;

                                string strNetWork = gcGlobalConfiguration.GetNetWorkConfiguration();
                                char[] splitter = { ':' };
                                string[] strHostName = strHost.Split(splitter);
                                string HU = Convert.ToString(strHostName[1]).Replace("//","").Trim();

                                // Passes the service's update date and the dtUpdateDate set by
                                // InvokeService; a non-empty list means there are downloaded files
                                // that need a bulk copy.
                                List<string> lstFiles = DataSync.DownLoadFile(strHost, strUpdateDateSvcReceived, strFile, strFtpUser, strFtpPass, dtUpdateDate);
                                if (lstFiles.Count > 0)
                                {
                                            // The wait window is replaced by WaitProcess, which
                                            // runs the bulk copy over the downloaded list with the
                                            // same FTP host and credentials and returns whether it
                                            // succeeded.
                                            win.Close();
                                            win1.lblStatus.Content = "Synchronization is in progress. Please wait....";
                                            win1.Show();

                                        isSuccess = win1.RunSynchronizer(lstFiles, strHost, strFtpUser, strFtpPass); //To execute the bulk copy
                                    }
                                else
                                {   isSuccess = true;
                                    win.Close();
                                }

                                gcGlobalConfiguration.SendLogs("Downloading Ends");


                                if (isSuccess)
                                {
                                    /*If the files are successfully downloaded */
                                        MessageBox.Show("MELRONIXPro is up to date.  Click OK to proceed.", gcGlobalConfiguration.strProjectName,
                                            System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                                }
                                else
                                {
                                    // A Yes in CallBackFunction starts a nested RunSynchronizer
                                    // while this call's windows are still open; they are closed
                                    // only after the nested run returns.
                                    CallBackFunction();
                                }

                            }
                            else
                            {
                                /*If the user cancels the update*/
                                MessageBox.Show("Synchronization is not Done.Please Continue",
                                    gcGlobalConfiguration.strProjectName,System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                            }
                        }
                        else
                        {
                            /*If there is no update to be downloaded */
                            MessageBox.Show("MELRONIXPro is up to date.  Click OK to proceed.",
                                gcGlobalConfiguration.strProjectName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                        }
                    }
                    else
                    {
                        // A null reply means the service call raised a WebException or a
                        // CommunicationException. The retry prompt appears while the "Checking
                        // for updates" window is still open.
                        CallBackFunction();
                    }

                    // These closes run on every network-available path, covering both the wait
                    // window and the bulk-copy window.
                    win.Close();
                    win1.Close();
                }
                else
                {
                    // With no usable network interface the user sees no prompt, and startup
                    // continues.
                    win.Close();
                }
            }
            catch (Exception objEx)
            {
                // Exceptions are logged here and not rethrown, so neither the constructor nor the
                // synchronizer button handler sees them.
                win.Close();
                win1.Close();
                ErrorLogger.LogError(objEx, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Invokes an empty delegate at Render priority on the window's dispatcher; Invoke returns
        /// only after the queued work at that priority and above, such as layout and rendering of
        /// the label change, has run, which lets the text show while the UI thread is busy.
        /// </summary>
        public void ChangeLabelText(Window win)
        {
            
            win.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);
        }

        /// <summary>
        /// One shared no-op delegate, used only as a target for ChangeLabelText.
        /// </summary>
        private static Action EmptyDelegate = delegate { };
        /// <summary>
        /// There is no retry limit: each Yes runs the whole synchronizer again, including a new
        /// service call, one level deeper on the call stack.
        /// </summary>
        private void CallBackFunction()
        {
         MessageBoxResult result =
                                System.Windows.MessageBox.Show("It seems a network connectivity issues. Do you want to retry?",
                                gcGlobalConfiguration.strProjectName, MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result == MessageBoxResult.Yes)
            {
                RunSynchronizer();
            }
            else
            {
                MessageBox.Show("Please run the synchronizer manually after some time.", gcGlobalConfiguration.strProjectName,
                     MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// Call the WebService
        /// </summary>
        /// <returns></returns>
        public ArrayList InvokeService()
        {
            // Replaces the configuration instance again before the splash status is read.
            gcGlobalConfiguration = new GlobalModule();
            string strMessage = string.Empty;
            ArrayList WSData = null;
            try
            {
                gcGlobalConfiguration.SendLogs("Start Updating Splash Status");
                DBSynchronizer DataSync = new DBSynchronizer(gcGlobalConfiguration.strConnectionString, gcGlobalConfiguration.strLoggerPath, gcGlobalConfiguration.strCheckDBFile);
                // Index 1 of the returned list holds the last update date as text; it is read only
                // when the check file exists.
                ArrayList arrList = DataSync.UpdateSplashStatus();
                if (!File.Exists(gcGlobalConfiguration.strCheckDBFile))
                {
                    // Without the check file the date goes back 1000 months, about 83 years;
                    // ToLongDateString followed by Parse drops the time, so the value is midnight
                    // of that day.
                    dtUpdateDate = DateTime.Parse((DateTime.Now.AddMonths(-1000)).ToLongDateString());
                }
                else
                {
                    // Parsed with the current culture; text that does not parse throws
                    // FormatException, which the outer catch logs and rethrows.
                    dtUpdateDate = DateTime.Parse(arrList[1].ToString().Trim());
                }
                gcGlobalConfiguration.SendLogs("Create Service Instance");
                // The client is built from the endpoint set up for Service1SoapClient in
                // configuration.
                Service1SoapClient objIISWebService = new Service1SoapClient();



                gcGlobalConfiguration.SendLogs("End Service Instance");
                gcGlobalConfiguration.SendLogs("Call Service Instance");
                try
                {
                    // A WebException or a CommunicationException (the service cannot be reached) is
                    // swallowed here. WSData then stays null, and RunSynchronizer treats that as a
                    // connectivity problem and offers a retry. Any other exception goes to the
                    // outer catch and reaches the caller.
                    WSData = new ArrayList(objIISWebService.MigrateDB(dtUpdateDate));
                }
                catch (WebException exWX)
                {
                    strMessage = exWX.Message;
                }
                catch (CommunicationException exCX)
                {
                    strMessage = exCX.Message;
                }
                catch (Exception)
                {
                    // Any other failure, such as a time-out, aborts the client before it goes on.
                    objIISWebService.Abort();
                    throw;
                }
                // Reached only after a successful call or one of the two handled exceptions; the
                // other path aborts the client and leaves through the throw.
                objIISWebService.Close();
                gcGlobalConfiguration.SendLogs("End Service Instance");
                // Either the service reply as a list or null when the call failed as described
                // above.
                return WSData;
            }
            catch (Exception ex)
            {
                gcGlobalConfiguration.SendLogs("Service Error");
                // Logs a short marker and rethrows, so RunSynchronizer's catch closes the wait
                // windows and logs the error.
                throw ex;
            }

        }

        #endregion

        #region Code

        #region Check and ShowWindow

        /// <summary>
        /// This will check whether child window is already opened
        /// </summary>
        /// <param name="strWindowName"></param>
        /// <returns></returns>
        public bool CheckWindow(string strWindowName)
        {
            try
            {
                // Compares each open window's Name with the requested name, so a child window must
                // set Name to the string its caller passes, for example "winToolbox"; the first
                // match returns true.
                WindowCollection windows = Application.Current.Windows;
                foreach (Window window in windows)
                {
                    if (window.Name == strWindowName)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception exp)
            {
                ErrorLogger.LogError(exp, gcGlobalConfiguration.strErrorLoggerPath);
                // On an error the check reports false, so the caller goes on to open a new window.
                return false;
            }
        }

        /// <summary>
        /// Invoke child windows
        /// </summary>
        /// <param name="objShowWindow"></param>
        public void ShowWindow(Window winShowWindow)
        {

            try
            {
                winShowWindow.SizeToContent = SizeToContent.Manual;
                winShowWindow.ResizeMode = ResizeMode.CanResize;
                // Fills the work area below a 52-pixel band at the top; for example a work area at
                // top 0 and 1040 high gives Top 52 and Height 995.
                winShowWindow.Top = SystemParameters.WorkArea.Top + 52;
                winShowWindow.Left = SystemParameters.WorkArea.Left;
                winShowWindow.Width = SystemParameters.WorkArea.Width;
                winShowWindow.Height = SystemParameters.WorkArea.Height - 45;
                // Owned by the main window, so the child stays in front of it and closes with it;
                // hiding it from the taskbar leaves the main window as the only entry. Show is not
                // modal.
                winShowWindow.Owner = Application.Current.MainWindow;
                winShowWindow.ShowInTaskbar = false;
                winShowWindow.Show();
            }
            catch (Exception exp)
            {
                ErrorLogger.LogError(exp, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }       

        #endregion

        #region Invokation Logic
        /// <summary>
        /// Quote Tool screen Loading
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butQuotation_Click(object sender, RoutedEventArgs e)
        {
            // OpenQuotationScreen does its own open-window check and error logging.
            OpenQuotationScreen();
        }

        /// <summary>
        /// Energy Cost Calculator Summary Screen.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buEnergyCalculations_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If a window with this name is open, the click does nothing, and the open window
                // is not brought forward; EnergySavings must carry the name winEnergyCalculation
                // for this to match.
                if (!CheckWindow("winEnergyCalculation"))
                {
                    EnergySavings winEnergySaving = new EnergySavings();
                    ShowWindow(winEnergySaving);
                }
            }
            catch (Exception exp)
            {
                ErrorLogger.LogError(exp, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Toolbox screen loading
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butToolbox_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same once-only rule as the other toolbar handlers, matched on the name
                // winToolbox.
                if (!CheckWindow("winToolbox"))
                {
                    Toolbox winToolbox = new Toolbox();
                    ShowWindow(winToolbox);
                }
            }
            catch (Exception exp)
            {
                ErrorLogger.LogError(exp, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Settings screen loading
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butSettings_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same once-only rule, matched on the name winSettings.
                if (!CheckWindow("winSettings"))
                {
                    Settings winSettings = new Settings();
                    ShowWindow(winSettings);
                }
            }
            catch (Exception exp)
            {
                ErrorLogger.LogError(exp, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }        
        /// <summary>
        /// MELRONIX Synchronizer loading
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butMELRONIXSynchronizer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // RunSynchronizer already catches its own exceptions, so this catch only sees
                // errors raised before its try block.
                RunSynchronizer();
            }
            catch (Exception exp)
            {
                ErrorLogger.LogError(exp, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// About Zekspro
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butAboutMELRONIXPro_Click(object sender, RoutedEventArgs e)
        {
            AboutMelronixPro objAboutMelronixPro = new AboutMelronixPro();
            objAboutMelronixPro.ShowInTaskbar = false;
            objAboutMelronixPro.Owner = Application.Current.MainWindow;
            objAboutMelronixPro.ShowDialog();
        }
        /// <summary>
        /// MELRONIXPro frequently Asked Questions
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butHelp_Click(object sender, RoutedEventArgs e)
        {
            (sender as Button).ContextMenu.IsEnabled = true;
            (sender as Button).ContextMenu.PlacementTarget = (sender as Button);
            (sender as Button).ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            (sender as Button).ContextMenu.IsOpen = true;
        }
        /// <summary>
        /// GetMELRONIXLog and sendLogs rethrow, so any upload error ends up logged here and the
        /// success message is not shown.
        /// </summary>
        private void mnuGetMELRONIXLog_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                GetMELRONIXLog();
            }
            catch (Exception exp)
            {
                ErrorLogger.LogError(exp, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }
        #endregion
       

        #region  Logs
        private void GetMELRONIXLog()
        {
            #region Variables

            /*Local Log Variables*/
            DirectoryInfo melronixLogDirectory = new DirectoryInfo(System.IO.Path.GetDirectoryName(gcGlobalConfiguration.strErrorLoggerPath));
            // The two folders are the folders of the error log file and the logger file; if both
            // paths share a folder, the same newest file is uploaded twice.
            DirectoryInfo melronixSqlLogDirectory = new DirectoryInfo(System.IO.Path.GetDirectoryName(gcGlobalConfiguration.strLoggerPath));
            #endregion

            try
            {
                // Uploads run in order; if the first one throws, the second is not tried and no
                // success message appears.
                sendLogs(melronixLogDirectory);
                sendLogs(melronixSqlLogDirectory);

                        System.Windows.MessageBox.Show("Logs Sent Successfully", gcGlobalConfiguration.strProjectName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        private void sendLogs(DirectoryInfo diDirectoryInfo)
        {

            try
            {
                FTPHelper fH = new FTPHelper();
                // Picks only the most recently written file; an empty folder makes First throw
                // InvalidOperationException, and a missing folder makes GetFiles throw.
                FileInfo newestLogFile = diDirectoryInfo.GetFiles().OrderByDescending(f => f.LastWriteTime).First();
                // The target is the stored FTP host combined with the configured FTP path, then
                // the user name, an underscore and the file name; for example user "u" and file
                // "app.log" end in "u_app.log". The host and credentials are set only after a
                // service reply in RunSynchronizer, and stay empty until then.
                fH.SendLogs(newestLogFile.FullName, System.IO.Path.Combine(strHost, gcGlobalConfiguration.strFTPPath) + GetLoggedInUserName() + "_" + newestLogFile.Name, strFtpUser, strFtpPass);
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// To get Logged in User Name
        /// </summary>
        /// <returns></returns>
        private string GetLoggedInUserName()
        {


            try
            {
                // Get Domain name for the user that is running the application
                System.Threading.Thread.GetDomain().SetPrincipalPolicy(PrincipalPolicy.WindowsPrincipal);
                // The cast holds because the principal policy was set to WindowsPrincipal just
                // before.
                WindowsPrincipal currentUser = (WindowsPrincipal)System.Threading.Thread.CurrentPrincipal;

                // Find the user's account
                using (PrincipalContext userContext = new PrincipalContext(ContextType.Domain))
                {
                    // A machine outside a domain makes the PrincipalContext constructor throw, and
                    // an account that is not found gives null, so ToString throws; both cases end
                    // in the catch.
                    UserPrincipal user = UserPrincipal.FindByIdentity(userContext, currentUser.Identity.Name);
                    return user.ToString(); // We will always resolve to the domain name
                }
            }
            catch (Exception exp)
            {
                ErrorLogger.LogError(exp, gcGlobalConfiguration.strErrorLoggerPath);
                // An empty name means the uploaded log file name starts with the underscore.
                return string.Empty;
            }

        }
        #endregion

        #endregion

        #region OpenWizard

        private void OpenQuotationScreen()
        {
            #region Variables

                DataSet objDSSource = null;
                string strMELRONIXFolder = string.Empty, strLogoFolder = string.Empty;


                try
                {
                    //Create the quote generating screen
                    if (!CheckWindow("winQuotation"))
                    {
                        ////check whether the documnet path is set or not in the settings window 
                        ////This will be the first window for the user to enter the document path in the settings window
                        ////if he tries to launch the quote generating screen without entering the document path.
                        BLL_MELRONIX objBLL_MELRONIX = new BLL_MELRONIX(gcGlobalConfiguration.strLoggerPath);
                        // Reads the local Settings.xml that DirectoryCheck seeds, not the copy in
                        // the configured source folder.
                        objDSSource = objBLL_MELRONIX.GetDataSetFromXML(System.IO.Path.Combine(gcGlobalConfiguration.strMELRONIXLocalRepository + "AddressBook\\", "Settings.xml"));

                        if (objDSSource != null)
                        {

                            // A null data set or an empty first table means nothing opens and no
                            // message is shown.
                            if (objDSSource.Tables[0].Rows.Count > 0)
                            {
                                // Only the first row is read; its Config column holds the document
                                // folder checked below.
                                strMELRONIXFolder = objDSSource.Tables[0].Rows[0]["Config"].ToString();
                                strLogoFolder = objDSSource.Tables[0].Rows[0]["LogoPath"].ToString();
                                {
                                    //check the settings because if the C drive is deleted it will throw exception while creating
                                    if (Directory.Exists(strMELRONIXFolder))
                                    {
                                        //Checking whether the trigger returned script file exists
                                        if (File.Exists(gcGlobalConfiguration.strCheckDBFile))
                                        {
                                            // The quotation screen needs both the document folder
                                            // and the check file; the check file is the same one
                                            // InvokeService tests when it chooses dtUpdateDate.
                                            Quotation winQuotaion = new Quotation();
                                            ShowWindow(winQuotaion);
                                        }
                                        else
                                        {
                                            // Shown when the check file is missing, which sends
                                            // the user back to the synchronizer before quotes can
                                            // be made.
                                            MessageBox.Show("It seems there is Synchronizing issue." +
                                                "Please run the synchronizer manually or Run the application again", gcGlobalConfiguration.strProjectName,
                     MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                        }
                                    }
                                    else
                                    {
                                        // When the saved document folder does not exist, the user
                                        // is sent to the Settings window instead.
                                        MessageBox.Show("Please set document path in settings module first.", gcGlobalConfiguration.strProjectName,
                     MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                        Settings winSettings = new Settings();
                                        // Selects the first tab of tcSettings before the window is
                                        // shown.
                                        winSettings.tcSettings.SelectedIndex = 0;
                                        ShowWindow(winSettings);
                                    }

                                }
                            }
                        }
                    }
                }
                catch (Exception exp)
                {
                    // Errors here are only logged, so a failure to read the settings leaves the
                    // user with no quotation screen and no message.
                    ErrorLogger.LogError(exp, gcGlobalConfiguration.strErrorLoggerPath);

                }
            #endregion
        }
        #endregion
       
        #endregion

    }
}
