using System;
using System.Collections.Generic;
using Models;

namespace IBLL
{
    /// <summary>
    /// Business operations on GT_TEAM: the common members plus its manager's own.
    /// </summary>
    public interface IGT_TEAMManager : ICommonManager<GT_TEAM>
    {
        List<View_GT_TEAM> GetViewListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount);
    }
}
