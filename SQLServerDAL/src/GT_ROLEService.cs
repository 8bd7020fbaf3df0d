/*
 * Role data access that overrides two inherited queries: the full list hides one named role, and
 * paging applies no department filter.
 */
using System.Collections.Generic;
using Models;
using IDAL;
using System.Data.SqlClient;
using DBUtility;

namespace SQLServerDAL
{
    public class GT_ROLEService : CommonService<GT_ROLE>, IGT_ROLEService
    {
        public override List<GT_ROLE> GetAll()
        {
            string fields = "*";
            // Excludes the role whose Role_Name equals this literal.
            string whereCondition = "Role_Name<>'超级管理员'";
            string orderCondition = "id";
            return Select(fields, whereCondition, orderCondition);
        }
        /// <summary>
        /// Pages over every role by id with no filter, so unlike GetAll it also returns the role
        /// that GetAll hides.
        /// </summary>
        public override List<Models.GT_ROLE> GetListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize,out int recordCount)
        {
            string fields = "*";
            string whereCondition = "";
            string orderCondition = "id";
            return SelectByPage(fields, whereCondition, orderCondition, pageIndex, pageSize, out recordCount);
        }
    }
}
