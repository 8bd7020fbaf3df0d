/*
 * Reads job rows for a department, either as plain GT_JOB objects or as View_GT_JOB rows joined to
 * GT_DEPARTMENT for the department name. GetViewListByDeptAndPage builds the filter and hands it
 * to SelectViewByPage. That method counts rows with GetCount and then fetches one page with TOP,
 * using an anti-join against the earlier pages' IDs after page 1. Both list methods include jobs
 * with a null department along with those of the department and its sub-departments.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using DBUtility;
using IDAL;
using Models;
using Languages;

namespace AccessDAL
{
    /// <summary>
    ///电子考勤_岗位表 服务类。
    /// </summary>
    public class GT_JOBService : CommonService<GT_JOB>, IGT_JOBService
    {
        #region 扩展

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlText(string value)
        {
            // Each single quote is doubled so the value fits in a '...' literal. Null stays null.
            return value == null ? null : value.Replace("'", "''");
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
        private List<View_GT_JOB> SelectViewByPage(string fields, string whereCondition, string whereCondition2, string orderCondition, int pageIndex, int pageSize, out int recordCount)
        {
            if (fields == "") { fields = "*"; }
            // The total comes from GetCount with the alias-free whereCondition2, before the page
            // itself is read.
            recordCount = GetCount(whereCondition2, "");
            List<View_GT_JOB> list;
            string strSQL = "";

            // Page 1 is a plain TOP pageSize query. Later pages exclude earlier rows by anti-join,
            // since Access SQL has no OFFSET.
            if (pageIndex == 1)
            {
                strSQL = "SELECT TOP " + pageSize + " " + fields + " FROM [GT_JOB] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER ";
                if (whereCondition != null && whereCondition.Length > 0) { strSQL += " WHERE " + whereCondition; }
                // With no order given the rows are sorted by l.ID, so TOP picks a defined set.
                if (orderCondition != null && orderCondition.Length > 0) { strSQL += " ORDER BY " + orderCondition; } else { strSQL += " ORDER BY l.ID"; }
            }
            else
            {
                // The outer query keeps TOP pageSize of the filtered, ordered rows not among
                // earlier pages. Example: pageIndex 4 and pageSize 5 skip 15 IDs and return rows
                // 16 to 20.
                strSQL = "SELECT TOP " + pageSize + " * FROM (SELECT " + fields + " FROM [GT_JOB] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER WHERE ";
                if (whereCondition != null && whereCondition.Length > 0) { strSQL += whereCondition; }
                if (orderCondition != null && orderCondition.Length > 0) { strSQL += " ORDER BY " + orderCondition; } else { strSQL += " ORDER BY l.ID"; }
                // This inner query lists the IDs of the first (pageIndex - 1) * pageSize rows
                // under the same filter and order, so they match the earlier pages.
                strSQL += ") l LEFT JOIN (" + "SELECT TOP " + (pageIndex - 1) * pageSize + " l.ID AS IDD FROM [GT_JOB] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER WHERE ";
                if (whereCondition != null && whereCondition.Length > 0) { strSQL += whereCondition; }
                if (orderCondition != null && orderCondition.Length > 0) { strSQL += " ORDER BY " + orderCondition; } else { strSQL += " ORDER BY l.ID"; }
                // Rows with no match in b (b.IDD is null) are the rows that are not on earlier
                // pages. They are sorted again before TOP applies.
                strSQL += ") b ON l.ID=b.IDD WHERE b.IDD is null ";
                if (orderCondition != null && orderCondition.Length > 0) { strSQL += " ORDER BY " + orderCondition; } else { strSQL += " ORDER BY l.ID"; }
            }
            using (OleDbDataReader reader = helper.GetDataReader(strSQL))
            {
                list = ReaderToObjects<View_GT_JOB>(reader);
            }
            return list;
        }

        /// <summary>
        /// 根据部门id分页查询列表
        /// </summary>
        /// <param name="departMent_Number"></param>
        /// <returns></returns>
        public List<View_GT_JOB> GetViewListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount)
        {
            // This localized text stands in for a missing department name. It is escaped because
            // it sits inside a quoted literal.
            string NODEPT_ = SqlText(MultiLanguage.GetText("NODEPT_"));
            // iif(ISNULL(...)) shows the placeholder where the LEFT JOIN found no department.
            string fields = "l.id,l.Job_Name,iif(ISNULL(d.DepartMent_Name), '" + NODEPT_ + "', d.DepartMent_Name) as DepartMent_Name,l.DepartMent_Number";
            // The filter keeps jobs whose department code starts with the given one, or whose code
            // is null. Unlike the checkpoint and device lists, it does not add empty-string codes.
            string whereCondition = string.Format("MID(l.DepartMent_Number,1,{0})='{1}' OR l.DepartMent_Number is null", departMent_Number.Length, SqlText(departMent_Number));
            // This is the same filter without the l. alias, used for the count on the bare table.
            string whereCondition2 = string.Format("MID(DepartMent_Number,1,{0})='{1}' OR DepartMent_Number is null", departMent_Number.Length, SqlText(departMent_Number));
            string orderCondition = "l.DepartMent_Number,l.id";
            return SelectViewByPage(fields, whereCondition, whereCondition2, orderCondition, pageIndex, pageSize, out recordCount);
        }

        /// <summary>
        /// 根据部门查询列表
        /// </summary>
        /// <param name="departMent_Number">部门</param>
        /// <returns></returns>
        public override List<GT_JOB> GetListByDept(string departMent_Number)
        {
            string fields = "*";
            // The prefix filter includes sub-departments plus jobs with a null department, and
            // rows are sorted by id.
            string whereCondition = string.Format("MID(DepartMent_Number,1,{0})='{1}' OR DepartMent_Number is null", departMent_Number.Length, SqlText(departMent_Number));
            string orderCondition = "id";
            return Select(fields, whereCondition, orderCondition);
        }
        #endregion

    }
}
