using System;
using System.Collections.Generic;
using Models;

namespace IDAL
{
    /// <summary>
    /// Data access for GT_PATROL_EVENT: the common members plus those its manager calls.
    /// </summary>
    public interface IGT_PATROL_EVENTService : ICommonService<GT_PATROL_EVENT>
    {
        List<GT_PATROL_EVENT> GetListByDataIdOrInfoId(object data_id, object info_id);
    }
}
