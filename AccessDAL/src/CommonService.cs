/*
 * Reads and writes rows of an OLE DB database file, where each entity type T maps to a table named
 * exactly after the type. SQL text is built by string concatenation and run through one
 * AccessHelper per instance. Public members such as GetAll, GetByID, Insert, Update and Delete
 * build WHERE, SET or VALUES fragments and pass them to protected builders that add the table name
 * and run the statement. Read results go through ReaderToObjects, which fills objects by matching
 * column names to property names with reflection. Writes take their columns from T's public
 * properties and treat the first returned property as the key; other members copy the database
 * file, rewrite stored display texts for the current language, and upgrade the schema by stored
 * version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Reflection;
using System.Data.OleDb;
using Models;
using DBUtility;
using System.IO;
using System.Globalization;


namespace AccessDAL
{
    /// <summary>
    /// Every statement targets the table [typeof(T).Name], so T's class name must equal the table
    /// name and its property names must equal the column names.
    /// </summary>
    public class CommonService<T> : IDAL.ICommonService<T>
    {
        /// <summary>
        /// Covers both ways a missing value can arrive from a data reader: a null reference and
        /// DBNull.Value.
        /// </summary>
        protected static bool IsNullOrDBNull(object obj)
        {
            if ((obj == null) || (obj is DBNull))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Converts a reader value to a property's type. For Nullable&lt;X&gt;, a null value
        /// returns null at once; otherwise the conversion targets X, because Convert.ChangeType
        /// cannot convert to Nullable&lt;X&gt; itself. Example: a short 5 read for an int? property
        /// is converted with conversionType Int32 and comes back as a boxed 5 that SetValue
        /// accepts.
        /// </summary>
        protected static object CheckType(object value, Type conversionType)
        {
            if (conversionType.IsGenericType && conversionType.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
            {
                if (value == null)
                {
                    return null;
                }

                // NullableConverter.UnderlyingType gives X for Nullable<X>, for example Int32 for
                // int?.
                NullableConverter nullableConverter = new NullableConverter(conversionType);
                conversionType = nullableConverter.UnderlyingType;
            }

            return Convert.ChangeType(value, conversionType);
        }

        /// <summary>
        /// Reads every remaining row and creates one U per row with U's parameterless constructor;
        /// Activator.CreateInstance&lt;U&gt; throws at run time if U has none. Each non-null column
        /// is copied into the public instance property with the same name, ignoring case. Columns
        /// with no matching property are skipped, and so are null columns, so those properties keep
        /// their default values. No rows gives an empty list, not null.
        /// </summary>
        protected List<U> ReaderToObjects<U>(OleDbDataReader reader)
        {
            List<U> ret = new List<U>();

            while (reader.Read())
            {
                U t = Activator.CreateInstance<U>();

                for (int i = 0; i < reader.FieldCount; i++)
                {
                    if (!IsNullOrDBNull(reader[i]))
                    {
                        // Because the lookup ignores case, a column "ID" fills a property named
                        // "Id" or "id". If U has two properties whose names differ only in case,
                        // GetProperty throws an AmbiguousMatchException.
                        PropertyInfo propertyInfo = typeof(U).GetProperty(reader.GetName(i), BindingFlags.Instance | BindingFlags.GetProperty | BindingFlags.Public | BindingFlags.IgnoreCase);

                        if (propertyInfo != null)
                        {
                            // CheckType bridges a column type that differs from the property type,
                            // for example an Int32 column into an Int64 property. A value that
                            // cannot be converted throws here and ends the whole read.
                            propertyInfo.SetValue(t, CheckType(reader[i], propertyInfo.PropertyType), null);
                        }
                    }
                }

                ret.Add(t);
            }

            return ret;
        }

        /// <summary>
        /// Builds SELECT fields FROM [T] and adds WHERE and ORDER BY only when those arguments are
        /// non-null and non-empty. Example: fields "*", where "[id]=5" and order "id" give SELECT *
        /// FROM [T] WHERE [id]=5 ORDER BY id.
        /// </summary>
        protected virtual List<T> Select(string fields, string whereCondition, string orderCondition)
        {

            // An empty field list means all columns. The field list can also carry a TOP clause,
            // as GetByID does with " TOP 1 * ".
            if (fields == "")
            {
                fields = "*";
            }

            string sqlStr = "SELECT " + fields + " FROM [" + typeof(T).Name + "]";

            if ((whereCondition != null) && (whereCondition.Length != 0))
            {
                sqlStr = sqlStr + " WHERE " + whereCondition;

            }

            if ((orderCondition != null) && (orderCondition.Length != 0))
            {
                sqlStr = sqlStr + " ORDER BY " + orderCondition;
            }
            // The list is fully built inside the using block, so disposing the reader afterwards
            // has no effect on the returned objects.
            using (OleDbDataReader sqlReader = helper.GetDataReader(sqlStr))
            {
                return ReaderToObjects<T>(sqlReader);
            }
        }

        /// <summary>
        /// Returns one page of rows, with pageIndex counted from 1, and reports through recordCount
        /// how many rows match whereCondition in total. Page 1 is a plain TOP query. Later pages
        /// skip the earlier rows by excluding their IDs, so the table needs an ID column, and all
        /// three sub-queries use the same ordering so that the rows excluded are exactly the
        /// earlier pages.
        /// </summary>
        protected virtual List<T> SelectByPage(string fields, string whereCondition, string orderCondition, int pageIndex, int pageSize, out int recordCount)
        {
            if (fields == "")
            {
                fields = "*";
            }

            // The count uses the same WHERE but no ORDER BY, so recordCount covers every matching
            // row, not just this page.
            recordCount = GetCount(whereCondition, "");
            string sqlStr = "";
            // Page 1 needs no skipping. Example: pageSize 20 gives SELECT TOP 20 fields FROM [T]
            // followed by the WHERE and then ORDER BY with the given order, or ID.
            if (pageIndex == 1)
            {
                sqlStr = "SELECT TOP " + pageSize.ToString() + " " + fields + " FROM [" + typeof(T).Name + "] ";

                if ((whereCondition != null) && (whereCondition.Length != 0))
                {
                    sqlStr = sqlStr + " WHERE " + whereCondition;
                }
                if ((orderCondition != null) && (orderCondition.Length != 0))
                {
                    sqlStr = sqlStr + " ORDER BY " + orderCondition;
                }
                else
                {
                    // With no explicit order, ID is used, so page 1 and the skip list of later
                    // pages follow the same sequence.
                    sqlStr = sqlStr + " ORDER BY ID";
                }
            }
            else
            {
                // A later page is built from three parts. Derived table l holds all matching rows
                // in page order. Derived table b holds the IDs of the first (pageIndex-1)*pageSize
                // rows in that same order. A LEFT JOIN on l.ID=b.IDD that keeps only rows where
                // b.IDD is null leaves the rows after the skipped ones, and TOP pageSize of those
                // is the page.
                sqlStr = "SELECT TOP " + pageSize.ToString() + " * FROM (SELECT " + fields + " FROM [" + typeof(T).Name + "] ";
                if ((whereCondition != null) && (whereCondition.Length != 0))
                {
                    sqlStr = sqlStr + " WHERE " + whereCondition;
                }
                if ((orderCondition != null) && (orderCondition.Length != 0))
                {
                    sqlStr = sqlStr + " ORDER BY " + orderCondition;
                }
                else
                {
                    // This has to be the same ordering as the skip list below; otherwise the
                    // skipped IDs would not be the rows that come before this page.
                    sqlStr = sqlStr + " ORDER BY ID";
                }
                sqlStr = sqlStr + ") l LEFT JOIN (";
                // Example: pageIndex 3 with pageSize 20 selects the TOP 40 IDs, which are the rows
                // of pages 1 and 2, to be excluded. The ID is renamed IDD so the join and the null
                // test can tell it apart from l.ID.
                sqlStr = sqlStr + "SELECT TOP " + ((pageIndex - 1) * pageSize).ToString() + " ID AS IDD FROM [" + typeof(T).Name + "] ";
                if ((whereCondition != null) && (whereCondition.Length != 0))
                {
                    sqlStr = sqlStr + " WHERE " + whereCondition;
                }
                if ((orderCondition != null) && (orderCondition.Length != 0))
                {
                    sqlStr = sqlStr + " ORDER BY " + orderCondition;
                }
                else
                {
                    sqlStr = sqlStr + " ORDER BY ID";
                }
                // A row whose ID appears in b finds a match and is dropped by b.IDD is null; only
                // rows that are not among the skipped IDs remain.
                sqlStr = sqlStr + ") b ON l.ID=b.IDD WHERE b.IDD is null ";
                if ((orderCondition != null) && (orderCondition.Length != 0))
                {
                    // The outer ORDER BY must refer to the derived table, so every comma is
                    // followed by an l. prefix and the first column gets one too. Example: "Name
                    // DESC,id" becomes ORDER BY l.Name DESC,l.id.
                    sqlStr = sqlStr + " ORDER BY l." + orderCondition.Replace(",", ",l.");
                }
                else
                {
                    sqlStr = sqlStr + " ORDER BY l.ID";
                }
            }

            using (OleDbDataReader sqlReader = helper.GetDataReader(sqlStr))
            {
                return ReaderToObjects<T>(sqlReader);
            }
        }

        protected virtual object Insert(string columnCondition, string valueCondition)
        {

            string sqlStr = @"INSERT INTO [" + typeof(T).Name + "] (" + columnCondition + ")";
            if ((valueCondition != null) && (valueCondition.Length != 0))
            {
                sqlStr = sqlStr + " VALUES (" + valueCondition + ")";
            }
            helper.ExcuteScalar(sqlStr);
            // The insert runs first and its scalar result is discarded. @@IDENTITY then reports
            // the last autonumber value generated on the connection it runs on.
            sqlStr = " SELECT @@IDENTITY AS id";
            return helper.ExcuteScalar(sqlStr);
        }

        /// <summary>
        /// Builds UPDATE [T] with optional SET and WHERE clauses and returns what ExcuteCommand
        /// returns. If whereCondition is empty, no WHERE is added, so the SET applies to every row
        /// of the table.
        /// </summary>
        protected virtual int Update(string setCondition, string whereCondition)
        {
            string sqlStr = @"UPDATE [" + typeof(T).Name + "]";
            if ((setCondition != null) && (setCondition.Length != 0))
            {
                sqlStr = sqlStr + " SET " + setCondition;
            }
            if ((whereCondition != null) && (whereCondition.Length != 0))
            {
                sqlStr = sqlStr + " WHERE " + whereCondition;
            }
            return helper.ExcuteCommand(sqlStr);
        }

        /// <summary>
        /// If whereCondition is empty, no WHERE is added and every row of the table is deleted.
        /// </summary>
        protected virtual int Delete(string whereCondition)
        {
            string sqlStr = @"DELETE FROM [" + typeof(T).Name + "]";
            if ((whereCondition != null) && (whereCondition.Length != 0))
            {
                sqlStr = sqlStr + " WHERE " + whereCondition;
            }
            return helper.ExcuteCommand(sqlStr);
        }

        /// <summary>
        /// Every query of this instance goes through this helper, and each service instance creates
        /// its own.
        /// </summary>
        protected AccessHelper helper = new AccessHelper();

        /// <summary>
        /// Captured once per instance. Insert, Update and Delete treat index 0 as the key column:
        /// Insert leaves it out so the database assigns it, and Update and Delete filter on it. T's
        /// first returned property must therefore be its key.
        /// </summary>
        PropertyInfo[] propertyInfos = typeof(T).GetProperties().ToArray();
        #region
        /// <summary>
        /// All rows of T, ordered by id.
        /// </summary>
        public virtual List<T> GetAll()
        {
            string fields = "*";
            string whereCondition = "";
            string orderCondition = "id";
            return Select(fields, whereCondition, orderCondition);
        }
        /// <summary>
        /// Returns rows whose DepartMent_Number starts with the argument: MID(...,1,n) takes the
        /// first n characters, where n is the argument's length. Example: "01" gives
        /// MID(DepartMent_Number,1,2)='01', which matches "01", "0101" and "0102". Single quotes
        /// are doubled so the value stays inside the SQL literal, and a null argument throws on
        /// .Length.
        /// </summary>
        public virtual List<T> GetListByDept(string departMent_Number)
        {
            string fields = "*";
            string whereCondition = string.Format(" MID(DepartMent_Number,1,{0})='{1}'", departMent_Number.Length, departMent_Number.Replace("'", "''"));
            string orderCondition = "id";
            return Select(fields, whereCondition, orderCondition);
        }
        /// <summary>
        /// Uses the same prefix filter as GetListByDept, but paged through SelectByPage and ordered
        /// by id. recordCount receives the number of matching rows across all pages.
        /// </summary>
        public virtual List<T> GetListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount)
        {
            string fields = "*";
            string whereCondition = string.Format(" MID(DepartMent_Number,1,{0})='{1}'", departMent_Number.Length, departMent_Number.Replace("'", "''"));
            string orderCondition = "id";
            return SelectByPage(fields, whereCondition, orderCondition, pageIndex, pageSize, out recordCount);
        }
        /// <summary>
        /// Returns the row whose [id] equals id, or default(T) when there is none. A null or empty
        /// id is replaced by -1, which matches no row unless one has id -1. A non-numeric string
        /// makes Convert.ToInt64 throw. Example: id "7" gives SELECT  TOP 1 *  FROM [T] WHERE
        /// [id]=7 ORDER BY id.
        /// </summary>
        public virtual T GetByID(object id)
        {
            string fields = " TOP 1 * ";
            if (id == null || Convert.ToString(id) == "")
            {
                id = -1;
            }
            string whereCondition = string.Format("[id]={0}", Convert.ToInt64(id));
            string orderCondition = "id";
            return Select(fields, whereCondition, orderCondition).FirstOrDefault();
        }
        /// <summary>
        /// Finds the first row by id whose name column equals name, leaving out the row with the
        /// given id. The column name is the type name without its first three characters plus
        /// "_Name", so type GT_PLAN uses PLAN_Name. A null name is searched as an empty string. A
        /// null or empty id becomes -1, so no real row is left out.
        /// </summary>
        public virtual T GetOneByName(string name, object id)
        {
            if (id == null || Convert.ToString(id) == "")
            {
                id = -1;
            }
            string fields = "TOP 1 *";
            // Substring(3) throws if the type name is shorter than three characters; a name of
            // exactly three characters gives the column "_Name".
            string whereCondition = string.Format(typeof(T).Name.Substring(3) + "_Name='{0}' AND id<>{1}", (name ?? "").Replace("'", "''"), Convert.ToInt64(id));
            string orderCondition = "id";
            return Select(fields, whereCondition, orderCondition).FirstOrDefault();
        }


        /// <summary>
        /// Builds a column list and a matching value list from every property except index 0, cuts
        /// the trailing comma from each, and passes them to the protected Insert. It returns the
        /// identity value that Insert reads back.
        /// </summary>
        public virtual object Insert(T item)
        {
            StringBuilder columnCondition = new StringBuilder();
            StringBuilder valueCondition = new StringBuilder();

            for (int i = 1; i < propertyInfos.Length; i++)
            {
                columnCondition.Append(string.Format("[{0}],", propertyInfos[i].Name));
                // A null property value is written as the SQL NULL literal, whatever its type.
                switch (propertyInfos[i].GetValue(item, null) == null)
                {
                    case true:
                        valueCondition.Append("NULL,");
                        break;
                    case false:
                        // The switch uses the simple type name, so int gives "Int32" while int?
                        // gives "Nullable`1" and falls to the default branch.
                        switch (propertyInfos[i].PropertyType.Name)
                        {
                            case "Int16":
                            case "Int32":
                            case "Int64":
                            case "Single":
                            case "Double":
                            case "Decimal":
                            case "Boolean":
                                // Numbers and booleans are written unquoted in invariant culture,
                                // so 2.5 is always written as 2.5, never 2,5. A Boolean becomes
                                // True or False.
                                valueCondition.Append(string.Format("{0},", Convert.ToString(propertyInfos[i].GetValue(item, null), CultureInfo.InvariantCulture)));
                                break;
                            case "String":
                                // Strings are quoted and any single quote inside is doubled: it's
                                // becomes 'it''s'.
                                valueCondition.Append(string.Format("'{0}',", Convert.ToString(propertyInfos[i].GetValue(item, null)).Replace("'", "''")));
                                break;
                            case "DateTime":
                                // Dates are written as quoted text in a fixed 24-hour pattern that
                                // does not depend on culture; fractional seconds are dropped.
                                valueCondition.Append(string.Format("'{0}',", Convert.ToDateTime(propertyInfos[i].GetValue(item, null)).ToString("yyyy-MM-dd HH:mm:ss")));
                                break;
                            default:
                                // Every other type, nullable numbers included, is quoted using its
                                // default ToString under the current culture.
                                valueCondition.Append(string.Format("'{0}',", propertyInfos[i].GetValue(item, null)));
                                break;
                        }
                        break;
                }
            }
            // ToString(0, Length-1) removes the final comma. If T has no property besides the key,
            // both builders are empty, the length argument is -1, and an
            // ArgumentOutOfRangeException is thrown.
            return Insert(columnCondition.ToString(0, columnCondition.Length - 1), valueCondition.ToString(0, valueCondition.Length - 1));
        }

        /// <summary>
        /// Builds SET [col]=value for every property except index 0 and targets the row whose key
        /// equals property 0's value. Numbers, booleans, strings and dates are formatted as in
        /// Insert. A null value of any type sets the column to NULL. A non-null value of any other
        /// type, nullable numbers included, adds nothing to the SET list, so that column keeps its
        /// stored value.
        /// </summary>
        public virtual int Update(T item)
        {
            StringBuilder setCondition = new StringBuilder();
            for (int i = 1; i < propertyInfos.Length; i++)
            {
                switch (propertyInfos[i].GetValue(item, null) == null)
                {
                    case true:
                        setCondition.Append(string.Format("[{0}]=NULL,", propertyInfos[i].Name));
                        break;
                    case false:
                        switch (propertyInfos[i].PropertyType.Name)
                        {
                            case "Int16":
                            case "Int32":
                            case "Int64":
                            case "Single":
                            case "Double":
                            case "Decimal":
                            case "Boolean":
                                setCondition.Append(string.Format("[{0}]={1},", propertyInfos[i].Name, Convert.ToString(propertyInfos[i].GetValue(item, null), CultureInfo.InvariantCulture)));
                                break;
                            case "String":
                                setCondition.Append(string.Format("[{0}]='{1}',", propertyInfos[i].Name, Convert.ToString(propertyInfos[i].GetValue(item, null)).Replace("'", "''")));
                                break;
                            case "DateTime":
                                setCondition.Append(string.Format("[{0}]='{1}',", propertyInfos[i].Name, Convert.ToDateTime(propertyInfos[i].GetValue(item, null)).ToString("yyyy-MM-dd HH:mm:ss")));
                                break;
                        }
                        break;
                }
            }
            // The key is written with its default ToString and no quotes, so the key must be
            // numeric. Example: an id of 12 gives [id]=12.
            string whereCondition = string.Format("[{0}]={1}", propertyInfos[0].Name, propertyInfos[0].GetValue(item, null));
            return Update(setCondition.ToString(0, setCondition.Length - 1), whereCondition);
        }

        /// <summary>
        /// Reads only item's key property and deletes the row with that key.
        /// </summary>
        public virtual int Delete(T item)
        {
            string whereCondition = string.Format("[{0}]={1}", propertyInfos[0].Name, propertyInfos[0].GetValue(item, null));
            return Delete(whereCondition);
        }
        /// <summary>
        /// Applies the same null-or-empty to -1 rule as GetByID, so a missing id deletes nothing
        /// unless a row has id -1. A non-numeric string throws in Convert.ToInt64.
        /// </summary>
        public int DeleteByID(object id)
        {
            if (id == null || Convert.ToString(id) == "")
            {
                id = -1;
            }
            string whereCondition = string.Format("[id]={0}", Convert.ToInt64(id));
            return Delete(whereCondition);
        }

        /// <summary>
        /// Returns the local clock of the machine running this code; the database is not queried.
        /// </summary>
        public DateTime GetServerTime()
        {
            return DateTime.Now;
        }

        /// <summary>
        /// Passes the given connection string to AccessHelper.TestConn and returns its result.
        /// </summary>
        public bool TestConn(string connString)
        {
            return helper.TestConn(connString);
        }

        /// <summary>
        /// Counts the rows of T that match whereCondition. ORDER BY is added only when
        /// orderCondition is non-empty, and SelectByPage passes "". The scalar is converted with
        /// Convert.ToInt32.
        /// </summary>
        public int GetCount(string whereCondition, string orderCondition)
        {
            string sqlStr = "SELECT COUNT(*) FROM [" + typeof(T).Name + "]";

            if ((whereCondition != null) && (whereCondition.Length != 0))
            {
                sqlStr = sqlStr + " WHERE " + whereCondition;

            }

            if ((orderCondition != null) && (orderCondition.Length != 0))
            {
                sqlStr = sqlStr + " ORDER BY " + orderCondition;
            }

            return Convert.ToInt32(helper.ExcuteScalar(sqlStr));
        }

        /// <summary>
        /// Copies the database file with the fixed name from appPath to filePath, overwriting any
        /// file already there. Any exception makes it return false, without reporting the cause.
        /// </summary>
        public bool BackupDatabase(string appPath, string filePath)
        {
            try
            {
                // appPath is joined to the file name with a literal backslash.
                File.Copy(appPath + @"\GuardTour_DB.mdb", filePath, true);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Copies filePath over the database file with the fixed name in appPath, overwriting it.
        /// Any exception makes it return false.
        /// </summary>
        public bool RestoreDatabase(string appPath, string filePath)
        {
            try
            {
                File.Copy(filePath, appPath + @"\GuardTour_DB.mdb", true);
                return true;
            }
            catch
            {
                return false;
            }
        }

        // -------------------------------数据库语言切换------------------------------------//
        public bool ChangeDatabase()
        {
            // Rewrites stored display texts for the current language in GT_CLASS, GT_DEPARTMENT,
            // GT_EXCELTABLE, GT_PAGE and GT_ROLE. Each UPDATE replaces a fixed stored text with
            // the string that MultiLanguage.GetText returns for a key. Because rows are matched on
            // the fixed text, a row already rewritten no longer matches and a second call leaves
            // it alone, unless the localized text equals the fixed text.
            string sqlStr = "";
            bool flag;
            // The statements run one at a time, with no transaction in this method. If one throws,
            // the earlier ones stay applied, the later ones never run, and the method returns
            // false.
            try
            {
                sqlStr = "UPDATE GT_CLASS SET CLASS_NAME='" + Languages.MultiLanguage.GetText("DBCLASS1") + "' WHERE CLASS_NAME='早班'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_CLASS SET CLASS_NAME='" + Languages.MultiLanguage.GetText("DBCLASS2") + "' WHERE CLASS_NAME='中班'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_CLASS SET CLASS_NAME='" + Languages.MultiLanguage.GetText("DBCLASS3") + "' WHERE CLASS_NAME='晚班'";
                helper.ExcuteCommand(sqlStr);

                // The department row is matched by DEPARTMENT_NUMBER '01', not by its name, so it
                // is overwritten on every call.
                sqlStr = "UPDATE GT_DEPARTMENT SET DEPARTMENT_NAME='" + Languages.MultiLanguage.GetText("DBDEPARTMENT1") + "' WHERE DEPARTMENT_NUMBER='01'";
                helper.ExcuteCommand(sqlStr);

                // Each GT_EXCELTABLE statement matches ColumnName exactly, so a header stored with
                // any other text is left unchanged.
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL1") + "' WHERE ColumnName='设备名称'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL2") + "' WHERE ColumnName='设备号码'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL3") + "' WHERE ColumnName='工作状态'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL4") + "' WHERE ColumnName='绑定人员'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL5") + "' WHERE ColumnName='部门'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL6") + "' WHERE ColumnName='编号'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL7") + "' WHERE ColumnName='地点名称'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL8") + "' WHERE ColumnName='地点卡号'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL11") + "' WHERE ColumnName='人员名称'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL12") + "' WHERE ColumnName='人员卡号'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL14") + "' WHERE ColumnName='职位'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL15") + "' WHERE ColumnName='班组'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL16") + "' WHERE ColumnName='指纹数量'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL17") + "' WHERE ColumnName='静脉数量'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL19") + "' WHERE ColumnName='事件名称'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL20") + "' WHERE ColumnName='事件卡号'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL22") + "' WHERE ColumnName='状态1'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL23") + "' WHERE ColumnName='状态2'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL24") + "' WHERE ColumnName='状态3'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL25") + "' WHERE ColumnName='状态4'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL26") + "' WHERE ColumnName='状态5'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL27") + "' WHERE ColumnName='线路名称'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL29") + "' WHERE ColumnName='包含地点数'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL31") + "' WHERE ColumnName='顺序'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL32") + "' WHERE ColumnName='时间间隔'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL34") + "' WHERE ColumnName='开始时间'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL35") + "' WHERE ColumnName='结束时间'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL36") + "' WHERE ColumnName='计划类别'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL37") + "' WHERE ColumnName='误差时间'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL40") + "' WHERE ColumnName='绑定设备'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL47") + "' WHERE ColumnName='班次'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL56") + "' WHERE ColumnName='执行星期'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL65") + "' WHERE ColumnName='开始日期'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL66") + "' WHERE ColumnName='执行天数'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL67") + "' WHERE ColumnName='休息天数'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL70") + "' WHERE ColumnName='职位名称'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL72") + "' WHERE ColumnName='班组名称'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL74") + "' WHERE ColumnName='排班表名'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL75") + "' WHERE ColumnName='排班日期'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL79") + "' WHERE ColumnName='巡检时间'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL80") + "' WHERE ColumnName='人员'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL81") + "' WHERE ColumnName='地点'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL84") + "' WHERE ColumnName='事件个数'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL87") + "' WHERE ColumnName='线路'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL93") + "' WHERE ColumnName='考核状态'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL96") + "' WHERE ColumnName='计划模式'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL97") + "' WHERE ColumnName='统计内容'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL98") + "' WHERE ColumnName='准时数'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL99") + "' WHERE ColumnName='错序数'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL100") + "' WHERE ColumnName='未到数'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL101") + "' WHERE ColumnName='合格率'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL102") + "' WHERE ColumnName='所属部门'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL104") + "' WHERE ColumnName='巡检次数'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL105") + "' WHERE ColumnName='最后一次巡检时间'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL109") + "' WHERE ColumnName='卡号'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL115") + "' WHERE ColumnName='上传时间'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL123") + "' WHERE ColumnName='绑定班组'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL129") + "' WHERE ColumnName='停留时间'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL133") + "' WHERE ColumnName='执行日期'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL134") + "' WHERE ColumnName='巡检地点'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL135") + "' WHERE ColumnName='事件列表'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL151") + "' WHERE ColumnName='剩余电量'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL163") + "' WHERE ColumnName='报警类型'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL164") + "' WHERE ColumnName='报警地点'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL165") + "' WHERE ColumnName='报警内容'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL166") + "' WHERE ColumnName='报警时间'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_EXCELTABLE SET ColumnName='" + Languages.MultiLanguage.GetText("DBEXCEL172") + "' WHERE ColumnName='模式'";
                helper.ExcuteCommand(sqlStr);
                
                // [text] is bracketed so the column name is not read as a keyword.
                sqlStr = "UPDATE GT_PAGE SET [text]='" + Languages.MultiLanguage.GetText("DBPAGE1") + "' WHERE [text]='导航设置'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_PAGE SET [text]='" + Languages.MultiLanguage.GetText("DBPAGE2") + "' WHERE [text]='部门设置'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_PAGE SET [text]='" + Languages.MultiLanguage.GetText("DBPAGE3") + "' WHERE [text]='权限设置'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_PAGE SET [text]='" + Languages.MultiLanguage.GetText("DBPAGE4") + "' WHERE [text]='登录设置'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_PAGE SET [text]='" + Languages.MultiLanguage.GetText("DBPAGE5") + "' WHERE [text]='巡检器设置'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_PAGE SET [text]='" + Languages.MultiLanguage.GetText("DBPAGE6") + "' WHERE [text]='巡检钮设置'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_PAGE SET [text]='" + Languages.MultiLanguage.GetText("DBPAGE7") + "' WHERE [text]='线路设置'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_PAGE SET [text]='" + Languages.MultiLanguage.GetText("DBPAGE8") + "' WHERE [text]='排班设置'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_PAGE SET [text]='" + Languages.MultiLanguage.GetText("DBPAGE9") + "' WHERE [text]='计划设置'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_PAGE SET [text]='" + Languages.MultiLanguage.GetText("DBPAGE10") + "' WHERE [text]='地图设置'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_PAGE SET [text]='" + Languages.MultiLanguage.GetText("DBPAGE11") + "' WHERE [text]='巡检记录'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_PAGE SET [text]='" + Languages.MultiLanguage.GetText("DBPAGE12") + "' WHERE [text]='计划考核'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_PAGE SET [text]='" + Languages.MultiLanguage.GetText("DBPAGE13") + "' WHERE [text]='地图演示'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_PAGE SET [text]='" + Languages.MultiLanguage.GetText("DBPAGE14") + "' WHERE [text]='数据统计'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_PAGE SET [text]='" + Languages.MultiLanguage.GetText("DBPAGE15") + "' WHERE [text]='系统设置'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_PAGE SET [text]='" + Languages.MultiLanguage.GetText("DBPAGE16") + "' WHERE [text]='基础设置(选加功能)'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_PAGE SET [text]='" + Languages.MultiLanguage.GetText("DBPAGE17") + "' WHERE [text]='巡检设置'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_PAGE SET [text]='" + Languages.MultiLanguage.GetText("DBPAGE18") + "' WHERE [text]='查询统计'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_PAGE SET [text]='" + Languages.MultiLanguage.GetText("DBPAGE19") + "' WHERE [text]='职位设置'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_PAGE SET [text]='" + Languages.MultiLanguage.GetText("DBPAGE20") + "' WHERE [text]='班组设置'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_PAGE SET [text]='" + Languages.MultiLanguage.GetText("DBPAGE21") + "' WHERE [text]='地点分类'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_PAGE SET [text]='" + Languages.MultiLanguage.GetText("DBPAGE22") + "' WHERE [text]='地点事件关联'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_PAGE SET [text]='" + Languages.MultiLanguage.GetText("DBPAGE23") + "' WHERE [text]='下载中心'";
                helper.ExcuteCommand(sqlStr);

                // Each GT_ROLE statement sets ROLE_PAGE and ROLE_NAME together, both from keys,
                // and matches on the old ROLE_NAME. Once a row is rewritten, it no longer matches.
                sqlStr = "UPDATE GT_ROLE SET ROLE_PAGE='" + Languages.MultiLanguage.GetText("DBROLE5") + "',ROLE_NAME='" + Languages.MultiLanguage.GetText("DBROLE1") + "' WHERE ROLE_NAME='超级管理员'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_ROLE SET ROLE_PAGE='" + Languages.MultiLanguage.GetText("DBROLE6") + "',ROLE_NAME='" + Languages.MultiLanguage.GetText("DBROLE2") + "' WHERE ROLE_NAME='管理员'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_ROLE SET ROLE_PAGE='" + Languages.MultiLanguage.GetText("DBROLE7") + "',ROLE_NAME='" + Languages.MultiLanguage.GetText("DBROLE3") + "' WHERE ROLE_NAME='操作员'";
                helper.ExcuteCommand(sqlStr);
                sqlStr = "UPDATE GT_ROLE SET ROLE_PAGE='" + Languages.MultiLanguage.GetText("DBROLE8") + "',ROLE_NAME='" + Languages.MultiLanguage.GetText("DBROLE4") + "' WHERE ROLE_NAME='浏览者'";
                helper.ExcuteCommand(sqlStr);

                flag = true;
            }
            catch
            {
                flag = false;
            }
            return flag;
        }

        // -------------------------------数据库语言切换------------------------------------//

        public bool AlertDB()
        {
            // Reads the version from the first GT_SYSTEM row and applies the upgrade steps in
            // order. Each step ends by storing the new version and updating the local variable, so
            // a database at 1.0 goes through both steps in a single call. Any other version,
            // including 1.0.20, runs nothing and returns true.
            try
            {
                string sqlStr = "select top 1 System_Version from GT_SYSTEM";
                // Convert.ToString turns a null or DBNull scalar into an empty string, and an
                // empty string matches no step.
                string version = Convert.ToString(helper.ExcuteScalar(sqlStr));

                //--升级1.0到1.0.19
                if (version == "1.0")
                {
                    // Adds Map_ID to GT_CHECKPOINT and Map_Name to GT_MAP, then fills Map_Name
                    // from each map's id so that existing maps get a non-null name.
                    sqlStr = "ALTER TABLE GT_CHECKPOINT ADD Map_ID long";
                    helper.ExcuteCommand(sqlStr);
                    sqlStr = "ALTER TABLE GT_MAP ADD Map_Name varchar";
                    helper.ExcuteCommand(sqlStr);
                    sqlStr = "UPDATE GT_MAP SET Map_Name=id";
                    helper.ExcuteCommand(sqlStr);
                    // The new K_CONSOLE table has an AUTOINCREMENT id as its primary key.
                    sqlStr = "CREATE TABLE K_CONSOLE([id] AUTOINCREMENT PRIMARY KEY,[Lw_TerminalID] long,[Lw_Seq] long,[Lw_Cmd] varchar,[Lw_Para] varchar,[Lw_ReturnValue] long,[Lw_StatusValue] long,[Lw_Data] varchar,[Lw_FTime] varchar)";
                    helper.ExcuteCommand(sqlStr);
                    // Storing the version is the last statement of the step, so if anything
                    // earlier throws, the old version stays stored and a later call starts this
                    // step again from its first statement.
                    sqlStr = "update GT_SYSTEM set System_Version='1.0.19'"; //升级成新版本
                    helper.ExcuteCommand(sqlStr);
                    // Updating the local variable lets the next version check run in this same
                    // call.
                    version = "1.0.19";
                }

                //--升级1.0.19到1.0.20
                if (version == "1.0.19")
                {
                    sqlStr = "ALTER TABLE GT_PLAN ADD Excute_Times long";
                    helper.ExcuteCommand(sqlStr);
                    sqlStr = "ALTER TABLE GT_PLAN_EVALUATION ADD Plan_Times long";
                    helper.ExcuteCommand(sqlStr);
                    // The new columns are NULL in existing rows; these statements set them to 1.
                    sqlStr = "UPDATE GT_PLAN SET Excute_Times=1 WHERE Excute_Times is NULL";
                    helper.ExcuteCommand(sqlStr);
                    sqlStr = "UPDATE GT_PLAN_EVALUATION SET Plan_Times=1 WHERE Plan_Times is NULL";
                    helper.ExcuteCommand(sqlStr);

                    //新增报警信息到Excel字段
                    sqlStr = "INSERT INTO GT_EXCELTABLE (ColumnCode,ColumnName,TableCode,SquendIndex) VALUES ('Alarm_Type','" + Languages.MultiLanguage.GetText("DBEXCEL163") + "','Alarm',1)";
                    helper.ExcuteCommand(sqlStr);
                    sqlStr = "INSERT INTO GT_EXCELTABLE (ColumnCode,ColumnName,TableCode,SquendIndex) VALUES ('Alarm_Place','" + Languages.MultiLanguage.GetText("DBEXCEL164") + "','Alarm',2)";
                    helper.ExcuteCommand(sqlStr);
                    sqlStr = "INSERT INTO GT_EXCELTABLE (ColumnCode,ColumnName,TableCode,SquendIndex) VALUES ('Alarm_Content','" + Languages.MultiLanguage.GetText("DBEXCEL165") + "','Alarm',3)";
                    helper.ExcuteCommand(sqlStr);
                    sqlStr = "INSERT INTO GT_EXCELTABLE (ColumnCode,ColumnName,TableCode,SquendIndex) VALUES ('Alarm_Time','" + Languages.MultiLanguage.GetText("DBEXCEL166") + "','Alarm',4)";
                    helper.ExcuteCommand(sqlStr);
                    sqlStr = "INSERT INTO GT_EXCELTABLE (ColumnCode,ColumnName,TableCode,SquendIndex) VALUES ('DepartMent_Name','" + Languages.MultiLanguage.GetText("DBEXCEL167") + "','Alarm',5)";
                    helper.ExcuteCommand(sqlStr);


                    //新增月计划信息到Excel字段
                    sqlStr = "INSERT INTO GT_EXCELTABLE (ColumnCode,ColumnName,TableCode,SquendIndex) VALUES ('Line_Name','" + Languages.MultiLanguage.GetText("DBEXCEL168") + "','PlanMonth',1)";
                    helper.ExcuteCommand(sqlStr);
                    sqlStr = "INSERT INTO GT_EXCELTABLE (ColumnCode,ColumnName,TableCode,SquendIndex) VALUES ('Plan_Type','" + Languages.MultiLanguage.GetText("DBEXCEL169") + "','PlanMonth',2)";
                    helper.ExcuteCommand(sqlStr);
                    sqlStr = "INSERT INTO GT_EXCELTABLE (ColumnCode,ColumnName,TableCode,SquendIndex) VALUES ('Error_Time','" + Languages.MultiLanguage.GetText("DBEXCEL170") + "','PlanMonth',3)";
                    helper.ExcuteCommand(sqlStr);
                    sqlStr = "INSERT INTO GT_EXCELTABLE (ColumnCode,ColumnName,TableCode,SquendIndex) VALUES ('DepartMent_Name','" + Languages.MultiLanguage.GetText("DBEXCEL171") + "','PlanMonth',4)";
                    helper.ExcuteCommand(sqlStr);
                    sqlStr = "INSERT INTO GT_EXCELTABLE (ColumnCode,ColumnName,TableCode,SquendIndex) VALUES ('Plan_Mode','" + Languages.MultiLanguage.GetText("DBEXCEL172") + "','PlanMonth',5)";
                    helper.ExcuteCommand(sqlStr);
                    sqlStr = "INSERT INTO GT_EXCELTABLE (ColumnCode,ColumnName,TableCode,SquendIndex) VALUES ('Excute_Times','" + Languages.MultiLanguage.GetText("DBEXCEL173") + "','PlanMonth',6)";
                    helper.ExcuteCommand(sqlStr);
                    sqlStr = "INSERT INTO GT_EXCELTABLE (ColumnCode,ColumnName,TableCode,SquendIndex) VALUES ('User_Name','" + Languages.MultiLanguage.GetText("DBEXCEL174") + "','PlanMonth',7)";
                    helper.ExcuteCommand(sqlStr);
                    sqlStr = "INSERT INTO GT_EXCELTABLE (ColumnCode,ColumnName,TableCode,SquendIndex) VALUES ('Device_Name','" + Languages.MultiLanguage.GetText("DBEXCEL175") + "','PlanMonth',8)";
                    helper.ExcuteCommand(sqlStr);

                    //新增操作日志表
                    sqlStr = "CREATE TABLE GT_LOG([id] AUTOINCREMENT PRIMARY KEY,[Log_Name] varchar,[Log_Type] varchar,[Log_Form] varchar,[Log_Time] varchar,[Log_Content] long)";
                    helper.ExcuteCommand(sqlStr);

                    sqlStr = "update GT_SYSTEM set System_Version='1.0.20'"; //升级成新版本
                    helper.ExcuteCommand(sqlStr);
                    version = "1.0.20";
                }

                // Returns true whenever no statement throws, including when no step was needed.
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The field initializers for helper and propertyInfos run before this empty body, so a new
        /// instance is ready for queries as soon as it is constructed.
        /// </summary>
        public CommonService()
        {

        }
        #endregion
    }
}
