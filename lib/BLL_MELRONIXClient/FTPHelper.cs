using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

// FtpWebRequest is obsolete in .NET but still works, and it is the FTP client the framework ships.
#pragma warning disable SYSLIB0014

namespace BLL_MELRONIXClient
{
    /// <summary>
    /// Transfers files to and from the update FTP site. Every member throws on failure, so that
    /// the caller can offer a retry.
    /// </summary>
    public class FTPHelper
    {
        #region Transfers

        /// <summary>
        /// Downloads one remote file and overwrites the local copy.
        /// </summary>
        /// <param name="strLocalFilePath">The local file; its folder must exist.</param>
        /// <param name="strRemoteFileUri">The full ftp:// URI of the remote file.</param>
        /// <param name="strHost">The FTP site the URI belongs to.</param>
        /// <param name="strUser">The FTP user.</param>
        /// <param name="strPass">The FTP password.</param>
        public void DownloadFiles(string strLocalFilePath, string strRemoteFileUri, string strHost, string strUser, string strPass)
        {
            FtpWebRequest ftpRequest = CreateRequest(strRemoteFileUri, WebRequestMethods.Ftp.DownloadFile, strUser, strPass);
            // The response is opened before the local file, so a missing remote file leaves the old
            // copy in place.
            using (FtpWebResponse ftpResponse = (FtpWebResponse)ftpRequest.GetResponse())
            using (Stream stmRemote = ftpResponse.GetResponseStream())
            using (FileStream fsLocal = new FileStream(strLocalFilePath, FileMode.Create))
            {
                stmRemote.CopyTo(fsLocal);
            }
        }

        /// <summary>
        /// Uploads one local log file to the given remote URI.
        /// </summary>
        /// <param name="strLocalFilePath">The local file to send.</param>
        /// <param name="strRemoteFileUri">The full ftp:// URI the file is stored under.</param>
        /// <param name="strUser">The FTP user.</param>
        /// <param name="strPass">The FTP password.</param>
        public void SendLogs(string strLocalFilePath, string strRemoteFileUri, string strUser, string strPass)
        {
            FtpWebRequest ftpRequest = CreateRequest(strRemoteFileUri, WebRequestMethods.Ftp.UploadFile, strUser, strPass);
            using (FileStream fsLocal = new FileStream(strLocalFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (Stream stmRemote = ftpRequest.GetRequestStream())
            {
                fsLocal.CopyTo(stmRemote);
            }
            ftpRequest.GetResponse().Close();
        }

        #endregion

        #region Listing

        /// <summary>
        /// Lists the files under a remote folder, its subfolders included, with their modification
        /// times (local time).
        /// </summary>
        /// <param name="strFolderUri">The ftp:// URI of the folder.</param>
        /// <param name="strUser">The FTP user.</param>
        /// <param name="strPass">The FTP password.</param>
        /// <returns>The URI of each file with its modification time.</returns>
        internal Dictionary<string, DateTime> ListFiles(string strFolderUri, string strUser, string strPass)
        {
            Dictionary<string, DateTime> dicFiles = new Dictionary<string, DateTime>();
            List<string> lstLines = new List<string>();
            string strFolder = strFolderUri.TrimEnd('/') + "/";

            FtpWebRequest ftpRequest = CreateRequest(strFolder, WebRequestMethods.Ftp.ListDirectoryDetails, strUser, strPass);
            using (FtpWebResponse ftpResponse = (FtpWebResponse)ftpRequest.GetResponse())
            using (StreamReader srListing = new StreamReader(ftpResponse.GetResponseStream()))
            {
                string strLine;
                while ((strLine = srListing.ReadLine()) != null)
                {
                    lstLines.Add(strLine);
                }
            }

            foreach (string strLine in lstLines)
            {
                // A Unix-style line: permissions, links, owner, group, size, three date fields and
                // the name, which may hold spaces.
                string[] strFields = strLine.Split((char[])null, 9, StringSplitOptions.RemoveEmptyEntries);
                if (strFields.Length < 9 || strFields[8] == "." || strFields[8] == "..")
                {
                    continue;
                }
                string strUri = strFolder + strFields[8];
                if (strFields[0].StartsWith("d"))
                {
                    foreach (KeyValuePair<string, DateTime> kvFile in ListFiles(strUri, strUser, strPass))
                    {
                        dicFiles.Add(kvFile.Key, kvFile.Value);
                    }
                }
                else
                {
                    // The listing's dates lack seconds and years, so each file's exact time is asked.
                    FtpWebRequest ftpDateRequest = CreateRequest(strUri, WebRequestMethods.Ftp.GetDateTimestamp, strUser, strPass);
                    using (FtpWebResponse ftpDateResponse = (FtpWebResponse)ftpDateRequest.GetResponse())
                    {
                        dicFiles.Add(strUri, ftpDateResponse.LastModified);
                    }
                }
            }
            return dicFiles;
        }

        #endregion

        private static FtpWebRequest CreateRequest(string strUri, string strMethod, string strUser, string strPass)
        {
            FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create(strUri);
            ftpRequest.Method = strMethod;
            ftpRequest.Credentials = new NetworkCredential(strUser, strPass);
            ftpRequest.UseBinary = true;
            return ftpRequest;
        }
    }
}
