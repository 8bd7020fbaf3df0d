/*
 * Drives the short-model patrol reader through HIDServiceShort. Each operation first checks for a
 * device with get_deviceByOne (0 gives Error22) and then opens and closes the device around every
 * call. Record upload reads patrol records, then calls Upload_Warning to append warning entries to
 * the same inherited _Records list, and finally sorts the combined list by time. Deletion clears
 * both the record store and the warning store. Font loading is a two-step set_word exchange, and
 * user and place download is reported as a failure. Results and errors travel through the
 * inherited _Records, _DeviceNumber and _ErrorMsg fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ICommunication;
using Models;
using System.IO.Ports;
namespace Communication
{
    public class ALRITOShort : CommService, ILHIDShort
    {
        public ALRITOShort()
        { }

        /// <summary>
        /// Only Timeout is kept. PortName is not stored, _BaudRate is set to 0 and a new SerialPort
        /// is created; the device itself is reached through HIDServiceShort.
        /// </summary>
        public ALRITOShort(string PortName, int Timeout)
        {
            _Timeout = Timeout;
            _BaudRate = 0;
            _SerialPort = new SerialPort();
        }

        /// <summary>
        /// Performs the same record download as the plain reader, but through HIDServiceShort.
        /// After the patrol records are built, Upload_Warning appends the warning entries to the
        /// same list, and the merged list is then sorted. Every entry gets CorrectionTime as
        /// Create_Time.
        /// </summary>
        public override bool Upload_Record(DateTime CorrectionTime)
        {
            _ErrorMsg = "";
            _DeviceNumber = "";
            _Records = new List<RecordModel>();


            string _SignValue = "";//巡更编码 10E38FE4  
            string _SignTime = "";//巡更时间 2011-07-12 17:13:18  
            string[] records = new string[65535];//数据储存 65535
            int nNumber = 0;//总巡更记录数
            string deviceInfo = "";
            int cardType = 0;

            Communication.HID.HIDServiceShort hidService = new Communication.HID.HIDServiceShort();
            int status = hidService.get_deviceByOne();

            if (status == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }
            // The device number is read in its own open/close session before the records, so that
            // each RecordModel below carries it. get_device's status is not checked.
            hidService.open();
            hidService.get_device(ref _DeviceNumber, ref deviceInfo, ref cardType);
            hidService.close();
            hidService.open();
            hidService.showProgress = showProgress;
            int n = hidService.get_record(ref records, ref nNumber);
            hidService.close();
            if (n != 1)
            {
                _ErrorMsg = ErrorMessage.Error9;
                return false;
            }

            DateTime _DownTime = DateTime.Now;
            // Only the first nNumber buffer slots are used. Positions 2–13 hold YYMMDDhhmmss and
            // 14–21 hold the 8-character sign code. For example, 110712171318 becomes 2011-07-12
            // 17:13:18.
            for (int i = 0; i < nNumber; i++)
            {
                //巡更编码
                _SignValue = records[i].Substring(14, 8);
                //巡更时间
                _SignTime = "20" + records[i].Substring(2, 2) + "-" + records[i].Substring(4, 2) + "-" + records[i].Substring(6, 2)
                    + " " + records[i].Substring(8, 2) + ":" + records[i].Substring(10, 2) + ":" + records[i].Substring(12, 2);
                // Month 13, day 01 is turned into the previous year's December 31 with the same
                // clock time. For example, year digits 12 give 2011-12-31.
                if (records[i].Substring(4, 2) + "-" + records[i].Substring(6, 2) == "13-01")
                {
                    _SignTime = "20" + Convert.ToString(Convert.ToInt32(records[i].Substring(2, 2)) - 1) + "-12-31 "
                        + records[i].Substring(8, 2) + ":" + records[i].Substring(10, 2) + ":" + records[i].Substring(12, 2);
                }
                _Records.Add(new RecordModel { Device_ID = _DeviceNumber, Sign_ID = _SignValue, Patrol_Time = _SignTime, Create_Time = CorrectionTime });

            }

            // Upload_Warning depends on _Records and _DeviceNumber having been set above. If it
            // fails, false is returned while the patrol records already sit in _Records, unsorted.
            if (Upload_Warning(CorrectionTime) == false)
            {
                return false;
            }
            else
            {
                // Every Patrol_Time has the fixed-width form yyyy-MM-dd HH:mm:ss, so sorting the
                // strings interleaves warnings and patrol records by time. For example, 2011-07-12
                // 09:00:00 sorts before 2011-07-12 17:13:18.
                _Records = _Records.OrderBy(t => t.Patrol_Time).ToList();
                return true;
            }
            

        }

        /// <summary>
        /// Fills _DeviceNumber from get_device. It returns true whenever a device is present, since
        /// get_device's status is not examined.
        /// </summary>
        public override bool Upload_DeviceNumber()
        {

            _ErrorMsg = "";
            _DeviceNumber = "";

            string deviceInfo = "";
            int cardType = 0;

            Communication.HID.HIDServiceShort hidService = new Communication.HID.HIDServiceShort();
            int status = hidService.get_deviceByOne();

            if (status == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }
            hidService.open();
            hidService.get_device(ref _DeviceNumber, ref deviceInfo, ref cardType);
            hidService.close();
            return true;
        }

        /// <summary>
        /// Sends number, display text and card type in one set_device call. A status of 1 is
        /// success; anything else sets Error9.
        /// </summary>
        public override bool Download_DeviceInfor(string DeviceNumber, string ShowInfo, int CardType)
        {

            _ErrorMsg = "";
            Communication.HID.HIDServiceShort hidService = new Communication.HID.HIDServiceShort();
            int status = hidService.get_deviceByOne();
            if (status == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }
            hidService.open();
            int _status = hidService.set_device(DeviceNumber, ShowInfo, CardType);
            hidService.close();
            if (_status == 1)
            {
                return true;
            }
            else
            {
                _ErrorMsg = ErrorMessage.Error9;
                return false;
            }

        }
        /// <summary>
        /// Packs two-digit year, month, day, a 0 in slot 3, hour, minute and second into 7 bytes.
        /// For example, 2023-05-06 07:08:09 gives 23,5,6,0,7,8,9. Convert.ToByte throws if Year %
        /// 2000 exceeds 255.
        /// </summary>
        public override bool CorrectionTime(DateTime CorrectionTime)
        {
            _ErrorMsg = "";
            byte[] TimeData = new byte[7];
            TimeData[0] = Convert.ToByte(CorrectionTime.Year % 2000);
            TimeData[1] = Convert.ToByte(CorrectionTime.Month);
            TimeData[2] = Convert.ToByte(CorrectionTime.Day);
            TimeData[3] = 0;
            TimeData[4] = Convert.ToByte(CorrectionTime.Hour);
            TimeData[5] = Convert.ToByte(CorrectionTime.Minute);
            TimeData[6] = Convert.ToByte(CorrectionTime.Second);
            Communication.HID.HIDServiceShort hidService = new Communication.HID.HIDServiceShort();
            int status = hidService.get_deviceByOne();
            if (status == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }
            hidService.open();
            int _status = hidService.set_time(TimeData);
            hidService.close();
            if (_status == 1)
            {
                return true;
            }
            else
            {
                _ErrorMsg = ErrorMessage.Error9;
                return false;
            }
        }


        /// <summary>
        /// Success requires both the patrol-record store and the warning store to be cleared.
        /// </summary>
        public override bool DeleteDeviceData()
        {

            _ErrorMsg = "";
            Communication.HID.HIDServiceShort hidService = new Communication.HID.HIDServiceShort();
            int status = hidService.get_deviceByOne();
            if (status == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }
            hidService.open();
            int _status = hidService.delete_record();
            hidService.close();
            // DeleteWarning runs even when delete_record failed. If either step fails, Error9
            // replaces any message DeleteWarning may have set, such as Error22.
            bool status_war = DeleteWarning();
            if (_status == 1 && status_war == true)
            {
                return true;
            }
            else
            {
                _ErrorMsg = ErrorMessage.Error9;
                return false;
            }
        }


        /// <summary>
        /// Reports failure at once, without touching the device or setting _ErrorMsg.
        /// </summary>
        public override bool DownloadInfor(List<Down_UserModel> Users, List<Down_PlaceModel> Places, List<Down_EventModel> Events, List<Down_PlanModel> Plans)
        {
            return false;
        }

        /// <summary>
        /// Sends set_word(1) and, only if that returns 1, set_word(0) in a second session. The
        /// result is taken from the second status, which starts at 0, so a failed first step also
        /// ends in Error9.
        /// </summary>
        public override bool Download_WordStock()
        {
            _ErrorMsg = "";
            Communication.HID.HIDServiceShort hidService = new Communication.HID.HIDServiceShort();
            int status = hidService.get_deviceByOne();
            if (status == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }
            hidService.open();
            int _status = hidService.set_word(1);
            hidService.close();

            // Stays 0 unless the second set_word call runs and returns 1.
            int _status2 = 0;

            if (_status == 1)
            {
                hidService.open();
                _status2 = hidService.set_word(0);
                hidService.close();

            }

            if (_status2 == 1)
            {
                return true;
            }
            else
            {
                _ErrorMsg = ErrorMessage.Error9;
                return false;
            }

        }




        /// <summary>
        /// Reads the warning store and appends its entries to _Records, using the same layout as
        /// patrol records. It resets neither _Records nor _ErrorMsg, so it must run after
        /// Upload_Record has created the list and set _DeviceNumber. Success depends only on a
        /// device being found, because get_warning's status is not examined.
        /// </summary>
        public bool Upload_Warning(DateTime CorrectionTime)
        {
            string _SignValue = "";//巡更编码 10E38FE4  
            string _SignTime = "";//巡更时间 2011-07-12 17:13:18  
            string[] records = new string[65535];//数据储存 65535
            int nNumber = 0;//总巡更记录数

            Communication.HID.HIDServiceShort hidService = new Communication.HID.HIDServiceShort();
            int status = hidService.get_deviceByOne();

            if (status == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }
            hidService.open();
            hidService.get_warning(ref records, ref nNumber);
            hidService.close();

            DateTime _DownTime = DateTime.Now;
            // Warning entries are parsed like patrol records: positions 2–13 give the time and
            // 14–21 the sign code. The month 13, day 01 case is mapped to December 31 of the
            // previous year.
            for (int i = 0; i < nNumber; i++)
            {
                //巡更编码
                _SignValue = records[i].Substring(14, 8);
                //巡更时间
                _SignTime = "20" + records[i].Substring(2, 2) + "-" + records[i].Substring(4, 2) + "-" + records[i].Substring(6, 2)
                    + " " + records[i].Substring(8, 2) + ":" + records[i].Substring(10, 2) + ":" + records[i].Substring(12, 2);
                if (records[i].Substring(4, 2) + "-" + records[i].Substring(6, 2) == "13-01")
                {
                    _SignTime = "20" + Convert.ToString(Convert.ToInt32(records[i].Substring(2, 2)) - 1) + "-12-31 "
                        + records[i].Substring(8, 2) + ":" + records[i].Substring(10, 2) + ":" + records[i].Substring(12, 2);
                }
                _Records.Add(new RecordModel { Device_ID = _DeviceNumber, Sign_ID = _SignValue, Patrol_Time = _SignTime, Create_Time = CorrectionTime });

            }
            return true;
        }

        /// <summary>
        /// Clears the warning store with delete_warning. No device gives Error22, and a status
        /// other than 1 gives Error9. It does not clear _ErrorMsg itself.
        /// </summary>
        public bool DeleteWarning()
        {
            Communication.HID.HIDServiceShort hidService = new Communication.HID.HIDServiceShort();
            int status = hidService.get_deviceByOne();
            if (status == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }
            hidService.open();
            int _status = hidService.delete_warning();
            hidService.close();

            if (_status == 1)
            {
                return true;
            }
            else
            {
                _ErrorMsg = ErrorMessage.Error9;
                return false;
            }
        }

    }
}
