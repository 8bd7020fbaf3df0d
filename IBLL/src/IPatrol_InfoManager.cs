using System;
using System.Collections.Generic;
using Models;

namespace IBLL
{
    /// <summary>
    /// Business operations on Patrol_Info: the common members plus its manager's own.
    /// </summary>
    public interface IPatrol_InfoManager : ICommonManager<Patrol_Info>
    {
        List<Patrol_Info> GetListByDflag(int topNumber);
        int GetCountByTime(DateTime time);
        int DeleteDataByTime(DateTime? start, DateTime end);
    }
}
