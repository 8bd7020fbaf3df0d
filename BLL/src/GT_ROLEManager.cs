/*
 * Adds no members; every operation is inherited from CommonManager and forwarded to the data
 * service.
 */
using Models;
using IDAL;
using IBLL;

namespace BLL
{
    public class GT_ROLEManager : CommonManager<GT_ROLE>, IGT_ROLEManager
    {
    }
}
