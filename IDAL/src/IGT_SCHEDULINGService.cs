using System;
using System.Collections.Generic;
using Models;

namespace IDAL
{
    /// <summary>
    /// Data access for GT_SCHEDULING: the common members plus those its manager calls.
    /// </summary>
    public interface IGT_SCHEDULINGService : ICommonService<GT_SCHEDULING>
    {
        List<View_GT_SCHEDULING> GetViewListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount);
    }
}
