/*
 * Reads device rows, either bare through the inherited Select or left-joined with GT_DEPARTMENT so
 * each View_GT_DEVICE carries its department name. SelectView runs one query. SelectViewByPage
 * takes a total from GetCount and then fetches one page: TOP for page 1, and beyond that an
 * anti-join against the earlier pages' IDs. GetViewListByDeptAndPage feeds the paged path with a
 * prefix filter on the department code, and the two GetOneByNumber overloads look up a device by
 * its number.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using DBUtility;
using IDAL;
using Models;
using System.Linq;

namespace AccessDAL
{
    /// <summary>
    ///电子考勤_设备 服务类。
    /// </summary>
    public class GT_DEVICEService : CommonService<GT_DEVICE>, IGT_DEVICEService
    {
        #region 扩展

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlText(string value)
        {
            // Each single quote is doubled so the value fits in a '...' literal: a'b becomes a''b.
            // Null stays null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 执行SQL查询指定的表对应的view
        /// </summary>
        /// <param name="fields">要查询的字段列表(为空时，查询所有字段)</param>
        /// <param name="whereCondition">“WHERE”子句的搜索条件(为空时，不应用条件)</param>
        /// <param name="orderCondition">“ORDER BY”子句的条件(为空时，不应用排序方式)</param>
        /// <returns>list</returns>
        private List<View_GT_DEVICE> SelectView(string fields, string whereCondition, string orderCondition)
        {
            // An empty field list becomes *. Callers may start fields with TOP 1, which then lands
            // right after SELECT.
            if (fields == "") { fields = "*"; }
            List<View_GT_DEVICE> list;
            // Alias l is the device table and d the department. Devices without a department still
            // appear, with a null department name.
            String strSQL = "SELECT " + fields + " FROM [GT_DEVICE] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER";
            if (whereCondition != null && whereCondition.Length > 0) { strSQL += " WHERE " + whereCondition; }
            if (orderCondition != null && orderCondition.Length > 0) { strSQL += " ORDER BY " + orderCondition; }
            using (OleDbDataReader reader = helper.GetDataReader(strSQL))
            {
                list = ReaderToObjects<View_GT_DEVICE>(reader);
            }
            return list;
        }

        /// <summary>
        /// 执行SQL分页查询指定的表对应的View
        /// </summary>
        /// <param name="fields">要查询的字段列表(为空时，查询所有字段)</param>
        /// <param name="whereCondition">“WHERE”子句的搜索条件(为空时，不应用条件)</param>
        /// <param name="whereCondition2">当总数不是在当前表格中查询时，要指定的SELECT FROM</param>
        /// <param name="orderCondition">“ORDER BY”子句的条件(为空时，不应用排序方式)，必须指定排序字段</param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// /// <param name="recordCount"></param>
        private List<View_GT_DEVICE> SelectViewByPage(string fields, string whereCondition, string whereCondition2, string orderCondition, int pageIndex, int pageSize, out int recordCount)
        {
            if (fields == "") { fields = "*"; }
            // The total comes from GetCount with the alias-free whereCondition2. It is counted
            // before the page query and does not depend on pageIndex.
            recordCount = GetCount(whereCondition2, "");
            List<View_GT_DEVICE> list;
            string strSQL = "";

            // Page 1 is a plain TOP pageSize query. Later pages exclude earlier rows through the
            // anti-join below, since Access SQL has no OFFSET.
            if (pageIndex == 1)
            {
                strSQL = "SELECT TOP " + pageSize + " " + fields + " FROM [GT_DEVICE] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER ";
                if (whereCondition != null && whereCondition.Length > 0) { strSQL += " WHERE " + whereCondition; }
                // With no order given the rows are sorted by l.ID, so TOP picks a defined set.
                if (orderCondition != null && orderCondition.Length > 0) { strSQL += " ORDER BY " + orderCondition; } else { strSQL += " ORDER BY l.ID"; }
            }
            else
            {
                // The outer query keeps TOP pageSize of the filtered, ordered rows not among
                // earlier pages. Example: pageIndex 2 and pageSize 15 skip the first 15 IDs and
                // return rows 16 to 30.
                strSQL = "SELECT TOP " + pageSize + " * FROM (SELECT " + fields + " FROM [GT_DEVICE] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER WHERE ";
                if (whereCondition != null && whereCondition.Length > 0) { strSQL += whereCondition; }
                if (orderCondition != null && orderCondition.Length > 0) { strSQL += " ORDER BY " + orderCondition; } else { strSQL += " ORDER BY l.ID"; }
                // This inner query lists the IDs of the first (pageIndex - 1) * pageSize rows
                // under the same filter and order. Its order must match the outer one for the
                // skipped rows to be the earlier pages.
                strSQL += ") l LEFT JOIN (" + "SELECT TOP " + (pageIndex - 1) * pageSize + " l.ID AS IDD FROM [GT_DEVICE] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER WHERE ";
                if (whereCondition != null && whereCondition.Length > 0) { strSQL += whereCondition; }
                if (orderCondition != null && orderCondition.Length > 0) { strSQL += " ORDER BY " + orderCondition; } else { strSQL += " ORDER BY l.ID"; }
                // Rows with no match in b (b.IDD is null) are exactly the rows that are not on
                // earlier pages.
                strSQL += ") b ON l.ID=b.IDD WHERE b.IDD is null ";
                // The surviving rows are sorted again so TOP takes the next ones in order.
                if (orderCondition != null && orderCondition.Length > 0) { strSQL += " ORDER BY " + orderCondition; } else { strSQL += " ORDER BY l.ID"; }
            }
            using (OleDbDataReader reader = helper.GetDataReader(strSQL))
            {
                list = ReaderToObjects<View_GT_DEVICE>(reader);
            }
            return list;
        }

        /// <summary>
        /// 根据部门id分页获取列表
        /// </summary>
        /// <param name="departMent_Number"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// /// <param name="recordCount"></param>
        /// <returns></returns>
        public List<View_GT_DEVICE> GetViewListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount)
        {
            string fields = "l.id,l.Device_Name,l.Device_Number,d.DepartMent_Name,l.DepartMent_Number";
            // The department code is matched by prefix, so sub-departments are included. For 01,
            // the codes 01 and 0102 match. Devices with a null or empty department are also
            // listed.
            string whereCondition = string.Format("(MID(l.DepartMent_Number,1,{0})='{1}' OR l.DepartMent_Number is null OR l.DepartMent_Number='')", departMent_Number.Length, SqlText(departMent_Number));
            // This is the same filter without the l. alias, used for the count on the bare table.
            string whereCondition2 = string.Format("(MID(DepartMent_Number,1,{0})='{1}' OR DepartMent_Number is null OR DepartMent_Number='')", departMent_Number.Length, SqlText(departMent_Number));
            // Rows are sorted by department and then id. SelectViewByPage repeats this order in
            // all three parts of the later-page query.
            string orderCondition = "l.DepartMent_Number,l.id";
            return SelectViewByPage(fields, whereCondition, whereCondition2, orderCondition, pageIndex, pageSize, out recordCount);
        }

        /// <summary>
        /// 根据编号查询某条记录
        /// </summary>
        /// <param name="number">编号</param>
        /// <param name="id"></param>
        /// <returns></returns>
        public View_GT_DEVICE GetOneByNumber(string number, object id)
        {
            // A missing id becomes -1 so the l.id<> clause still gets a number. A non-numeric id
            // makes Convert.ToInt64 throw.
            if (id == null || Convert.ToString(id) == "")
            {
                id = -1;
            }
            string fields = "TOP 1 l.id,l.Device_Name,l.Device_Number,d.DepartMent_Name";
            // A non-null result is a device, other than the given id, that uses this number.
            string whereCondition = string.Format("l.Device_Number='{0}' AND l.id<>{1}", SqlText(number), Convert.ToInt64(id));
            string orderCondition = "l.id";
            // TOP 1 in fields limits the query to one row, and FirstOrDefault returns null when
            // none match.
            return SelectView(fields, whereCondition, orderCondition).FirstOrDefault();
        }

        /// <summary>
        /// 根据编号查询某条记录
        /// </summary>
        /// <param name="number">编号</param>
        /// <returns></returns>
        public GT_DEVICE GetOneByNumber(string number)
        {
            string fields = "TOP 1 *";
            // This reads the bare table and returns the lowest-id device with this number, or
            // null.
            string whereCondition = string.Format("Device_Number='{0}'", SqlText(number));
            string orderCondition = "id";
            return Select(fields, whereCondition, orderCondition).FirstOrDefault();
        }

        #endregion
    }
}
