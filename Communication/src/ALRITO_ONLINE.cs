/*
 * Drives a controller over HID to set its clock, clear its records, read and write its device
 * number and display settings, download users with fingerprints, read patrol records, and capture
 * one fingerprint or card. Each hardware operation builds a fresh HIDService and checks
 * get_deviceByOne for a connected controller. It then wraps each device call in its own open and
 * close, and in most cases treats a return of 1 as success. Failures leave an error code in the
 * inherited _ErrorMsg and return false. Results go into inherited fields such as _DeviceNumber and
 * _Records, or into the two capture strings. OpenFingerReader and OpenCardReader must run before
 * GetFinger and GetCard, which only return what the last capture stored.
 */
using Communication.HID;
using ICommunication;
using Models;
using System;
using System.Collections.Generic;
using System.IO.Ports;


namespace Communication
{
    public class ALRITO_ONLINE : CommService, ILHID_ONLINE
    {
        /// <summary>
        /// Holds the fingerprint text from the last OpenFingerReader call; it is cleared at the
        /// start of each capture attempt and filled by reference from get_finger.
        /// </summary>
        private string _fingerString = "";
        /// <summary>
        /// Holds the card text from the last OpenCardReader call; it is cleared at the start of
        /// each attempt and filled by reference from get_card.
        /// </summary>
        private string _cardString = "";

        /// <summary>
        /// 方法一 无参构造方法
        /// </summary>
        public ALRITO_ONLINE()
        {
        }

        /// <summary>
        /// 方法二 带参构造方法
        /// </summary>
        /// <param name="PortName">端口号</param>
        /// <param name="Timeout">超时时间</param>
        public ALRITO_ONLINE(string PortName, int Timeout)
        {
            this._Timeout = Timeout;
            this._BaudRate = 0;
            this._SerialPort = new SerialPort();
        }

        /// <summary>
        /// 获取指纹
        /// </summary>
        public override string GetFinger()
        {
            // Returns the stored capture without touching the device, so OpenFingerReader has to
            // run first or this is empty.
            return _fingerString;
        }

        /// <summary>
        /// 获取卡片
        /// </summary>
        public override string GetCard()
        {
            return _cardString;
        }

        /// <summary>
        /// 设置系统时间
        /// </summary>
        public override bool CorrectionTime(DateTime CorrectionTime)
        {
            _ErrorMsg = "";
            byte[] md = new byte[7];
            // The year is sent as its last two digits, e.g. 2024 gives 24; Convert.ToByte throws
            // OverflowException for results above 255, so the date must fall between 2000 and
            // 2255.
            md[0] = Convert.ToByte(CorrectionTime.Year % 2000);
            md[1] = Convert.ToByte(CorrectionTime.Month);
            md[2] = Convert.ToByte(CorrectionTime.Day);
            // The fourth byte sits between day and hour and is always sent as 0.
            md[3] = 0;
            md[4] = Convert.ToByte(CorrectionTime.Hour);
            md[5] = Convert.ToByte(CorrectionTime.Minute);
            md[6] = Convert.ToByte(CorrectionTime.Second);
            HIDService hid = new HIDService();
            // A count of 0 means no controller was found, so the method stops before opening
            // anything and reports Error22.
            int count = hid.get_deviceByOne();
            //判断控制器是否连接正常
            if (count == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }
            hid.open();
            //设置设备时间
            int n = hid.set_time(md);
            // The device is closed before the result is checked, so it is released whether or not
            // the call worked; any return other than 1 becomes Error9.
            hid.close();
            if (n == 1)
            {
                return true;
            }
            _ErrorMsg = ErrorMessage.Error9;
            return false;
        }
        /// <summary>
        /// 清除设备记忆
        /// </summary>
        public override bool DeleteDeviceData()
        {
            _ErrorMsg = "";
            HIDService hid = new HIDService();
            //获取已连接控制器的数量
            int count = hid.get_deviceByOne();
            //判断控制器是否连接正常
            if (count == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }
            hid.open();
            //清除设备记录
            int n = hid.delete_record();
            hid.close();
            if (n == 1)
            {
                return true;
            }
            _ErrorMsg = ErrorMessage.Error9;
            return false;
        }
        /// <summary>
        /// 读取设备号
        /// </summary>
        public override bool Upload_DeviceNumber()
        {
            _ErrorMsg = "";
            // _DeviceNumber is cleared first and then filled by reference from get_device_online;
            // only the device number is kept, while ShowInfo and CardType stay local.
            _DeviceNumber = "";
            string ShowInfo = "";
            int CardType = 0;
            HIDService hid = new HIDService();
            //获取已连接控制器的数量
            int deviceCount = hid.get_deviceByOne();
            //判断控制器是否连接正常
            if (deviceCount == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }
            hid.open();
            //获取联网模式参数
            int n = hid.get_device_online(ref _DeviceNumber, ref ShowInfo, ref CardType);
            hid.close();
            if (n == 1)
            {
                return true;
            }
            _ErrorMsg = ErrorMessage.Error9;
            return false;
        }
        /// <summary>
        /// 设置设备信息
        /// </summary>
        public override bool Download_DeviceInfor(string DeviceNumber, string ShowInfo, int CardType)
        {
            _ErrorMsg = "";
            //设置联网模式参数
            HIDService hid = new HIDService();
            int deviceCount = hid.get_deviceByOne();
            //判断控制器是否连接正常
            if (deviceCount == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }
            hid.open();
            int n = hid.set_device_online(DeviceNumber, ShowInfo, CardType);
            hid.close();
            if (n == 1)
            {
                return true;
            }
            _ErrorMsg = ErrorMessage.Error9;
            return false;
        }

        /// <summary>
        /// 读取记录
        /// </summary>
        public override bool Upload_Record(DateTime CorrectionTime)
        {
            _ErrorMsg = "";
            _DeviceNumber = "";
            // _Records is replaced with a new list on every call, so records from an earlier read
            // are dropped even when this call fails.
            _Records = new List<RecordModel>();
            string SignID;
            string Patrol_Time;
            string UserID;
            string ClubID;
            // get_record fills this buffer by reference, and RecordCount tells how many leading
            // entries hold valid records.
            string[] strArrRecord = new string[65535];
            int RecordCount = 0;
            string ShowInfo = "";
            int CardType = 0;
            HIDService hid = new HIDService();
            //获取已连接控制器的数量
            int deviceCount = hid.get_deviceByOne();
            //判断控制器是否连接正常
            if (deviceCount == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }
            hid.open();
            //读取设备号
            //获取联网模式参数
            hid.get_device_online(ref _DeviceNumber, ref ShowInfo, ref CardType);
            hid.close();
            //读取记录
            hid.open();
            //打开进度条显示
            hid.showProgress = this.showProgress;
            //读取设备记录
            int n = hid.get_record(ref strArrRecord, ref RecordCount);
            hid.close();
            if (n != 1)
            {
                _ErrorMsg = ErrorMessage.Error9;
                return false;
            }
            // Each record is cut at fixed offsets: characters 2 to 13 hold year, month, day, hour,
            // minute and second in two-digit pairs, 14 to 21 SignID, 22 to 29 UserID and 30 to 31
            // ClubID. Each entry must therefore be at least 32 characters or Substring throws. For
            // example, "240507143015" at offset 2 gives "2024-05-07 14:30:15".
            for (int i = 0; i < RecordCount; i++)
            {
                ClubID = strArrRecord[i].Substring(30, 2);
                UserID = strArrRecord[i].Substring(22, 8);
                SignID = strArrRecord[i].Substring(14, 8);
                Patrol_Time = "20" + strArrRecord[i].Substring(2, 2) + "-" + strArrRecord[i].Substring(4, 2) + "-" + strArrRecord[i].Substring(6, 2) + " " + strArrRecord[i].Substring(8, 2) + ":" + strArrRecord[i].Substring(10, 2) + ":" + strArrRecord[i].Substring(12, 2);
                // A month of 13 with day 01 is rewritten as 31 December of the previous year with
                // the same time, e.g. year 25 gives 2024-12-31.
                if (strArrRecord[i].Substring(4, 2) + "-" + strArrRecord[i].Substring(6, 2) == "13-01")
                {
                    Patrol_Time = "20" + Convert.ToString(Convert.ToInt32(strArrRecord[i].Substring(2, 2)) - 1) + "-12-31 " + strArrRecord[i].Substring(8, 2) + ":" + strArrRecord[i].Substring(10, 2) + ":" + strArrRecord[i].Substring(12, 2);
                }
                // A ClubID of FF is stored as 64, and every record gets CorrectionTime as its
                // Create_Time.
                _Records.Add(new RecordModel
                {
                    Device_ID = _DeviceNumber,
                    Club_ID = (ClubID == "FF") ? "64" : ClubID,
                    Sign_ID = SignID,
                    Patrol_Time = Patrol_Time,
                    User_ID = UserID,
                    Create_Time = CorrectionTime
                });
            }
            return true;
        }

        /// <summary>
        /// 录指纹
        /// </summary>
        public override bool OpenFingerReader()
        {
            _ErrorMsg = "";
            _fingerString = "";
            int n = 0;
            HIDService hid = new HIDService();
            int deviceCount = hid.get_deviceByOne();
            //判断控制器是否连接正常
            if (deviceCount == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }
            hid.open();
            n = hid.get_finger(ref _fingerString);
            hid.close();
            if (n == 1)
            {
                // A capture whose first 160 characters equal this run of '0' or the run of 'F'
                // below is rejected with Error25 instead of counting as a fingerprint. The
                // captured string must be at least 160 characters long here, or Substring throws
                // ArgumentOutOfRangeException.
                string _data = "0000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000";
                if (_fingerString.Substring(0, 160) == _data)
                {
                    _ErrorMsg = ErrorMessage.Error25;
                    return false;
                }
                string _data1 = "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF";
                if (_fingerString.Substring(0, 160) == _data1)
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
        /// 下传信息
        /// </summary>
        /// <param name="Users">用户</param>
        /// <param name="Places">地点</param>
        /// <param name="Events">事项</param>
        /// <param name="Plans">巡查计划表</param>
        public override bool DownloadInfor(List<Down_UserModel> Users, List<Down_PlaceModel> Places, List<Down_EventModel> Events, List<Down_PlanModel> Plans)
        {
            _ErrorMsg = "";
            List<User> userList = new List<User>();
            List<Finger> fingerList = new List<Finger>();
            //指纹空数据
            string nofinger = "";
            {
                for (int i = 0; i < 500; i++)
                {
                    nofinger += "FF";
                }
            }

            //用户
            {
                for (int i = 0; i < Users.Count; i++)
                {
                    // Users are numbered by their position i in the list, and their fingers take
                    // slots 4i+1 to 4i+4; e.g. the third user (i = 2) gets slots 9 to 12.
                    userList.Add(new User(1, i, Users[i].UserNumber.ToString(), Users[i].UserCard, Users[i].UserName));
                    if (!string.IsNullOrEmpty(Users[i].Finger1))
                    {
                        fingerList.Add(new Finger(1, 4 * i + 1, Users[i].Finger1));
                    }
                    else
                    {
                        fingerList.Add(new Finger(1, 4 * i + 1, nofinger));
                    }
                    if (!string.IsNullOrEmpty(Users[i].Finger2))
                    {
                        fingerList.Add(new Finger(1, 4 * i + 2, Users[i].Finger2));
                    }
                    else
                    {
                        fingerList.Add(new Finger(1, 4 * i + 2, nofinger));
                    }
                    if (!string.IsNullOrEmpty(Users[i].Finger3))
                    {
                        fingerList.Add(new Finger(1, 4 * i + 3, Users[i].Finger3));
                    }
                    else
                    {
                        fingerList.Add(new Finger(1, 4 * i + 3, nofinger));
                    }

                    if (!string.IsNullOrEmpty(Users[i].Finger4))
                    {
                        fingerList.Add(new Finger(1, 4 * i + 4, Users[i].Finger4));
                    }
                    else
                    {
                        fingerList.Add(new Finger(1, 4 * i + 4, nofinger));
                    }
                }
            }
            HIDService hid = new HIDService();
                int deviceCount = hid.get_deviceByOne();
                //判断控制器是否连接正常
                if (deviceCount == 0)
                {
                    _ErrorMsg = ErrorMessage.Error22;
                    return false;
                }
                hid.open();
                // Users are written first; if set_users does not return 1, the method returns and
                // the fingerprint list is never sent.
                int n = hid.set_users(userList);
                hid.close();
                if (n != 1)
                {
                    _ErrorMsg = ErrorMessage.Error9;
                    return false;
                }
                hid.open();
                n = hid.set_fingers(fingerList);
                hid.close();
                if (n == 1)
                {
                    return true;
                }
                _ErrorMsg = ErrorMessage.Error9;
                return false;
        }
        /// <summary>
        /// 录卡
        /// </summary>
        public override bool OpenCardReader()
        {
            _ErrorMsg = "";
            _cardString = "";
            int n = 0;
            HIDService hid = new HIDService();
            int deviceCount = hid.get_deviceByOne();
                //判断控制器是否连接正常
                if (deviceCount == 0)
                {
                    _ErrorMsg = ErrorMessage.Error22;
                    return false;
                }
                hid.open();
                // The card text is filled by reference, and unlike the fingerprint path no content
                // check follows, so any return of 1 counts as success.
                n = hid.get_card(ref _cardString);
                hid.close();
                if (n == 1)
                {
                    return true;
                }
                _ErrorMsg = ErrorMessage.Error9;
                return false;
        }
        /// <summary>
        /// 关闭卡片阅读
        /// </summary>
        public override void CloseCardReader()
        {
        }
    }
}
