/*
 * Builds a department with a child department and two teams, opens the team list, then renames one
 * team and moves it into the child. A timer works the add window that the list's button opens: it
 * tries a blank name and a taken name, then closes the window. The test checks both refusal texts,
 * and that the list shows teams from the department and from its child, including the moved one.
 */
using BLL_Factory;
using IBLL;
using Languages;
using Models;
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace GuardTourSystem.Tests
{
    public class TeamTests
    {
        [Fact]
        public void ListShowsTheTeamsOfTheDepartmentAndItsChildAndAddRefusesEmptyAndTakenNames()
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            MultiLanguage.LoadLanguage();
            MultiLanguage.ChangeLanguage("BACKCLASS");
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            GT_DEPARTMENT dept = new GT_DEPARTMENT { DepartMent_Name = "D" + tag, DepartMent_Number = "01" + tag, DepartMent_Parent = "01", Visible = true };
            BLLFactory.GetCommonManager<GT_DEPARTMENT>().Add(dept);
            BLLFactory.GetCommonManager<GT_DEPARTMENT>().Add(new GT_DEPARTMENT { DepartMent_Name = "C" + tag, DepartMent_Number = dept.DepartMent_Number + "01", DepartMent_Parent = dept.DepartMent_Number, Visible = true });
            IGT_TEAMManager team = (IGT_TEAMManager)BLLFactory.GetCommonManager<GT_TEAM>();
            team.Add(new GT_TEAM { Team_Name = "A" + tag, DepartMent_Number = dept.DepartMent_Number });
            object b = team.Add(new GT_TEAM { Team_Name = "B" + tag, DepartMent_Number = dept.DepartMent_Number });
            using (FrmTeam form = new FrmTeam(dept))
            {
                form.Show();
                // The move is made after the list is shown, and the grid read at the end is
                // expected to show it under the child department.
                GT_TEAM moved = team.GetByID(b);
                moved.Team_Name = "M" + tag;
                moved.DepartMent_Number = dept.DepartMent_Number + "01";
                team.Update(moved);
                string[] errors = new string[2];
                Timer timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    FrmTeam_Add add = Application.OpenForms.OfType<FrmTeam_Add>().FirstOrDefault();
                    if (add == null)
                    {
                        return;
                    }
                    timer.Stop();
                    foreach (int i in new[] { 0, 1 })
                    {
                        // A single space counts as empty and gives TEAMNAME_NULL, while "A" plus
                        // the tag already belongs to a team and gives EXISTTEAMNAME.
                        add.Controls["textBox1"].Text = i == 0 ? " " : "A" + tag;
                        ((Button)add.Controls["button1"]).PerformClick();
                        // Each refusal text is taken before the next try overwrites lblError.
                        errors[i] = add.Controls["lblError"].Text;
                    }
                    add.Close();
                };
                // Started before the click so its ticks can reach the add window that the click
                // opens.
                timer.Start();
                ((Button)form.Controls["panel1"].Controls["button1"]).PerformClick();
                Assert.Equal(new[] { MultiLanguage.GetText("TEAMNAME_NULL"), MultiLanguage.GetText("EXISTTEAMNAME") }, errors);
                DataGridView grid = (DataGridView)form.Controls["dataGridView1"];
                Assert.Equal(new[] { "A" + tag + " D" + tag, "M" + tag + " C" + tag }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + " " + r.Cells[1].Value));
            }
        }
    }
}
