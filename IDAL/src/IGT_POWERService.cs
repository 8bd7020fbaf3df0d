using System;
using System.Collections.Generic;
using Models;

namespace IDAL
{
    /// <summary>
    /// Data access for GT_POWER: the common members plus those its manager calls.
    /// </summary>
    public interface IGT_POWERService : ICommonService<GT_POWER>
    {
    }
}
