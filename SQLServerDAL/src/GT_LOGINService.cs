/*
 * Reads login accounts joined with their department and role, both for sign-in and for paged
 * account lists. Two private builders assemble the SQL text: SelectView runs a plain joined query,
 * and SelectViewByPage uses a ROW_NUMBER window to cut out one page. Both turn rows into
 * View_GT_LOGIN through ReaderToObjects. The public methods only build field lists, WHERE and
 * ORDER text, pass each caller value through SqlText.Escape and hand the pieces to those builders.
 * Paged calls take two filters: one with the l. alias for the joined query and one without it for
 * GetCount. Both filters must describe the same rows so that the total matches the pages.
 */
using System;
using System.Collections.Generic;
using IDAL;
using Models;
using System.Linq;
using DBUtility;

namespace SQLServerDAL
{
	/// <summary>
	/// 此类为数据持久层(本类主要实现IGT_LOGINService接口方法)
	/// </summary>
	public class GT_LOGINService : CommonService<GT_LOGIN>, IGT_LOGINService
	{
        /// <summary>
        /// 查询视图方法
        /// </summary>
        /// <param name="fields"></param>
        /// <param name="whereCondition"></param>
        /// <param name="orderCondition"></param>
        /// <returns></returns>
        private List<View_GT_LOGIN> SelectView(string fields, string whereCondition, string orderCondition)
        {
            // An empty field list becomes *, which with the joins returns the columns of all three
            // tables.
            if (fields == "") fields = "*";
            string sql = "SELECT " + fields + " FROM [GT_LOGIN] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER LEFT JOIN [GT_ROLE] r on l.ROLE_ID=r.ID";
            // Null or empty text skips the clause, so callers can pass "" when they want no filter
            // or no ordering.
            if (whereCondition != null && whereCondition.Length != 0)
            {
                sql += " WHERE " + whereCondition;
            }
            if (orderCondition != null && orderCondition.Length != 0)
            {
                sql += " ORDER BY " + orderCondition;
            }
            List<View_GT_LOGIN> list;
            // The using block disposes the reader once ReaderToObjects has copied the rows into
            // the list.
            using (var reader = helper.GetDataReader(sql))
            {
                list = ReaderToObjects<View_GT_LOGIN>(reader);
            }
            return list;
        }
        /// <summary>
        /// 分页查询视图方法
        /// </summary>
        /// <param name="fields"></param>
        /// <param name="whereCondition"></param>
        /// <param name="whereCondition2"></param>
        /// <param name="orderCondition"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="recordCount"></param>
        /// <returns></returns>
        private List<View_GT_LOGIN> SelectViewByPage(string fields, string whereCondition, string whereCondition2, string orderCondition, int pageIndex, int pageSize, out int recordCount)
        {
            if (fields == "") fields = "*";
            // The total is counted separately with the unaliased filter, so recordCount is the
            // full number of matches and not the number of rows on this page.
            recordCount = GetCount(whereCondition2, "");
            // The inner query numbers every matching row in the requested order, and the outer
            // query keeps only the numbers that belong to the page.
            string sql = "SELECT * FROM (" +
                "SELECT " + fields + ",ROW_NUMBER() OVER(";
            if (orderCondition != null && orderCondition.Length != 0)
            {
                sql += " ORDER BY " + orderCondition;
            }
            else
            {
                // ROW_NUMBER needs an ORDER BY, so l.ID is the fallback order when none is given.
                sql += " ORDER BY l.ID";
            }
            sql += ") AS ROWNUMBER FROM [GT_LOGIN] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER LEFT JOIN [GT_ROLE] r on l.ROLE_ID=r.ID";
            if (whereCondition != null && whereCondition.Length != 0)
            {
                sql += " WHERE " + whereCondition;
            }
            // For example, pageIndex 3 with pageSize 20 keeps ROWNUMBER 41 to 60, and pageIndex 1
            // keeps 1 to pageSize. A pageIndex of 0 or less gives an empty page. The final ORDER
            // BY ROWNUMBER keeps the windowed order in the result.
            sql += ") AS b WHERE ROWNUMBER>"
                + Convert.ToString((pageIndex - 1) * pageSize)
                + " AND ROWNUMBER<=" + Convert.ToString(pageIndex * pageSize)
                + " ORDER BY ROWNUMBER";
            List<View_GT_LOGIN> list;
            using (var reader = helper.GetDataReader(sql))
            {
                list = ReaderToObjects<View_GT_LOGIN>(reader);
            }
            return list;
        }
        /// <summary>
        /// 登陆查询
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public View_GT_LOGIN Login(string username, string password)
        {
            // TOP 1 is carried inside the field list, which produces SELECT TOP 1 ..., so at most
            // one account comes back.
            string fields = "TOP 1 l.id,l.Login_Name,l.Login_Password,l.Other_ID,l.DepartMent_Number,l.Login_State,d.DepartMent_Name,l.Role_ID,r.Role_Name,r.Role_Page";
            // The name and the password must both equal the stored columns, and each value goes
            // through SqlText.Escape before it is placed between quotes.
            string whereCondition = string.Format("Login_Name='{0}' and Login_Password='{1}'", SqlText.Escape(username), SqlText.Escape(password));
            string orderCondition = "";
            // FirstOrDefault returns null when no account matches.
            return SelectView(fields, whereCondition, orderCondition).FirstOrDefault();
        }
        /// <summary>
        /// 获取分页视图列表
        /// </summary>
        /// <param name="departMent_Number"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="recordCount"></param>
        /// <returns></returns>
        public List<View_GT_LOGIN> GetViewListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount)
        {
            string fields = "l.id,l.Login_Name,l.Login_Password,l.Other_ID,l.DepartMent_Number,l.Login_State,d.DepartMent_Name,l.Role_ID,r.Role_Name,r.Role_Page";
            // Matches on a department-number prefix: "01" with length 2 matches "01", "0102" and
            // "0199", so sub-departments are included. An empty number matches every row, and a
            // null one throws at .Length.
            string whereCondition = string.Format("substring(l.DepartMent_Number,1,{0})='{1}'", departMent_Number.Length, SqlText.Escape(departMent_Number));
            // This is the same filter without the l. alias, used for the GetCount total.
            string whereCondition2 = string.Format("substring(DepartMent_Number,1,{0})='{1}'", departMent_Number.Length, SqlText.Escape(departMent_Number));
            // Ordering by department and then id keeps the page contents stable from one call to
            // the next.
            string orderCondition = "l.DepartMent_Number,l.id";
            return SelectViewByPage(fields, whereCondition, whereCondition2, orderCondition, pageIndex, pageSize, out recordCount);
        }
        /// <summary>
        /// 获取分页视图列表
        /// </summary>
        /// <param name="login_Name"></param>
        /// <param name="role_ID"></param>
        /// <param name="departMent_Number"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="recordCount"></param>
        /// <returns></returns>
        public List<View_GT_LOGIN> GetViewListByDeptAndPage(string login_Name, int role_ID, string departMent_Number, int pageIndex, int pageSize, out int recordCount)
        {
            string fields = "l.id,l.Login_Name,l.Login_Password,l.Other_ID,l.DepartMent_Number,l.Login_State,d.DepartMent_Name,l.Role_ID,r.Role_Name,r.Role_Page";
            // Keeps accounts inside the department prefix whose role is neither 1 nor role_ID.
            // Through the OR, it also keeps the account named login_Name, whatever its department
            // or role.
            string whereCondition = string.Format("(substring(l.DepartMent_Number,1,{0})='{1}' and l.Role_ID<>1 and l.Role_ID<>{2}) or l.Login_Name='{3}'", departMent_Number.Length, SqlText.Escape(departMent_Number), role_ID, SqlText.Escape(login_Name));
            // Must stay the same filter as the one above, minus the alias, or recordCount will not
            // agree with the pages.
            string whereCondition2 = string.Format("(substring(DepartMent_Number,1,{0})='{1}' and Role_ID<>1 and Role_ID<>{2}) or Login_Name='{3}'", departMent_Number.Length, SqlText.Escape(departMent_Number), role_ID, SqlText.Escape(login_Name));
            string orderCondition = "l.DepartMent_Number,l.id";
            return SelectViewByPage(fields, whereCondition, whereCondition2, orderCondition, pageIndex, pageSize, out recordCount);
        }
	}
}
