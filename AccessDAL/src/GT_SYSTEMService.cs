using Models;
using IDAL;
using DBUtility;//Please add references
namespace AccessDAL
{
	/// <summary>
	/// 数据访问类:GT_SYSTEMService
	/// </summary>
	public class GT_SYSTEMService:CommonService<GT_SYSTEM>,IGT_SYSTEMService
	{
		/// <summary>
		/// Only the inherited CommonService members are exposed; this type adds no queries of its
		/// own.
		/// </summary>
		public GT_SYSTEMService()
		{}
	}
}
