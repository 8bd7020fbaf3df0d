using System;
using System.Collections.Generic;
using Models;

namespace IBLL
{
    /// <summary>
    /// Business operations on GT_PLAN: the common members plus its manager's own.
    /// </summary>
    public interface IGT_PLANManager : ICommonManager<GT_PLAN>
    {
        List<View_GT_PLAN> GetViewListByDeptAndPage(string departMent_Number, int type, int pageIndex, int pageSize, out int recordCount);
        List<GT_PLAN> GetDownLoadPlanByLineID(object lineid);
        int GetFirstAddPlanCount();
        void UpdateFirstAddFlag();
        int DeleteByLineID(object id);
        List<GT_PLAN> GetListByMode(int plan_mode);
    }
}
