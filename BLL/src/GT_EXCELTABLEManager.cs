/*
 * Adds a lookup by table code that returns a list of rows, forwarded through a cast of the
 * inherited service.
 */
using System.Collections.Generic;
using Models;
using IDAL;
using IBLL;

namespace BLL
{
    public class GT_EXCELTABLEManager : CommonManager<GT_EXCELTABLE>, IGT_EXCELTABLEManager
    {
        public List<GT_EXCELTABLE> GetByTableCode(string tableCode)
        {
            return ((IGT_EXCELTABLEService)ICommonService).GetByTableCode(tableCode);
        }
    }
}
