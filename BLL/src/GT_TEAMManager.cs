/*
 * Adds a paged view list for teams. The service fills the total through recordCount and returns
 * one page of View_GT_TEAM rows.
 */
using System.Collections.Generic;
using Models;
using IDAL;
using IBLL;

namespace BLL
{
    public class GT_TEAMManager : CommonManager<GT_TEAM>, IGT_TEAMManager
    {
        public List<View_GT_TEAM> GetViewListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount)
        {
            return ((IGT_TEAMService)ICommonService).GetViewListByDeptAndPage(departMent_Number, pageIndex, pageSize, out recordCount);
        }
    }
}
