/*
 * Expands patrol plans from GT_PLAN into GT_PLAN_EVALUATION rows, each starting in the MISS state,
 * and finds the row that a patrol falls in. The first CreatePlanEvaluation fills one day, running
 * one INSERT…SELECT for each plan mode from 0 to 3. The second fills a week (mode 4) or a month,
 * running Excute_Times inserts for each listed plan. Both share InsertInto, Joins and Values. The
 * two lookups each select one row, either by an exact window or by a window that covers a patrol
 * time.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Models;
using Languages;

namespace SQLServerDAL
{
    public partial class GT_PLAN_EVALUATIONService
    {
        /// <summary>
        /// Both overloads fill these 18 columns by position, so a new column needs a value in both
        /// select lists.
        /// </summary>
        private const string InsertInto = "insert into GT_PLAN_EVALUATION (Plan_StartTime,Plan_EndTime,Line_Name,Place_Name,Bind_User,Bind_Device,Plan_State,Stay_Time,Bind_Team,Create_Time,DepartMent_Number,Plan_Type,Line_Order,Plan_Mode,Plan_id,Dflag,Error_Time,Plan_Times) select ";
        /// <summary>
        /// A line with several GT_LINE_EXTD rows yields one evaluation row for each of them.
        /// </summary>
        private const string Joins = "left join GT_LINE_EXTD l on p.Line_ID=l.Line_ID left join GT_LINE a on p.Line_ID=a.ID left join GT_CHECKPOINT b on p.[User_ID]=b.ID left join GT_DEVICE c on p.Device_ID=c.ID left join GT_CHECKPOINT d on l.Place_ID=d.ID ";

        //新增考核结果用的参数：日期、结束日期、错过巡更、创建时间
        private static SqlParameter[] Values(string date, string end, params SqlParameter[] more)
        {
            // @miss is the current language's MISS text, which PlanEvaluation also matches in
            // Plan_State; any extra parameters follow these four.
            return new SqlParameter[] { new SqlParameter("@date", date), new SqlParameter("@end", end), new SqlParameter("@miss", MultiLanguage.GetText("MISS")), new SqlParameter("@now", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) }.Concat(more).ToArray();
        }

        /// <summary>
        /// 创建任务考核结果—普通、班次、星期、周期巡更
        /// </summary>
        /// <param name="date">日期</param>
        /// <param name="first_add">是否是第一次巡更方案加入</param>
        public void CreatePlanEvaluation(string date, bool first_add)
        {
            // The SQL builds datetimes as text by appending the plan's HH:mm and ':00' to this
            // date.
            date = Convert.ToDateTime(date).ToString("yyyy-MM-dd");
            // Used as @end for overnight plans: 22:00–06:00 on day D becomes D 22:00:00 to D+1
            // 06:00:00.
            string next = Convert.ToDateTime(date).AddDays(1).ToString("yyyy-MM-dd");
            string whereCondition = first_add ? " and p.First_Add=0" : "";
            //结束时间不晚于开始时间的任务结束于次日
            string sql = InsertInto + "@date+' '+p.Plan_StartTime+':00',CASE WHEN p.Plan_EndTime<=p.Plan_StartTime THEN @end ELSE @date END+' '+p.Plan_EndTime+':00',a.Line_Name,d.CheckPoint_Name,b.CheckPoint_Name,c.Device_Name,@miss,0,{0},@now,p.DepartMent_Number,p.Plan_Type,l.Line_Order,p.Plan_Mode,p.id,0,p.Error_Time,1 from GT_PLAN p {1}"
                + Joins + "{2}where p.Plan_Mode={3}" + whereCondition + "{4} order by p.DepartMent_Number,a.Line_Name,p.Plan_StartTime,p.[User_ID],p.Device_ID,l.Line_Order";
            // Slots: {0} is Bind_Team, {1} and {2} are extra joins, {3} is Plan_Mode and {4} is an
            // extra filter. Mode 0 takes every plan. Mode 1 keeps the schedule rows of the plan's
            // class whose date lies a multiple of the department's count of distinct scheduling
            // dates away from @date. Mode 2 needs the day's weekday digit (Sunday is 0) in
            // Excute_Week. Mode 3 runs while the days since Start_Date, mod
            // (Rest_Cycle+Excute_Cycle), stay below Excute_Cycle: Excute 2 and Rest 1 give on, on,
            // off.
            helper.ExcuteCommand(string.Format(sql, "null", "", "", 0, ""), Values(date, next));
            //班次巡更
            helper.ExcuteCommand(string.Format(sql, "e.Team_Name", "left join GT_SCHEDULING s on p.DepartMent_Number=s.DepartMent_Number ", "left join GT_Team e on s.Team_ID=e.ID ", 1,
                " and datediff(d,@date,s.Scheduling_Date)%(select COUNT(Scheduling_Date) from (select DISTINCT Scheduling_Date,DepartMent_Number from GT_SCHEDULING) t where t.DepartMent_Number=s.DepartMent_Number)=0 and s.Class_ID=p.Class_ID"), Values(date, next));
            //星期巡更
            helper.ExcuteCommand(string.Format(sql, "null", "", "", 2, " and p.Excute_Week like @week"), Values(date, next, new SqlParameter("@week", "%" + (int)Convert.ToDateTime(date).DayOfWeek + "%")));
            //周期巡更
            helper.ExcuteCommand(string.Format(sql, "null", "", "", 3, " and datediff(d,p.[Start_Date],@date)>=0 and datediff(d,p.[Start_Date],@date)%(p.Rest_Cycle+p.Excute_Cycle)<p.Excute_Cycle"), Values(date, next));
        }

        /// <summary>
        /// 创建任务考核结果—每周、每月巡更
        /// </summary>
        /// <param name="date">日期</param>
        /// <param name="list">巡更方案列表</param>
        /// <param name="plan_mode">巡更方案模式</param>
        /// <param name="first_add">是否是第一次巡更方案加入</param>
        public void CreatePlanEvaluation(string date, List<GT_PLAN> list, int plan_mode, bool first_add)
        {
            date = Convert.ToDateTime(date).ToString("yyyy-MM-dd");
            string whereCondition = "";
            if (first_add)//第一次加入时从本周一或本月一日开始
            {
                whereCondition = " and p.First_Add=0";
                if (plan_mode == 4)
                {
                    // (DayOfWeek+6)%7 counts the days since Monday: Sunday 0 gives 6, Monday 1
                    // gives 0 and Wednesday 3 gives 2.
                    date = Convert.ToDateTime(date).AddDays(-(((int)Convert.ToDateTime(date).DayOfWeek + 6) % 7)).ToString("yyyy-MM-dd");
                }
                else
                {
                    // Day-1 steps back to the 1st, so the 15th goes back 14 days.
                    date = Convert.ToDateTime(date).AddDays(-(Convert.ToDateTime(date).Day - 1)).ToString("yyyy-MM-dd");
                }
            }
            // Without first_add the start date stays where it is, so a monthly window from the
            // 10th ends on the 9th of next month.
            string end = plan_mode == 4 ? Convert.ToDateTime(date).AddDays(6).ToString("yyyy-MM-dd") : Convert.ToDateTime(date).AddMonths(1).AddDays(-1).ToString("yyyy-MM-dd");
            string sql = InsertInto + "@date+' 00:00:00',@end+' 23:59:59',a.Line_Name,d.CheckPoint_Name,b.CheckPoint_Name,c.Device_Name,@miss,0,null,@now,p.DepartMent_Number,p.Plan_Type,l.Line_Order,p.Plan_Mode,p.id,0,p.Error_Time,@times from GT_PLAN p "
                + Joins + "where p.id=@id" + whereCondition + " order by l.Line_Order";
            for (var i = 0; i < list.Count; i++)
            {
                // Excute_Times 3 inserts three rows with Plan_Times 1, 2 and 3 over the same
                // window; 0 inserts none.
                for (var j = 0; j < list[i].Excute_Times; j++)
                {
                    helper.ExcuteCommand(sql, Values(date, end, new SqlParameter("@id", list[i].id), new SqlParameter("@times", j + 1)));
                }
            }
        }

        /// <summary>
        /// 根据最大巡检时间获取考核结果
        /// </summary>
        public GT_PLAN_EVALUATION GetMaxPatrolTimePlanEvaluation(DateTime starttime, DateTime endtime, object planid, int times)
        {
            // An absent or empty id becomes -1 so that the parameter always has a value.
            if (planid == null || Convert.ToString(planid) == "")
            {
                planid = -1;
            }
            // The window must equal the stored text to the second; the latest Patrol_Time wins,
            // and null comes back if nothing matches.
            return Select("top 1 *", "Plan_StartTime=@start AND Plan_EndTime=@end AND Plan_id=@planid AND Plan_Times=@times", "Patrol_Time DESC",
                new SqlParameter("@start", starttime.ToString("yyyy-MM-dd HH:mm:ss")), new SqlParameter("@end", endtime.ToString("yyyy-MM-dd HH:mm:ss")), new SqlParameter("@planid", planid), new SqlParameter("@times", times)).FirstOrDefault();
        }

        /// <summary>
        /// 是否可进行范围巡更
        /// </summary>
        public GT_PLAN_EVALUATION PlanEvaluation(DateTime patrol_time, string place, string team, string user, string device, GT_SYSTEM system, bool miss)
        {
            string whereCondition = "Plan_StartTime<=@time AND Plan_EndTime>=@time ";
            if (system.ErrorTime_Enable)//时间窗两端各放宽误差时间(分钟)
            {
                // Error_Time 10 widens 08:00–09:00 to 07:50–09:10.
                whereCondition = "DATEADD(n,-Error_Time,Plan_StartTime)<=@time AND DATEADD(n,Error_Time,Plan_EndTime)>=@time ";
            }
            whereCondition += "AND Place_Name=@place ";
            // With miss set, only rows still in the MISS state can be taken.
            if (miss)
            {
                whereCondition += "AND Plan_State=@miss ";
            }
            if (system.TeamAbout_Enable)
            {
                // A row without a team, user or device accepts any value for it.
                whereCondition += "AND (Bind_Team=@team OR Bind_Team is null) ";
            }
            if (system.PlanUserDevice_Enable)
            {
                whereCondition += "AND (Bind_User=@user OR Bind_User is null) AND (Bind_Device=@device OR Bind_Device is null)";
            }
            // SQL Server sorts NULL lowest, so descending order ranks rows bound to a team, user
            // or device above unbound ones.
            return Select("top 1 *", whereCondition, "Bind_Team DESC,Bind_User DESC,Bind_Device DESC",
                new SqlParameter("@time", patrol_time.ToString("yyyy-MM-dd HH:mm:ss")), new SqlParameter("@place", place ?? ""), new SqlParameter("@miss", MultiLanguage.GetText("MISS")),
                new SqlParameter("@team", team ?? ""), new SqlParameter("@user", user ?? ""), new SqlParameter("@device", device ?? "")).FirstOrDefault();
        }
    }
}
