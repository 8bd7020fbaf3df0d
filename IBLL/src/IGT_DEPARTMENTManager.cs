using System;
using System.Collections.Generic;
using Models;

namespace IBLL
{
    /// <summary>
    /// Business operations on GT_DEPARTMENT: the common members plus its manager's own.
    /// </summary>
    public interface IGT_DEPARTMENTManager : ICommonManager<GT_DEPARTMENT>
    {
        List<GT_DEPARTMENT> GetChildListByDept(string departMent_Number);
        int DeleteDeptAndChild(string departMent_Number);
    }
}
