/*
 * Reads, counts, creates and deletes plan-evaluation records in an Access database over OLE DB,
 * building every statement as SQL text. It uses members inherited from CommonService (GetCount,
 * Select, Delete, helper and ReaderToObjects) to run that SQL. The query methods share one
 * pattern: match the department as a code prefix, add a time window, append optional search
 * filters, then pass the WHERE text to an inherited helper. When Languages.MultiLanguage.culture
 * is "th-TH", date literals are written as quoted strings instead of #...# literals. The
 * CreatePlanEvaluation overloads insert new rows from GT_PLAN whose state starts as the localized
 * "MISS" text, which PlanEvaluation later looks up.
 */
using IDAL;
using Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;

namespace AccessDAL
{
    /// <summary>
    /// Gets its generic single-table operations from CommonService&lt;GT_PLAN_EVALUATION&gt;. The
    /// methods below add joined views, paging and the SQL that generates and matches plan rows.
    /// </summary>
    public class GT_PLAN_EVALUATIONService : CommonService<GT_PLAN_EVALUATION>, IGT_PLAN_EVALUATIONService
    {
        /// <summary>
        /// Emulates OFFSET paging, which Access SQL lacks. Page 1 is a plain TOP pageSize. Later
        /// pages first select the filtered, ordered rows, then LEFT JOIN them to the IDs of all
        /// earlier pages and keep only rows with no match. Example: pageIndex 3 and pageSize 20
        /// exclude the first 40 IDs and take TOP 20 of the rest, giving rows 41–60. whereCondition
        /// must use the aliases l, d and p. whereCondition2 must use bare column names, because it
        /// is only used for the count.
        /// </summary>
        private List<View_GT_PLAN_EVALUATION> SelectViewByPage(string fields, string whereCondition, string whereCondition2, string orderCondition, int pageIndex, int pageSize, out int recordCount)
        {
            // Only the empty string falls back to all columns; a null fields value is passed
            // through unchanged.
            if (fields == "")
            {
                fields = "*";
            }
            // The total comes from the base table through GetCount with the unaliased condition,
            // so recordCount covers the whole filtered set, not just this page.
            recordCount = GetCount(whereCondition2, "");
            List<View_GT_PLAN_EVALUATION> list;
            string sql = "";
            if (pageIndex == 1)
            {
                // Access needs the nested joins in parentheses. The department join supplies
                // DepartMent_Name and the patrol-data join supplies Info_ID.
                sql = "SELECT TOP " + pageSize + " " + fields + " FROM ([GT_Plan_Evaluation] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER) LEFT JOIN [GT_PATROL_DATA] p on l.DATA_ID=p.ID ";
                if (whereCondition != null && whereCondition.Length != 0)
                {
                    sql += " WHERE " + whereCondition;
                }
                if (orderCondition != null && orderCondition.Length != 0)
                {
                    sql += " ORDER BY " + orderCondition;
                }
                else
                {
                    // Falls back to ordering by ID when no order is given, so consecutive pages
                    // cut the same sequence.
                    sql += " ORDER BY l.ID";
                }
            }
            else
            {
                // Unlike page 1, WHERE is written here unconditionally, so the later-page path
                // needs a non-empty whereCondition. The caller in this class always supplies one.
                sql = "SELECT TOP "+ pageSize + " * FROM (SELECT " + fields + " FROM ([GT_Plan_Evaluation] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER) LEFT JOIN [GT_PATROL_DATA] p on l.DATA_ID=p.ID WHERE ";
                if (whereCondition != null && whereCondition.Length != 0)
                {
                    sql += whereCondition;
                }
                if (orderCondition != null && orderCondition.Length != 0)
                {
                    sql += " ORDER BY " + orderCondition;
                }
                else
                {
                    sql += " ORDER BY l.ID";
                }
                // The derived table is aliased l again, so the outer "l.ID" join and the default
                // "ORDER BY l.ID" still resolve against it.
                sql += ") l LEFT JOIN (";
                // The skip list must use the same joins, filter and order as the page query.
                // Otherwise the excluded IDs would not be exactly the rows shown on earlier pages.
                sql = sql + "SELECT TOP " + (pageIndex - 1) * pageSize + " l.ID AS IDD FROM ([GT_Plan_Evaluation] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER) LEFT JOIN [GT_PATROL_DATA] p on l.DATA_ID=p.ID WHERE ";
                if (whereCondition != null && whereCondition.Length != 0)
                {
                    sql += whereCondition;
                }
                if (orderCondition != null && orderCondition.Length != 0)
                {
                    sql += " ORDER BY " + orderCondition;
                }
                else
                {
                    sql += " ORDER BY l.ID";
                }
                // Keeps only rows whose ID found no partner in the skip list, which are the rows
                // after the earlier pages.
                sql += ") b ON l.ID=b.IDD WHERE b.IDD is null ";
                if (orderCondition != null && orderCondition.Length != 0)
                {
                    sql += " ORDER BY " + orderCondition;
                }
                else
                {
                    sql += " ORDER BY l.ID";
                }
            }
            // The reader is disposed as soon as ReaderToObjects has mapped its rows into the list.
            using (OleDbDataReader dr = helper.GetDataReader(sql))
            {
                list = ReaderToObjects<View_GT_PLAN_EVALUATION>(dr);
            }
            return list;
        }

        /// <summary>
        /// 使用分页方式获取视图列表
        /// </summary>
        /// <param name="departMent_Number">部门编码</param>
        /// <param name="search">搜索条件</param>
        /// <param name="pageIndex">当前页数</param>
        /// <param name="pageSize">每页多少行</param>
        /// <param name="recordCount">查出是记录数</param>
        /// <returns>返回实体列表</returns>
        public List<View_GT_PLAN_EVALUATION> GetViewListByDeptAndPage(string departMent_Number,PlanEvaluationSearchModel search, int pageIndex, int pageSize, out int recordCount)
        {
            // Column list for the joined query. Besides the evaluation columns it pulls Info_ID
            // from patrol data and DepartMent_Name from the department table.
            string fields = "l.id,l.Plan_StartTime,l.Plan_EndTime,l.Patrol_Time,l.Line_Name,l.Place_Name,l.Bind_User,l.User_Name,l.Bind_Device,l.Device_Name,l.Data_ID,l.Plan_State,l.Stay_Time,l.Bind_Team,l.Team_Name,l.Create_Time,l.Plan_Type,l.Plan_Mode,l.Error_Time,p.Info_ID,d.DepartMent_Name";
            // The default filter is the given department and any code that starts with it (e.g.
            // "01" matches "01" and "0103"), limited to plans starting today. whereCondition2
            // repeats the same filter without aliases for the count. A null departMent_Number
            // fails here at .Length.
            string whereCondition = string.Format("MID(l.DepartMent_Number,1,{0})='{1}' AND l.Plan_StartTime>=#{2}# AND l.Plan_StartTime<=#{3}#", departMent_Number.Length, EscapeSql(departMent_Number), DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00", DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59");
            string whereCondition2 = string.Format("MID(DepartMent_Number,1,{0})='{1}' AND Plan_StartTime>=#{2}# AND Plan_StartTime<=#{3}#", departMent_Number.Length, EscapeSql(departMent_Number), DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00", DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59");
            // Under th-TH the same window is written with quoted date strings instead of Access
            // #date# literals. Every date filter in this class switches the same way.
            if (Languages.MultiLanguage.culture == "th-TH")
            {
                whereCondition = string.Format("MID(l.DepartMent_Number,1,{0})='{1}' AND l.Plan_StartTime>='{2}' AND l.Plan_StartTime<='{3}'", departMent_Number.Length, EscapeSql(departMent_Number), DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00", DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59");
                whereCondition2 = string.Format("MID(DepartMent_Number,1,{0})='{1}' AND Plan_StartTime>='{2}' AND Plan_StartTime<='{3}'", departMent_Number.Length, EscapeSql(departMent_Number), DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00", DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59");
            }
            string orderCondition = "l.id";
            // With a search model, today's window is replaced entirely by the search range plus
            // whichever optional filters are set.
            if (search != null)
            {
                string whereCondition3 = "";
                string whereCondition4 = "";
                // Both bounds apply to Plan_StartTime: the search's Plan_EndTime limits when a
                // plan may start, not when it ends.
                whereCondition3 = string.Format(" AND l.Plan_StartTime>=#{0}# AND l.Plan_StartTime<=#{1}#", search.Plan_StartTime.ToString("yyyy-MM-dd HH:mm:ss"), search.Plan_EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                whereCondition4 = string.Format(" AND Plan_StartTime>=#{0}# AND Plan_StartTime<=#{1}#", search.Plan_StartTime.ToString("yyyy-MM-dd HH:mm:ss"), search.Plan_EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Languages.MultiLanguage.culture == "th-TH")
                {
                    whereCondition3 = string.Format(" AND l.Plan_StartTime>='{0}' AND l.Plan_StartTime<='{1}'", search.Plan_StartTime.ToString("yyyy-MM-dd HH:mm:ss"), search.Plan_EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    whereCondition4 = string.Format(" AND Plan_StartTime>='{0}' AND Plan_StartTime<='{1}'", search.Plan_StartTime.ToString("yyyy-MM-dd HH:mm:ss"), search.Plan_EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                }
                // Only an empty string skips a filter. A null value passes the check, and
                // EscapeSql(null) formats as nothing, which produces a filter on ''.
                if (search.Line_Name != "")
                {
                    whereCondition3 = whereCondition3 + string.Format(" AND l.Line_Name='{0}'", EscapeSql(search.Line_Name));
                    whereCondition4 = whereCondition4 + string.Format(" AND Line_Name='{0}'", EscapeSql(search.Line_Name));
                }
                if (search.User_Name != "")
                {
                    // The user name is matched against either the actual user or the user bound to
                    // the plan. Device name is handled the same way below.
                    whereCondition3 = whereCondition3 + string.Format(" AND (l.User_Name='{0}' OR l.Bind_User='{1}')", EscapeSql(search.User_Name), EscapeSql(search.User_Name));
                    whereCondition4 = whereCondition4 + string.Format(" AND (User_Name='{0}' OR Bind_User='{1}')", EscapeSql(search.User_Name), EscapeSql(search.User_Name));
                }
                if (search.Place_Name != "")
                {
                    whereCondition3 = whereCondition3 + string.Format(" AND l.Place_Name='{0}'", EscapeSql(search.Place_Name));
                    whereCondition4 = whereCondition4 + string.Format(" AND Place_Name='{0}'", EscapeSql(search.Place_Name));
                }
                if (search.Device_Name != "")
                {
                    whereCondition3 = whereCondition3 + string.Format(" AND (l.Device_Name='{0}' OR l.Bind_Device='{1}')", EscapeSql(search.Device_Name), EscapeSql(search.Device_Name));
                    whereCondition4 = whereCondition4 + string.Format(" AND (Device_Name='{0}' OR Bind_Device='{1}')", EscapeSql(search.Device_Name), EscapeSql(search.Device_Name));
                }
                if (search.Plan_State != "")
                {
                    whereCondition3 = whereCondition3 + string.Format(" AND l.Plan_State='{0}'", EscapeSql(search.Plan_State));
                    whereCondition4 = whereCondition4 + string.Format(" AND Plan_State='{0}'", EscapeSql(search.Plan_State));
                }
                if (search.Plan_Type != "")
                {
                    whereCondition3 = whereCondition3 + string.Format(" AND l.Plan_Type='{0}'", EscapeSql(search.Plan_Type));
                    whereCondition4 = whereCondition4 + string.Format(" AND Plan_Type='{0}'", EscapeSql(search.Plan_Type));
                }
                // The mode is stored as a number, but the search carries localized display text.
                // The text is compared with each label from MultiLanguage.GetText and mapped to
                // 0–5 (e.g. text equal to the "PLANWEEK" label becomes 2). Text that matches no
                // label stays "-1" and so filters on mode -1. The mapped value is always one of
                // these fixed literals, so it is inserted unquoted.
                if (search.Plan_Mode != "")
                {
                    string mode = "-1";
                    string normal = Languages.MultiLanguage.GetText("PLANNORMAL");
                    string classmode = Languages.MultiLanguage.GetText("PLANCLASS");
                    string weekmode = Languages.MultiLanguage.GetText("PLANWEEK");
                    string cyclemode = Languages.MultiLanguage.GetText("PLANCYCLE");
                    string week = Languages.MultiLanguage.GetText("WEEKLY");
                    string month = Languages.MultiLanguage.GetText("MONTHLY");
                    if (search.Plan_Mode == normal)
                    {
                        mode = "0";
                    }
                    else if (search.Plan_Mode == classmode)
                    {
                        mode = "1";
                    }
                    else if (search.Plan_Mode == weekmode)
                    {
                        mode = "2";
                    }
                    else if (search.Plan_Mode == cyclemode)
                    {
                        mode = "3";
                    }
                    else if (search.Plan_Mode == week)
                    {
                        mode = "4";
                    }
                    else if (search.Plan_Mode == month)
                    {
                        mode = "5";
                    }
                    whereCondition3 = whereCondition3 + string.Format(" AND l.Plan_Mode={0}", mode);
                    whereCondition4 = whereCondition4 + string.Format(" AND Plan_Mode={0}", mode);
                }
                // Rebuilds both conditions from the department prefix plus the accumulated search
                // clauses, dropping today's window built earlier.
                whereCondition = string.Format("MID(l.DepartMent_Number,1,{0})='{1}'" + whereCondition3, departMent_Number.Length, EscapeSql(departMent_Number));
                whereCondition2 = string.Format("MID(DepartMent_Number,1,{0})='{1}'" + whereCondition4, departMent_Number.Length, EscapeSql(departMent_Number));
                orderCondition = "l.id";
            }
            // Both condition strings go to the pager: the aliased one for the joined select and
            // the bare one for the count.
            return this.SelectViewByPage(fields, whereCondition, whereCondition2, orderCondition, pageIndex, pageSize, out recordCount);
        }

        /// <summary>
        /// 获取某个状态下的任务数量
        /// </summary>
        /// <param name="departMent_Number">部门编码</param>
        /// <param name="search">搜索条件</param>
        /// <param name="state">状态</param>
        /// <returns>返回数量</returns>
        public int GetCountByState(string departMent_Number, ChartSearchModel search, string state)
        {
            // Counts the department's plans whose start falls inside the chart search range. This
            // overload requires search to be non-null.
            string whereCondition = string.Format("MID(DepartMent_Number,1,{0})='{1}' AND Plan_StartTime>=#{2}# AND Plan_StartTime<=#{3}#", departMent_Number.Length, EscapeSql(departMent_Number), search.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), search.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
            if (Languages.MultiLanguage.culture == "th-TH")
            {
                whereCondition = string.Format("MID(DepartMent_Number,1,{0})='{1}' AND Plan_StartTime>='{2}' AND Plan_StartTime<='{3}'", departMent_Number.Length, EscapeSql(departMent_Number), search.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), search.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            if (search.Line_Name != "")
            {
                whereCondition = whereCondition + string.Format(" AND Line_Name='{0}'", EscapeSql(search.Line_Name));
            }
            if (search.User_Name != "")
            {
                whereCondition = whereCondition + string.Format(" AND (User_Name='{0}' OR Bind_User='{1}')", EscapeSql(search.User_Name), EscapeSql(search.User_Name));
            }
            // The state filter is always added here, unlike the map overload. An empty state
            // therefore counts only rows whose Plan_State is ''.
            whereCondition = whereCondition + string.Format(" AND Plan_State='{0}'", EscapeSql(state));
            string orderCondition = "";
            // GetCount receives an empty order string because ordering does not matter for a
            // count.
            return GetCount(whereCondition, orderCondition);
        }

        /// <summary>
        /// 获取某个状态下的任务数量
        /// </summary>
        /// <param name="departMent_Number">部门编码</param>
        /// <param name="search">搜索条件</param>
        /// <param name="state">状态</param>
        /// <returns>返回数量</returns>
        public int GetCountByState(string departMent_Number, MapShowSearchModel search, string state)
        {
            // Same department-prefix and start-time window as the chart overload, but the optional
            // filters are line and place.
            string whereCondition = string.Format("MID(DepartMent_Number,1,{0})='{1}' AND Plan_StartTime>=#{2}# AND Plan_StartTime<=#{3}#", departMent_Number.Length, EscapeSql(departMent_Number), search.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), search.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
            if (Languages.MultiLanguage.culture == "th-TH")
            {
                whereCondition = string.Format("MID(DepartMent_Number,1,{0})='{1}' AND Plan_StartTime>='{2}' AND Plan_StartTime<='{3}'", departMent_Number.Length, EscapeSql(departMent_Number), search.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), search.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            if (search.Line_Name != "")
            {
                whereCondition = whereCondition + string.Format(" AND Line_Name='{0}'", EscapeSql(search.Line_Name));
            }
            if (search.Place_Name != "")
            {
                whereCondition = whereCondition + string.Format(" AND Place_Name='{0}'", EscapeSql(search.Place_Name));
            }
            // An empty state leaves Plan_State unfiltered, so the result is the total for all
            // states in the range.
            if (state != "")
            {
                whereCondition = whereCondition + string.Format(" AND Plan_State='{0}'", EscapeSql(state));
            }
            string orderCondition = "";
            return GetCount(whereCondition, orderCondition);
        }

        /// <summary>
        /// 获取监控任务
        /// </summary>
        /// <param name="departMent_Number">部门编码</param>
        /// <param name="search">搜索条件</param>
        /// <returns>返回一条数据</returns>
        public GT_PLAN_EVALUATION GetOneByMonitor(string departMent_Number,MapMonitorSearchModel search)
        {
            string fields="*";
            // Both placeholders get the current time, selecting plans whose window contains this
            // moment.
            string whereCondition = string.Format("MID(DepartMent_Number,1,{0})='{1}' AND Plan_StartTime<=#{2}# AND Plan_EndTime>=#{3}#", departMent_Number.Length, EscapeSql(departMent_Number), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            if (Languages.MultiLanguage.culture == "th-TH")
            {
                whereCondition = string.Format("MID(DepartMent_Number,1,{0})='{1}' AND Plan_StartTime<='{2}' AND Plan_EndTime>='{3}'", departMent_Number.Length, EscapeSql(departMent_Number), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            if (search.Line_Name != "")
            {
                whereCondition = whereCondition + string.Format(" AND Line_Name='{0}'", EscapeSql(search.Line_Name));
            }
            if (search.Place_Name != "")
            {
                whereCondition = whereCondition + string.Format(" AND Place_Name='{0}'", EscapeSql(search.Place_Name));
            }
            // Ordering by id and taking FirstOrDefault returns the lowest-id active plan, or null
            // when none matches.
            string orderCondition = "id";
            return this.Select(fields, whereCondition, orderCondition).FirstOrDefault();
        }

        /// <summary>
        /// 创建任务考核结果—普通、班次、星期、周期巡更
        /// </summary>
        /// <param name="date">日期</param>
        /// <param name="first_add">是否是第一次巡更方案加入</param>
        public void CreatePlanEvaluation(string date,bool first_add)
        {
            // Every generated row starts in this localized state. PlanEvaluation with miss=true
            // later searches for the same text, so both must resolve it in the same language.
            string miss = Languages.MultiLanguage.GetText("MISS");//错过巡更
            string sql = "";
            // Normalizes the input to yyyy-MM-dd for the SQL literals. Text that
            // Convert.ToDateTime cannot parse throws before any insert runs.
            date = Convert.ToDateTime(date).ToString("yyyy-MM-dd");
            string whereCondition = "";
            // For a first-time add, only plans still marked First_Add=0 are copied; otherwise
            // every plan of each mode is copied.
            if (first_add)//第一次把巡更方案加入考核结果
            {
                whereCondition = " and First_Add=0";
            }
            sql = "insert into GT_PLAN_EVALUATION (Plan_StartTime,Plan_EndTime,Line_Name,Place_Name,Bind_User,Bind_Device,Plan_State,Stay_Time,Bind_Team,Create_Time,DepartMent_Number,Plan_Type,Line_Order,Plan_Mode,Plan_id,Dflag,Error_Time,Plan_Times) select '"
                + date + " '+p.Plan_StartTime+':00',iif(p.Plan_EndTime<=p.Plan_StartTime,'"
                + Convert.ToDateTime(date).AddDays(1).ToString("yyyy-MM-dd") + " '+p.Plan_EndTime+':00','"
                + date + " '+p.Plan_EndTime+':00'),a.Line_Name,d.CheckPoint_Name,b.CheckPoint_Name,c.Device_Name,'"
                + miss + "',0,null,'"
                + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',p.DepartMent_Number,p.Plan_Type,l.Line_Order,p.Plan_Mode,p.id,0,p.Error_Time,1 " +
                "from ((((GT_PLAN p left join GT_LINE_EXTD l on p.Line_ID=l.Line_ID) left join GT_LINE a on p.Line_ID=a.ID) left join GT_CHECKPOINT b on p.[User_ID]=b.ID) left join GT_DEVICE c on p.Device_ID=c.ID) left join GT_CHECKPOINT d on l.Place_ID=d.ID where p.Plan_Mode=0"+whereCondition+" order by p.DepartMent_Number,a.Line_Name,p.Plan_StartTime,p.[User_ID],p.Device_ID,l.Line_Order";
            // Runs the normal-mode (0) insert built above: one row per checkpoint in the plan's
            // line, with times taken from the plan's "HH:mm" text plus ":00". When the end time is
            // not after the start (e.g. 22:00–06:00), the iif moves the end to 06:00:00 of the
            // next day. Stay_Time is 0, Bind_Team is null, Dflag is 0 and Plan_Times is 1.
            helper.ExcuteCommand(sql);//新增

            //班次巡更
            sql = "insert into GT_PLAN_EVALUATION (Plan_StartTime,Plan_EndTime,Line_Name,Place_Name,Bind_User,Bind_Device,Plan_State,Stay_Time,Bind_Team,Create_Time,DepartMent_Number,Plan_Type,Line_Order,Plan_Mode,Plan_id,Dflag,Error_Time,Plan_Times) select '"
                + date + " '+p.Plan_StartTime+':00',iif(p.Plan_EndTime<=p.Plan_StartTime,'"
                + Convert.ToDateTime(date).AddDays(1).ToString("yyyy-MM-dd") + " '+p.Plan_EndTime+':00','"
                + date + " '+p.Plan_EndTime+':00') ,a.Line_Name,d.CheckPoint_Name,b.CheckPoint_Name,c.Device_Name,'"
                + miss + "',0,e.Team_Name,'"
                + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',p.DepartMent_Number,p.Plan_Type,l.Line_Order,p.Plan_Mode,p.id,0,p.Error_Time,1 "
                + "from ((((((GT_PLAN p left join GT_SCHEDULING s on p.DepartMent_Number=s.DepartMent_Number) left join GT_LINE_EXTD l on p.Line_ID=l.Line_ID) left join GT_LINE a on p.Line_ID=a.ID) left join GT_CHECKPOINT b on p.[User_ID]=b.ID) left join GT_DEVICE c on p.Device_ID=c.ID) left join GT_CHECKPOINT d on l.Place_ID=d.ID) left join GT_Team e on s.Team_ID=e.ID where p.Plan_Mode=1"
                + whereCondition + " and datediff(\"d\",'" + date + "',s.Scheduling_Date) mod (select COUNT(Scheduling_Date) from (select DISTINCT(Scheduling_Date),DepartMent_Number  from GT_SCHEDULING) where DepartMent_Number=s.DepartMent_Number)=0 and s.Class_ID=p.Class_ID order by p.DepartMent_Number,a.Line_Name,p.Plan_StartTime,p.[User_ID],p.Device_ID,l.Line_Order";
            // Runs the shift-mode (1) insert. The department's schedule dates are treated as a
            // repeating cycle: a schedule row applies when its date minus the target date is
            // divisible by the number of distinct schedule dates. Example: four dates on days 0–3
            // and target day 9 give offsets −9…−6, and only −8 divides by 4, so day 1's row
            // applies. Its Class_ID must equal the plan's, and its team fills Bind_Team.
            helper.ExcuteCommand(sql);//新增

            //星期巡更
            sql = "insert into GT_PLAN_EVALUATION (Plan_StartTime,Plan_EndTime,Line_Name,Place_Name,Bind_User,Bind_Device,Plan_State,Stay_Time,Bind_Team,Create_Time,DepartMent_Number,Plan_Type,Line_Order,Plan_Mode,Plan_id,Dflag,Error_Time,Plan_Times) select '"
                + date + " '+p.Plan_StartTime+':00',iif(p.Plan_EndTime<=p.Plan_StartTime,'"
                + Convert.ToDateTime(date).AddDays(1).ToString("yyyy-MM-dd") + " '+p.Plan_EndTime+':00','"
                + date + " '+p.Plan_EndTime+':00') ,a.Line_Name,d.CheckPoint_Name,b.CheckPoint_Name,c.Device_Name,'"
                + miss + "',0,null,'"
                + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',p.DepartMent_Number,p.Plan_Type,l.Line_Order,p.Plan_Mode,p.id,0,p.Error_Time,1 "
                + "from ((((GT_PLAN p left join GT_LINE_EXTD l on p.Line_ID=l.Line_ID) left join GT_LINE a on p.Line_ID=a.ID) left join GT_CHECKPOINT b on p.[User_ID]=b.ID) left join GT_DEVICE c on p.Device_ID=c.ID) left join GT_CHECKPOINT d on l.Place_ID=d.ID where p.Plan_Mode=2"
                + whereCondition + " and p.Excute_Week like '%" + (int)Convert.ToDateTime(date).DayOfWeek + "%' order by p.DepartMent_Number,a.Line_Name,p.Plan_StartTime,p.[User_ID],p.Device_ID,l.Line_Order";
            // Runs the weekly-mode (2) insert. DayOfWeek is numbered 0 for Sunday to 6 for
            // Saturday, and a plan qualifies when its Excute_Week text contains that digit
            // (Wednesday → LIKE '%3%').
            helper.ExcuteCommand(sql);//新增

            //周期巡更
            sql = "insert into GT_PLAN_EVALUATION (Plan_StartTime,Plan_EndTime,Line_Name,Place_Name,Bind_User,Bind_Device,Plan_State,Stay_Time,Bind_Team,Create_Time,DepartMent_Number,Plan_Type,Line_Order,Plan_Mode,Plan_id,Dflag,Error_Time,Plan_Times) select '"
                + date + " '+p.Plan_StartTime+':00',iif(p.Plan_EndTime<=p.Plan_StartTime,'"
                + Convert.ToDateTime(date).AddDays(1).ToString("yyyy-MM-dd") + " '+p.Plan_EndTime+':00','"
                + date + " '+p.Plan_EndTime+':00') ,a.Line_Name,d.CheckPoint_Name,b.CheckPoint_Name,c.Device_Name,'"
                + miss + "',0,null,'"
                + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',p.DepartMent_Number,p.Plan_Type,l.Line_Order,p.Plan_Mode,p.id,0,p.Error_Time,1 "
                + "from ((((GT_PLAN p left join GT_LINE_EXTD l on p.Line_ID=l.Line_ID) left join GT_LINE a on p.Line_ID=a.ID) left join GT_CHECKPOINT b on p.[User_ID]=b.ID) left join GT_DEVICE c on p.Device_ID=c.ID) left join GT_CHECKPOINT d on l.Place_ID=d.ID where p.Plan_Mode=3"
                + whereCondition + " and datediff(\"d\",p.[Start_Date],'" + date + "')>=0 and datediff(\"d\",p.[Start_Date],'" + date + "') mod (p.Rest_Cycle+p.Excute_Cycle)<p.Excute_Cycle order by p.DepartMent_Number,a.Line_Name,p.Plan_StartTime,p.[User_ID],p.Device_ID,l.Line_Order";
            // Runs the cycle-mode (3) insert. With d = days since Start_Date, the plan qualifies
            // when d ≥ 0 and d mod (Rest_Cycle + Excute_Cycle) < Excute_Cycle. Example:
            // Excute_Cycle 3 and Rest_Cycle 2 make days 0–2 active, days 3–4 rest, and day 5
            // active again.
            helper.ExcuteCommand(sql);//新增
        }

        /// <summary>
        /// 创建任务考核结果
        /// </summary>
        /// <param name="date">日期</param>
        /// <param name="list">巡更方案列表</param>
        /// <param name="plan_mode">巡更方案模式</param>
        /// <param name="first_add">是否是第一次巡更方案加入</param>
        public void CreatePlanEvaluation(string date,List<GT_PLAN> list, int plan_mode,bool first_add)
        {
            // Same initial "missed" state as the per-day overload, so PlanEvaluation can find
            // these rows too.
            string miss = Languages.MultiLanguage.GetText("MISS");//错过巡更
            string sql;
            // Normalizes the date as in the other overload; unparsable text throws before any
            // insert.
            date = Convert.ToDateTime(date).ToString("yyyy-MM-dd");
            string whereCondition = "";
            // Here the flag is qualified as p.First_Add because the statements below join several
            // tables. On a first-time add, the date is also moved back to the start of its week or
            // month.
            if (first_add)//第一次把巡更方案加入考核结果
            {
                whereCondition = " and p.First_Add=0";
                if (plan_mode == 4)
                {
                    // This treats Monday as the first day: Wednesday (3) moves back 2 days, Sunday
                    // (0) back 6.
                    date = Convert.ToDateTime(date).AddDays(-(((int)Convert.ToDateTime(date).DayOfWeek + 6) % 7)).ToString("yyyy-MM-dd");
                }
                else
                {
                    // Steps back to the first of the month (e.g. day 17 moves back 16 days to day
                    // 1). Without first_add, the given date is used unchanged as the period start.
                    date = Convert.ToDateTime(date).AddDays(-(Convert.ToDateTime(date).Day-1)).ToString("yyyy-MM-dd");
                }
            }
            // Mode 4 builds a seven-day window from the period start at 00:00:00 to six days later
            // at 23:59:59. Any other mode value takes the monthly branch.
            if (plan_mode == 4)
            {
                // Each plan in the list gets Excute_Times inserts, numbered 1 to Excute_Times in
                // Plan_Times. A count of 0 inserts nothing. Example: Excute_Times 3 produces three
                // copies of the plan's checkpoint rows, numbered 1, 2 and 3.
                for (var i = 0; i < list.Count; i++)
                {
                    for (var j = 0; j < list[i].Excute_Times; j++)
                    {
                        // Only the id and the repeat count come from the list. Line, place, user,
                        // device and other columns are read again from the database through p.id.
                        sql = "insert into GT_PLAN_EVALUATION (Plan_StartTime,Plan_EndTime,Line_Name,Place_Name,Bind_User,Bind_Device,Plan_State,Stay_Time,Bind_Team,Create_Time,DepartMent_Number,Plan_Type,Line_Order,Plan_Mode,Plan_id,Dflag,Error_Time,Plan_Times) select '"
                        + date + " 00:00:00','" + Convert.ToDateTime(date).AddDays(6).ToString("yyyy-MM-dd") + " 23:59:59',a.Line_Name,d.CheckPoint_Name,b.CheckPoint_Name,c.Device_Name,'"
                        + miss + "',0,null,'"
                        + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',p.DepartMent_Number,p.Plan_Type,l.Line_Order,p.Plan_Mode,p.id,0,p.Error_Time,"
                        + (j + 1) + " from ((((GT_PLAN p left join GT_LINE_EXTD l on p.Line_ID=l.Line_ID) left join GT_LINE a on p.Line_ID=a.ID) left join GT_CHECKPOINT b on p.[User_ID]=b.ID) left join GT_DEVICE c on p.Device_ID=c.ID) left join GT_CHECKPOINT d on l.Place_ID=d.ID where p.id=" + list[i].id + whereCondition + " order by l.Line_Order";
                        helper.ExcuteCommand(sql);//新增
                    }
                }
            }
            else
            {
                for (var i = 0; i < list.Count; i++)
                {
                    for (var j = 0; j < list[i].Excute_Times; j++)
                    {
                        // The monthly window ends one day before the same date next month. From
                        // the first of a 31-day month, that is the 31st at 23:59:59.
                        sql = "insert into GT_PLAN_EVALUATION (Plan_StartTime,Plan_EndTime,Line_Name,Place_Name,Bind_User,Bind_Device,Plan_State,Stay_Time,Bind_Team,Create_Time,DepartMent_Number,Plan_Type,Line_Order,Plan_Mode,Plan_id,Dflag,Error_Time,Plan_Times) select '"
                        + date + " 00:00:00','" + Convert.ToDateTime(date).AddMonths(1).AddDays(-1).ToString("yyyy-MM-dd") + " 23:59:59',a.Line_Name,d.CheckPoint_Name,b.CheckPoint_Name,c.Device_Name,'"
                        + miss + "',0,null,'"
                        + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',p.DepartMent_Number,p.Plan_Type,l.Line_Order,p.Plan_Mode,p.id,0,p.Error_Time,"
                        + (j + 1) + " from ((((GT_PLAN p left join GT_LINE_EXTD l on p.Line_ID=l.Line_ID) left join GT_LINE a on p.Line_ID=a.ID) left join GT_CHECKPOINT b on p.[User_ID]=b.ID) left join GT_DEVICE c on p.Device_ID=c.ID) left join GT_CHECKPOINT d on l.Place_ID=d.ID where p.id=" + list[i].id + whereCondition + " order by l.Line_Order";
                        helper.ExcuteCommand(sql);//新增
                    }
                }
            }
        }

        /// <summary>
        /// 根据最大巡检时间获取考核结果
        /// </summary>
        /// <param name="starttime">开始时间</param>
        /// <param name="endtime">结束时间</param>
        /// <param name="planid">巡更方案ID</param>
        /// <param name="times">巡更方案重复次数</param>
        /// <returns>返回一条数据</returns>
        public GT_PLAN_EVALUATION GetMaxPatrolTimePlanEvaluation(DateTime starttime, DateTime endtime, object planid, int times)
        {
            // A null or empty plan id becomes -1. This keeps the numeric comparison valid SQL and
            // matches only a plan stored with id -1.
            if (planid == null || Convert.ToString(planid) == "")
            {
                planid = -1;
            }
            // "top 1" is passed through the field list, so Select emits SELECT top 1 * and the
            // database returns at most one row.
            string fields = "top 1 *";
            // The row is identified by its exact window, its plan and its repeat number
            // (Plan_Times) for that window.
            string whereCondition = string.Format("Plan_StartTime=#{0}# AND Plan_EndTime=#{1}# AND Plan_id={2} AND Plan_Times={3}", starttime.ToString("yyyy-MM-dd HH:mm:ss"), endtime.ToString("yyyy-MM-dd HH:mm:ss"), planid, times);
            if (Languages.MultiLanguage.culture == "th-TH")
            {
                whereCondition = string.Format("Plan_StartTime='{0}' AND Plan_EndTime='{1}' AND Plan_id={2} AND Plan_Times={3}", starttime.ToString("yyyy-MM-dd HH:mm:ss"), endtime.ToString("yyyy-MM-dd HH:mm:ss"), planid, times);
            }
            // Descending Patrol_Time makes the returned row the one with the latest patrol time
            // among the matches.
            string orderCondition = "Patrol_Time DESC";
            return this.Select(fields, whereCondition, orderCondition).FirstOrDefault();
        }

        /// <summary>
        /// 获取数据数量
        /// </summary>
        /// <param name="time">结束时间</param>
        /// <returns>返回数量</returns>
        public int GetCountByTime(DateTime time)
        {
            // Counts rows whose window ended at or before the given time, across all departments.
            string whereCondition = string.Format("Plan_EndTime<=#{0}#", time.ToString("yyyy-MM-dd HH:mm:ss"));
            if (Languages.MultiLanguage.culture == "th-TH")
            {
                whereCondition = string.Format("Plan_EndTime<='{0}'", time.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            string orderCondition = "";
            return GetCount(whereCondition, orderCondition);
        }

        /// <summary>
        /// 根据时间删除
        /// </summary>
        /// <param name="start">开始时间</param>
        /// <param name="end">结束时间</param>
        /// <returns>删除数量</returns>
        public int DeleteDataByTime(DateTime? start,DateTime end)
        {
            // Without a start, everything that ended at or before end is deleted.
            string whereCondition = string.Format("Plan_EndTime<=#{0}#", end.ToString("yyyy-MM-dd HH:mm:ss"));
            if (Languages.MultiLanguage.culture == "th-TH")
            {
                whereCondition = string.Format("Plan_EndTime<='{0}'", end.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            // With a start, the delete is limited to rows ending within [start, end], replacing
            // the open-ended condition above.
            if (start != null)
            {
                whereCondition = string.Format("Plan_EndTime>=#{0}# AND Plan_EndTime<=#{1}#", Convert.ToDateTime(start).ToString("yyyy-MM-dd HH:mm:ss"), end.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Languages.MultiLanguage.culture == "th-TH")
                {
                    whereCondition = string.Format("Plan_EndTime>='{0}' AND Plan_EndTime<='{1}'", Convert.ToDateTime(start).ToString("yyyy-MM-dd HH:mm:ss"), end.ToString("yyyy-MM-dd HH:mm:ss"));
                }
            }
            // Returns whatever count the inherited Delete reports.
            return Delete(whereCondition);
        }

        /// <summary>
        /// 是否可进行范围巡更
        /// </summary>
        /// <param name="patrol_time">巡检时间</param>
        /// <param name="place">地点</param>
        /// <param name="team">班组</param>
        /// <param name="user">人员</param>
        /// <param name="device">设备</param>
        /// <param name="system">系统对象</param>
        /// <param name="miss">是否只查错过巡更的任务</param>
        /// <returns>返回一条数据</returns>
        public GT_PLAN_EVALUATION PlanEvaluation(DateTime patrol_time, string place, string team, string user, string device, GT_SYSTEM system, bool miss)
        {
            // Finds the single evaluation row a patrol event at patrol_time and place should count
            // toward. The filters applied depend on the GT_SYSTEM switches. system must be
            // non-null because its flags are read directly.
            string missstr = Languages.MultiLanguage.GetText("MISS");//错过巡更
            string fields = "top 1 *";
            // Placeholders {0}–{5} are kept as a template and filled in one string.Format call at
            // the end, after all optional clauses have been added.
            string whereCondition = "Plan_StartTime<=#{0}# AND Plan_EndTime>=#{1}# ";
            // With error tolerance on, the window widens by Error_Time minutes on each side
            // (DateAdd "n" means minutes). Example: a plan starting at 08:00 with Error_Time 10
            // accepts patrols from 07:50.
            if (system.ErrorTime_Enable)
            {
                whereCondition = "DateAdd(\"n\", -Error_Time, Plan_StartTime)<=#{0}# AND DateAdd(\"n\", Error_Time, Plan_EndTime)>=#{1}# ";
            }
            whereCondition += "AND Place_Name='{2}' ";
            // Limits the search to rows still in the localized "MISS" state written by
            // CreatePlanEvaluation.
            if (miss)
            {
                whereCondition += "AND Plan_State='" + missstr + "' ";
            }
            // A row bound to another team is excluded, but rows with no team binding still match.
            if (system.TeamAbout_Enable)
            {
                whereCondition += "AND (Bind_Team='{3}' OR Bind_Team is null) ";
            }
            // User and device follow the same rule: either bound to this user or device, or
            // unbound.
            if (system.PlanUserDevice_Enable)
            {
                whereCondition += "AND (Bind_User='{4}' OR Bind_User is null) AND (Bind_Device='{5}' OR Bind_Device is null)";
            }
            if (Languages.MultiLanguage.culture == "th-TH")
            {
                // The # delimiters are swapped for quotes before formatting, so # characters
                // inside the filled-in values are left alone.
                whereCondition = whereCondition.Replace('#', '\'');
                whereCondition = string.Format(whereCondition, patrol_time.ToString("yyyy-MM-dd HH:mm:ss"), patrol_time.ToString("yyyy-MM-dd HH:mm:ss"), EscapeSql(place), EscapeSql(team), EscapeSql(user), EscapeSql(device));
            }
            else
            {
                whereCondition = string.Format(whereCondition, patrol_time.ToString("yyyy-MM-dd HH:mm:ss"), patrol_time.ToString("yyyy-MM-dd HH:mm:ss"), EscapeSql(place), EscapeSql(team), EscapeSql(user), EscapeSql(device));
            }
            // Descending order on the three bindings places rows bound to a specific team, user or
            // device ahead of unbound rows, in Access where Null sorts lowest. So the most
            // specific match wins.
            string orderCondition = "Bind_Team DESC,Bind_User DESC,Bind_Device DESC";
            return this.Select(fields, whereCondition, orderCondition).FirstOrDefault();
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value">原始值</param>
        /// <returns>转义后的值</returns>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value can sit inside a '...' literal ("it's"
            // becomes "it''s"). A null input stays null, and string.Format renders it as empty
            // text.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
