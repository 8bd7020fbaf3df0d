using Models;
using IDAL;
using DBUtility;//Please add references
namespace AccessDAL
{
	/// <summary>
	/// 数据访问类:GT_POWERService
	/// </summary>
	public class GT_POWERService:CommonService<GT_POWER>,IGT_POWERService
	{
		/// <summary>
		/// Only the inherited CommonService members are exposed; this type adds no queries of its
		/// own.
		/// </summary>
		public GT_POWERService()
		{}
	}
}
