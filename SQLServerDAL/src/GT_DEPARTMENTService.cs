/*
 * Department queries that treat DepartMent_Number as a path: a department's descendants are the
 * rows whose number begins with its number. Each method builds a prefix condition from the escaped
 * number and passes it to the inherited Select or Delete.
 */
using System.Collections.Generic;
using IDAL;
using DBUtility;
using System.Data.SqlClient;
using Models;

namespace SQLServerDAL
{
	/// <summary>
	/// 业务数据访问：GT_DEPARTMENT
	/// </summary>	
	public class GT_DEPARTMENTService : CommonService<GT_DEPARTMENT>, IGT_DEPARTMENTService
    {
        //获取指定部门及其下级部门
        public override List<GT_DEPARTMENT> GetListByDept(string departMent_Number)
        {
            string fields = "*";
            string whereCondition = string.Format("substring(DepartMent_Number,1,{0})='{1}'", departMent_Number.Length, SqlText.Escape(departMent_Number));
            string orderCondition = "DepartMent_Number";
            return Select(fields, whereCondition, orderCondition);
        }

        //获取指定部门的子部门
        public List<GT_DEPARTMENT> GetChildListByDept(string departMent_Number)
        {
            string fields = "*";
            // Children are exactly two characters longer. For 01 this matches 0101 and 0102, but
            // not 01 itself or 010101.
            string whereCondition = string.Format("substring(DepartMent_Number,1,{0})='{1}' and len(DepartMent_Number)={2}", departMent_Number.Length, SqlText.Escape(departMent_Number), departMent_Number.Length + 2);
            string orderCondition = "DepartMent_Number";
            return Select(fields, whereCondition, orderCondition);
        }

        //删除部门及其子部门
        public int DeleteDeptAndChild(string departMent_Number)
        {
            // The LIKE prefix removes the department and all its descendants in one statement.
            string whereCondition = string.Format("DepartMent_Number like '{0}%'", SqlText.Escape(departMent_Number));
            return Delete(whereCondition);
        }


	}
}
