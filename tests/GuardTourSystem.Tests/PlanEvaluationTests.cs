/*
 * Checks that one run of PlanEvaluationRun turns patrol records into plan tasks with the right
 * state. Each test builds its own line of three places, a plan over it and the system settings
 * through MakePlan, adds records with Record, runs once, and reads the tasks back by place name.
 * xUnit creates a new class instance for each test, so each test gets its own tag and its rows do
 * not mix with those of other tests on the shared database.
 */
using BLL_Factory;
using IBLL;
using Languages;
using Models;
using System;
using System.Linq;
using Xunit;

namespace GuardTourSystem.Tests
{
    public class PlanEvaluationTests
    {
        private IGT_SYSTEMManager system;
        private IGT_PLAN_EVALUATIONManager evaluation;
        private IGT_PATROL_DATAManager data;
        private string tag = Guid.NewGuid().ToString("N").Substring(0, 6);

        public PlanEvaluationTests()
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            MultiLanguage.LoadLanguage();
            MultiLanguage.ChangeLanguage("BACKCLASS");
            system = BLLFactory.GetCommonManager<GT_SYSTEM>() as IGT_SYSTEMManager;
            evaluation = BLLFactory.GetCommonManager<GT_PLAN_EVALUATION>() as IGT_PLAN_EVALUATIONManager;
            data = BLLFactory.GetCommonManager<GT_PATROL_DATA>() as IGT_PATROL_DATAManager;
        }

        // A line of places tag1..tag3 in that order, an ordered plan 08:00-10:00, tasks last made for createdOn.
        private void MakePlan(int errorTime, DateTime createdOn, int firstAdd, int mode = 0)
        {
            object line = BLLFactory.GetCommonManager<GT_LINE>().Add(new GT_LINE { Line_Name = "L" + tag, DepartMent_Number = "01" });
            for (int i = 1; i <= 3; i++)
            {
                object place = BLLFactory.GetCommonManager<GT_CHECKPOINT>().Add(new GT_CHECKPOINT { CheckPoint_Name = tag + i, CheckPoint_Card = tag + i, CheckPoint_Type = "0", DepartMent_Number = "01" });
                BLLFactory.GetCommonManager<GT_LINE_EXTD>().Add(new GT_LINE_EXTD { Line_ID = line.ToString(), Place_ID = place.ToString(), Line_Order = i });
            }
            BLLFactory.GetCommonManager<GT_PLAN>().Add(new GT_PLAN { Line_ID = line.ToString(), Plan_StartTime = "08:00", Plan_EndTime = "10:00", Plan_Type = MultiLanguage.GetText("ORDER"), DepartMent_Number = "01", Excute_Times = 1, Error_Time = errorTime, First_Add = firstAdd, Plan_Mode = mode });
            GT_SYSTEM config = system.GetAll()[0];
            config.Plan_Create_Time = createdOn;
            // The error window is enabled only when the plan has one, and the team, device and
            // reorder options are switched off so these tests check time and order alone.
            config.ErrorTime_Enable = errorTime > 0;
            config.TeamAbout_Enable = config.PlanUserDevice_Enable = config.Reorder_Enable = false;
            system.Update(config);
        }

        private void Record(int place, int hour, int minute)
        {
            data.Add(new GT_PATROL_DATA { Patrol_Time = DateTime.Today.AddHours(hour).AddMinutes(minute), Place_Name = tag + place, User_Name = "U" + tag, Device_Name = "D", Team_Name = "T", DepartMent_Number = "01", Create_Time = DateTime.Now });
        }

        private GT_PLAN_EVALUATION Task(int place)
        {
            return evaluation.GetAll().Single(t => t.Place_Name == tag + place);
        }

        private int Count(string state)
        {
            ChartSearchModel search = new ChartSearchModel { StartTime = DateTime.Today, EndTime = DateTime.Today.AddDays(1).AddSeconds(-1), Line_Name = "L" + tag, User_Name = "" };
            return evaluation.GetCountByState("01", search, MultiLanguage.GetText(state));
        }

        [Fact]
        public void RunMakesTasksOnTimeWrongOrderAndMissedAsTheRecordsSay()
        {
            MakePlan(0, DateTime.Today, 0);
            // Place 2 comes first at 08:10 and is on time; place 1 follows at 08:20 out of line
            // order and is wrong order; place 3 at 10:30 is after the 10:00 end and is missed.
            Record(2, 8, 10);
            Record(1, 8, 20);
            Record(3, 10, 30);
            new PlanEvaluationRun().RunOnce();
            Assert.Equal(new[] { "WRONGORDER", "ONTIME", "MISS" }.Select(MultiLanguage.GetText), new[] { 1, 2, 3 }.Select(i => Task(i).Plan_State));
            Assert.Equal(DateTime.Today.AddHours(8).AddMinutes(10), Task(2).Patrol_Time);
            Assert.Equal("U" + tag, Task(2).User_Name);
            Assert.Equal(new[] { 1, 1, 1 }, new[] { "ONTIME", "WRONGORDER", "MISS" }.Select(Count));
            Assert.DoesNotContain(data.GetTop100Record(), r => r.Place_Name.StartsWith(tag));
            // A second run must leave the id, state and linked record of every task as they were.
            string before = string.Join(",", evaluation.GetAll().Select(t => t.id + t.Plan_State + t.Data_ID));
            new PlanEvaluationRun().RunOnce();
            Assert.Equal(before, string.Join(",", evaluation.GetAll().Select(t => t.id + t.Plan_State + t.Data_ID)));
        }

        [Fact]
        public void NewDayGetsItsTasksAndErrorTimeWidensTheWindow()
        {
            // Tasks were last made yesterday, so the run must make today's tasks and move
            // Plan_Create_Time to today.
            MakePlan(10, DateTime.Today.AddDays(-1), 1);
            // An error time of 10 minutes widens 08:00-10:00 to 07:50-10:10: place 3 at 10:05 is
            // on time, while place 1 at 07:45 is still missed.
            Record(3, 10, 5);
            Record(1, 7, 45);
            new PlanEvaluationRun().RunOnce();
            Assert.Equal(DateTime.Today, system.GetAll()[0].Plan_Create_Time);
            Assert.Equal(MultiLanguage.GetText("ONTIME"), Task(3).Plan_State);
            Assert.Equal(MultiLanguage.GetText("MISS"), Task(1).Plan_State);
        }

        [Fact]
        public void WeeklyPlanAddedOnASundayGetsThatWeekThenOneTaskEachMonday()
        {
            // DayOfWeek counts Sunday as 0, so this gives the Sunday one week before this week's:
            // on a Wednesday, today minus 3 days and then minus 7.
            DateTime sunday = DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek - 7);
            MakePlan(0, sunday, 0, 4);
            new PlanEvaluationRun().RunOnce();
            // The expected dates are the Monday that opens that Sunday's week and the Monday after
            // it; later Mondays are cut off by the filter at sunday plus 8.
            Assert.Equal(new[] { sunday.AddDays(-6), sunday.AddDays(1) }, evaluation.GetAll().Where(t => t.Place_Name == tag + 1).Select(t => t.Plan_StartTime).Where(t => t < sunday.AddDays(8)).OrderBy(t => t));
        }
    }
}
