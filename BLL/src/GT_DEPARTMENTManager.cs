/*
 * Adds two calls that work on a department and its children. Both cast the shared ICommonService
 * field to IGT_DEPARTMENTService and pass the department number straight through.
 */
using System.Collections.Generic;
using Models;
using IDAL;
using IBLL;

namespace BLL
{
    public class GT_DEPARTMENTManager : CommonManager<GT_DEPARTMENT>, IGT_DEPARTMENTManager
    {
        public List<GT_DEPARTMENT> GetChildListByDept(string departMent_Number)
        {
            return ((IGT_DEPARTMENTService)ICommonService).GetChildListByDept(departMent_Number);
        }
        public int DeleteDeptAndChild(string departMent_Number)
        {
            return ((IGT_DEPARTMENTService)ICommonService).DeleteDeptAndChild(departMent_Number);
        }
    }
}
