/*
 * Wraps two databases behind matching helpers: AccessHelper runs SQL text against a
 * password-protected Access file through OLE DB, and SqlServerHelper runs it against SQL Server
 * using a connection string from the app settings. Each instance keeps one connection, and every
 * query method reaches it through the Conn property, which opens it on demand. That lets callers
 * skip explicit opening, and a connection closed by CloseConn or by a finished reader reopens on
 * its next use. Plain SQL overloads send text as is, while the parameter overloads go through
 * PrepareCommand.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data;

namespace DBUtility
{
    /// <summary>
    /// Access数据库连接类
    /// </summary>
    public class AccessHelper
    {
        /// <summary>
        /// Built once, when the class is first used, from the working directory at that moment;
        /// later changes to the working directory do not move the database file this points to.
        /// </summary>
        private static string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;" +
                                        @"Data Source=" + Environment.CurrentDirectory + "\\GuardTour_DB.mdb;" +
                                        "Jet OLEDB:Database Password=YOUR_DB_PASSWORD";
        /// <summary>
        /// Each instance gets its own closed connection; methods should reach it through Conn so it
        /// is opened first.
        /// </summary>
        private OleDbConnection conn = new OleDbConnection(connectionString);
        public OleDbConnection Conn
        {
            // Opens the connection if it is closed and reopens it if it is broken, so callers
            // never need to open it themselves.
            get
            {
                switch (conn.State)
                {
                    case ConnectionState.Closed:
                        conn.Open();
                        break;
                    case ConnectionState.Open:
                    // Listed flag combinations are returned untouched; an open or busy connection
                    // must not be reopened.
                    case ConnectionState.Open | ConnectionState.Connecting:
                    case ConnectionState.Open | ConnectionState.Executing:
                    case ConnectionState.Open | ConnectionState.Connecting | ConnectionState.Executing:
                    case ConnectionState.Connecting:
                    case ConnectionState.Connecting | ConnectionState.Executing:
                    case ConnectionState.Executing:
                    case ConnectionState.Fetching:
                        break;
                    case ConnectionState.Broken:
                        conn.Close();
                        conn.Open();
                        break;
                }
                return conn;
            }
            set
            {
                conn = value;
            }
        }
        /// <summary>
        /// Uses a throwaway local connection that shadows the field, so neither the field nor the
        /// stored connection string changes; any exception yields false.
        /// </summary>
        public bool TestConn(string connString)
        {
            OleDbConnection conn = new OleDbConnection(connString);
            try
            {
                conn.Open();
                conn.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }
        #region  数据库连接基本方法

        /// <summary>
        /// After closing, the next access to Conn opens the connection again, so this does not end
        /// the instance's usefulness.
        /// </summary>
        public bool CloseConn()
        {
            try
            {
                conn.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

        //获取SQLDataRead通用类
        public OleDbDataReader GetDataReader(string strSQL)
        {
            OleDbCommand cmd = Conn.CreateCommand();
            cmd.CommandText = strSQL;
            cmd.CommandTimeout = 60;
            // CloseConnection makes closing the reader close the shared connection too; the next
            // Conn access then reopens it.
            return cmd.ExecuteReader(CommandBehavior.CloseConnection);
        }
        /// <summary>
        /// Returns the first column of the first row, or null when the query yields no rows.
        /// </summary>
        public object ExcuteScalar(string strSQL)
        {
            OleDbCommand cmd = Conn.CreateCommand();
            cmd.CommandText = strSQL;
            cmd.CommandTimeout = 60;
            return cmd.ExecuteScalar();
        }
        public int ExcuteCommand(string strSQL)
        {
            OleDbCommand cmd = Conn.CreateCommand();
            cmd.CommandText = strSQL;
            cmd.CommandTimeout = 60;
            // Returns the number of rows affected by the statement.
            return cmd.ExecuteNonQuery();
        }

        public DataSet GetDataSet(string strSQL)
        {
            OleDbCommand cmd = Conn.CreateCommand();
            cmd.CommandText = strSQL;
            cmd.CommandTimeout = 60;
            OleDbDataAdapter sda = new OleDbDataAdapter(cmd);
            DataSet ds = new DataSet();
            // Fill leaves an already open connection open, since Conn opened it before the adapter
            // ran.
            sda.Fill(ds);
            return ds;
        }

        /// <summary>
        /// 执行sql语句，返回影响的记录数
        /// </summary>
        /// <param name="strSQL">SQL语句</param>
        /// <returns>影响的记录数</returns>
        public int ExcuteCommand(string strSQL, params OleDbParameter[] values)
        {
            OleDbCommand cmd = PrepareCommand(strSQL, values);
            return cmd.ExecuteNonQuery();
        }
        /// <summary>
        /// 执行一条计算查询结果语句，返回查询结果（object）。
        /// </summary>
        /// <param name="strSQL">计算查询结果语句</param>
        /// <returns>查询结果（object）</returns>
        public object ExcuteScalar(string strSQL, params OleDbParameter[] values)
        {
            OleDbCommand cmd = PrepareCommand(strSQL, values);
            return cmd.ExecuteScalar();
        }
        /// <summary>
        /// OLE DB parameters are matched by position to the ? markers in the text, so values must
        /// follow marker order; calling with no parameters passes an empty array.
        /// </summary>
        private OleDbCommand PrepareCommand(string strSQL, params OleDbParameter[] values)
        {
            OleDbCommand cmd = new OleDbCommand();
            cmd.Connection = Conn;
            cmd.CommandType = CommandType.Text;
            cmd.CommandTimeout = 60;
            cmd.CommandText = strSQL;
            cmd.Parameters.AddRange(values);
            return cmd;
        }
        #endregion
    }
    /// <summary>
    /// SQL Server数据库连接类
    /// </summary>
    public class SqlServerHelper
    {
        /// <summary>
        /// Read once from the ConnectionString_SQLServer app setting; a missing key leaves it null.
        /// </summary>
        private static string connectionString = System.Configuration.ConfigurationSettings.AppSettings["ConnectionString_SQLServer"];
        /// <summary>
        /// Built when each instance is created from whatever the static string holds at that
        /// moment.
        /// </summary>
        private SqlConnection conn = new SqlConnection(connectionString);

        public SqlConnection Conn
        {
            get
            {
                switch (conn.State)
                {
                    case ConnectionState.Closed:
                        conn.Open();
                        break;
                    case ConnectionState.Open:
                    case ConnectionState.Open | ConnectionState.Connecting:
                    case ConnectionState.Open | ConnectionState.Executing:
                    case ConnectionState.Open | ConnectionState.Connecting | ConnectionState.Executing:
                    case ConnectionState.Connecting:
                    case ConnectionState.Connecting | ConnectionState.Executing:
                    case ConnectionState.Executing:
                    case ConnectionState.Fetching:
                        break;
                    case ConnectionState.Broken:
                        conn.Close();
                        conn.Open();
                        break;
                }
                return conn;
            }
            set
            {
                conn = value;
            }
        }
        #region  数据库连接基本方法
        /// <summary>
        /// Opens and closes a throwaway connection to check reachability; any exception yields
        /// false.
        /// </summary>
        public bool TestConn(string connString)
        {
            SqlConnection conn = new SqlConnection(connString);
            try
            {
                conn.Open();
                conn.Close();
                // Only on success does the static string change, so instances created afterward
                // connect there; this instance's existing connection keeps its old target.
                connectionString = connString;
                return true;
            }
            catch
            {
                return false;
            }
        }
        //获取SQLDataRead通用类

        public SqlDataReader GetDataReader(string strSQL)
        {
            SqlCommand cmd = Conn.CreateCommand();
            cmd.CommandText = strSQL;
            cmd.CommandTimeout = 60;
            // Closing the returned reader also closes the shared connection, which Conn reopens on
            // next use.
            return cmd.ExecuteReader(CommandBehavior.CloseConnection);
        }
        public object ExcuteScalar(string strSQL)
        {
            SqlCommand cmd = Conn.CreateCommand();
            cmd.CommandText = strSQL;
            cmd.CommandTimeout = 60;
            // Yields null when no rows come back.
            return cmd.ExecuteScalar();

        }
        public int ExcuteCommand(string strSQL)
        {
            SqlCommand cmd = Conn.CreateCommand();
            cmd.CommandText = strSQL;
            cmd.CommandTimeout = 60;
            return cmd.ExecuteNonQuery();
        }

        public DataSet GetDataSet(string strSQL)
        {
            SqlCommand cmd = Conn.CreateCommand();
            cmd.CommandText = strSQL;
            cmd.CommandTimeout = 60;
            SqlDataAdapter sda = new SqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            // The connection stays open after Fill because it was already open beforehand.
            sda.Fill(ds);
            return ds;
        }

        /// <summary>
        /// 执行sql语句，返回影响的记录数
        /// </summary>
        /// <param name="strSQL">SQL语句</param>
        /// <returns>影响的记录数</returns>
        public int ExcuteCommand(string strSQL, params SqlParameter[] values)
        {
            SqlCommand cmd = PrepareCommand(strSQL, values);
            return cmd.ExecuteNonQuery();
        }
        /// <summary>
        /// 执行一条计算查询结果语句，返回查询结果（object）。
        /// </summary>
        /// <param name="strSQL">计算查询结果语句</param>
        /// <returns>查询结果（object）</returns>
        public object ExcuteScalar(string strSQL, params SqlParameter[] values)
        {
            SqlCommand cmd = PrepareCommand(strSQL, values);
            return cmd.ExecuteScalar(); 
        }
        /// <summary>
        /// SqlClient matches parameters by name to the @ markers in the text, so their order does
        /// not matter.
        /// </summary>
        private SqlCommand PrepareCommand(string strSQL, params SqlParameter[] values)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = Conn;
            cmd.CommandType = CommandType.Text;
            cmd.CommandTimeout = 60;
            cmd.CommandText = strSQL;
            cmd.Parameters.AddRange(values);
            return cmd;
        } 
        #endregion
    }
}
