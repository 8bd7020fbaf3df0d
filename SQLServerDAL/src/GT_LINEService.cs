/*
 * Builds the paged line list. Each GT_LINE row (alias l) is joined to its department and to its
 * GT_LINE_EXTD rows, then grouped so each line appears once with a count of its linked places.
 * SelectViewByPage numbers the grouped rows and keeps one page, while GetCount supplies the total.
 */
using System;
using System.Collections.Generic;
using IDAL;
using DBUtility;
using System.Data.SqlClient;
using Models;

namespace SQLServerDAL
{
	/// <summary>
	/// 业务数据访问：GT_LINE
	/// </summary>	
	public class GT_LINEService:CommonService<GT_LINE>, IGT_LINEService
	{
        private List<View_GT_LINE> SelectViewByPage(string fields, string whereCondition, string whereCondition2, string orderCondition, int pageIndex, int pageSize, out int recordCount)
        {
            if (fields == "")
            {
                fields = "*";
            }
            recordCount = GetCount(whereCondition2, "");
            string strSql = "SELECT * FROM (SELECT " + fields + ",ROW_NUMBER() OVER(";
            if (!String.IsNullOrEmpty(orderCondition))
            {
                strSql = strSql + " ORDER BY " + orderCondition;
            }
            else
            {
                strSql = strSql + " ORDER BY l.ID";
            }
            strSql = strSql + ") AS ROWNUMBER FROM [GT_LINE] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER LEFT JOIN [GT_LINE_EXTD] e on l.id=e.Line_ID";
            if (!String.IsNullOrEmpty(whereCondition))
            {
                strSql = strSql + " WHERE " + whereCondition;
            }
            strSql = strSql + ") AS b WHERE ROWNUMBER>" + Convert.ToString((pageIndex - 1) * pageSize) + " AND ROWNUMBER<=" + Convert.ToString(pageIndex * pageSize) + " ORDER BY ROWNUMBER";

            using (SqlDataReader reader = helper.GetDataReader(strSql))
            {
                return ReaderToObjects<View_GT_LINE>(reader);

            }
        }

        //获取列表
        public List<View_GT_LINE> GetViewListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount)
        {
            // COUNT(e.Place_ID) skips the null that the left join gives a line with no places, so
            // such a line shows 0.
            string fields = "l.id,l.Line_Name,COUNT(e.Place_ID) as Place_Count,d.DepartMent_Name";

            // GROUP BY rides at the end of the where text so it lands after WHERE inside the
            // numbered subquery. l.DepartMent_Number is grouped, though not selected, because the
            // ROW_NUMBER ordering uses it.
            string whereCondition = string.Format("substring(l.DepartMent_Number,1,{0})='{1}' GROUP BY l.id,l.Line_Name,l.DepartMent_Number,d.DepartMent_Name", departMent_Number.Length, SqlText.Escape(departMent_Number));
            // The count condition carries neither the join nor the grouping, only the department
            // prefix on bare columns.
            string whereCondition2 = string.Format("substring(DepartMent_Number,1,{0})='{1}'", departMent_Number.Length, SqlText.Escape(departMent_Number));
            string orderCondition = "l.DepartMent_Number,l.id";
            return SelectViewByPage(fields, whereCondition, whereCondition2, orderCondition, pageIndex, pageSize, out recordCount);
        }

	}
}
