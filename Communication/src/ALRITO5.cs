/*
 * Drives a patrol device over HID through HIDService for the CommService base class. Each public
 * operation first finds the device with get_deviceByOne and wraps every device command in open and
 * close. It turns the integer return codes into a bool result and an ErrorMessage text in
 * _ErrorMsg. Upload_Record checks the device identifier, reads patrol records, then calls
 * Upload_Warning to append warning records to the same _Records list before sorting, so
 * Upload_Warning expects _Records to already exist. DownloadInfor and Download_WordStock send
 * several commands in a fixed order and stop at the first one that fails. Fingerprint text read by
 * OpenFingerReader is kept in a field for GetFinger, and battery readings pass through
 * GetPowerPercent and GetPercent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.Threading;
using Models;
using Communication.HID;

namespace Communication
{
    public class ALRITO5 : CommService, ICommunication.ILHID, ICommunication.ICommService
    {
        #region 构造/虚方法
        /// <summary>
        /// Holds the fingerprint text from the latest OpenFingerReader call; it is cleared at the
        /// start of each read, so after a failed read GetFinger returns whatever get_finger left in
        /// it.
        /// </summary>
        string _fingerString = "";

        /// <summary>
        /// 构造函数
        /// </summary>
        public ALRITO5()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ALRITO5(string PortName, int Timeout)
        {
            // Sets the timeout and a baud rate of 0 and creates a serial port object; every
            // operation in this class talks to the device through HIDService rather than this
            // port.
            _Timeout = Timeout;
            _BaudRate = 0;
            _SerialPort = new System.IO.Ports.SerialPort();
        }

        /// <summary>
        /// 获取指纹值
        /// </summary>
        /// <returns></returns>
        public override string GetFinger()
        {
            return _fingerString;
        }

        /// <summary>
        /// 上传记录
        /// </summary>
        /// <param name="CorrectionTime"></param>
        /// <returns></returns>
        public override bool Upload_Record(DateTime CorrectionTime)
        {
            // Resets the error text, device number and record list so that a failed call leaves no
            // data from an earlier upload.
            _ErrorMsg = "";
            _DeviceNumber = "";
            _Records = new List<RecordModel>();

            string sign_id = "";
            string user_id = "";
            string patrol_time = "";
            string club_id = "";

            // The device fills up to this many record strings and reports how many it filled in
            // recordCount; only that many entries are read below.
            string[] recordsString = new string[65535];
            int recordCount = 0;

            string deviceInfo = "";
            int cardType = 0;

            HIDService hid = new HIDService();

            // 寻找设备
            int i = hid.get_deviceByOne();
            // A zero from get_deviceByOne means no device was found, so the call fails with
            // Error22 before any open.
            if (i == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }

            hid.open();
            hid.get_pc(ref _DeviceNumber); //设备序列号
            hid.close();
            // The serial text is cut to at most 72 characters and must then be at least 60 long,
            // because the checks below read characters 28 to 59 and the text after them.
            if (_DeviceNumber.Length > 72)
            {
                _DeviceNumber = _DeviceNumber.Substring(0, 72);
            }
            if (_DeviceNumber == null || _DeviceNumber.Length < 60)
            {
                _ErrorMsg = ErrorMessage.Error21 + " " + _DeviceNumber;
                return false;
            }

            // _sethand starts at character 28 and _ErrorCheck starts at character 60. With a
            // 72-character serial, _ErrorCheck is the last 12 characters.
            string _sethand = _DeviceNumber.Substring(28, _DeviceNumber.Length - 28); //裁剪硬件标识
            string _ErrorCheck = _sethand.Substring(32, _sethand.Length - 32); //去掉硬件标识符
            // Rejects the device if characters 28 to 59 differ from the fixed identifier text, or
            // if _ErrorCheck neither starts with "B" nor has "A" or "B" as its second character. A
            // first character of "B" alone is enough to pass the second test.
            if ((_DeviceNumber.Substring(28, 32) != "7ED2D140AD213B43BFF8585584323ED2") || (_ErrorCheck.Substring(0, 1) != "B" && (_ErrorCheck.Substring(1, 1) != "A" && _ErrorCheck.Substring(1, 1) != "B"))) //检查硬件标识符和识别码是否相符
            {
                _ErrorMsg = ErrorMessage.Error21 + " " + _DeviceNumber;
                return false;
            }

            // The device number becomes the last 8 characters of _ErrorCheck. For a 72-character
            // serial these are characters 64 to 71.
            _DeviceNumber = _ErrorCheck.Substring(_ErrorCheck.Length - 8);


            hid.open();
            // get_device receives _DeviceNumber by reference, so the device can overwrite the
            // number derived above before it is stamped on each record.
            hid.get_device(ref _DeviceNumber, ref deviceInfo, ref cardType);
            hid.close();

            hid.open();
            // Hands the caller's progress handler to the HID layer so that the record download can
            // report progress.
            hid.showProgress = this.showProgress;
            int n = hid.get_record(ref recordsString, ref recordCount);
            hid.close();
            if (n != 1)
            {
                _ErrorMsg = ErrorMessage.Error9;
                return false;
            }

            for (int j = 0; j < recordCount; j++)
            {
                // Fixed-width layout of each record string: characters 2 to 13 are YYMMDDhhmmss,
                // 14 to 21 the sign id, 22 to 29 the user id and 30 to 31 the club id. A string
                // shorter than 32 characters throws here.
                club_id = recordsString[j].Substring(30, 2);
                user_id = recordsString[j].Substring(22, 8);
                sign_id = recordsString[j].Substring(14, 8);
                // Builds "20YY-MM-DD hh:mm:ss". For example, characters 2 to 13 of "083005"
                // preceded by year, month and day digits give the time part "08:30:05".
                patrol_time = "20" + recordsString[j].Substring(2, 2) + "-" + recordsString[j].Substring(4, 2) + "-" + recordsString[j].Substring(6, 2) + " " + recordsString[j].Substring(8, 2) + ":" + recordsString[j].Substring(10, 2) + ":" + recordsString[j].Substring(12, 2);
                // A month of 13 with day 01 is rewritten as the last day of the previous year. For
                // example, year digits 25 become 24, followed by "-12-31" and the recorded time.
                if ((recordsString[j].Substring(4, 2) + "-" + recordsString[j].Substring(6, 2)) == "13-01")
                {
                    patrol_time = "20" + Convert.ToString(Convert.ToInt32(recordsString[j].Substring(2, 2)) - 1) + "-12-31" + " " + recordsString[j].Substring(8, 2) + ":" + recordsString[j].Substring(10, 2) + ":" + recordsString[j].Substring(12, 2);
                }

                // A club id of "FF" is stored as "64"; every other club id is kept as read.
                _Records.Add(new RecordModel() { Device_ID = _DeviceNumber, Club_ID = (club_id == "FF" ? "64" : club_id), Sign_ID = sign_id, Patrol_Time = patrol_time, User_ID = user_id, Create_Time = CorrectionTime });
            }

            // Warning records are appended to _Records before sorting. If that step fails, the
            // method returns false with the patrol records already in _Records but unsorted.
            if (!Upload_Warning(CorrectionTime))
            {
                return false;
            }
            // Sorting by the Patrol_Time string gives chronological order because every value has
            // the same fixed-width "20YY-MM-DD hh:mm:ss" form.
            _Records = _Records.OrderBy(t => t.Patrol_Time).ToList();
            return true;
        }

        /// <summary>
        /// Uses the same serial-number check as Upload_Record, then replaces the derived number and
        /// the card type with the values get_device writes into deviceModel.
        /// </summary>
        public override bool Upload_DeviceNumber()
        {
            _ErrorMsg = "";
            _DeviceNumber = "";
            HIDService hid = new HIDService();

            // 寻找设备
            int i = hid.get_deviceByOne();
            if (i == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }

            hid.open();
            hid.get_pc(ref _DeviceNumber); //设备序列号
            hid.close();
            if (_DeviceNumber.Length > 72)
            {
                _DeviceNumber = _DeviceNumber.Substring(0, 72);
            }
            if (_DeviceNumber == null || _DeviceNumber.Length < 60)
            {
                _ErrorMsg = ErrorMessage.Error21 + " " + _DeviceNumber;
                return false;
            }

            string _sethand = _DeviceNumber.Substring(28, _DeviceNumber.Length - 28); //裁剪硬件标识
            string _ErrorCheck = _sethand.Substring(32, _sethand.Length - 32); //去掉硬件标识符
            if ((_DeviceNumber.Substring(28, 32) != "7ED2D140AD213B43BFF8585584323ED2") || (_ErrorCheck.Substring(0, 1) != "B" && (_ErrorCheck.Substring(1, 1) != "A" && _ErrorCheck.Substring(1, 1) != "B"))) //检查硬件标识符和识别码是否相符
            {
                _ErrorMsg = ErrorMessage.Error21 + " " + _DeviceNumber;
                return false;
            }

            _DeviceNumber = _ErrorCheck.Substring(_ErrorCheck.Length - 8);

            hid.open();
            hid.get_device(ref deviceModel);
            // Overwrites the 8-character number taken from the serial, so the value the device
            // reports is the one kept.
            _DeviceNumber = deviceModel.Device;
            _CardType = deviceModel.CardType;
            hid.close();

            return true;
        }

        /// <summary>
        /// 矫正设备时间
        /// </summary>
        public override bool CorrectionTime(DateTime CorrectionTime)
        {
            _ErrorMsg = "";
            byte[] bytes = new byte[7];
            // Packs the time as year minus 2000, month, day, a zero byte, hour, minute and second.
            // For example, year 2024 is sent as 24. Convert.ToByte accepts only values from 0 to
            // 255.
            bytes[0] = Convert.ToByte(CorrectionTime.Year % 2000);
            bytes[1] = Convert.ToByte(CorrectionTime.Month);
            bytes[2] = Convert.ToByte(CorrectionTime.Day);
            bytes[3] = 0;
            bytes[4] = Convert.ToByte(CorrectionTime.Hour);
            bytes[5] = Convert.ToByte(CorrectionTime.Minute);
            bytes[6] = Convert.ToByte(CorrectionTime.Second);

            //矫正设备时间
            HIDService hid = new HIDService();
            // 寻找设备
            int i = hid.get_deviceByOne();
            if (i == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }

            hid.open();
            int j = hid.set_time(bytes);
            hid.close();
            // A return code of 1 means success here, as with the other HID calls; any other value
            // gives Error9.
            if (j==1)
            {
                return true;
            }

            _ErrorMsg = ErrorMessage.Error9;
            return false;
        }

        /// <summary>
        /// 删除设备记录
        /// </summary>
        public override bool DeleteDeviceData()
        {
            _ErrorMsg = "";
            HIDService hid = new HIDService();
            // 寻找设备
            int i = hid.get_deviceByOne();
            if (i == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }

            hid.open();
            // Patrol records are deleted first. DeleteWarning then runs whatever delete_record
            // returned, and both steps must succeed for true.
            int j = hid.delete_record();
            hid.close();

            bool k = DeleteWarning();
            if (j == 1 && k == true)
            {
                return true;;
            }

            // When DeleteWarning fails, its own message is replaced here by Error9.
            _ErrorMsg = ErrorMessage.Error9;
            return false;
        }

        /// <summary>
        /// 读取指纹
        /// </summary>
        public override bool OpenFingerReader()
        {
            _ErrorMsg = "";
            _fingerString = "";
            int j = 0;

            HIDService hid = new HIDService();
            // 寻找设备
            int i = hid.get_deviceByOne();
            if (i == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }

            hid.open();
            j = hid.get_finger(ref _fingerString);
            hid.close();
            if (j == 1)
            {
                string _fingerString00 = "0000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000";
                // A reading whose first 160 characters equal the all-zero pattern is treated as no
                // fingerprint and gives Error25. _fingerString must be at least 160 characters
                // long, or Substring throws.
                if (_fingerString.Substring(0, 160).Equals(_fingerString00))
                {
                    _ErrorMsg = ErrorMessage.Error25;
                    return false;
                }

                string _fingerStringFF = "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF";
                // The all-"F" pattern is rejected in the same way, also with Error25.
                if (_fingerString.Substring(0, 160).Equals(_fingerStringFF))
                {
                    _ErrorMsg = ErrorMessage.Error25;
                    return false;
                }
                return true;
            }

            _ErrorMsg = ErrorMessage.Error9;
            return false;
        }

        /// <summary>
        /// 下载信息
        /// </summary>
        public override bool DownloadInfor(List<Down_UserModel> Users, List<Down_PlaceModel> Places, List<Down_EventModel> Events, List<Down_PlanModel> Plans)
        {
            _ErrorMsg = "";

            List<User> lUser = new List<User>();
            List<Finger> lFinger = new List<Finger>();
            List<Address> lAddress = new List<Address>();

            // Places and events are both numbered from 0 in one address list, so the first place
            // and the first event are both created with index 0.
            for(int i=0; i<Places.Count; i++)
            {
                lAddress.Add(new Address(1, i, Places[i].PlaceCard, Places[i].PlaceCard, Places[i].PlaceName));
            }

            for (int i = 0; i < Events.Count; i++)
            {
                lAddress.Add(new Address(1, i, Events[i].EventCard, Events[i].EventCard, Events[i].EventName));
            }

            string emptyFinger = string.Empty;
            // Builds the filler for missing fingerprints: "FF" repeated 500 times, which is 1000
            // characters.
            for (int i = 0; i < 500; i++)
            {
                emptyFinger += "FF";
            }

            for (int i = 0; i < Users.Count; i++)
            {
                // The user number is sent as 8 uppercase hex digits. For example, 26 becomes
                // "0000001A".
                lUser.Add(new User(1, i, Users[i].UserNumber.ToString("X8"), Users[i].UserCard, Users[i].UserName));

                // Each user owns four fingerprint slots, numbered 4i+1 to 4i+4. User 0 gets slots
                // 1 to 4 and user 2 gets slots 9 to 12. An empty slot gets the filler so that
                // every slot is written.
                if(!string.IsNullOrEmpty(Users[i].Finger1))
                    lFinger.Add(new Finger(1, (4 * i) + 1, Users[i].Finger1));
                else
                    lFinger.Add(new Finger(1, (4 * i) + 1, emptyFinger));

                if (!string.IsNullOrEmpty(Users[i].Finger2))
                    lFinger.Add(new Finger(1, (4 * i) + 2, Users[i].Finger2));
                else
                    lFinger.Add(new Finger(1, (4 * i) + 2, emptyFinger));

                if (!string.IsNullOrEmpty(Users[i].Finger3))
                    lFinger.Add(new Finger(1, (4 * i) + 3, Users[i].Finger3));
                else
                    lFinger.Add(new Finger(1, (4 * i) + 3, emptyFinger));

                if (!string.IsNullOrEmpty(Users[i].Finger4))
                    lFinger.Add(new Finger(1, (4 * i) + 4, Users[i].Finger4));
                else
                    lFinger.Add(new Finger(1, (4 * i) + 4, emptyFinger));
            }

            // The lists are built before the device is searched for, so a missing device is
            // reported only after all the lists exist.
            HIDService hid = new HIDService();
            // 寻找设备
            int i1 = hid.get_deviceByOne();
            if (i1 == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }

            // Users, then addresses, then fingerprints are written, each in its own open and
            // close. The first return code other than 1 stops the sequence with Error9, leaving
            // the earlier writes in place on the device.
            hid.open();
            int j = hid.set_users(lUser);
            hid.close();
            if (j != 1)
            {
                _ErrorMsg = ErrorMessage.Error9;
                return false;
            }

            hid.open();
            j = hid.set_address(lAddress);
            hid.close();
            if (j != 1)
            {
                _ErrorMsg = ErrorMessage.Error9;
                return false;
            }

            hid.open();
            j = hid.set_fingers(lFinger);
            hid.close();
            if (j == 1)
            {
                return true;
            }

            _ErrorMsg = ErrorMessage.Error9;
            return false;
        }

        /// <summary>
        /// 下载字库
        /// </summary>
        public override bool Download_WordStock()
        {
            _ErrorMsg = "";

            HIDService hid = new HIDService();
            // 寻找设备
            int i = hid.get_deviceByOne();
            if (i == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }

            hid.open();
            // set_word is called with 1 and then, only if that returns 1, with 0. k stays 0 when
            // the first call fails, which leads to Error9.
            int j = hid.set_word(1);
            hid.close();

            int k = 0;
            if (j == 1)
            {
                hid.open();
                k = hid.set_word(0);
                hid.close();
            }
            
            if (k == 1)
            {
                return true;
            }

            _ErrorMsg = ErrorMessage.Error9;
            return false;
        }

        /// <summary>
        /// 上传异常
        /// </summary>
        public bool Upload_Warning(DateTime CorrectionTime)
        {
            string sign_id = "";
            string patrol_time = "";
            string club_id = "";

            string[] recordsString = new string[65535];
            int recordCount = 0;

            HIDService hid = new HIDService();

            // 寻找设备
            int i = hid.get_deviceByOne();
            if (i == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }

            hid.open();
            // The return code of get_warning is not checked; only recordCount decides how many
            // strings are parsed.
            hid.get_warning(ref recordsString, ref recordCount);
            hid.close();

            for (int j = 0; j < recordCount; j++)
            {
                // Uses the same layout, "20YY" time format and month-13 rule as the patrol
                // records, but without a user id.
                club_id = recordsString[j].Substring(30, 2);
                sign_id = recordsString[j].Substring(14, 8);
                patrol_time = "20" + recordsString[j].Substring(2, 2) + "-" + recordsString[j].Substring(4, 2) + "-" + recordsString[j].Substring(6, 2) + " " + recordsString[j].Substring(8, 2) + ":" + recordsString[j].Substring(10, 2) + ":" + recordsString[j].Substring(12, 2);
                if ((recordsString[j].Substring(4, 2) + "-" + recordsString[j].Substring(6, 2)) == "13-01")
                {
                    patrol_time = "20" + Convert.ToString(Convert.ToInt32(recordsString[j].Substring(2, 2)) - 1) + "-12-31" + " " + recordsString[j].Substring(8, 2) + ":" + recordsString[j].Substring(10, 2) + ":" + recordsString[j].Substring(12, 2);
                }

                // Warning records carry the device number that Upload_Record set, and have no
                // User_ID.
                _Records.Add(new RecordModel() { Device_ID = _DeviceNumber, Club_ID = (club_id == "FF" ? "64" : club_id), Sign_ID = sign_id, Patrol_Time = patrol_time, Create_Time = CorrectionTime });
            }
            return true;
        }

        /// <summary>
        /// 删除异常列表
        /// </summary>
        public bool DeleteWarning()
        {
            HIDService hid = new HIDService();
            // 寻找设备
            int i = hid.get_deviceByOne();
            if (i == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }

            hid.open();
            int j = hid.delete_warning();
            hid.close();
            if (j == 1)
            {
                return true;
            }

            _ErrorMsg = ErrorMessage.Error9;
            return false;
        }

        /// <summary>
        /// 上传电池电量
        /// </summary>
        public override bool Upload_Power(DateTime startTime)
        {
            _ErrorMsg = "";
            // Replaces _Records with battery readings. For these records Sign_ID holds the raw
            // reading and Club_ID holds the percentage.
            _Records = new List<RecordModel>();
            string Patrol_Time = "";
            string Club_ID = "";
            int Sign_ID = 0;
            DateTime dt;

            HIDService hid = new HIDService();
            // 寻找设备
            int i = hid.get_deviceByOne();
            if (i == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }

            hid.open();
            string powerRecord = "";

            // Reads battery entries by index from 1 up to 14999 while the device stays open.
            for (int k = 1; k < 15000; k++)
            {
                powerRecord = "";
                int j = hid.get_power(k, ref powerRecord);
                if (j == 1)
                {
                    Patrol_Time = "20" + powerRecord.Substring(2, 2) + "-" + powerRecord.Substring(4, 2) + "-" + powerRecord.Substring(6, 2) + " " + powerRecord.Substring(8, 2) + ":" + powerRecord.Substring(10, 2) + ":" + powerRecord.Substring(12, 2);
                    // An entry whose time characters are all "F" marks the end of the stored
                    // readings.
                    if (Patrol_Time == "20FF-FF-FF FF:FF:FF")
                    {
                        break;
                    }
                    // The raw reading is the 16-bit value with its two bytes swapped. For example,
                    // characters 14 to 17 of "0A0B" are read as hex "0B0A", which is 2826.
                    Sign_ID = Convert.ToInt32(powerRecord.Substring(16, 2) + powerRecord.Substring(14, 2), 16);
                    Club_ID = GetPowerPercent(Sign_ID).ToString();
                    _Records.Add(new RecordModel() { Device_ID = _DeviceNumber, Sign_ID = Sign_ID.ToString(), Club_ID = Club_ID, Patrol_Time = Patrol_Time });
                    // The reading is added before this check, so the first entry older than
                    // startTime is still kept and the loop then stops.
                    if (DateTime.TryParse(Patrol_Time, out dt) && Convert.ToDateTime(Patrol_Time) < startTime)
                    {
                        break;
                    }
                    continue;
                }

                // A failed get_power read ends the whole upload with Error23. It returns before
                // the close call below.
                _ErrorMsg = ErrorMessage.Error23;
                return false;
            }
            hid.close();
            return true;
        }

        private int GetPowerPercent(int AD)
        {
            // Converts the raw value to a voltage as 1.56 times AD/4096 times 3. For example, AD
            // 3600 gives about 4.113 V, which GetPercent turns into 94.
            double V = 1.56 * (AD / 4096.0) * 3;
            return GetPercent(V);
        }
        /// <summary>
        /// 获取电池电量百分比
        /// </summary>
        /// <param name="_v"></param>
        /// <returns></returns>
        private int GetPercent(double _v)
        {
            // Maps a voltage to a percentage by linear steps. Each band from 3.68 V up adds 0 to
            // 10 to its base of 10 to 90, and 4.2 V or more gives 100. For example, 4.113 V gives
            // (4.113−4.06)/0.14×10 ≈ 3.8, rounded to 4, plus 90, which is 94. The band from 3.45 V
            // has base 5, and below 3.45 V the result is (v−3.00)/0.45×10 rounded.
            if (_v >= 4.2)
                return 100;
            else if (_v < 4.2 && _v >= 4.06)
                return Convert.ToInt32(Math.Round((_v - 4.06) / (4.2 - 4.06) * 10, 0)) + 90;
            else if (_v < 4.06 && _v >= 3.98)
                return Convert.ToInt32(Math.Round((_v - 3.98) / (4.06 - 3.98) * 10, 0)) + 80;
            else if (_v < 3.98 && _v >= 3.92)
                return Convert.ToInt32(Math.Round((_v - 3.92) / (3.98 - 3.92) * 10, 0)) + 70;
            else if (_v < 3.92 && _v >= 3.87)
                return Convert.ToInt32(Math.Round((_v - 3.87) / (3.92 - 3.87) * 10, 0)) + 60;
            else if (_v < 3.87 && _v >= 3.82)
                return Convert.ToInt32(Math.Round((_v - 3.82) / (3.87 - 3.82) * 10, 0)) + 50;
            else if (_v < 3.82 && _v >= 3.79)
                return Convert.ToInt32(Math.Round((_v - 3.79) / (3.82 - 3.79) * 10, 0)) + 40;
            else if (_v < 3.79 && _v >= 3.77)
                return Convert.ToInt32(Math.Round((_v - 3.77) / (3.79 - 3.77) * 10, 0)) + 30;
            else if (_v < 3.77 && _v >= 3.74)
                return Convert.ToInt32(Math.Round((_v - 3.74) / (3.77 - 3.74) * 10, 0)) + 20;
            else if (_v < 3.74 && _v >= 3.68)
                return Convert.ToInt32(Math.Round((_v - 3.68) / (3.74 - 3.68) * 10, 0)) + 10;
            else if (_v < 3.68 && _v >= 3.45)
                return Convert.ToInt32(Math.Round((_v - 3.45) / (3.68 - 3.45) * 10, 0)) + 5;
            else
                return Convert.ToInt32(Math.Round((_v - 3.00) / (3.45 - 3.00) * 10, 0));
        }

        /// <summary>
        /// 获取硬件升级信息
        /// </summary>
        public override bool GetHardwareVersion()
        {
            _ErrorMsg = "";
            _Version = "";

            int i = 0;

            HIDService hid = new HIDService();
            // 寻找设备
            int j = hid.get_deviceByOne();
            if (j == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }

            hid.open();
            // get_version writes the version text straight into _Version; a return code other than
            // 1 gives Error24.
            i = hid.get_version(ref _Version);
            hid.close();

            if (i != 1)
            {
                _ErrorMsg = ErrorMessage.Error24;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 下载硬件升级信息
        /// </summary>
        public override bool Download_DeviceInfor(HIDDeviceModel model)
        {
            _ErrorMsg = "";

            HIDService hid = new HIDService();
            // 寻找设备
            int i = hid.get_deviceByOne();
            if (i == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }

            hid.open();
            // Sends the given device settings model in a single set_device command and maps its
            // return code to true or Error9.
            int j = hid.set_device(model);
            hid.close();
            if (j == 1)
            {
                return true;
            }

            _ErrorMsg = ErrorMessage.Error9;
            return false;
        }
        #endregion
    }
}
