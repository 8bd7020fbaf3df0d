/*
 * Reads scheduling rows for a department and its sub-departments one page at a time, with
 * department, team and class names joined in. The public method builds a prefix filter in two
 * forms and passes both to the private pager. The pager counts matching rows with the unaliased
 * form and fetches the page with the aliased form over the joined tables.
 */
using System;
using System.Collections.Generic;
using Models;
using IDAL;
using DBUtility;//Please add references
namespace AccessDAL
{
	/// <summary>
	/// 数据访问类:GT_SCHEDULINGService
	/// </summary>
	public class GT_SCHEDULINGService:CommonService<GT_SCHEDULING>,IGT_SCHEDULINGService
	{
        #region 数据查询(页面，视图对象)
        /// <summary>
        /// 获得查询分页视图对象列表
        /// </summary>
        private List<View_GT_SCHEDULING> SelectViewByPage(string fields, string whereCondition, string whereCondition2, string orderCondition, int pageIndex, int pageSize, out int recordCount)
        {
            if (fields == "")
            {
                fields = "*";
            }
            //取记录总数
            recordCount = GetCount(whereCondition2, "");

            string from = " FROM (([GT_SCHEDULING] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER) LEFT JOIN [GT_TEAM] t on l.Team_ID=t.id) LEFT JOIN [GT_CLASS] c on l.Class_ID=c.id";
            string where = (whereCondition != null && whereCondition.Length != 0) ? whereCondition : "";
            string order = (orderCondition != null && orderCondition.Length != 0) ? " ORDER BY " + orderCondition : " ORDER BY l.ID";
            string sql;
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
                // Later pages skip earlier rows without OFFSET. The first (pageIndex-1)*pageSize
                // IDs in the same order are left-joined, and only rows with no match are kept. For
                // pageIndex 3 and pageSize 20, the first 40 IDs are excluded and the next 20 are
                // returned.
                sql = "SELECT TOP " + pageSize + " * FROM (SELECT " + fields + from + " WHERE " + where + order
                    + ") l LEFT JOIN (SELECT TOP " + ((pageIndex - 1) * pageSize) + " l.ID AS IDD" + from + " WHERE " + where + order
                    + ") b ON l.ID=b.IDD WHERE b.IDD is null " + order;
            }
            using (System.Data.OleDb.OleDbDataReader reader = helper.GetDataReader(sql))
            {
                return ReaderToObjects<View_GT_SCHEDULING>(reader);
            }
        }

        /// <summary>
        /// 获得列表(根据部门编号，关键字和分页信息
        /// </summary>        
        public List<View_GT_SCHEDULING> GetViewListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount)
        {
            string fields = "l.id,l.Scheduling_Name,t.Team_Name,c.Class_Name,l.Scheduling_Date,d.DepartMent_Name,l.DepartMent_Number";
            // MID from position 1 over the code's length is a prefix match, so '01' also picks
            // '0102'. Single quotes are doubled for the SQL literal.
            string whereCondition = string.Format("MID(l.DepartMent_Number,1,{0})='{1}'", departMent_Number.Length, departMent_Number.Replace("'", "''"));
            string whereCondition2 = string.Format("MID(DepartMent_Number,1,{0})='{1}'", departMent_Number.Length, departMent_Number.Replace("'", "''"));
            string orderCondition = "l.DepartMent_Number,l.id";
            return SelectViewByPage(fields, whereCondition, whereCondition2, orderCondition, pageIndex, pageSize, out recordCount);
        }
        #endregion
    }
}
