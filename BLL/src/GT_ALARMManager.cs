/*
 * Adds no members; every operation is inherited from CommonManager, which forwards each call to
 * the data service.
 */
using Models;
using IDAL;
using IBLL;

namespace BLL
{
    public class GT_ALARMManager : CommonManager<GT_ALARM>, IGT_ALARMManager
    {
    }
}
