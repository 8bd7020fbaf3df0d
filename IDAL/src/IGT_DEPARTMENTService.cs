using System;
using System.Collections.Generic;
using Models;

namespace IDAL
{
    /// <summary>
    /// Data access for GT_DEPARTMENT: the common members plus those its manager calls.
    /// </summary>
    public interface IGT_DEPARTMENTService : ICommonService<GT_DEPARTMENT>
    {
        List<GT_DEPARTMENT> GetChildListByDept(string departMent_Number);
        int DeleteDeptAndChild(string departMent_Number);
    }
}
