/*
 * Fetches the events of one patrol record, matched either by its data id or by its info id. It
 * reads only id, name and state and orders them by id.
 */
using System.Collections.Generic;
using IDAL;
using Models;
using System.Data.SqlClient;

namespace SQLServerDAL
{
	/// <summary>
	/// 此类为数据持久层(本类主要实现IGT_PATROL_EVENTService接口方法)
	/// </summary>
	public class GT_PATROL_EVENTService : CommonService<GT_PATROL_EVENT>, IGT_PATROL_EVENTService
	{
        /// <summary>
        /// 查询上传漏检的事件
        /// </summary>
        /// <param name="data_id"></param>
        /// <param name="info_id"></param>
        /// <returns></returns>
        public List<GT_PATROL_EVENT> GetListByDataIdOrInfoId(object data_id, object info_id)
        {
            string fields = "id,Event_Name,Event_State";
            // Either match is enough; both values go through SqlText.Escape and are compared as
            // quoted text.
            string whereCondition = string.Format("Data_ID='{0}' OR Info_ID='{1}'", SqlText.Escape(data_id), SqlText.Escape(info_id));
            string orderCondition = "id";
            return Select(fields, whereCondition, orderCondition);
        }
	}
}
