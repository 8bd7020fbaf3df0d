/*
 * Adds a line with one checkpoint under department 01, then drives the monthly plan window. An
 * error time of "x", or one too large for an int, must leave the ERRORTIME_NUMBER text in
 * lblError, and valid input must close the window with OK and store one plan. A timer answers and
 * counts the message boxes raised meanwhile, and the test reads the saved plan's fields back from
 * the database.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BLL_Factory;
using Languages;
using Models;
using Xunit;

namespace GuardTourSystem.Tests
{
    public class PlanTests
    {
        [Fact]
        public void MonthlyPlanIsSavedForTheChosenLineAndAnErrorTimeThatIsNoNumberIsRefused()
        {
            // Set first so that relative paths used while loading languages resolve from the test
            // output folder.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            MultiLanguage.LoadLanguage();
            MultiLanguage.ChangeLanguage("BACKCLASS");
            new FrmMain().Dispose();
            // Eight hex characters keep the line and checkpoint names unique per run, so the
            // Single lookup at the end finds only this run's plan among rows left by earlier runs.
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            object line = BLLFactory.GetCommonManager<GT_LINE>().Add(new GT_LINE { Line_Name = "L" + tag, DepartMent_Number = "01" });
            object place = BLLFactory.GetCommonManager<GT_CHECKPOINT>().Add(new GT_CHECKPOINT { CheckPoint_Name = tag, CheckPoint_Card = tag, CheckPoint_Type = "0", DepartMent_Number = "01" });
            BLLFactory.GetCommonManager<GT_LINE_EXTD>().Add(new GT_LINE_EXTD { Line_ID = line.ToString(), Place_ID = place.ToString(), Line_Order = 1 });
            int boxes = 0;
            Timer timer = PlaceTests.AnswerBoxes(() => boxes++);
            using (Form form = new FrmPlan_Month_Add(new GT_DEPARTMENT { DepartMent_Number = "01", DepartMent_Name = "HQ" }))
            {
                form.Show();
                ComboBox lines = (ComboBox)form.Controls["comboline"];
                // FindIndex gives -1 if the line is missing, which leaves no line selected.
                lines.SelectedIndex = lines.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == "L" + tag);
                form.Controls["textBox4"].Text = "x";
                ((Button)form.Controls["button1"]).PerformClick();
                Assert.Equal(MultiLanguage.GetText("ERRORTIME_NUMBER"), form.Controls["lblError"].Text);
                // Digits past what an int holds are refused the same way, not thrown on at saving.
                form.Controls["textBox4"].Text = "99999999999";
                ((Button)form.Controls["button1"]).PerformClick();
                Assert.Equal(MultiLanguage.GetText("ERRORTIME_NUMBER"), form.Controls["lblError"].Text);
                form.Controls["textBox4"].Text = "10";
                form.Controls["textBox5"].Text = "2";
                ((RadioButton)form.Controls.Find("radioButton2", true)[0]).Checked = true;
                ((RadioButton)form.Controls.Find("radioButton4", true)[0]).Checked = true;
                ((Button)form.Controls["button1"]).PerformClick();
                timer.Stop();
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
            // Only the successful save raises a box; both refusals put their text in lblError
            // instead.
            Assert.Equal(1, boxes);
            GT_PLAN plan = BLLFactory.GetCommonManager<GT_PLAN>().GetAll().Single(p => p.Line_ID == line.ToString());
            // Error_Time 10 and Excute_Times 2 come from textBox4 and textBox5, while mode 5 and
            // the fixed date are what the save stores with radioButton2 and radioButton4 checked.
            Assert.Equal(new object[] { 5, 2, 10, MultiLanguage.GetText("ORDER"), "01", new DateTime(2001, 1, 1) },
                new object[] { plan.Plan_Mode, plan.Excute_Times, plan.Error_Time, plan.Plan_Type, plan.DepartMent_Number, plan.Excute_Date });
        }
    }
}
