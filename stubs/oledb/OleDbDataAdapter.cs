// Stand-in for the Access (Jet) engine: an OleDbDataAdapter that fills a DataSet from the SQLite query.
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbDataAdapter
    {
        readonly OleDbCommand command;

        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            command = selectCommand;
        }

        public int Fill(DataSet dataSet)
        {
            using (SqliteCommand c = command.Prepare())
            {
                return new SqliteDataAdapter(c).Fill(dataSet);
            }
        }
    }
}
