using System.Data.OleDb;
using DBUtility;
using IDAL;
using Models;

namespace AccessDAL
{
    /// <summary>
    ///班次表 服务类。
    /// </summary>
    public class GT_CLASSService:CommonService<GT_CLASS>, IGT_CLASSService
    {

    }
}
