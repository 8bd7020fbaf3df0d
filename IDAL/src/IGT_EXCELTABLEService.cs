using System;
using System.Collections.Generic;
using Models;

namespace IDAL
{
    /// <summary>
    /// Data access for GT_EXCELTABLE: the common members plus those its manager calls.
    /// </summary>
    public interface IGT_EXCELTABLEService : ICommonService<GT_EXCELTABLE>
    {
        List<GT_EXCELTABLE> GetByTableCode(string tableCode);
    }
}
