using System;
using System.Collections.Generic;
using Models;

namespace IBLL
{
    /// <summary>
    /// Business operations on GT_PATROL_PIC: the common members plus its manager's own.
    /// </summary>
    public interface IGT_PATROL_PICManager : ICommonManager<GT_PATROL_PIC>
    {
    }
}
