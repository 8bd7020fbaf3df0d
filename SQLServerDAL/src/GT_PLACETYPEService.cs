using IDAL;
using Models;

namespace SQLServerDAL
{
	/// <summary>
	/// 此类为数据持久层(本类主要实现IGT_PLACETYPEService接口方法)
	/// </summary>
	public class GT_PLACETYPEService : CommonService<GT_PLACETYPE>, IGT_PLACETYPEService
	{
	}
}
