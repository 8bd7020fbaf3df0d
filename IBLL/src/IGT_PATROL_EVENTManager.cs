using System;
using System.Collections.Generic;
using Models;

namespace IBLL
{
    /// <summary>
    /// Business operations on GT_PATROL_EVENT: the common members plus its manager's own.
    /// </summary>
    public interface IGT_PATROL_EVENTManager : ICommonManager<GT_PATROL_EVENT>
    {
        List<GT_PATROL_EVENT> GetListByDataIdOrInfoId(object data_id, object info_id);
    }
}
