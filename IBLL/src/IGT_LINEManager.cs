using System;
using System.Collections.Generic;
using Models;

namespace IBLL
{
    /// <summary>
    /// Business operations on GT_LINE: the common members plus its manager's own.
    /// </summary>
    public interface IGT_LINEManager : ICommonManager<GT_LINE>
    {
        List<View_GT_LINE> GetViewListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount);
    }
}
