using System;
using System.Collections;
using System.Data.OleDb;
using System.IO;

namespace BLL_MELRONIXClient
{
    /// <summary>
    /// The part of the synchronizer that reads the product database.
    /// </summary>
    public partial class DBSynchronizer
    {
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
    }
}
