using ICommunication;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.Threading;
using Models;
using LOG;

namespace Communication
{
    /// <summary>
    /// LH接口HID通信协议
    /// </summary>
    public class ALRITO6 : CommService, ILHID
    {
        public ALRITO6() { }
        public ALRITO6(string PortName, int Timeout)
        {
            this._Timeout = Timeout;
            this._BaudRate = 0;
            this._SerialPort = new SerialPort();
        }

        /// <summary>
        /// 从设备上下载记录到PC内
        /// </summary>
        /// CorrectionTime
        public override bool Upload_Record(DateTime CorrectionTime)
        {
            this._ErrorMsg = "";
            this._DeviceNumber = "";
            this._Records = new List<RecordModel>();
            string SignID = "", UserID = "", Powerpercent = "";
            string[] record = new string[65535];
            int num = 0;
            string deviceInfo = "";
            int cardType = 0;

            Communication.HID.HIDService server = new Communication.HID.HIDService();
            int i = server.get_deviceByOne();
            if (i == 0)
            {
                this._ErrorMsg = this.ErrorMessage.Error22;
                return false;
            }

            server.open();
            server.get_pc(ref this._DeviceNumber);
            server.close();
            // Anything past 72 characters is dropped before the identity is parsed.
            if (this._DeviceNumber.Length > 72)
                this._DeviceNumber = this._DeviceNumber.Substring(0, 72);
            // A reply shorter than 60 characters cannot hold the 28-character prefix plus the
            // 32-character block that is checked below.
            if (string.IsNullOrEmpty(this._DeviceNumber) || this._DeviceNumber.Length < 60)
            {
                this._ErrorMsg = this.ErrorMessage.Error21 + " " + this._DeviceNumber;
                return false;
            }

            // The identity is at least 60 and at most 72 characters here, so skipping 28 and then
            // 32 characters leaves the 0 to 12 characters that follow the fixed block.
            string tempnumber = this._DeviceNumber.Substring(28, this._DeviceNumber.Length - 28);
            tempnumber = tempnumber.Substring(32, tempnumber.Length - 32);
            
            // Only a reader whose identity string carries this 32-character block at offset 28 is
            // accepted; any other device is rejected with Error21 before any record is read.
            if (this._DeviceNumber.Substring(28, 32) != "7ED2D140AD213B43BFF8585584323ED2")
            {
                this._ErrorMsg = this.ErrorMessage.Error21 + " " + this._DeviceNumber;
                return false;
            }

            // A reader passes this check when its first character after the fixed block is "B"
            // or its second is "A" or "B". If that tail is empty, Substring throws instead of returning false.
            if (tempnumber.Substring(0, 1) != "B" && (tempnumber.Substring(1, 1) != "A" && tempnumber.Substring(1, 1) != "B"))
            {
                this._ErrorMsg = this.ErrorMessage.Error21 + " " + this._DeviceNumber;
                return false;
            }
            // Only the last 8 characters of the tail are kept as the device number. A tail shorter
            // than 8 characters makes Substring throw.
            this._DeviceNumber = tempnumber.Substring(tempnumber.Length - 8);

            server.open();
            server.get_device(ref this._DeviceNumber, ref deviceInfo, ref cardType);
            server.close();
            
            server.open();
            server.showProgress = this.showProgress;
            int n = server.get_record(ref record, ref num);
            server.close();
            if (n != 1)
            {
                this._ErrorMsg = this.ErrorMessage.Error9;
                return false;
            }

            string TimeString = "";
            DateTime Time = System.DateTime.Now;

            for (int j = 0; j < num; j++)
            {
                // A record string is read as hex text. Characters 2 to 13 hold yy mm dd hh mm ss,
                // 14 to 21 the sign ID, 22 to 29 the user ID, and 30 to 31 the power value. Any
                // record shorter than 32 characters throws.
                UserID = record[j].Substring(22, 8);
                SignID = record[j].Substring(14, 8);
                Powerpercent = record[j].Substring(30, 2);
                TimeString = "20" + record[j].Substring(2, 2) + "-" + record[j].Substring(4, 2) + "-" + record[j].Substring(6, 2) + " " + record[j].Substring(8, 2) + ":" + record[j].Substring(10, 2) + ":" + record[j].Substring(12, 2);
                // The reader can report the day after 31 December as month 13, day 1, so "13-01"
                // is rewritten as 31 December of the year before. For example, year "25" with
                // "13-01" becomes "2024-12-31".
                if (record[j].Substring(4, 2) + "-" + record[j].Substring(6, 2) == "13-01") TimeString = "20" + (System.Convert.ToInt32(record[j].Substring(2, 2)) - 1).ToString() + "-12-31 " + record[j].Substring(8, 2) + ":" + record[j].Substring(10, 2) + ":" + record[j].Substring(12, 2);
                // A power value of "FF" is stored as "64", and every other value is copied through
                // as two hex characters.
                this._Records.Add(new RecordModel() { Device_ID = this._DeviceNumber, Club_ID = Powerpercent == "FF" ? "64" : Powerpercent, Sign_ID = SignID, Patrol_Time = TimeString, User_ID = UserID, Create_Time = CorrectionTime });

            }

            // Alarm records are added to the same list, without a user ID. The combined list is
            // sorted by time only when the alarm read succeeds; on failure the method returns
            // false and the patrol records stay unsorted.
            if (this.Upload_Warning(CorrectionTime))
            {
                // Patrol_Time is a string, so this is an ordinal text sort. It follows time order
                // only because every entry uses the same fixed-width "20yy-MM-dd HH:mm:ss" layout.
                this._Records = this._Records.OrderBy(t => t.Patrol_Time).ToList();
                return true;
            }
            else return false;

        }

        /// <summary>
        /// 从设备读设备号
        /// </summary>
        public override bool Upload_DeviceNumber()
        {
            this._ErrorMsg = "";
            this._DeviceNumber = "";

            Communication.HID.HIDService server = new Communication.HID.HIDService();
            int i = server.get_deviceByOne();
            if (i == 0)
            {
                this._ErrorMsg = this.ErrorMessage.Error22;
                return false;
            }

            server.open();
            server.get_pc(ref this._DeviceNumber);
            server.close();
            if (this._DeviceNumber.Length > 72)
                this._DeviceNumber = this._DeviceNumber.Substring(0, 72);
            if (string.IsNullOrEmpty(this._DeviceNumber) || this._DeviceNumber.Length < 60)
            {
                this._ErrorMsg = this.ErrorMessage.Error21 + " " + this._DeviceNumber;
                return false;
            }

            string tempnumber = this._DeviceNumber.Substring(28, this._DeviceNumber.Length - 28);
            tempnumber = tempnumber.Substring(32, tempnumber.Length - 32);
            if (this._DeviceNumber.Substring(28, 32) != "7ED2D140AD213B43BFF8585584323ED2")
            {
                this._ErrorMsg = this.ErrorMessage.Error21 + " " + this._DeviceNumber;
                return false;
            }

            if (tempnumber.Substring(0, 1) != "B" && (tempnumber.Substring(1, 1) != "A" && tempnumber.Substring(1, 1) != "B"))
            {
                this._ErrorMsg = this.ErrorMessage.Error21 + " " + this._DeviceNumber;
                return false;
            }
            this._DeviceNumber = tempnumber.Substring(tempnumber.Length - 8);

            server.open();
            // After the identity checks pass, the number and card type reported by get_device
            // replace the 8-character number taken from the identity string.
            server.get_device(ref deviceModel);
            this._DeviceNumber = deviceModel.Device;
            this._CardType = deviceModel.CardType;
            server.close();
            
            return true;
        }

        /// <summary>
        /// 校准时间
        /// </summary>
        public override bool CorrectionTime(DateTime CorrectionTime)
        {
            this._ErrorMsg = "";
            byte[] time = new byte[7];
            // The year is sent as two digits, so 2025 goes out as 25. Slot 3 is always sent as
            // zero.
            time[0] = System.Convert.ToByte(CorrectionTime.Year % 2000);
            time[1] = System.Convert.ToByte(CorrectionTime.Month);
            time[2] = System.Convert.ToByte(CorrectionTime.Day);
            time[3] = 0;
            time[4] = System.Convert.ToByte(CorrectionTime.Hour);
            time[5] = System.Convert.ToByte(CorrectionTime.Minute);
            time[6] = System.Convert.ToByte(CorrectionTime.Second);

            Communication.HID.HIDService server = new Communication.HID.HIDService();
            int i = server.get_deviceByOne();
            if (i == 0)
            {
                this._ErrorMsg = this.ErrorMessage.Error22;
                return false;
            }

            server.open();
            int res = server.set_time(time);
            server.close();
            if (res == 1) return true;
            else
            {
                this._ErrorMsg = this.ErrorMessage.Error9;
                return false;
            }
        }

        /// <summary>
        /// 删除记录
        /// </summary>
        public override bool DeleteDeviceData()
        {
            this._ErrorMsg = "";

            Communication.HID.HIDService server = new Communication.HID.HIDService();
            int i = server.get_deviceByOne();
            if (i == 0)
            {
                this._ErrorMsg = this.ErrorMessage.Error22;
                return false;
            }

            server.open();
            int res = server.delete_record();
            server.close();
            // The alarm records are cleared even when clearing the patrol records failed. The call
            // succeeds only if both clears return 1.
            bool delWarning = this.DeleteWarning();
            if (res == 1 && delWarning == true) return true;
            else
            {
                this._ErrorMsg = this.ErrorMessage.Error9;
                return false;
            }
        }

        /// <summary>
        /// 上传基本信息
        /// </summary>
        public override bool DownloadInfor(List<Down_UserModel> Users, List<Down_PlaceModel> Places, List<Down_EventModel> Events, List<Down_PlanModel> Plans)
        {
            List<User> users = new List<User>();
            List<Address> addresss = new List<Address>();

            for (int i = 0; i < Users.Count; i++)
            {
                // Each card number fills both of its fields, and entries are indexed from 0 in
                // list order.
                users.Add(new User(1, i, Users[i].UserCard, Users[i].UserCard, Users[i].UserName));
            }
            for (int i = 0; i < Places.Count; i++)
            {
                addresss.Add(new Address(1, i, Places[i].PlaceCard, Places[i].PlaceCard, Places[i].PlaceName));
            }
            for (int i = 0; i < Events.Count; i++)
            {
                // Event cards go into the same address list as checkpoints, with their own indexes
                // starting again at 0. Plans are not sent.
                addresss.Add(new Address(1, i, Events[i].EventCard, Events[i].EventCard, Events[i].EventName));
            }

            this._ErrorMsg = "";
            Communication.HID.HIDService server = new Communication.HID.HIDService();
            int num = server.get_deviceByOne();
            if (num == 0)
            {
                this._ErrorMsg = this.ErrorMessage.Error22;
                return false;
            }

            server.open();
            // Addresses are sent only after users return 1, so a user failure leaves the reader's
            // address list as it was.
            int res = server.set_users(users);
            server.close();
            if (res == 1)
            {
                server.open();
                res = server.set_address(addresss);
                server.close();
                if (res == 1)
                {
                    return true;
                }
                else
                {
                    this._ErrorMsg = this.ErrorMessage.Error9;
                    return false;
                }
            }
            else
            {
                this._ErrorMsg = this.ErrorMessage.Error9;
                return false;
            }


        }

        /// <summary>
        /// 下载知识库
        /// </summary>
        public override bool Download_WordStock()
        {
            this._ErrorMsg = "";
            Communication.HID.HIDService server = new Communication.HID.HIDService();
            int num = server.get_deviceByOne();
            if (num == 0)
            {
                this._ErrorMsg = this.ErrorMessage.Error22;
                return false;
            }

            server.open();
            // The word list is written in two passes, with argument 1 and then 0. The second pass
            // runs only if the first returns 1, and the call succeeds only if the second does.
            int res = server.set_word(1);
            server.close();
            int res2 = 0;
            if (res == 1)
            {
                server.open();
                res2 = server.set_word(0);
                server.close();
            }
            if (res2 == 1)
            {
                return true;
            }
            else
            {
                this._ErrorMsg = this.ErrorMessage.Error9;
                return false;
            }

        }

        /// <summary>
        /// This appends to _Records and does not reset it, so _Records must already exist.
        /// Upload_Record sets it up first.
        /// </summary>
        public bool Upload_Warning(DateTime CorrectionTime)
        {
            string SignID = "", Powerpercent = "", TimeString = "";
            string[] record = new string[65535];
            int num = 0;
            DateTime Time = System.DateTime.Now;

            Communication.HID.HIDService server = new Communication.HID.HIDService();
            int i = server.get_deviceByOne();
            if (i == 0)
            {
                this._ErrorMsg = this.ErrorMessage.Error22;
                return false;
            }

            server.open();
            server.get_warning(ref record, ref num);
            server.close();

            for (int j = 0; j < num; j++)
            {
                // Alarm records use the same character layout as patrol records, including the
                // month-13 rollover and the "FF" power value.
                Powerpercent = record[j].Substring(30, 2);
                SignID = record[j].Substring(14, 8);
                TimeString = "20" + record[j].Substring(2, 2) + "-" + record[j].Substring(4, 2) + "-" + record[j].Substring(6, 2) + " " + record[j].Substring(8, 2) + ":" + record[j].Substring(10, 2) + ":" + record[j].Substring(12, 2);
                if (record[j].Substring(4, 2) + "-" + record[j].Substring(6, 2) == "13-01") TimeString = "20" + (System.Convert.ToInt32(record[j].Substring(2, 2)) - 1).ToString() + "-12-31 " + record[j].Substring(8, 2) + ":" + record[j].Substring(10, 2) + ":" + record[j].Substring(12, 2);
                this._Records.Add(new RecordModel() { Device_ID = this._DeviceNumber, Club_ID = Powerpercent == "FF" ? "64" : Powerpercent, Sign_ID = SignID, Patrol_Time = TimeString, Create_Time = CorrectionTime });

            }
            return true;
        }

        /// <summary>
        /// 删除设备端的报警记录
        /// </summary>
        /// <returns></returns>
        public bool DeleteWarning()
        {
            Communication.HID.HIDService server = new Communication.HID.HIDService();
            int i = server.get_deviceByOne();
            if (i == 0)
            {
                this._ErrorMsg = this.ErrorMessage.Error22;
                return false;
            }

            server.open();
            int res = server.delete_warning();
            server.close();
            if (res == 1) return true;
            else
            {
                this._ErrorMsg = this.ErrorMessage.Error9;
                return false;
            }
        }

        /// <summary>
        /// 获取设备电量信息
        /// </summary>
        /// <param name="startTime"></param>
        /// <returns></returns>
        public override bool Upload_Power(DateTime startTime)
        {
            this._ErrorMsg = "";
            this._Records = new List<RecordModel>();
            string powerTime = "", Power = "";
            int ad = 0;
            DateTime isDataTime;

            Communication.HID.HIDService server = new Communication.HID.HIDService();
            int i = server.get_deviceByOne();
            if (i == 0)
            {
                this._ErrorMsg = this.ErrorMessage.Error22;
                return false;
            }

            string str = "";
            server.open();
            // Slots are read from 1 up to 14999 on a single open connection. Reading stops at the
            // first all-FF timestamp, which marks an empty slot, or at the first entry older than
            // startTime. That older entry is still added to the list.
            for (int j = 1; j < 15000; j++)
            {

                str = "";
                int res = server.get_power(j, ref str);
                if (res == 1)
                {
                    powerTime = "20" + str.Substring(2, 2) + "-" + str.Substring(4, 2) + "-" + str.Substring(6, 2) + " " + str.Substring(8, 2) + ":" + str.Substring(10, 2) + ":" + str.Substring(12, 2);
                    if (powerTime == "20FF-FF-FF FF:FF:FF")
                    {
                        break;
                    }
                    // The AD value is stored low byte first: characters 16 to 17 form the high
                    // byte and 14 to 15 the low byte. For example, "34" then "12" gives 0x1234,
                    // which is 4660.
                    ad = System.Convert.ToInt32(str.Substring(16, 2) + str.Substring(14, 2), 16);
                    Power = this.GetPowerPercent(ad).ToString();
                    this._Records.Add(new RecordModel() { Device_ID = this._DeviceNumber, Sign_ID = ad.ToString(), Club_ID = Power, Patrol_Time = powerTime });
                    if (DateTime.TryParse(powerTime, out isDataTime) && Convert.ToDateTime(powerTime) < startTime)
                        break;
                }
                else
                {
                    // A failed slot read returns false without closing the connection. Records
                    // read before the failure remain in _Records.
                    this._ErrorMsg = this.ErrorMessage.Error23;
                    return false;
                }
            }
            server.close();
            return true;
        }


        /// <summary>
        /// 根据AD值获取电池电量百分比
        /// </summary>
        /// <param name="AD"></param>
        /// <returns></returns>
        private int GetPowerPercent(int AD)
        {
            // The AD value is scaled to volts as 1.56 × (AD / 4096) × 3. For example, AD 3600
            // gives about 4.11 V.
            double v = 1.56 * (AD / 4096d) * 3;
            return this.GetPercent(v);

        }

        /// <summary>
        /// Maps battery voltage to a percentage by straight-line interpolation between fixed
        /// voltage points: 4.2 V is 100%, 4.06 V is 90%, and so on down to 3.68 V at 10%. At 4.11 V
        /// the result is 94%.
        /// </summary>
        private int GetPercent(double _v)
        {
            int _p = 0;
            if (_v >= 4.2)
            {
                _p = 100;
            }
            else if (_v < 4.2 && _v >= 4.06)
            {
                _p = Convert.ToInt32(Math.Round((_v - 4.06) / (4.2 - 4.06) * (100 - 90), 0)) + 90;
            }
            else if (_v < 4.06 && _v >= 3.98)
            {
                _p = Convert.ToInt32(Math.Round((_v - 3.98) / (4.06 - 3.98) * (90 - 80), 0)) + 80;
            }
            else if (_v < 3.98 && _v >= 3.92)
            {
                _p = Convert.ToInt32(Math.Round((_v - 3.92) / (3.98 - 3.92) * (80 - 70), 0)) + 70;
            }
            else if (_v < 3.92 && _v >= 3.87)
            {
                _p = Convert.ToInt32(Math.Round((_v - 3.87) / (3.92 - 3.87) * (70 - 60), 0)) + 60;
            }
            else if (_v < 3.87 && _v >= 3.82)
            {
                _p = Convert.ToInt32(Math.Round((_v - 3.82) / (3.87 - 3.82) * (60 - 50), 0)) + 50;
            }
            else if (_v < 3.82 && _v >= 3.79)
            {
                _p = Convert.ToInt32(Math.Round((_v - 3.79) / (3.82 - 3.79) * (50 - 40), 0)) + 40;
            }
            else if (_v < 3.79 && _v >= 3.77)
            {
                _p = Convert.ToInt32(Math.Round((_v - 3.77) / (3.79 - 3.77) * (40 - 30), 0)) + 30;
            }
            else if (_v < 3.77 && _v >= 3.74)
            {
                _p = Convert.ToInt32(Math.Round((_v - 3.74) / (3.77 - 3.74) * (30 - 20), 0)) + 20;
            }
            else if (_v < 3.74 && _v >= 3.68)
            {
                _p = Convert.ToInt32(Math.Round((_v - 3.68) / (3.74 - 3.68) * (20 - 10), 0)) + 10;
            }
            else if (_v < 3.68 && _v >= 3.45)
            {
                // In this band the scale restarts at 5%, so 3.45 V gives 5%, while just under 3.68
                // V gives about 15% against 10% at 3.68 V itself.
                _p = Convert.ToInt32(Math.Round((_v - 3.45) / (3.68 - 3.45) * 10, 0)) + 5;
            }
            else
            {
                // Below 3.45 V the value is scaled from 3 V upward and can come out negative. For
                // example, 2.9 V gives -2.
                _p = Convert.ToInt32(Math.Round((_v - 3) / (3.45 - 3) * 10, 0));
            }

            return _p;
        }

        public override bool GetHardwareVersion()
        {
            this._ErrorMsg = "";
            this._Version = "";
            int i = 0;

            Communication.HID.HIDService server = new Communication.HID.HIDService();
            int isInstall = server.get_deviceByOne();
            if (isInstall == 0)
            {
                this._ErrorMsg = this.ErrorMessage.Error22;
                return false;
            }

            server.open();
            i = server.get_version(ref this._Version);
            server.close();
            // Any result other than 1 from get_version is reported as Error24.
            if (i != 1)
            {
                this._ErrorMsg = this.ErrorMessage.Error24;
                return false;
            }

            return true;
        }

        /// <summary>
        /// 下载设备参数和路径号
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public override bool Download_DeviceInfor(HIDDeviceModel model)
        {
            this._ErrorMsg = "";
            Communication.HID.HIDService server = new Communication.HID.HIDService();
            int num = server.get_deviceByOne();
            if (num == 0)
            {
                this._ErrorMsg = this.ErrorMessage.Error22;
                return false;
            }

            server.open();
            int res = server.set_device(model);
            server.close();
            if (res == 1)
            {
                return true;
            }
            else
            {
                this._ErrorMsg = this.ErrorMessage.Error9;
                return false;
            }
        }

    }
}
