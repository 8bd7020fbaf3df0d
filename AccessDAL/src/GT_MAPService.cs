/*
 * Stores and fetches map data keyed by department number and map name. UploadMap counts the
 * existing rows for the key. It then either inserts a new row and returns its identity, or
 * overwrites Map_Data on the matching rows and returns the id of one of them. GetMap reads the
 * first row for the same key.
 */
using System;
using System.Linq;
using System.Data.OleDb;
using IDAL;
using Models;
using DBUtility;

namespace AccessDAL
{
	/// <summary>
	/// 数据访问类:GT_MAP
	/// </summary>
	public class GT_MAPService:CommonService<GT_MAP>,IGT_MAPService
	{
		/// <summary>
        /// 得到地图
        /// </summary>
        public Models.GT_MAP GetMap(string dept, string name)
        {
            string fields = "TOP 1 *";
            string whereCondition = string.Format("DepartMent_Number='{0}' AND Map_Name='{1}'", (dept ?? "").Replace("'", "''"), (name ?? "").Replace("'", "''"));
            // Ordering by id with TOP 1 returns the lowest id when the key has duplicate rows.
            string orderCondition = "id";
            return Select(fields, whereCondition, orderCondition).FirstOrDefault();
        }

        /// <summary>
        /// 上传地图
        /// </summary>
        public object UploadMap(Models.GT_MAP item)
        {
            string strSql = string.Format("select count(*) from [GT_MAP] where DepartMent_Number='{0}' and Map_Name='{1}'",
               (item.DepartMent_Number ?? "").Replace("'", "''"), (item.Map_Name ?? "").Replace("'", "''"));
            int count = Convert.ToInt32(helper.ExcuteScalar(strSql));
            if (count == 0)//不存在，插入新数据
            {
                strSql = "INSERT INTO [GT_MAP] (DepartMent_Number,Line_ID,Map_Data,Map_Name) VALUES (@dept,null,@map,@name)";
                // OleDb binds parameters by position, not by name, so the array order must follow
                // the placeholders in the SQL: dept, map, name.
                OleDbParameter[] parameters = {
					new OleDbParameter("@dept", item.DepartMent_Number),
					new OleDbParameter("@map", item.Map_Data),
					new OleDbParameter("@name", item.Map_Name)};
                helper.ExcuteScalar(strSql, parameters);
                // @@IDENTITY reads the identity generated by the last insert on the connection,
                // which gives the new row's id.
                strSql = " SELECT @@IDENTITY AS id";
                return helper.ExcuteScalar(strSql);
            }
            else
            {
                strSql = "UPDATE [GT_MAP] set Map_Data=@map where DepartMent_Number=@dept and Map_Name=@name";
                // Binding is positional here too, so the order is map, dept, name, to match SET
                // before WHERE.
                OleDbParameter[] parameters = {
					new OleDbParameter("@map", item.Map_Data),
					new OleDbParameter("@dept", item.DepartMent_Number),
					new OleDbParameter("@name", item.Map_Name)};
                helper.ExcuteCommand(strSql, parameters);
                // The update can change several rows with the same key; TOP 1 returns one of their
                // ids.
                strSql = string.Format("select top 1 id from [GT_MAP] where DepartMent_Number='{0}' and Map_Name='{1}'",
                   (item.DepartMent_Number ?? "").Replace("'", "''"), (item.Map_Name ?? "").Replace("'", "''"));
                return helper.ExcuteScalar(strSql);
            }
        }
	}
}
