/*
 * Opens the main window, which asks for a login, and lets a timer type into the login form: a
 * wrong password first, then the admin password. The message from the first attempt is kept and
 * compared with the expected error text, and the static login state of FrmMain is checked
 * afterwards.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Languages;
using Xunit;

namespace GuardTourSystem.Tests
{
    public class MainTests
    {
        [Fact]
        public void LoginRefusesAWrongPasswordAndAcceptsAdmin()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            MultiLanguage.LoadLanguage();
            MultiLanguage.ChangeLanguage("BACKCLASS");
            string error = null;
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += (s, e) =>
            {
                Form login = Application.OpenForms["FrmLogin"];
                if (login != null)
                {
                    login.Controls["textBox1"].Text = "admin";
                    login.Controls["textBox2"].Text = error == null ? "wrong" : "admin";
                    ((Button)login.Controls["button1"]).PerformClick();
                    // Only the first attempt sets error; if the form had closed on the wrong
                    // password, the recorded "closed" fails the assert.
                    error = error ?? (login.Visible ? login.Controls["lblError"].Text : "closed");
                }
            };
            timer.Start();
            using (FrmMain main = new FrmMain())
            {
                main.Show();
                timer.Stop();
                Assert.Equal("ชื่อผู้ใช้หรือรหัสผ่านไม่ถูกต้อง", error);
                Assert.Equal("admin", FrmMain.Login.Login_Name);
                Assert.Equal("01", FrmMain.DepartMent_Number);
            }
        }
    }
}
