/*
 * Points the ALRITO reader service at a text file through GUARDTOUR_HID_READER and checks
 * uploading, setting the clock and clearing records against that file, then deletes the file to
 * see the upload fail.
 */
using System;
using System.IO;
using System.Linq;
using CommunicationFactory;
using ICommunication;
using Languages;
using Xunit;

namespace GuardTourSystem.Tests
{
    public class ReaderTests
    {
        [Fact]
        public void AlritoUploadsSetsClockDeletesAndMissesTheReader()
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            MultiLanguage.LoadLanguage();
            MultiLanguage.ChangeLanguage("BACKCLASS");
            string file = Path.GetFullPath("reader.txt");
            File.WriteAllLines(file, new[]
            {
                "pc=" + new string('0', 28) + "7ED2D140AD213B43BFF8585584323ED2BA0000001234",
                "device=00001234",
                "record=00240501090500AB12CD350000222201",
                "record=00240501083000AB12CD340000111101"
            });
            Environment.SetEnvironmentVariable("GUARDTOUR_HID_READER", file);
            ICommService comm = CommFactory.GetCommonService("ALRITO", "", 5);

            Assert.True(comm.Upload_Record(DateTime.Now));
            // The file lists the 09:05 record before the 08:30 one, yet the results come back in
            // time order.
            Assert.Equal(new[] { "AB12CD34 00001111 2024-05-01 08:30:00", "AB12CD35 00002222 2024-05-01 09:05:00" },
                comm.GetResult().Select(r => r.Sign_ID + " " + r.User_ID + " " + r.Patrol_Time));
            Assert.True(comm.CorrectionTime(new DateTime(2024, 5, 2, 7, 8, 9)));
            // The clock line is written as yyMMddHHmmss, so 2 May 2024 07:08:09 becomes
            // 240502070809.
            Assert.Contains("time=240502070809", File.ReadAllLines(file));
            Assert.True(comm.DeleteDeviceData());
            Assert.DoesNotContain(File.ReadAllLines(file), l => l.StartsWith("record="));

            File.Delete(file);
            Assert.False(comm.Upload_Record(DateTime.Now));
            // With the file gone the upload returns false, and the error text is a fixed Thai
            // message.
            Assert.Equal("ไม่พบเครื่องอ่าน", comm.GetError());
            // Clearing the variable keeps later tests from reaching this file.
            Environment.SetEnvironmentVariable("GUARDTOUR_HID_READER", null);
        }
    }
}
