// Stand-in for System.Data.OleDb.OleDbCommand, OleDbParameterCollection and OleDbParameter
// (System.Data.OleDb package), used where the OS is not Windows. The Access SQL is rewritten for
// SQLite and the parameters are bound by position, as OleDb binds its "?" markers.
using System;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// One SQL statement on an OleDbConnection.
    /// </summary>
    public sealed class OleDbCommand : IDisposable
    {
        private string strCommandText;
        private OleDbConnection conConnection;

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            strCommandText = cmdText;
            conConnection = connection;
            Parameters = new OleDbParameterCollection();
        }

        public OleDbParameterCollection Parameters { get; private set; }

        /// <summary>
        /// Returns the first column of the first row, or null when there is no row.
        /// </summary>
        public object ExecuteScalar()
        {
            using (SqliteCommand cmdSqlite = CreateSqliteCommand())
            {
                return cmdSqlite.ExecuteScalar();
            }
        }

        /// <summary>
        /// The statement in SQLite's dialect on the open connection, with the "?" markers named
        /// @p1, @p2... in order and the parameter values bound to them.
        /// </summary>
        internal SqliteCommand CreateSqliteCommand()
        {
            if (conConnection == null || conConnection.SqliteConnection == null)
            {
                throw new InvalidOperationException("The connection is not open.");
            }
            SqliteCommand cmdSqlite = conConnection.SqliteConnection.CreateCommand();
            cmdSqlite.CommandText = AccessSql.Translate(strCommandText);
            for (int intIndex = 0; intIndex < Parameters.Count; intIndex++)
            {
                cmdSqlite.Parameters.AddWithValue("@p" + (intIndex + 1), Parameters[intIndex].Value ?? DBNull.Value);
            }
            return cmdSqlite;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The parameters of a command, bound by their order.
    /// </summary>
    public sealed class OleDbParameterCollection
    {
        private List<OleDbParameter> lstParameters = new List<OleDbParameter>();

        public int Count
        {
            get { return lstParameters.Count; }
        }

        public OleDbParameter this[int index]
        {
            get { return lstParameters[index]; }
        }

        public OleDbParameter AddWithValue(string parameterName, object value)
        {
            OleDbParameter prmParameter = new OleDbParameter(parameterName, value);
            lstParameters.Add(prmParameter);
            return prmParameter;
        }
    }

    /// <summary>
    /// One parameter value; its name is not used for binding.
    /// </summary>
    public sealed class OleDbParameter
    {
        public OleDbParameter(string name, object value)
        {
            ParameterName = name;
            Value = value;
        }

        public string ParameterName { get; set; }

        public object Value { get; set; }
    }
}
