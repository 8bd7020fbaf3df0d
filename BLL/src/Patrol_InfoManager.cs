/*
 * Adds a top-N list, a count by time and a time-range delete. Each casts the inherited service to
 * IPatrol_InfoService and returns its result unchanged.
 */
using System;
using System.Collections.Generic;
using Models;
using IDAL;
using IBLL;

namespace BLL
{
    public class Patrol_InfoManager : CommonManager<Patrol_Info>, IPatrol_InfoManager
    {
        /// <summary>
        /// topNumber goes through as given.
        /// </summary>
        public List<Patrol_Info> GetListByDflag(int topNumber)
        {
            return ((IPatrol_InfoService)ICommonService).GetListByDflag(topNumber);
        }
        public int GetCountByTime(DateTime time)
        {
            return ((IPatrol_InfoService)ICommonService).GetCountByTime(time);
        }
        /// <summary>
        /// A null start is forwarded unchanged, while end is required.
        /// </summary>
        public int DeleteDataByTime(DateTime? start, DateTime end)
        {
            return ((IPatrol_InfoService)ICommonService).DeleteDataByTime(start, end);
        }
    }
}
