using System;
using System.Collections.Generic;
using Models;

namespace IDAL
{
    /// <summary>
    /// Data access for GT_LINE_EXTD: the common members plus those its manager calls.
    /// </summary>
    public interface IGT_LINE_EXTDService : ICommonService<GT_LINE_EXTD>
    {
        int DeleteByLineID(object id);
        int DeleteByPlaceID(object id);
        List<View_GT_LINE_EXTD> GetViewListByLineID(object id);
        int GetMaxOrderByLineID(object id);
    }
}
