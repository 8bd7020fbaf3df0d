/*
 * Pages line summaries for a department subtree. GetViewListByDeptAndPage builds a prefix filter,
 * a GROUP BY and an ordering, and SelectViewByPage turns them into one Access query over lines
 * joined to their department and their extension rows. The total for the pager comes from the
 * inherited GetCount before the page is read. Rows are mapped into View_GT_LINE objects by
 * ReaderToObjects. Paging is done with TOP, since Access has no OFFSET.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using IDAL;
using Models;
using DBUtility;

namespace AccessDAL
{
	/// <summary>
	/// 数据访问类:GT_LINE
	/// </summary>
	public class GT_LINEService:CommonService<GT_LINE>,IGT_LINEService
	{
        /// <summary>
        /// whereCondition2 is the same filter without table aliases and is used only for the total
        /// count. groupbyCondition is appended straight after whereCondition, so it needs its own
        /// leading space, and it is only added when a filter is present.
        /// </summary>
        private List<View_GT_LINE> SelectViewByPage(string fields, string whereCondition, string whereCondition2, string orderCondition, int pageIndex, int pageSize, out int recordCount,string groupbyCondition)
        {
            if (fields == "")
            {
                fields = "*";
            }
            recordCount = GetCount(whereCondition2, "");
    
            string sql = "";
            // The first page needs no skipping, so a single TOP query in the requested order is
            // enough.
            if (pageIndex == 1)
            {
                sql = "SELECT TOP " + pageSize + " " + fields + " FROM ([GT_LINE] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER) LEFT JOIN [GT_LINE_EXTD] e on l.id=e.Line_ID ";
                if (whereCondition != null && whereCondition.Length > 0)
                {
                    sql += " WHERE " + whereCondition + groupbyCondition ;
                }
                if (orderCondition != null && orderCondition.Length > 0)
                {
                    sql += " ORDER BY " + orderCondition;
                }
                else
                {
                    sql += " ORDER BY l.ID";
                }
            }
            else
            {
                // Later pages select all matching rows in a derived table aliased l, left join the
                // first (pageIndex-1)*pageSize IDs under the same filter and order, and keep only
                // rows with no match. For pageIndex 3 and pageSize 10, the inner TOP 20 IDs are
                // dropped and TOP 10 of the rest are returned.
                sql = "SELECT TOP " + pageSize + " * FROM (SELECT " + fields + " FROM ([GT_LINE] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER) LEFT JOIN [GT_LINE_EXTD] e on l.id=e.Line_ID WHERE ";
                if (whereCondition != null && whereCondition.Length > 0)
                {
                    sql += whereCondition + groupbyCondition ;
                }
                if (orderCondition != null && orderCondition.Length > 0)
                {
                    sql += " ORDER BY " + orderCondition;
                }
                else
                {
                    sql += " ORDER BY l.ID";
                }
                sql += ") l LEFT JOIN (" ;
                sql += "SELECT TOP " + (pageIndex-1)*pageSize + " l.ID AS IDD FROM ([GT_LINE] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER) LEFT JOIN [GT_LINE_EXTD] e on l.id=e.Line_ID WHERE ";
                if (whereCondition != null && whereCondition.Length > 0)
                {
                    sql += whereCondition + groupbyCondition ;
                }
                if (orderCondition != null && orderCondition.Length > 0)
                {
                    sql += " ORDER BY " + orderCondition;
                }
                else
                {
                    sql += " ORDER BY l.ID";
                }
                // The outer ORDER BY repeats the inner order so that TOP pageSize takes the rows
                // that directly follow the skipped ones.
                sql += ") b ON l.ID=b.IDD WHERE b.IDD is null ";
                if (orderCondition != null && orderCondition.Length > 0)
                {
                    sql += " ORDER BY " + orderCondition;
                }
                else
                {
                    sql += " ORDER BY l.ID";
                }
            }
            
            using (OleDbDataReader sdr = helper.GetDataReader(sql))
            {
                return ReaderToObjects<View_GT_LINE> (sdr);
            }
        }

        public List<View_GT_LINE> GetViewListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount)
        {
            // With the LEFT JOIN, COUNT(e.Place_ID) gives 0 for a line with no extension rows,
            // because COUNT skips nulls.
            string fields = "l.id,l.Line_Name,COUNT(e.Place_ID) as Place_Count,d.DepartMent_Name,l.DepartMent_Number";
            // MID from position 1 over the input's length is a prefix match: "01" matches
            // department numbers "01" and "0105". Single quotes are doubled so the value stays
            // inside the literal. departMent_Number must not be null, because its Length is read.
            string whereCondition = string.Format("MID(l.DepartMent_Number,1,{0})='{1}'", departMent_Number.Length,departMent_Number.Replace("'", "''"));
            // Every non-aggregate field in the select list is grouped so that COUNT is allowed.
            string groupbyCondition = " GROUP BY l.id,l.Line_Name,l.DepartMent_Number,d.DepartMent_Name";
            string whereCondition2 = string.Format("MID(DepartMent_Number,1,{0})='{1}'", departMent_Number.Length, departMent_Number.Replace("'", "''"));
            string orderCondition = "l.DepartMent_Number,l.id";

            return SelectViewByPage(fields, whereCondition, whereCondition2, orderCondition, pageIndex, pageSize, out recordCount,groupbyCondition);
        }
	}
}
