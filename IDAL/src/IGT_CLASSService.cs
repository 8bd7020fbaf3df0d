using System;
using System.Collections.Generic;
using Models;

namespace IDAL
{
    /// <summary>
    /// Data access for GT_CLASS: the common members plus those its manager calls.
    /// </summary>
    public interface IGT_CLASSService : ICommonService<GT_CLASS>
    {
    }
}
