using System;
using System.Collections.Generic;
using Models;

namespace IDAL
{
    /// <summary>
    /// Data access for GT_ROLE: the common members plus those its manager calls.
    /// </summary>
    public interface IGT_ROLEService : ICommonService<GT_ROLE>
    {
    }
}
