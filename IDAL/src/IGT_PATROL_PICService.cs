using System;
using System.Collections.Generic;
using Models;

namespace IDAL
{
    /// <summary>
    /// Data access for GT_PATROL_PIC: the common members plus those its manager calls.
    /// </summary>
    public interface IGT_PATROL_PICService : ICommonService<GT_PATROL_PIC>
    {
    }
}
