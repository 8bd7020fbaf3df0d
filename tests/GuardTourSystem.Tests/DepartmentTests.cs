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
        [Fact]
        public void ScreenListsTheRootsAccountsAndItsAddDialogsRefuseTakenNames()
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            MultiLanguage.LoadLanguage();
            MultiLanguage.ChangeLanguage("BACKCLASS");
            IGT_LOGINManager login = (IGT_LOGINManager)BLLFactory.GetCommonManager<GT_LOGIN>();
            ICommonManager<GT_DEPARTMENT> department = BLLFactory.GetCommonManager<GT_DEPARTMENT>();
            FrmMain.Login = login.Login("admin", "admin");
            FrmMain.DepartMent_Number = "01";
            FrmMain.step = 0;
            int[] before = { department.GetAll().Count, login.GetAll().Count };
            using (FrmDepartMent form = new FrmDepartMent())
            {
                form.Show();
                TreeView tree = (TreeView)form.Controls.Find("treeView1", true)[0];
                DataGridView grid = (DataGridView)form.Controls.Find("dataGridView1", true)[0];
                Assert.Equal("01", tree.SelectedNode.Tag);
                Assert.Contains("admin", grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Login_Name"].Value));
                List<string> errors = new List<string>();
                Timer timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is FrmDepartMent_Add || f is FrmLogin_Add);
                    if (dialog != null)
                    {
                        dialog.Controls["textBox1"].Text = dialog is FrmLogin_Add ? "admin" : tree.Nodes[0].Text;
                        dialog.Controls.Find("textBox2", false).ToList().ForEach(t => t.Text = "x");
                        ((Button)dialog.Controls["button1"]).PerformClick();
                        errors.Add(dialog.Controls["lblError"].Text);
                        dialog.Close();
                    }
                };
                timer.Start();
                ((Button)form.Controls.Find("button1", true)[0]).PerformClick();
                ((Button)form.Controls.Find("button4", true)[0]).PerformClick();
                timer.Stop();
                Assert.Equal(new[] { MultiLanguage.GetText("EXISTDEPTNAME"), MultiLanguage.GetText("EXISTLOGINNAME") }, errors);
                Assert.Equal(before, new[] { department.GetAll().Count, login.GetAll().Count });
            }
        }
    }
}
