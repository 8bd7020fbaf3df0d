/*
 * Checks the add-place dialog: it proposes the next free number for department 01, refuses a
 * malformed card, a repeated name and a repeated card, and saves a valid place once. AnswerBoxes,
 * also used by DepartmentTests, confirms message boxes from a timer while dialogs are open. Each
 * save builds a new dialog and returns OK or the text of its error label.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BLL_Factory;
using IBLL;
using Languages;
using Models;
using Xunit;

namespace GuardTourSystem.Tests
{
    public class PlaceTests
    {
        // Answers each message box that opens while the timer runs with its first button (OK) and
        // calls closed.
        internal static Timer AnswerBoxes(Action closed)
        {
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (box != null)
                {
                    box.Controls.OfType<Button>().First().PerformClick();
                    closed();
                }
            };
            timer.Start();
            return timer;
        }

        [Fact]
        public void PlaceGetsTheProposedNumberAndAKnownNameOrCardOrABadCardIsRefused()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            MultiLanguage.LoadLanguage();
            MultiLanguage.ChangeLanguage("BACKCLASS");
            new FrmMain().Dispose();
            IGT_CHECKPOINTManager places = (IGT_CHECKPOINTManager)BLLFactory.GetCommonManager<GT_CHECKPOINT>();
            // A Guid in N format, upper-cased, holds only 0-9 and A-F, so the tag can be used
            // inside card numbers.
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper();
            // The dialog must propose one more than the highest number now used for type 0 in
            // department 01.
            int number = places.GetMaxNumberByTypeAndDept("01", "0") + 1;
            int boxes = 0;
            Func<string, string, string> save = (name, card) =>
            {
                using (Form form = new FrmCheckPoint_Place_Add(new GT_DEPARTMENT { DepartMent_Number = "01", DepartMent_Name = "HQ" }))
                {
                    form.Show();
                    Assert.Equal(number.ToString(), form.Controls["textBoxNumber"].Text);
                    form.Controls["textBox1"].Text = name;
                    form.Controls["textBox2"].Text = card;
                    ((Button)form.Controls["button1"]).PerformClick();
                    return form.DialogResult == DialogResult.OK ? "OK" : form.Controls["lblError"].Text;
                }
            };
            Timer timer = AnswerBoxes(() => boxes++);
            Assert.Equal(MultiLanguage.GetText("PLACECARD_AF09"), save("P" + tag, "12G4"));
            Assert.Equal("OK", save("P" + tag, tag));
            number++; // the next free number is proposed now
            Assert.Equal(MultiLanguage.GetText("EXISTPLACENAME"), save("P" + tag, "F" + tag));
            // A repeated card is refused with the name of the place that already holds it
            // appended.
            Assert.Equal(MultiLanguage.GetText("EXISTPLACECARD") + "P" + tag, save("Q" + tag, tag));
            timer.Stop();
            // Only the one successful save showed a message box.
            Assert.Equal(1, boxes);
            int count;
            View_GT_CHECKPOINT place = places.GetViewListByDeptAndPage("01", 0, 1, 1000, out count).Single(p => p.CheckPoint_Name == "P" + tag);
            Assert.Equal(number - 1, place.CheckPoint_Number);
            Assert.Equal(tag, place.CheckPoint_Card);
        }
    }
}
