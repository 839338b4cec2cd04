/*
 * Downloads a list of FTP files into the local data folder and shows progress while it runs. Each
 * remote folder path is rebuilt under the data folder, and every target path is checked to lie
 * inside it. A failed download asks the user to retry the same file; declining deletes
 * strCheckDBFile and returns false. After each success the file list, progress bar and count text
 * are updated, and ShowAttemptMessage lets the window repaint. RunSynchronizer sets the data
 * folder that the private helpers depend on, so they are only valid after it starts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using BLL_MELRONIXClient;
using System.Net.NetworkInformation;
using System.Windows.Threading;

namespace DalroVia
{
    /// <summary>
    /// Interaction logic for WaitProcess.xaml
    /// </summary>
    public partial class WaitProcess : Window
    {
        /// <summary>
        /// An empty callback queued by ShowAttemptMessage only to make the dispatcher work through
        /// pending rendering.
        /// </summary>
        private static Action EmptyDelegate = delegate() { };
        GlobalModule gcGlobalConfiguration;
        /// <summary>
        /// The local data folder, set at the start of RunSynchronizer; CreateDirectory and
        /// IsWithinDataDirectory resolve every path against it.
        /// </summary>
        private string _strDataDirectory = string.Empty;
        #region Constructors
        public WaitProcess()
        {
            this.InitializeComponent();  
            
            
       }

        #endregion

        #region Events
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtStatus.Visibility = Visibility.Hidden;
        }

        public bool RunSynchronizer(List<string> fileNameList, string strHost, string strUser, string strPass)
        {
            
         string strTime = "";

        
         bool syncCompleted = false;
         
         gcGlobalConfiguration  = new GlobalModule();
         gcGlobalConfiguration.SendLogs("/********************Downloading Files Starts***********************/");
         _strDataDirectory = gcGlobalConfiguration.strXMLDataPath;
         String fileName;
            try
            {       
                // Never shown; it is used only for its dispatcher in ShowAttemptMessage.
                WaitProcess winUIVoice = new WaitProcess();

                // The bar's maximum is the file count and its value is the number of listed files,
                // so it fills as downloads succeed.
                this.downloadProgress.Maximum = fileNameList.Count;
                this.txtStatus.Visibility = Visibility.Visible;

                DispatcherTimer networkTimer = new DispatcherTimer();

                BLL_MELRONIXClient.FTPHelper objFTP = new BLL_MELRONIXClient.FTPHelper();
                int counter = 0;
                // Counter advances only on success, so after a retry the next pass downloads the same
                // file again, until every file is downloaded or the user cancels.
                while (counter < fileNameList.Count)
                {


                    string fileWithPath = fileNameList[counter].ToString();
                    string strFileName = fileWithPath.Replace(strHost,"");             
                    string targetpath = strFileName.Substring(0, strFileName.LastIndexOf("/"));
                    fileName = strFileName.Substring(strFileName.LastIndexOf("/") + 1);

                    string strError = "";
                    try
                    {
                        // Checked again after adding fileName, because a name such as ..\x,
                        // resolved by GetFullPath, could still leave the folder; the IOException
                        // leads to the retry prompt like a network failure.
                        string localFilePath = CreateDirectory(targetpath) + @"\" + fileName;
                        if (!IsWithinDataDirectory(localFilePath))
                        {
                            throw new IOException("The file " + fileWithPath + " lies outside the data folder.");
                        }
                        objFTP.DownloadFiles(localFilePath, fileWithPath, strHost, strUser, strPass);
                        strError = string.Empty;
                        gcGlobalConfiguration.SendLogs(counter.ToString() + "Downloading File Name : " + fileWithPath);
                    }
                    //Handling the File download failures
                    catch (Exception ex)
                    {
                        // Yes leaves the counter unchanged, so the same file is tried again; No
                        // deletes strCheckDBFile and returns false at once, skipping the closing
                        // log line.
                        if (MessageBox.Show("Cancelling the process can leads the application to abnormal behaviour.It seems a network connectivity issues. Do you want to retry?", gcGlobalConfiguration.strProjectName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            gcGlobalConfiguration.SendLogs("Message: " + ex.Message + " Stack Trace:" + ex.StackTrace + " Counter" + counter.ToString() + "Re-trying File Name : " + fileWithPath);
                            strError = "Error";
       
                        }
                        else
                        {
                            gcGlobalConfiguration.SendLogs("Message: " + ex.Message + " Stack Trace:" + ex.StackTrace + " Counter" + counter.ToString() + "Cancel download at File Name : " + fileWithPath);
                            File.Delete(gcGlobalConfiguration.strCheckDBFile);
                            syncCompleted = false;
                            strError = "Error";
                            return syncCompleted;
                           
                        }
                    }
                    if (strError == "Error")
                    {
                    }
                    else
                    {
                        
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate
                        {
                            lstTgrFiles.Items.Add(fileName.ToUpper());
                            downloadProgress.Value = lstTgrFiles.Items.Count;
                            txtFileCopied.Text = lstTgrFiles.Items.Count + " File(s) Copied.";
                         }));

                        ShowAttemptMessage(winUIVoice);

                                     
                        counter++;
                        // True after any success; an empty list never enters the loop, and the
                        // method returns false.
                        syncCompleted = true;
                    }  
              }
            }
            catch (Exception ex)
            {
                syncCompleted = false;
                MelronixComponents.ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }

            gcGlobalConfiguration.SendLogs("/********************Downloading Files Ends***********************/");

            return syncCompleted;
        }

        public void ShowAttemptMessage(Window win)
        {

            // Invoking an empty delegate at Render priority returns only after the dispatcher has
            // run queued work of that priority or higher, so the list and bar repaint. The 800 ms
            // sleep then blocks the thread, adding that pause for each downloaded file.
            win.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);
            Thread.Sleep(800);

        }

        #endregion

        #region Private Methods

        private string CreateDirectory(string DirectoryName)
        {
            // Leading slashes are trimmed because Path.Combine drops the first path when the
            // second one is rooted. Example: /Data becomes the data folder followed by \Data.
            string path = System.IO.Path.Combine(_strDataDirectory+@"\", DirectoryName.TrimStart('/', '\\'));
            try
            {
                if (!IsWithinDataDirectory(path))
                {
                    throw new IOException("The folder " + DirectoryName + " lies outside the data folder.");
                }

                if (!Directory.Exists(path))
                {
                    // CreateDirectory also builds any missing parent folders.
                    DirectoryInfo di = Directory.CreateDirectory(path);
                }

                return path;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Requires _strDataDirectory to be set first. GetFullPath resolves ".." segments. The
        /// trailing separator on the base keeps a sibling such as "Data2" from matching "Data".
        /// </summary>
        private bool IsWithinDataDirectory(string path)
        {
            string basePath = System.IO.Path.GetFullPath(_strDataDirectory + @"\");
            string fullPath = System.IO.Path.GetFullPath(path);
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        #endregion

       
    }
}
