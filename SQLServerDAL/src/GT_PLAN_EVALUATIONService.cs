/*
 * Reads and maintains patrol plan evaluation rows. GetViewListByDeptAndPage turns a department
 * number and an optional search model into two matching WHERE clauses, one using the l. alias for
 * the joined page query and one without it for the count, and passes both to SelectViewByPage. The
 * counting, monitor and deletion methods build their own filters from the same department-prefix
 * and time-range pieces and call the inherited GetCount, Select and Delete. Text values go through
 * Quote before being placed inside quoted SQL literals, and times are written as yyyy-MM-dd
 * HH:mm:ss strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Models;
using IDAL;
using System.Data.SqlClient;
using DBUtility;
using Languages;

namespace SQLServerDAL
{
    public partial class GT_PLAN_EVALUATIONService : CommonService<GT_PLAN_EVALUATION>, IGT_PLAN_EVALUATIONService
    {
        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' literal, e.g. it's
        /// becomes it''s; null is returned unchanged and then formats as empty text.
        /// </summary>
        private static string Quote(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns one page of plan rows joined to their department and patrol data, ranked by
        /// ROW_NUMBER over orderCondition, or over l.ID when none is given. recordCount comes from
        /// whereCondition2, which is applied without the joins, so it must describe the same rows
        /// as whereCondition or the total and the pages disagree.
        /// </summary>
        private List<View_GT_PLAN_EVALUATION> SelectViewByPage(string fields, string whereCondition, string whereCondition2, string orderCondition, int pageIndex, int pageSize,out int recordCount)
        {
            if (fields == "")
            {
                fields = "*";
            }
            recordCount = GetCount(whereCondition2,"");
            List<View_GT_PLAN_EVALUATION> vs;
            string strSql = "SELECT * FROM (SELECT " + fields + ",ROW_NUMBER() OVER(";
            if (orderCondition != null && orderCondition.Length != 0)
            {
                strSql += " ORDER BY " + orderCondition;
            }
            else
            {
                strSql += " ORDER BY l.ID";
            }
            strSql += ") AS ROWNUMBER FROM [GT_Plan_Evaluation] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER LEFT JOIN [GT_PATROL_DATA] p on l.DATA_ID=p.ID ";
            if (whereCondition != null && whereCondition.Length != 0)
            {
                strSql += " WHERE " + whereCondition;
            }
            // Keeps ranks in ((pageIndex-1)*pageSize, pageIndex*pageSize]: pageIndex 3 with
            // pageSize 20 gives ROWNUMBER>40 AND ROWNUMBER<=60, rows 41 to 60, while a pageIndex
            // of 0 or below selects nothing.
            strSql = strSql + ") AS b WHERE ROWNUMBER>" + Convert.ToString((pageIndex - 1) * pageSize) + " AND ROWNUMBER<=" + Convert.ToString(pageIndex * pageSize) + " ORDER BY ROWNUMBER";

            // The reader is disposed as soon as ReaderToObjects has mapped its rows into the list.
            using (SqlDataReader rdr = helper.GetDataReader(strSql))
            {
                vs = ReaderToObjects<View_GT_PLAN_EVALUATION>(rdr);
            }
            return vs;
        }  
     
        public List<View_GT_PLAN_EVALUATION> GetViewListByDeptAndPage(string departMent_Number, PlanEvaluationSearchModel search, int pageIndex, int pageSize,out int recordCount)
        {
            // Event_Count counts GT_PATROL_EVENT rows tied to the plan's patrol data by either its
            // id or its Info_ID; when no patrol data joined, both p columns are NULL and the count
            // is 0.
            string fields = "l.id,l.Plan_StartTime,l.Plan_EndTime,l.Patrol_Time,l.Line_Name,l.Place_Name,l.Bind_User,l.User_Name,l.Bind_Device,l.Device_Name,l.Data_ID,l.Plan_State,l.Stay_Time,l.Bind_Team,l.Team_Name,l.Create_Time,l.Plan_Type,l.Plan_Mode,l.Error_Time,p.Info_ID,(select COUNT(*) from GT_PATROL_EVENT e where p.id=e.Data_ID or p.Info_ID=e.Info_ID) as Event_Count,d.DepartMent_Name";
            // Default filter: department numbers that start with the caller's number (a substring
            // of its length, so 01 matches 0102), and plans starting today between 00:00:00 and
            // 23:59:59 local time.
            string whereCondition = string.Format("substring(l.DepartMent_Number,1,{0})='{1}' AND l.Plan_StartTime>='{2}' AND l.Plan_StartTime<='{3}'", departMent_Number.Length, Quote(departMent_Number), DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00", DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59");
            string whereCondition2 = string.Format("substring(DepartMent_Number,1,{0})='{1}' AND Plan_StartTime>='{2}' AND Plan_StartTime<='{3}'", departMent_Number.Length, Quote(departMent_Number), DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00", DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59");
            string orderCondition = "l.id";
            // A search model replaces today's range with its own Plan_StartTime to Plan_EndTime
            // window on the plan start time. Only an empty string skips a text filter; a null
            // value is formatted as '' and matches empty column values.
            if (search!=null)
            {
                string whereCondition3 = "";
                string whereCondition4 = "";
                whereCondition3 = string.Format(" AND l.Plan_StartTime>='{0}' AND l.Plan_StartTime<='{1}'", search.Plan_StartTime.ToString("yyyy-MM-dd HH:mm:ss"), search.Plan_EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                whereCondition4 = string.Format(" AND Plan_StartTime>='{0}' AND Plan_StartTime<='{1}'", search.Plan_StartTime.ToString("yyyy-MM-dd HH:mm:ss"), search.Plan_EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (search.Line_Name != "")
                {
                    whereCondition3 = whereCondition3 + string.Format(" AND l.Line_Name='{0}'", Quote(search.Line_Name));
                    whereCondition4 = whereCondition4 + string.Format(" AND Line_Name='{0}'", Quote(search.Line_Name));
                }
                if (search.User_Name != "")
                {
                    // The user filter matches either the recorded user name or the bound user; the
                    // device filter below works the same way.
                    whereCondition3 = whereCondition3 + string.Format(" AND (l.User_Name='{0}' OR l.Bind_User='{1}')", Quote(search.User_Name), Quote(search.User_Name));
                    whereCondition4 = whereCondition4 + string.Format(" AND (User_Name='{0}' OR Bind_User='{1}')", Quote(search.User_Name), Quote(search.User_Name));
                }
                if (search.Place_Name != "")
                {
                    whereCondition3 = whereCondition3 + string.Format(" AND l.Place_Name='{0}'", Quote(search.Place_Name));
                    whereCondition4 = whereCondition4 + string.Format(" AND Place_Name='{0}'", Quote(search.Place_Name));
                }
                if (search.Device_Name != "")
                {
                    whereCondition3 = whereCondition3 + string.Format(" AND (l.Device_Name='{0}' OR l.Bind_Device='{1}')", Quote(search.Device_Name), Quote(search.Device_Name));
                    whereCondition4 = whereCondition4 + string.Format(" AND (Device_Name='{0}' OR Bind_Device='{1}')", Quote(search.Device_Name), Quote(search.Device_Name));
                }
                if (search.Plan_State != "")
                {
                    whereCondition3 = whereCondition3 + string.Format(" AND l.Plan_State='{0}'", Quote(search.Plan_State));
                    whereCondition4 = whereCondition4 + string.Format(" AND Plan_State='{0}'", Quote(search.Plan_State));
                }
                if (search.Plan_Type != "")
                {
                    whereCondition3 = whereCondition3 + string.Format(" AND l.Plan_Type='{0}'", Quote(search.Plan_Type));
                    whereCondition4 = whereCondition4 + string.Format(" AND Plan_Type='{0}'", Quote(search.Plan_Type));
                }
                // Plan_Mode arrives as localized display text and is mapped back to the stored
                // code 0 to 5 by comparing it with each MultiLanguage text. Text that matches none
                // of them leaves pm empty, so the filter becomes Plan_Mode=''.
                if (search.Plan_Mode!="")
                {
                    string pm = "";
                    string 正常计划 = Languages.MultiLanguage.GetText("PLANNORMAL");
                    string 班次计划 = Languages.MultiLanguage.GetText("PLANCLASS");
                    string 周计划 = Languages.MultiLanguage.GetText("PLANWEEK");
                    string 周期计划 = Languages.MultiLanguage.GetText("PLANCYCLE");
                    string 每周 = Languages.MultiLanguage.GetText("WEEKLY");
                    string 每月 = Languages.MultiLanguage.GetText("MONTHLY");                    
                    if (search.Plan_Mode == 正常计划)
                    {
                        pm = "0";
                    }
                    else if (search.Plan_Mode == 班次计划)
                    {
                        pm = "1";
                    }
                    else if (search.Plan_Mode == 周计划)
                    {
                        pm = "2";
                    }
                    else if (search.Plan_Mode == 周期计划)
                    {
                        pm = "3";
                    }
                    else if (search.Plan_Mode == 每周)
                    {
                        pm = "4";
                    }
                    else if (search.Plan_Mode == 每月)
                    {
                        pm = "5";
                    }
                    whereCondition3 = whereCondition3 + string.Format(" AND l.Plan_Mode='{0}'", pm);
                    whereCondition4 = whereCondition4 + string.Format(" AND Plan_Mode='{0}'", pm);
                }                 
                // Rebuilt from the department prefix plus the accumulated clauses, so the default
                // today range is dropped whenever a search is given.
                whereCondition = string.Format("substring(l.DepartMent_Number,1,{0})='{1}'" + whereCondition3, departMent_Number.Length, Quote(departMent_Number));
                whereCondition2 = string.Format("substring(DepartMent_Number,1,{0})='{1}'" + whereCondition4, departMent_Number.Length, Quote(departMent_Number));
                orderCondition = "l.id";
            }
           
            return SelectViewByPage(fields, whereCondition, whereCondition2, orderCondition, pageIndex, pageSize,out recordCount);
        }           
        /// <summary>
        /// Counts plans in the chart period whose department number starts with the given one (via
        /// LIKE 'x%'), optionally narrowed by line and user, in exactly the given state. An empty
        /// state still adds Plan_State=''.
        /// </summary>
        public int GetCountByState(string departMent_Number, ChartSearchModel search, string state)
        {
            string strWhere = string.Format("DepartMent_Number like '{1}%' AND Plan_StartTime>='{2}' AND Plan_StartTime<='{3}'", departMent_Number.Length, Quote(departMent_Number), search.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), search.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
            if (search.Line_Name != "")
            {
                strWhere = strWhere + string.Format(" AND Line_Name='{0}'", Quote(search.Line_Name));
            }
            if (search.User_Name != "")
            {
                strWhere = strWhere + string.Format(" AND (User_Name='{0}' OR Bind_User='{1}')", Quote(search.User_Name), Quote(search.User_Name));
            }
            strWhere = strWhere + string.Format(" AND Plan_State='{0}'", Quote(state));
            return GetCount(strWhere, "");
        }
        /// <summary>
        /// Same count for the map view, but it matches the prefix with substring, filters by place
        /// instead of user, and adds no state filter when state is empty, so "" counts plans in
        /// every state.
        /// </summary>
        public int GetCountByState(string departMent_Number, MapShowSearchModel search, string state)
        {
            string strWhere = string.Format("substring(DepartMent_Number,1,{0})='{1}' AND Plan_StartTime>='{2}' AND Plan_StartTime<='{3}'", departMent_Number.Length, Quote(departMent_Number), search.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), search.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
            if (search.Line_Name != "")
            {
                strWhere = strWhere + string.Format(" AND Line_Name='{0}'", Quote(search.Line_Name));
            }
            if (search.Place_Name != "")
            {
                strWhere = strWhere + string.Format(" AND Place_Name='{0}'", Quote(search.Place_Name));
            }
            if (state!="")
            {
                strWhere = strWhere + string.Format(" AND Plan_State='{0}'", Quote(state));
            }           
            return GetCount(strWhere, "");
        }
        /// <summary>
        /// Finds a plan whose start/end window contains the current moment, within the department
        /// prefix and the optional line and place. With several matches the lowest id comes first,
        /// and null is returned when none match.
        /// </summary>
        public GT_PLAN_EVALUATION GetOneByMonitor(string departMent_Number, MapMonitorSearchModel search)
        {
            string fields = "*";
            string whereCondition = string.Format("substring(DepartMent_Number,1,{0})='{1}' AND Plan_StartTime<='{2}' AND Plan_EndTime>='{3}'", departMent_Number.Length, Quote(departMent_Number), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            if (search.Line_Name != "")
            {
                whereCondition = whereCondition + string.Format(" AND Line_Name='{0}'", Quote(search.Line_Name));
            }
            if (search.Place_Name != "")
            {
                whereCondition = whereCondition + string.Format(" AND Place_Name='{0}'", Quote(search.Place_Name));
            }          
            string orderCondition = "id";
            return Select(fields, whereCondition, orderCondition).FirstOrDefault();
        }
        /// <summary>
        /// Counts plans whose Plan_EndTime is at or before time, the same set DeleteDataByTime
        /// removes when start is null.
        /// </summary>
        public int GetCountByTime(DateTime time)
        {
            string strWhere = string.Format("Plan_EndTime<='{0}'", time.ToString("yyyy-MM-dd HH:mm:ss"));
            return GetCount(strWhere, "");
        }
        /// <summary>
        /// With no start, deletes every plan ending at or before end; with a start, only plans
        /// whose Plan_EndTime lies in [start, end], both bounds inclusive. Returns whatever the
        /// inherited Delete reports.
        /// </summary>
        public int DeleteDataByTime(DateTime? start, DateTime end)
        {
            string strWhere = string.Format("Plan_EndTime<='{0}'", end.ToString("yyyy-MM-dd HH:mm:ss"));
            if (start.HasValue)
            {
                strWhere = string.Format("Plan_EndTime>='{0}' AND Plan_EndTime<='{1}'", Convert.ToDateTime(start).ToString("yyyy-MM-dd HH:mm:ss"), end.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            return Delete(strWhere);
        }
    }
}
