/*
 * Checks that DBSynchronizer.UpdateSplashStatus puts the database's update date at index 1 of the
 * list it returns, and an empty string there when no database file exists. The file is written
 * with SQLite under the .mdb name, while the synchronizer receives an OLE DB connection string and
 * the path to the same file.
 */
using System;
using System.Collections;
using System.IO;
using BLL_MELRONIXClient;
using Microsoft.Data.Sqlite;
using Xunit;

namespace DalroVia.Tests
{
    public class SynchronizerDatabaseTests
    {
        /// <summary>
        /// Each test instance gets a new folder. The database file is created only by the test that
        /// writes it.
        /// </summary>
        private string strDB = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName, "MELRONIX.mdb");

        private ArrayList UpdateSplashStatus()
        {
            return new DBSynchronizer("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + strDB, Path.GetDirectoryName(strDB), strDB).UpdateSplashStatus();
        }

        [Fact]
        public void UpdateSplashStatusReadsTheLastUpdateDate()
        {
            using (SqliteConnection sqlConnection = new SqliteConnection("Data Source=" + strDB))
            {
                sqlConnection.Open();
                SqliteCommand sqlCommand = sqlConnection.CreateCommand();
                // Two rows are inserted, the later time first and an earlier one after it. The
                // assertion expects the later, first-inserted value.
                sqlCommand.CommandText = "CREATE TABLE UpdateInfo (LastUpdateDate DATETIME); INSERT INTO UpdateInfo VALUES (@dtLast), (@dtFirst)";
                sqlCommand.Parameters.AddWithValue("@dtLast", new DateTime(2025, 6, 7, 8, 9, 10));
                sqlCommand.Parameters.AddWithValue("@dtFirst", new DateTime(2024, 1, 2, 3, 4, 5));
                sqlCommand.ExecuteNonQuery();
            }

            Assert.Equal(new DateTime(2025, 6, 7, 8, 9, 10), DateTime.Parse(UpdateSplashStatus()[1].ToString()));
        }

        [Fact]
        public void UpdateSplashStatusWithoutADatabaseDoesNotThrow()
        {
            Assert.Equal(string.Empty, UpdateSplashStatus()[1]);
        }
    }
}
