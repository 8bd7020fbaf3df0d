using System;
using System.Collections.Generic;
using Models;

namespace IBLL
{
    /// <summary>
    /// Business operations on GT_PAGE: the common members plus its manager's own.
    /// </summary>
    public interface IGT_PAGEManager : ICommonManager<GT_PAGE>
    {
    }
}
