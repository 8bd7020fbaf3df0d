using Models;
using IDAL;
using System.Data.SqlClient;
using DBUtility;

namespace SQLServerDAL
{
    /// <summary>
    /// GT_SYSTEM data access all comes from CommonService; this class only binds it to
    /// IGT_SYSTEMService.
    /// </summary>
    public class GT_SYSTEMService : CommonService<GT_SYSTEM>, IGT_SYSTEMService
    {
    }
}
