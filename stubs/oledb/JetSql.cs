// Stand-in for the Access (Jet) engine: turns the Access SQL that AccessDAL writes into SQLite SQL
// and adds the Jet functions SQLite lacks. Date columns hold Gregorian "yyyy-MM-dd HH:mm:ss" text.
// Date text in SQL is read in the current culture (Buddhist era under th-TH), as Jet reads it with the
// regional settings, by JDATE wherever it meets a date column; #...# literals are Gregorian.
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal static class JetSql
    {
        const string Iso = "yyyy-MM-dd HH:mm:ss";
        static readonly Regex Lex = new Regex(@"'(?:[^']|'')*'|""[^""]*""|#[^#]*#|\s+|@@?\w+|(?:\[[^\]]*\]|\w+)(?:\.(?:\[[^\]]*\]|\w+))*|<=|>=|<>|.", RegexOptions.Singleline);
        static readonly Dictionary<string, string> Renames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "MID", "substr" }, { "LEN", "length" }, { "RIGHT", "JRIGHT" }, { "CSTR", "JCSTR" }, { "ISNULL", "JISNULL" }
        };

        static JetSql()
        {
            foreach (Type f in new[] { typeof(JDate), typeof(JDateDiff), typeof(JDateAdd), typeof(JRight), typeof(JCStr), typeof(JIsNull) })
            {
                SqliteFunction.RegisterFunction(f);
            }
        }

        /// <summary>Registers the functions (in the static constructor) before the first connection opens.</summary>
        internal static void Init()
        {
        }

        /// <summary>CREATE/ALTER TABLE: Jet's counter key and case-insensitive text.</summary>
        public static string Ddl(string sql)
        {
            sql = Regex.Replace(sql, @"AUTOINCREMENT\s+PRIMARY\s+KEY", "INTEGER PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase);
            // SQLite's NOCASE folds only ASCII letters, so non-ASCII text still compares
            // case-sensitively, unlike Jet's case-insensitive text.
            return Regex.Replace(sql, @"\b(varchar|memo)\b(\s*\(\d+\))?", "$0 COLLATE NOCASE", RegexOptions.IgnoreCase);
        }

        /// <summary>Translates one DML statement; dateCols maps each table to its date columns.</summary>
        public static string Translate(string sql, Dictionary<string, HashSet<string>> dateCols)
        {
            List<string> t = new List<string>();
            foreach (Match m in Lex.Matches(sql))
            {
                t.Add(m.Value);
            }
            int p = 0;
            string r;
            for (int i = 0; i < t.Count; i++)
            {
                string s = t[i], u = s.ToUpperInvariant();
                if (s[0] == '#')
                {
                    t[i] = "'" + DateTime.Parse(s.Trim('#'), CultureInfo.InvariantCulture).ToString(Iso, CultureInfo.CurrentCulture) + "'";
                }
                else if (s[0] == '"')
                {
                    t[i] = "'" + s.Substring(1, s.Length - 2).Replace("'", "''") + "'";
                }
                else if (u == "@@IDENTITY")
                {
                    t[i] = "last_insert_rowid()";
                }
                else if (s[0] == '@')
                {
                    t[i] = "@p" + p++;
                }
                else if (u == "MOD")
                {
                    t[i] = "%";
                }
                else if (s == "+" && (IsStr(t[Pv(t, i)]) || IsStr(t[Nx(t, i)])))
                {
                    t[i] = "||";
                }
                else if (u == "DATE" && i + 2 < t.Count && t[i + 1] == "(" && t[i + 2] == ")")
                {
                    t[i] = "'" + DateTime.Today.ToString(Iso, CultureInfo.CurrentCulture) + "'";
                    t.RemoveRange(i + 1, 2);
                }
                else if (t[Nx(t, i)] == "(" && Renames.TryGetValue(s, out r))
                {
                    t[i] = r;
                }
            }
            for (int i = 0; i < t.Count; i++)
            {
                // SELECT TOP n ... becomes SELECT ... LIMIT n at the end of that SELECT.
                if (!Is(t[i], "TOP") || !Is(t[Pv(t, i)], "SELECT"))
                {
                    continue;
                }
                int j = Nx(t, i), k = i, depth = 0;
                string n = t[j];
                t.RemoveRange(i, j - i + 1);
                for (; k < t.Count && !(t[k] == ")" && depth-- == 0); k++)
                {
                    depth += t[k] == "(" ? 1 : 0;
                }
                t.Insert(k, " LIMIT " + n + " ");
            }
            DateText(t, dateCols);
            return string.Concat(t.ToArray());
        }

        /// <summary>Wraps date text that meets a date column (compared, passed to DateDiff/DateAdd, inserted) in JDATE.</summary>
        static void DateText(List<string> t, Dictionary<string, HashSet<string>> dateCols)
        {
            // Date columns of the tables this statement names: GT_PLAN keeps its plan times as text.
            HashSet<string> all = new HashSet<string>(StringComparer.OrdinalIgnoreCase), cols;
            foreach (string s in t)
            {
                if (s.Length > 0 && dateCols.TryGetValue(Name(s), out cols))
                {
                    all.UnionWith(cols);
                }
            }
            List<int[]> wraps = new List<int[]>();
            for (int i = 0; i < t.Count; i++)
            {
                string s = t[i];
                if (s == "=" || s == "<>" || s == "<" || s == ">" || s == "<=" || s == ">=")
                {
                    int l = Pv(t, i), r = Nx(t, i);
                    if (IsStr(t[r]) && (IsCol(t[l], all) || (t[l] == ")" && Is(t[Pv(t, Open(t, l))], "DATEADD"))))
                    {
                        wraps.Add(new[] { r, r });
                    }
                }
                else if ((Is(s, "DATEDIFF") || Is(s, "DATEADD")) && t[Nx(t, i)] == "(")
                {
                    int o = Nx(t, i);
                    List<int[]> args = Split(t, o + 1, Close(t, o));
                    for (int a = Is(s, "DATEDIFF") ? 1 : 2; a < args.Count; a++)
                    {
                        if (!(args[a][0] == args[a][1] && IsCol(t[args[a][0]], all)))
                        {
                            wraps.Add(args[a]);
                        }
                    }
                }
            }
            int ins = Nx(t, -1), into = Nx(t, ins), tab = Nx(t, into), c = Nx(t, tab);
            if (Is(t[ins], "INSERT") && t[c] == "(" && dateCols.TryGetValue(Name(t[tab]), out cols))
            {
                List<int[]> names = Split(t, c + 1, Close(t, c));
                int v = Nx(t, Close(t, c)), end = t.Count, depth = 0;
                if (Is(t[v], "VALUES"))
                {
                    v = Nx(t, v);
                    end = Close(t, v);
                }
                for (int k = v + 1; k < t.Count; k++)
                {
                    depth += t[k] == "(" ? 1 : t[k] == ")" ? -1 : 0;
                    if (depth == 0 && Is(t[k], "FROM"))
                    {
                        end = k;
                        break;
                    }
                }
                List<int[]> items = Split(t, v + 1, Math.Min(end, t.Count));
                for (int k = 0; k < names.Count && k < items.Count; k++)
                {
                    int[] it = items[k];
                    if (cols.Contains(Name(t[names[k][0]])) && !(it[0] == it[1] && (IsCol(t[it[0]], all) || Is(t[it[0]], "NULL"))))
                    {
                        wraps.Add(it);
                    }
                }
            }
            foreach (int[] w in wraps)
            {
                t[w[0]] = "JDATE(" + t[w[0]];
                t[w[1]] = t[w[1]] + ")";
            }
        }

        /// <summary>Ranges [first, last] of the comma-separated items between from and to, at depth 0.</summary>
        static List<int[]> Split(List<string> t, int from, int to)
        {
            List<int[]> list = new List<int[]>();
            int depth = 0, start = from;
            for (int k = from; k <= to; k++)
            {
                if (k == to || (depth == 0 && t[k] == ","))
                {
                    int a = start, b = k - 1;
                    while (a < b && t[a].Trim().Length == 0)
                    {
                        a++;
                    }
                    while (b > a && t[b].Trim().Length == 0)
                    {
                        b--;
                    }
                    list.Add(new[] { a, b });
                    start = k + 1;
                }
                else
                {
                    depth += t[k] == "(" ? 1 : t[k] == ")" ? -1 : 0;
                }
            }
            return list;
        }

        static int Nx(List<string> t, int i)
        {
            do
            {
                i++;
            }
            while (i < t.Count && t[i].Trim().Length == 0);
            return Math.Min(i, t.Count - 1);
        }

        static int Pv(List<string> t, int i)
        {
            do
            {
                i--;
            }
            while (i > 0 && t[i].Trim().Length == 0);
            return Math.Max(i, 0);
        }

        static int Close(List<string> t, int open)
        {
            int depth = 0;
            for (int k = open; k < t.Count; k++)
            {
                depth += t[k] == "(" ? 1 : t[k] == ")" ? -1 : 0;
                if (depth == 0)
                {
                    return k;
                }
            }
            return t.Count - 1;
        }

        static int Open(List<string> t, int close)
        {
            int depth = 0;
            for (int k = close; k >= 0; k--)
            {
                depth += t[k] == ")" ? 1 : t[k] == "(" ? -1 : 0;
                if (depth == 0)
                {
                    return k;
                }
            }
            return 0;
        }

        static bool Is(string s, string word)
        {
            return string.Equals(s, word, StringComparison.OrdinalIgnoreCase);
        }

        static bool IsStr(string s)
        {
            return s.Length > 0 && (s[0] == '\'' || s[0] == '"' || s[0] == '#');
        }

        static string Name(string word)
        {
            return word.Substring(word.LastIndexOf('.') + 1).Trim('[', ']');
        }

        static bool IsCol(string word, HashSet<string> cols)
        {
            return cols.Contains(Name(word));
        }

        /// <summary>Jet hands back Long columns, counts and @@IDENTITY as Int32.</summary>
        public static object Value(object v)
        {
            return v is long && (long)v >= int.MinValue && (long)v <= int.MaxValue ? (int)(long)v : v;
        }

        static DateTime? Iso8601(object v)
        {
            return v is string ? DateTime.Parse((string)v, CultureInfo.InvariantCulture) : (DateTime?)null;
        }

        [SqliteFunction(Name = "JDATE", Arguments = 1, FuncType = FunctionType.Scalar)]
        class JDate : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                DateTime d;
                string s = args[0] as string;
                return s != null && DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out d) ? d.ToString(Iso, CultureInfo.InvariantCulture) : args[0];
            }
        }

        [SqliteFunction(Name = "DATEDIFF", Arguments = 3, FuncType = FunctionType.Scalar)]
        class JDateDiff : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                DateTime? a = Iso8601(args[1]), b = Iso8601(args[2]);
                // Only the "d" interval is handled and any other throws NotSupportedException,
                // whereas Jet's DateDiff also takes intervals such as "yyyy", "m", "ww", "h", "n"
                // and "s".
                if ((string)args[0] != "d")
                {
                    throw new NotSupportedException("DateDiff " + args[0]);
                }
                return a == null || b == null ? null : (object)(long)(b.Value.Date - a.Value.Date).TotalDays;
            }
        }

        [SqliteFunction(Name = "DATEADD", Arguments = 3, FuncType = FunctionType.Scalar)]
        class JDateAdd : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                DateTime? d = Iso8601(args[2]);
                // Only the "n" (minutes) interval is handled and any other throws, whereas Jet's
                // DateAdd also takes intervals such as "d", "m", "yyyy" and "h".
                if ((string)args[0] != "n")
                {
                    throw new NotSupportedException("DateAdd " + args[0]);
                }
                return d == null || args[1] is DBNull ? null : d.Value.AddMinutes(Convert.ToDouble(args[1])).ToString(Iso, CultureInfo.InvariantCulture);
            }
        }

        [SqliteFunction(Name = "JRIGHT", Arguments = 2, FuncType = FunctionType.Scalar)]
        class JRight : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                string s = args[0] is DBNull ? null : Convert.ToString(args[0]);
                int n = Convert.ToInt32(args[1]);
                return s == null || s.Length <= n ? s : s.Substring(s.Length - n);
            }
        }

        [SqliteFunction(Name = "JCSTR", Arguments = 1, FuncType = FunctionType.Scalar)]
        class JCStr : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                // A null gives null here; in Jet, CStr(Null) raises an invalid-use-of-Null error.
                return args[0] is DBNull ? null : Convert.ToString(args[0]);
            }
        }

        [SqliteFunction(Name = "JISNULL", Arguments = 1, FuncType = FunctionType.Scalar)]
        class JIsNull : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                // Returns 1 for null and 0 otherwise, whereas Jet's IsNull gives True as -1, so a
                // comparison with -1 or True gives a different result.
                return args[0] == null || args[0] is DBNull ? 1L : 0L;
            }
        }
    }
}
