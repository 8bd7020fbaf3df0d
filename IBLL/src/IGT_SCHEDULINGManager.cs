using System;
using System.Collections.Generic;
using Models;

namespace IBLL
{
    /// <summary>
    /// Business operations on GT_SCHEDULING: the common members plus its manager's own.
    /// </summary>
    public interface IGT_SCHEDULINGManager : ICommonManager<GT_SCHEDULING>
    {
        List<View_GT_SCHEDULING> GetViewListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount);
    }
}
