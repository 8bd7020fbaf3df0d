/*
 * Pages teams under a department code prefix, with each team's department name joined in. The
 * public method builds the filter in aliased and unaliased forms. The private pager counts with
 * the unaliased form and selects the page from the team and department join.
 */
using System;
using System.Collections.Generic;
using Models;
using IDAL;
using DBUtility;//Please add references
namespace AccessDAL
{
	/// <summary>
	/// 数据访问类:GT_TEAMService
	/// </summary>
	public class GT_TEAMService:CommonService<GT_TEAM>,IGT_TEAMService
	{
        #region 数据查询(页面，视图对象)
        /// <summary>
        /// 获得查询分页视图对象列表
        /// </summary>
        private List<View_GT_TEAM> SelectViewByPage(string fields, string whereCondition, string whereCondition2, string orderCondition, int pageIndex, int pageSize, out int recordCount)
        {
            if (fields == "")
            {
                fields = "*";
            }
            //取记录总数
            recordCount = GetCount(whereCondition2, "");

            string from = " FROM [GT_TEAM] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER";
            string where = (whereCondition != null && whereCondition.Length != 0) ? whereCondition : "";
            string order = (orderCondition != null && orderCondition.Length != 0) ? " ORDER BY " + orderCondition : " ORDER BY l.ID";
            string sql;
            // The first page is a plain TOP query. Other pages exclude the IDs of the first
            // (pageIndex-1)*pageSize rows. For example, page 2 of size 10 drops the first 10 rows
            // and keeps the next 10.
            if (pageIndex == 1)
            {
                sql = "SELECT TOP " + pageSize + " " + fields + from + " ";
                if (where.Length != 0)
                {
                    sql += " WHERE " + where;
                }
                sql += order;
            }
            else
            {
                sql = "SELECT TOP " + pageSize + " * FROM (SELECT " + fields + from + " WHERE " + where + order
                    + ") l LEFT JOIN (SELECT TOP " + ((pageIndex - 1) * pageSize) + " l.ID AS IDD" + from + " WHERE " + where + order
                    + ") b ON l.ID=b.IDD WHERE b.IDD is null " + order;
            }
            using (System.Data.OleDb.OleDbDataReader reader = helper.GetDataReader(sql))
            {
                return ReaderToObjects<View_GT_TEAM>(reader);
            }
        }

        /// <summary>
        /// 获得列表(根据部门编号，关键字和分页信息
        /// </summary>        
        public List<View_GT_TEAM> GetViewListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount)
        {
            string fields = "l.id,l.Team_Name,d.DepartMent_Name,l.DepartMent_Number";
            // This is a prefix test: code '03' has length 2, so rows whose DepartMent_Number
            // starts with '03' match. Single quotes are doubled.
            string whereCondition = string.Format("MID(l.DepartMent_Number,1,{0})='{1}'", departMent_Number.Length, departMent_Number.Replace("'", "''"));
            string whereCondition2 = string.Format("MID(DepartMent_Number,1,{0})='{1}'", departMent_Number.Length, departMent_Number.Replace("'", "''"));
            // Ordering by department and then id lets the skip subquery see rows in the same order
            // as the outer query.
            string orderCondition = "l.DepartMent_Number,l.id";
            return SelectViewByPage(fields, whereCondition, whereCondition2, orderCondition, pageIndex, pageSize, out recordCount);
        }
        #endregion
    }
}
