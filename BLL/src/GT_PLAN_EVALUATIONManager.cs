/*
 * Adds paged and filtered searches over plan evaluation rows, counts by state, monitor lookups,
 * creation of evaluations and time-range deletes. Every method casts the inherited ICommonService
 * to IGT_PLAN_EVALUATIONService and forwards its arguments untouched. All results come straight
 * from the service, and the void methods report nothing back. The class keeps no state besides the
 * inherited service instance.
 */
using System;
using System.Collections.Generic;
using Models;
using IDAL;
using IBLL;

namespace BLL
{
    public class GT_PLAN_EVALUATIONManager : CommonManager<GT_PLAN_EVALUATION>, IGT_PLAN_EVALUATIONManager
    {
        public List<View_GT_PLAN_EVALUATION> GetViewListByDeptAndPage(string departMent_Number, PlanEvaluationSearchModel search, int pageIndex, int pageSize, out int recordCount)
        {
            return ((IGT_PLAN_EVALUATIONService)ICommonService).GetViewListByDeptAndPage(departMent_Number, search, pageIndex, pageSize, out recordCount);
        }
        /// <summary>
        /// The two GetCountByState overloads differ only in the search model type, ChartSearchModel
        /// here and MapShowSearchModel below. C# picks the overload from the argument's
        /// compile-time type.
        /// </summary>
        public int GetCountByState(string departMent_Number, ChartSearchModel search, string state)
        {
            return ((IGT_PLAN_EVALUATIONService)ICommonService).GetCountByState(departMent_Number, search, state);
        }
        public int GetCountByState(string departMent_Number, MapShowSearchModel search, string state)
        {
            return ((IGT_PLAN_EVALUATIONService)ICommonService).GetCountByState(departMent_Number, search, state);
        }
        public GT_PLAN_EVALUATION GetOneByMonitor(string departMent_Number, MapMonitorSearchModel search)
        {
            return ((IGT_PLAN_EVALUATIONService)ICommonService).GetOneByMonitor(departMent_Number, search);
        }
        
        /// <summary>
        /// This overload takes only a date and the first_add flag. The four-argument overload at
        /// the end of the class also passes an explicit plan list and plan_mode.
        /// </summary>
        public void CreatePlanEvaluation(string date, bool first_add)
        {
            ((IGT_PLAN_EVALUATIONService)ICommonService).CreatePlanEvaluation(date, first_add);
        }
        /// <summary>
        /// The patrol time, place, team, user and device strings, the GT_SYSTEM object and the miss
        /// flag all reach the service as given; it returns a GT_PLAN_EVALUATION.
        /// </summary>
        public GT_PLAN_EVALUATION PlanEvaluation(DateTime patrol_time, string place, string team, string user, string device, GT_SYSTEM system, bool miss)
        {
            return ((IGT_PLAN_EVALUATIONService)ICommonService).PlanEvaluation(patrol_time, place, team, user, device, system, miss);
        }
        /// <summary>
        /// times is an int passed with the time window and plan ID.
        /// </summary>
        public GT_PLAN_EVALUATION GetMaxPatrolTimePlanEvaluation(DateTime starttime, DateTime endtime, object planid, int times)
        {
            return ((IGT_PLAN_EVALUATIONService)ICommonService).GetMaxPatrolTimePlanEvaluation(starttime, endtime, planid, times);
        }

        public int GetCountByTime(DateTime time)
        {
            return ((IGT_PLAN_EVALUATIONService)ICommonService).GetCountByTime(time);
        }
        /// <summary>
        /// start is nullable while end is required; a null start is forwarded unchanged.
        /// </summary>
        public int DeleteDataByTime(DateTime? start, DateTime end)
        {
            return ((IGT_PLAN_EVALUATIONService)ICommonService).DeleteDataByTime(start, end);
        }
        public void CreatePlanEvaluation(string date, List<GT_PLAN> list, int plan_mode, bool first_add)
        {
            ((IGT_PLAN_EVALUATIONService)ICommonService).CreatePlanEvaluation(date, list, plan_mode, first_add);
        }
    }
}
