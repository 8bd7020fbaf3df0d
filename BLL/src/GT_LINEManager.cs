/*
 * Adds a paged view list for lines. The service fills the total through recordCount and returns
 * one page of View_GT_LINE rows.
 */
using System.Collections.Generic;
using Models;
using IDAL;
using IBLL;

namespace BLL
{
    public class GT_LINEManager : CommonManager<GT_LINE>, IGT_LINEManager
    {
        public List<View_GT_LINE> GetViewListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount)
        {
            return ((IGT_LINEService)ICommonService).GetViewListByDeptAndPage(departMent_Number, pageIndex, pageSize, out recordCount);
        }
    }
}
