/*
 * Binds the shared generic data access to the GT_ALARM table.
 */
using Models;
using IDAL;
using DBUtility;

namespace SQLServerDAL
{
    public class GT_ALARMService : CommonService<GT_ALARM>, IGT_ALARMService
    {
    }
}
