using System;
using System.Collections.Generic;
using Models;

namespace IBLL
{
    /// <summary>
    /// Business operations on K_CONSOLE: the common members plus its manager's own.
    /// </summary>
    public interface IK_CONSOLEManager : ICommonManager<K_CONSOLE>
    {
        List<View_K_CONSOLE> GetViewConsole(string departMent_Number, string cmd);
        int InsertConsole(int terminalID, string cmd);
        List<View_K_CONSOLE> CheckViewConsole(string ID_list, string cmd);
    }
}
