/*
 * Lists scheduling records for a department, one page at a time. GetViewListByDeptAndPage builds
 * the department-prefix filter twice, with and without the l. alias. SelectViewByPage uses the
 * plain filter for the total count and the aliased one inside a ROW_NUMBER query that joins
 * department, team and class names.
 */
using System;
using System.Collections.Generic;
using Models;
using IDAL;
using System.Data.SqlClient;
using DBUtility;

namespace SQLServerDAL
{
    public class GT_SCHEDULINGService : CommonService<GT_SCHEDULING>, IGT_SCHEDULINGService
    {
        /// <summary>
        /// recordCount comes from whereCondition2 on the base table, so it must select the same
        /// rows as whereCondition for the total to match the pages.
        /// </summary>
        private List<Models.View_GT_SCHEDULING> SelectViewByPage(string fields, string whereCondition, string whereCondition2, string orderCondition, int pageIndex, int pageSize,out int recordCount)
        {
            if (fields == "")
            {
                fields = "*";
            }
            recordCount = GetCount(whereCondition2,"");
            List<Models.View_GT_SCHEDULING> ss;
            string strSql = "SELECT * FROM (SELECT " + fields + ",ROW_NUMBER() OVER(";
            if (orderCondition != null && orderCondition.Length != 0)
            {
                strSql += " ORDER BY " + orderCondition;
            }
            else
            {
                strSql += " ORDER BY l.ID";
            }
            // Left joins keep schedules whose team, class or department row is missing; those
            // names come back NULL.
            strSql += ") AS ROWNUMBER FROM [GT_SCHEDULING] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER LEFT JOIN [GT_TEAM] t on l.Team_ID=t.id LEFT JOIN [GT_CLASS] c on l.Class_ID=c.id";
            if (whereCondition != null && whereCondition.Length != 0)
            {
                strSql += " WHERE " + whereCondition;
            }
            // Page 2 with a size of 10 keeps ranks 11 to 20.
            strSql = strSql + ") AS b WHERE ROWNUMBER>" + Convert.ToString((pageIndex - 1) * pageSize) + " AND ROWNUMBER<=" + Convert.ToString(pageIndex * pageSize) + " ORDER BY ROWNUMBER";

            using (SqlDataReader rdr = helper.GetDataReader(strSql))
            {
                ss = ReaderToObjects<View_GT_SCHEDULING>(rdr);
            }
            return ss;
        }  
     
        public List<View_GT_SCHEDULING> GetViewListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize,out int recordCount)
        {
            string fields = "l.id,l.Scheduling_Name,t.Team_Name,c.Class_Name,l.Scheduling_Date,d.DepartMent_Name";
            // Prefix match: a caller number of length n matches every department number whose
            // first n characters equal it, so a parent department also sees its sub-departments.
            string whereCondition = string.Format("substring(l.DepartMent_Number,1,{0})='{1}'", departMent_Number.Length, SqlText.Escape(departMent_Number));
            string whereCondition2 = string.Format("substring(DepartMent_Number,1,{0})='{1}'", departMent_Number.Length, SqlText.Escape(departMent_Number));
            // Ordering by department number first keeps each department's schedules together
            // across pages.
            string orderCondition = "l.DepartMent_Number,l.id";
            return SelectViewByPage(fields, whereCondition, whereCondition2, orderCondition, pageIndex, pageSize,out recordCount);
        } 
        
    }
}
