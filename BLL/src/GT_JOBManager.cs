/*
 * Adds a paged view list for jobs. The service fills the total through recordCount and returns one
 * page of View_GT_JOB rows.
 */
using System.Collections.Generic;
using Models;
using IDAL;
using IBLL;

namespace BLL
{
    public class GT_JOBManager : CommonManager<GT_JOB>, IGT_JOBManager
    {
        public List<View_GT_JOB> GetViewListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount)
        {
            return ((IGT_JOBService)ICommonService).GetViewListByDeptAndPage(departMent_Number, pageIndex, pageSize, out recordCount);
        }
    }
}
