/*
 * Adds a lookup by department and name, plus an upload that returns the service's object result
 * from a cast of the inherited service.
 */
using Models;
using IDAL;
using IBLL;

namespace BLL
{
    public class GT_MAPManager : CommonManager<GT_MAP>, IGT_MAPManager
    {
        public GT_MAP GetMap(string dept, string name)
        {
            return ((IGT_MAPService)ICommonService).GetMap(dept, name);
        }
        public object UploadMap(GT_MAP item)
        {
            return ((IGT_MAPService)ICommonService).UploadMap(item);
        }
    }
}
