using System;
using System.Collections.Generic;
using Models;

namespace IDAL
{
    /// <summary>
    /// Data access for GT_LINE: the common members plus those its manager calls.
    /// </summary>
    public interface IGT_LINEService : ICommonService<GT_LINE>
    {
        List<View_GT_LINE> GetViewListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount);
    }
}
