using System;
using System.Collections.Generic;

namespace BLL_MELRONIXClient
{
    /// <summary>
    /// Finds the product-database updates: the date of the last update applied and the remote
    /// files that are newer than it.
    /// </summary>
    public partial class DBSynchronizer
    {
        #region Variables
        private string strConnectionString;
        private string strLoggerPath;
        /// <summary>
        /// The database file itself, the Data Source of the connection string.
        /// </summary>
        private string strCheckDBFile;
        #endregion

        public DBSynchronizer(string strConnectionString, string strLoggerPath, string strCheckDBFile)
        {
            this.strConnectionString = strConnectionString;
            this.strLoggerPath = strLoggerPath;
            this.strCheckDBFile = strCheckDBFile;
        }

        /// <summary>
        /// Lists the files of the FTP site that were changed after the last update applied.
        /// </summary>
        /// <param name="strHost">The FTP site, for example ftp://host; every entry starts with it.</param>
        /// <param name="strUpdateDate">The date of the update the service reported.</param>
        /// <param name="strLocalDataPath">The local data folder the files go to.</param>
        /// <param name="strFtpUser">The FTP user.</param>
        /// <param name="strFtpPass">The FTP password.</param>
        /// <param name="dtLastUpdateDate">The date of the last update applied.</param>
        /// <returns>The URI of each newer file: the host, then its '/'-separated path.</returns>
        public List<string> DownLoadFile(string strHost, string strUpdateDate, string strLocalDataPath, string strFtpUser, string strFtpPass, DateTime dtLastUpdateDate)
        {
            List<string> lstFiles = new List<string>();
            foreach (KeyValuePair<string, DateTime> kvFile in new FTPHelper().ListFiles(strHost, strFtpUser, strFtpPass))
            {
                if (kvFile.Value > dtLastUpdateDate)
                {
                    lstFiles.Add(kvFile.Key);
                }
            }
            return lstFiles;
        }
    }
}
