using ICommunication;
using Models;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.IO.Ports;
using Languages;
using System.Threading;

namespace Communication
{
    /// <summary>
    /// Every operation opens the shared serial port, exchanges frames, and closes the port again on
    /// every exit path except the card reader, which stays open between polls.
    /// </summary>
    public class L9000EF : CommService, IL9000EF
    {
        string _cardString = "";

        /// <summary>
        /// 构造函数
        /// </summary>
        public L9000EF()
        {
          
        }
        /// <summary>
        /// The baud rate is fixed at 115200 no matter which port is passed in.
        /// </summary>
        public L9000EF(string PortName, int Timeout)
        {
            _PortName = PortName;
            _Timeout = Timeout;
            _BaudRate = 115200;
            _SerialPort = new SerialPort();
        }
        /// <summary>
        /// 字符串转字节
        /// </summary>
        /// <param name="ML"></param>
        /// <returns></returns>
        public byte[] StringToBytes(string ML)
        {
            // The hex string must have an even length; each pair becomes one byte and one extra
            // byte is reserved for the checksum.
            byte[] bytes = new byte[ML.Length / 2 + 1];//有校验，加1
            int sum = 0;//计算校验值
            int i = 0;
            int by = 0;
            int bb = 0;
            // Example: "A15E01" gives bytes A1, 5E, 01 and a checksum of (0xA1 + 0x01) % 256 =
            // 0xA2.
            while (ML.Length > 0)
            {
                by = Int32.Parse(ML.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);//转16进制
                bytes[i] = (byte)by;
                ML = ML.Substring(2, ML.Length - 2);
                // The second byte is left out of the checksum, so the sum covers byte 0 and bytes
                // 2 onward.
                if (i != 1)
                {
                    sum = sum + by;
                    // Keeps the running sum within 0..255 so that it fits in one byte.
                    Math.DivRem(sum, 256, out bb);//校验值计算 
                    sum = bb;
                }
                i++;
            }
            // The checksum always goes in the last slot, which is i after the loop.
            bytes[i] = (byte)sum;//仅在有校验时需增加
            return bytes;
        }
        /// <summary>
        /// 获取卡
        /// </summary>
        /// <returns></returns>
        public override string GetCard()
        {
            // Returns the card number from the last successful OpenCardReader poll, or an empty
            // string if none was read.
            return _cardString;
        }
        /// <summary>
        /// 上传记录
        /// </summary>
        /// <param name="CorrectionTime">校时时间</param>
        /// <returns></returns>
        public override bool Upload_Record(DateTime CorrectionTime)
        {
            //首先读取设备号
            if (!Upload_DeviceNumber())
            {
                return false;
            }
            // Gives the device time between the number query and the record request.
            Thread.Sleep(500);
            _ErrorMsg = "";
            _Records = new List<RecordModel>();
            // Records are stamped with this number, so a read that returns nothing counts as a
            // failure.
            if (_DeviceNumber == "")
            {
                _ErrorMsg = ErrorMessage.Error10;
                return false;
            }
            try
            {
                _SerialPort.PortName = _PortName;
                _SerialPort.DataBits = 8;
                _SerialPort.StopBits = StopBits.One;
                _SerialPort.Parity = Parity.None;
                _SerialPort.BaudRate = _BaudRate;
                _SerialPort.ReadBufferSize = 1024;
                _SerialPort.WriteBufferSize = 512;
                _SerialPort.Open();
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error1;
                return false;
            }
            _SerialPort.DiscardInBuffer();
            _SerialPort.DiscardOutBuffer();
            // Frame header: command, page 1, index 0, data length 0.
            string str = "A15E000100000000";//从第0页第0个记录开始读，读0个
            byte[] b = StringToBytes(str);
            byte[] data;
            int NeedDataLen = 0;//期待的下一段数据长度
            int step = 0;
            int PageCount = 0;
            int CurrentIndex = 0;
            int DateLen = 0;
            DateTime StartTime = System.DateTime.Now;
            // The device answers first with a one-byte result code, and 00 means success.
            NeedDataLen = 1;//1个成功结果码
            _SerialPort.Write(b, 0, b.Length);
            while (!_Disposing)
            {
                DateTime NowTime = System.DateTime.Now;
                TimeSpan Span = NowTime - StartTime;
                // The timeout counts whole seconds and is restarted for every page in step 3.
                if ((int)Span.TotalSeconds > _Timeout)
                {
                    _ErrorMsg = ErrorMessage.Error2;
                    _SerialPort.Close();
                    return false;
                }
                if (step == 0)
                {
                    if (_SerialPort.BytesToRead >= NeedDataLen)
                    {
                        data = new byte[NeedDataLen];
                        _SerialPort.Read(data, 0, NeedDataLen);
                        if (data[0].ToString("X2") != "00")
                        {
                            _ErrorMsg = ErrorMessage.Error9;
                            _SerialPort.Close();
                            return false;
                        }
                        NeedDataLen = 8;
                        step = 1;
                    }
                }
                else if (step == 1)
                {
                    if (_SerialPort.BytesToRead >= NeedDataLen)
                    {
                        data = new byte[NeedDataLen];
                        _SerialPort.Read(data, 0, NeedDataLen);
                        // Each page header carries the page count in bytes 2-3, the current index
                        // in bytes 4-5 and the data length in bytes 6-7, all big-endian.
                        PageCount = Int32.Parse(data[2].ToString("X2") + data[3].ToString("X2"), System.Globalization.NumberStyles.HexNumber);
                        CurrentIndex = Int32.Parse(data[4].ToString("X2") + data[5].ToString("X2"), System.Globalization.NumberStyles.HexNumber);
                        DateLen = Int32.Parse(data[6].ToString("X2") + data[7].ToString("X2"), System.Globalization.NumberStyles.HexNumber);
                        // The data is followed by one trailing byte, so a page with no data still
                        // sends one byte.
                        NeedDataLen = DateLen + 1;
                        step = 2;
                    }
                }
                else if (step == 2)
                {
                    if (_SerialPort.BytesToRead >= NeedDataLen)
                    {
                        data = new byte[NeedDataLen];
                        _SerialPort.Read(data, 0, NeedDataLen);
                        //解析数据
                        if (NeedDataLen != 1)
                        {
                            // Each record is 16 bytes. The progress callback gets the number of
                            // records on this page, once for each record.
                            int n = DateLen / 16;
                            for (int i = 0; i < DateLen; i += 16)
                            {
                                RecordModel rs = new RecordModel();
                                rs.Device_ID = _DeviceNumber;
                                // The card number is bytes 6-9 of the record, written as 8 hex
                                // digits.
                                rs.Sign_ID = data[6 + i].ToString("X2") + data[7 + i].ToString("X2") + data[8 + i].ToString("X2") + data[9 + i].ToString("X2");
                                // The time fields are BCD, seconds first. Writing them in hex
                                // gives the digits directly, for example 24,05,17 gives
                                // "2024-05-17".
                                rs.Patrol_Time = "20" + data[5 + i].ToString("X2") + "-" + data[4 + i].ToString("X2") + "-" + data[3 + i].ToString("X2") + " " + data[2 + i].ToString("X2") + ":" + data[1 + i].ToString("X2") + ":" + data[0 + i].ToString("X2");
                                rs.Create_Time = CorrectionTime;
                                rs.User_ID = data[10 + i].ToString("X2");
                                rs.Event_ID = data[11 + i].ToString("X2");
                                rs.State_ID = data[12 + i].ToString("X2");
                                // Bytes 13-15 are read as BCD digits "XXXX.YY"; for example 00 12
                                // 50 gives 12.5.
                                rs.Input_Number = Convert.ToDouble(data[13 + i].ToString("X2") + data[14 + i].ToString("X2") + "." + data[15 + i].ToString("X2"));
                                _Records.Add(rs);
                                if (showProgress != null)
                                {
                                    showProgress(n);
                                }
                            }
                        }
                        step = 3;
                    }
                }
                else if (step == 3)
                {
                    // The single 00 byte tells the device to send the next page.
                    _SerialPort.DiscardInBuffer();
                    _SerialPort.DiscardOutBuffer();
                    _SerialPort.Write(new byte[1], 0, 1);
                    // The last page is the one whose index equals the page count minus 1.
                    if ((PageCount - 1) == CurrentIndex)
                    {
                        break;
                    }
                    NeedDataLen = 8;
                    step = 1;
                    StartTime = System.DateTime.Now;
                }
            }
            _SerialPort.Close();
            return true;
        }
        /// <summary>
        /// 下发设备参数
        /// </summary>
        /// <param name="DeviceNumber"></param>
        /// <param name="DeviceName"></param>
        /// <param name="CompanyName"></param>
        /// <returns></returns>
        public override bool Download_DeviceInfor(string DeviceNumber, string DeviceName, string CompanyName)
        {
            _ErrorMsg = "";
            try
            {
                _SerialPort.PortName = _PortName;
                _SerialPort.DataBits = 8;
                _SerialPort.StopBits = StopBits.One;
                _SerialPort.Parity = Parity.None;
                _SerialPort.BaudRate = _BaudRate;
                _SerialPort.ReadBufferSize = 1024;
                _SerialPort.WriteBufferSize = 512;
                _SerialPort.Open();
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error1;
                return false;
            }
            try
            {
            // Text fields use the system's default ANSI code page, so the device must read that
            // same code page.
            byte[] companybyte = System.Text.Encoding.Default.GetBytes(CompanyName);//取单位名称
            byte[] devicebyte = System.Text.Encoding.Default.GetBytes(DeviceName);//取设备名称
            // The device number is padded to 8 digits. Every character must be a decimal digit or
            // Convert.ToInt32 throws.
            DeviceNumber = DeviceNumber.PadLeft(8, '0');//设备号高位补0
            //初始化
            string str = "B847000100000080";
            //单位名称
            string str1 = "";
            for (int i = 0; i < companybyte.Length; i++)
            {
                str1 = str1 + companybyte[i].ToString("X2");
            }
            // The company name fills a fixed 32-byte field; longer names are cut off, and the cut
            // can fall in the middle of a multibyte character.
            str = str + str1.PadRight(64, '0').Substring(0, 64);
            //设备名称
            str1 = "";
            for (int i = 0; i < devicebyte.Length; i++)
            {
                str1 = str1 + devicebyte[i].ToString("X2");
            }
            // The device name fills a fixed 16-byte field.
            str = str + str1.PadRight(32, '0').Substring(0, 32);
            //机号
            str1 = "";
            for (int i = 0; i < 8; i++)
            {
                // Each decimal digit becomes one hex nibble, so "12345678" gives 4 bytes, 12 34 56
                // 78.
                str1 = str1 + Convert.ToInt32(DeviceNumber.Substring(i, 1)).ToString("X");
            }
            str = str + str1;
            //默认
            str1 = "";
            // Pads with 76 zero bytes so the body is 32+16+4+76 = 128 bytes, which matches the
            // declared length.
            str1 = str1.PadRight(152, '0');
            str = str + str1;

            byte[] b = StringToBytes(str);
            DateTime StartTime = System.DateTime.Now;
            _SerialPort.DiscardInBuffer();
            _SerialPort.DiscardOutBuffer();
            _SerialPort.Write(b, 0, b.Length);
            while (!_Disposing)
            {
                DateTime NowTime = System.DateTime.Now;
                TimeSpan Span = NowTime - StartTime;
                if ((int)Span.TotalSeconds > _Timeout)
                {
                    _ErrorMsg = ErrorMessage.Error2;
                    _SerialPort.Close();
                    return false;
                }

                // A single 00 byte is taken as the acknowledgement.
                if (_SerialPort.BytesToRead >= 1)
                {
                    byte[] data = new byte[1];
                    _SerialPort.Read(data, 0, 1);
                    if (data[0].ToString("X2") != "00")
                    {
                        _ErrorMsg = ErrorMessage.Error9;
                        _SerialPort.Close();
                        return false;
                    }
                    break;
                }
            }
            _SerialPort.Close();
            return true;
            }
            catch
            {
                _SerialPort.Close();
                throw;
            }
        }
        /// <summary>
        /// 下发设备参数
        /// </summary>
        /// <param name="DeviceNumber"></param>
        /// <param name="DeviceName"></param>
        /// <param name="CompanyName"></param>
        /// <param name="IP"></param>
        /// <returns></returns>
        public override bool Download_DeviceInfor(string DeviceNumber, string DeviceName, string CompanyName, string IP)
        {
            _ErrorMsg = "";
            try
            {
                _SerialPort.PortName = _PortName;
                _SerialPort.DataBits = 8;
                _SerialPort.StopBits = StopBits.One;
                _SerialPort.Parity = Parity.None;
                _SerialPort.BaudRate = _BaudRate;
                _SerialPort.ReadBufferSize = 1024;
                _SerialPort.WriteBufferSize = 512;
                _SerialPort.Open();
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error1;
                return false;
            }
            try
            {
            byte[] companybyte = System.Text.Encoding.Default.GetBytes(CompanyName);//取单位名称
            byte[] devicebyte = System.Text.Encoding.Default.GetBytes(DeviceName);//取设备名称
            // The IP address is sent as ANSI text, not as packed octets.
            byte[] ipbyte = System.Text.Encoding.Default.GetBytes(IP);//ip
            DeviceNumber = DeviceNumber.PadLeft(8, '0');//设备号高位补0
            //初始化
            string str = "B847000100000080";
            //单位名称
            string str1 = "";
            for (int i = 0; i < companybyte.Length; i++)
            {
                str1 = str1 + companybyte[i].ToString("X2");
            }
            str = str + str1.PadRight(64, '0').Substring(0, 64);
            //设备名称
            str1 = "";
            for (int i = 0; i < devicebyte.Length; i++)
            {
                str1 = str1 + devicebyte[i].ToString("X2");
            }
            str = str + str1.PadRight(32, '0').Substring(0, 32);
            //机号
            str1 = "";
            for (int i = 0; i < 8; i++)
            {
                str1 = str1 + Convert.ToInt32(DeviceNumber.Substring(i, 1)).ToString("X");
            }
            str = str + str1;
            //默认
            str = str + "0000000000";
            str1 = "";
            for (int i = 0; i < ipbyte.Length; i++)
            {
                str1 = str1 + ipbyte[i].ToString("X2");
            }
            str = str + str1.PadRight(142, '0').Substring(0, 142);

            byte[] b = StringToBytes(str);
            DateTime StartTime = System.DateTime.Now;
            _SerialPort.DiscardInBuffer();
            _SerialPort.DiscardOutBuffer();
            _SerialPort.Write(b, 0, b.Length);
            while (!_Disposing)
            {
                DateTime NowTime = System.DateTime.Now;
                TimeSpan Span = NowTime - StartTime;
                if ((int)Span.TotalSeconds > _Timeout)
                {
                    _ErrorMsg = ErrorMessage.Error2;
                    _SerialPort.Close();
                    return false;
                }

                if (_SerialPort.BytesToRead >= 1)
                {
                    byte[] data = new byte[1];
                    _SerialPort.Read(data, 0, 1);
                    if (data[0].ToString("X2") != "00")
                    {
                        _ErrorMsg = ErrorMessage.Error9;
                        _SerialPort.Close();
                        return false;
                    }
                    break;
                }
            }
            _SerialPort.Close();
            return true;
            }
            catch
            {
                _SerialPort.Close();
                throw;
            }
        }
        /// <summary>
        /// 上传机号
        /// </summary>
        /// <returns></returns>
        public override bool Upload_DeviceNumber()
        {
            _ErrorMsg = "";
            _DeviceNumber = "";
            try
            {
                _SerialPort.PortName = _PortName;
                _SerialPort.DataBits = 8;
                _SerialPort.StopBits = StopBits.One;
                _SerialPort.Parity = Parity.None;
                _SerialPort.BaudRate = _BaudRate;
                _SerialPort.ReadBufferSize = 1024;
                _SerialPort.WriteBufferSize = 512;
                _SerialPort.Open();
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error1;
                return false;
            }
            _SerialPort.DiscardInBuffer();
            _SerialPort.DiscardOutBuffer();
            // The reply after the result byte is 13 bytes long, and the device number is in bytes
            // 8-11.
            string str = "A35C000100000000";
            byte[] b = StringToBytes(str);
            byte[] data;
            int NeedDataLen = 0;//期待的下一段数据长度
            int step = 0;
            DateTime StartTime = System.DateTime.Now;
            NeedDataLen = 1;//1个成功结果码
            _SerialPort.Write(b, 0, b.Length);
            while (!_Disposing)
            {
                DateTime NowTime = System.DateTime.Now;
                TimeSpan Span = NowTime - StartTime;
                if ((int)Span.TotalSeconds > _Timeout)
                {
                    _ErrorMsg = ErrorMessage.Error2;
                    _SerialPort.Close();
                    return false;
                }
                if (step == 0)
                {
                    if (_SerialPort.BytesToRead >= NeedDataLen)
                    {
                        data = new byte[NeedDataLen];
                        _SerialPort.Read(data, 0, NeedDataLen);
                        if (data[0].ToString("X2") != "00")
                        {
                            _ErrorMsg = ErrorMessage.Error9;
                            _SerialPort.Close();
                            return false;
                        }
                        NeedDataLen = 13;
                        step = 1;
                    }
                }
                else if (step == 1)
                {
                    if (_SerialPort.BytesToRead >= NeedDataLen)
                    {
                        data = new byte[NeedDataLen];
                        _SerialPort.Read(data, 0, NeedDataLen);
                        _DeviceNumber = "";
                        for (int i = 8; i < 12; i++)
                        {
                            _DeviceNumber = _DeviceNumber + data[i].ToString("X2");
                        }
                        step = 2;
                    }
                }
                else if (step == 2)
                {
                    _SerialPort.DiscardInBuffer();
                    _SerialPort.DiscardOutBuffer();
                    // The single 00 byte acknowledges the reply, just as in the record upload.
                    _SerialPort.Write(new byte[1], 0, 1);
                    break;
                }
            }
            _SerialPort.Close();
            return true;
        }
        /// <summary>
        /// 校时
        /// </summary>
        /// <param name="CorrectionTime"></param>
        /// <returns></returns>
        public override bool CorrectionTime(DateTime CorrectionTime)
        {
            _ErrorMsg = "";
            // Turns the time into six BCD bytes, YYMMDDhhmmss; for example 2024-05-17 08:30:00
            // gives "240517083000".
            string str = CorrectionTime.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture).Substring(2, 12);
            try
            {
                _SerialPort.PortName = _PortName;
                _SerialPort.DataBits = 8;
                _SerialPort.StopBits = StopBits.One;
                _SerialPort.Parity = Parity.None;
                _SerialPort.BaudRate = _BaudRate;
                _SerialPort.ReadBufferSize = 1024;
                _SerialPort.WriteBufferSize = 512;
                _SerialPort.Open();
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error1;
                return false;
            }
            // The declared data length is 6, one byte for each time field.
            string str1 = "B748000100000006";
            str1 = str1 + str;
            byte[] b = StringToBytes(str1);
            DateTime StartTime = System.DateTime.Now;
            _SerialPort.DiscardInBuffer();
            _SerialPort.DiscardOutBuffer();
            _SerialPort.Write(b, 0, b.Length);
            while (!_Disposing)
            {
                DateTime NowTime = System.DateTime.Now;
                TimeSpan Span = NowTime - StartTime;
                if ((int)Span.TotalSeconds > _Timeout)
                {
                    _ErrorMsg = ErrorMessage.Error2;
                    _SerialPort.Close();
                    return false;
                }

                if (_SerialPort.BytesToRead >= 1)
                {
                    byte[] data = new byte[1];
                    _SerialPort.Read(data, 0, 1);
                    if (data[0].ToString("X2") != "00")
                    {
                        _ErrorMsg = ErrorMessage.Error9;
                        _SerialPort.Close();
                        return false;
                    }
                    break;
                }
            }
            _SerialPort.Close();
            return true;
        }
        /// <summary>
        /// 清空数据
        /// </summary>
        /// <returns></returns>
        public override bool DeleteDeviceData()
        {
            _ErrorMsg = "";
            try
            {
                _SerialPort.PortName = _PortName;
                _SerialPort.DataBits = 8;
                _SerialPort.StopBits = StopBits.One;
                _SerialPort.Parity = Parity.None;
                _SerialPort.BaudRate = _BaudRate;
                _SerialPort.ReadBufferSize = 1024;
                _SerialPort.WriteBufferSize = 512;
                _SerialPort.Open();
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error1;
                return false;
            }
            // Erases the stored records. The device's only answer is a one-byte result code.
            string str = "A25D000100000000";
            byte[] b = StringToBytes(str);
            DateTime StartTime = System.DateTime.Now;
            _SerialPort.DiscardInBuffer();
            _SerialPort.DiscardOutBuffer();
            _SerialPort.Write(b, 0, b.Length);
            while (!_Disposing)
            {
                DateTime NowTime = System.DateTime.Now;
                TimeSpan Span = NowTime - StartTime;
                if ((int)Span.TotalSeconds > _Timeout)
                {
                    _ErrorMsg = ErrorMessage.Error2;
                    _SerialPort.Close();
                    return false;
                }
                if (_SerialPort.BytesToRead >= 1)
                {
                    byte[] data = new byte[1];
                    _SerialPort.Read(data, 0, 1);
                    if (data[0].ToString("X2") != "00")
                    {
                        _ErrorMsg = ErrorMessage.Error9;
                        _SerialPort.Close();
                        return false;
                    }
                    break;
                }
            }
            _SerialPort.Close();
            return true;
        }

        /// <summary>
        /// 下发参数信息
        /// </summary>
        /// <param name="Users"></param>
        /// <param name="Places"></param>
        /// <param name="Events"></param>
        /// <param name="Plans"></param>
        /// <returns></returns>
        public override bool DownloadInfor(List<Down_UserModel> Users, List<Down_PlaceModel> Places, List<Down_EventModel> Events, List<Down_PlanModel> Plans)
        {
            _ErrorMsg = "";

            string str;
            int n = 0;
            int k = 0;
            int DataLen = 0;
            int UserCount = 0;
            int PlaceCount = 0;
            int EventCount = 0;
            // 1、打开串口  
            try
            {
                _SerialPort.PortName = _PortName;
                _SerialPort.DataBits = 8;
                _SerialPort.StopBits = StopBits.One;
                _SerialPort.Parity = Parity.None;
                _SerialPort.BaudRate = _BaudRate;
                _SerialPort.ReadBufferSize = 1024;
                _SerialPort.WriteBufferSize = 512;
                _SerialPort.Open();
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error1;
                return false;
            }

            //下载准备

            int tempTimeout = _Timeout;
            _Timeout = 6;
            try
            {
            //准备帧
            n = 0;
            k = 0;
            DataLen = 0;
            UserCount = 0;
            PlaceCount = 0;
            EventCount = 0;
            UserCount = Users.Count;
            PlaceCount = Places.Count;
            EventCount = Events.Count;
            str = "B14E";
            n = 1;//下载标志
            DataLen = 6;
            // The start frame announces how many users, places and events follow. Each count is a
            // 16-bit field, so counts above 65535 cannot be sent.
            str = str + n.ToString("X4") + k.ToString("X4") + DataLen.ToString("X4") + UserCount.ToString("X4") + PlaceCount.ToString("X4") + EventCount.ToString("X4");
            byte[] b = StringToBytes(str);
            DateTime StartTime = System.DateTime.Now;
            _SerialPort.DiscardInBuffer();
            _SerialPort.DiscardOutBuffer();
            _SerialPort.Write(b, 0, b.Length);
            while (!_Disposing)
            {
                DateTime NowTime = System.DateTime.Now;
                TimeSpan Span = NowTime - StartTime;
                if ((int)Span.TotalSeconds > _Timeout)
                {
                    _ErrorMsg = ErrorMessage.Error2;
                    _SerialPort.Close();
                    _Timeout = tempTimeout;
                    return false;
                }


                if (_SerialPort.BytesToRead >= 1)
                {
                    byte[] data = new byte[1];
                    _SerialPort.Read(data, 0, 1);
                    if (data[0].ToString("X2") != "00")
                    {
                        _ErrorMsg = ErrorMessage.Error9;
                        _SerialPort.Close();
                        _Timeout = tempTimeout;
                        return false;
                    }
                    break;
                }
            }
            //用户信息
            n = (int)Math.Ceiling(UserCount / (double)16);
            for (int i = 0; i < n; i++)
            {
                //i页号
                if (i < n - 1)
                {
                    DataLen = 16 * 16;//每条记录占16字节
                }
                else
                {
                    // Example: with 20 users the last page has 4 users, which is 64 bytes.
                    DataLen = (UserCount - i * 16) * 16;//最后一条信息长度
                }
                //数据区
                str = "B24D" + n.ToString("X4") + i.ToString("X4") + DataLen.ToString("X4"); ;
                string str1 = "";
                for (int j = i * 16; j < (i + 1) * 16; j++)
                {
                    if (j > UserCount - 1)
                    {
                        break;
                    }
                    //编号
                    str1 = str1 + Users[j].UserNumber.ToString("X2");
                    //姓名
                    byte[] b1 = System.Text.Encoding.Default.GetBytes(Users[j].UserName);
                    // A name is cut to 11 bytes and padded, so a user entry is 1+11+4 = 16 bytes.
                    int bytelen = b1.Length > 11 ? 11 : b1.Length;
                    string str2 = "";
                    for (int ba = 0; ba < bytelen; ba++)
                        str2 = str2 + b1[ba].ToString("X2");
                    str2 = str2.PadRight(22, '0');
                    str1 = str1 + str2;
                    //卡号
                    if (string.IsNullOrEmpty(Users[j].UserCard))
                    {
                        str1 = str1 + "00000000";
                    }
                    else
                    {
                        // The card must already be 8 hex characters, because it is written into
                        // the frame as it stands.
                        str1 = str1 + Users[j].UserCard;
                    }
                }
                str = str + str1;
                b = StringToBytes(str);
                //发送
                StartTime = System.DateTime.Now;
                _SerialPort.DiscardInBuffer();
                _SerialPort.DiscardOutBuffer();
                System.Threading.Thread.Sleep(10);
                _SerialPort.Write(b, 0, b.Length);
                while (!_Disposing)
                {
                    DateTime NowTime = System.DateTime.Now;
                    TimeSpan Span = NowTime - StartTime;
                    if ((int)Span.TotalSeconds > _Timeout)
                    {
                        _ErrorMsg = ErrorMessage.Error2;
                        _SerialPort.Close();
                        _Timeout = tempTimeout;
                        return false;
                    }
                    if (_SerialPort.BytesToRead >= 1)
                    {
                        byte[] data = new byte[1];
                        _SerialPort.Read(data, 0, 1);
                        if (data[0].ToString("X2") != "00")
                        {
                            _ErrorMsg = ErrorMessage.Error9;
                            _SerialPort.Close();
                            _Timeout = tempTimeout;
                            return false;
                        }
                        k++;
                        break;
                    }
                }
            }
            //地点信息
            n = (int)Math.Ceiling(PlaceCount / (double)4);
            for (int i = 0; i < n; i++)
            {
                //i页号
                if (i < n - 1)
                {
                    DataLen = 64 * 4;//每条记录占64字节
                }
                else
                {
                    DataLen = (PlaceCount - i * 4) * 64;//最后一条信息长度
                }
                //数据区
                str = "B34C" + n.ToString("X4") + i.ToString("X4") + DataLen.ToString("X4"); ;
                string str1 = "";
                for (int j = i * 4; j < (i + 1) * 4; j++)
                {
                    string str2;
                    if (j > PlaceCount - 1)
                    {
                        break;
                    }
                    //卡号
                    str1 = str1 + Places[j].PlaceCard;
                    //名字
                    byte[] b1 = System.Text.Encoding.Default.GetBytes(Places[j].PlaceName);
                    int bytelen = b1.Length > 26 ? 26 : b1.Length;
                    str2 = "";
                    for (int ba = 0; ba < bytelen; ba++)
                        str2 = str2 + b1[ba].ToString("X2");
                    str2 = str2.PadRight(52, '0');
                    str1 = str1 + str2;
                    //事件
                    str2 = "";
                    // With no event list of its own, a place gets the numbers of the first 30
                    // events, one byte each.
                    if (string.IsNullOrEmpty(Places[j].PlaceEventList))
                    {
                        int EventCount1 = Events.Count > 30 ? 30 : Events.Count;
                        for (int o = 0; o < EventCount1; o++)
                        {
                            str2 = str2 + Events[o].EventNumber.ToString("X2");
                        }
                        str2 = str2.PadRight(60, '0');
                    }
                    else
                    {
                        // A custom list is written as given and must be 60 hex characters or
                        // fewer, or the entry grows past 64 bytes.
                        str2 = Places[j].PlaceEventList;
                        str2 = str2.PadRight(60, '0');
                    }
                    str1 = str1 + str2;
                    //编号
                    str1 = str1 + Places[j].PlaceNumber.ToString("X4");
                    //默认
                    str1 = str1 + "0000";
                }
                str = str + str1;
                b = StringToBytes(str);
                //发送
                StartTime = System.DateTime.Now;
                _SerialPort.DiscardInBuffer();
                _SerialPort.DiscardOutBuffer();
                System.Threading.Thread.Sleep(10);
                _SerialPort.Write(b, 0, b.Length);
                while (!_Disposing)
                {
                    DateTime NowTime = System.DateTime.Now;
                    TimeSpan Span = NowTime - StartTime;
                    if ((int)Span.TotalSeconds > _Timeout)
                    {
                        _ErrorMsg = ErrorMessage.Error2;
                        _SerialPort.Close();
                        _Timeout = tempTimeout;
                        return false;
                    }
                    if (_SerialPort.BytesToRead >= 1)
                    {
                        byte[] data = new byte[1];
                        _SerialPort.Read(data, 0, 1);
                        if (data[0].ToString("X2") != "00")
                        {
                            _ErrorMsg = ErrorMessage.Error9;
                            _SerialPort.Close();
                            _Timeout = tempTimeout;
                            return false;
                        }
                        k++;
                        break;
                    }
                }
            }
            //事件
            n = (int)Math.Ceiling(EventCount / (double)2);
            for (int i = 0; i < n; i++)
            {
                //i页号
                if (i < n - 1)
                {
                    DataLen = 128 * 2;//每条记录占128字节
                }
                else
                {
                    DataLen = (EventCount - i * 2) * 128;//最后一条信息长度
                }
                //数据区
                str = "B44B" + n.ToString("X4") + i.ToString("X4") + DataLen.ToString("X4"); ;
                string str1 = "";
                for (int j = i * 2; j < (i + 1) * 2; j++)
                {
                    if (j > EventCount - 1)
                    {
                        break;
                    }
                    //编号
                    str1 = str1 + Events[j].EventNumber.ToString("X2");
                    //名字
                    byte[] b1 = System.Text.Encoding.Default.GetBytes(Events[j].EventName);
                    // An event entry is 1 + 32 name + 5 states of 19 bytes = 128 bytes.
                    int bytelen = b1.Length > 32 ? 32 : b1.Length;
                    string str2 = "";
                    for (int ba = 0; ba < bytelen; ba++)
                        str2 = str2 + b1[ba].ToString("X2");
                    str2 = str2.PadRight(64, '0');
                    str1 = str1 + str2;
                    //状态
                    for (int o = 1; o <= 5; o++)
                    {
                        str2 = "";
                        string s = "";
                        if (o == 1)
                        {
                            s = Events[j].EventState1;
                        }
                        if (o == 2)
                        {
                            s = Events[j].EventState2;
                        }
                        if (o == 3)
                        {
                            s = Events[j].EventState3;
                        }
                        if (o == 4)
                        {
                            s = Events[j].EventState4;
                        }
                        if (o == 5)
                        {
                            s = Events[j].EventState5;
                        }
                        byte[] b2 = System.Text.Encoding.Default.GetBytes(s);
                        int bytelen1 = b2.Length > 19 ? 19 : b2.Length;
                        for (int ba = 0; ba < bytelen1; ba++)
                            str2 = str2 + b2[ba].ToString("X2");
                        str2 = str2.PadRight(38, '0');
                        str1 = str1 + str2;
                    }
                }
                str = str + str1;
                b = StringToBytes(str);
                //发送
                StartTime = System.DateTime.Now;
                _SerialPort.DiscardInBuffer();
                _SerialPort.DiscardOutBuffer();
                System.Threading.Thread.Sleep(10);
                _SerialPort.Write(b, 0, b.Length);
                while (!_Disposing)
                {
                    DateTime NowTime = System.DateTime.Now;
                    TimeSpan Span = NowTime - StartTime;
                    if ((int)Span.TotalSeconds > _Timeout)
                    {
                        _ErrorMsg = ErrorMessage.Error2;
                        _SerialPort.Close();
                        _Timeout = tempTimeout;
                        return false;
                    }
                    if (_SerialPort.BytesToRead >= 1)
                    {
                        byte[] data = new byte[1];
                        _SerialPort.Read(data, 0, 1);
                        if (data[0].ToString("X2") != "00")
                        {
                            _ErrorMsg = ErrorMessage.Error9;
                            _SerialPort.Close();
                            _Timeout = tempTimeout;
                            return false;
                        }
                        k++;
                        break;
                    }
                }
            }

            //下载结束标志
            //1ms~2ms 不同的机器反应时间不一样,建议延时大点
            System.Threading.Thread.Sleep(500);
            n = 0;
            k = 0;
            DataLen = 0;
            str = "";
            int PlanCount = Plans.Count;
            // This always gives one page. It holds 10 plan slots of 16 bytes each, 160 bytes in
            // all.
            n = (int)Math.Ceiling(0.625);
            for (int i = 0; i < n; i++)
            {
                if (i < n - 1)
                {
                    DataLen = 16 * 16;
                }
                else
                {
                    // With one page this works out to (10 - 0) * 16 = 160.
                    DataLen = (10 - i * 16) * 16;//最后一条信息长度
                }
                //数据区 
                str = "B54A" + n.ToString("X4") + i.ToString("X4") + DataLen.ToString("X4"); ;
                string str1 = "";
                for (int j = 0; j < Plans.Count; j++)
                {
                    // Plan entry: a 2-byte place count and a 14-byte name. Only 10 plans fit in
                    // the fixed 160 bytes.
                    str1 = str1 + Plans[j].PlaceCount.ToString("X4");
                    byte[] b1 = System.Text.Encoding.Default.GetBytes(Plans[j].PlanName);
                    string str2 = "";
                    for (int ba = 0; ba < 14; ba++)
                    {
                        if (ba > b1.Length - 1)
                        {
                            str2 = str2 + "00";
                        }
                        else
                        {
                            str2 = str2 + b1[ba].ToString("X2");
                        }
                    }
                    str1 = str1 + str2;

                }
                //数据不足的补0
                for (int j = Plans.Count; j < 10; j++)
                {
                    for (int h = 0; h < 16; h++)
                    {
                        str1 = str1 + "00";
                    }
                }

                str = str + str1;
                b = StringToBytes(str);
                //发送
                StartTime = System.DateTime.Now;
                _SerialPort.DiscardInBuffer();
                _SerialPort.DiscardOutBuffer();
                System.Threading.Thread.Sleep(10);
                _SerialPort.Write(b, 0, b.Length);
                while (!_Disposing)
                {
                    DateTime NowTime = System.DateTime.Now;
                    TimeSpan Span = NowTime - StartTime;
                    if ((int)Span.TotalSeconds > _Timeout)
                    {
                        _ErrorMsg = ErrorMessage.Error2;
                        _SerialPort.Close();
                        _Timeout = tempTimeout;
                        return false;
                    }
                    if (_SerialPort.BytesToRead >= 1)
                    {
                        byte[] data = new byte[1];
                        _SerialPort.Read(data, 0, 1);
                        if (data[0].ToString("X2") != "00")
                        {
                            _ErrorMsg = ErrorMessage.Error9;
                            _SerialPort.Close();
                            _Timeout = tempTimeout;
                            return false;
                        }
                        k++;
                        break;
                    }
                }
            }

            //计划详细
            List<Down_PlanDetailsModel> PlanDetails = new List<Down_PlanDetailsModel>();
            for (int i = 0; i < Plans.Count; i++)
            {
                PlanDetails.AddRange(Plans[i].PlanDetails);
            }
            // The details of all plans are sent as one list in plan order, 32 points to a page, 8
            // bytes each.
            n = (int)Math.Ceiling(PlanDetails.Count / (double)32);
            for (int i = 0; i < n; i++)
            {
                //i页号
                if (i < n - 1)
                {
                    DataLen = 8 * 32;//32个点
                }
                else
                {
                    DataLen = (PlanDetails.Count - i * 32) * 8;//剩下的点数
                }
                //数据区 
                str = "B649" + n.ToString("X4") + i.ToString("X4") + DataLen.ToString("X4"); ;
                string str1 = "";
                for (int j = i * 32; j < (i + 1) * 32; j++)
                {
                    if (j > PlanDetails.Count - 1)
                    {
                        break;
                    }
                    str1 = str1 + PlanDetails[j].PlaceNumber.ToString("X4");
                    // AlertTime and StartTime must parse as DateTime. Each one is sent as HHmm in
                    // BCD, so 08:30 gives 08 30.
                    str1 = str1 + (Convert.ToDateTime(PlanDetails[j].AlertTime)).ToString("HHmm");
                    str1 = str1 + (Convert.ToDateTime(PlanDetails[j].StartTime)).ToString("HHmm");
                    str1 = str1 + "0000";
                }
                str = str + str1;
                b = StringToBytes(str);
                //发送
                StartTime = System.DateTime.Now;
                _SerialPort.DiscardInBuffer();
                _SerialPort.DiscardOutBuffer();
                System.Threading.Thread.Sleep(10);
                _SerialPort.Write(b, 0, b.Length);
                while (!_Disposing)
                {
                    DateTime NowTime = System.DateTime.Now;
                    TimeSpan Span = NowTime - StartTime;
                    if ((int)Span.TotalSeconds > _Timeout)
                    {
                        _ErrorMsg = ErrorMessage.Error2;
                        _SerialPort.Close();
                        _Timeout = tempTimeout;
                        return false;
                    }
                    if (_SerialPort.BytesToRead >= 1)
                    {
                        byte[] data = new byte[1];
                        _SerialPort.Read(data, 0, 1);
                        if (data[0].ToString("X2") != "00")
                        {
                            _ErrorMsg = ErrorMessage.Error9;
                            _SerialPort.Close();
                            _Timeout = tempTimeout;
                            return false;
                        }
                        k++;
                        break;
                    }
                }
            }
            _SerialPort.Close();
            _Timeout = tempTimeout;
            return true;
            }
            catch
            {
                _SerialPort.Close();
                _Timeout = tempTimeout;
                throw;
            }
        }
        /// <summary>
        /// 下发词库
        /// </summary>
        /// <returns></returns>
        public override bool Download_WordStock()
        {
            _ErrorMsg = "";
            //1、打开串口
            try
            {
                _SerialPort.PortName = _PortName;
                _SerialPort.DataBits = 8;
                _SerialPort.StopBits = StopBits.One;
                _SerialPort.Parity = Parity.None;
                _SerialPort.BaudRate = _BaudRate;
                _SerialPort.ReadBufferSize = 1024;
                _SerialPort.WriteBufferSize = 512;
                _SerialPort.Open();
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error1;
                return false;
            }
            //2、读取词库文件
            string fileName = AppDomain.CurrentDomain.BaseDirectory + "\\gb2312_j.bin";  //文件路径
            FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(fs);
            int length = (int)fs.Length;   //length 为要读取的总字节数
            byte[] data = new byte[length];   //创建一个byte类型的数据缓冲区
            br.Read(data, 0, length);       //将文件读到data中
            br.Close();
            fs.Close();      //关闭读书流
            //3、将词库文件通过通信方式进行下发
            string str = "";
            DateTime StartTime;
            int tempTimeout = _Timeout;
            _Timeout = 5;
            // Always sends 1024 pages of 256 bytes, 256 KB in all. A shorter file is padded with
            // zeros and anything past 256 KB is not sent.
            for (int i = 0; i < 1024; i++)
            {
                if (_Disposing)
                {
                    _Timeout = tempTimeout;
                    return false;
                }
                //指令头部
                str = "B04F04" + "00" + i.ToString("X4") + "0100";
                //字节部分,不足补00
                for (int j = i * 256; j < (i * 256 + 256); j++)
                {
                    if (j > length - 1)
                    {
                        str = str + "00";
                    }
                    else
                    {
                        str = str + data[j].ToString("X2");
                    }
                }
                //下发
                byte[] b = StringToBytes(str);
                StartTime = System.DateTime.Now;
                _SerialPort.DiscardInBuffer();
                _SerialPort.DiscardOutBuffer();
                System.Threading.Thread.Sleep(10);
                _SerialPort.Write(b, 0, b.Length);
                while (!_Disposing)
                {
                    DateTime NowTime = System.DateTime.Now;
                    TimeSpan Span = NowTime - StartTime;
                    if ((int)Span.TotalSeconds > _Timeout)
                    {
                        _ErrorMsg = ErrorMessage.Error2;
                        _SerialPort.Close();
                        _Timeout = tempTimeout;
                        return false;
                    }

                    if (_SerialPort.BytesToRead >= 1)
                    {
                        byte[] d = new byte[1];
                        _SerialPort.Read(d, 0, 1);
                        if (d[0].ToString("X2") != "00")
                        {
                            _ErrorMsg = ErrorMessage.Error9;
                            _SerialPort.Close();
                            _Timeout = tempTimeout;
                            return false;
                        }
                        break;
                    }
                }
            }
            _Timeout = tempTimeout;
            _SerialPort.Close();
            return true;
        }
        /// <summary>
        /// 关闭读卡器
        /// </summary>
        public override void CloseCardReader()
        {
            if (_SerialPort.IsOpen)
            {
                _SerialPort.Close();
            }
        }
        /// <summary>
        /// 打开读卡器
        /// </summary>
        /// <returns></returns>
        public override bool OpenCardReader()
        {
            _ErrorMsg = "";
            _cardString = "";
            // The port is opened only once and then left open, so that repeated polls can collect
            // the card frames.
            if (!_SerialPort.IsOpen)
            {
                try
                {
                    _SerialPort.PortName = _PortName;
                    _SerialPort.DataBits = 8;
                    _SerialPort.StopBits = StopBits.One;
                    _SerialPort.Parity = Parity.None;
                    _SerialPort.BaudRate = _BaudRate;
                    _SerialPort.ReadBufferSize = 1024;//输入缓冲区大小
                    _SerialPort.WriteBufferSize = 512;//输出缓冲区大小
                    _SerialPort.Open();
                    _SerialPort.DiscardInBuffer();
                    _SerialPort.DiscardOutBuffer();
                }
                catch
                {
                    _ErrorMsg = ErrorMessage.Error1;
                    return false;
                }
            }
            byte[] data;
            data = new byte[13];
            // A card frame is 13 bytes and the card number is in bytes 8-11. If fewer bytes are
            // waiting, this returns false and reads nothing.
            if (_SerialPort.BytesToRead >= 13)
            {
                _SerialPort.Read(data, 0, 13);
                //解析卡号
                _cardString = data[8].ToString("X2") + data[9].ToString("X2") + data[10].ToString("X2") + data[11].ToString("X2");
                return true;
            }
            else
            {
                return false;
            }
        }
    }
};
