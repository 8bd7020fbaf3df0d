using System;
using System.Collections.Generic;
using Models;

namespace IDAL
{
    /// <summary>
    /// Data access for GT_DEVICE: the common members plus those its manager calls.
    /// </summary>
    public interface IGT_DEVICEService : ICommonService<GT_DEVICE>
    {
        List<View_GT_DEVICE> GetViewListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount);
        View_GT_DEVICE GetOneByNumber(string number, object id);
        GT_DEVICE GetOneByNumber(string number);
    }
}
