/*
 * Drives a USB HID device through HIDService. It reads patrol records, alarm records and battery
 * readings into the inherited _Records list, and it writes device settings, the clock, user and
 * location tables and word-stock commands to the device. Every operation builds its own
 * HIDService, calls get_deviceByOne first (0 means no device and gives Error22), and wraps each
 * device call in an open/close pair. Each method returns a bool and leaves the reason for a
 * failure in _ErrorMsg. Upload_Record and Upload_DeviceNumber share a handshake: up to five get_pc
 * reads, then a length check and a fixed-text check on the result. Upload_Record then calls
 * Upload_Warning, which appends to the same list.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;

using Models;
using ICommunication;
using Communication.HID;
using LOG;
namespace Communication
{
    /// <summary>
    /// USB
    /// </summary>
    public class ALRITO : CommService, ILHID
    {
        public ALRITO() { }
        /// <summary>
        /// Only Timeout is kept. PortName is not stored, the baud rate is set to 0, and no method
        /// below uses the SerialPort created here, because they all talk to the device through
        /// HIDService.
        /// </summary>
        public ALRITO(string PortName, int Timeout)
        {
            this._Timeout = Timeout;
            this._BaudRate = 0;
            this._SerialPort = new SerialPort();
        }

        #region 上传
        /// <summary>
        /// 上传记录
        /// </summary>
        /// <param name="CorrectionTime"></param>
        /// <returns></returns>
        public override bool Upload_Record(DateTime CorrectionTime)
        {
            // Clears the error text, the device number and the record list first, so a failed call
            // never returns the previous run's data. On success, _Records holds the device's
            // patrol records plus its alarm records, sorted by time.
            _ErrorMsg = "";
            this._DeviceNumber = "";
            this._Records = new List<RecordModel>();


            string tmpSignIR = ""; ;
            string tmpUser = "";
            string tmpTime = "";
            string tmpClub = "";

            // Fixed buffer for get_record. Only the first iRecordNum entries are read afterwards.
            string[] records = new string[65535];
            int iRecordNum = 0;
            string pcbn = "";
            int iTyle = 0;

            HIDService hidService = null;

            int createCount = 0;
            int i_ret = 0;
            // Handshake: get_pc is asked for the identification string until one comes back
            // non-empty, at most five times. A fresh HIDService is built on every pass, and the
            // last one is reused for the reads further down.
            while (string.IsNullOrEmpty(_DeviceNumber) && createCount < 5)
            {
                LOG.LogHelper.WriteLog("第" + createCount + "次尝试通讯");
                hidService = new HIDService();
                i_ret = hidService.get_deviceByOne();
                // When get_deviceByOne returns 0, the method ends at once with Error22. A missing
                // device is not retried.
                if (i_ret == 0)
                {
                    _ErrorMsg = ErrorMessage.Error22;
                    return false;
                }

                hidService.open();
                // get_pc writes the identification string into _DeviceNumber through ref. An empty
                // result keeps the loop going.
                hidService.get_pc(ref _DeviceNumber);
                hidService.close();
                createCount++;
                if (string.IsNullOrEmpty(_DeviceNumber))
                {
                    // The 500 ms wait happens only when nothing came back, so five failed passes
                    // add up to 2.5 s of sleep.
                    Thread.Sleep(500);
                }
            }
            LOG.LogHelper.WriteLog("通讯次数:" + createCount);
            // Characters past 72 are dropped, so the tail examined below is at most 12 characters
            // long.
            if (_DeviceNumber.Length > 72)
            {
                _DeviceNumber = _DeviceNumber.Substring(0, 72);
            }
            // A string shorter than 60 characters cannot hold the 28-character prefix plus the
            // 32-character block compared next. Such a string is rejected with Error21, and the
            // string is echoed in the message.
            if (string.IsNullOrEmpty(_DeviceNumber) || _DeviceNumber.Length < 60)
            {
                _ErrorMsg = ErrorMessage.Error21 + " " + _DeviceNumber;
                return false;
            }

            // Together these two Substring calls drop the first 60 characters, so tmpDNumber is
            // whatever follows the 32-character block. Example: a 72-character string leaves a
            // 12-character tail.
            string tmpDNumber = _DeviceNumber.Substring(28, _DeviceNumber.Length - 28);
            tmpDNumber = tmpDNumber.Substring(32, tmpDNumber.Length - 32);
            // Characters 28 to 59 must match the fixed 32-character text exactly. The tail must
            // also either start with B or have A or B as its second character. Anything else gives
            // Error21.
            if (_DeviceNumber.Substring(28, 32) != "7ED2D140AD213B43BFF8585584323ED2"
                || (tmpDNumber.Substring(0, 1) != "B" && (tmpDNumber.Substring(1, 1) != "A" && tmpDNumber.Substring(1, 1) != "B")))
            {
                _ErrorMsg = ErrorMessage.Error21 + " " + _DeviceNumber;
                return false;
            }

            //不能将_DeviceNumber转数值型，会丢数据
            // The value that stays in _DeviceNumber is the last 8 characters of tmpDNumber. It is
            // kept as text so leading zeros survive.
            _DeviceNumber = tmpDNumber.Substring(tmpDNumber.Length - 8);

            hidService.open();
            // _DeviceNumber is passed by ref, so whatever get_device writes back replaces the 8
            // characters just kept. That value becomes the Device_ID of every record built below.
            hidService.get_device(ref _DeviceNumber, ref pcbn, ref iTyle);//连接设备成功再读取记录
            hidService.close();

            hidService.open();//打开设备
            // The progress callback is handed over before get_record starts, because the whole
            // read happens inside that one call.
            hidService.showProgress = this.showProgress;
            int n = hidService.get_record(ref records, ref iRecordNum);
            hidService.close();
            // Only a return of exactly 1 counts as success. Any other value gives Error9, and no
            // records are added.
            if (n != 1)
            {
                this._ErrorMsg = ErrorMessage.Error9;
                return false;
            }
            DateTime runTime = DateTime.Now;
            for (int i = 0; i < iRecordNum; i++)
            {
                // Each record is fixed-position text: year at 2-3, month at 4-5, day at 6-7, time
                // at 8-13, sign ID at 14-21, user ID at 22-29 and club at 30-31. A record shorter
                // than 32 characters makes Substring throw.
                tmpClub = records[i].Substring(30, 2);
                tmpUser = records[i].Substring(22, 8);
                tmpSignIR = records[i].Substring(14, 8);
                // The year gets a "20" prefix. For example, fields 24, 03, 05, 14, 07, 09 give
                // "2024-03-05 14:07:09".
                tmpTime = "20" + records[i].Substring(2, 2) + "-" + records[i].Substring(4, 2) + "-" + records[i].Substring(6, 2) + " "
                          + records[i].Substring(8, 2) + ":" + records[i].Substring(10, 2) + ":" + records[i].Substring(12, 2);
                // A month of 13 with a day of 01 is rewritten as 31 December of the year before,
                // keeping the time of day. Example: year 24, month 13, day 01 at 08:30:00 becomes
                // "2023-12-31 08:30:00".
                if ((records[i].Substring(4, 2) + "-" + records[i].Substring(6, 2)) == ("13-01"))
                {
                    tmpTime = "20" + Convert.ToString(Convert.ToInt32(records[i].Substring(2, 2)) - 1) + "-12-31 "
                    + records[i].Substring(8, 2) + ":" + records[i].Substring(10, 2) + ":" + records[i].Substring(12, 2);
                }

                // A club value of FF is stored as 64. Every other two-character value is kept as
                // read.
                _Records.Add(new RecordModel
                {
                    Device_ID = _DeviceNumber,
                    Club_ID = (tmpClub == "FF") ? "64" : tmpClub,
                    Sign_ID = tmpSignIR,
                    Patrol_Time = tmpTime,
                    User_ID = tmpUser,
                    Create_Time = CorrectionTime
                });
            }
            //上传报警记录
            if (!this.Upload_Warning(CorrectionTime))
            {
                // If Upload_Warning cannot find the device, it has already set Error22. The patrol
                // records gathered so far stay in _Records, unsorted.
                return false;
            }
            // Sorting runs after the alarms are merged, so both kinds interleave by time. Every
            // Patrol_Time shares the same fixed-width yyyy-MM-dd HH:mm:ss layout, so text order
            // follows time order.
            _Records = _Records.OrderBy(t => t.Patrol_Time).ToList();
            return true;
        }

        public override bool Upload_DeviceNumber()
        {
            // Runs the same five-try handshake and fixed-text check as Upload_Record. It then
            // replaces the result with the device number and card type that get_device reads back.
            _ErrorMsg = "";
            this._DeviceNumber = "";
            HIDService hidService = null;
            int createCount = 0;
            int i_ret = 0;
            while (string.IsNullOrEmpty(_DeviceNumber) && createCount < 5)
            {
                LOG.LogHelper.WriteLog("第" + createCount + "次尝试通讯");
                hidService = new HIDService();
                i_ret = hidService.get_deviceByOne();
                if (i_ret == 0)
                {
                    _ErrorMsg = ErrorMessage.Error22;
                    return false;
                }

                hidService.open();
                hidService.get_pc(ref _DeviceNumber);
                hidService.close();
                createCount++;
                if (string.IsNullOrEmpty(_DeviceNumber))
                {
                    Thread.Sleep(500);
                }
            }
            LOG.LogHelper.WriteLog("通讯次数:" + createCount);
            if (_DeviceNumber.Length > 72)
            {
                _DeviceNumber = _DeviceNumber.Substring(0, 72);
            }
            if (string.IsNullOrEmpty(_DeviceNumber) || _DeviceNumber.Length < 60)
            {
                _ErrorMsg = ErrorMessage.Error21 + " " + _DeviceNumber;
                return false;
            }

            string tmpDNumber = _DeviceNumber.Substring(28, _DeviceNumber.Length - 28);
            tmpDNumber = tmpDNumber.Substring(32, tmpDNumber.Length - 32);
            if (_DeviceNumber.Substring(28, 32) != "7ED2D140AD213B43BFF8585584323ED2"
                || (tmpDNumber.Substring(0, 1) != "B" && (tmpDNumber.Substring(1, 1) != "A" && tmpDNumber.Substring(1, 1) != "B")))
            {
                _ErrorMsg = ErrorMessage.Error21 + " " + _DeviceNumber;
                return false;
            }
            // Kept as text, as in Upload_Record, but only until the get_device call below fills it
            // again.
            _DeviceNumber = tmpDNumber.Substring(tmpDNumber.Length - 8);
            hidService.open();
            // deviceModel is filled through ref. Its Device and CardType become _DeviceNumber and
            // _CardType, overwriting the 8 characters taken from the tail just above.
            hidService.get_device(ref deviceModel);
            this._DeviceNumber = deviceModel.Device;
            this._CardType = deviceModel.CardType;

            hidService.close();

            return true;
        }
        #endregion

        #region 下载
        public override bool Download_DeviceInfor(HIDDeviceModel model)
        {
            // Sends the whole HIDDeviceModel in one set_device call. Only a return of 1 is
            // success; anything else gives Error9.
            this._ErrorMsg = "";
            HIDService hidService = new HIDService();
            int i_ret = hidService.get_deviceByOne();
            if (i_ret == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }
            hidService.open();
            int ret = hidService.set_device(model);
            hidService.close();
            if (ret == 1)
            { return true; }
            else
            {
                this._ErrorMsg = ErrorMessage.Error9;
                return false;
            }
        }

        public override bool CorrectionTime(DateTime CorrectionTime)
        {
            this._ErrorMsg = "";
            Byte[] b = new byte[7];
            // The clock is sent as seven bytes: year minus 2000, month, day, a zero byte, hour,
            // minute, second. Example: 2024-03-05 14:07:09 gives {24, 3, 5, 0, 14, 7, 9}. A year
            // before 2000, or from 2256 to 3999, leaves a value over 255, and Convert.ToByte
            // throws OverflowException.
            b[0] = Convert.ToByte(CorrectionTime.Year % 2000);
            b[1] = Convert.ToByte(CorrectionTime.Month);
            b[2] = Convert.ToByte(CorrectionTime.Day);
            b[3] = 0;
            b[4] = Convert.ToByte(CorrectionTime.Hour);
            b[5] = Convert.ToByte(CorrectionTime.Minute);
            b[6] = Convert.ToByte(CorrectionTime.Second);
            HIDService hidService = new HIDService();
            int i_ret = hidService.get_deviceByOne();
            if (i_ret == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }
            hidService.open();
            int ret = hidService.set_time(b);
            hidService.close();
            if (ret == 1)
            { return true; }
            else
            {
                this._ErrorMsg = ErrorMessage.Error9;
                return false;
            }
        }

        public override bool DeleteDeviceData()
        {
            // Clears the patrol records with delete_record, then the alarm records through
            // DeleteWarning. Both must succeed for a true result.
            this._ErrorMsg = "";
            HIDService hidService = new HIDService();
            int i_ret = hidService.get_deviceByOne();
            if (i_ret == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }
            hidService.open();
            int ret = hidService.delete_record();
            hidService.close();
            // DeleteWarning runs even when delete_record failed. Any message it sets is replaced
            // by Error9 below.
            bool ret2 = this.DeleteWarning();
            if (ret == 1 && ret2)
            { return true; }
            else
            {
                this._ErrorMsg = ErrorMessage.Error9;
                return false;
            }
        }

        public override bool DownloadInfor(List<Down_UserModel> Users, List<Down_PlaceModel> Places, List<Down_EventModel> Events, List<Down_PlanModel> Plans)
        {
            //处理用户信息
            List<User> users = new List<User>();
            // Users are numbered by list position from 0. The card value is passed as both the
            // third and the fourth argument.
            for (int userNum = 0; userNum < Users.Count; userNum++)
            {
                users.Add(new User(1, userNum, Users[userNum].UserCard, Users[userNum].UserCard, Users[userNum].UserName));
            }

            //处理场所和点信息
            List<Address> signInfo = new List<Address>();
            // Places are numbered by list position from 0.
            for (int i = 0; i < Places.Count; i++)
            {
                signInfo.Add(new Address(1, i, Places[i].PlaceCard, Places[i].PlaceCard, Places[i].PlaceName));
            }
            // Events are appended after the places but are numbered from 0 again, so the first
            // place and the first event both carry index 0.
            for (int i = 0; i < Events.Count; i++)
            {
                signInfo.Add(new Address(1, i, Events[i].EventCard, Events[i].EventCard, Events[i].EventName));
            }

            // The error text is reset only after the lists are built. A null list argument throws
            // before this point.
            this._ErrorMsg = "";
            HIDService hidService = new HIDService();
            int i_ret = hidService.get_deviceByOne();
            if (i_ret == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }
            hidService.open();
            int ret = hidService.set_users(users);
            hidService.close();
            // Addresses are sent only after set_users has returned 1. A failure at either step
            // gives Error9, and when the user table fails, the address table is not sent at all.
            if (ret == 1)
            {
                hidService.open();
                ret = hidService.set_address(signInfo);
                hidService.close();
                if (ret == 1)
                { return true; }
                else
                {
                    this._ErrorMsg = ErrorMessage.Error9;
                    return false;
                }
            }
            else
            {
                this._ErrorMsg = ErrorMessage.Error9;
                return false;
            }

        }

        public override bool Download_WordStock()
        {
            // Word-stock download is two set_word calls, each on its own open/close cycle. The
            // call with 0 is made only after the call with 1 has returned 1.
            this._ErrorMsg = "";
            HIDService hidService = new HIDService();
            int i_ret = hidService.get_deviceByOne();
            if (i_ret == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }
            hidService.open();
            int ret = hidService.set_word(1);//擦除词库
            hidService.close();
            // ret2 stays 0 when the first call fails, so that path also ends in Error9.
            int ret2 = 0;
            if (ret == 1)
            {
                hidService.open();
                ret2 = hidService.set_word(0);//开始写入词库
                hidService.close();
            }
            if (ret2 == 1)
            { return true; }
            else
            {
                this._ErrorMsg = ErrorMessage.Error9;
                return false;
            }
        }
        #endregion

        #region 报警下载和删除
        /// <summary>
        /// 下载报警记录
        /// </summary>
        /// <param name="CorrectionTime"></param>
        /// <returns></returns>
        public bool Upload_Warning(DateTime CorrectionTime)
        {
            // Adds the device's alarm records to _Records without clearing it, so _Records must
            // already exist. Upload_Record calls this after its own read. The error text is not
            // reset here.
            string tmpSignIR = ""; ;
            string tmpTime = "";
            string tmpClub = "";

            string[] records = new string[65535];
            int iRecordNum = 0;

            HIDService hidService = new HIDService();
            int i_ret = hidService.get_deviceByOne();
            if (i_ret == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }

            hidService.open();//打开设备
            // The return value of get_warning is not checked. Once a device is found, the method
            // returns true with however many entries iRecordNum reports.
            hidService.get_warning(ref records, ref iRecordNum);
            hidService.close();
            DateTime runTime = DateTime.Now;
            for (int i = 0; i < iRecordNum; i++)
            {
                tmpClub = records[i].Substring(30, 2);
                tmpSignIR = records[i].Substring(14, 8);
                tmpTime = "20" + records[i].Substring(2, 2) + "-" + records[i].Substring(4, 2) + "-" + records[i].Substring(6, 2) + " "
                          + records[i].Substring(8, 2) + ":" + records[i].Substring(10, 2) + ":" + records[i].Substring(12, 2);
                if ((records[i].Substring(4, 2) + "-" + records[i].Substring(6, 2)) == ("13-01"))
                {
                    tmpTime = "20" + Convert.ToString(Convert.ToInt32(records[i].Substring(2, 2)) - 1) + "-12-31 "
                    + records[i].Substring(8, 2) + ":" + records[i].Substring(10, 2) + ":" + records[i].Substring(12, 2);
                }
                // Alarm entries use the same field positions, the same 13-01 rewrite and the same
                // FF-to-64 mapping as patrol records, but they carry no User_ID. Device_ID is
                // whatever _DeviceNumber holds at the time of the call.
                _Records.Add(new RecordModel
                {
                    Device_ID = _DeviceNumber,
                    Club_ID = (tmpClub == "FF") ? "64" : tmpClub,
                    Sign_ID = tmpSignIR,
                    Patrol_Time = tmpTime,
                    Create_Time = CorrectionTime
                });
            }
            return true;
        }

        public bool DeleteWarning()
        {
            // Removes the alarm records. It gives Error22 when no device is found and Error9 when
            // delete_warning does not return 1. The error text is not cleared first.
            HIDService hidService = new HIDService();
            int i_ret = hidService.get_deviceByOne();
            if (i_ret == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }
            hidService.open();
            int ret = hidService.delete_warning();
            hidService.close();
            if (ret == 1)
            { return true; }
            else
            {
                this._ErrorMsg = ErrorMessage.Error9;
                return false;
            }
        }
        #endregion

        /// <summary>
        /// 下载设备电池电量
        /// </summary>
        /// <param name="startTime"></param>
        /// <returns></returns>
        public override bool Upload_Power(DateTime startTime)
        {
            // Reads battery log entries into a fresh _Records list, one index at a time. Device_ID
            // uses the current _DeviceNumber; this method does not read it from the device.
            this._ErrorMsg = "";
            this._Records = new List<RecordModel>();
            string tmpTime = "";
            int power = 0;
            string tmpClub = "";
            DateTime tmpdatetime;
            int iRecordNum = 0;

            HIDService hidService = new HIDService();

            int i_ret = hidService.get_deviceByOne();
            if (i_ret == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }

            hidService.open();

            string record = "";
            // The device stays open for the whole loop, and indexes 1 to 14999 are requested in
            // turn. The loop stops at the all-FF end marker, at the first entry older than
            // startTime, or after the last index.
            for (int i = 1; i < 15000; i++)
            {
                record = "";
                iRecordNum = hidService.get_power(i, ref record);
                if (iRecordNum == 1)
                {
                    tmpTime = "20" + record.Substring(2, 2) + "-" + record.Substring(4, 2) + "-" + record.Substring(6, 2) + " "
                          + record.Substring(8, 2) + ":" + record.Substring(10, 2) + ":" + record.Substring(12, 2);//时间
                    if (tmpTime == ("20FF-FF-FF FF:FF:FF"))//读电池电量记录遇到ffffffffffffffffffffffff结束
                    {
                        break;
                    }
                    //当前实际电压（ AD 值/ 4096 ）*1.56*3 （ V）
                    power = System.Convert.ToInt32(record.Substring(16, 2) + record.Substring(14, 2), 16);
                    // power is a 16-bit AD value with its low byte at 14-15 and its high byte at
                    // 16-17. Example: "10" then "0E" gives 0x0E10 = 3600, about 4.113 V, which
                    // becomes 94 percent.
                    tmpClub = this.GetPowerPercent(power).ToString();

                    // In battery entries, Sign_ID holds the raw AD value and Club_ID holds the
                    // percentage.
                    _Records.Add(new RecordModel
                    {
                        Device_ID = _DeviceNumber,
                        Sign_ID = power.ToString(),
                        Club_ID = tmpClub,
                        Patrol_Time = tmpTime
                    });

                    // The older entry is added before the loop stops, so the list ends with the
                    // first entry dated before startTime. A time that does not parse never stops
                    // the loop.
                    if (DateTime.TryParse(tmpTime, out tmpdatetime))
                    {
                        if (System.Convert.ToDateTime(tmpTime) < startTime)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // Any get_power result other than 1 ends the method with Error23. The entries
                    // read so far stay in _Records.
                    this._ErrorMsg = ErrorMessage.Error23;
                    return false;
                }
            }

            hidService.close();

            return true;
        }
        private int GetPowerPercent(int AD)
        {
            // Converts the AD value to volts with the formula noted above. Example: AD 3600 gives
            // 3600 / 4096 × 1.56 × 3 ≈ 4.113 V.
            double tmpP = 1.56 * (AD / 4096.0) * 3;//根据AD电压计算电池电量百分比；
            return GetPercent(tmpP);
        }
        private int GetPercent(double _v)
        {
            /*Variable(Unit volt, shift) 1.65   1.56   1.45   1.35 1.00  1.22  1.08
            Battery  Volt   Standard  
            Voltage  (V)     realy   remaining   
             4.2                                                                            100
                                                                            100------90     7
             4.06                                                       90-------80     7
             3.98                                                 80-------70     6
             3.92                                           70-------60     5
             3.87                                     60———-50     5
             3.82                               50———-40    3
             3.79                         40——– 30     2
             3.77                     30---20     3
            3.74                   20— 10     6
             3.68            10———– 5    23
             3.45       5—–0    45    */

            if (_v >= 4.2)
            {
                // 4.2 V or more is reported as 100.
                return 100;
            }
            else if (_v < 4.2 && _v >= 4.06)
            {
                // Each band maps its voltage span linearly onto ten points above the band's base.
                // Example: 4.113 V gives (4.113 − 4.06) / 0.14 ≈ 0.38; times 10 is about 3.8,
                // which rounds to 4, plus 90 gives 94. Math.Round here sends exact halves to the
                // even number.
                double tmpV = (_v - 4.06) / (4.2 - 4.06);
                return Convert.ToInt32(Math.Round(tmpV * 10, 0)) + 90;
            }
            else if (_v < 4.06 && _v >= 3.98)
            {
                double tmpV = (_v - 3.98) / (4.06 - 3.98);
                return Convert.ToInt32(Math.Round(tmpV * 10, 0)) + 80;
            }
            else if (_v < 3.98 && _v >= 3.92)
            {
                double tmpV = (_v - 3.92) / (3.98 - 3.92);
                return Convert.ToInt32(Math.Round(tmpV * 10, 0)) + 70;
            }
            else if (_v < 3.92 && _v >= 3.87)
            {
                double tmpV = (_v - 3.87) / (3.92 - 3.87);
                return Convert.ToInt32(Math.Round(tmpV * 10, 0)) + 60;
            }
            else if (_v < 3.87 && _v >= 3.82)
            {
                double tmpV = (_v - 3.82) / (3.87 - 3.82);
                return Convert.ToInt32(Math.Round(tmpV * 10, 0)) + 50;
            }
            else if (_v < 3.82 && _v >= 3.79)
            {
                double tmpV = (_v - 3.79) / (3.82 - 3.79);
                return Convert.ToInt32(Math.Round(tmpV * 10, 0)) + 40;
            }
            else if (_v < 3.79 && _v >= 3.77)
            {
                double tmpV = (_v - 3.77) / (3.79 - 3.77);
                return Convert.ToInt32(Math.Round(tmpV * 10, 0)) + 30;
            }
            else if (_v < 3.77 && _v >= 3.74)
            {
                double tmpV = (_v - 3.74) / (3.77 - 3.74);
                return Convert.ToInt32(Math.Round(tmpV * 10, 0)) + 20;
            }
            else if (_v < 3.74 && _v >= 3.68)
            {
                double tmpV = (_v - 3.68) / (3.74 - 3.68);
                return Convert.ToInt32(Math.Round(tmpV * 10, 0)) + 10;
            }
            else if (_v < 3.68 && _v >= 3.45)
            {
                double tmpV = (_v - 3.45) / (3.68 - 3.45);
                // This band adds its ten points to a base of 5. Below 3.45 V the scale starts at
                // 3.0 V = 0, so 3.225 V gives 5, and anything under 3.0 V comes out negative.
                return Convert.ToInt32(Math.Round(tmpV * 10, 0)) + 5;
            }
            else
                return Convert.ToInt32(Math.Round(((_v - 3.0) / (3.45 - 3.0)) * 10, 0));
        }

        /// <summary>
        /// 获取下载器的版本
        /// </summary>
        /// <returns></returns>
        public override bool GetHardwareVersion()
        {
            // _Version is cleared first and then filled by get_version through ref. A result other
            // than 1 gives Error24.
            this._ErrorMsg = "";
            _Version = "";
            int ret = 0;
            HIDService hidService = new HIDService();
            int i_ret = hidService.get_deviceByOne();
            if (i_ret == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }
            hidService.open();
            ret = hidService.get_version(ref _Version);
            hidService.close();
            if (ret == 1)
            { return true; }
            else
            {
                this._ErrorMsg = ErrorMessage.Error24;
                return false;
            }
        }
    }
}
