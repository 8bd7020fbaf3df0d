using System;
using System.Collections.Generic;
using Models;

namespace IBLL
{
    /// <summary>
    /// Business operations on GT_JOB: the common members plus its manager's own.
    /// </summary>
    public interface IGT_JOBManager : ICommonManager<GT_JOB>
    {
        List<View_GT_JOB> GetViewListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount);
    }
}
