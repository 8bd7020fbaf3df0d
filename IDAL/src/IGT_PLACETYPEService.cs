using System;
using System.Collections.Generic;
using Models;

namespace IDAL
{
    /// <summary>
    /// Data access for GT_PLACETYPE: the common members plus those its manager calls.
    /// </summary>
    public interface IGT_PLACETYPEService : ICommonService<GT_PLACETYPE>
    {
    }
}
