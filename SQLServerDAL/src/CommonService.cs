/*
 * Provides generic data access that maps a model type T to a SQL Server table of the same simple
 * name, building SQL text by concatenation and running it through one SqlServerHelper. Rows come
 * back through ReaderToObjects, which matches result columns to public properties by name,
 * ignoring case, and converts each value with CheckType. Insert(T) and Update(T) walk the cached
 * property array: the first property is the key column and the rest are data columns, written
 * positionally in array order. The public interface members are built on the protected
 * string-based Select, SelectByPage, Insert, Update and Delete, which derived services may
 * override. The class also holds database-wide operations: server time, connection test, backup,
 * restore and a bulk rename of stored default labels into the current language.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Globalization;
using Models;
using IDAL;
using DBUtility;
using Languages;

namespace SQLServerDAL
{
    public class CommonService<T> : ICommonService<T>
    {
        /// <summary>
        /// One helper per service instance; every query and command in this class goes through it,
        /// including the connection that the parameterized Select borrows.
        /// </summary>
        protected SqlServerHelper helper = new SqlServerHelper();
        /// <summary>
        /// Read once per instance. Index 0 is treated as the key by Update(T) and Delete(T) and is
        /// skipped by Insert(T) and Update(T); indexes 1 onward are written in array order.
        /// </summary>
        PropertyInfo[] propertyInfos = typeof(T).GetProperties().ToArray();

        #region 自定义方法区
        /// <summary>
        /// 判断对象是否为空
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        protected static bool IsNullOrDBNull(object obj)
        {

            // True for both a C# null and DBNull.Value, which is what a data reader returns for
            // SQL NULL.
            return (obj == null || (obj is System.DBNull)) ? true : false;

        }

        /// <summary>
        /// Converts a raw reader value to a property's type. For Nullable&lt;X&gt;, a null value
        /// returns null and otherwise the target becomes X, because Convert.ChangeType cannot
        /// target Nullable&lt;X&gt; directly; e.g. an Int32 column read into an int? property is
        /// converted to int and then boxed into the property.
        /// </summary>
        protected static object CheckType(object value, System.Type conversionType)
        {
            if (conversionType.IsGenericType &&
            conversionType.GetGenericTypeDefinition().Equals(typeof(System.Nullable<>)))
            {

                if (value == null)
                {

                    return null;
                }

                System.ComponentModel.NullableConverter nullableConverter = new System.ComponentModel.NullableConverter(conversionType);

                conversionType = nullableConverter.UnderlyingType;
            }


            // Throws when the value cannot convert, e.g. a non-numeric string into an int
            // property; the exception leaves the read loop of ReaderToObjects.
            return System.Convert.ChangeType(value, conversionType);
        }


        /// <summary>
        /// Materializes every remaining row of the reader into a new U made through its
        /// parameterless constructor. Columns with no matching property are ignored, and properties
        /// with no column keep their default values. The reader is not closed here; callers wrap it
        /// in using.
        /// </summary>
        protected List<U> ReaderToObjects<U>(SqlDataReader reader)
        {
            List<U> objs = new List<U>();

            while (reader.Read())
            {
                U t = Activator.CreateInstance<U>();

                for (int i = 0; i < reader.FieldCount; i++)
                {

                    // SQL NULL columns are skipped rather than assigned, so nullable properties
                    // stay null and value-type properties keep their default.
                    if (!CommonService<T>.IsNullOrDBNull(reader[i]))
                    {

                        // The lookup repeats for each column of each row; the ROWNUMBER column
                        // added by SelectByPage is dropped here unless U has a property with that
                        // name.
                        PropertyInfo info = typeof(U).GetProperty(reader.GetName(i),

                                           System.Reflection.BindingFlags.Instance | BindingFlags.Public |

                                           BindingFlags.IgnoreCase | BindingFlags.GetProperty);

                        if (info != null)
                        {
                            info.SetValue(t, CheckType(reader[i], info.PropertyType), null);
                        }

                    }
                }
                objs.Add(t);
            }
            return objs;
        }

        /// <summary>
        /// Builds SELECT fields FROM [T] with optional WHERE and ORDER BY clauses. The where and
        /// order strings are inserted as written, so callers pass complete SQL fragments with any
        /// literals already quoted and their quotes doubled.
        /// </summary>
        protected virtual List<T> Select(string fields, string whereCondition, string orderCondition)
        {
            // An empty field list means all columns.
            if (fields == "") { fields = "*"; }

            List<T> list;

            //拼sql语句
            string sql = "SELECT " + fields + " FROM [" + typeof(T).Name + "]";
            // Null and empty conditions both drop the clause, so an empty where returns every row.
            if (whereCondition != null && whereCondition.Length > 0)
            {
                sql += " WHERE " + whereCondition;
            }
            if (orderCondition != null && orderCondition.Length > 0)
            {
                sql += " ORDER BY " + orderCondition;
            }
            // The reader is disposed only after all rows have been materialized into the list.
            using (SqlDataReader reader = helper.GetDataReader(sql))
            {
                list = ReaderToObjects<T>(reader);
            }
            return list;
        }
        /// <summary>
        /// 查询，条件中的值以参数传入
        /// </summary>
        protected List<T> Select(string fields, string whereCondition, string orderCondition, params SqlParameter[] values)
        {
            // Unlike the other Select, WHERE and ORDER BY are always emitted, so both conditions
            // must be non-empty; values belong in the where text as @name placeholders matched by
            // the parameters passed in.
            string sql = "SELECT " + fields + " FROM [" + typeof(T).Name + "] WHERE " + whereCondition + " ORDER BY " + orderCondition;
            SqlCommand cmd = helper.Conn.CreateCommand();
            cmd.CommandText = sql;
            cmd.CommandTimeout = 60;
            // AddRange attaches the caller's SqlParameter objects to this command; a SqlParameter
            // can belong to only one command at a time, so the same objects cannot be added to
            // another command while this one holds them.
            cmd.Parameters.AddRange(values);
            // CloseConnection closes helper.Conn when the reader is disposed, so later calls that
            // use Conn directly need it open again.
            using (SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection))
            {
                return ReaderToObjects<T>(reader);
            }
        }
        /// <summary>
        /// Returns one page of rows and the total matching count. Rows are numbered with
        /// ROW_NUMBER() in a derived table and then cut to the page window; pageIndex is 1-based.
        /// Example: pageIndex 3 with pageSize 10 keeps ROWNUMBER 21 through 30.
        /// </summary>
        protected virtual List<T> SelectByPage(string fields, string whereCondition, string orderCondition, int pageIndex, int pageSize, out int recordCount)
        {
            if (fields == "") { fields = "*"; }

            // Counted with the same where condition, so recordCount covers every match rather than
            // this page only; it is a separate query run before the page is read.
            recordCount = this.GetCount(whereCondition, "");

            List<T> list;

            //拼sql语句
            string sql = "SELECT * FROM (SELECT " + fields + ",ROW_NUMBER() OVER(";

            // ROW_NUMBER needs an ORDER BY inside OVER, so a column named ID is used when no order
            // is given.
            if (orderCondition != null && orderCondition.Length > 0)
            {
                sql += " ORDER BY " + orderCondition;
            }
            else
            {
                sql += " ORDER BY ID";
            }
            sql += ") AS ROWNUMBER FROM [" + typeof(T).Name + "]";
            // The filter sits inside the derived table, so row numbers count only matching rows
            // and the page bounds apply to them.
            if (whereCondition != null && whereCondition.Length > 0)
            {
                sql += " WHERE " + whereCondition;
            }

            // (pageIndex-1)*pageSize is an exclusive lower bound and pageIndex*pageSize an
            // inclusive upper bound; pageIndex 1 with pageSize 20 gives rows 1 to 20, while
            // pageIndex 0 gives ROWNUMBER>-20 AND ROWNUMBER<=0, which matches nothing.
            sql += ") AS b WHERE ROWNUMBER>" + (Convert.ToString((pageIndex - 1) * pageSize)) + " AND ROWNUMBER<=" + (Convert.ToString((pageIndex) * pageSize)) + "";
            // Keeps the page in ranking order; the derived table's row order alone is unspecified.
            sql += " ORDER BY ROWNUMBER";
            using (SqlDataReader reader = helper.GetDataReader(sql))
            {
                list = ReaderToObjects<T>(reader);
            }

            return list;

        }
        protected virtual object Insert(string valueCondition)
        {
            string sql = "INSERT INTO [" + typeof(T).Name + "]";
            if (valueCondition != null && valueCondition.Length > 0)
            {
                sql += " VALUES (" + valueCondition + ")";
            }
            // Appended to the same batch so the identity is read immediately after the insert.
            sql += " SELECT @@IDENTITY AS id";
            return helper.ExcuteScalar(sql);

        }
        /// <summary>
        /// Runs UPDATE [T] SET ... WHERE ... and returns the helper's integer result, which
        /// Update(T) passes through unchanged. An empty where updates every row of the table.
        /// </summary>
        protected virtual int Update(string setCondition, string whereCondition)
        {
            string sql = "UPDATE [" + typeof(T).Name + "]";
            if (setCondition != null && setCondition.Length > 0)
            {
                sql += " SET " + setCondition;
            }
            if (whereCondition != null && whereCondition.Length > 0)
            {
                sql += " WHERE " + whereCondition;
            }
            return helper.ExcuteCommand(sql);

        }
        /// <summary>
        /// An empty where deletes every row; Delete(T) and DeleteByID always supply one.
        /// </summary>
        protected virtual int Delete(string whereCondition)
        {
            string ql = "DELETE FROM [" + typeof(T).Name + "]";
            if (whereCondition != null && whereCondition.Length > 0)
            {
                ql += " WHERE " + whereCondition;
            }
            return helper.ExcuteCommand(ql);

        }
        #endregion


        #region ICommonService 成员

        #region ICommonService 成员

        /// <summary>
        /// Every row of T's table, ordered by id.
        /// </summary>
        public virtual List<T> GetAll()
        {
            return Select("*", "", "id");
        }

        //读取本公司的数据
        public virtual List<T> GetListByDept(string departMent_Number)
        {
            // Matches rows whose DepartMent_Number starts with the given code by comparing a
            // leading substring of the code's length. Example: '01' matches '01', '0103' and
            // '010305' but not '02'. Quotes are doubled so the value stays inside the literal.
            string whereSql = string.Format(" substring(DepartMent_Number,1,{0})='{1}'", departMent_Number.Length, departMent_Number.Replace("'", "''"));
            return Select("*", whereSql, "id");
        }

        public virtual List<T> GetListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount)
        {
            // Same prefix match as GetListByDept, paged and ordered by id.
            string whereSql = string.Format(" substring(DepartMent_Number,1,{0})='{1}'", departMent_Number.Length, departMent_Number.Replace("'", "''"));
            return SelectByPage("*", whereSql, "id", pageIndex, pageSize, out recordCount);
        }
        /// <summary>
        /// 通过ID获取指定记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual T GetByID(object id)
        {
            // The id is compared as a quoted string literal, which SQL Server converts to the
            // column's type; TOP 1 with FirstOrDefault yields default(T), null for a class, when
            // no row matches.
            List<T> list = Select(" TOP 1 * ", "[id]='" + Convert.ToString(id).Replace("'", "''") + "'", "id");
            return list.FirstOrDefault();
        }

        public virtual T GetOneByName(string name, object id)
        {
            // Finds another row with the same name, excluding the given id. The name column is the
            // type name without its first three characters plus _Name; for a type named GT_CLASS
            // that is CLASS_Name. A type name shorter than three characters makes Substring throw.
            List<T> list = Select("TOP 1 *", typeof(T).Name.Substring(3) + "_Name='" + Convert.ToString(name).Replace("'", "''") + "' AND id<>'" + Convert.ToString(id).Replace("'", "''") + "'", "id");
            return list.FirstOrDefault();
        }
        /// <summary>
        /// 添加一条记录
        /// </summary>
        /// <param name="item"></param>
        /// <returns>返回新增ID</returns>
        public virtual object Insert(T item)
        {
            // Builds the VALUES list from properties 1 onward, leaving out property 0 as the key.
            // Each value becomes a literal: null becomes NULL, DateTime is formatted as yyyy-MM-dd
            // HH:mm:ss, and anything else becomes invariant-culture text in quotes with quotes
            // doubled.
            StringBuilder sb = new StringBuilder();
            //循环类中的每个属性，并将每个值拼接，逗号结尾
            for (int i = 1; i < propertyInfos.Length; i++)
            {
                if (propertyInfos[i].GetValue(item, null) == null)
                {
                    sb.Append("NULL,");
                }
                else
                {
                    // Only a property whose type name is exactly DateTime gets the date format; a
                    // DateTime? reports Nullable`1 and falls to the default branch.
                    switch (propertyInfos[i].PropertyType.Name)
                    {
                        case "DateTime":
                            // The fixed format does not depend on the thread culture and drops
                            // fractional seconds, e.g. 2:05:09.750 PM is written as 14:05:09.
                            sb.Append(string.Format("'{0}',", Convert.ToDateTime(propertyInfos[i].GetValue(item, null)).ToString("yyyy-MM-dd HH:mm:ss")));
                            break;
                        default:
                            // InvariantCulture keeps '.' as the decimal separator, e.g. 3.5 stays
                            // 3.5 rather than 3,5; bools become True or False. Numbers are sent
                            // quoted and converted by SQL Server.
                            sb.Append(string.Format("'{0}',", Convert.ToString(propertyInfos[i].GetValue(item, null), CultureInfo.InvariantCulture).Replace("'", "''")));
                            break;
                    }
                }
            }
            //执行添加
            return Insert(sb.ToString(0, sb.Length - 1));//删掉末尾的逗号并返回当前添加的字符串
        }

        /// <summary>
        /// 修改一条记录
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual int Update(T item)
        {

            // Emits [Name]=value for each property after the first, following the same null,
            // DateTime and invariant-culture rules as Insert(T), then limits the update to the row
            // whose key matches property 0.
            StringBuilder sb = new StringBuilder();
            
            for (int i = 1; i < propertyInfos.Length; i++)
            {
                if (propertyInfos[i].GetValue(item, null) == null)
                {
                    sb.Append(string.Format("[{0}]=NULL,", propertyInfos[i].Name));
                }
                else
                {
                    switch (propertyInfos[i].PropertyType.Name)
                    {
                        case "DateTime":
                            sb.Append(string.Format("[{0}]='{1}',", propertyInfos[i].Name, Convert.ToDateTime(propertyInfos[i].GetValue(item, null)).ToString("yyyy-MM-dd HH:mm:ss")));
                            break;
                        default:
                            sb.Append(string.Format("[{0}]='{1}',", propertyInfos[i].Name, Convert.ToString(propertyInfos[i].GetValue(item, null), CultureInfo.InvariantCulture).Replace("'", "''")));
                            break;
                    }
                }
            }
            //where后面的条件
            string whereSql = string.Format("[{0}]='{1}'", propertyInfos[0].Name, Convert.ToString(propertyInfos[0].GetValue(item, null)).Replace("'", "''"));
            //执行修改
            return Update(sb.ToString(0, sb.Length - 1), whereSql);
        }

        /// <summary>
        /// 删除一条记录
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual int Delete(T item)
        {
            //where后面的条件
            string whereSql = string.Format("[{0}]='{1}'", propertyInfos[0].Name, Convert.ToString(propertyInfos[0].GetValue(item, null)).Replace("'", "''"));
            // Only property 0 of the item is used, as the key; its other values are ignored.
            return Delete(whereSql);
        }

        /// <summary>
        /// 通过ID删除指定记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int DeleteByID(object id)
        {
            //where后面的条件
            string whereSql = string.Format("[id]='{0}'", Convert.ToString(id).Replace("'", "''"));
            // Like Delete(T) but takes the key value directly and always filters on the column
            // named id.
            return Delete(whereSql);
        }

        /// <summary>
        /// 获取服务器当前时间
        /// </summary>
        /// <returns></returns>
        public DateTime GetServerTime()
        {
            // getdate() runs on the database server, so the result is the server's local clock,
            // not this machine's.
            string sql = "select getdate()";
            return Convert.ToDateTime(helper.ExcuteScalar(sql));
        }

        /// <summary>
        /// 通过数据库连接字符串测试
        /// </summary>
        /// <param name="connString"></param>
        /// <returns></returns>
        public bool TestConn(string connString)
        {
            return helper.TestConn(connString);
        }
        #endregion

        #region ICommonService 成员
        //数量
        public int GetCount(string whereCondition, string orderCondition)
        {
            // Counts rows of T's table under an optional where. An ORDER BY naming a column fails
            // on this ungrouped aggregate, which is why SelectByPage passes an empty order.
            string ql = "SELECT COUNT(*) FROM [" + typeof(T).Name + "]";
            if (whereCondition != null && whereCondition.Length > 0)
            {
                ql += " WHERE " + whereCondition;
            }
            if (orderCondition != null && orderCondition.Length > 0)
            {
                ql += " ORDER BY " + orderCondition;
            }
            // COUNT(*) comes back as an int scalar and is converted to Int32.
            return Convert.ToInt32(helper.ExcuteScalar(ql));
        }

        #endregion

        #region 备份还原数据库
        /// <summary>
        /// Writes a full backup of the database named in the statement to filePath, a path on the
        /// database server's file system. Any error, such as a path the server cannot write, is
        /// caught and reported only as false.
        /// </summary>
        public bool BackupDatabase(string appPath, string filePath)
        {
            try
            {
                string sql = "BACKUP DATABASE GuardTour_DB TO DISK = '" + Convert.ToString(filePath).Replace("'", "''") + "' ";
                helper.ExcuteCommand(sql);
                return true;

            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Disconnects every session using the database, then restores it from filePath WITH
        /// REPLACE, overwriting the current contents. Any exception returns false, including one
        /// raised after sessions have already been killed.
        /// </summary>
        public bool RestoreDatabase(string appPath, string filePath)
        {
            try
            {
                // Switching to master keeps the restore from running inside the target database;
                // the query lists the session ids attached to it.
                string sql = "USE MASTER select spid from master..sysprocesses where dbid=db_id('GuardTour_DB')";
                DataSet ds = helper.GetDataSet(sql);
                // Each listed session is killed in turn; RESTORE cannot proceed while other
                // connections still use the database.
                for (int i = 0; i <= ds.Tables[0].Rows.Count - 1; i++)
                {
                    sql = "USE MASTER" + " " + "kill" + " " + ds.Tables[0].Rows[i][0].ToString();
                    helper.ExcuteCommand(sql);
                }
                // WITH REPLACE lets the restore overwrite the existing database even when the
                // backup's database name differs or the log tail was not backed up.
                sql = "USE MASTER RESTORE DATABASE GuardTour_DB FROM DISK = '" + Convert.ToString(filePath).Replace("'", "''") + "' WITH REPLACE";
                helper.ExcuteCommand(sql);
                return true;
            }
            catch
            {
                return false;
            }
        }
        
        #endregion

        #region 修改数据
        /// <summary>
        /// Replaces default labels stored in rows (class names, one department, Excel column
        /// headers, page titles, role names and role page lists) with the text MultiLanguage
        /// returns for the current language. Most statements match only rows still holding the
        /// default text, so running again leaves them unchanged. Statements run one at a time; any
        /// exception stops the remaining ones and returns false.
        /// </summary>
        public bool ChangeDatabase()
        {
            try
            {
                // Each pair builds a statement with the localized text and executes it at once;
                // sql is reused for the next pair.
                string sql = "UPDATE GT_CLASS SET CLASS_NAME='" + MultiLanguage.GetText("DBCLASS1") + "' WHERE CLASS_NAME='早班'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_CLASS SET CLASS_NAME='" + MultiLanguage.GetText("DBCLASS2") + "' WHERE CLASS_NAME='中班'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_CLASS SET CLASS_NAME='" + MultiLanguage.GetText("DBCLASS3") + "' WHERE CLASS_NAME='晚班'";
                helper.ExcuteCommand(sql);
                // Unlike the others, this matches by DEPARTMENT_NUMBER '01', so that department is
                // renamed whatever its current name.
                sql = "UPDATE GT_DEPARTMENT SET DEPARTMENT_NAME='" + MultiLanguage.GetText("DBDEPARTMENT1") + "' WHERE DEPARTMENT_NUMBER='01'";
                helper.ExcuteCommand(sql);
                // Column header rows are matched by their current ColumnName text, so a header
                // already renamed by an earlier run is not matched again.
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL1") + "' WHERE ColumnName='设备名称'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL2") + "' WHERE ColumnName='设备号码'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL3") + "' WHERE ColumnName='工作状态'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL4") + "' WHERE ColumnName='绑定人员'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL5") + "' WHERE ColumnName='部门'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL6") + "' WHERE ColumnName='编号'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL7") + "' WHERE ColumnName='地点名称'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL8") + "' WHERE ColumnName='地点卡号'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL11") + "' WHERE ColumnName='人员名称'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL12") + "' WHERE ColumnName='人员卡号'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL14") + "' WHERE ColumnName='职位'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL15") + "' WHERE ColumnName='班组'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL16") + "' WHERE ColumnName='指纹数量'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL17") + "' WHERE ColumnName='静脉数量'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL19") + "' WHERE ColumnName='事件名称'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL20") + "' WHERE ColumnName='事件卡号'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL22") + "' WHERE ColumnName='状态1'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL23") + "' WHERE ColumnName='状态2'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL24") + "' WHERE ColumnName='状态3'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL25") + "' WHERE ColumnName='状态4'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL26") + "' WHERE ColumnName='状态5'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL27") + "' WHERE ColumnName='线路名称'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL29") + "' WHERE ColumnName='包含地点数'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL31") + "' WHERE ColumnName='顺序'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL32") + "' WHERE ColumnName='时间间隔'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL34") + "' WHERE ColumnName='开始时间'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL35") + "' WHERE ColumnName='结束时间'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL36") + "' WHERE ColumnName='计划类别'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL37") + "' WHERE ColumnName='误差时间'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL40") + "' WHERE ColumnName='绑定设备'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL47") + "' WHERE ColumnName='班次'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL56") + "' WHERE ColumnName='执行星期'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL65") + "' WHERE ColumnName='开始日期'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL66") + "' WHERE ColumnName='执行天数'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL67") + "' WHERE ColumnName='休息天数'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL70") + "' WHERE ColumnName='职位名称'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL72") + "' WHERE ColumnName='班组名称'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL74") + "' WHERE ColumnName='排班表名'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL75") + "' WHERE ColumnName='排班日期'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL79") + "' WHERE ColumnName='巡检时间'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL80") + "' WHERE ColumnName='人员'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL81") + "' WHERE ColumnName='地点'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL84") + "' WHERE ColumnName='事件个数'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL87") + "' WHERE ColumnName='线路'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL93") + "' WHERE ColumnName='考核状态'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL96") + "' WHERE ColumnName='计划模式'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL97") + "' WHERE ColumnName='统计内容'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL98") + "' WHERE ColumnName='准时数'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL99") + "' WHERE ColumnName='错序数'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL100") + "' WHERE ColumnName='未到数'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL101") + "' WHERE ColumnName='合格率'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL102") + "' WHERE ColumnName='所属部门'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL104") + "' WHERE ColumnName='巡检次数'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL105") + "' WHERE ColumnName='最后一次巡检时间'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL109") + "' WHERE ColumnName='卡号'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL115") + "' WHERE ColumnName='上传时间'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL123") + "' WHERE ColumnName='绑定班组'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL129") + "' WHERE ColumnName='停留时间'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL133") + "' WHERE ColumnName='执行日期'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL134") + "' WHERE ColumnName='巡检地点'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL135") + "' WHERE ColumnName='事件列表'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_EXCELTABLE SET ColumnName='" + MultiLanguage.GetText("DBEXCEL151") + "' WHERE ColumnName='剩余电量'";
                helper.ExcuteCommand(sql);
                // Page titles live in the column named text, bracketed in the statement.
                sql = "UPDATE GT_PAGE SET [text]='"+MultiLanguage.GetText("DBPAGE1")+"' WHERE [text]='导航设置'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_PAGE SET [text]='" + MultiLanguage.GetText("DBPAGE2") + "' WHERE [text]='部门设置'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_PAGE SET [text]='" + MultiLanguage.GetText("DBPAGE3") + "' WHERE [text]='权限设置'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_PAGE SET [text]='" + MultiLanguage.GetText("DBPAGE4") + "' WHERE [text]='登录设置'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_PAGE SET [text]='" + MultiLanguage.GetText("DBPAGE5") + "' WHERE [text]='巡检器设置'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_PAGE SET [text]='" + MultiLanguage.GetText("DBPAGE6") + "' WHERE [text]='巡检钮设置'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_PAGE SET [text]='" + MultiLanguage.GetText("DBPAGE7") + "' WHERE [text]='线路设置'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_PAGE SET [text]='" + MultiLanguage.GetText("DBPAGE8") + "' WHERE [text]='排班设置'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_PAGE SET [text]='" + MultiLanguage.GetText("DBPAGE9") + "' WHERE [text]='计划设置'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_PAGE SET [text]='" + MultiLanguage.GetText("DBPAGE10") + "' WHERE [text]='地图设置'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_PAGE SET [text]='" + MultiLanguage.GetText("DBPAGE11") + "' WHERE [text]='巡检记录'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_PAGE SET [text]='" + MultiLanguage.GetText("DBPAGE12") + "' WHERE [text]='计划考核'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_PAGE SET [text]='" + MultiLanguage.GetText("DBPAGE13") + "' WHERE [text]='地图演示'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_PAGE SET [text]='" + MultiLanguage.GetText("DBPAGE14") + "' WHERE [text]='数据统计'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_PAGE SET [text]='" + MultiLanguage.GetText("DBPAGE15") + "' WHERE [text]='系统设置'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_PAGE SET [text]='" + MultiLanguage.GetText("DBPAGE16") + "' WHERE [text]='基础设置(选加功能)'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_PAGE SET [text]='" + MultiLanguage.GetText("DBPAGE17") + "' WHERE [text]='巡检设置'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_PAGE SET [text]='" + MultiLanguage.GetText("DBPAGE18") + "' WHERE [text]='查询统计'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_PAGE SET [text]='" + MultiLanguage.GetText("DBPAGE19") + "' WHERE [text]='职位设置'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_PAGE SET [text]='" + MultiLanguage.GetText("DBPAGE20") + "' WHERE [text]='班组设置'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_PAGE SET [text]='" + MultiLanguage.GetText("DBPAGE21") + "' WHERE [text]='地点分类'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_PAGE SET [text]='" + MultiLanguage.GetText("DBPAGE22") + "' WHERE [text]='地点事件关联'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_PAGE SET [text]='" + MultiLanguage.GetText("DBPAGE23") + "' WHERE [text]='下载中心'";
                helper.ExcuteCommand(sql);
                // Each role update sets both ROLE_PAGE and ROLE_NAME from two resource keys,
                // matched on the default role name; once the name changes, later runs no longer
                // match that row.
                sql = "UPDATE GT_ROLE SET ROLE_PAGE='" + MultiLanguage.GetText("DBROLE5") + "',ROLE_NAME='" + MultiLanguage.GetText("DBROLE1") + "' WHERE ROLE_NAME='超级管理员'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_ROLE SET ROLE_PAGE='" + MultiLanguage.GetText("DBROLE6") + "',ROLE_NAME='" + MultiLanguage.GetText("DBROLE2") + "' WHERE ROLE_NAME='管理员'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_ROLE SET ROLE_PAGE='" + MultiLanguage.GetText("DBROLE7") + "',ROLE_NAME='" + MultiLanguage.GetText("DBROLE3") + "' WHERE ROLE_NAME='操作员'";
                helper.ExcuteCommand(sql);
                sql = "UPDATE GT_ROLE SET ROLE_PAGE='" + MultiLanguage.GetText("DBROLE8") + "',ROLE_NAME='" + MultiLanguage.GetText("DBROLE4") + "' WHERE ROLE_NAME='浏览者'";
                helper.ExcuteCommand(sql);
            }
            catch (Exception ex)
            {
                string errorstr = ex.Message;
                return false;
            }
            return true;
        }
        #endregion

        #region 检查数据库版本
        /// <summary>
        /// Returns true without querying the database.
        /// </summary>
        public bool AlertDB()
        {
            return true;
        }
        #endregion
    }



    #endregion

}
