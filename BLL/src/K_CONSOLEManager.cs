/*
 * Adds console view queries and an insert by terminal ID and command. Each casts the inherited
 * service to IK_CONSOLEService.
 */
using System.Collections.Generic;
using Models;
using IDAL;
using IBLL;

namespace BLL
{
    public class K_CONSOLEManager : CommonManager<K_CONSOLE>, IK_CONSOLEManager
    {
        public List<View_K_CONSOLE> GetViewConsole(string departMent_Number, string cmd)
        {
            return ((IK_CONSOLEService)ICommonService).GetViewConsole(departMent_Number, cmd);
        }
        public int InsertConsole(int terminalID, string cmd)
        {
            return ((IK_CONSOLEService)ICommonService).InsertConsole(terminalID, cmd);
        }
        /// <summary>
        /// ID_list is a single string rather than a collection, passed to the service as given.
        /// </summary>
        public List<View_K_CONSOLE> CheckViewConsole(string ID_list, string cmd)
        {
            return ((IK_CONSOLEService)ICommonService).CheckViewConsole(ID_list, cmd);
        }
    }
}
