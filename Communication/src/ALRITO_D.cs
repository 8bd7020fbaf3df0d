/*
 * Drives a D-type patrol reader through HIDService. Before records are read, the text returned by
 * get_pc is checked: characters 28–59 must match a fixed 32-character string and character 60 must
 * be D. Records from this reader also carry a user code and a club field. Warning entries are
 * merged into the same _Records list and sorted by time. The class can also send user and place
 * lists, load fonts, read battery history (converted to a percent through a voltage table) and
 * read the hardware version. Every operation first needs get_deviceByOne to find a device and then
 * opens and closes the device around each call. Results go to the inherited _Records,
 * _DeviceNumber, _CardType, _Version and _ErrorMsg fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ICommunication;
using Models;
using System.IO.Ports;
namespace Communication
{
    public class ALRITO_D : CommService, ILHID_D
    {
        public ALRITO_D()
        { }

        /// <summary>
        /// Only Timeout is kept. PortName is not stored, _BaudRate is set to 0 and a new SerialPort
        /// is created, while the device is reached through HIDService.
        /// </summary>
        public ALRITO_D(string PortName, int Timeout)
        {
            _Timeout = Timeout;
            _BaudRate = 0;
            _SerialPort = new SerialPort();
        }

        /// <summary>
        /// Validates the reader through get_pc, reads its number, downloads the patrol records with
        /// user and club fields, appends warnings through Upload_Warning and sorts the result. Any
        /// failure returns false with _ErrorMsg set.
        /// </summary>
        public override bool Upload_Record(DateTime CorrectionTime)
        {
            _ErrorMsg = "";
            _DeviceNumber = "";
            _Records = new List<RecordModel>();

            string _SignValue = "";//巡更编码 10E38FE4  
            string _SignTime = "";//巡更时间 2011-07-12 17:13:18  
            string _UserValue = "";//巡更人卡编码  0000
            string _ClubID = "";
            string[] records = new string[65535];//数据储存 65535
            int nNumber = 0;//总巡更记录数
            string deviceInfo = "";
            int cardType = 0;

            Communication.HID.HIDService hidService = new Communication.HID.HIDService();
            int status = hidService.get_deviceByOne();

            if (status == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }
            //设备编码
            hidService.open();
            // get_pc fills _DeviceNumber with the text that the checks below take apart by
            // position.
            hidService.get_pc(ref _DeviceNumber);
            hidService.close();
            // The text is cut to at most 72 characters and must keep at least 60. Empty or shorter
            // text is rejected with Error21 followed by the text itself.
            if (_DeviceNumber.Length > 72)
            {
                _DeviceNumber = _DeviceNumber.Substring(0, 72);
            }
            if (string.IsNullOrEmpty(_DeviceNumber) || _DeviceNumber.Length < 60)
            {
                _ErrorMsg = ErrorMessage.Error21 + " " + _DeviceNumber;
                return false;
            }
            // Taking 28 characters off and then 32 more leaves the text from position 60 on. For a
            // 72-character text this is 12 characters, starting with the expected D.
            string _DeviceNumberOne = _DeviceNumber.Substring(28, _DeviceNumber.Length - 28);
            _DeviceNumberOne = _DeviceNumberOne.Substring(32, _DeviceNumberOne.Length - 32);

            // Positions 28–59 must equal the fixed string and position 60 must be D. On a
            // mismatch, only the single character at position 28 is quoted after Error21.
            if (_DeviceNumber.Substring(28, 32) != "4B1514EA037F4832AB7FBB713F9CC496" || _DeviceNumberOne.Substring(0, 1) != "D")
            {
                if (_DeviceNumber.Length > 30)
                {
                    _DeviceNumber = _DeviceNumber.Substring(28, 1);
                }
                _ErrorMsg = ErrorMessage.Error21 + " " + _DeviceNumber;
                return false;
            }
            // The last 8 characters after the "D" marker are kept. get_device below may
            // overwrite them again.
            _DeviceNumber = _DeviceNumberOne.Substring(_DeviceNumberOne.Length - 8);
            // get_device receives the 8-character value by ref and may replace it. Its status is
            // not checked.
            hidService.open();
            hidService.get_device(ref _DeviceNumber, ref deviceInfo, ref cardType);
            hidService.close();
            hidService.open();
            // The inherited showProgress value is passed on before the record download starts.
            hidService.showProgress = showProgress;
            int n = hidService.get_record(ref records, ref nNumber);
            hidService.close();
            if (n != 1)
            {
                _ErrorMsg = ErrorMessage.Error9;
                return false;
            }
            DateTime _DownTime = DateTime.Now;
            // This layout adds positions 22–29 as the 8-character user code and 30–31 as the club
            // field. Positions 2–13 hold the time and 14–21 the sign code, as in the other
            // readers.
            for (int i = 0; i < nNumber; i++)
            {
                _ClubID = records[i].Substring(30, 2);
                _UserValue = records[i].Substring(22, 8);
                _SignValue = records[i].Substring(14, 8);
                _SignTime = "20" + records[i].Substring(2, 2) + "-" + records[i].Substring(4, 2) + "-" + records[i].Substring(6, 2)
                    + " " + records[i].Substring(8, 2) + ":" + records[i].Substring(10, 2) + ":" + records[i].Substring(12, 2);
                // Month 13, day 01 becomes December 31 of the previous year with the same clock
                // time. For example, year digits 12 give 2011-12-31.
                if (records[i].Substring(4, 2) + "-" + records[i].Substring(6, 2) == "13-01")
                {
                    _SignTime = "20" + Convert.ToString(Convert.ToInt32(records[i].Substring(2, 2)) - 1) + "-12-31 "
                        + records[i].Substring(8, 2) + ":" + records[i].Substring(10, 2) + ":" + records[i].Substring(12, 2);
                }
                _Records.Add(new RecordModel { Device_ID = _DeviceNumber, Club_ID = _ClubID, Sign_ID = _SignValue, Patrol_Time = _SignTime, User_ID = _UserValue, Create_Time = CorrectionTime });


            }

            // Warnings are appended using the _DeviceNumber set above. Only when that succeeds is
            // the combined list sorted by its fixed-width Patrol_Time strings, which puts it in
            // time order.
            if (Upload_Warning(CorrectionTime) == false)
            {
                return false;
            }
            else
            {
                _Records = _Records.OrderBy(t => t.Patrol_Time).ToList();
                return true;
            }

        }

        /// <summary>
        /// Runs the same get_pc validation as Upload_Record. It then takes the final number and
        /// _CardType from the inherited deviceModel filled by get_device, which replaces the
        /// 8-character value derived from get_pc.
        /// </summary>
        public override bool Upload_DeviceNumber()
        {

            _ErrorMsg = "";
            _DeviceNumber = "";

            Communication.HID.HIDService hidService = new Communication.HID.HIDService();


            int status = hidService.get_deviceByOne();

            if (status == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }
            hidService.open();
            hidService.get_pc(ref _DeviceNumber);
            hidService.close();
            if (_DeviceNumber.Length > 72)
            {
                _DeviceNumber = _DeviceNumber.Substring(0, 72);
            }
            // In this short-text branch, the quoted text is reduced to the character at position
            // 28 only when it is longer than 30. A marker mismatch below quotes the whole text
            // instead.
            if (string.IsNullOrEmpty(_DeviceNumber) || _DeviceNumber.Length < 60)
            {
                if (_DeviceNumber.Length > 30)
                {
                    _DeviceNumber = _DeviceNumber.Substring(28, 1);
                }
                _ErrorMsg = ErrorMessage.Error21 + " " + _DeviceNumber;
                return false;
            }
            string _DeviceNumberOne = _DeviceNumber.Substring(28, _DeviceNumber.Length - 28);
            _DeviceNumberOne = _DeviceNumberOne.Substring(32, _DeviceNumberOne.Length - 32);

            if (_DeviceNumber.Substring(28, 32) != "4B1514EA037F4832AB7FBB713F9CC496" || _DeviceNumberOne.Substring(0, 1) != "D")
            {
                _ErrorMsg = ErrorMessage.Error21 + " " + _DeviceNumber;
                return false;
            }
            _DeviceNumber = _DeviceNumberOne.Substring(_DeviceNumberOne.Length - 8);
            hidService.open();
            hidService.get_device(ref deviceModel);
            _DeviceNumber = deviceModel.Device;
            this._CardType = deviceModel.CardType;
            hidService.close();
            return true;
        }

        /// <summary>
        /// Sends every device setting as one HIDDeviceModel through set_device. A status of 1 is
        /// success; anything else sets Error9.
        /// </summary>
        public override bool Download_DeviceInfor(HIDDeviceModel model)
        {

            _ErrorMsg = "";
            Communication.HID.HIDService hidService = new Communication.HID.HIDService();
            int status = hidService.get_deviceByOne();
            if (status == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }
            hidService.open();
            int _status = hidService.set_device(model);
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
        /// Packs the time into 7 bytes: year % 2000, month, day, a 0 in slot 3, hour, minute and
        /// second. For example, 2023-05-06 07:08:09 gives 23,5,6,0,7,8,9. Convert.ToByte throws
        /// above 255, so only years from 2000 to 2255 pack.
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
            Communication.HID.HIDService hidService = new Communication.HID.HIDService();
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
        /// Clears the patrol-record store and then the warning store. Both must report success, or
        /// Error9 replaces any message DeleteWarning may have set.
        /// </summary>
        public override bool DeleteDeviceData()
        {

            _ErrorMsg = "";
            Communication.HID.HIDService hidService = new Communication.HID.HIDService();
            int status = hidService.get_deviceByOne();
            if (status == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }
            hidService.open();
            int _status = hidService.delete_record();
            hidService.close();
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
        /// Converts users into User entries, and both places and events into Address entries. Each
        /// entry is built from 1, its index within its own source list, the card value given twice
        /// and the name. Plans are not passed to the device.
        /// </summary>
        public override bool DownloadInfor(List<Down_UserModel> Users, List<Down_PlaceModel> Places, List<Down_EventModel> Events, List<Down_PlanModel> Plans)
        {
            List<Models.User> _User = new List<User>();
            List<Models.Address> _Address = new List<Address>();
            int j;
            for (j = 0; j < Users.Count; j++)
            {
                _User.Add(new User(1, j, Users[j].UserCard, Users[j].UserCard, Users[j].UserName));
            }
            int k;
            for (k = 0; k < Places.Count; k++)
            {
                _Address.Add(new Address(1, k, Places[k].PlaceCard, Places[k].PlaceCard, Places[k].PlaceName));
            }
            // Events are appended after the places, with indexes starting again at 0. For example,
            // 3 places and 2 events give address indexes 0,1,2,0,1.
            int m;
            for (m = 0; m < Events.Count; m++)
            {
                _Address.Add(new Address(1, m, Events[m].EventCard, Events[m].EventCard, Events[m].EventName));
            }

            _ErrorMsg = "";
            Communication.HID.HIDService hidService = new Communication.HID.HIDService();
            int status = hidService.get_deviceByOne();
            if (status == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }
            hidService.open();
            // Users are sent first in their own session. Addresses are sent only after set_users
            // returns 1, and a failure at either step gives Error9.
            int _status = hidService.set_users(_User);
            hidService.close();
            if (_status == 1)
            {
                hidService.open();
                _status = hidService.set_address(_Address);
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
            else
            {
                _ErrorMsg = ErrorMessage.Error9;
                return false;
            }

        }

        /// <summary>
        /// Sends set_word(1) and, only if that returns 1, set_word(0). _status2 starts at 0, so a
        /// failed first step also ends in Error9.
        /// </summary>
        public override bool Download_WordStock()
        {
            _ErrorMsg = "";
            Communication.HID.HIDService hidService = new Communication.HID.HIDService();
            int status = hidService.get_deviceByOne();
            if (status == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }
            hidService.open();
            int _status = hidService.set_word(1);
            hidService.close();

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
        /// Appends warning entries to the _Records list that Upload_Record created, tagging each
        /// with the current _DeviceNumber. Warnings carry a club field at 30–31 but no user code.
        /// The get_warning status is not checked, so success needs only a device to be present.
        /// </summary>
        public bool Upload_Warning(DateTime CorrectionTime)
        {
            string _SignValue = "";//巡更编码 10E38FE4  
            string _SignTime = "";//巡更时间 2011-07-12 17:13:18  
            string _ClubID = "";
            string[] records = new string[65535];//数据储存 65535
            int nNumber = 0;//总巡更记录数

            Communication.HID.HIDService hidService = new Communication.HID.HIDService();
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
            // Time at positions 2–13 and sign code at 14–21 are parsed as in Upload_Record,
            // including the month 13, day 01 year-end mapping.
            for (int i = 0; i < nNumber; i++)
            {
                _ClubID = records[i].Substring(30, 2);
                _SignValue = records[i].Substring(14, 8);
                _SignTime = "20" + records[i].Substring(2, 2) + "-" + records[i].Substring(4, 2) + "-" + records[i].Substring(6, 2)
                    + " " + records[i].Substring(8, 2) + ":" + records[i].Substring(10, 2) + ":" + records[i].Substring(12, 2);
                if (records[i].Substring(4, 2) + "-" + records[i].Substring(6, 2) == "13-01")
                {
                    _SignTime = "20" + Convert.ToString(Convert.ToInt32(records[i].Substring(2, 2)) - 1) + "-12-31 "
                        + records[i].Substring(8, 2) + ":" + records[i].Substring(10, 2) + ":" + records[i].Substring(12, 2);
                }
                _Records.Add(new RecordModel { Device_ID = _DeviceNumber, Club_ID = _ClubID, Sign_ID = _SignValue, Patrol_Time = _SignTime, Create_Time = CorrectionTime });

            }
            return true;
        }

        /// <summary>
        /// Clears the warning store with delete_warning. No device gives Error22, and a status
        /// other than 1 gives Error9. _ErrorMsg is not cleared first.
        /// </summary>
        public bool DeleteWarning()
        {
            Communication.HID.HIDService hidService = new Communication.HID.HIDService();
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

        /// <summary>
        /// Reads battery history entries one index at a time, from 1 to 14999, within a single open
        /// session. Each entry becomes a RecordModel whose Sign_ID holds the raw reading, Club_ID
        /// the percent and Patrol_Time the stamp. _DeviceNumber is used as left by earlier calls.
        /// </summary>
        public override bool Upload_Power(DateTime startTime)
        {
            _ErrorMsg = "";
            _Records = new List<RecordModel>();

            string _SignTime = "";//巡更时间 2011-07-12 17:13:18  

            int _Power = 0;
            DateTime _CheckTime;
            int status = 0;
            Communication.HID.HIDService hidService = new Communication.HID.HIDService();
            int status2 = hidService.get_deviceByOne();

            if (status2 == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }
            hidService.open();
            
            string data = "";

            // Every successful read ends in break or continue, so the statements after the if run
            // only when get_power does not return 1.
            for (int i = 1; i < 15000; i++)
            {
                data = "";
                status = hidService.get_power(i, ref data);
                if (status == 1)
                {
                    _SignTime = "20" + data.Substring(2, 2) + "-" + data.Substring(4, 2) + "-" + data.Substring(6, 2)
                    + " " + data.Substring(8, 2) + ":" + data.Substring(10, 2) + ":" + data.Substring(12, 2);


                    // A stamp made entirely of FF characters marks the end of the stored entries
                    // and stops the scan with success.
                    if (_SignTime == "20FF-FF-FF FF:FF:FF")
                    {
                        break;
                    }
                    // The reading is stored low byte first: characters 14–15 are the low byte and
                    // 16–17 the high byte. For example, 100E gives hex 0E10, which is 3600.
                    _Power = Convert.ToInt32(data.Substring(16, 2) + data.Substring(14, 2), 16);
                    string Power = GetPowerPercent(_Power).ToString();
                    _Records.Add(new RecordModel { Device_ID = _DeviceNumber,Sign_ID = _Power.ToString(), Club_ID = Power, Patrol_Time = _SignTime });

                    // The entry has already been added at this point. An unparsable stamp simply
                    // moves on to the next index, while the first stamp older than startTime ends
                    // the scan after being kept.
                    if (!DateTime.TryParse(_SignTime, out _CheckTime))
                    {
                        continue;
                    }
                    if (Convert.ToDateTime(_SignTime) < startTime)
                    {
                        break;
                    }
                    else
                    {
                        continue;
                    }                    
                }
                // A read that does not return 1 closes the device and fails with Error23, even if
                // entries were already collected in _Records.
                hidService.close();
                _ErrorMsg = ErrorMessage.Error23;
                return false;
            }
            hidService.close();
            return true;
        }


        /// <summary>
        /// Converts a reading on a 4096 scale to volts and then to a percent. For example, AD 3600
        /// gives 3600/4096 × 1.56 × 3 ≈ 4.113 V.
        /// </summary>
        private int GetPowerPercent(int AD)
        {
            //电池电压计算公式：
            //AD/4096*1.56*3
            double _V = 1.56 * ((double)AD / 4096) * 3;
            return GetPercent(_V);

        }

        /// <summary>
        /// Maps voltage to a percent piecewise: each band is interpolated across 10 points, rounded
        /// with Math.Round's default midpoint-to-even rule, and offset by the band's base. For
        /// example, 4.113 V gives (4.113−4.06)/0.14×10 ≈ 3.81, which rounds to 4, plus 90 gives 94.
        /// At 4.2 V or more the result is 100.
        /// </summary>
        private int GetPercent(double _v)
        {
            if (_v >= 4.2)
            {
                return 100;
            }
            else if (_v < 4.2 && _v >= 4.06)
            {
                return Convert.ToInt32(Math.Round((_v - 4.06) / (4.2 - 4.06) * 10, 0)) + 90;
            }
            else if (_v < 4.06 && _v >= 3.98)
            {
                return Convert.ToInt32(Math.Round((_v - 3.98) / (4.06 - 3.98) * 10, 0)) + 80;
            }
            else if (_v < 3.98 && _v >= 3.92)
            {
                return Convert.ToInt32(Math.Round((_v - 3.92) / (3.98 - 3.92) * 10, 0)) + 70;
            }
            else if (_v < 3.92 && _v >= 3.87)
            {

                return Convert.ToInt32(Math.Round((_v - 3.87) / (3.92 - 3.87) * 10, 0)) + 60;

            }
            else if (_v < 3.87 && _v >= 3.82)
            {

                return Convert.ToInt32(Math.Round((_v - 3.82) / (3.87 - 3.82) * 10, 0)) + 50;
            }
            else if (_v < 3.82 && _v >= 3.79)
            {
                return Convert.ToInt32(Math.Round((_v - 3.79) / (3.82 - 3.79) * 10, 0)) + 40;
            }
            else if (_v < 3.79 && _v >= 3.77)
            {
                return Convert.ToInt32(Math.Round((_v - 3.77) / (3.79 - 3.77) * 10, 0)) + 30;
            }
            else if (_v < 3.77 && _v >= 3.74)
            {
                return Convert.ToInt32(Math.Round((_v - 3.74) / (3.77 - 3.74) * 10, 0)) + 20;
            }
            else if (_v < 3.74 && _v >= 3.68)
            {
                return Convert.ToInt32(Math.Round((_v - 3.68) / (3.74 - 3.68) * 10, 0)) + 10;
            }
            else if (_v < 3.68 && _v >= 3.45)
            {
                // This band has a base of 5, while the 3.68–3.74 band starts at 10.
                return Convert.ToInt32(Math.Round((_v - 3.45) / (3.68 - 3.45) * 10, 0)) + 5;
            }
            else
            {
                // Below 3.45 V the scale runs from 3 V, which gives 0, to 3.45 V, which gives 10.
                return Convert.ToInt32(Math.Round((_v - 3) / (3.45 - 3) * 10, 0));
            }
        }

        /// <summary>
        /// Reads the firmware version text into the inherited _Version field. A get_version status
        /// other than 1 gives Error24.
        /// </summary>
        public override bool GetHardwareVersion()
        {
            _ErrorMsg = "";
            _Version = "";
            int status = 0;
            Communication.HID.HIDService hidService = new Communication.HID.HIDService();
            int status2 = hidService.get_deviceByOne();

            if (status2 == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }
            hidService.open();
            status = hidService.get_version(ref _Version);
            hidService.close();
            if (status != 1)
            {
                _ErrorMsg = ErrorMessage.Error24;
                return false;
            }
            return true;
        }
    }
}
