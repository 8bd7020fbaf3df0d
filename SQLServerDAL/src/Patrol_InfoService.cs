/*
 * Counts and deletes patrol info rows by patrol_time, which is compared as yyyyMMddHHmmss text;
 * that fixed-width, most-significant-first format sorts in time order.
 */
using System;
using Models;
using IDAL;
using System.Data.SqlClient;
using DBUtility;

namespace SQLServerDAL
{
    public partial class Patrol_InfoService : CommonService<Patrol_Info>, IPatrol_InfoService
    {
        public int GetCountByTime(DateTime time)
        {
            string strWhere = string.Format("patrol_time<='{0}'", time.ToString("yyyyMMddHHmmss"));
            return GetCount(strWhere, "");
        }
        /// <summary>
        /// Without start, removes every row at or before end; with start, only rows in the
        /// inclusive range [start, end].
        /// </summary>
        public int DeleteDataByTime(DateTime? start,DateTime end)
        {
            string strWhere = string.Format("patrol_time<='{0}'", end.ToString("yyyyMMddHHmmss"));
            if (start.HasValue)
            {
                strWhere = string.Format("patrol_time>='{0}' AND patrol_time<='{1}'", Convert.ToDateTime(start).ToString("yyyyMMddHHmmss"), end.ToString("yyyyMMddHHmmss"));
            }
            return Delete(strWhere);
        }
    }
}
