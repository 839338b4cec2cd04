using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;

namespace BLL_MELRONIXClient
{
    /// <summary>
    /// Finds the product-database updates: the date of the last update applied and the remote
    /// files that are newer than it.
    /// </summary>
    public class DBSynchronizer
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
        /// Reads the date of the last update applied from the database. It does not throw when the
        /// database file is missing.
        /// </summary>
        /// <returns>[0] the database state ("Database Found" or "Database Missing"); [1] the last
        /// update date as DateTime.Parse reads it, or "" when there is none.</returns>
        public ArrayList UpdateSplashStatus()
        {
            ArrayList arrStatus = new ArrayList();
            if (!File.Exists(strCheckDBFile))
            {
                arrStatus.Add("Database Missing");
                arrStatus.Add(string.Empty);
                return arrStatus;
            }
            // Closed at once: the download replaces this file while the program runs.
            using (OleDbConnection objConnection = new OleDbConnection(strConnectionString))
            {
                objConnection.Open();
                object objLastUpdateDate = new OleDbCommand("SELECT MAX(LastUpdateDate) FROM UpdateInfo", objConnection).ExecuteScalar();
                arrStatus.Add("Database Found");
                arrStatus.Add(objLastUpdateDate == null || objLastUpdateDate == DBNull.Value ? string.Empty : Convert.ToDateTime(objLastUpdateDate).ToString());
            }
            return arrStatus;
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
