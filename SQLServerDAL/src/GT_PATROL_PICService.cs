using IDAL;
using Models;

namespace SQLServerDAL
{
	/// <summary>
	/// 此类为数据持久层(本类主要实现IGT_PATROL_PICService接口方法)
	/// </summary>
	public class GT_PATROL_PICService : CommonService<GT_PATROL_PIC>, IGT_PATROL_PICService
	{
	}
}
