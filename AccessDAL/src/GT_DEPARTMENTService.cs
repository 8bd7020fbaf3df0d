/*
 * Queries and deletes department rows through the inherited Select and Delete, matching codes by
 * prefix. A department's descendants have its code as their leading characters. Text goes through
 * SqlText before it is placed in a quoted literal.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using DBUtility;
using IDAL;
using Models;

namespace AccessDAL
{
    /// <summary>
    ///电子考勤_部门 服务类。
    /// </summary>
    public class GT_DEPARTMENTService : CommonService<GT_DEPARTMENT>, IGT_DEPARTMENTService
    {
        #region 扩展

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlText(string value)
        {
            // Each single quote is doubled so the value fits in a '...' literal. Null stays null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 根据部门查询列表
        /// </summary>
        /// <param name="departMent_Number">部门编码</param>
        /// <returns></returns>
        public override List<GT_DEPARTMENT> GetListByDept(string departMent_Number)
        {
            string fields = "*";
            // The result is the department itself and every descendant. For 01, MID(...,1,2)='01'
            // matches 01, 0101 and 010203.
            string whereCondition = string.Format("MID(DepartMent_Number,1,{0})='{1}'", departMent_Number.Length, SqlText(departMent_Number));
            string orderCondition = "DepartMent_Number";
            return Select(fields, whereCondition, orderCondition);
        }

        /// <summary>
        /// 根据部门查询列表
        /// </summary>
        /// <param name="departMent_Number">部门编码</param>
        /// <returns></returns>
        public List<GT_DEPARTMENT> GetChildListByDept(string departMent_Number)
        {
            string fields = "*";
            // The extra length test of code length + 2 keeps only codes two characters longer. For
            // 01 it matches 0101, but not 01 or 010101.
            string whereCondition = string.Format("MID(DepartMent_Number,1,{0})='{1}' and len(DepartMent_Number)={2}", departMent_Number.Length, SqlText(departMent_Number), departMent_Number.Length + 2);
            string orderCondition = "DepartMent_Number";
            return Select(fields, whereCondition, orderCondition);
        }

        /// <summary>
        /// 删除部门以及子部门
        /// </summary>
        /// <param name="departMent_Number"></param>
        /// <returns></returns>
        public int DeleteDeptAndChild(string departMent_Number)
        {
            // LIKE 'code%' removes the department and every row whose code starts with it, in one
            // statement.
            string whereCondition = string.Format("DepartMent_Number like '{0}%'", SqlText(departMent_Number));
            return Delete(whereCondition);
        }
        #endregion
    }
}
