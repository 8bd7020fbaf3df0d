/*
 * Adds a paged view list for scheduling. It uses the inherited service field cast to
 * IGT_SCHEDULINGService; recordCount carries the total.
 */
using System.Collections.Generic;
using Models;
using IDAL;
using IBLL;
using DALFactory;

namespace BLL
{
    public class GT_SCHEDULINGManager : CommonManager<GT_SCHEDULING>, IGT_SCHEDULINGManager
    {
        public List<View_GT_SCHEDULING> GetViewListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount)
        {
            return ((IGT_SCHEDULINGService)ICommonService).GetViewListByDeptAndPage(departMent_Number, pageIndex, pageSize, out recordCount);
        }
    }
}
