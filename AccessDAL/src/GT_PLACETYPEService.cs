using Models;

namespace AccessDAL
{
    /// <summary>
    /// 表GT_PLACETYPE的数据层操作
    /// </summary>
    public class GT_PLACETYPEService : CommonService<GT_PLACETYPE>, IDAL.IGT_PLACETYPEService, IDAL.ICommonService<GT_PLACETYPE>
    {
    }//Class end   
}
