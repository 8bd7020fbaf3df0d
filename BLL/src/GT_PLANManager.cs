/*
 * Adds plan queries by line and mode, a paged view list, first-add count and flag calls, and a
 * delete by line ID. Each casts the inherited service to IGT_PLANService and returns its result
 * unchanged.
 */
using System.Collections.Generic;
using Models;
using IDAL;
using IBLL;

namespace BLL
{
    public class GT_PLANManager : CommonManager<GT_PLAN>, IGT_PLANManager
    {
        public List<View_GT_PLAN> GetViewListByDeptAndPage(string departMent_Number, int type, int pageIndex, int pageSize, out int recordCount)
        {
            return ((IGT_PLANService)ICommonService).GetViewListByDeptAndPage(departMent_Number, type, pageIndex, pageSize, out recordCount);
        }
        /// <summary>
        /// The line ID is typed as object, so the value reaches the service without any type check
        /// here.
        /// </summary>
        public List<GT_PLAN> GetDownLoadPlanByLineID(object lineid)
        {
            return ((IGT_PLANService)ICommonService).GetDownLoadPlanByLineID(lineid);
        }
        //获取首次添加的计划数
        public int GetFirstAddPlanCount()
        {
            // Returns the service's count as is; UpdateFirstAddFlag below returns nothing, so
            // callers cannot tell from it how many rows changed.
            return ((IGT_PLANService)ICommonService).GetFirstAddPlanCount();
        }
        //重置首次添加计划标记
        public void UpdateFirstAddFlag()
        {
            ((IGT_PLANService)ICommonService).UpdateFirstAddFlag();
        }
        public int DeleteByLineID(object id)
        {
            return ((IGT_PLANService)ICommonService).DeleteByLineID(id);
        }
        
        /// <summary>
        /// plan_mode goes through as a plain int, with no range check at this layer.
        /// </summary>
        public List<GT_PLAN> GetListByMode(int plan_mode)
        {
            return ((IGT_PLANService)ICommonService).GetListByMode(plan_mode);
        }
    }
}
