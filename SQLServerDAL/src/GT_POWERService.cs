/*
 * Plain data access for GT_POWER rows, with all behavior inherited from CommonService.
 */
using Models;
using IDAL;
using System.Data.SqlClient;
using DBUtility;

namespace SQLServerDAL
{
    public class GT_POWERService : CommonService<GT_POWER>, IGT_POWERService
    {
    }
}
