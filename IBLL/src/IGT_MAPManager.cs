using System;
using System.Collections.Generic;
using Models;

namespace IBLL
{
    /// <summary>
    /// Business operations on GT_MAP: the common members plus its manager's own.
    /// </summary>
    public interface IGT_MAPManager : ICommonManager<GT_MAP>
    {
        GT_MAP GetMap(string dept, string name);
        object UploadMap(GT_MAP item);
    }
}
