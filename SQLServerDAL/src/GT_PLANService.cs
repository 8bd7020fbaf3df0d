/*
 * Reads and maintains patrol plans. SelectViewByPage pages plans joined to their department,
 * checkpoint, device, class and line, and it takes the total from GetCount on an unaliased filter.
 * GetViewListByDeptAndPage picks a column set and a Plan_Mode filter from its type argument and
 * passes them to it. The other methods look up and delete plans by line, list them by mode, and
 * handle a First_Add flag: GetFirstAddPlanCount counts the flagged rows and UpdateFirstAddFlag
 * clears them.
 */
using System;
using System.Collections.Generic;
using IDAL;
using Models;
using System.Data.SqlClient;
using Languages;

namespace SQLServerDAL
{
	/// <summary>
	/// 此类为数据持久层(本类主要实现IGT_PLANService接口方法)
	/// </summary>
	public class GT_PLANService : CommonService<GT_PLAN>, IGT_PLANService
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
        private List<View_GT_PLAN> SelectViewByPage(string fields, string whereCondition, string whereCondition2, string orderCondition, int pageIndex, int pageSize, out int recordCount)
        {
            if (fields == "") fields = "*";
            // Counted separately, so recordCount is the total across all pages.
            recordCount = GetCount(whereCondition2, "");
            string sql = "SELECT * FROM (" +
                "SELECT " + fields + ",ROW_NUMBER() OVER(";
            if (orderCondition != null && orderCondition.Length != 0)
            {
                sql += " ORDER BY " + orderCondition;
            }
            else
            {
                sql += " ORDER BY l.ID";
            }
            // User_ID is joined to GT_CHECKPOINT under the alias u, and the field lists reach its
            // CheckPoint_Name through that alias.
            sql += ") AS ROWNUMBER FROM [GT_PLAN] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER LEFT JOIN [GT_CHECKPOINT] u on l.User_ID=u.ID LEFT JOIN [GT_DEVICE] v on l.Device_ID=v.ID LEFT JOIN [GT_CLASS] c on l.Class_ID=c.ID LEFT JOIN [GT_LINE] i on l.Line_ID=i.ID";
            if (whereCondition != null && whereCondition.Length != 0)
            {
                sql += " WHERE " + whereCondition;
            }
            // For example, pageIndex 1 with pageSize 15 keeps ROWNUMBER 1 to 15.
            sql += ") AS b WHERE ROWNUMBER>"
                + Convert.ToString((pageIndex - 1) * pageSize)
                + " AND ROWNUMBER<=" + Convert.ToString(pageIndex * pageSize)
                + " ORDER BY ROWNUMBER";
            List<View_GT_PLAN> list;
            using (var reader = helper.GetDataReader(sql))
            {
                list = ReaderToObjects<View_GT_PLAN>(reader);
            }
            return list;
        }
        /// <summary>
        /// 获取分页视图列表
        /// </summary>
        /// <param name="departMent_Number"></param>
        /// <param name="type"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="recordCount"></param>
        /// <returns></returns>
        public List<View_GT_PLAN> GetViewListByDeptAndPage(string departMent_Number,int type, int pageIndex, int pageSize, out int recordCount)
        {
            // This localized placeholder is shown when a plan has no matching checkpoint or
            // device. It is escaped because it sits inside quoted SQL text.
            string unknowstring = SqlText.Escape(MultiLanguage.GetText("NOTHING_"));
            string fields = "*";
            // Each type adds its own schedule columns: type 1 adds the class name, type 2 adds
            // Excute_Week, type 3 adds Start_Date with the execute and rest cycles, and type 4
            // adds the department number and Excute_Times. Any other value keeps *, which selects
            // every column of every joined table.
            switch(type)
            {
                case 0:
                    fields = "l.id,i.Line_Name,l.Plan_StartTime,l.Plan_EndTime,l.Plan_Type,l.Plan_Mode,l.Error_Time,d.DepartMent_Name,ISNULL(u.CheckPoint_Name,'" + unknowstring + "') as User_Name,ISNULL(v.Device_Name,'"+unknowstring+"') as Device_Name";
                    break;
                case 1:
                    fields = "l.id,i.Line_Name,l.Plan_StartTime,l.Plan_EndTime,l.Plan_Type,l.Plan_Mode,l.Error_Time,d.DepartMent_Name,c.Class_Name,ISNULL(u.CheckPoint_Name,'" + unknowstring + "') as User_Name,ISNULL(v.Device_Name,'" + unknowstring + "') as Device_Name";
                    break;
                case 2:
                    fields = "l.id,i.Line_Name,l.Plan_StartTime,l.Plan_EndTime,l.Plan_Type,l.Plan_Mode,l.Error_Time,d.DepartMent_Name,l.Excute_Week,ISNULL(u.CheckPoint_Name,'" + unknowstring + "') as User_Name,ISNULL(v.Device_Name,'" + unknowstring + "') as Device_Name";
                    break;
                case 3:
                    fields = "l.id,i.Line_Name,l.Plan_StartTime,l.Plan_EndTime,l.Plan_Type,l.Plan_Mode,l.Error_Time,d.DepartMent_Name,l.Start_Date,l.Excute_Cycle,l.Rest_Cycle,ISNULL(u.CheckPoint_Name,'" + unknowstring + "') as User_Name,ISNULL(v.Device_Name,'" + unknowstring + "') as Device_Name";
                    break;
                case 4:
                    fields = "l.id,i.Line_Name,l.Plan_StartTime,l.Plan_EndTime,l.Plan_Type,l.Plan_Mode,l.Error_Time,d.DepartMent_Name,ISNULL(u.CheckPoint_Name, '" + unknowstring + "') as User_Name,ISNULL(v.Device_Name, '" + unknowstring + "') as Device_Name,l.DepartMent_Number,l.Excute_Times";
                    break;
            }
            // Plan_Mode must equal type; for example, type 2 lists only mode-2 plans within the
            // department prefix.
            string whereCondition = string.Format("substring(l.DepartMent_Number,1,{0})='{1}' AND l.Plan_Mode='{2}'", departMent_Number.Length, SqlText.Escape(departMent_Number), type);
            string whereCondition2 = string.Format("substring(DepartMent_Number,1,{0})='{1}' AND Plan_Mode='{2}'", departMent_Number.Length, SqlText.Escape(departMent_Number), type);
            // Type 4 instead matches every mode of 4 or higher.
            if (type == 4)
            {
                whereCondition = string.Format("substring(l.DepartMent_Number,1,{0})='{1}' AND l.Plan_Mode>={2}", departMent_Number.Length, SqlText.Escape(departMent_Number), type);
                whereCondition2 = string.Format("substring(DepartMent_Number,1,{0})='{1}' AND Plan_Mode>={2}", departMent_Number.Length, SqlText.Escape(departMent_Number), type);
            }
            // Results are sorted by department and then by id.
            string orderCondition = "l.DepartMent_Number,l.id";
            return SelectViewByPage(fields, whereCondition, whereCondition2, orderCondition, pageIndex, pageSize, out recordCount);
        }
        /// <summary>
        /// 获取和线路内相关的计划
        /// </summary>
        /// <param name="lineid"></param>
        /// <returns></returns>
        public List<GT_PLAN> GetDownLoadPlanByLineID(object lineid)
        {
            // Reads only id, start time and alert time for the given line, ordered by start time.
            string fields = "id,Plan_StartTime,Alert_Time";
            string whereCondition = string.Format("Line_ID='{0}'",SqlText.Escape(lineid));
            string orderCondition = "Plan_StartTime";
            return Select(fields, whereCondition, orderCondition);
        }
        /// <summary>
        /// 根据线路ID删除数据
        /// </summary>
        /// <param name="id"></param>
        public int DeleteByLineID(object id)
        {
            // A null or empty id becomes -1 so the parameter stays numeric, and the delete then
            // touches only rows whose Line_ID is -1. A non-numeric string makes Convert.ToInt64
            // throw.
            if (id == null || Convert.ToString(id) == "")
            {
                id = -1;
            }
            return helper.ExcuteCommand("DELETE FROM [GT_PLAN] WHERE [Line_ID]=@id", new SqlParameter("@id", Convert.ToInt64(id)));
        }
        /// <summary>
        /// 获取要手动添加的计划条数
        /// </summary>
        /// <returns></returns>
        public int GetFirstAddPlanCount()
        {
            // Counts the plans still flagged First_Add=0, which are the same rows
            // UpdateFirstAddFlag then sets to 1.
            return GetCount("First_Add=0", "");
        }
        /// <summary>
        /// 首次添加计划后更新标记
        /// </summary>
        public void UpdateFirstAddFlag()
        {
            // Marks every pending plan at once, so afterwards GetFirstAddPlanCount returns 0 until
            // new rows with First_Add=0 appear.
            helper.ExcuteCommand("update GT_PLAN set First_Add=1 where First_Add=0");
        }
        /// <summary>
        /// 根据模式获取计划列表
        /// </summary>
        /// <param name="plan_Mode"></param>
        /// <returns></returns>
        public List<GT_PLAN> GetListByMode(int plan_Mode)
        {
            // The mode is passed as a parameter, and results are sorted by department, line, user
            // and device.
            return Select("*", "Plan_Mode=@mode", "DepartMent_Number,Line_ID,[User_ID],Device_ID", new SqlParameter("@mode", plan_Mode));
        }
	}
}
