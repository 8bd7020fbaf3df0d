/*
 * Lists teams for a department, one page at a time, with each team's department name.
 * GetViewListByDeptAndPage builds the department-prefix filter with and without the l. alias.
 * SelectViewByPage counts with the plain filter and pages with the aliased one through ROW_NUMBER.
 */
using System;
using System.Collections.Generic;
using Models;
using IDAL;
using System.Data.SqlClient;
using DBUtility;

namespace SQLServerDAL
{
    public class GT_TEAMService : CommonService<GT_TEAM>, IGT_TEAMService
    {
        /// <summary>
        /// recordCount uses whereCondition2 against the team table alone, so it must select the
        /// same rows as whereCondition or the total and pages disagree.
        /// </summary>
        private List<Models.View_GT_TEAM> SelectViewByPage(string fields, string whereCondition, string whereCondition2, string orderCondition, int pageIndex, int pageSize,out int recordCount)
        {
            if (fields == "")
            {
                fields = "*";
            }
            recordCount = GetCount(whereCondition2,"");
            List<Models.View_GT_TEAM> ts;
            string strSql = "SELECT * FROM (SELECT " + fields + ",ROW_NUMBER() OVER(";
            if (orderCondition != null && orderCondition.Length != 0)
            {
                strSql += " ORDER BY " + orderCondition;
            }
            else
            {
                strSql += " ORDER BY l.ID";
            }
            // The left join keeps teams whose department row is missing, with a NULL
            // DepartMent_Name.
            strSql += ") AS ROWNUMBER FROM [GT_TEAM] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER ";
            if (whereCondition != null && whereCondition.Length != 0)
            {
                strSql += " WHERE " + whereCondition;
            }
            // Ranks outside ((pageIndex-1)*pageSize, pageIndex*pageSize] are dropped; page 1 of
            // size 15 keeps ranks 1 to 15.
            strSql = strSql + ") AS b WHERE ROWNUMBER>" + Convert.ToString((pageIndex - 1) * pageSize) + " AND ROWNUMBER<=" + Convert.ToString(pageIndex * pageSize) + " ORDER BY ROWNUMBER";

            using (SqlDataReader rdr = helper.GetDataReader(strSql))
            {
                ts = ReaderToObjects<View_GT_TEAM>(rdr);
            }
            return ts;
        }  
     
        public List<View_GT_TEAM> GetViewListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize,out int recordCount)
        {
            string fields = "l.id,l.Team_Name,d.DepartMent_Name";
            // A caller number of length n matches departments whose first n characters equal it,
            // so sub-departments are included.
            string whereCondition = string.Format("substring(l.DepartMent_Number,1,{0})='{1}'", departMent_Number.Length, SqlText.Escape(departMent_Number));
            string whereCondition2 = string.Format("substring(DepartMent_Number,1,{0})='{1}'", departMent_Number.Length, SqlText.Escape(departMent_Number));
            // Sorting by department number, then id, keeps each department's teams together and
            // the page order stable.
            string orderCondition = "l.DepartMent_Number,l.id";
            return SelectViewByPage(fields, whereCondition, whereCondition2, orderCondition, pageIndex, pageSize,out recordCount);
        } 
        
    }
}
