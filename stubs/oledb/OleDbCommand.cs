// Stand-in for the Access (Jet) engine: an OleDbCommand that translates its Access SQL (JetSql) and
// runs it on the SQLite connection. Parameters bind by position, as OLE DB binds them.
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbCommand : IDisposable
    {
        public OleDbCommand()
        {
            Parameters = new OleDbParameterCollection();
        }

        public OleDbCommand(string cmdText, OleDbConnection connection) : this()
        {
            CommandText = cmdText;
            Connection = connection;
        }

        public OleDbConnection Connection { get; set; }

        public string CommandText { get; set; }

        /// <summary>
        /// This stub never reads CommandTimeout or CommandType, so every command runs as plain SQL
        /// text; the real OleDbCommand honours both settings.
        /// </summary>
        public int CommandTimeout { get; set; }

        public CommandType CommandType { get; set; }

        public OleDbParameterCollection Parameters { get; private set; }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand c = Prepare())
            {
                int n = c.ExecuteNonQuery();
                if (IsDdl)
                {
                    Connection.DateColumns(true);
                }
                return n;
            }
        }

        public object ExecuteScalar()
        {
            using (SqliteCommand c = Prepare())
            {
                return JetSql.Value(c.ExecuteScalar());
            }
        }

        public OleDbDataReader ExecuteReader(CommandBehavior behavior)
        {
            return new OleDbDataReader(Prepare().ExecuteReader(behavior));
        }

        public void Dispose()
        {
        }

        bool IsDdl
        {
            get { return Regex.IsMatch(CommandText, @"^\s*(CREATE|ALTER)\s", RegexOptions.IgnoreCase); }
        }

        internal SqliteCommand Prepare()
        {
            SqliteCommand c = Connection.Inner.CreateCommand();
            c.CommandText = IsDdl ? JetSql.Ddl(CommandText) : JetSql.Translate(CommandText, Connection.DateColumns(false));
            for (int i = 0; i < Parameters.Count; i++)
            {
                c.Parameters.Add(new SqliteParameter("@p" + i, Parameters[i].Value ?? DBNull.Value));
            }
            return c;
        }
    }
}
