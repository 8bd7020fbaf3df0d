/*
 * Stores plan evaluations for two new lines of a fresh department and opens the chart window. It
 * then runs the search twice through the search window, once for all lines over 1–2 May and once
 * for line A only. A timer fills in and submits the search window that the chart's button opens,
 * and the grid rows from both runs are collected and compared.
 */
using BLL_Factory;
using IBLL;
using Languages;
using Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace GuardTourSystem.Tests
{
    public class StatisticsTests
    {
        [Fact]
        public void SearchShowsEachLinesCountsInThePeriodThenOnlyTheChosenLine()
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            MultiLanguage.LoadLanguage();
            MultiLanguage.ChangeLanguage("BACKCLASS");
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            GT_DEPARTMENT dept = new GT_DEPARTMENT { DepartMent_Name = "D" + tag, DepartMent_Number = "01" + tag };
            BLLFactory.GetCommonManager<GT_LINE>().Add(new GT_LINE { Line_Name = "A" + tag, DepartMent_Number = dept.DepartMent_Number });
            BLLFactory.GetCommonManager<GT_LINE>().Add(new GT_LINE { Line_Name = "B" + tag, DepartMent_Number = dept.DepartMent_Number });
            // Line A: on time, missed and wrong order on 1-2 May, one more on time on 3 May; line B: on time.
            foreach (string row in new[] { "A1ONTIME", "A1MISS", "A2WRONGORDER", "A3ONTIME", "B2ONTIME" })
            {
                // The second character is the day: "A2WRONGORDER" gives 2 May 08:00 on line A with
                // the WRONGORDER text as its state, and the window ends two hours later.
                DateTime start = new DateTime(2024, 5, row[1] - '0', 8, 0, 0);
                BLLFactory.GetCommonManager<GT_PLAN_EVALUATION>().Add(new GT_PLAN_EVALUATION { Line_Name = row[0] + tag, Plan_State = MultiLanguage.GetText(row.Substring(2)), DepartMent_Number = dept.DepartMent_Number, Plan_StartTime = start, Plan_EndTime = start.AddHours(2), Patrol_Time = start, Create_Time = start });
            }
            using (FrmChart form = new FrmChart(dept))
            {
                form.Show();
                List<string> seen = new List<string>();
                string line = "";
                Timer timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    FrmChartSearch search = Application.OpenForms.OfType<FrmChartSearch>().FirstOrDefault();
                    // The search window is left alone until it exists and its line list holds at
                    // least three entries, so the lines are loaded before any choice is made.
                    if (search == null || ((ComboBox)search.Controls["comboBox4"]).Items.Count < 3)
                    {
                        return;
                    }
                    // Stopping first keeps a later tick from submitting the search again.
                    timer.Stop();
                    ((DateTimePicker)search.Controls["dateTimePicker1"]).Value = new DateTime(2024, 5, 1);
                    ((DateTimePicker)search.Controls["dateTimePicker2"]).Value = new DateTime(2024, 5, 2, 23, 59, 59);
                    // An empty choice leaves the list as it opens, for the run over all lines.
                    if (line != "")
                    {
                        search.Controls["comboBox4"].Text = line;
                    }
                    ((Button)search.Controls["button1"]).PerformClick();
                };
                DataGridView grid = (DataGridView)form.Controls["dataGridView1"];
                foreach (string chosen in new[] { "", "A" + tag })
                {
                    line = chosen;
                    // Started before the click so its ticks can reach the search window that the
                    // click opens.
                    timer.Start();
                    ((Button)form.Controls["panel1"].Controls["button1"]).PerformClick();
                    seen.AddRange(grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join(" ", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))));
                }
                // The range ends on 2 May, so A's 3 May row drops out. A then has one on time, one
                // missed and one wrong order, so 1 of 3 gives 33.33%, and B has one on time,
                // giving 100%. The last entry is A again, from the filtered run.
                Assert.Equal(new[] { "A" + tag + " 1 1 1 33.33%", "B" + tag + " 1 0 0 100%", "A" + tag + " 1 1 1 33.33%" }, seen);
            }
        }
    }
}
