/*
 * Builds a fresh database by deleting its file before the first manager call, then drives the
 * department, login and system managers taken from BLLFactory against it. Department numbers
 * extend the parent's number by two digits, which the test uses both to derive each parent and to
 * check the subtree and child queries. Later asserts count the accounts added earlier in the same
 * method, so the steps cannot be reordered.
 */
using BLL_Factory;
using IBLL;
using Languages;
using Models;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace GuardTourSystem.Tests
{
    public class DatabaseTests
    {
        [Fact]
        public void FreshDatabaseGivesDepartmentsLoginAndAccountPages()
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // With the file gone, the next open builds the database anew, so the test does not see
            // rows left by other tests.
            File.Delete("GuardTour_DB.mdb");
            MultiLanguage.LoadLanguage();
            MultiLanguage.ChangeLanguage("BACKCLASS");
            IGT_DEPARTMENTManager dept = (IGT_DEPARTMENTManager)BLLFactory.GetCommonManager<GT_DEPARTMENT>();
            foreach (string number in new[] { "0101", "0102", "010101" })
            {
                // Dropping the last two digits gives the parent: 010101 goes under 0101, and both
                // 0101 and 0102 go under the root 01.
                dept.Add(new GT_DEPARTMENT { DepartMent_Name = "D" + number, DepartMent_Number = number, DepartMent_Parent = number.Substring(0, number.Length - 2), Visible = true });
            }
            // GetListByDept returns 0101 with its subtree but not its sibling 0102, while
            // GetChildListByDept below returns only the direct children of 01, leaving out the
            // grandchild 010101.
            Assert.Equal(new[] { "0101", "010101" }, dept.GetListByDept("0101").Select(d => d.DepartMent_Number));
            Assert.Equal(new[] { "0101", "0102" }, dept.GetChildListByDept("01").Select(d => d.DepartMent_Number));

            IGT_LOGINManager login = (IGT_LOGINManager)BLLFactory.GetCommonManager<GT_LOGIN>();
            View_GT_LOGIN admin = login.Login("admin", "admin");
            Assert.Equal(new object[] { "01", "总公司", 1, "超级管理员" }, new object[] { admin.DepartMent_Number, admin.DepartMent_Name, admin.Role_ID, admin.Role_Name });
            Assert.Null(login.Login("admin", "x"));
            login.Add(new GT_LOGIN { Login_Name = "c", Login_Password = "c", DepartMent_Number = "0102", Role_ID = "3", Login_State = "1" });
            login.Add(new GT_LOGIN { Login_Name = "b", Login_Password = "b", DepartMent_Number = "0101", Role_ID = "2", Login_State = "1" });
            int count;
            // Three accounts at two per page leave one row on page 2, while count still reports
            // all three.
            View_GT_LOGIN last = login.GetViewListByDeptAndPage("01", 2, 2, out count).Single();
            Assert.Equal(new object[] { 3, "c", "D0102", "操作员" }, new object[] { count, last.Login_Name, last.DepartMent_Name, last.Role_Name });
            // The accounts an administrator sees: the own row comes through an OR, and page 2
            // repeats none of page 1.
            Assert.Equal(new[] { "c" }, login.GetViewListByDeptAndPage("admin", 1, "01", 2, 2, out count).Select(l => l.Login_Name));

            ICommonManager<GT_SYSTEM> system = BLLFactory.GetCommonManager<GT_SYSTEM>();
            Assert.Equal(DateTime.Today, system.GetAll().Single().Plan_Create_Time);
            Assert.True(system.ChangeDatabase());
            Assert.True(system.AlertDB());
            Assert.Equal(MultiLanguage.GetText("DBCLASS1"), BLLFactory.GetCommonManager<GT_CLASS>().GetAll()[0].Class_Name);
        }
    }
}
