using IDAL;
using DBUtility;
using System.Data.SqlClient;
using Models;

namespace SQLServerDAL
{
	/// <summary>
	/// 业务数据访问：GT_CLASS
	/// </summary>	
	public class GT_CLASSService:CommonService<GT_CLASS>, IGT_CLASSService
	{
      
	}
}
