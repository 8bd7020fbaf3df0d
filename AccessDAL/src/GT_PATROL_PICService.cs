using Models;

namespace AccessDAL
{
    /// <summary>
    /// 表GT_PATROL_PIC的数据层操作
    /// </summary>
    public class GT_PATROL_PICService : CommonService<GT_PATROL_PIC>, IDAL.IGT_PATROL_PICService, IDAL.ICommonService<GT_PATROL_PIC>
    {
    }//Class end   
}
