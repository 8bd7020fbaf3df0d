using System;
using System.Collections.Generic;
using Models;

namespace IDAL
{
    /// <summary>
    /// Data access for GT_TEAM: the common members plus those its manager calls.
    /// </summary>
    public interface IGT_TEAMService : ICommonService<GT_TEAM>
    {
        List<View_GT_TEAM> GetViewListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount);
    }
}
