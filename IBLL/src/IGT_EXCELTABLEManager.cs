using System;
using System.Collections.Generic;
using Models;

namespace IBLL
{
    /// <summary>
    /// Business operations on GT_EXCELTABLE: the common members plus its manager's own.
    /// </summary>
    public interface IGT_EXCELTABLEManager : ICommonManager<GT_EXCELTABLE>
    {
        List<GT_EXCELTABLE> GetByTableCode(string tableCode);
    }
}
