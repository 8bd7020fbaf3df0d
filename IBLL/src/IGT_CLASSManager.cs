using System;
using System.Collections.Generic;
using Models;

namespace IBLL
{
    /// <summary>
    /// Business operations on GT_CLASS: the common members plus its manager's own.
    /// </summary>
    public interface IGT_CLASSManager : ICommonManager<GT_CLASS>
    {
    }
}
