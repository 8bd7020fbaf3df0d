/*
 * Lists id, name and state of patrol events tied either to a data record or to an info record,
 * ordered by id.
 */
using System;
using System.Collections.Generic;
using Models;

namespace AccessDAL
{
    /// <summary>
    /// 表GT_PATROL_EVENT的数据层操作
    /// </summary>
    public class GT_PATROL_EVENTService : CommonService<GT_PATROL_EVENT>, IDAL.IGT_PATROL_EVENTService, IDAL.ICommonService<GT_PATROL_EVENT>
    {


        /// <summary>
        /// 根据数据ID或信息ID获取该数据或信息突出的事件列表
        /// </summary>
        /// <param name="data_id"></param>
        /// <param name="info_id"></param>
        /// <returns></returns>
        public List<GT_PATROL_EVENT> GetListByDataIdOrInfoId(object data_id, object info_id)
        {
            // A missing id becomes -1, so data_id 12 with info_id null gives Data_ID=12 OR
            // Info_ID=-1; a non-numeric id makes Convert.ToInt64 throw.
            if (data_id == null || Convert.ToString(data_id) == "")
            {
                data_id = -1;
            }
            if (info_id == null || Convert.ToString(info_id) == "")
            {
                info_id = -1;
            }
            string fields = "id,Event_Name,Event_State";
            string whereCondition = string.Format("Data_ID={0} OR Info_ID={1}", Convert.ToInt64(data_id), Convert.ToInt64(info_id));
            string orderCondition = "id";
            return Select(fields, whereCondition, orderCondition);
        }

    }//Class end   
}
