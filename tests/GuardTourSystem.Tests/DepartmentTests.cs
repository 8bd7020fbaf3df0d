/*
 * Drives the department screen as a user would, with Windows Forms timers standing in for the
 * person who fills the add dialogs and confirms message boxes. Each test first logs in as admin at
 * the root department, then clicks buttons on FrmDepartMent and checks the outcome through the
 * department and account managers. The timers tick while a dialog is open, type a name, save, and
 * close the dialog themselves when it refuses the entry, keeping its error text. Names carry a
 * random tag so repeated runs on the same database file do not collide.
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
    public class DepartmentTests
    {
        /// <summary>
        /// Searches the tree depth first for the node whose Tag equals the department number, and
        /// returns null when no node matches.
        /// </summary>
        private static TreeNode Find(TreeNodeCollection nodes, string number)
        {
            foreach (TreeNode node in nodes)
            {
                TreeNode found = (string)node.Tag == number ? node : Find(node.Nodes, number);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        // Logs admin in at the root department, as FrmMain does, and returns the account manager.
        private static IGT_LOGINManager LoginAsAdmin()
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            MultiLanguage.LoadLanguage();
            MultiLanguage.ChangeLanguage("BACKCLASS");
            new FrmMain().Dispose();
            IGT_LOGINManager login = (IGT_LOGINManager)BLLFactory.GetCommonManager<GT_LOGIN>();
            FrmMain.Login = login.Login("admin", "admin");
            FrmMain.DepartMent_Number = "01";
            // Without FrmMain as parent the screen cannot move the guide on.
            FrmMain.step = 0;
            return login;
        }

        [Fact]
        public void DepartmentIsAddedUnderTheSelectedOneRefusedTwiceAndDeletedWithItsChildren()
        {
            LoginAsAdmin();
            ICommonManager<GT_DEPARTMENT> department = BLLFactory.GetCommonManager<GT_DEPARTMENT>();
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            string name = null;
            List<string> errors = new List<string>();
            // This timer fills and saves the add dialog; the message boxes are answered with OK.
            Timer fill = new Timer { Interval = 100 };
            fill.Tick += (s, e) =>
            {
                Form open = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is FrmDepartMent_Add);
                // Comparing with name fills each dialog once: a saved dialog closes, while a
                // refused one keeps the name and would otherwise stay open, so it is closed here
                // after its error is recorded.
                if (open != null && open.Controls["textBox1"].Text != name)
                {
                    open.Controls["textBox1"].Text = name;
                    ((Button)open.Controls["button1"]).PerformClick();
                    if (open.DialogResult != DialogResult.OK)
                    {
                        errors.Add(open.Controls["lblError"].Text);
                        open.Close();
                    }
                }
            };
            using (FrmDepartMent form = new FrmDepartMent())
            {
                form.Show();
                TreeView tree = (TreeView)form.Controls.Find("treeView1", true)[0];
                Button add = (Button)form.Controls.Find("button1", true)[0];
                fill.Start();
                Timer answer = PlaceTests.AnswerBoxes(() => { });
                name = "A" + tag;
                add.PerformClick();
                GT_DEPARTMENT a = department.GetAll().Single(d => d.DepartMent_Name == name);
                // Selecting A makes it the parent of the next department, whose number is A's plus
                // 01, so an A numbered 0103 would give B the number 010301.
                tree.SelectedNode = Find(tree.Nodes, a.DepartMent_Number);
                name = "B" + tag;
                add.PerformClick();
                Assert.Equal(a.DepartMent_Number + "01", department.GetAll().Single(d => d.DepartMent_Name == name).DepartMent_Number);
                name = "A" + tag;
                // A second A is refused, so errors must hold exactly the one EXISTDEPTNAME text.
                add.PerformClick();
                Assert.Equal(new[] { MultiLanguage.GetText("EXISTDEPTNAME") }, errors);
                // Deleting A, confirmed through the answered message box, must take B with it,
                // which the StartsWith check below covers.
                tree.SelectedNode = Find(tree.Nodes, a.DepartMent_Number);
                ((Button)form.Controls.Find("button2", true)[0]).PerformClick();
                fill.Stop();
                answer.Stop();
                Assert.DoesNotContain(department.GetAll(), d => d.DepartMent_Number.StartsWith(a.DepartMent_Number));
            }
        }

        [Fact]
        public void AccountIsAddedUnderTheDepartmentRefusedTwiceAndOnlyANonAdminOneIsDeleted()
        {
            IGT_LOGINManager login = LoginAsAdmin();
            string name = "U" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string error = null;
            // This timer fills and saves the add dialog, and closes it when it refuses.
            Timer fill = new Timer { Interval = 100 };
            fill.Tick += (s, e) =>
            {
                Form open = Application.OpenForms.OfType<FrmLogin_Add>().FirstOrDefault();
                if (open != null && open.Controls["textBox1"].Text != name)
                {
                    open.Controls["textBox1"].Text = name;
                    open.Controls["textBox2"].Text = "secret";
                    ((Button)open.Controls["button1"]).PerformClick();
                    if (open.DialogResult != DialogResult.OK)
                    {
                        error = open.Controls["lblError"].Text;
                        open.Close();
                    }
                }
            };
            using (FrmDepartMent form = new FrmDepartMent())
            {
                form.Show();
                DataGridView grid = (DataGridView)form.Controls.Find("dataGridView1", true)[0];
                Button add = (Button)form.Controls.Find("button4", true)[0];
                Button delete = (Button)form.Controls.Find("button3", true)[0];
                // Finds a grid row by account name, and gives null once that row is gone.
                Func<string, DataGridViewRow> row = n => grid.Rows.Cast<DataGridViewRow>().SingleOrDefault(r => (string)r.Cells["Login_Name"].Value == n);
                fill.Start();
                Timer answer = PlaceTests.AnswerBoxes(() => { });
                add.PerformClick();
                // The new account is placed in the current department 01 that LoginAsAdmin set.
                Assert.Equal("01", login.GetOneByName(name, "").DepartMent_Number);
                Assert.NotNull(row(name));
                // The same name again is refused, and the timer keeps the EXISTLOGINNAME text that
                // the dialog shows.
                add.PerformClick();
                Assert.Equal(MultiLanguage.GetText("EXISTLOGINNAME"), error);
                row("admin").Cells["Column1"].Value = true;
                // With only admin checked, this delete must leave admin in place, as the last
                // assert confirms.
                delete.PerformClick();
                // admin stays checked: the other checked account is deleted all the same.
                row(name).Cells["Column1"].Value = true;
                delete.PerformClick();
                fill.Stop();
                answer.Stop();
                Assert.Null(row(name));
                Assert.Null(login.GetOneByName(name, ""));
                Assert.NotNull(login.GetOneByName("admin", ""));
            }
        }
    }
}
