using System;
using System.Collections.Generic;
using Models;

namespace IBLL
{
    /// <summary>
    /// Business operations on GT_LOGIN: the common members plus its manager's own.
    /// </summary>
    public interface IGT_LOGINManager : ICommonManager<GT_LOGIN>
    {
        View_GT_LOGIN Login(string username, string password);
        List<View_GT_LOGIN> GetViewListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount);
        List<View_GT_LOGIN> GetViewListByDeptAndPage(string login_Name, int role_ID, string departMent_Number, int pageIndex, int pageSize, out int recordCount);
    }
}
