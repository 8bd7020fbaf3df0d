using System.Data.OleDb;
using DBUtility;
using IDAL;
using Models;

namespace AccessDAL
{
    /// <summary>
    ///电子考勤_异常事件类型 服务类。
    /// </summary>
    public class GT_ALARMService:CommonService<GT_ALARM>, IGT_ALARMService
    {

    }
}
