/*
 * Generates the weekly, monthly and other plan tasks up to today, then evaluates a batch of patrol
 * records against them. RunOnce first catches up task generation from the last generated day in
 * the config, saving that day after each one. It then matches each record to a task, fills in who
 * patrolled, with which device and when, and marks the task as on time or in wrong order.
 */
using BLL_Factory;
using IBLL;
using Languages;
using Models;
using System;

namespace GuardTourSystem
{
    /// <summary>
    /// 计划考核：生成考核任务，再用未考核的巡检记录考核任务
    /// </summary>
    public class PlanEvaluationRun
    {
        private IGT_SYSTEMManager M_System = BLLFactory.GetCommonManager<GT_SYSTEM>() as IGT_SYSTEMManager;
        private IGT_PLANManager M_Plan = BLLFactory.GetCommonManager<GT_PLAN>() as IGT_PLANManager;
        private IGT_PLAN_EVALUATIONManager M_Evaluation = BLLFactory.GetCommonManager<GT_PLAN_EVALUATION>() as IGT_PLAN_EVALUATIONManager;
        private IGT_PATROL_DATAManager M_Data = BLLFactory.GetCommonManager<GT_PATROL_DATA>() as IGT_PATROL_DATAManager;

        /// <summary>
        /// 考核一次：生成到今天的任务，再考核最多100条未考核的记录
        /// </summary>
        public void RunOnce()
        {
            // Only the first system row is used; its Plan_Create_Time marks the last day whose
            // tasks were generated.
            GT_SYSTEM config = M_System.GetAll()[0];
            // New plans get the tasks of the last day generated; later days come from the loop.
            if (M_Plan.GetFirstAddPlanCount() > 0)
            {
                Create(config.Plan_Create_Time.Date, true);
                // The flag is cleared only after the tasks exist, so an exception in Create leaves
                // it set and the next run tries again.
                M_Plan.UpdateFirstAddFlag();
            }
            // If the last generated day was three days ago, the loop creates the next two days and
            // today; if it is today, the loop does not run.
            for (DateTime day = config.Plan_Create_Time.Date.AddDays(1); day <= DateTime.Today; day = day.AddDays(1))
            {
                Create(day, false);
                config.Plan_Create_Time = day;
                // Saved after each day, so a failure part way resumes at the first day not yet
                // done.
                M_System.Update(config);
            }
            string order = MultiLanguage.GetText("ORDER");
            foreach (GT_PATROL_DATA record in M_Data.GetTop100Record())
            {
                // Without reordering only tasks still missed can be taken.
                GT_PLAN_EVALUATION task = M_Evaluation.PlanEvaluation(record.Patrol_Time, record.Place_Name, record.Team_Name, record.User_Name, record.Device_Name, config, !config.Reorder_Enable);
                if (task != null)
                {
                    // Ordered plan: wrong order when a place later on the line was patrolled last.
                    GT_PLAN_EVALUATION last = M_Evaluation.GetMaxPatrolTimePlanEvaluation(task.Plan_StartTime, task.Plan_EndTime, task.Plan_id, task.Plan_Times);
                    // Read before the task is updated, so it reflects earlier patrols only. With
                    // places at line orders 1, 2 and 3, a record for place 2 after place 3 gives
                    // wrong order; with no patrol yet (Data_ID null) it is on time.
                    bool wrong = task.Plan_Type == order && last.Data_ID != null && last.Line_Order > task.Line_Order;
                    task.Patrol_Time = record.Patrol_Time;
                    task.User_Name = record.User_Name;
                    task.Device_Name = record.Device_Name;
                    task.Team_Name = record.Team_Name;
                    task.Data_ID = record.id.ToString();
                    task.Plan_State = MultiLanguage.GetText(wrong ? "WRONGORDER" : "ONTIME");
                    M_Evaluation.Update(task);
                }
                // Set whether or not a task matched, so the record counts as evaluated either way.
                record.Dflag = 1;
                M_Data.Update(record);
            }
        }

        /// <summary>
        /// 生成一天的任务；每周计划在周一、每月计划在1号生成，首次加入时生成所在周、月的
        /// </summary>
        private void Create(DateTime day, bool first_add)
        {
            string date = day.ToString("yyyy-MM-dd");
            M_Evaluation.CreatePlanEvaluation(date, first_add);
            // A Monday that falls on the 1st gets both the weekly (mode 4) and the monthly (mode
            // 5) tasks.
            if (first_add || day.DayOfWeek == DayOfWeek.Monday)
            {
                M_Evaluation.CreatePlanEvaluation(date, M_Plan.GetListByMode(4), 4, first_add);
            }
            if (first_add || day.Day == 1)
            {
                M_Evaluation.CreatePlanEvaluation(date, M_Plan.GetListByMode(5), 5, first_add);
            }
        }
    }
}
