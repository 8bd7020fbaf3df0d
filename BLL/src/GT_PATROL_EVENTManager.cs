/*
 * Adds a list query taking both a data ID and an info ID, forwarded through a cast of the
 * inherited service.
 */
using System.Collections.Generic;
using Models;
using IDAL;
using IBLL;

namespace BLL
{
    public class GT_PATROL_EVENTManager : CommonManager<GT_PATROL_EVENT>, IGT_PATROL_EVENTManager
    {
        public List<GT_PATROL_EVENT> GetListByDataIdOrInfoId(object data_id, object info_id)
        {
            return ((IGT_PATROL_EVENTService)ICommonService).GetListByDataIdOrInfoId(data_id, info_id);
        }
    }
}
