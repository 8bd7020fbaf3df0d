using System;
using System.Collections.Generic;
using Models;

namespace IDAL
{
    /// <summary>
    /// Data access for GT_MAP: the common members plus those its manager calls.
    /// </summary>
    public interface IGT_MAPService : ICommonService<GT_MAP>
    {
        Models.GT_MAP GetMap(string dept, string name);
        object UploadMap(Models.GT_MAP item);
    }
}
