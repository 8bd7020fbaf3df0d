using System;
using System.Collections.Generic;
using Models;

namespace IDAL
{
    /// <summary>
    /// Data access for Patrol_Info: the common members plus those its manager calls.
    /// </summary>
    public interface IPatrol_InfoService : ICommonService<Patrol_Info>
    {
        List<Patrol_Info> GetListByDflag(int topNumber);
        int GetCountByTime(DateTime time);
        int DeleteDataByTime(DateTime? start, DateTime end);
    }
}
