/*
 * Stores one map per department and map name in GT_MAP and looks maps up by that pair. UploadMap
 * works as an upsert. It counts the rows for the pair, inserts a new row when there are none and
 * otherwise overwrites Map_Data, and in both cases it returns the row id.
 */
using System;
using IDAL;
using Models;
using System.Data.SqlClient;
using System.Linq;
using DBUtility;

namespace SQLServerDAL
{
	/// <summary>
	/// 此类为数据持久层(本类主要实现IGT_MAPService接口方法)
	/// </summary>
	public class GT_MAPService : CommonService<GT_MAP>, IGT_MAPService
	{
        /// <summary>
        /// 根据部门和名称获取地图
        /// </summary>
        /// <param name="dept"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public GT_MAP GetMap(string dept, string name)
        {
            string fields = "TOP 1 *";
            // Matches on both department and name; ordering by id makes TOP 1 return the lowest-id
            // row when several rows share the pair.
            string whereCondition = string.Format("DepartMent_Number='{0}' AND Map_Name='{1}'", SqlText.Escape(dept), SqlText.Escape(name));
            string orderCondition = "id";
            return Select(fields, whereCondition, orderCondition).FirstOrDefault();
        }
        /// <summary>
        /// 添加或更新地图
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public object UploadMap(GT_MAP item)
        {
            string sql = string.Format("select count(*) from [GT_MAP] where DepartMent_Number='{0}' and Map_Name='{1}'", SqlText.Escape(item.DepartMent_Number), SqlText.Escape(item.Map_Name));
            int count = Convert.ToInt32(helper.ExcuteScalar(sql));
            // A count of 0 takes the insert path, and any positive count, including duplicates,
            // takes the update path.
            if (count == 0)
            {
                // Line_ID is written as null, and the other values go in as parameters rather than
                // as quoted text.
                sql = "INSERT INTO [GT_MAP] (DepartMent_Number,Line_ID,Map_Data,Map_Name) VALUES(@dept,null,@map,@name)";
                SqlParameter[] ps = new SqlParameter[] { 
                    new SqlParameter("@dept",item.DepartMent_Number),
                    new SqlParameter("@map",item.Map_Data),
                    new SqlParameter("@name",item.Map_Name)
                };
                // Appended to the same batch so that the scalar returned is the id generated by
                // this insert.
                sql += " SELECT @@IDENTITY AS id";//返回插入刚生成的ID
                return helper.ExcuteScalar(sql, ps);
            }
            else
            {
                // Updates every row with this pair, so all duplicates receive the new map data.
                sql = "UPDATE [GT_MAP] set Map_Data=@map where DepartMent_Number=@dept and Map_Name=@name";
                SqlParameter[] ps = new SqlParameter[] { 
                    new SqlParameter("@map",item.Map_Data),
                    new SqlParameter("@dept",item.DepartMent_Number),
                    new SqlParameter("@name",item.Map_Name)
                };
                helper.ExcuteCommand(sql, ps);
                // The id is read again because the update returns none; TOP 1 without ORDER BY
                // does not fix which duplicate is returned.
                sql = string.Format("select top 1 id from [GT_MAP] where DepartMent_Number='{0}' and Map_Name='{1}'", SqlText.Escape(item.DepartMent_Number), SqlText.Escape(item.Map_Name));
                return helper.ExcuteScalar(sql);
            }
        }
	}
}
