using System;
using System.Collections.Generic;
using Models;

namespace IDAL
{
    /// <summary>
    /// Data access for GT_PLAN: the common members plus those its manager calls.
    /// </summary>
    public interface IGT_PLANService : ICommonService<GT_PLAN>
    {
        List<View_GT_PLAN> GetViewListByDeptAndPage(string departMent_Number, int type, int pageIndex, int pageSize, out int recordCount);
        List<GT_PLAN> GetDownLoadPlanByLineID(object lineid);
        int GetFirstAddPlanCount();
        void UpdateFirstAddFlag();
        int DeleteByLineID(object id);
        List<GT_PLAN> GetListByMode(int plan_Mode);
    }
}
