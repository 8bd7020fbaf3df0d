/*
 * Fetches up to topNumber Patrol_Info rows whose Dflag is '0', ordered by id, with the count
 * passed as a SQL parameter.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using Models;

namespace SQLServerDAL
{
    public partial class Patrol_InfoService
    {
        /// <summary>
        /// 获得列表(取指定删除标识列表)
        /// </summary>
        public List<Patrol_Info> GetListByDflag(int topNumber)
        {
            return Select("top (@top) *", "Dflag='0'", "id", new SqlParameter("@top", topNumber));
        }
    }
}
