/*
 * Drives a serial-port device through a framed hex protocol: each public operation opens the port,
 * exchanges a fixed series of frames, closes the port, and returns true, or false with _ErrorMsg
 * set. Every frame starts as a hex string: a 4-byte address, a 2-byte body length, a command byte,
 * a 2-byte packet sequence and 2 reserved bytes. StringToBytes turns it into bytes, and two
 * chained Crc8 values protect it, one after the 11-byte header and one after the body. ReadBytes
 * reads replies into the shared _bytesGet buffer, and CheckOutData verifies them before any field
 * is taken by offset. A session typically runs an opening frame, a reply check, data frames, and a
 * closing A1 frame with the next sequence number.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using System.Threading;
using ICommunication;
using Models;

namespace Communication
{
    /// <summary>
    /// 双色显示屏
    /// </summary>
    public class L_DoubleColor_Box:CommService,IL_DoubleColor_Box
    {
        /// <summary>
        /// Holds the last frame read by ReadBytes; all reply fields are taken from it by fixed
        /// offset, so it is only meaningful until the next ReadBytes call replaces it.
        /// </summary>
        byte[] _bytesGet;
        /// <summary>
        /// Four-byte address, as eight hex digits, that begins the header of every frame sent.
        /// </summary>
        string _addressString = "FFFFFFFF";
        /// <summary>
        /// Hex byte sent in each opening frame followed by its complement, 255 minus its value, so
        /// "01" becomes "01FE"; a value that is not hex makes Convert.ToInt32 throw when that frame
        /// is built. SetProtocol replaces it.
        /// </summary>
        string _orderNumString = "01";
        /// <summary>
        /// Hex byte sent right after that pair in each opening frame; SetProtocol replaces it too.
        /// </summary>
        string _readCardTypeString = "01";
        /// <summary>
        /// Fingerprint data as hex digits, filled by OpenFingerReader and handed out by GetFinger.
        /// </summary>
        string _fingerString = "";

        /// <summary>
        /// 构造函数
        /// </summary>
        public L_DoubleColor_Box()
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="PortName">端口</param>
        /// <param name="Timeout">超时时间</param>
        public L_DoubleColor_Box(string PortName, int Timeout)
        {
            // The port name, timeout and baud rate stored here are what later sessions use;
            // _Timeout is compared with whole elapsed seconds in ReadBytes.
            _PortName = PortName;
            _Timeout = Timeout;
            // Fixed baud rate applied to each port opened by the methods below.
            _BaudRate = 115200;
            // OpenFingerReader configures this instance instead of creating its own, so it depends
            // on it having been set here or by an earlier session.
            _SerialPort = new SerialPort();
        }
        #region 私有方法

        /// <summary>
        /// 获取指纹
        /// </summary>
        /// <returns></returns>
        public override string GetFinger()
        {
            // Returns what the last OpenFingerReader call left: 1000 hex digits after a full read,
            // an empty string if that call failed after clearing the field, or the older value if
            // it failed before that point.
            return _fingerString;
        }

        /// <summary>
        /// 设置协议
        /// </summary>
        /// <param name="OrderNum"></param>
        /// <param name="ReadCardType"></param>
        public override void SetProtocol(string OrderNum, string ReadCardType)
        {
            // No check is made here; the order number must be hex because each opening frame
            // parses it with base 16. The new values take effect from the next session.
            _orderNumString = OrderNum;
            _readCardTypeString = ReadCardType;
        }

        /// <summary>
        /// 字符串转换成字节串
        /// </summary>
        /// <param name="ML">十六进制字符串</param>
        /// <returns></returns>
        private byte[] StringToBytes(string ML)
        {
            // Turns pairs of hex digits into bytes, e.g. "A30001" gives {0xA3, 0x00, 0x01}. The
            // array has Length/2 slots; an odd-length string throws when Substring(0, 2) meets the
            // last single digit, and a non-hex pair throws from int.Parse. An empty string gives
            // an empty array.
            byte[] Bytes = new byte[ML.Length / 2];
            int i = 0;
            int Num = 0;
            while (ML.Length > 0)
            {
                // HexNumber accepts upper- and lower-case digits, so the X2 output used throughout
                // parses back unchanged.
                Num = int.Parse(ML.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                Bytes[i] = (byte)Num;
                ML = ML.Substring(2, ML.Length - 2);
                i++;
            }
            return Bytes;
        }

        /// <summary>
        /// 计算CRC8校验码
        /// </summary>
        /// <param name="firstbyte"></param>
        /// <param name="ptr"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        private int Crc8(byte firstbyte, byte[] ptr, int len)
        {
            // Bitwise CRC-8 over the first len bytes of ptr, least significant bit first, with
            // 0x8C as the shift polynomial and firstbyte as the start value. Passing a header CRC
            // as firstbyte chains the body CRC to the header, which is how every frame's second
            // check byte is made and checked. Trace with firstbyte 0 and the single byte 0x01: crc
            // is 0x01, the first step gives 0x00 ^ 0x8C = 0x8C, and the remaining seven steps end
            // at 0x5E.
            byte crc = firstbyte;
            int i;
            for (int j = 0; j < len; j++)
            {
                crc ^= ptr[j];
                for (i = 0; i < 8; i++)
                {
                    if ((crc & 1) == 1)
                    {
                        // The byte cast keeps crc in 0 to 255, so the returned int always prints
                        // as exactly two digits with X2.
                        crc = (byte)((crc >> 1) ^ 0x8c);
                    }
                    else
                    {
                        crc >>= 1;
                    }
                }
            }
            return crc;
        }

        /// <summary>
        /// 读串口
        /// </summary>
        /// <param name="NumToRead">要读的长度</param>
        /// <returns></returns>
        private bool ReadBytes(int NumToRead)
        {
            // Waits until the port holds at least NumToRead bytes, then reads that many into a new
            // _bytesGet. Elapsed time is cut to whole seconds and must exceed _Timeout, so with
            // _Timeout 5 the wait gives up only after 6 full seconds. It returns false on timeout
            // or once _Disposing is set, and in both cases _bytesGet keeps its previous contents.
            int Cou = 0;
            DateTime dt1 = DateTime.Now;
            while (!_Disposing)
            {
                DateTime dt2 = DateTime.Now;
                Cou = (int)(dt2 - dt1).TotalSeconds;
                if (Cou > _Timeout)
                {
                    return false;//超时退出
                }
                // Nothing is taken until the whole count is buffered, so a reply shorter than
                // expected ends in a timeout unless more bytes arrive, and a longer one leaves its
                // tail for the next read.
                if (_SerialPort.BytesToRead >= NumToRead)
                {
                    _bytesGet = new byte[NumToRead];
                    _SerialPort.Read(_bytesGet, 0, NumToRead);//读取串口数据
                    return true;
                }
            }
            return false;
        }
        #region 返回有效数据校验
        /// <summary>
        /// Checks a reply against the frame layout: bytes 0 to 10 are the header, byte 11 its CRC
        /// from seed 0, bytes 12 to Length-2 the body, and the last byte the body CRC seeded with
        /// the header CRC. For a 14-byte reply the body is 14 - 12 - 1 = 1 byte at index 12. With
        /// CheckHeadAndBody false only the header CRC is compared. The array needs at least 12
        /// bytes, or 13 when the body is checked, or Array.Copy or the array size throws.
        /// </summary>
        private bool CheckOutData(byte[] BytesData, bool CheckHeadAndBody)
        {
            byte[] HeadByte = null;
            byte[] BodyByte = null;
            int HeadCrc8 = 0;
            int BodyCrc8 = 0;
            int BodyLength = 0;
            HeadByte = new byte[11];
            Array.Copy(BytesData, 0, HeadByte, 0, 11);
            HeadCrc8 = Crc8(0, HeadByte, HeadByte.Length);
            if (CheckHeadAndBody)
            {
                BodyLength = BytesData.Length - 12 - 1;
                BodyByte = new byte[BodyLength];
                Array.Copy(BytesData, 12, BodyByte, 0, BodyLength);
                // Seeding with the header CRC mirrors how outgoing frames are built, so a changed
                // header also changes the expected body check byte.
                BodyCrc8 = Crc8((byte)HeadCrc8, BodyByte, BodyByte.Length);
                if ((HeadCrc8 == BytesData[11]) && (BodyCrc8 == BytesData[BytesData.Length - 1]))
                {
                    return true;
                }
            }
            else
            {
                if (HeadCrc8 == BytesData[11])
                {
                    return true;
                }
            }
            return false;

        }
        #endregion
        #endregion

        #region IC_Box
        /// <summary>
        /// 上传采集记录
        /// </summary>
        /// <param name="CorrectionTime">校准时间</param>
        /// <returns></returns>
        public override bool Upload_Record(DateTime CorrectionTime)
        {
            // Each record is stamped with the device number, so it is fetched first; that call
            // opens and closes the port itself, and this method opens it again below.
            if (!Upload_DeviceNumber())//上传设备码
            {
                return false;
            }
            Thread.Sleep(500);
            _ErrorMsg = "";
            // _Records is replaced, not appended to, so records from an earlier call are gone even
            // if this call fails.
            _Records = new List<RecordModel>();
            string CardNumStr = "";
            string TimeStr = "";
            if (_DeviceNumber == "")
            {
                _ErrorMsg = ErrorMessage.Error10;
                return false;
            }
            //***************拼接命令帧
            #region 拼接命令帧

            //命令字
            string _orderString = "A3";
            //保留字
            string _keepString = "0000";
            //命令字
            string _rightOrder = "A1";
            //数据帧序
            int _Master = 0;
            // In this method _Master is the packet sequence number, which rises by one per frame
            // after the opening one, _Slave holds the header CRC and _sen the body CRC; the other
            // methods use _packFir for the sequence and _Master for the header CRC.
            int _Slave = 0;
            //数据包加校验
            int _recordpackageTotal = 15;
            //完成命令字
            string _rightCommand = "";
            //当前包内容
            string _PackageNow = "";
            string _PackageNowCom = "";
            byte[] _bytesNow = null;
            byte[] _bytesgo = null;

            bool _blFlag = false;
            #endregion
            //***************串口部分
            #region 串口部分
            //发之前设置串口参数并打开
            try
            {
                // Every session gets a fresh SerialPort with 8 data bits, one stop bit and no
                // parity; if setup or Open throws, the method reports Error1 and returns without
                // touching the device.
                _SerialPort = new SerialPort();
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
            // Dropping stale input makes the first bytes read in this session come from this
            // session, not from leftovers of an earlier one.
            _SerialPort.DiscardInBuffer();//清空输入缓存
            _SerialPort.DiscardOutBuffer();//清空输出缓存
            #endregion
            //发指令给采集器(需开设备采集)
            #region 发送命令
            _PackageNow = _addressString + "0006" + _orderString + _Master.ToString("X4") + _keepString;
            // The header string is 8 + 4 + 2 + 4 + 4 = 22 hex digits, so _bytesNow is the 11-byte
            // header: address, body length 0x0006, command A3, sequence 0, reserved 0000.
            _bytesNow = StringToBytes(_PackageNow);
            _Slave = Crc8(0, _bytesNow, _bytesNow.Length);
            // Six-byte body matching the 0006 length field: two zero bytes, the order number, its
            // complement (e.g. 01 and FE), the read-card type and a zero byte.
            _PackageNowCom = "0000" + _orderNumString + (255-Convert.ToInt32(_orderNumString,16)).ToString("X2") + _readCardTypeString + "00";
            _bytesgo = StringToBytes(_PackageNowCom);
            int _sen = Crc8((byte)_Slave, _bytesgo, _bytesgo.Length);
            // Full frame is header, header CRC, body and body CRC, 11 + 1 + 6 + 1 = 19 bytes.
            _rightCommand = _PackageNow + _Slave.ToString("X2") + _PackageNowCom + _sen.ToString("X2");
            byte[] _alltogether = StringToBytes(_rightCommand);
            try
            {
                // A write failure is reported as Error9, the same code as a bad or missing reply,
                // and the port is closed before returning.
                _SerialPort.Write(_alltogether, 0, _alltogether.Length);
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }
            #endregion
            // Consumes as many incoming bytes as the frame just written, so the reply read that
            // follows starts after them; a false result here is ignored and only costs the
            // timeout.
            ReadBytes(_alltogether.Length);
            Thread.Sleep(200);
            //等待接收
            //31 0006 00010007 A300010002 00 CF 0006AFBC 01 FF02 00F2
            #region 接收响应内容
            _blFlag = ReadBytes(_recordpackageTotal);
            if (!_blFlag)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }
            #endregion
            #region 返回有效性校验
            _blFlag = CheckOutData(_bytesGet, true);
            if (!_blFlag)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }

            #endregion
            //解析响应内容
            //取得总包数
            int AllPackge = Convert.ToInt32(_bytesGet[12].ToString("X2") + _bytesGet[13].ToString("X2"), 16);

            #region 读取每包记录数据
            // The packet count is body bytes 12 and 13 read big-endian, e.g. 0x00 0x03 gives three
            // passes; a count of 0 skips straight to the closing frame.
            for (int AllPack_Count = 0; AllPack_Count < AllPackge; AllPack_Count++)
            {
                // Sequence numbers run 1, 2, ... per record request, and the closing frame takes
                // the next one.
                _Master++;
                //拼接发送记录命令包数
                _PackageNow = _addressString + "0001" + _orderString + _Master.ToString("X4") + _keepString;
                _bytesNow = StringToBytes(_PackageNow);
                _Slave = Crc8(0, _bytesNow, _bytesNow.Length);
                // Each request carries a one-byte A1 body under command A3 with length 0001, so it
                // is 11 + 1 + 1 + 1 = 14 bytes on the wire.
                _rightCommand = _rightOrder;
                _bytesNow = StringToBytes(_rightCommand);
                _sen = Crc8((byte)_Slave, _bytesNow, _bytesNow.Length);
                _rightCommand = _PackageNow + _Slave.ToString("X2") + _rightCommand + _sen.ToString("X2");
                byte[] _alltogether_All = StringToBytes(_rightCommand);
                try
                {
                    _SerialPort.Write(_alltogether_All, 0, _alltogether_All.Length);
                }
                catch
                {
                    _ErrorMsg = ErrorMessage.Error9;
                    _SerialPort.Close();
                    return false;
                }
                ReadBytes(_alltogether_All.Length);
                Thread.Sleep(200);
                //等待接收
                //31 0006 00010007 A300010002 00 CF 0006AFBC 01 FF02 00F2
                #region 解析记录数据
                _recordpackageTotal = 29;
                // Record replies are 29 bytes: a 16-byte body at indexes 12 to 27 and the body CRC
                // at 28.
                _blFlag = ReadBytes(_recordpackageTotal);
                if (!_blFlag)
                {
                    _ErrorMsg = ErrorMessage.Error9;
                    _SerialPort.Close();
                    return false;
                }
                #region 返回有效性校验
                _blFlag = CheckOutData(_bytesGet, true);
                if (!_blFlag)
                {
                    _ErrorMsg = ErrorMessage.Error9;
                    _SerialPort.Close();
                    return false;
                }
                #endregion
                //读取到的记录
                string Temp = "";
                // Bytes 22 to 25 become eight hex digits; the all-FF value is stored as user "0".
                Temp = _bytesGet[22].ToString("X2") + _bytesGet[23].ToString("X2") + _bytesGet[24].ToString("X2") + _bytesGet[25].ToString("X2");
                DateTime dt = DateTime.Now;
                // Time bytes are printed with X2, so each is taken as two packed decimal digits;
                // bytes 17 down to 12 are year, month, day, hour, minute, second, e.g. 0x15 0x09
                // 0x22 0x14 0x45 0x30 gives "2015-09-22 14:45:30".
                TimeStr = "20" + _bytesGet[17].ToString("X2") + "-"
 + _bytesGet[16].ToString("X2") + "-"
 + _bytesGet[15].ToString("X2") + " "
 + _bytesGet[14].ToString("X2") + ":"
 + _bytesGet[13].ToString("X2") + ":"
 + _bytesGet[12].ToString("X2");
                // Card number is bytes 18 to 21 in order, as eight hex digits.
                CardNumStr = _bytesGet[18].ToString("X2")
                             + _bytesGet[19].ToString("X2")
                             + _bytesGet[20].ToString("X2")
                             + _bytesGet[21].ToString("X2");
                // A time string that does not parse, e.g. with month 00 or a byte such as 0x1A,
                // drops that record silently while the loop goes on to the next packet.
                if (DateTime.TryParse(TimeStr, out dt))
                {
                    // Create_Time gets the caller's CorrectionTime, while the device's own time
                    // goes into Patrol_Time as the text built above.
                    _Records.Add(new RecordModel()
                    {
                        Device_ID = _DeviceNumber,
                        Sign_ID = CardNumStr,
                        Patrol_Time = TimeStr,
                        Create_Time = CorrectionTime,
                        User_ID = Temp == "FFFFFFFF" ? "0" : Temp
                    });
                }

                #endregion
                // The callback receives the total packet count on every pass, not the current
                // index.
                if (showProgress != null)
                {
                    showProgress(AllPackge);
                }
            }
            //最后确认结束
            _Master++;
            //拼接发送记录命令包数
            _PackageNow = _addressString + "0001" + _orderString + _Master.ToString("X4") + _keepString;
            // Closing frame is an A1 acknowledgement with the next sequence number, e.g. 4 after
            // three packets; its reply is consumed but not checked.
            _bytesNow = StringToBytes(_PackageNow);
            _Slave = Crc8(0, _bytesNow, _bytesNow.Length);
            _rightCommand = _rightOrder;
            _bytesNow = StringToBytes(_rightCommand);
            _sen = Crc8((byte)_Slave, _bytesNow, _bytesNow.Length);
            _rightCommand = _PackageNow + _Slave.ToString("X2") + _rightCommand + _sen.ToString("X2");
            byte[] _all1 = StringToBytes(_rightCommand);
            try
            {
                _SerialPort.Write(_all1, 0, _all1.Length);
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }
            ReadBytes(_all1.Length);
            Thread.Sleep(200);
            // Success does not mean records were added: _Records can be empty if the device
            // reported none or none had a valid time.
            _SerialPort.Close();
            #endregion
            return true;
        }
        /// <summary>
        /// 发送设备信息
        /// </summary>
        /// <param name="DeviceNumber">设备ID</param>
        /// <param name="IP">IP地址</param>
        /// <param name="PortName">端口</param>
        /// <param name="UploadFrequency">上传频率</param>
        /// <param name="ReadInterval">读卡间隔</param>
        /// <param name="CompanyNameCN">公司中文名</param>
        /// <param name="CompanyNameEn">公司英文名</param>
        /// <returns></returns>
        public override bool Download_DeviceInfor(string DeviceNumber, string IP, int PortName, int UploadFrequency, int ReadInterval, string CompanyNameCN, string CompanyNameEn)
        {

            // Three-frame session under command A7: an opening frame the device must answer with
            // A1, a 46-byte settings frame it must also answer with A1, and a closing A1 frame.
            // Here _packFir is the sequence number, _Master the header CRC and _Slave the body
            // CRC.
            _ErrorMsg = "";
            #region 发送设备信息
            string _Order = "A7";
            string _KeepString = "0000";
            string _PackageNow = "";
            string _PackageNowCom = "";
            string _recordNum = "";
            string _IP = "A1";
            int _packFir = 0;
            int _Master = 0;
            int _Slave = 0;
            // Acknowledgement replies are 14 bytes, with one body byte at index 12 that must equal
            // A1.
            int _recordpackageTotal = 14;
            byte[] _bytesNow = null;
            byte[] _ackBytes = null;
            byte[] _bytesgo = null;

            bool _blFlag = false;
            #region 串口初始化
            try
            {
                _SerialPort = new SerialPort();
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
                return _blFlag;
            }
            _SerialPort.DiscardInBuffer();//清空输入缓存
            _SerialPort.DiscardOutBuffer();//清空输出缓存
            #endregion

            //A7发送数据
            _PackageNow = _addressString + "0006" + _Order + _packFir.ToString("X4") + _KeepString;
            _bytesNow = StringToBytes(_PackageNow);
            _Master = Crc8(0, _bytesNow, _bytesNow.Length);
            // The opening body differs from Upload_Record's only in its first two bytes, 0001
            // instead of 0000.
            _PackageNowCom = "0001" + _orderNumString + (255 - Convert.ToInt32(_orderNumString, 16)).ToString("X2") + _readCardTypeString + "00";
            _ackBytes = StringToBytes(_PackageNowCom);
            _Slave = Crc8((byte)_Master, _ackBytes, _ackBytes.Length);
            _recordNum = _PackageNow + _Master.ToString("X2") + _PackageNowCom + _Slave.ToString("X2");
            _bytesgo = StringToBytes(_recordNum);
            try
            {
                _SerialPort.Write(_bytesgo, 0, _bytesgo.Length);
            }
            catch
            {
                _ErrorMsg =  ErrorMessage.Error9;
                _SerialPort.Close();
                return _blFlag;
            }

            // Consumes the bytes of the frame just sent, as in Upload_Record; the result is
            // ignored.
            ReadBytes(_bytesgo.Length);
            Thread.Sleep(200);
            _blFlag = ReadBytes(_recordpackageTotal);
            if (!_blFlag)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return _blFlag;
            }
            #region 返回有效性校验
            _blFlag = CheckOutData(_bytesGet, true);
            if (!_blFlag)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return _blFlag;
            }
            #endregion
            //命令字不符合
            if (_bytesGet[12].ToString("X2") != _IP)
            {
                // Any body byte other than A1 is treated as a refusal and ends the session with
                // Error9.
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }

            // Sequence 1 carries the settings body.
            _packFir++;
            //解析出包序为2的命令帧
            _PackageNow = _addressString + "002E" + _Order + _packFir.ToString("X4") + _KeepString;
            _bytesNow = StringToBytes(_PackageNow);
            _Master = Crc8(0, _bytesNow, _bytesNow.Length);
            // The device number is left-padded to eight hex digits, e.g. "1A2B" becomes
            // "00001A2B"; a non-hex value makes StringToBytes throw when the body is converted
            // below.
            _PackageNowCom = DeviceNumber.PadLeft(8, '0');
            string[] IPAddressList = IP.Split('.');//IP被"."分开存储到IPAddressList矩阵中
            string IPAddress = "";//分别得到高8位，和低8位字节数据 
            for (int i = 0; i < IPAddressList.Length; i++)
            {
                IPAddress += Convert.ToInt32(IPAddressList[i]).ToString("X2");
            }
            IPAddress = IPAddress.PadLeft(8, '0');
            _PackageNowCom += IPAddress;//写入8个16进制位
            // Port, upload frequency and read interval take two bytes each, e.g. port 8080 becomes
            // "1F90".
            _PackageNowCom += PortName.ToString("X4");//端口
            _PackageNowCom += UploadFrequency.ToString("X4");//上传频率
            _PackageNowCom += ReadInterval.ToString("X4");//读取间隔
            //英文名称
            byte[] Bs2 = Encoding.Default.GetBytes(CompanyNameEn);
            // The English name is encoded with the process's default encoding, written as hex, and
            // padded with zeros or cut to 32 digits, so it always fills 16 bytes; a longer name is
            // truncated.
            string UnitName = "";
            for (int i = 0; i < Bs2.Length; i++)
            {
                UnitName += Bs2[i].ToString("X2");//注意:X2
            }
            UnitName = UnitName.PadRight(32, '0').Substring(0, 32);
            _PackageNowCom += UnitName;
            //中文名称
            byte[] Bs1 = Encoding.Default.GetBytes(CompanyNameCN);
            // The Chinese name gets the same 16-byte treatment; with a multibyte encoding the cut
            // can fall inside a character.
            string UnitName1 = "";
            for (int i = 0; i < Bs1.Length; i++)
            {
                UnitName1 += Bs1[i].ToString("X2");//注意:X2
            }
            UnitName1 = UnitName1.PadRight(32, '0').Substring(0, 32);
            // Body size is 4 + 4 + 2 + 2 + 2 + 16 + 16 = 46 bytes, matching the 002E length field.
            _PackageNowCom += UnitName1;
            _ackBytes = StringToBytes(_PackageNowCom);
            _Slave = Crc8((byte)_Master, _ackBytes, _ackBytes.Length);
            _recordNum = _PackageNow + _Master.ToString("X2") + _PackageNowCom + _Slave.ToString("X2");
            _bytesgo = StringToBytes(_recordNum);
            try
            {
                _SerialPort.Write(_bytesgo, 0, _bytesgo.Length);
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }
            ReadBytes(_bytesgo.Length);
            Thread.Sleep(200);

            _blFlag = ReadBytes(_recordpackageTotal);
            if (!_blFlag)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return _blFlag;
            }
            #region 返回有效性校验
            _blFlag = CheckOutData(_bytesGet, true);
            if (!_blFlag)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return _blFlag;
            }
            #endregion
            //命令字不符合
            if (_bytesGet[12].ToString("X2") != _IP)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }
            //发三
            _packFir++;
            // Closing A1 frame with sequence 2; its reply is consumed but not checked.
            _PackageNow = _addressString + "0001" + _Order + _packFir.ToString("X4") + _KeepString;
            _bytesNow = StringToBytes(_PackageNow);
            _Master = Crc8(0, _bytesNow, _bytesNow.Length);
            _PackageNowCom = _IP;
            _ackBytes = StringToBytes(_PackageNowCom);
            _Slave = Crc8((byte)_Master, _ackBytes, _ackBytes.Length);
            _recordNum = _PackageNow + _Master.ToString("X2") + _PackageNowCom + _Slave.ToString("X2");
            _bytesgo = StringToBytes(_recordNum);
            try
            {
                _SerialPort.Write(_bytesgo, 0, _bytesgo.Length);
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }
            ReadBytes(_bytesgo.Length);
            Thread.Sleep(200);
            _SerialPort.Close();
            return true;
            #endregion
        }
        /// <summary>
        /// 获取设备信息
        /// </summary>
        /// <returns></returns>
        public override bool Upload_DeviceNumber()
        {
            // Clearing _DeviceNumber first means a failure before the settings frame arrives
            // leaves it empty rather than holding an earlier device's number.
            _ErrorMsg = "";
            _DeviceNumber = "";
            #region 获取设备信息
            // Command A8 session: an opening frame, a reply giving the packet count (which must be
            // 1), an A1 request answered by a 59-byte settings frame, and a closing A1 frame.
            string _Order = "A8";
            string _KeepString = "0000";
            string _PackageNow = "";
            string _PackageNowCom = "";
            string _recordNum = "";
            string _IP = "A1";
            int _packFir = 0;
            int _Master = 0;
            int _Slave = 0;
            // The first reply is 15 bytes, with the packet count in body bytes 12 and 13.
            int _recordpackageTotal = 15;
            byte[] _bytesNow = null;
            byte[] _ackBytes = null;
            byte[] _bytesgo = null;
            bool _blFlag = false;
            #region 串口初始化
            try
            {
                _SerialPort = new SerialPort();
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
                return _blFlag;
            }
            _SerialPort.DiscardInBuffer();//清空输入缓存
            _SerialPort.DiscardOutBuffer();//清空输出缓存
            #endregion

            //A8发送数据
            _PackageNow = _addressString + "0006" + _Order + _packFir.ToString("X4") + _KeepString;
            _bytesNow = StringToBytes(_PackageNow);
            _Master = Crc8(0, _bytesNow, _bytesNow.Length);
            _PackageNowCom = "0000" + _orderNumString + (255 - Convert.ToInt32(_orderNumString, 16)).ToString("X2") + _readCardTypeString + "00";
            _ackBytes = StringToBytes(_PackageNowCom);
            _Slave = Crc8((byte)_Master, _ackBytes, _ackBytes.Length);
            _recordNum = _PackageNow + _Master.ToString("X2") + _PackageNowCom + _Slave.ToString("X2");
            _bytesgo = StringToBytes(_recordNum);
            try
            {
                _SerialPort.Write(_bytesgo, 0, _bytesgo.Length);
            }
            catch
            {
                _ErrorMsg =  ErrorMessage.Error9;
                _SerialPort.Close();
                return _blFlag;
            }

            ReadBytes(_bytesgo.Length);
            Thread.Sleep(200);
            _blFlag = ReadBytes(_recordpackageTotal);
            if (!_blFlag)
            {
                _ErrorMsg =  ErrorMessage.Error9;
                _SerialPort.Close();
                return _blFlag;
            }
            #region 返回有效性校验
            _blFlag = CheckOutData(_bytesGet, true);
            if (!_blFlag)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return _blFlag;
            }
            #endregion
            //取得总包数
            int AllPackge = Convert.ToInt32(_bytesGet[12].ToString("X2") + _bytesGet[13].ToString("X2"), 16);
            // Only a single settings packet is accepted; any other count, 0 included, ends with
            // Error9.
            if (AllPackge != 1)
            {
                _ErrorMsg =  ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }
            _packFir++;
            //解析出包序为2的命令帧
            _PackageNow = _addressString + "0001" + _Order + _packFir.ToString("X4") + _KeepString;
            _bytesNow = StringToBytes(_PackageNow);
            _Master = Crc8(0, _bytesNow, _bytesNow.Length);
            _PackageNowCom = _IP;
            _ackBytes = StringToBytes(_PackageNowCom);
            _Slave = Crc8((byte)_Master, _ackBytes, _ackBytes.Length);
            _recordNum = _PackageNow + _Master.ToString("X2") + _PackageNowCom + _Slave.ToString("X2");
            _bytesgo = StringToBytes(_recordNum);
            try
            {
                _SerialPort.Write(_bytesgo, 0, _bytesgo.Length);
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }
            ReadBytes(_bytesgo.Length);
            Thread.Sleep(200);
            // 59 = 11 + 1 + 46 + 1, the same 46-byte body layout that Download_DeviceInfor writes,
            // with the device number in bytes 12 to 15.
            _recordpackageTotal = 59;
            _blFlag = ReadBytes(_recordpackageTotal);
            if (!_blFlag)
            {
                _ErrorMsg =  ErrorMessage.Error9;
                _SerialPort.Close();
                return _blFlag;
            }
            #region 返回有效性校验
            _blFlag = CheckOutData(_bytesGet, true);
            if (!_blFlag)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return _blFlag;
            }
            #endregion
            //赋值设备号
            _DeviceNumber = _bytesGet[12].ToString("X2") + _bytesGet[13].ToString("X2") + _bytesGet[14].ToString("X2") + _bytesGet[15].ToString("X2");
            string IP = _bytesGet[16].ToString() + "."
                        + _bytesGet[17].ToString() + "."
                        + _bytesGet[18].ToString() + "."
                        + _bytesGet[19].ToString();
            //取端口号
            int PortNum = Convert.ToInt32(_bytesGet[20].ToString("X2") + _bytesGet[21].ToString("X2"), 16);
            string PortNumStr = PortNum.ToString();
            //取频率
            int T1 = Convert.ToInt32(_bytesGet[22].ToString("X2") + _bytesGet[23].ToString("X2"), 16);
            string T1Str = T1.ToString();
            //发送结束确认
            _packFir++;
            // Closing A1 frame with sequence 2; _DeviceNumber is already set by now, so a failure
            // here returns false with it filled in.
            _PackageNow = _addressString + "0001" + _Order + _packFir.ToString("X4") + _KeepString;
            _bytesNow = StringToBytes(_PackageNow);
            _Master = Crc8(0, _bytesNow, _bytesNow.Length);
            _PackageNowCom = _IP;
            _ackBytes = StringToBytes(_PackageNowCom);
            _Slave = Crc8((byte)_Master, _ackBytes, _ackBytes.Length);
            _recordNum = _PackageNow + _Master.ToString("X2") + _PackageNowCom + _Slave.ToString("X2");
            _bytesgo = StringToBytes(_recordNum);
            try
            {
                _SerialPort.Write(_bytesgo, 0, _bytesgo.Length);
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }
            ReadBytes(_bytesgo.Length);
            Thread.Sleep(200);
            _SerialPort.Close();
            return true;
            #endregion
        }

        /// <summary>
        /// 校准时间
        /// </summary>
        /// <param name="CorrectionTime">校准时间</param>
        /// <returns></returns>
        public override bool CorrectionTime(DateTime CorrectionTime)
        {
            // Command A1 session in three frames: an opening frame acknowledged with A1, a
            // seven-byte time frame acknowledged with A1, and a closing A1 frame.
            _ErrorMsg = "";
            #region 校准时间
            string _Order = "A1";
            string _KeepString = "0000";
            string _PackageNow = "";
            string _PackageNowCom = "";
            string _recordNum = "";
            string _IP = "A1";
            int _packFir = 0;
            int _Master = 0;
            int _Slave = 0;
            int _recordpackageTotal = 14;
            byte[] _bytesNow = null;
            byte[] _ackBytes = null;
            byte[] _bytesgo = null;
            //校准时间
            //1	时间	2015/9/22(secs:9, mins:57, hours:14, day:22, date:6, month:9, year:115)
            bool _blFlag = false;
            #region 串口初始化
            try
            {
                _SerialPort = new SerialPort();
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
                return _blFlag;
            }
            _SerialPort.DiscardInBuffer();//清空输入缓存
            _SerialPort.DiscardOutBuffer();//清空输出缓存

            #endregion
            //A1发送数据，先确认是否有校准时间指令
            _PackageNow = _addressString + "0006" + _Order + _packFir.ToString("X4") + _KeepString;
            _bytesNow = StringToBytes(_PackageNow);
            _Master = Crc8(0, _bytesNow, _bytesNow.Length);
            _PackageNowCom = "0001" + _orderNumString + (255 - Convert.ToInt32(_orderNumString, 16)).ToString("X2") + _readCardTypeString + "00";
            _ackBytes = StringToBytes(_PackageNowCom);
            _Slave = Crc8((byte)_Master, _ackBytes, _ackBytes.Length);
            _recordNum = _PackageNow + _Master.ToString("X2") + _PackageNowCom + _Slave.ToString("X2");
            _bytesgo = StringToBytes(_recordNum);
            try
            {
                _SerialPort.Write(_bytesgo, 0, _bytesgo.Length);
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error9; 
                _SerialPort.Close();
                return _blFlag;
            }

            ReadBytes(_bytesgo.Length);
            Thread.Sleep(200);
            _blFlag = ReadBytes(_recordpackageTotal);
            if (!_blFlag)
            {
                _ErrorMsg =  ErrorMessage.Error9;
                _SerialPort.Close();
                return _blFlag;
            }
            //返回有效性校验
            #region 返回有效性校验
            _blFlag = CheckOutData(_bytesGet, true);
            if (!_blFlag)
            {
                _ErrorMsg =  ErrorMessage.Error9;
                _SerialPort.Close();
                return _blFlag;
            }
            #endregion
            //命令字不符合
            if (_bytesGet[12].ToString("X2") != _IP)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }
            _packFir++;
            //解析出包序为2的命令帧
            _PackageNow = _addressString + "0007" + _Order + _packFir.ToString("X4") + _KeepString;
            // The 0007 length in this header matches the seven time bytes built next.
            _bytesNow = StringToBytes(_PackageNow);
            _Master = Crc8(0, _bytesNow, _bytesNow.Length);
            _PackageNowCom = (CorrectionTime.Year - 2000).ToString("X2")//年
                             + CorrectionTime.Month.ToString("X2")//月
                             + CorrectionTime.Day.ToString("X2")//日
                             + ((int)CorrectionTime.DayOfWeek).ToString("X2")//星期几
                             + CorrectionTime.Hour.ToString("X2")//时
                             + CorrectionTime.Minute.ToString("X2")//分
                             + CorrectionTime.Second.ToString("X2");//秒
            // Each field is its binary value in two hex digits, with DayOfWeek counting Sunday as
            // 0; 2015-09-22 14:57:09, a Tuesday, gives 0F 09 16 02 0E 39 09. Year minus 2000 must
            // stay within 0 to 255 to keep two digits and the seven-byte length.
            _ackBytes = StringToBytes(_PackageNowCom);
            _Slave = Crc8((byte)_Master, _ackBytes, _ackBytes.Length);
            _recordNum = _PackageNow + _Master.ToString("X2") + _PackageNowCom + _Slave.ToString("X2");
            _bytesgo = StringToBytes(_recordNum);
            try
            {
                _SerialPort.Write(_bytesgo, 0, _bytesgo.Length);
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error9; 
                _SerialPort.Close();
                return false;
            }
            ReadBytes(_bytesgo.Length);
            Thread.Sleep(200);

            // The time frame also gets a 14-byte reply whose body byte must be A1.
            _blFlag = ReadBytes(_recordpackageTotal);
            if (!_blFlag)
            {
                _ErrorMsg =  ErrorMessage.Error9;
                _SerialPort.Close();
                return _blFlag;
            }
            //返回有效性校验
            #region 返回有效性校验
            _blFlag = CheckOutData(_bytesGet, true);
            if (!_blFlag)
            {
                _ErrorMsg =  ErrorMessage.Error9;
                _SerialPort.Close();
                return _blFlag;
            }
            #endregion
            //命令字不符合
            if (_bytesGet[12].ToString("X2") != _IP)
            {
                _ErrorMsg = ErrorMessage.Error9; 
                _SerialPort.Close();
                return false;
            }
            //发三
            _packFir++;
            // Closing A1 frame with sequence 2; nothing after it is checked.
            _PackageNow = _addressString + "0001" + _Order + _packFir.ToString("X4") + _KeepString;
            _bytesNow = StringToBytes(_PackageNow);
            _Master = Crc8(0, _bytesNow, _bytesNow.Length);
            _PackageNowCom = _IP;
            _ackBytes = StringToBytes(_PackageNowCom);
            _Slave = Crc8((byte)_Master, _ackBytes, _ackBytes.Length);
            _recordNum = _PackageNow + _Master.ToString("X2") + _PackageNowCom + _Slave.ToString("X2");
            _bytesgo = StringToBytes(_recordNum);
            try
            {
                _SerialPort.Write(_bytesgo, 0, _bytesgo.Length);
            }
            catch
            {
                _ErrorMsg =  ErrorMessage.Error9; 
                _SerialPort.Close();
                return false;
            }
            ReadBytes(_bytesgo.Length);
            Thread.Sleep(200);
            _SerialPort.Close();
            return true;
            #endregion
        }
        /// <summary>
        /// 删除采集数据
        /// </summary>
        /// <returns></returns>
        public override bool DeleteDeviceData()
        {
            // Command A4 session: an opening frame, an A1 reply awaited with a longer timeout, and
            // a closing A1 frame.
            _ErrorMsg = "";
            #region 发送设备信息
            string _Order = "A4";
            string _KeepString = "0000";
            string _PackageNow = "";
            string _PackageNowCom = "";
            string _recordNum = "";
            string _IP = "A1";
            int _packFir = 0;
            int _Master = 0;
            int _Slave = 0;
            int _recordpackageTotal = 14;
            byte[] _bytesNow = null;
            byte[] _ackBytes = null;
            byte[] _bytesgo = null;

            bool _blFlag = false;
            #region 串口初始化
            try
            {
                _SerialPort = new SerialPort();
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
                _ErrorMsg =  ErrorMessage.Error1;
                return _blFlag;
            }
            _SerialPort.DiscardInBuffer();//清空输入缓存
            _SerialPort.DiscardOutBuffer();//清空输出缓存
            #endregion
            //A4删除记录
            _PackageNow = _addressString + "0006" + _Order + _packFir.ToString("X4") + _KeepString;
            _bytesNow = StringToBytes(_PackageNow);
            _Master = Crc8(0, _bytesNow, _bytesNow.Length);
            _PackageNowCom = "0001" + _orderNumString + (255 - Convert.ToInt32(_orderNumString, 16)).ToString("X2") + _readCardTypeString + "00";
            _ackBytes = StringToBytes(_PackageNowCom);
            _Slave = Crc8((byte)_Master, _ackBytes, _ackBytes.Length);
            _recordNum = _PackageNow + _Master.ToString("X2") + _PackageNowCom + _Slave.ToString("X2");
            _bytesgo = StringToBytes(_recordNum);
            try
            {
                _SerialPort.Write(_bytesgo, 0, _bytesgo.Length);
            }
            catch
            {
                _ErrorMsg =  ErrorMessage.Error9;
                _SerialPort.Close();
                return _blFlag;
            }

            ReadBytes(_bytesgo.Length);
            Thread.Sleep(200);
            //防止被抢掉时间过长
            int OldTimeout = 0;
            // The wait for this reply uses 30 seconds in place of _Timeout; with the whole-second
            // check in ReadBytes that means up to 31 seconds.
            OldTimeout = _Timeout;
            _Timeout = 30;
            _blFlag = ReadBytes(_recordpackageTotal);
            //恢复
            _Timeout = OldTimeout;
            // _Timeout is restored before the result is examined, so later reads use the caller's
            // value whether this one succeeded or not.
            if (!_blFlag)
            {
                _ErrorMsg =  ErrorMessage.Error9;
                _SerialPort.Close();
                return _blFlag;
            }
            #region 返回有效性校验
            _blFlag = CheckOutData(_bytesGet, true);
            if (!_blFlag)
            {
                _ErrorMsg =  ErrorMessage.Error9;
                _SerialPort.Close();
                return _blFlag;
            }
            #endregion
            //命令字不符合
            if (_bytesGet[12].ToString("X2") != _IP)
            {
                _ErrorMsg =  ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }

            // Sequence 1 is the closing A1 frame; its reply is consumed but not checked.
            _packFir++;
            //解析出包序为2的命令帧
            _PackageNow = _addressString + "0001" + _Order + _packFir.ToString("X4") + _KeepString;
            _bytesNow = StringToBytes(_PackageNow);
            _Master = Crc8(0, _bytesNow, _bytesNow.Length);
            _PackageNowCom = _IP;
            _ackBytes = StringToBytes(_PackageNowCom);
            _Slave = Crc8((byte)_Master, _ackBytes, _ackBytes.Length);
            _recordNum = _PackageNow + _Master.ToString("X2") + _PackageNowCom + _Slave.ToString("X2");
            _bytesgo = StringToBytes(_recordNum);
            try
            {
                _SerialPort.Write(_bytesgo, 0, _bytesgo.Length);
            }
            catch
            {
                _ErrorMsg =  ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }
            ReadBytes(_bytesgo.Length);
            Thread.Sleep(200);
            _SerialPort.Close();
            return true;
            #endregion
        }

        /// <summary>
        /// 关闭指纹采集器
        /// </summary>
        public override void CloseFingerReader()
        {
        }

        /// <summary>
        /// 打开指纹读卡器
        /// </summary>
        /// <returns></returns>
        public override bool OpenFingerReader()
        {
            // Command E0 session in four exchanges: an opening frame with a two-zero-byte body, an
            // A1 request answered by a 269-byte frame, a second A1 request answered by a 257-byte
            // frame, and a closing A1 frame. The two reply bodies are joined into _fingerString.
            _ErrorMsg = "";
            #region 发送设备信息
            string _Order = "E0";
            string _KeepString = "0000";
            string _PackageNow = "";
            string _PackageNowCom = "";
            string _recordNum = "";
            string _IP = "A1";
            int _packFir = 0;
            int _Master = 0;
            int _Slave = 0;
            int _recordpackageTotal = 15;
            byte[] _bytesNow = null;
            byte[] _ackBytes = null;
            byte[] _bytesgo = null;

            bool _blFlag = false;
            #region 串口初始化
            try
            {
                // Unlike the other sessions, this one sets up the existing _SerialPort instead of
                // creating a new one, so it relies on the instance from the two-argument
                // constructor or from an earlier session.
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
                return _blFlag;
            }
            _SerialPort.DiscardInBuffer();//清空输入缓存
            _SerialPort.DiscardOutBuffer();//清空输出缓存
            #endregion
            //E0开始采集指纹
            _PackageNow = _addressString + "0002" + _Order + _packFir.ToString("X4") + _KeepString;
            _bytesNow = StringToBytes(_PackageNow);
            _Master = Crc8(0, _bytesNow, _bytesNow.Length);
            _PackageNowCom = "0000";
            _ackBytes = StringToBytes(_PackageNowCom);
            _Slave = Crc8((byte)_Master, _ackBytes, _ackBytes.Length);
            _recordNum = _PackageNow + _Master.ToString("X2") + _PackageNowCom + _Slave.ToString("X2");
            _bytesgo = StringToBytes(_recordNum);
            try
            {
                _SerialPort.Write(_bytesgo, 0, _bytesgo.Length);
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return _blFlag;
            }

            ReadBytes(_bytesgo.Length);
            Thread.Sleep(200);
            // The first reply is 15 bytes; here only its CRCs are checked, and its body is not
            // compared with A1.
            _blFlag = ReadBytes(_recordpackageTotal);
            if (!_blFlag)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return _blFlag;
            }
            #region 返回有效性校验
            _blFlag = CheckOutData(_bytesGet, true);
            if (!_blFlag)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return _blFlag;
            }
            #endregion
            _packFir++;
            // Cleared here, so from this point on a failure leaves GetFinger returning an empty
            // string.
            _fingerString = "";
            _PackageNow = _addressString + "0001" + _Order + _packFir.ToString("X4") + _KeepString;
            _bytesNow = StringToBytes(_PackageNow);
            _Master = Crc8(0, _bytesNow, _bytesNow.Length);
            _PackageNowCom = _IP;
            _ackBytes = StringToBytes(_PackageNowCom);
            _Slave = Crc8((byte)_Master, _ackBytes, _ackBytes.Length);
            _recordNum = _PackageNow + _Master.ToString("X2") + _PackageNowCom + _Slave.ToString("X2");
            _bytesgo = StringToBytes(_recordNum);
            try
            {
                _SerialPort.Write(_bytesgo, 0, _bytesgo.Length);
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }
            ReadBytes(_bytesgo.Length);
            Thread.Sleep(200);
            // 269 = 11 + 1 + 256 + 1, so the first fingerprint part is 256 bytes.
            _recordpackageTotal = 269;
            _blFlag = ReadBytes(_recordpackageTotal);
            if (!_blFlag)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return _blFlag;
            }
            #region 返回有效性校验
            _blFlag = CheckOutData(_bytesGet, true);
            if (!_blFlag)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return _blFlag;
            }
            #endregion
            //拼接指纹数据
            string _Temp1 = "";
            // Body bytes from index 12 up to, but not including, the final CRC byte become hex:
            // 256 bytes, 512 digits.
            for (int _j = 12; _j < _bytesGet.Length - 1; _j++)
            {
                _Temp1 += _bytesGet[_j].ToString("X2");
            }
            _packFir++;
            //解析出包序为2的命令帧
            _PackageNow = _addressString + "0001" + _Order + _packFir.ToString("X4") + _KeepString;
            // The second request, sequence 2, asks for the rest of the fingerprint.
            _bytesNow = StringToBytes(_PackageNow);
            _Master = Crc8(0, _bytesNow, _bytesNow.Length);
            _PackageNowCom = _IP;
            _ackBytes = StringToBytes(_PackageNowCom);
            _Slave = Crc8((byte)_Master, _ackBytes, _ackBytes.Length);
            _recordNum = _PackageNow + _Master.ToString("X2") + _PackageNowCom + _Slave.ToString("X2");
            _bytesgo = StringToBytes(_recordNum);
            try
            {
                _SerialPort.Write(_bytesgo, 0, _bytesgo.Length);
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }
            ReadBytes(_bytesgo.Length);
            Thread.Sleep(200);
            // 257 = 11 + 1 + 244 + 1, so the second part is 244 bytes, 488 hex digits.
            _recordpackageTotal = 257;
            _blFlag = ReadBytes(_recordpackageTotal);
            if (!_blFlag)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return _blFlag;
            }
            #region 返回有效性校验
            _blFlag = CheckOutData(_bytesGet, true);
            if (!_blFlag)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return _blFlag;
            }
            #endregion
            //拼接指纹数据
            string _Temp2 = "";
            for (int _j = 12; _j < _bytesGet.Length - 1; _j++)
            {
                _Temp2 += _bytesGet[_j].ToString("X2");
            }
            // Together 256 + 244 = 500 bytes, 1000 hex digits, the same width DownloadInfor sends
            // for each finger.
            _fingerString = _Temp1 + _Temp2;
            _packFir++;
            //解析出包序为2的命令帧
            _PackageNow = _addressString + "0001" + _Order + _packFir.ToString("X4") + _KeepString;
            // Closing A1 frame with sequence 3; its reply is consumed but not checked.
            _bytesNow = StringToBytes(_PackageNow);
            _Master = Crc8(0, _bytesNow, _bytesNow.Length);
            _PackageNowCom = _IP;
            _ackBytes = StringToBytes(_PackageNowCom);
            _Slave = Crc8((byte)_Master, _ackBytes, _ackBytes.Length);
            _recordNum = _PackageNow + _Master.ToString("X2") + _PackageNowCom + _Slave.ToString("X2");
            _bytesgo = StringToBytes(_recordNum);
            try
            {
                _SerialPort.Write(_bytesgo, 0, _bytesgo.Length);
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }
            ReadBytes(_bytesgo.Length);
            Thread.Sleep(200);
            _SerialPort.Close();
            return true;
            #endregion
        }

        /// <summary>
        /// 下载信息
        /// </summary>
        /// <param name="Users">人员集合</param>
        /// <param name="Places">地点集合</param>
        /// <param name="Events">事件集合</param>
        /// <param name="Plans">计划集合</param>
        /// <returns></returns>
        public override bool DownloadInfor(List<Down_UserModel> Users, List<Down_PlaceModel> Places, List<Down_EventModel> Events, List<Down_PlanModel> Plans)
        {
            // Command A5 session: an opening frame carrying the user count and acknowledged with
            // A1, eight data packets per user each acknowledged with A1, and a closing A1 frame.
            _ErrorMsg = "";
            #region 发送设备信息
            string _Order = "A5";
            string _KeepString = "0000";
            string _PackageNow = "";
            string _PackageNowCom = "";
            string _recordNum = "";
            string _IP = "A1";
            int _packFir = 0;
            int _Master = 0;
            int _Slave = 0;
            int _recordpackageTotal = 14;
            byte[] _bytesNow = null;
            byte[] _ackBytes = null;
            byte[] _bytesgo = null;

            bool _blFlag = false;
            #region 串口初始化
            try
            {
                _SerialPort = new SerialPort();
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
                _ErrorMsg =  ErrorMessage.Error1;
                return _blFlag;
            }
            _SerialPort.DiscardInBuffer();//清空输入缓存
            _SerialPort.DiscardOutBuffer();//清空输出缓存
            #endregion
            //A5发送数据
            _PackageNow = _addressString + "0006" + _Order + _packFir.ToString("X4") + _KeepString;
            _bytesNow = StringToBytes(_PackageNow);
            _Master = Crc8(0, _bytesNow, _bytesNow.Length);
            int _UserCount = 0;
            // A null or empty list sends a count of 0 and goes straight to the closing frame.
            if (Users != null && Users.Count > 0)
            {
                _UserCount = Users.Count;
            }
            // The first two body bytes are the user count, e.g. three users give "0003"; the rest
            // matches the other opening frames.
            _PackageNowCom = _UserCount.ToString("X4") + _orderNumString + (255 - Convert.ToInt32(_orderNumString, 16)).ToString("X2") + _readCardTypeString + "00";
            _ackBytes = StringToBytes(_PackageNowCom);
            _Slave = Crc8((byte)_Master, _ackBytes, _ackBytes.Length);
            _recordNum = _PackageNow + _Master.ToString("X2") + _PackageNowCom + _Slave.ToString("X2");
            _bytesgo = StringToBytes(_recordNum);
            try
            {
                _SerialPort.Write(_bytesgo, 0, _bytesgo.Length);
            }
            catch
            {
                _ErrorMsg =  ErrorMessage.Error9;
                _SerialPort.Close();
                return _blFlag;
            }

            ReadBytes(_bytesgo.Length);
            Thread.Sleep(200);
            _blFlag = ReadBytes(_recordpackageTotal);
            if (!_blFlag)
            {
                _ErrorMsg =  ErrorMessage.Error9;
                _SerialPort.Close();
                return _blFlag;
            }
            #region 返回有效性校验
            _blFlag = CheckOutData(_bytesGet, true);
            if (!_blFlag)
            {
                _ErrorMsg =  ErrorMessage.Error9;
                _SerialPort.Close();
                return _blFlag;
            }
            #endregion
            //命令字不符合
            if (_bytesGet[12].ToString("X2") != _IP)
            {
                _ErrorMsg =  ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }
            int _jj = 0;
            int _m = 1;//第几个人
            int _Count = 0;//累计人数
            for (; _jj < _UserCount; _jj++)
            {
                string _msg = "";
                string Finger1 = "";
                string Finger2 = "";
                string Finger3 = "";
                string Finger4 = "";
                // A missing fingerprint is sent as 1000 zero digits, 500 zero bytes, the same size
                // as a template read by OpenFingerReader.
                if (string.IsNullOrEmpty(Users[_jj].Finger1))
                {
                    Finger1 = "".PadRight(1000, '0');
                }
                else
                {
                    Finger1 = Users[_jj].Finger1;
                }
                if (string.IsNullOrEmpty(Users[_jj].Finger2))
                {
                    Finger2 = "".PadRight(1000, '0');
                }
                else
                {
                    Finger2 = Users[_jj].Finger2;
                }
                if (string.IsNullOrEmpty(Users[_jj].Finger3))
                {
                    Finger3 = "".PadRight(1000, '0');
                }
                else
                {
                    Finger3 = Users[_jj].Finger3;
                }
                if (string.IsNullOrEmpty(Users[_jj].Finger4))
                {
                    Finger4 = "".PadRight(1000, '0');
                }
                else
                {
                    Finger4 = Users[_jj].Finger4;
                }
                // UserNumber goes out as four bytes, e.g. 12 becomes "0000000C".
                _m = Users[_jj].UserNumber;
                // Record layout: 2-byte running index, 4-byte user number, card digits, and four
                // 500-byte fingers; with an eight-digit card that is 2 + 4 + 4 + 2000 = 2010
                // bytes.
                _msg = _Count.ToString("X4")//这是记录序列号
                       + _m.ToString("X8")//记录编号
                       + Users[_jj].UserCard//卡号
                       + Finger1
                       + Finger2
                       + Finger3
                       + Finger4;
                // _Count counts users already sent, so the first record carries index 0000.
                _Count++;
                // StringToBytes needs an even-length hex string; a card or fingerprint that is not
                // hex, or has odd length, or a record shorter than the eight packets, ends the
                // download with Error9 and the port closed.
                byte[] _stringB = null;
                try
                {
                    _stringB = StringToBytes(_msg);//把要发的记录转换成字节
                }
                catch
                {
                    _stringB = null;
                }
                if (_stringB == null || _stringB.Length < 7 * 256 + 218)
                {
                    _ErrorMsg = ErrorMessage.Error9;
                    _SerialPort.Close();
                    return false;
                }
                //发送每个命令
                //把指纹的记录分8个包发送
                for (int i = 0; i < 8; i++)
                {

                    // The sequence number runs on across users, so the first user's packets are 1
                    // to 8 and the second's 9 to 16.
                    _packFir++;

                    //包长度
                    int _l = 0;
                    if (i < 7)
                    {
                        _l = 256;
                        _bytesNow = new byte[256];
                        // The length check above makes sure the record holds these i*256+256
                        // bytes.
                        Array.Copy(_stringB, i * 256, _bytesNow, 0, 256);//复制数组
                    }
                    else if (i == 7)
                    {
                        // The last packet carries the remaining 2010 - 7*256 = 218 bytes; a longer
                        // record is cut off.
                        _l = 218;
                        _bytesNow = new byte[218];
                        Array.Copy(_stringB, i * 256, _bytesNow, 0, 218);//复制数组
                    }
                    //命令打包
                    _PackageNow = _addressString + _l.ToString("X4") + _Order + _packFir.ToString("X4") + _KeepString;
                    // The header length field is the packet size, 0100 for 256 bytes or 00DA for
                    // 218.
                    _ackBytes = StringToBytes(_PackageNow);
                    _Master = Crc8(0, _ackBytes, _ackBytes.Length);
                    _PackageNowCom = "";
                    // The body bytes are turned back into hex only to build the frame string; the
                    // body CRC is computed from _bytesNow directly, which covers the same bytes.
                    for (int _j = 0; _j < _bytesNow.Length; _j++)
                    {
                        _PackageNowCom += _bytesNow[_j].ToString("X2");//注意:X2
                    }
                    _Slave = Crc8((byte)_Master, _bytesNow, _bytesNow.Length);
                    _recordNum = _PackageNow + _Master.ToString("X2") + _PackageNowCom + _Slave.ToString("X2");
                    _bytesgo = StringToBytes(_recordNum);
                    try
                    {
                        _SerialPort.Write(_bytesgo, 0, _bytesgo.Length);
                    }
                    catch
                    {
                        _ErrorMsg =  ErrorMessage.Error9;
                        _SerialPort.Close();
                        return false;
                    }
                    ReadBytes(_bytesgo.Length);
                    Thread.Sleep(20);
                    // Each packet must get a 14-byte A1 reply before the next is sent, so one
                    // refused packet stops the whole download.
                    _blFlag = ReadBytes(_recordpackageTotal);
                    if (!_blFlag)
                    {
                        _ErrorMsg =  ErrorMessage.Error9;
                        _SerialPort.Close();
                        return _blFlag;
                    }
                    #region 返回有效性校验
                    _blFlag = CheckOutData(_bytesGet, true);
                    if (!_blFlag)
                    {
                        _ErrorMsg = ErrorMessage.Error9;
                        _SerialPort.Close();
                        return _blFlag;
                    }
                    #endregion
                    //命令字不符合
                    if (_bytesGet[12].ToString("X2") != _IP)
                    {
                        _ErrorMsg =  ErrorMessage.Error9;
                        _SerialPort.Close();
                        return false;
                    }
                }
            }
            // The closing A1 frame takes the next sequence, e.g. 17 after two users or 1 when no
            // users were sent.
            _packFir++;
            //解析出包序为2的命令帧
            _PackageNow = _addressString + "0001" + _Order + _packFir.ToString("X4") + _KeepString;
            _bytesNow = StringToBytes(_PackageNow);
            _Master = Crc8(0, _bytesNow, _bytesNow.Length);
            _PackageNowCom = _IP;
            _ackBytes = StringToBytes(_PackageNowCom);
            _Slave = Crc8((byte)_Master, _ackBytes, _ackBytes.Length);
            _recordNum = _PackageNow + _Master.ToString("X2") + _PackageNowCom + _Slave.ToString("X2");
            _bytesgo = StringToBytes(_recordNum);
            try
            {
                _SerialPort.Write(_bytesgo, 0, _bytesgo.Length);
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }
            ReadBytes(_bytesgo.Length);
            Thread.Sleep(200);
            _SerialPort.Close();

            return true;
            #endregion
        }
        #endregion
    }
}
