/*
 * Role queries on the shared base service: the full list leaves out the role named by the text
 * MultiLanguage returns for ADMIN, and the paged list pages all roles by id.
 */
using System.Collections.Generic;
using Models;
using IDAL;
using DBUtility;//Please add references
using Languages;
namespace AccessDAL
{
	/// <summary>
	/// 数据访问类:GT_ROLEService
	/// </summary>
	public class GT_ROLEService:CommonService<GT_ROLE>,IGT_ROLEService
	{
        /// <summary>
        /// 获得列表
        /// </summary>
        public override List<GT_ROLE> GetAll()
        {
            string admin = MultiLanguage.GetText("ADMIN");
            string fields = "*";
            // A row is kept only when Role_Name differs from that returned text, so the excluded
            // name depends on what GetText gives back.
            string whereCondition = "Role_Name<>'" + admin + "'";
            string orderCondition = "id";

            return Select(fields, whereCondition, orderCondition);
        }

        /// <summary>
        /// 获得列表(根据部门编号和分页信息)
        /// </summary> 
        public override List<GT_ROLE> GetListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount)
        {
            string fields = "*";
            // The condition 1=1 matches every row, so all roles are paged in id order.
            string whereCondition = "1=1";
            string orderCondition = "id";
            return SelectByPage(fields, whereCondition, orderCondition, pageIndex, pageSize, out recordCount);
        }
	}
}
