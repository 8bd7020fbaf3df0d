// Stand-in for the Access (Jet) engine: an OleDbDataReader over the SQLite reader. Date columns come
// back as DateTime and Long columns as Int32, as Jet hands them back.
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbDataReader : IDisposable
    {
        readonly SqliteDataReader reader;

        internal OleDbDataReader(SqliteDataReader reader)
        {
            this.reader = reader;
        }

        public int FieldCount
        {
            get { return reader.FieldCount; }
        }

        public object this[int i]
        {
            get { return JetSql.Value(reader.GetValue(i)); }
        }

        public bool Read()
        {
            return reader.Read();
        }

        public string GetName(int i)
        {
            return reader.GetName(i);
        }

        public void Close()
        {
            reader.Close();
        }

        public void Dispose()
        {
            reader.Close();
        }
    }
}
