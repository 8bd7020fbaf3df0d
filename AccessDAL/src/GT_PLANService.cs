/*
 * Reads and maintains plan rows in an Access database through the inherited Select, GetCount,
 * Delete and helper calls. The paged view joins each plan to its department, checkpoint, device,
 * class and line rows, picks its column list by plan mode, and fills recordCount through GetCount
 * with an unaliased copy of the filter. The remaining methods filter by line, mode or the
 * First_Add flag, which GetFirstAddPlanCount counts at 0 and UpdateFirstAddFlag sets to 1.
 */
using System;
using System.Collections.Generic;
using Models;
using System.Data.OleDb;

namespace AccessDAL
{
    /// <summary>
    /// 表GT_PLAN的数据层操作
    /// </summary>
    public class GT_PLANService : CommonService<GT_PLAN>, IDAL.IGT_PLANService, IDAL.ICommonService<GT_PLAN>
    {
        /// <summary>
        /// Doubles single quotes so the value fits inside a '...' literal; null stays null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Page 1 is TOP pageSize of the filtered, ordered join; later pages drop the ids of the
        /// first (pageIndex-1)*pageSize rows in the same order and take TOP pageSize of the rest,
        /// e.g. page 2 of size 15 skips 15 rows. Access needs multiple joins nested in parentheses,
        /// hence the four opening brackets; the checkpoint table u is joined on l.User_ID.
        /// </summary>
        private List<View_GT_PLAN> SelectViewByPage(string fields, string whereCondition, string whereCondition2, string orderCondition, int pageIndex, int pageSize, out int recordCount)
        {
            if (fields == "")
            {
                fields = "*";
            }
            // recordCount covers all matching rows and is set before the page query runs.
            recordCount = GetCount(whereCondition2, "");
            using (OleDbDataReader dataReader = helper.GetDataReader(pageIndex == 1 ?
                @"SELECT TOP " + pageSize + " " + fields + @" FROM (((([GT_PLAN] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER) LEFT JOIN [GT_CHECKPOINT] u on l.User_ID=u.ID) LEFT JOIN [GT_DEVICE] v on l.Device_ID=v.ID) LEFT JOIN [GT_CLASS] c on l.Class_ID=c.ID) LEFT JOIN [GT_LINE] i on l.Line_ID=i.ID " +
                (((whereCondition != null) && (whereCondition.Length != 0)) ? (" WHERE " + whereCondition) : "") +
                (((orderCondition != null) && (orderCondition.Length != 0)) ? ((" ORDER BY " + orderCondition)) : ((" ORDER BY l.ID"))) :
                @"SELECT TOP " + pageSize + " * FROM (SELECT " + fields + @" FROM (((([GT_PLAN] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER) LEFT JOIN [GT_CHECKPOINT] u on l.User_ID=u.ID) LEFT JOIN [GT_DEVICE] v on l.Device_ID=v.ID) LEFT JOIN [GT_CLASS] c on l.Class_ID=c.ID) LEFT JOIN [GT_LINE] i on l.Line_ID=i.ID WHERE " +
                (((whereCondition != null) && (whereCondition.Length != 0)) ? ((whereCondition)) : ("")) +
                (((orderCondition != null) && (orderCondition.Length != 0)) ? ((" ORDER BY " + orderCondition)) : ((" ORDER BY l.ID"))) + ") l LEFT JOIN (" +
                                       @"SELECT TOP " + (pageIndex - 1) * pageSize + " l.ID AS IDD FROM (((([GT_PLAN] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER) LEFT JOIN [GT_CHECKPOINT] u on l.User_ID=u.ID) LEFT JOIN [GT_DEVICE] v on l.Device_ID=v.ID) LEFT JOIN [GT_CLASS] c on l.Class_ID=c.ID) LEFT JOIN [GT_LINE] i on l.Line_ID=i.ID WHERE " +
(((whereCondition != null) && (whereCondition.Length != 0)) ? ((whereCondition)) : ("")) +
(((orderCondition != null) && (orderCondition.Length != 0)) ? ((" ORDER BY " + orderCondition)) : ((" ORDER BY l.ID"))) + ") b ON l.ID=b.IDD WHERE b.IDD is null " +
(((orderCondition != null) && (orderCondition.Length != 0)) ? ((" ORDER BY " + orderCondition)) : ((" ORDER BY l.ID")))
))
            {
                return ReaderToObjects<View_GT_PLAN>(dataReader);
            }
        }


        /// <summary>
        /// 根据条件分页查询
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="departMent_Number"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<View_GT_PLAN> GetViewListByDeptAndPage(string departMent_Number, int type, int pageIndex, int pageSize, out int recordCount)
        {
            // type is the plan mode: cases 0 to 4 add mode-specific columns (class for 1,
            // Excute_Week for 2, start date and cycles for 3, Excute_Times for 4); any other value
            // keeps * and sets type to -1, so the filter becomes Plan_Mode=-1.
            string fields = "*";
            string unknowstring = Languages.MultiLanguage.GetText("NOTHING_");
            switch (type)
            {
                case 0:
                    // iif(ISNULL(...)) shows the localized NOTHING_ text when the left-joined
                    // checkpoint or device row is missing; that text is placed between quotes as
                    // is.
                    fields = "l.id,i.Line_Name,l.Plan_StartTime,l.Plan_EndTime,l.Plan_Type,l.Plan_Mode,l.Error_Time,d.DepartMent_Name,iif(ISNULL(u.CheckPoint_Name), '" + unknowstring + "', u.CheckPoint_Name) as User_Name,iif(ISNULL(v.Device_Name), '" + unknowstring + "', v.Device_Name) as Device_Name,l.DepartMent_Number";
                    break;
                case 1:
                    fields = "l.id,i.Line_Name,l.Plan_StartTime,l.Plan_EndTime,l.Plan_Type,l.Plan_Mode,l.Error_Time,d.DepartMent_Name,c.Class_Name,iif(ISNULL(u.CheckPoint_Name), '" + unknowstring + "', u.CheckPoint_Name) as User_Name,iif(ISNULL(v.Device_Name), '" + unknowstring + "', v.Device_Name) as Device_Name,l.DepartMent_Number";
                    break;
                case 2:
                    fields = "l.id,i.Line_Name,l.Plan_StartTime,l.Plan_EndTime,l.Plan_Type,l.Plan_Mode,l.Error_Time,d.DepartMent_Name,l.Excute_Week,iif(ISNULL(u.CheckPoint_Name), '" + unknowstring + "', u.CheckPoint_Name) as User_Name,iif(ISNULL(v.Device_Name), '" + unknowstring + "', v.Device_Name) as Device_Name,l.DepartMent_Number";
                    break;
                case 3:
                    fields = "l.id,i.Line_Name,l.Plan_StartTime,l.Plan_EndTime,l.Plan_Type,l.Plan_Mode,l.Error_Time,d.DepartMent_Name,l.Start_Date,l.Excute_Cycle,l.Rest_Cycle,iif(ISNULL(u.CheckPoint_Name), '" + unknowstring + "', u.CheckPoint_Name) as User_Name,iif(ISNULL(v.Device_Name), '" + unknowstring + "', v.Device_Name) as Device_Name,l.DepartMent_Number";
                    break;
                case 4:
                    fields = "l.id,i.Line_Name,l.Plan_StartTime,l.Plan_EndTime,l.Plan_Type,l.Plan_Mode,l.Error_Time,d.DepartMent_Name,iif(ISNULL(u.CheckPoint_Name), '" + unknowstring + "', u.CheckPoint_Name) as User_Name,iif(ISNULL(v.Device_Name), '" + unknowstring + "', v.Device_Name) as Device_Name,l.DepartMent_Number,l.Excute_Times";
                    break;
                default:
                    type = -1;
                    break;
            }
            string deptNumber = EscapeSql(departMent_Number);
            // Prefix match on the department number, e.g. "01" matches "0107"; the length comes
            // from the unescaped value since doubled quotes read back as one character, and
            // departMent_Number must not be null.
            string whereCondition = string.Format(@"MID(l.DepartMent_Number,1,{0})='{1}' AND l.Plan_Mode={2}", departMent_Number.Length, deptNumber, type);
            string whereCondition2 = string.Format(@"MID(DepartMent_Number,1,{0})='{1}' AND Plan_Mode={2}", departMent_Number.Length, deptNumber, type);
            // Mode 4 lists every plan with Plan_Mode 4 or above.
            if (type == 4)
            {
                whereCondition = string.Format(@"MID(l.DepartMent_Number,1,{0})='{1}' AND l.Plan_Mode>={2}", departMent_Number.Length, deptNumber, type);
                whereCondition2 = string.Format(@"MID(DepartMent_Number,1,{0})='{1}' AND Plan_Mode>={2}", departMent_Number.Length, deptNumber, type);
            }
            // Department first, then id, so the order is fixed as the exclusion paging needs.
            string orderCondition = "l.DepartMent_Number,l.id";

            return SelectViewByPage(fields, whereCondition, whereCondition2, orderCondition, pageIndex, pageSize, out   recordCount);
        }


        
        /// <summary>
        /// 根据线路ID获取下发的计划
        /// </summary>
        /// <param name="lineid"></param>
        /// <returns></returns>
        public List<GT_PLAN> GetDownLoadPlanByLineID(object lineid)
        {
            // A missing line id becomes -1 and a non-numeric one makes Convert.ToInt64 throw; only
            // start and alert times are read, earliest start first.
            if (lineid == null || Convert.ToString(lineid) == "")
            {
                lineid = -1;
            }
            string fields = "id,Plan_StartTime,Alert_Time";
            string whereCondition = string.Format("Line_ID={0}", Convert.ToInt64(lineid));
            string orderCondition = "Plan_StartTime";
            return Select(fields, whereCondition, orderCondition);
        }

        /// <summary>
        /// 获取要手动添加的计划条数
        /// </summary>
        /// <returns></returns>
        public int GetFirstAddPlanCount()
        {
            // Counts plans still at First_Add=0, the same rows UpdateFirstAddFlag sets to 1.
            string whereCondition = "First_Add=0";
            return GetCount(whereCondition, "");
        }



        /// <summary>
        /// 首次添加计划后更新标记
        /// </summary>
        public void UpdateFirstAddFlag()
        {
            // Runs straight through helper and flips every First_Add=0 row to 1 at once, so
            // GetFirstAddPlanCount then returns 0 until new unflagged rows appear.
            string sql = "update GT_PLAN set First_Add=1 where First_Add=0";
            helper.ExcuteCommand(sql);
        }

       
        /// <summary>
        /// 根据线路ID删除数据
        /// </summary>
        /// <param name="id"></param>
        public int DeleteByLineID(object id)
        {
            // A missing id becomes -1; a non-numeric one makes Convert.ToInt64 throw.
            if (id == null || Convert.ToString(id) == "")
            {
                id = -1;
            }
            string whereCondition = string.Format("[Line_ID]={0}", Convert.ToInt64(id));
            return Delete(whereCondition);
        }


        /// <summary>
        /// 根据模式获取计划列表
        /// </summary>
        /// <param name="plan_Mode"></param>
        /// <returns></returns>
        public List<GT_PLAN> GetListByMode(int plan_Mode)
        {
            string fields = "*";
            string whereCondition = "Plan_Mode=" + plan_Mode;
            // Whole rows of one mode, in order of department, line, user and device.
            string orderCondition = "DepartMent_Number,Line_ID,[User_ID],Device_ID";
            return Select(fields, whereCondition, orderCondition);
        }

    }//Class end    
}
