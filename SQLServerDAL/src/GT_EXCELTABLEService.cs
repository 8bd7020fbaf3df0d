/*
 * Reads the Excel header settings for one table code through the inherited Select, with the code
 * escaped into the condition and rows ordered by SquendIndex.
 */
using System.Collections.Generic;
using IDAL;
using DBUtility;
using System.Data.SqlClient;
using Models;

namespace SQLServerDAL
{
	/// <summary>
	/// Excel表头信息设置数据访问：GT_EXCELTABLE
	/// </summary>	
	public class GT_EXCELTABLEService : CommonService<GT_EXCELTABLE>, IGT_EXCELTABLEService
    {
        //根据TableCode获取所有数据
        public List<GT_EXCELTABLE> GetByTableCode(string tableCode)
        {
            string fields = "*";
            string whereCondition = string.Format("TableCode='{0}'", SqlText.Escape(tableCode));
            string orderCondition = "SquendIndex";
            return Select(fields, whereCondition, orderCondition);
        }



	}
}
