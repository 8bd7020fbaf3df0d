/*
 * Reads login accounts joined to their department and role. Login looks up one account by name and
 * password. The two GetViewListByDeptAndPage overloads page the accounts in a department subtree;
 * one of them also hides role 1 and a given role while keeping a named account. Every path builds
 * WHERE and ORDER BY text for SelectView or SelectViewByPage, which append it to a fixed two-join
 * FROM clause and map the reader to View_GT_LOGIN. Paging first gets the total from the inherited
 * GetCount, then reads one page with TOP.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;
using IDAL;
using Models;
using DBUtility;

namespace AccessDAL
{
	/// <summary>
	/// 数据访问类:GT_LOGIN
	/// </summary>
	public class GT_LOGINService:CommonService<GT_LOGIN>,IGT_LOGINService
	{
        private List<View_GT_LOGIN> SelectView(string fields, string whereCondition, string orderCondition)
        {
            if (fields == "")
            {
                fields = "*";
            }
            // Access needs the parentheses around the first join when a second join follows.
            string sql = "SELECT " + fields + " FROM ([GT_LOGIN] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER) LEFT JOIN [GT_ROLE] r on l.ROLE_ID=r.ID";
            if (whereCondition != null && whereCondition.Length > 0)
            {
                sql += " WHERE " + whereCondition;
            }
            if (orderCondition != null && orderCondition.Length > 0)
            {
                sql += " ORDER BY " + orderCondition;
            }
            using (OleDbDataReader sdr = helper.GetDataReader(sql))
            {
                return ReaderToObjects<View_GT_LOGIN>(sdr);
            }
        }

        /// <summary>
        /// Later pages here exclude earlier rows with NOT IN on l.ID, and there is no GROUP BY
        /// parameter.
        /// </summary>
        private List<View_GT_LOGIN> SelectViewByPage(string fields, string whereCondition,string whereCondition2, string orderCondition, int pageIndex, int pageSize, out int recordCount)
        {
            if (fields == "")
            {
                fields = "*";
            }
            recordCount = GetCount(whereCondition2, "");

            string sql = "";
            // Page 1 is a plain TOP query in the requested order.
            if (pageIndex == 1)
            {
                sql = "SELECT TOP " + pageSize + " " + fields + " FROM ([GT_LOGIN] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER) LEFT JOIN [GT_ROLE] r on l.ROLE_ID=r.ID ";
                if (whereCondition != null && whereCondition.Length > 0)
                {
                    sql += " WHERE " + whereCondition;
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
                sql = "SELECT TOP " + pageSize + " " + fields + " FROM ([GT_LOGIN] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER) LEFT JOIN [GT_ROLE] r on l.ROLE_ID=r.ID WHERE ";
                if (whereCondition != null && whereCondition.Length > 0)
                {
                    // The filter is parenthesized because it can contain OR, as in the second
                    // overload. Without the brackets, AND would bind only to its last term and the
                    // NOT IN would not apply to the whole filter.
                    sql += "(" + whereCondition + ") AND ";
                }
                // The subquery takes the IDs of all earlier pages under the same filter and order.
                // For pageIndex 2 and pageSize 15 it takes TOP 15 IDs, and the outer TOP 15
                // returns rows 16 to 30.
                sql += " l.ID NOT IN (SELECT TOP " + (pageIndex - 1) * pageSize + " l.ID FROM ([GT_LOGIN] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER) LEFT JOIN [GT_ROLE] r on l.ROLE_ID=r.ID";
                if (whereCondition != null && whereCondition.Length > 0)
                {
                    sql += " WHERE " + whereCondition;
                }
                if (orderCondition != null && orderCondition.Length > 0)
                {
                    sql += " ORDER BY " + orderCondition;
                }
                else
                {
                    sql += " ORDER BY l.ID";
                }
                sql += ")";
                // The outer query repeats the order so its TOP picks the rows that follow the
                // excluded ones.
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
                return ReaderToObjects<View_GT_LOGIN>(sdr);
            }
        }
        

        public View_GT_LOGIN Login(string username, string password)
        {
            // TOP 1 sits in the field list, so SelectView emits SELECT TOP 1. FirstOrDefault then
            // returns null when no account has both the name and the password.
            string fields = "TOP 1 l.id,l.Login_Name,l.Login_Password,l.Other_ID,l.DepartMent_Number,l.Login_State,d.DepartMent_Name,l.Role_ID,r.Role_Name,r.Role_Page";
            // Name and password are compared with the stored text as literals. Null inputs become
            // empty strings, and single quotes are doubled so they stay inside the literals.
            string whereCondition = string.Format("Login_Name='{0}' and Login_Password='{1}'", (username ?? "").Replace("'", "''"), (password ?? "").Replace("'", "''"));
            string orderCondition = "";
            return SelectView(fields, whereCondition, orderCondition).FirstOrDefault();
        }

        public List<View_GT_LOGIN> GetViewListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount)
        {
            string fields = "l.id,l.Login_Name,l.Login_Password,l.Other_ID,l.DepartMent_Number,l.Login_State,d.DepartMent_Name,l.Role_ID,r.Role_Name,r.Role_Page";
            // Prefix match on the department number, using MID from 1 over the input's length;
            // departMent_Number must not be null.
            string whereCondition = string.Format("MID(l.DepartMent_Number,1,{0})='{1}'", departMent_Number.Length,departMent_Number.Replace("'", "''"));
            // The same filter without aliases, used only for the total count.
            string whereCondition2 = string.Format("MID(DepartMent_Number,1,{0})='{1}'", departMent_Number.Length, departMent_Number.Replace("'", "''"));
            string orderCondition = "l.DepartMent_Number,l.id";

            return SelectViewByPage(fields, whereCondition,whereCondition2, orderCondition, pageIndex, pageSize, out recordCount);
        }

        public List<View_GT_LOGIN> GetViewListByDeptAndPage(string login_Name, int role_ID, string departMent_Number, int pageIndex, int pageSize, out int recordCount)
        {
            string fields = "l.id,l.Login_Name,l.Login_Password,l.Other_ID,l.DepartMent_Number,l.Login_State,d.DepartMent_Name,l.Role_ID,r.Role_Name,r.Role_Page";
            // Selects accounts in the subtree whose role is neither 1 nor role_ID, or the account
            // named login_Name wherever it sits. For example, with role_ID 3 another role-3
            // account in the subtree is hidden, but the row for login_Name is still listed.
            string whereCondition = string.Format("(MID(l.DepartMent_Number,1,{0})='{1}' and l.Role_ID<>1 and l.Role_ID<>{2}) or l.Login_Name='{3}'", departMent_Number.Length, departMent_Number.Replace("'", "''"), role_ID, (login_Name ?? "").Replace("'", "''"));
            string whereCondition2 = string.Format("(MID(DepartMent_Number,1,{0})='{1}' and Role_ID<>1 and Role_ID<>{2}) or Login_Name='{3}'", departMent_Number.Length, departMent_Number.Replace("'", "''"), role_ID, (login_Name ?? "").Replace("'", "''"));
            string orderCondition = "l.DepartMent_Number,l.id";

            return SelectViewByPage(fields, whereCondition, whereCondition2, orderCondition, pageIndex, pageSize, out recordCount);
        }
	}
}
