/*
 * Business contract for plan evaluations. All of its extra members, including both overload pairs,
 * appear with identical signatures in IGT_PLAN_EVALUATIONService.
 */
using System;
using System.Collections.Generic;
using Models;

namespace IBLL
{
    /// <summary>
    /// Business operations on GT_PLAN_EVALUATION: the common members plus its manager's own.
    /// </summary>
    public interface IGT_PLAN_EVALUATIONManager : ICommonManager<GT_PLAN_EVALUATION>
    {
        List<View_GT_PLAN_EVALUATION> GetViewListByDeptAndPage(string departMent_Number, PlanEvaluationSearchModel search, int pageIndex, int pageSize, out int recordCount);
        /// <summary>
        /// GetCountByState is overloaded only on the search model type, ChartSearchModel or
        /// MapShowSearchModel, so the overload is chosen from the static type of the search
        /// argument.
        /// </summary>
        int GetCountByState(string departMent_Number, ChartSearchModel search, string state);
        int GetCountByState(string departMent_Number, MapShowSearchModel search, string state);
        GT_PLAN_EVALUATION GetOneByMonitor(string departMent_Number, MapMonitorSearchModel search);
        /// <summary>
        /// Both CreatePlanEvaluation overloads take the date as a string and return void, so the
        /// caller gets no count or status back.
        /// </summary>
        void CreatePlanEvaluation(string date, bool first_add);
        /// <summary>
        /// PlanEvaluation takes a whole GT_SYSTEM object and a miss flag, along with the patrol
        /// time and four string arguments.
        /// </summary>
        GT_PLAN_EVALUATION PlanEvaluation(DateTime patrol_time, string place, string team, string user, string device, GT_SYSTEM system, bool miss);
        GT_PLAN_EVALUATION GetMaxPatrolTimePlanEvaluation(DateTime starttime, DateTime endtime, object planid, int times);
        int GetCountByTime(DateTime time);
        int DeleteDataByTime(DateTime? start, DateTime end);
        void CreatePlanEvaluation(string date, List<GT_PLAN> list, int plan_mode, bool first_add);
    }
}
