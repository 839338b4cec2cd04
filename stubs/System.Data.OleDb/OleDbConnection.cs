// Stand-in for System.Data.OleDb.OleDbConnection (System.Data.OleDb package) with the Access
// database engine behind it, used where the OS is not Windows. It opens the file named by the
// connection string's Data Source as a SQLite database; the Provider part is dropped.
using System;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// A connection to the database file that the OleDb connection string names.
    /// </summary>
    public sealed class OleDbConnection : IDisposable
    {
        private string strConnectionString;

        /// <summary>
        /// The open SQLite connection, with the Access functions registered; null until Open.
        /// </summary>
        internal SqliteConnection SqliteConnection { get; private set; }

        public OleDbConnection(string connectionString)
        {
            strConnectionString = connectionString;
        }

        /// <summary>
        /// Opens the existing file of the Data Source. A missing file fails as it does with Access,
        /// instead of being created empty.
        /// </summary>
        public void Open()
        {
            DbConnectionStringBuilder csbOleDb = new DbConnectionStringBuilder();
            csbOleDb.ConnectionString = strConnectionString;
            SqliteConnectionStringBuilder csbSqlite = new SqliteConnectionStringBuilder();
            csbSqlite.DataSource = Convert.ToString(csbOleDb["Data Source"]);
            csbSqlite.Mode = SqliteOpenMode.ReadWrite;
            csbSqlite.Pooling = false;

            SqliteConnection = new SqliteConnection(csbSqlite.ToString());
            SqliteConnection.Open();
            AccessSql.RegisterFunctions(SqliteConnection);
        }

        public void Close()
        {
            if (SqliteConnection != null)
            {
                SqliteConnection.Dispose();
                SqliteConnection = null;
            }
        }

        public void Dispose()
        {
            Close();
        }
    }
}
