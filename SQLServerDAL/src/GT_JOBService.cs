/*
 * Job data access, with a paged list joined to departments and a plain list by department. Both
 * filter by department-number prefix and also keep jobs with a null department. The paged list
 * shows localized text in place of a missing department name.
 */
using System;
using System.Collections.Generic;
using IDAL;
using DBUtility;
using System.Data.SqlClient;
using Models;
using Languages;

namespace SQLServerDAL
{
	/// <summary>
	/// 业务数据访问：GT_JOB
	/// </summary>	
	public class GT_JOBService : CommonService<GT_JOB>, IGT_JOBService
    {
        /// <summary>
        /// whereCondition, with alias l, filters the numbered page. whereCondition2 is the same
        /// filter on bare columns and goes to GetCount for recordCount, so the two must stay in
        /// step.
        /// </summary>
        private List<View_GT_JOB> SelectViewByPage(string fields, string whereCondition, string whereCondition2, string orderCondition, int pageIndex, int pageSize, out int recordCount)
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
            strSql = strSql + ") AS ROWNUMBER FROM [GT_JOB] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER ";
            if (!String.IsNullOrEmpty(whereCondition))
            {
                strSql = strSql + " WHERE " + whereCondition;
            }
            // Keeps rows (pageIndex-1)*pageSize+1 through pageIndex*pageSize, for example rows 1
            // to 15 for page 1 with pageSize 15.
            strSql = strSql + ") AS b WHERE ROWNUMBER>" + Convert.ToString((pageIndex - 1) * pageSize) + " AND ROWNUMBER<=" + Convert.ToString(pageIndex * pageSize) + " ORDER BY ROWNUMBER";

            using (SqlDataReader reader = helper.GetDataReader(strSql))
            {
                return ReaderToObjects<View_GT_JOB>(reader);

            }
        }

        //获取列表
        public List<View_GT_JOB> GetViewListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount)
        {
            // ISNULL substitutes the NODEPT_ text when the left join finds no department.
            string NotDepartStr = MultiLanguage.GetText("NODEPT_");
            string fields = "l.id,l.Job_Name,ISNULL(d.DepartMent_Name,'" + NotDepartStr + "') as DepartMent_Name";

            // Unlike the checkpoint and device lists, only a null department is added here, not an
            // empty one. The OR is not parenthesized, so any term appended with AND would bind
            // only to the null test.
            string whereCondition = string.Format("substring(l.DepartMent_Number,1,{0})='{1}' OR l.DepartMent_Number is null", departMent_Number.Length, SqlText.Escape(departMent_Number));
            string whereCondition2 = string.Format("substring(DepartMent_Number,1,{0})='{1}' OR DepartMent_Number is null", departMent_Number.Length, SqlText.Escape(departMent_Number));
            string orderCondition = "l.DepartMent_Number,l.id";
            return SelectViewByPage(fields, whereCondition, whereCondition2, orderCondition, pageIndex, pageSize, out recordCount);
        }

        //获取该部门的岗位
        public override List<GT_JOB> GetListByDept(string departMent_Number)
        {
            string fields = "*";
            // Overrides the base list, so jobs with no department are returned for every
            // department asked for.
            string whereCondition = string.Format("substring(DepartMent_Number,1,{0})='{1}' OR DepartMent_Number is null", departMent_Number.Length, SqlText.Escape(departMent_Number));
            string orderCondition = "id";
            return Select(fields, whereCondition, orderCondition);
        }


	}
}
