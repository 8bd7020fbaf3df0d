/*
 * Adds paged searches, duplicate and latest-record lookups, counts and time-range deletes. Each
 * method casts the inherited ICommonService to IGT_PATROL_DATAService and returns its result
 * without change. The search model, times and numbers all go through as given.
 */
using System;
using System.Collections.Generic;
using Models;
using IDAL;
using IBLL;

namespace BLL
{
    public class GT_PATROL_DATAManager : CommonManager<GT_PATROL_DATA>, IGT_PATROL_DATAManager
    {
        public List<View_GT_PATROL_DATA> GetViewListByDeptAndPage(string departMent_Number, PatrolDataSearchModel search, int pageIndex, int pageSize, out int recordCount)
        {
            return ((IGT_PATROL_DATAService)ICommonService).GetViewListByDeptAndPage(departMent_Number, search, pageIndex, pageSize, out recordCount);
        }
        /// <summary>
        /// Looks for a match on patrol time, device number and place number together.
        /// </summary>
        public GT_PATROL_DATA GetSameData(DateTime patrol_time, string Device_Number, string Place_Number)
        {
            return ((IGT_PATROL_DATAService)ICommonService).GetSameData(patrol_time,Device_Number,Place_Number);
        }
        public GT_PATROL_DATA GetLastDataByDeviceNumber(string Device_Number, object id)
        {
            return ((IGT_PATROL_DATAService)ICommonService).GetLastDataByDeviceNumber(Device_Number,id);
        }
        /// <summary>
        /// Takes no arguments; the fixed count is in the method name and is chosen by the service.
        /// </summary>
        public List<GT_PATROL_DATA> GetTop100Record()
        {
            return ((IGT_PATROL_DATAService)ICommonService).GetTop100Record();
        }
        public int GetCountByTime(DateTime time)
        {
            return ((IGT_PATROL_DATAService)ICommonService).GetCountByTime(time);
        }
        /// <summary>
        /// start is nullable while end is required; a null start is passed through unchanged, so
        /// the service decides how it is handled.
        /// </summary>
        public int DeleteDataByTime(DateTime? start, DateTime end)
        {
            return ((IGT_PATROL_DATAService)ICommonService).DeleteDataByTime(start, end);
        }
    }
}
