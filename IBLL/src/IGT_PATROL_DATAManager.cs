/*
 * Business contract for patrol records: a page query filtered by a PatrolDataSearchModel, plus
 * lookups, counts and deletes that take times and device or place numbers.
 */
using System;
using System.Collections.Generic;
using Models;

namespace IBLL
{
    /// <summary>
    /// Business operations on GT_PATROL_DATA: the common members plus its manager's own.
    /// </summary>
    public interface IGT_PATROL_DATAManager : ICommonManager<GT_PATROL_DATA>
    {
        List<View_GT_PATROL_DATA> GetViewListByDeptAndPage(string departMent_Number, PatrolDataSearchModel search, int pageIndex, int pageSize, out int recordCount);
        GT_PATROL_DATA GetSameData(DateTime patrol_time, string Device_Number, string Place_Number);
        GT_PATROL_DATA GetLastDataByDeviceNumber(string Device_Number, object id);
        List<GT_PATROL_DATA> GetTop100Record();
        int GetCountByTime(DateTime time);
        /// <summary>
        /// start may be null, but end is always required.
        /// </summary>
        int DeleteDataByTime(DateTime? start, DateTime end);
    }
}
