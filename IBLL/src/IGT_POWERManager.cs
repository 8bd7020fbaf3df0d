using System;
using System.Collections.Generic;
using Models;

namespace IBLL
{
    /// <summary>
    /// Business operations on GT_POWER: the common members plus its manager's own.
    /// </summary>
    public interface IGT_POWERManager : ICommonManager<GT_POWER>
    {
    }
}
