using System;
using System.Collections.Generic;
using Models;

namespace IBLL
{
    /// <summary>
    /// Business operations on GT_LINE_EXTD: the common members plus its manager's own.
    /// </summary>
    public interface IGT_LINE_EXTDManager : ICommonManager<GT_LINE_EXTD>
    {
        int DeleteByLineID(object id);
        int DeleteByPlaceID(object id);
        List<View_GT_LINE_EXTD> GetViewListByLineID(object id);
        int GetMaxOrderByLineID(object id);
    }
}
