// Stand-in for System.Data.OleDb.OleDbDataAdapter (System.Data.OleDb package), used where the OS
// is not Windows: Fill reads the command's rows into a DataTable.
using System;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// Fills a DataTable from the rows of a select command.
    /// </summary>
    public sealed class OleDbDataAdapter : IDisposable
    {
        private OleDbCommand cmdSelect;

        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            cmdSelect = selectCommand;
        }

        /// <summary>
        /// Adds one column a result column, typed by its first non-null value (text when every value
        /// is null), and one row a result row, left unchanged as the package's adapter accepts the
        /// rows it fills. Returns the number of rows.
        /// </summary>
        public int Fill(DataTable dataTable)
        {
            List<object[]> lstRows = new List<object[]>();
            using (SqliteCommand cmdSqlite = cmdSelect.CreateSqliteCommand())
            using (SqliteDataReader drReader = cmdSqlite.ExecuteReader())
            {
                while (drReader.Read())
                {
                    object[] objValues = new object[drReader.FieldCount];
                    drReader.GetValues(objValues);
                    lstRows.Add(objValues);
                }
                for (int intColumn = 0; intColumn < drReader.FieldCount; intColumn++)
                {
                    Type typColumn = typeof(string);
                    foreach (object[] objValues in lstRows)
                    {
                        if (objValues[intColumn] != DBNull.Value)
                        {
                            typColumn = objValues[intColumn].GetType();
                            break;
                        }
                    }
                    dataTable.Columns.Add(drReader.GetName(intColumn), typColumn);
                }
            }
            foreach (object[] objValues in lstRows)
            {
                dataTable.LoadDataRow(objValues, true);
            }
            return lstRows.Count;
        }

        public void Dispose()
        {
        }
    }
}
