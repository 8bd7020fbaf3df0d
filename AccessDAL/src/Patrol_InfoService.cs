/*
 * Patrol record queries: a batch of rows with Dflag '0', plus a count and a delete by patrol time.
 */
using System;
using System.Collections.Generic;
using Models;
using IDAL;
using DBUtility;//Please add references
namespace AccessDAL
{
	/// <summary>
	/// 数据访问类:Patrol_InfoService
	/// </summary>
	public class Patrol_InfoService:CommonService<Patrol_Info>,IPatrol_InfoService
    {
        /// <summary>
        /// 获得列表(取指定删除标识列表)
        /// </summary>
        public List<Patrol_Info> GetListByDflag(int topNumber)
        {
            // TOP travels inside the field list, so Select returns at most topNumber rows in id
            // order.
            string fields = string.Format("top {0} *", topNumber);
            string whereCondition = "Dflag='0'";
            string orderCondition = "id";

            return Select(fields, whereCondition, orderCondition);
        }

        #region 接口提供
        /// <summary>
        /// 根据时间获得数据总数
        /// </summary>
        public int GetCountByTime(DateTime time)
        {
            // patrol_time is compared as fixed-width yyyyMMddHHmmss text, where string order
            // matches time order. The bound is inclusive.
            string whereCondition = string.Format("patrol_time<='{0}'", time.ToString("yyyyMMddHHmmss"));
            string orderCondition = "";
            return GetCount(whereCondition, orderCondition);
        }

        /// <summary>
        /// 根据时间删除数据
        /// </summary>
        public int DeleteDataByTime(DateTime? start, DateTime end)
        {
            string whereCondition = string.Format("patrol_time<='{0}'", end.ToString("yyyyMMddHHmmss"));
            // With no start, every row up to end is deleted. With a start, only the inclusive
            // range is deleted.
            if (start != null)
            {
                whereCondition = string.Format("patrol_time>='{0}' AND patrol_time<='{1}'", Convert.ToDateTime(start).ToString("yyyyMMddHHmmss"), end.ToString("yyyyMMddHHmmss"));
            }
            return Delete(whereCondition);
        }        
        #endregion
    }
}
