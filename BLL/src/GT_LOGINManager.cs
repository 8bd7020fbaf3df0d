/*
 * Adds a login lookup and two paged view lists over the shared service, cast to IGT_LOGINService.
 * Username and password pass through untouched, and the service's View_GT_LOGIN result is returned
 * as is.
 */
using System.Collections.Generic;
using Models;
using IDAL;
using IBLL;

namespace BLL
{
    public class GT_LOGINManager : CommonManager<GT_LOGIN>, IGT_LOGINManager
    {
        public View_GT_LOGIN Login(string username, string password)
        {
            return ((IGT_LOGINService)ICommonService).Login(username, password);
        }

        public List<View_GT_LOGIN> GetViewListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount)
        {
            return ((IGT_LOGINService)ICommonService).GetViewListByDeptAndPage(departMent_Number, pageIndex, pageSize, out recordCount);
        }
        /// <summary>
        /// This overload puts login_Name and role_ID filters ahead of the department and paging
        /// arguments. Like the overload above, it reports the total through recordCount.
        /// </summary>
        public List<View_GT_LOGIN> GetViewListByDeptAndPage(string login_Name, int role_ID, string departMent_Number, int pageIndex, int pageSize, out int recordCount)
        {
            return ((IGT_LOGINService)ICommonService).GetViewListByDeptAndPage(login_Name, role_ID, departMent_Number, pageIndex, pageSize, out recordCount);
        }
    }
}
