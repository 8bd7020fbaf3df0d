using System;
using System.Collections.Generic;
using Models;

namespace IDAL
{
    /// <summary>
    /// Data access for GT_LOGIN: the common members plus those its manager calls.
    /// </summary>
    public interface IGT_LOGINService : ICommonService<GT_LOGIN>
    {
        View_GT_LOGIN Login(string username, string password);
        List<View_GT_LOGIN> GetViewListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount);
        List<View_GT_LOGIN> GetViewListByDeptAndPage(string login_Name, int role_ID, string departMent_Number, int pageIndex, int pageSize, out int recordCount);
    }
}
