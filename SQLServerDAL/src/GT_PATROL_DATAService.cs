/*
 * Queries patrol records. It offers a paged, department-scoped view with event counts and optional
 * search criteria, plus lookups for duplicate records, a device's previous record and unprocessed
 * rows, along with counting and deleting by time. SelectViewByPage builds the ROW_NUMBER page over
 * records joined to their department, and it takes the total from GetCount using a matching
 * unaliased filter. GetViewListByDeptAndPage fills both filters, either for today's records or,
 * when a search model is given, from its time range, sort choice and name filters. The remaining
 * methods pass short WHERE strings to the inherited Select, GetCount and Delete.
 */
using System;
using System.Collections.Generic;
using IDAL;
using Models;
using System.Linq;
using System.Data.SqlClient;
using Languages;

namespace SQLServerDAL
{
	/// <summary>
	/// 此类为数据持久层(本类主要实现IGT_PATROL_DATAService接口方法)
	/// </summary>
	public class GT_PATROL_DATAService : CommonService<GT_PATROL_DATA>, IGT_PATROL_DATAService
	{
        /// <summary>
        /// 分页查询视图方法
        /// </summary>
        /// <param name="fields"></param>
        /// <param name="whereCondition"></param>
        /// <param name="whereCondition2"></param>
        /// <param name="orderCondition"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="recordCount"></param>
        /// <returns></returns>
        private List<View_GT_PATROL_DATA> SelectViewByPage(string fields, string whereCondition, string whereCondition2, string orderCondition, int pageIndex, int pageSize, out int recordCount)
        {
            if (fields == "") fields = "*";
            // recordCount comes from whereCondition2, which has no l. alias, and it counts every
            // match rather than only this page.
            recordCount = GetCount(whereCondition2, "");
            string sql = "SELECT * FROM (" +
                "SELECT " + fields + ",ROW_NUMBER() OVER(";
            if (orderCondition != null && orderCondition.Length != 0)
            {
                sql += " ORDER BY " + orderCondition;
            }
            else
            {
                // This is the fallback order for ROW_NUMBER when the caller supplies none.
                sql += " ORDER BY l.ID";
            }
            // Only the department table is joined here, so fields and filters may refer only to l.
            // and d.
            sql += ") AS ROWNUMBER FROM [GT_PATROL_DATA] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER";
            if (whereCondition != null && whereCondition.Length != 0)
            {
                sql += " WHERE " + whereCondition;
            }
            // For example, pageIndex 2 with pageSize 10 keeps rows 11 to 20 of the numbered set.
            sql += ") AS b WHERE ROWNUMBER>"
                + Convert.ToString((pageIndex - 1) * pageSize)
                + " AND ROWNUMBER<=" + Convert.ToString(pageIndex * pageSize)
                + " ORDER BY ROWNUMBER";
            List<View_GT_PATROL_DATA> list;
            using (var reader = helper.GetDataReader(sql))
            {
                list = ReaderToObjects<View_GT_PATROL_DATA>(reader);
            }
            return list;
        }
        /// <summary>
        /// 获取分页视图列表
        /// </summary>
        /// <param name="departMent_Number"></param>
        /// <param name="search"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="recordCount"></param>
        /// <returns></returns>
        public List<View_GT_PATROL_DATA> GetViewListByDeptAndPage(string departMent_Number, PatrolDataSearchModel search, int pageIndex, int pageSize, out int recordCount)
        {
            // Event_Count is a correlated subquery that counts events linked either by this
            // record's id through Data_ID or by its Info_ID.
            string fields = "l.id,l.Patrol_Time,l.User_Number,l.User_Name,l.Team_Name,l.Device_Number,l.Device_Name,l.Place_Number,l.Place_Name,l.Create_Time,l.Info_ID,(select COUNT(*) from GT_PATROL_EVENT e where l.id=e.Data_ID or l.Info_ID=e.Info_ID) as Event_Count,d.DepartMent_Name,l.Power_Number";
            // Without a search model the view covers only today, from 00:00:00 to 23:59:59 on the
            // server's local date. It includes the department and any department whose number
            // starts with it.
            string whereCondition = string.Format("substring(l.DepartMent_Number,1,{0})='{1}' AND l.Patrol_Time>='{2}' AND l.Patrol_Time<='{3}'", departMent_Number.Length, SqlText.Escape(departMent_Number), DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00", DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59");
            string whereCondition2 = string.Format("substring(DepartMent_Number,1,{0})='{1}' AND Patrol_Time>='{2}' AND Patrol_Time<='{3}'", departMent_Number.Length, SqlText.Escape(departMent_Number), DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00", DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59");
            string orderCondition = "l.Patrol_Time";
            // A search model replaces both filters and the order completely, and the today-only
            // range is not kept.
            if (search != null)
            {
                string where = "";
                string whereC = "";
                string timeType = "";
                string orderType = "";
                string byPatrolTime = MultiLanguage.GetText("BYPATROLTIME");
                string byCreateTime = MultiLanguage.GetText("BYCREATETIME");
                string byPatrolTimeASC = MultiLanguage.GetText("PATROLTIMEASC");
                string byPatrolTimeDESC = MultiLanguage.GetText("PATROLTIMEDESC");
                string byCreateTimeASC = MultiLanguage.GetText("CREATETIMEASC");
                string byCreateTimeDESC = MultiLanguage.GetText("CREATETIMEDESC");
                // Search_Type is compared with translated labels, so it must carry the text of the
                // current language. Any other value, including null, falls back to Patrol_Time.
                if (search.Search_Type == byPatrolTime)
                {
                    timeType = "Patrol_Time";
                }
                else if (search.Search_Type == byCreateTime)
                {
                    timeType = "Create_Time";
                }
                else
                {
                    timeType = "Patrol_Time";
                }
                // Order_Type is matched the same way, and an unknown value sorts by Patrol_Time in
                // ascending order.
                if (search.Order_Type == byPatrolTimeASC)
                {
                    orderType = "Patrol_Time";
                }
                else if (search.Order_Type == byPatrolTimeDESC)
                {
                    orderType = "Patrol_Time DESC";
                }
                else if (search.Order_Type == byCreateTimeASC)
                {
                    orderType = "Create_Time";
                }
                else if (search.Order_Type == byCreateTimeDESC)
                {
                    orderType = "Create_Time DESC";
                }
                else
                {
                    orderType = "Patrol_Time";
                }
                where = string.Format(" AND l.{0}>='{1}' AND l.{2}<='{3}'", timeType, search.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), timeType, search.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                // Start and end are both inclusive and are formatted to whole seconds. whereC
                // repeats the same range without the alias for the count.
                whereC = string.Format(" AND {0}>='{1}' AND {2}<='{3}'", timeType, search.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), timeType, search.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                // Only an exactly empty string skips a name filter; null is not equal to "" and
                // still adds one.
                if (search.User_Name != "")
                {
                    where += string.Format(" AND l.User_Name='{0}'", SqlText.Escape(search.User_Name));
                    whereC += string.Format(" AND User_Name='{0}'", SqlText.Escape(search.User_Name));
                }
                if (search.Place_Name != "")
                {
                    where += string.Format(" AND l.Place_Name='{0}'", SqlText.Escape(search.Place_Name));
                    whereC += string.Format(" AND Place_Name='{0}'", SqlText.Escape(search.Place_Name));
                }
                if (search.Device_Name != "")
                {
                    where += string.Format(" AND l.Device_Name='{0}'", SqlText.Escape(search.Device_Name));
                    whereC += string.Format(" AND Device_Name='{0}'", SqlText.Escape(search.Device_Name));
                }
                // No_Visible removes four fixed Place_Number values from both filters.
                if (search.No_Visible)
                {
                    where += " AND l.Place_Number<>'FFFFFFFF' AND l.Place_Number<>'DDDDDDDD' AND l.Place_Number<>'EEEEEEEE' AND l.Place_Number<>'AAAAAAAA' ";
                    whereC += " AND Place_Number<>'FFFFFFFF' AND Place_Number<>'DDDDDDDD' AND Place_Number<>'EEEEEEEE' AND Place_Number<>'AAAAAAAA'";
                }
                // The department prefix stays first, and the conditions gathered above are
                // appended after it.
                whereCondition = string.Format("substring(l.DepartMent_Number,1,{0})='{1}'" + where, departMent_Number.Length, SqlText.Escape(departMent_Number));
                whereCondition2 = string.Format("substring(DepartMent_Number,1,{0})='{1}'" + whereC, departMent_Number.Length, SqlText.Escape(departMent_Number));
                // The alias is added in front here, giving for example l.Create_Time DESC.
                orderCondition = "l." + orderType;
            }
            return SelectViewByPage(fields, whereCondition, whereCondition2, orderCondition, pageIndex, pageSize, out recordCount);
        }
        /// <summary>
        /// 查询重复的数据
        /// </summary>
        /// <param name="patrol_time"></param>
        /// <param name="Device_Number"></param>
        /// <param name="Place_Number"></param>
        /// <returns></returns>
        public GT_PATROL_DATA GetSameData(DateTime patrol_time, string Device_Number, string Place_Number)
        {
            string fields = "top 1 *";
            // A duplicate means the same time to the second, the same device number and the same
            // place number. Null is returned when none exists.
            string whereCondition = string.Format("Patrol_Time='{0}' AND Device_Number='{1}' AND Place_Number='{2}'", patrol_time.ToString("yyyy-MM-dd HH:mm:ss"), SqlText.Escape(Device_Number), SqlText.Escape(Place_Number));
            string orderCondition = "";
            return Select(fields, whereCondition, orderCondition).FirstOrDefault();
        }
        /// <summary>
        /// 获取最后上传时间
        /// </summary>
        /// <param name="Device_Number"></param>
        /// <returns></returns>
        public GT_PATROL_DATA GetLastDataByDeviceNumber(string Device_Number, object id)
        {
            string fields = "top 1 *";
            string whereCondition = string.Format("Device_Number='{0}'", SqlText.Escape(Device_Number));
            // When an id is given, only rows below it are considered, so with id DESC this returns
            // the device's record just before that id. Without an id it returns the device's
            // newest record.
            if (id != null && Convert.ToString(id) != "")
            {
                whereCondition+=" AND id<'"+SqlText.Escape(id)+"'";
            }
            string orderCondition = "id DESC";
            return Select(fields, whereCondition, orderCondition).FirstOrDefault();
        }
        /// <summary>
        /// 查找前100条数据
        /// </summary>
        /// <returns></returns>
        public List<GT_PATROL_DATA> GetTop100Record()
        {
            // Takes up to 100 rows still marked Dflag=0, lowest ids first.
            string fields = "top 100 *";
            string whereCondition = "Dflag=0";
            string orderCondition = "id";
            return Select(fields, whereCondition, orderCondition);
        }
        /// <summary>
        /// 获取结束时间之前数据
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public int GetCountByTime(DateTime time)
        {
            // Counts records at or before the given time, inclusive.
            string whereCondition = string.Format("Patrol_Time<='{0}'", time.ToString("yyyy-MM-dd HH:mm:ss"));
            return GetCount(whereCondition, "");
        }
        /// <summary>
        /// 清除之前的数据
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public int DeleteDataByTime(DateTime? start, DateTime end)
        {
            string whereCondition = string.Format("Patrol_Time<='{0}'", end.ToString("yyyy-MM-dd HH:mm:ss"));
            // Without a start, every record up to end is deleted; with one, only the inclusive
            // range from start to end is deleted. The method returns whatever Delete returns.
            if (start != null)
            {
                whereCondition = string.Format("Patrol_Time>='{0}' AND Patrol_Time<='{1}'", Convert.ToDateTime(start).ToString("yyyy-MM-dd HH:mm:ss"), end.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            return Delete(whereCondition);
        }
	}
}
