/*
 * Drives the L9000EF communication service against a reader whose state is a text file named by
 * GUARDTOUR_SERIAL_READER. Each test seeds that file, gets the service for GUARDTOUR_SERIAL_PORT
 * from CommFactory, and checks the returned records or the file's final text.
 */
using System;
using System.IO;
using System.Linq;
using CommunicationFactory;
using Xunit;

namespace GuardTourSystem.Tests
{
    /// <summary>
    /// Talks to the serial reader stand-in (stubs/serial) that run-tests.sh starts.
    /// </summary>
    public class SerialReaderTests
    {
        [Fact]
        public void UploadFromAnL9000EFReaderGivesItsRecordsThenSetsItsClockAndClearsIt()
        {
            // Makes relative paths resolve from the test assembly's folder before the factory
            // runs.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            string file = Environment.GetEnvironmentVariable("GUARDTOUR_SERIAL_READER");
            // The second record has no user or input, and the expected strings below show these as
            // 00 and 0.
            File.WriteAllText(file, "number 00012345\nrecord 2024-05-17 08:30:00 0A1B2C3D user=01 input=12.5\nrecord 2024-02-29 23:59:58 DEADBEEF\n");
            var comm = CommFactory.GetCommonService("L9000EF", Environment.GetEnvironmentVariable("GUARDTOUR_SERIAL_PORT"), 3);

            Assert.True(comm.Upload_Record(DateTime.Now), comm.GetError());
            Assert.Equal(new[] { "00012345 2024-05-17 08:30:00 0A1B2C3D 01 12.5", "00012345 2024-02-29 23:59:58 DEADBEEF 00 0" },
                comm.GetResult().Select(r => string.Join(" ", r.Device_ID, r.Patrol_Time, r.Sign_ID, r.User_ID, r.Input_Number)));
            Assert.True(comm.CorrectionTime(new DateTime(2024, 5, 17, 9, 0, 0)), comm.GetError());
            Assert.True(comm.DeleteDeviceData(), comm.GetError());
            // After the clock is set and the data cleared, only the number and new clock line
            // remain.
            Assert.Equal("number 00012345\nclock 2024-05-17 09:00:00\n", File.ReadAllText(file));
        }

        [Fact]
        public void ADeviceNumberWithALetterFailsTheL9000EFDeviceInfoDownloadButLeavesThePortFreeForTheNextUpload()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.WriteAllText(Environment.GetEnvironmentVariable("GUARDTOUR_SERIAL_READER"), "number 00012345\n");
            var comm = CommFactory.GetCommonService("L9000EF", Environment.GetEnvironmentVariable("GUARDTOUR_SERIAL_PORT"), 3);

            // The letter makes this call throw, yet the following upload must still succeed on the
            // same port.
            Assert.Throws<FormatException>(() => comm.Download_DeviceInfor("1234567A", "Gate 1", "Company"));
            Assert.True(comm.Upload_Record(DateTime.Now), comm.GetError());
        }
    }
}
