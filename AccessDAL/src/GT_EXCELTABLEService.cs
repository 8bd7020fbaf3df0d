/*
 * Lists the GT_EXCELTABLE rows for one table code through the inherited Select, sorted by
 * SquendIndex.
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
    ///excel二级指标表 服务类。
    /// </summary>
    public class GT_EXCELTABLEService : CommonService<GT_EXCELTABLE>, IGT_EXCELTABLEService
    {

        #region 扩展

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlText(string value)
        {
            // Each single quote is doubled so the code fits in the quoted literal. Null stays
            // null.
            return value == null ? null : value.Replace("'", "''");
        }

        public List<GT_EXCELTABLE> GetByTableCode(string tableCode)
        {
            string fields = "*";
            // All columns are selected, and TableCode must match exactly.
            string whereCondition = string.Format("TableCode='{0}'",SqlText(tableCode));
            string orderCondition = "SquendIndex";
            return Select(fields, whereCondition, orderCondition);
        }
        #endregion

    }
}
