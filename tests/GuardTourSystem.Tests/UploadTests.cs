/*
 * Registers a place card and a guard card, writes a reader file with three 29 February 2024
 * records for a fresh device, and runs the upload window with automatic deletion on. A timer
 * closes any modal window. The test waits for label2 to show the finished text, then checks that
 * the file lost its records and got today's clock, that all three raw records were kept, and how
 * they were paired into patrol rows.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BLL_Factory;
using Languages;
using Models;
using Xunit;

namespace GuardTourSystem.Tests
{
    public class UploadTests
    {
        [Fact]
        public void UploadStoresRecordsAtTheReadersLeapDayTimesSetsTheClockAndEmptiesTheReader()
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            MultiLanguage.LoadLanguage();
            MultiLanguage.ChangeLanguage("BACKCLASS");
            // Four upper-case hex characters make the cards unique, and dev, for example
            // "00AB1277", marks only this run's rows.
            string tag = Guid.NewGuid().ToString("N").Substring(0, 4).ToUpper(), dev = "00" + tag + "77";
            BLLFactory.GetCommonManager<GT_CHECKPOINT>().Add(new GT_CHECKPOINT { CheckPoint_Card = tag + "0001", CheckPoint_Name = "Gate", CheckPoint_Type = "0", DepartMent_Number = "01" });
            BLLFactory.GetCommonManager<GT_CHECKPOINT>().Add(new GT_CHECKPOINT { CheckPoint_Card = tag + "0002", CheckPoint_Name = "Guard", CheckPoint_Type = "1", DepartMent_Number = "01" });
            string file = Path.GetFullPath("upload.txt");
            File.WriteAllLines(file, new[] { "pc=" + new string('0', 28) + "7ED2D140AD213B43BFF8585584323ED2B000" + dev, "device=" + dev,
                "record=00240229095500" + tag + "000200000000FF", "record=00240229100000" + tag + "00010000000050", "record=00240229100500" + tag + "000900000000FF" });
            Environment.SetEnvironmentVariable("GUARDTOUR_HID_READER", file);
            FrmMain.product = new ProductModel { Protocol = "ALRITO", ExcuteRecordType = 4 };
            FrmMain.config = BLLFactory.GetCommonManager<GT_SYSTEM>().GetAll()[0];
            FrmMain.Language = "Thai";
            FrmMain.f = new Font("Tahoma", 10.5f);
            FrmMain.autoDelete = "1";
            // The messages at the end are closed as a user would.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f => f.Close());
            timer.Start();
            using (FrmUpload form = new FrmUpload())
            {
                form.Show();
                ((Button)form.Controls.Find("button1", true)[0]).PerformClick();
                // DoEvents keeps the timer and the window running until label2 shows UPLOAD_OVER.
                while (form.Controls.Find("label2", true)[0].Text != MultiLanguage.GetText("UPLOAD_OVER"))
                {
                    Application.DoEvents();
                }
            }
            timer.Stop();
            Assert.DoesNotContain(File.ReadAllLines(file), l => l.StartsWith("record="));
            // Only the date part of the clock line is checked, because the time of day depends on
            // when the upload ran.
            Assert.Contains("time=" + DateTime.Now.ToString("yyMMdd", CultureInfo.InvariantCulture), File.ReadAllLines(file).Single(l => l.StartsWith("time=")));
            Environment.SetEnvironmentVariable("GUARDTOUR_HID_READER", null);

            Assert.Equal(3, BLLFactory.GetCommonManager<Patrol_Info>().GetAll().Count(p => p.Device_ID == dev));
            string none = MultiLanguage.GetText("NOTHING"), device = MultiLanguage.GetText("UNREGISTEREDDEVICE");
            // The 09:55 guard card becomes the user of the later place records: 10:00 pairs it
            // with Gate, and the unknown 10:05 card gets the NOTHING place. The device is not
            // registered, so its name is UNREGISTEREDDEVICE.
            Assert.Equal(new[] { "2024-02-29 10:00:00 Gate Guard " + device, "2024-02-29 10:05:00 " + none + " Guard " + device },
                BLLFactory.GetCommonManager<GT_PATROL_DATA>().GetAll().Where(d => d.Device_Number == dev).OrderBy(d => d.id)
                .Select(d => d.Patrol_Time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + " " + d.Place_Name + " " + d.User_Name + " " + d.Device_Name));
        }
    }
}
