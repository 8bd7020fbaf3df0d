/*
 * Adds no members; every operation is inherited from CommonManager and forwarded to the data
 * service.
 */
using Models;
using IDAL;
using IBLL;

namespace BLL
{
    public class GT_SYSTEMManager : CommonManager<GT_SYSTEM>, IGT_SYSTEMManager
    {
    }
}
