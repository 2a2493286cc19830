// Stand-in for IntexReptServBLClient, the client of the Intex report service, which cannot be had here:
// it runs the command text with its parameters on the SQLite database file it is pointed at. A column
// that SQLite cannot type (a computed one with no rows) comes as text, as the report service gives it.
namespace WPFExcelReport
{
    using Microsoft.Data.Sqlite;
    using System.Collections.Generic;
    using System.Data;

    public class IntexReptServBLClient
    {
        private string m_Database;

        public IntexReptServBLClient(string strDatabase)
        {
            this.m_Database = strDatabase;
        }

        public DataSet GetData(string strSQL, Dictionary<string, object> dicParameters)
        {
            DataSet dsResult = new DataSet();
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + this.m_Database + ";Mode=ReadOnly"))
            {
                connection.Open();
                SqliteCommand command = connection.CreateCommand();
                command.CommandText = strSQL;
                foreach (KeyValuePair<string, object> parameter in dicParameters)
                {
                    command.Parameters.AddWithValue(parameter.Key, parameter.Value);
                }
                DataTable tbResult = new DataTable();
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    tbResult.Load(reader);
                }
                foreach (DataColumn column in tbResult.Columns)
                {
                    if (tbResult.Rows.Count == 0 && column.DataType == typeof(byte[]))
                    {
                        column.DataType = typeof(string);
                    }
                }
                dsResult.Tables.Add(tbResult);
            }
            return dsResult;
        }
    }
}
