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

        [Fact]
        public void DepartmentIsAddedUnderTheSelectedOneRefusedTwiceAndDeletedWithItsChildren()
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            MultiLanguage.LoadLanguage();
            MultiLanguage.ChangeLanguage("BACKCLASS");
            new FrmMain().Dispose();
            IGT_LOGINManager login = (IGT_LOGINManager)BLLFactory.GetCommonManager<GT_LOGIN>();
            ICommonManager<GT_DEPARTMENT> department = BLLFactory.GetCommonManager<GT_DEPARTMENT>();
            FrmMain.Login = login.Login("admin", "admin");
            FrmMain.DepartMent_Number = "01";
            // Without FrmMain as parent the screen cannot move the guide on.
            FrmMain.step = 0;
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            string name = null;
            List<string> errors = new List<string>();
            // This timer fills and saves the add dialog; the message boxes are answered with OK.
            Timer fill = new Timer { Interval = 100 };
            fill.Tick += (s, e) =>
            {
                Form open = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is FrmDepartMent_Add);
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
                tree.SelectedNode = Find(tree.Nodes, a.DepartMent_Number);
                name = "B" + tag;
                add.PerformClick();
                Assert.Equal(a.DepartMent_Number + "01", department.GetAll().Single(d => d.DepartMent_Name == name).DepartMent_Number);
                name = "A" + tag;
                add.PerformClick();
                Assert.Equal(new[] { MultiLanguage.GetText("EXISTDEPTNAME") }, errors);
                tree.SelectedNode = Find(tree.Nodes, a.DepartMent_Number);
                ((Button)form.Controls.Find("button2", true)[0]).PerformClick();
                fill.Stop();
                answer.Stop();
                Assert.DoesNotContain(department.GetAll(), d => d.DepartMent_Number.StartsWith(a.DepartMent_Number));
            }
        }
    }
}
