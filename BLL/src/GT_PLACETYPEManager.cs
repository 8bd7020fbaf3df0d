/*
 * Adds no members; every operation is inherited from CommonManager and forwarded to the data
 * service.
 */
using Models;
using IDAL;
using IBLL;

namespace BLL
{
    public class GT_PLACETYPEManager : CommonManager<GT_PLACETYPE>, IGT_PLACETYPEManager
    {
    }
}
