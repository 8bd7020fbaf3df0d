using System;
using System.Collections.Generic;
using Models;

namespace IBLL
{
    /// <summary>
    /// Business operations on GT_DEVICE: the common members plus its manager's own.
    /// </summary>
    public interface IGT_DEVICEManager : ICommonManager<GT_DEVICE>
    {
        List<View_GT_DEVICE> GetViewListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount);
        View_GT_DEVICE GetOneByNumber(string number, object id);
        GT_DEVICE GetOneByNumber(string number);
    }
}
