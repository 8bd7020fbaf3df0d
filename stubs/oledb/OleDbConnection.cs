// Stand-in for the Access (Jet) engine: an OleDbConnection that opens the database file named by
// "Data Source=" as an SQLite database (Mono has no OLE DB). The password is not checked. A missing
// file is built from the Access SQL script GuardTour_DB.sql next to it or next to the program.
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbConnection : IDisposable
    {
        static readonly Dictionary<string, Dictionary<string, HashSet<string>>> dateCols = new Dictionary<string, Dictionary<string, HashSet<string>>>();
        readonly string path;
        internal SqliteConnection Inner;

        static OleDbConnection()
        {
            JetSql.Init();
        }

        public OleDbConnection(string connectionString)
        {
            // Only the Data Source value is taken, and Provider and every other keyword are
            // ignored, whereas the real OleDbConnection requires a Provider.
            path = Regex.Match(connectionString ?? "", @"Data Source=([^;]*)", RegexOptions.IgnoreCase).Groups[1].Value.Replace('\\', '/');
        }

        public ConnectionState State
        {
            get { return Inner == null ? ConnectionState.Closed : Inner.State; }
        }

        public void Open()
        {
            string script = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(path)), "GuardTour_DB.sql");
            bool build = !File.Exists(path);
            if (build && !File.Exists(script))
            {
                script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GuardTour_DB.sql");
            }
            if (Inner == null)
            {
                Inner = new SqliteConnection("Data Source=" + path);
            }
            Inner.Open();
            // When the file is missing, the real Jet provider fails to open it, whereas here any
            // failing script statement deletes the half-built file and rethrows.
            if (build)
            {
                try
                {
                    using (SqliteTransaction tx = Inner.BeginTransaction())
                    {
                        foreach (string sql in Regex.Split(File.ReadAllText(script), @";\s*(?:\r?\n|$)"))
                        {
                            if (sql.Trim().Length > 0)
                            {
                                new OleDbCommand(sql, this).ExecuteNonQuery();
                            }
                        }
                        tx.Commit();
                    }
                }
                catch
                {
                    Inner.Close();
                    File.Delete(path);
                    throw;
                }
            }
        }

        public void Close()
        {
            if (Inner != null)
            {
                Inner.Close();
            }
        }

        public void Dispose()
        {
            Close();
        }

        public OleDbCommand CreateCommand()
        {
            return new OleDbCommand(null, this);
        }

        /// <summary>Date columns per table, read from the schema once per file and again after CREATE/ALTER.</summary>
        internal Dictionary<string, HashSet<string>> DateColumns(bool reload)
        {
            lock (dateCols)
            {
                Dictionary<string, HashSet<string>> d;
                if (reload || !dateCols.TryGetValue(path, out d))
                {
                    d = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
                    List<string> tables = new List<string>();
                    using (SqliteCommand c = new SqliteCommand("SELECT name FROM sqlite_master WHERE type='table'", Inner))
                    using (SqliteDataReader r = c.ExecuteReader())
                    {
                        while (r.Read())
                        {
                            tables.Add(r.GetString(0));
                        }
                    }
                    foreach (string table in tables)
                    {
                        d[table] = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                        using (SqliteCommand c = new SqliteCommand("PRAGMA table_info([" + table + "])", Inner))
                        using (SqliteDataReader r = c.ExecuteReader())
                        {
                            while (r.Read())
                            {
                                if (Convert.ToString(r["type"]).ToUpperInvariant().Contains("DATE"))
                                {
                                    d[table].Add((string)r["name"]);
                                }
                            }
                        }
                    }
                    dateCols[path] = d;
                }
                return d;
            }
        }
    }
}
