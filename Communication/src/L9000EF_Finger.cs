using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using ICommunication;
using Models;
using System.IO;

namespace Communication
{
    public class L9000EF_Finger : CommService, IL9000EF_Finger
    {
        /// <summary>
        /// Last fingerprint template read by OpenFingerReader, as uppercase hex text; reset to
        /// empty at the start of each read.
        /// </summary>
        private string _fingerString = "";
        /// <summary>
        /// Last card number read by OpenCardReader, as 8 hex characters; reset to empty at the
        /// start of each read.
        /// </summary>
        private string _cardString = "";

        public L9000EF_Finger()
        {

        }

        /// <summary>
        /// The terminal always talks at 115200 baud; only the port name and the timeout in seconds
        /// come from the caller.
        /// </summary>
        public L9000EF_Finger(string PortName, int Timeout)
        {
            this._PortName = PortName;
            this._Timeout = Timeout;

            this._BaudRate = 115200;

            this._SerialPort = new SerialPort();
        }

        /// <summary>
        /// Turns a hex command string into bytes and appends one checksum byte. The checksum is the
        /// sum of every byte except the one at index 1, modulo 256. Example: "A15E000100000000"
        /// gives A1 5E 00 01 00 00 00 00, and the checksum is 0xA1 + 0x01 = 0xA2, so 9 bytes are
        /// sent. In every command header used here the second byte equals 0xFF minus the first
        /// (A1/5E, A3/5C, B7/48), which is why it is left out of the sum. The input must have an
        /// even number of hex digits: an odd length makes Substring throw, and a non-hex pair makes
        /// int.Parse throw. An empty string gives one byte, the checksum 0.
        /// </summary>
        public byte[] StringToBytes(string ML)
        {
            byte[] buffer;
            int checksum = 0;
            int Value = 0;
            int Remainder = 0;
            //转换
            buffer = new byte[ML.Length / 2 + 1];
            checksum = 0;
            int index = 0;
            while (ML.Length > 0)
            {
                Value = int.Parse(ML.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                buffer[index] = (byte)Value;
                ML = ML.Substring(2, ML.Length - 2);
                // Index 1 is the complement byte of the header, so it is not added to the
                // checksum.
                if (index != 1)
                {
                    checksum = checksum + Value;
                    // Keeps the running sum within 0..255, so adding up many bytes cannot overflow
                    // the checksum.
                    Math.DivRem(checksum, 256, out Remainder);
                    checksum = Remainder;
                }
                index++;
            }

            // The buffer was sized Length/2 + 1, so the last slot is kept free for the checksum.
            buffer[index] = (byte)checksum;
            return buffer;
        }

       

        //读指纹读头字符串
        public override string GetFinger()
        {
            return _fingerString;
        }
       
        //读卡读头字符串
        public override string GetCard()
        {
            return _cardString;
        }
       
        //上传记录
        public override bool Upload_Record(DateTime CorrectionTime)
        {

            //上传机号
            if (!Upload_DeviceNumber())
            {
                return false;
            }
            // Gives the terminal time to settle after the device-number exchange before the port
            // is opened again.
            System.Threading.Thread.Sleep(500);
            _ErrorMsg = "";
            _Records = new List<RecordModel>();
            // An empty number means the terminal answered the number request without a usable
            // reply.
            if (_DeviceNumber == "")
            {
                _ErrorMsg = ErrorMessage.Error10;
                return false;
            }
            try
            {
                this._SerialPort.PortName = this._PortName;
                this._SerialPort.DataBits = 8;
                this._SerialPort.StopBits = StopBits.One;
                this._SerialPort.Parity = Parity.None;
                this._SerialPort.BaudRate = this._BaudRate;
                this._SerialPort.ReadBufferSize = 1024;
                this._SerialPort.WriteBufferSize = 512;
                this._SerialPort.Open();
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error1;
                return false;
            }
            //指令报文［A15E 0001 0000 0000］ 
            //表头 校验 长度 校验 
            _SerialPort.DiscardInBuffer();
            _SerialPort.DiscardOutBuffer();
            string ML = "A15E000100000000";
            //转换
            byte[] buffer = this.StringToBytes(ML);
            byte[] buffer2;
            int Length = 0;
            int step = 0;
            int RecordCount = 0;

            int iCount = 0;
            int iLen = 0;

            DateTime SendTime = DateTime.Now;
            // The first thing the terminal sends back is a one-byte status, and 00 means it
            // accepted the command.
            Length = 1;
            _SerialPort.Write(buffer, 0, buffer.Length);
            while (!_Disposing)
            {
                DateTime CurrentTime = DateTime.Now;
                TimeSpan TS = CurrentTime - SendTime;
                // The elapsed time is cut to whole seconds and compared with ">", so the real wait
                // can last up to one second longer than _Timeout.
                if ((int)TS.TotalSeconds > _Timeout)
                {
                    _ErrorMsg = ErrorMessage.Error2;
                    this._SerialPort.Close();
                    return false;
                }
                if (step == 0)
                {
                    if (_SerialPort.BytesToRead >= Length)
                    {
                        buffer2 = new byte[Length];
                        _SerialPort.Read(buffer2, 0, Length);
                        if (buffer2[0].ToString("X2") != "00")
                        {
                            _ErrorMsg = ErrorMessage.Error9;
                            this._SerialPort.Close();
                            return false;
                        }
                        // After the status byte, every packet starts with an 8-byte header.
                        Length = 8;
                        step = 1;
                    }
                }
                else if (step == 1)
                {
                    if (_SerialPort.BytesToRead >= Length)
                    {
                        buffer2 = new byte[Length];
                        _SerialPort.Read(buffer2, 0, Length);

                        // Header bytes 2-3 hold the total packet count, 4-5 the zero-based number
                        // of this packet, and 6-7 the payload length in bytes, all big-endian.
                        // Example: 00 03 00 01 00 30 means packet 1 of 3 with 48 bytes, which is 3
                        // records.
                        RecordCount = int.Parse(buffer2[2].ToString("X2") + buffer2[3].ToString("X2"), System.Globalization.NumberStyles.HexNumber);
                        iCount = int.Parse(buffer2[4].ToString("X2") + buffer2[5].ToString("X2"), System.Globalization.NumberStyles.HexNumber);
                        iLen = int.Parse(buffer2[6].ToString("X2") + buffer2[7].ToString("X2"), System.Globalization.NumberStyles.HexNumber);
                        // One more byte follows the payload, a trailing checksum, which is read
                        // here but not checked.
                        Length = iLen + 1;
                        step = 2;
                    }
                }
                else if (step == 2)
                {
                    if (_SerialPort.BytesToRead >= Length)
                    {
                        buffer2 = new byte[Length];
                        _SerialPort.Read(buffer2, 0, Length);
                        // A length of 1 means the payload is empty and only the trailing byte
                        // arrived, so there are no records in this packet.
                        if (Length != 1)
                        {
                            // Records per packet, passed to showProgress once for each record
                            // added.
                            int iAll = (iLen / 16);
                            for (int j = 0; j < iLen; j = j + 16)
                            {
                                // Record layout, 16 bytes: bytes 0-5 are second, minute, hour,
                                // day, month and two-digit year; 6-9 the place card; 10 user; 11
                                // event; 12 state; 13-15 the input number. The time bytes are BCD,
                                // so their hex text is already the decimal digits. Example: 30 15
                                // 08 21 06 13 becomes "2013-06-21 08:15:30".
                                _Records.Add(
                                    new RecordModel()
                                    {
                                        Device_ID = _DeviceNumber,
                                        Sign_ID = buffer2[j + 6].ToString("X2") + buffer2[j + 7].ToString("X2") + buffer2[j + 8].ToString("X2") + buffer2[j + 9].ToString("X2"),
                                        Patrol_Time = "20" + buffer2[j + 5].ToString("X2") + "-" + buffer2[j + 4].ToString("X2") + "-" + buffer2[j + 3].ToString("X2") + " " + buffer2[j + 2].ToString("X2") + ":" + buffer2[j + 1].ToString("X2") + ":" + buffer2[j].ToString("X2"),

                                        //上传时间矫正为下载的时间
                                        Create_Time = CorrectionTime,
                                        User_ID = buffer2[j + 10].ToString("X2"),
                                        Event_ID = buffer2[j + 11].ToString("X2"),
                                        State_ID = buffer2[j + 12].ToString("X2"),
                                        Input_Number = double.Parse(buffer2[j + 13].ToString("X2") + buffer2[j + 14].ToString("X2") + "." + buffer2[j + 15].ToString("X2"))
                                    }
                                );
                                // Each record's hex digits are joined and parsed as a decimal
                                // number: 12 34 56 becomes 1234.56. double.Parse follows the
                                // current culture, so the "." separator assumes a culture that
                                // uses a point.
                                if (showProgress != null)
                                {
                                    showProgress(iAll);
                                }
                            }
                        }
                        step = 3;
                    }
                }
                else if (step == 3)
                {
                    // Stale input is cleared before the zero byte is sent, so that leftovers
                    // cannot be taken as the next header.
                    _SerialPort.DiscardInBuffer();
                    _SerialPort.DiscardOutBuffer();
                    byte[] bReset = new byte[1];
                    _SerialPort.Write(bReset, 0, 1);

                    // Packet numbers start at 0, so the packet numbered RecordCount - 1 is the
                    // last one. Any other number means another header will follow.
                    if (RecordCount - 1 == iCount)
                    {
                        break;
                    }
                    else
                    {
                        Length = 8;
                        step = 1;
                        // The timeout starts again for every packet, so a long transfer only fails
                        // when a single packet stalls.
                        SendTime = DateTime.Now;
                    }
                }
            }
            _SerialPort.Close();
            return true;
        }
        //下载设备信息（公司、设备名称）
        //公司32字节（64）
        //设备名称16字节（32）
        public override bool Download_DeviceInfor(string DeviceNumber,string DeviceName, string CompanyName)
        {
            _ErrorMsg = "";
            try
            {
                this._SerialPort.PortName = this._PortName;
                this._SerialPort.DataBits = 8;
                this._SerialPort.StopBits = StopBits.One;
                this._SerialPort.Parity = Parity.None;
                this._SerialPort.BaudRate = this._BaudRate;
                this._SerialPort.ReadBufferSize = 1024;
                this._SerialPort.WriteBufferSize = 512;
                this._SerialPort.Open();
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error1;
                return false;
            }
            try
            {

            byte[] bCompanyName = System.Text.Encoding.Default.GetBytes(CompanyName);
            byte[] bDeviceName = System.Text.Encoding.Default.GetBytes(DeviceName);
            // The device number is treated as 8 decimal digits, and each digit becomes one hex
            // nibble. Example: "123" becomes "00000123", which is sent as bytes 00 00 01 23. The
            // input must be 8 or fewer decimal digits, because Convert.ToInt32 throws on anything
            // else.
            DeviceNumber = DeviceNumber.PadLeft(8, '0');
            string ML1 = "B847000100000080";
            string fieldHex = "";
            //字节数组转成16进制字符串
            for (int i = 0; i < bCompanyName.Length; i++)
            {
                fieldHex += bCompanyName[i].ToString("X2");
            }
            ML1 += (fieldHex.PadRight(64, '0')).Substring(0, 64);
            fieldHex = "";
            for (int i = 0; i < bDeviceName.Length; i++)
            {
                fieldHex += bDeviceName[i].ToString("X2");
            }
            ML1 += (fieldHex.PadRight(32, '0')).Substring(0, 32);

            fieldHex = "";
            for (int i = 0; i < 8; i++)
            {
                fieldHex += Convert.ToInt32(DeviceNumber.Substring(i, 1)).ToString("X");

            }
            ML1 = ML1 + fieldHex;
            fieldHex = "";
            // Zero fill for the rest of the 128-byte payload: 152 hex characters make 76 bytes.
            fieldHex = fieldHex.PadRight(152, '0');
            ML1 += fieldHex;
            //转换
            byte[] buffer1 = this.StringToBytes(ML1);
            DateTime SendTime = DateTime.Now;

            _SerialPort.DiscardInBuffer();
            _SerialPort.DiscardOutBuffer();
            _SerialPort.Write(buffer1, 0, buffer1.Length);
            while (!_Disposing)
            {
                DateTime CurrentTime = DateTime.Now;
                TimeSpan TS = CurrentTime - SendTime;
                if ((int)TS.TotalSeconds > _Timeout)
                {
                    _ErrorMsg = ErrorMessage.Error2;
                    this._SerialPort.Close();
                    return false;
                }
                if (_SerialPort.BytesToRead >= 1)
                {
                    byte[] buffer2 = new byte[1];
                    _SerialPort.Read(buffer2, 0, 1);
                    if (buffer2[0].ToString("X2") != "00")
                    {
                        _ErrorMsg = ErrorMessage.Error9;
                        this._SerialPort.Close();
                        return false;
                    }
                    break;
                }
            }
            this._SerialPort.Close();
            return true;
            }
            catch
            {
                this._SerialPort.Close();
                throw;
            }
        }
        //下载设备信息(公司、设备名称、IP)
        public override bool Download_DeviceInfor(string DeviceNumber, string DeviceName, string CompanyName, string IP)
        {
            _ErrorMsg = "";
            try
            {
                this._SerialPort.PortName = this._PortName;
                this._SerialPort.DataBits = 8;
                this._SerialPort.StopBits = StopBits.One;
                this._SerialPort.Parity = Parity.None;
                this._SerialPort.BaudRate = this._BaudRate;
                this._SerialPort.ReadBufferSize = 1024;
                this._SerialPort.WriteBufferSize = 512;
                this._SerialPort.Open();
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error1;
                return false;
            }
            try
            {

            byte[] bCompanyName = System.Text.Encoding.Default.GetBytes(CompanyName);
            byte[] bDeviceName = System.Text.Encoding.Default.GetBytes(DeviceName);
            byte[] bIP = System.Text.Encoding.Default.GetBytes(IP);
            DeviceNumber = DeviceNumber.PadLeft(8, '0');
            string ML1 = "B847000100000080";
            string fieldHex = "";
            //字节数组转成16进制字符串
            for (int i = 0; i < bCompanyName.Length; i++)
            {
                fieldHex += bCompanyName[i].ToString("X2");
            }
            ML1 += (fieldHex.PadRight(64, '0')).Substring(0, 64);
            fieldHex = "";
            for (int i = 0; i < bDeviceName.Length; i++)
            {
                fieldHex += bDeviceName[i].ToString("X2");
            }
            ML1 += (fieldHex.PadRight(32, '0')).Substring(0, 32);

            fieldHex = "";
            for (int i = 0; i < 8; i++)
            {
                fieldHex += Convert.ToInt32(DeviceNumber.Substring(i, 1)).ToString("X");

            }
            ML1 += fieldHex;
            // Five zero bytes sit between the device number and the IP field.
            ML1 += "0000000000";
            fieldHex = "";
            for (int i = 0; i < bIP.Length; i++)
            {
                fieldHex += bIP[i].ToString("X2");
            }
            ML1 += (fieldHex.PadRight(142, '0')).Substring(0, 142);
            //转换
            byte[] buffer1 = this.StringToBytes(ML1);
            DateTime SendTime = DateTime.Now;

            _SerialPort.DiscardInBuffer();
            _SerialPort.DiscardOutBuffer();
            _SerialPort.Write(buffer1, 0, buffer1.Length);
            while (!_Disposing)
            {
                DateTime CurrentTime = DateTime.Now;
                TimeSpan TS = CurrentTime - SendTime;
                if ((int)TS.TotalSeconds > _Timeout)
                {
                    _ErrorMsg = ErrorMessage.Error2;
                    this._SerialPort.Close();
                    return false;
                }
                if (_SerialPort.BytesToRead >= 1)
                {
                    byte[] buffer2 = new byte[1];
                    _SerialPort.Read(buffer2, 0, 1);
                    if (buffer2[0].ToString("X2") != "00")
                    {
                        _ErrorMsg = ErrorMessage.Error9;
                        this._SerialPort.Close();
                        return false;
                    }
                    break;
                }
            }
            this._SerialPort.Close();
            return true;
            }
            catch
            {
                this._SerialPort.Close();
                throw;
            }
        }
        //上传机号
        //A35C 0001 0000 0000
        public override bool Upload_DeviceNumber()
        {
            _ErrorMsg = "";
            _DeviceNumber = "";
            try
            {
                this._SerialPort.PortName = this._PortName;
                this._SerialPort.DataBits = 8;
                this._SerialPort.StopBits = StopBits.One;
                this._SerialPort.Parity = Parity.None;
                this._SerialPort.BaudRate = this._BaudRate;
                this._SerialPort.ReadBufferSize = 1024;
                this._SerialPort.WriteBufferSize = 512;
                this._SerialPort.Open();
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error1;
                return false;
            }
            //指令报文［A35C 0001 0000 0000］
            _SerialPort.DiscardInBuffer();
            _SerialPort.DiscardOutBuffer();
            string ML = "A35C000100000000";
            //转换
            byte[] buffer = this.StringToBytes(ML);
            byte[] buffer2;
            int Length = 0;
            int step = 0;
            DateTime SendTime = DateTime.Now;

            Length = 1;
            _SerialPort.Write(buffer, 0, buffer.Length);
            while (!_Disposing)
            {
                DateTime CurrentTime = DateTime.Now;
                TimeSpan TS = CurrentTime - SendTime;
                if ((int)TS.TotalSeconds > _Timeout)
                {
                    _ErrorMsg = ErrorMessage.Error2;
                    this._SerialPort.Close();
                    return false;
                }
                if (step == 0)
                {
                    if (_SerialPort.BytesToRead >= Length)
                    {
                        buffer2 = new byte[Length];
                        _SerialPort.Read(buffer2, 0, Length);
                        if (buffer2[0].ToString("X2") != "00")
                        {
                            _ErrorMsg = ErrorMessage.Error9;
                            this._SerialPort.Close();
                            return false;
                        }
                        // The 13-byte frame ends with a checksum byte at index 12, which is not
                        // checked.
                        Length = 13;
                        step = 1;
                    }
                }
                else if (step == 1)
                {
                    if (_SerialPort.BytesToRead >= Length)
                    {
                        buffer2 = new byte[Length];
                        _SerialPort.Read(buffer2, 0, Length);
                        _DeviceNumber = "";
                        for (int j = 8; j < 12; j++)
                        {
                            _DeviceNumber += buffer2[j].ToString("X2");
                        }
                        step = 2;
                    }
                }
                else if (step == 2)
                {
                    // A single zero byte confirms that the frame was received, the same as after
                    // each record packet.
                    _SerialPort.DiscardInBuffer();
                    _SerialPort.DiscardOutBuffer();
                    byte[] bReset = new byte[1];
                    _SerialPort.Write(bReset, 0, 1);
                    break;
                }
            }
            this._SerialPort.Close();
            return true;
        }
       
        //矫正时间
        //传送日期与时间，
        //报文  B748 0001 0000 0006 08DC FF16 1827
        //格式  年月日时分秒
        public override bool CorrectionTime(DateTime CorrectionTime)
        {
            _ErrorMsg = "";

            string CorrectionTimeString = CorrectionTime.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture).Substring(2, 12);

            try
            {
                this._SerialPort.PortName = this._PortName;
                this._SerialPort.DataBits = 8;
                this._SerialPort.StopBits = StopBits.One;
                this._SerialPort.Parity = Parity.None;
                this._SerialPort.BaudRate = this._BaudRate;
                this._SerialPort.ReadBufferSize = 1024;
                this._SerialPort.WriteBufferSize = 512;             
                this._SerialPort.Open();
                
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error1;
                return false;
            }
            string ML = "B748000100000006" + CorrectionTimeString;
            byte[] buffer = this.StringToBytes(ML);

            DateTime SendTime = DateTime.Now;
            _SerialPort.DiscardInBuffer();
            _SerialPort.DiscardOutBuffer();
            _SerialPort.Write(buffer, 0, buffer.Length);
            while (!_Disposing)
            {
                DateTime CurrentTime = DateTime.Now; 
                TimeSpan TS = CurrentTime - SendTime;
                if ((int)TS.TotalSeconds > _Timeout)
                {
                    _ErrorMsg = ErrorMessage.Error2;
                    this._SerialPort.Close();
                    return false;
                }
                if (_SerialPort.BytesToRead >= 1)
                {
                    byte[] buffer2 = new byte[1];
                    _SerialPort.Read(buffer2, 0, 1);
                    if (buffer2[0].ToString("X2") != "00")
                    {
                        _ErrorMsg = ErrorMessage.Error9;
                        this._SerialPort.Close();
                        return false;
                    }
                    break;
                }
            }
            this._SerialPort.Close();
            return true;
        }
        //删除记录
        //报文 A25D 0001 0000 0000
        public override bool DeleteDeviceData()
        {
            _ErrorMsg = "";

            try
            {
                this._SerialPort.PortName = this._PortName;
                this._SerialPort.DataBits = 8;
                this._SerialPort.StopBits = StopBits.One;
                this._SerialPort.Parity = Parity.None;
                this._SerialPort.BaudRate = this._BaudRate;
                this._SerialPort.ReadBufferSize = 1024;
                this._SerialPort.WriteBufferSize = 512;
                this._SerialPort.Open();
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error1;
                return false;
            }
            string ML = "A25D000100000000";
            byte[] buffer = this.StringToBytes(ML);
    
            DateTime SendTime = DateTime.Now;

            _SerialPort.DiscardInBuffer();
            _SerialPort.DiscardOutBuffer();
            _SerialPort.Write(buffer, 0, buffer.Length);
            while (!_Disposing)
            {
                DateTime CurrentTime = DateTime.Now;
                TimeSpan TS = CurrentTime - SendTime;
                if ((int)TS.TotalSeconds > _Timeout)
                {
                    _ErrorMsg = ErrorMessage.Error2;
                    this._SerialPort.Close();
                    return false;
                }
                if (_SerialPort.BytesToRead >= 1)
                {
                    byte[] buffer2 = new byte[1];
                    _SerialPort.Read(buffer2, 0, 1);
                    if (buffer2[0].ToString("X2") != "00")
                    {
                        _ErrorMsg = ErrorMessage.Error9;
                        this._SerialPort.Close();
                        return false;
                    }
                    break;
                }
            }
            this._SerialPort.Close();            
            return true;
        }
        
        //下载管理内容
        public override bool DownloadInfor(List<Down_UserModel> Users, List<Down_PlaceModel> Places, List<Down_EventModel> Events, List<Down_PlanModel> Plans)
        {
            _ErrorMsg = "";

            try
            {
                this._SerialPort.PortName = this._PortName;
                this._SerialPort.DataBits = 8;
                this._SerialPort.StopBits = StopBits.One;
                this._SerialPort.Parity = Parity.None;
                this._SerialPort.BaudRate = this._BaudRate;
                this._SerialPort.ReadBufferSize = 1024;
                this._SerialPort.WriteBufferSize = 512;
                this._SerialPort.Open();
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error1;
                return false;
            }


            int tempTimeout = _Timeout;

            // Each packet's acknowledgement is waited on for 6 seconds, whatever the caller's
            // timeout is.
            _Timeout = 6;
            try
            {

            string ML = "";
            int index = 0;
            int index2 = 0;
            int UserCount = 0;
            int PlaceCount = 0;
            int EventCount = 0;

            byte[] buffer;
            index = 0;
            int Length = 0;

            //用户 员工数量 地点数量 事件数量

            UserCount = Users.Count;
            PlaceCount = Places.Count;
            EventCount = Events.Count;

            ML = "B14E";
            //包数量
            index = 1;
            Length = 6;
            // Opening packet: 1 packet, number 0, 6 bytes holding the user, place and event
            // counts, 2 bytes each. A count above 0xFFFF would print more than 4 hex digits and
            // shift the frame.
            ML = ML + index.ToString("X4") + index2.ToString("X4") + Length.ToString("X4") + UserCount.ToString("X4") + PlaceCount.ToString("X4") + EventCount.ToString("X4");

            buffer = this.StringToBytes(ML);

            DateTime SendTime = DateTime.Now;

            _SerialPort.DiscardInBuffer();
            _SerialPort.DiscardOutBuffer();
            _SerialPort.Write(buffer, 0, buffer.Length);
            while (!_Disposing)
            {
                DateTime CurrentTime = DateTime.Now;
                TimeSpan TS = CurrentTime - SendTime;
                if ((int)TS.TotalSeconds > _Timeout)
                {
                    _ErrorMsg = ErrorMessage.Error2;
                    this._SerialPort.Close();
                    _Timeout = tempTimeout;
                    return false;
                }
                if (_SerialPort.BytesToRead >= 1)
                {
                    byte[] buffer2 = new byte[1];
                    _SerialPort.Read(buffer2, 0, 1);
                    if (buffer2[0].ToString("X2") != "00")
                    {
                        _ErrorMsg = ErrorMessage.Error9;
                        this._SerialPort.Close();
                        _Timeout = tempTimeout;
                        return false;
                    }
                    break;
                }
            }

            //每包16人
            //员工数量 
            //事件数量 2
            //地点数量 4
            //计划数量 10
          
            int temp;

            //总包数量
            int n;
            // 员工批量
            n = (int)Math.Ceiling((double)UserCount / 16);
            // Users go 16 per packet, 16 bytes each. Only the last packet is shorter. Example: 20
            // users give 2 packets of 256 and 64 bytes. With no users the loop does not run and no
            // user packet is sent.
            for (temp = 0; temp < n; temp++)
            {
                //总次数 包号 次数 长度 员工 地点 事件
                if (temp < (n - 1))
                {
                    Length = 16 * 16;
                }
                else
                {
                    Length = (UserCount - temp * 16) * 16;
                }

                //写附近记录数
                //添加
                ML = "B24D" + n.ToString("X4") + temp.ToString("X4") + Length.ToString("X4");

                string ML2 = "";
                for (index2 = temp * 16; index2 < ((temp + 1) * 16); index2++)
                {
                    if (index2 > (UserCount - 1))
                    {
                        break;
                    }

                    //员工
                    ML2 = ML2 + Users[index2].UserNumber.ToString("X2");

                    string StrCode = "";
                    
                    buffer = System.Text.Encoding.Default.GetBytes(Users[index2].UserName);
                   
                    int bufLength;

                    if (buffer.Length > 11)
                    {
                        bufLength = 11;
                    }
                    else
                    {
                        bufLength = buffer.Length;
                    }
                    for (int j = 0; j < bufLength; j++)
                    {
                        StrCode += buffer[j].ToString("X2");
                    }
                    //制作位数归一
                    StrCode = StrCode.PadRight(22, '0');

                    ML2 = ML2 + StrCode;
                    if (string.IsNullOrEmpty(Users[index2].UserCard))
                    {
                        ML2 = ML2 + "00000000";
                    }
                    else
                    {
                        // The card is inserted as hex text as it is, so it must be exactly 8 hex
                        // digits to keep the 16-byte record size.
                        ML2 = ML2 + Users[index2].UserCard;
                    }
                }

                ML = ML + ML2;

                buffer = this.StringToBytes(ML);

                SendTime = DateTime.Now;

                // Leftover bytes are cleared so that only this packet's status byte is read. The
                // short sleep gives the terminal a gap between packets.
                _SerialPort.DiscardInBuffer();
                _SerialPort.DiscardOutBuffer();
                System.Threading.Thread.Sleep(10);
                _SerialPort.Write(buffer, 0, buffer.Length);
                while (!_Disposing)
                {
                    DateTime CurrentTime = DateTime.Now;
                    TimeSpan TS = CurrentTime - SendTime;
                    if ((int)TS.TotalSeconds > _Timeout)
                    {
                        _ErrorMsg = ErrorMessage.Error2;
                        this._SerialPort.Close();
                        _Timeout = tempTimeout;
                        return false;
                    }
                    if (_SerialPort.BytesToRead >= 1)
                    {
                        byte[] buffer2 = new byte[1];
                        _SerialPort.Read(buffer2, 0, 1);
                        if (buffer2[0].ToString("X2") != "00")
                        {
                            _ErrorMsg = ErrorMessage.Error9;
                            this._SerialPort.Close();
                            _Timeout = tempTimeout;
                            return false;
                        }
                        index++;
                        break;
                    }
                }
            }
            //地点批量
            n = (int)Math.Ceiling((double)PlaceCount / 4);
            // Places go 4 per packet, 64 bytes each: card 4 bytes, name 26, event list 30, place
            // number 2, and 2 zero bytes.
            for (temp = 0; temp < n; temp++)
            {
                //总次数 包号 次数 长度 员工 地点 事件
                if (temp < (n - 1))
                {
                    Length = 4 * 64;
                }
                else
                {
                    Length = (PlaceCount - temp * 4) * 64;
                }

                //写附近记录数
                //添加
                ML = "B34C" + n.ToString("X4") + temp.ToString("X4") + Length.ToString("X4");

                string ML2 = "";
                for (index2 = temp * 4; index2 < ((temp + 1) * 4); index2++)
                {
                    if (index2 > (PlaceCount - 1))
                    {
                        break;
                    }

                    //地点
                    ML2 = ML2 + Places[index2].PlaceCard;

                    string StrCode = "";
                    buffer = System.Text.Encoding.Default.GetBytes(Places[index2].PlaceName);
                    int bufLength;

                    if (buffer.Length > 26)
                    {
                        bufLength = 26;
                    }
                    else
                    {
                        bufLength = buffer.Length;
                    }
                    for (int j = 0; j < bufLength; j++)
                    {
                        StrCode += buffer[j].ToString("X2");
                    }
                    //制作位数归一
                    StrCode = StrCode.PadRight(52, '0');

                    ML2 = ML2 + StrCode;

                    StrCode = "";
                    // A place with no event list gets the numbers of the first 30 or fewer events,
                    // so that all events can be chosen there.
                    if (string.IsNullOrEmpty(Places[index2].PlaceEventList))
                    {
                        int n2;
                        n2 = Events.Count > 30 ? 30 : Events.Count;

                        // 事件数量0
                        //无记录的地点 写死的 存在30个是鉴于t80的数据结构
                        for (int m2 = 0; m2 < n2; m2++)
                        {
                            StrCode = StrCode + (Events[m2].EventNumber).ToString("X2");
                        }
                        //制作位数归一(无事件卡号地点)
                        StrCode = StrCode.PadRight(30 * 2, '0');
                    }
                    else
                    {
                        // A given event list is hex text, one byte per event, and is padded to 30
                        // bytes. A longer list would make the record bigger than 64 bytes.
                        StrCode = Places[index2].PlaceEventList;
                        //制作位数归一(有事件卡号地点)
                        StrCode = StrCode.PadRight(30 * 2, '0');
                    }

                    ML2 = ML2 + StrCode;
                    // 地点编号

                    ML2 = ML2 + Places[index2].PlaceNumber.ToString("X4");
                    ML2 = ML2 + "0000";

                }

                ML = ML + ML2;

                buffer = this.StringToBytes(ML);

                SendTime = DateTime.Now;

                _SerialPort.DiscardInBuffer();
                _SerialPort.DiscardOutBuffer();
                System.Threading.Thread.Sleep(10);
                _SerialPort.Write(buffer, 0, buffer.Length);
                while (!_Disposing)
                {
                    DateTime CurrentTime = DateTime.Now;
                    TimeSpan TS = CurrentTime - SendTime;
                    if ((int)TS.TotalSeconds > _Timeout)
                    {
                        _ErrorMsg = ErrorMessage.Error2;
                        this._SerialPort.Close();
                        _Timeout = tempTimeout;
                        return false;
                    }
                    if (_SerialPort.BytesToRead >= 1)
                    {
                        byte[] buffer2 = new byte[1];
                        _SerialPort.Read(buffer2, 0, 1);
                        if (buffer2[0].ToString("X2") != "00")
                        {
                            _ErrorMsg = ErrorMessage.Error9;
                            this._SerialPort.Close();
                            _Timeout = tempTimeout;
                            return false;
                        }
                        index++;
                        break;
                    }
                }
            }
            //事件批量
            //写事件方法
            n = (int)Math.Ceiling((double)EventCount / 2);
            // Events go 2 per packet, 128 bytes each: number 1 byte, name 32 bytes, and five state
            // texts of 19 bytes each (1 + 32 + 95 = 128).
            for (temp = 0; temp < n; temp++)
            {
                //总次数 包号 次数 长度 员工 地点 事件
                if (temp < (n - 1))
                {
                    Length = 2 * 128;
                }
                else
                {
                    Length = (EventCount - temp * 2) * 128;
                }

                //写附近记录数
                //添加

                ML = "B44B" + n.ToString("X4") + temp.ToString("X4") + Length.ToString("X4");
                string ML2 = "";
                for (index2 = temp * 2; index2 < ((temp + 1) * 2); index2++)
                {
                    if (index2 > (EventCount - 1))
                    {
                        break;
                    }

                    ML2 = ML2 + Events[index2].EventNumber.ToString("X2");


                    string StrCode = "";
                    buffer = System.Text.Encoding.Default.GetBytes(Events[index2].EventName);
                    int bufLength;

                    if (buffer.Length > 32)
                    {
                        bufLength = 32;
                    }
                    else
                    {
                        bufLength = buffer.Length;
                    }
                    for (int j = 0; j < bufLength; j++)
                    {
                        StrCode += buffer[j].ToString("X2");
                    }

                    //制作位数归一
                    StrCode = StrCode.PadRight(64, '0');

                    ML2 = ML2 + StrCode;

                    for (int k = 1; k <= 5; k++)
                    {
                        StrCode = "";
                        string strEventState = "";

                        if (k == 1)
                        {
                            strEventState = Events[index2].EventState1;

                        }
                        if (k == 2)
                        {
                            strEventState = Events[index2].EventState2;

                        }
                        if (k == 3)
                        {
                            strEventState = Events[index2].EventState3;

                        }
                        if (k == 4)
                        {
                            strEventState = Events[index2].EventState4;

                        }
                        if (k == 5)
                        {
                            strEventState = Events[index2].EventState5;

                        }
                        buffer = System.Text.Encoding.Default.GetBytes(strEventState);

                        if (buffer.Length > 19)
                        {
                            bufLength = 19;
                        }
                        else
                        {
                            bufLength = buffer.Length;
                        }
                        for (int j = 0; j < bufLength; j++)
                        {
                            StrCode += buffer[j].ToString("X2");
                        }

                        //制作位数归一
                        StrCode = StrCode.PadRight(38, '0');

                        ML2 = ML2 + StrCode;
                    }
                }

                ML = ML + ML2;

                buffer = this.StringToBytes(ML);

                SendTime = DateTime.Now;

                _SerialPort.DiscardInBuffer();
                _SerialPort.DiscardOutBuffer();
                System.Threading.Thread.Sleep(10);
                _SerialPort.Write(buffer, 0, buffer.Length);
                while (!_Disposing)
                {
                    DateTime CurrentTime = DateTime.Now;
                    TimeSpan TS = CurrentTime - SendTime;
                    if ((int)TS.TotalSeconds > _Timeout)
                    {
                        _ErrorMsg = ErrorMessage.Error2;
                        this._SerialPort.Close();
                        _Timeout = tempTimeout;
                        return false;
                    }
                    if (_SerialPort.BytesToRead >= 1)
                    {
                        byte[] buffer2 = new byte[1];
                        _SerialPort.Read(buffer2, 0, 1);
                        if (buffer2[0].ToString("X2") != "00")
                        {
                            _ErrorMsg = ErrorMessage.Error9;
                            this._SerialPort.Close();
                            _Timeout = tempTimeout;
                            return false;
                        }
                        index++;
                        break;
                    }
                }
            }
            //写指纹方法
            //指纹批量
            // 批量变量重置

            //总次数 包号 次数 长度 员工 地点 事件
            n = UserCount * 8;

            int userindex = 0;
            int userloop = 0;

            for (int i = 0; i < n; i++)
            {
                //写附近记录数
                //添加

                Length = 256;
                //总次数 包号 次数 长度 员工 地点 事件
                ML = "B946" + n.ToString("X4") + i.ToString("X4") + Length.ToString("X4");
                string ML2 = "";

                if (userloop == 0 || userloop == 1)
                {
                    if (string.IsNullOrEmpty(Users[userindex].Finger1))
                    {
                        // An empty finger slot is sent as FF FF followed by zeros. A template
                        // longer than 1024 hex characters is cut off, and a shorter one is padded
                        // with zeros.
                        ML2 = "FFFF".PadRight(1024, '0');
                    }
                    else
                    {
                        ML2 = Users[userindex].Finger1.ToUpper().PadRight(1024, '0');
                    }

                    if (userloop == 0)
                    {
                        // The even userloop value sends the first 256 bytes of the template, and
                        // the odd value sends the second 256 bytes.
                        ML2 = ML2.Substring(0, 512);
                    }
                    else
                    {
                        ML2 = ML2.Substring(512, 512);
                    }


                }
                else if (userloop == 2 || userloop == 3)
                {
                    if (string.IsNullOrEmpty(Users[userindex].Finger2))
                    {
                        ML2 = "FFFF".PadRight(1024, '0');
                    }
                    else
                    {
                        ML2 = Users[userindex].Finger2.ToUpper().PadRight(1024, '0');
                    }

                    if (userloop == 2)
                    {
                        ML2 = ML2.Substring(0, 512);
                    }
                    else
                    {
                        ML2 = ML2.Substring(512, 512);
                    }

                }
                else if (userloop == 4 || userloop == 5)
                {
                    if (string.IsNullOrEmpty(Users[userindex].Finger3))
                    {
                        ML2 = "FFFF".PadRight(1024, '0');
                    }
                    else
                    {
                        ML2 = Users[userindex].Finger3.ToUpper().PadRight(1024, '0');
                    }

                    if (userloop == 4)
                    {
                        ML2 = ML2.Substring(0, 512);
                    }
                    else
                    {
                        ML2 = ML2.Substring(512, 512);
                    }

                }
                else if (userloop == 6 || userloop == 7)
                    {
                    if (string.IsNullOrEmpty(Users[userindex].Finger4))
                    {
                        ML2 = "FFFF".PadRight(1024, '0');
                    }
                    else
                    {
                        ML2 = Users[userindex].Finger4.ToUpper().PadRight(1024, '0');
                    }

                    if (userloop == 6)
                    {
                        ML2 = ML2.Substring(0, 512);
                    }
                    else
                    {
                        ML2 = ML2.Substring(512, 512);
                    }

                }

                ML = ML + ML2;

                buffer = this.StringToBytes(ML);

                SendTime = DateTime.Now;

                _SerialPort.DiscardInBuffer();
                _SerialPort.DiscardOutBuffer();
                System.Threading.Thread.Sleep(10);
                _SerialPort.Write(buffer, 0, buffer.Length);
                while (!_Disposing)
                {
                    DateTime CurrentTime = DateTime.Now;
                    TimeSpan TS = CurrentTime - SendTime;
                    if ((int)TS.TotalSeconds > _Timeout)
                    {
                        _ErrorMsg = ErrorMessage.Error2;
                        this._SerialPort.Close();
                        _Timeout = tempTimeout;
                        return false;
                    }
                    if (_SerialPort.BytesToRead >= 1)
                    {
                        byte[] buffer2 = new byte[1];
                        _SerialPort.Read(buffer2, 0, 1);
                        if (buffer2[0].ToString("X2") != "00")
                        {
                            _ErrorMsg = ErrorMessage.Error9;
                            this._SerialPort.Close();
                            _Timeout = tempTimeout;
                            return false;
                        }
                        index++;
                        break;
                    }
                }
                if (userloop == 7)
                {
                    userloop = 0;
                    userindex++;

                }
                else
                {
                    userloop++;

                }

            }

            // Pause after the fingerprint packets before the plan packets start.
            System.Threading.Thread.Sleep(500);


            //计划方案管理

            n = 0;
            index = 0;
            Length = 0;
            ML = "";
            //认为一次写满

            //总次数 包号 次数 长度 员工 地点 事件
            n = (int)Math.Ceiling((double)10 / 16);
            for (temp = 0; temp < n; temp++)
            {
                //总次数 包号 次数 长度 员工 地点 事件
                if (temp < (n - 1))
                {
                    Length = 16 * 16;
                }
                else
                {
                    Length = (10 - temp * 16) * 16;
                }

                // 手动冗余10次16字节
                //写附近记录数
                //添加
                ML = "B54A" + n.ToString("X4") + temp.ToString("X4") + Length.ToString("X4");

                string ML2 = "";
                for (int x = 0; x < Plans.Count; x++)
                {

                    // Plan slot: place count 2 bytes, then the name encoded and cut or zero-padded
                    // to 14 bytes.
                    ML2 = ML2 + Plans[x].PlaceCount.ToString("X4");

                    String strTemp = "";

                    buffer = System.Text.Encoding.Default.GetBytes(Plans[x].PlanName);
                    for (int y = 0; y < 14;y++)
                    {
                        if (y > (buffer.Length - 1))
                        {
                             strTemp = strTemp + "00";
                        }
                        else
                        {
                            strTemp = strTemp + buffer[y].ToString("X2");
                        }                        
                    }

                    ML2 = ML2 + strTemp;
                }
                
                
                // Unused plan slots are sent as 16 zero bytes, so the packet always holds 10
                // slots.
                for (int x = Plans.Count; x < 10; x++)
                {
                    for (int y = 0; y < 16; y++)
                    {
                        ML2 =  ML2 + "00";
                    }
                }
                
                ML = ML + ML2;

                buffer = this.StringToBytes(ML);

                SendTime = DateTime.Now;

                _SerialPort.DiscardInBuffer();
                _SerialPort.DiscardOutBuffer();
                System.Threading.Thread.Sleep(10);
                _SerialPort.Write(buffer, 0, buffer.Length);
                while (!_Disposing)
                {
                    DateTime CurrentTime = DateTime.Now;
                    TimeSpan TS = CurrentTime - SendTime;
                    if ((int)TS.TotalSeconds > _Timeout)
                    {
                        _ErrorMsg = ErrorMessage.Error2;
                        this._SerialPort.Close();
                        _Timeout = tempTimeout;
                        return false;
                    }
                    if (_SerialPort.BytesToRead >= 1)
                    {
                        byte[] buffer2 = new byte[1];
                        _SerialPort.Read(buffer2, 0, 1);
                        if (buffer2[0].ToString("X2") != "00")
                        {
                            _ErrorMsg = ErrorMessage.Error9;
                            this._SerialPort.Close();
                            _Timeout = tempTimeout;
                            return false;
                        }
                        index++;
                        break;
                    }
                }
            }


            //总次数 包号 次数 长度 员工 地点 事件
            List<Down_PlanDetailsModel> Down_PlanDetailsModels = new List<Models.Down_PlanDetailsModel>();

            for (int i = 0; i < Plans.Count; i++)
            {
                Down_PlanDetailsModels.AddRange(Plans[i].PlanDetails);
            }

            // The details of all plans are joined in plan order and sent 32 per packet, 8 bytes
            // each: place number 2 bytes, alert time and start time each as BCD hour and minute,
            // and 2 zero bytes. Example: 08:30 is sent as 08 30. Convert.ToDateTime throws on text
            // it cannot parse.
            n = (int)Math.Ceiling((double)Down_PlanDetailsModels.Count / 32);
            for (temp = 0; temp < n; temp++)
            {
                //总次数 包号 次数 长度 员工 地点 事件
                if (temp < (n - 1))
                {
                    Length = 32 * 8;
                }
                else
                {
                    Length = (Down_PlanDetailsModels.Count - temp * 32) * 8;
                }


                ML = "B649" + n.ToString("X4") + temp.ToString("X4") + Length.ToString("X4");

                string ML2 = "";
                for (index2 = temp * 32; index2 < ((temp + 1) * 32); index2++)
                {
                    if (index2 > (Down_PlanDetailsModels.Count - 1))
                    {
                        break;
                    }

                    ML2 = ML2 + Down_PlanDetailsModels[index2].PlaceNumber.ToString("X4");
                    ML2 = ML2 + Convert.ToDateTime(Down_PlanDetailsModels[index2].AlertTime).ToString("HHmm");
                    ML2 = ML2 + Convert.ToDateTime(Down_PlanDetailsModels[index2].StartTime).ToString("HHmm");
                    ML2 = ML2 + "0000";

                }
                ML = ML + ML2;

                buffer = this.StringToBytes(ML);

                SendTime = DateTime.Now;

                _SerialPort.DiscardInBuffer();
                _SerialPort.DiscardOutBuffer();
                System.Threading.Thread.Sleep(10);
                _SerialPort.Write(buffer, 0, buffer.Length);
                while (!_Disposing)
                {
                    DateTime CurrentTime = DateTime.Now;
                    TimeSpan TS = CurrentTime - SendTime;
                    if ((int)TS.TotalSeconds > _Timeout)
                    {
                        _ErrorMsg = ErrorMessage.Error2;
                        this._SerialPort.Close();
                        _Timeout = tempTimeout;
                        return false;
                    }
                    if (_SerialPort.BytesToRead >= 1)
                    {
                        byte[] buffer2 = new byte[1];
                        _SerialPort.Read(buffer2, 0, 1);
                        if (buffer2[0].ToString("X2") != "00")
                        {
                            _ErrorMsg = ErrorMessage.Error9;
                            this._SerialPort.Close();
                            _Timeout = tempTimeout;
                            return false;
                        }
                        index++;
                        break;
                    }
                }
            }


            this._SerialPort.Close();
            _Timeout = tempTimeout;
            return true;
            }
            catch
            {
                this._SerialPort.Close();
                _Timeout = tempTimeout;
                throw;
            }
        }
        //下载字库
        public override bool Download_WordStock()
        {
            _ErrorMsg = "";

            try
            {
                this._SerialPort.PortName = this._PortName;
                this._SerialPort.DataBits = 8;
                this._SerialPort.StopBits = StopBits.One;
                this._SerialPort.Parity = Parity.None;
                this._SerialPort.BaudRate = this._BaudRate;
                this._SerialPort.ReadBufferSize = 1024;
                this._SerialPort.WriteBufferSize = 512;
                this._SerialPort.Open();
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error1;
                return false;
            }

            string FileName = AppDomain.CurrentDomain.BaseDirectory + "\\gb2312_j.bin";
            FileStream fs = new FileStream(FileName, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(fs);
            int FileSize = (int)fs.Length;
            byte[] bb = new byte[FileSize];
            br.Read(bb, 0, FileSize);
            br.Close();
            fs.Close();

            string ML;

            byte[] buffer;

            ML = "";

            DateTime SendTime;
            int tempTimeout = _Timeout;
            // Each font packet's acknowledgement is waited on for 5 seconds, and _Timeout is put
            // back on every return.
            _Timeout = 5;

            for (int i = 0; i < 1024; i++)
            {

                if (_Disposing)
                {
                    _Timeout = tempTimeout;
                    return false;
                }
                // Header fields are 0x0400 = 1024 total packets, packet number i, and length
                // 0x0100 = 256.
                ML = "B04F0400" + i.ToString("X4") + "0100";
                for (int j = i * 256; j < ((i) * 256) + 256; j++)
                {
                    if (j > FileSize - 1)
                    {
                        ML = ML + "00";
                        continue;
                    }

                    ML = ML + bb[j].ToString("X2");

                }

                buffer = this.StringToBytes(ML);

                SendTime = DateTime.Now;

                _SerialPort.DiscardInBuffer();
                _SerialPort.DiscardOutBuffer();
                System.Threading.Thread.Sleep(10);
                _SerialPort.Write(buffer, 0, buffer.Length);
                while (!_Disposing)
                {
                    DateTime CurrentTime = DateTime.Now;
                    TimeSpan TS = CurrentTime - SendTime;
                    if ((int)TS.TotalSeconds > _Timeout)
                    {
                        _ErrorMsg = ErrorMessage.Error2;
                        this._SerialPort.Close();
                        _Timeout = tempTimeout;
                        return false;
                    }
                    if (_SerialPort.BytesToRead >= 1)
                    {
                        byte[] buffer2 = new byte[1];
                        _SerialPort.Read(buffer2, 0, 1);
                        if (buffer2[0].ToString("X2") != "00")
                        {
                            _ErrorMsg = ErrorMessage.Error9;
                            this._SerialPort.Close();
                            _Timeout = tempTimeout;
                            return false;
                        }
                        break;
                    }
                }
            }


            _Timeout = tempTimeout;
            this._SerialPort.Close();
            return true;
        }
        //关闭ID读卡
        public override void CloseCardReader()
        {
            if (this._SerialPort.IsOpen)
            {
                this._SerialPort.Close();
            }
        }

        #region 读卡读指纹

        //打开ID读卡
        public override bool OpenCardReader()
        {
            _ErrorMsg = "";
            _cardString = "";

            try
            {
                if (!this._SerialPort.IsOpen)
                {
                    this._SerialPort.PortName = this._PortName;
                    this._SerialPort.DataBits = 8;
                    this._SerialPort.StopBits = StopBits.One;
                    this._SerialPort.Parity = Parity.None;
                    this._SerialPort.BaudRate = this._BaudRate;
 
                    this._SerialPort.ReadBufferSize = 1024;
                    this._SerialPort.WriteBufferSize = 512;

                    this._SerialPort.Open();
                    // The buffers are cleared only when the port is first opened, so frames that
                    // arrive between polls are not lost.
                    _SerialPort.DiscardInBuffer();
                    _SerialPort.DiscardOutBuffer();
                }
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error1;
                return false;
            }
            byte[] buffer = new byte[13];
            if (_SerialPort.BytesToRead >= 13)
            {
                _SerialPort.Read(buffer, 0, 13);
                _cardString = buffer[8].ToString("X2") + buffer[9].ToString("X2") + buffer[10].ToString("X2") + buffer[11].ToString("X2");
                return true;
            }
            return false;
        }
        //打开指指读卡
        public override bool OpenFingerReader()
        {
            _ErrorMsg = "";
            _fingerString = "";

            try
            {
                this._SerialPort.PortName = this._PortName;
                this._SerialPort.DataBits = 8;
                this._SerialPort.StopBits = StopBits.One;
                this._SerialPort.Parity = Parity.None;
                this._SerialPort.BaudRate = this._BaudRate;
   
                this._SerialPort.ReadBufferSize = 1024;
                this._SerialPort.WriteBufferSize = 512;
                this._SerialPort.Open();
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error1;
                return false;
            }
            _SerialPort.DiscardInBuffer();
            _SerialPort.DiscardOutBuffer();
            DateTime SendTime = DateTime.Now;
            int Length = 509;
            byte[] buffer = new byte[Length];
            int tempTimeout = _Timeout;
            _Timeout = 15;

            while (!_Disposing)
            {
                DateTime CurrentTime = DateTime.Now;
                TimeSpan TS = CurrentTime - SendTime;
                if ((int)TS.TotalSeconds > _Timeout)
                {
                    _ErrorMsg = ErrorMessage.Error2;
                    this._SerialPort.Close();
                    _Timeout = tempTimeout;
                    return false;

                }
                if (_SerialPort.BytesToRead >= Length)
                {
                    _SerialPort.Read(buffer, 0, Length);
                    break;
                }
            }
            _Timeout = tempTimeout;
            // When disposal interrupts the wait, it returns false with no template.
            if (!_Disposing)
            {
                this._SerialPort.Close();
                for (int i = 8; i < Length - 1; i++)
                {
                    _fingerString = _fingerString + buffer[i].ToString("X2");
                }
                return true;
            }
            else
            {
                return false;
            }

        }
        #endregion
    }

}
