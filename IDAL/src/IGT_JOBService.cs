using System;
using System.Collections.Generic;
using Models;

namespace IDAL
{
    /// <summary>
    /// Data access for GT_JOB: the common members plus those its manager calls.
    /// </summary>
    public interface IGT_JOBService : ICommonService<GT_JOB>
    {
        List<View_GT_JOB> GetViewListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount);
    }
}
