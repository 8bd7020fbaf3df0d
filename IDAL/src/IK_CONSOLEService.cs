using System;
using System.Collections.Generic;
using Models;

namespace IDAL
{
    /// <summary>
    /// Data access for K_CONSOLE: the common members plus those its manager calls.
    /// </summary>
    public interface IK_CONSOLEService : ICommonService<K_CONSOLE>
    {
        List<View_K_CONSOLE> GetViewConsole(string departMent_Number, string cmd);
        List<View_K_CONSOLE> CheckViewConsole(string ID_list, string cmd);
        int InsertConsole(int terminalID, string cmd);
    }
}
