/*
 * Adds deletes and queries keyed by a line or place ID. Each casts the inherited service to
 * IGT_LINE_EXTDService and forwards the object ID as given.
 */
using System.Collections.Generic;
using Models;
using IDAL;
using IBLL;

namespace BLL
{
    public class GT_LINE_EXTDManager : CommonManager<GT_LINE_EXTD>, IGT_LINE_EXTDManager
    {
        public int DeleteByLineID(object id)
        {
            return ((IGT_LINE_EXTDService)ICommonService).DeleteByLineID(id);
        }
        public int DeleteByPlaceID(object id)
        {
            return ((IGT_LINE_EXTDService)ICommonService).DeleteByPlaceID(id);
        }
        public List<View_GT_LINE_EXTD> GetViewListByLineID(object id)
        {
            return ((IGT_LINE_EXTDService)ICommonService).GetViewListByLineID(id);
        }
        /// <summary>
        /// Returns the service's int unchanged; this layer applies no default for a line with no
        /// rows.
        /// </summary>
        public int GetMaxOrderByLineID(object id)
        {
            return ((IGT_LINE_EXTDService)ICommonService).GetMaxOrderByLineID(id);
        }
    }
}
