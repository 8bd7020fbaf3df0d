/*
 * Runs a command-and-reply exchange with a device over a serial port, using hex-built frames that
 * carry an 11-byte header, a CRC-8 byte, a body and a second CRC-8 byte. Each public operation
 * opens its own port at 115200 8N1 and sends a handshake frame. It then reads each fixed-length
 * reply through ReadBytes into _bytesGet and checks it with CheckOutData. Data frames follow, with
 * the header's CmdCarryFaramter value counting up from 0. A final closing frame is sent without
 * waiting for a reply, then the port is closed. SetProtocol supplies two handshake body bytes,
 * Upload_Record depends on _DeviceNumber being set by Upload_DeviceNumber, and failures are
 * reported through _ErrorMsg.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.IO.Ports;
using Models;
using ICommunication;

namespace Communication
{
    /// <summary>
    /// The port name, timeout, baud rate, SerialPort, _Disposing flag, _ErrorMsg, _Records,
    /// _DeviceNumber and showProgress used below come from CommService. Each operation below is
    /// self-contained: it opens the port at the start and closes it on every exit path after the
    /// open succeeds.
    /// </summary>
    public class L_DoubleColor : CommService, IL_DoubleColor
    {
        /// <summary>
        /// Holds the most recent reply read by ReadBytes, and each read replaces it. Callers index
        /// into it right after CheckOutData: header bytes 0–10, header CRC at 11, body from 12, and
        /// the body CRC as the last byte.
        /// </summary>
        byte[] _bytesGet;
        #region 通讯-通信协议-对应协议}
        /// <summary>
        /// Four bytes of hex text that open every outgoing header.
        /// </summary>
        string _addressString = "FFFFFFFF";
        /// <summary>
        /// One byte as two hex digits. The handshake body sends it followed by its complement 0xFF
        /// minus the value, so the default "01" goes out as 01 FE.
        /// </summary>
        string _orderNumString = "01";
        /// <summary>
        /// One byte as two hex digits, placed after the complement byte in every handshake body.
        /// </summary>
        string _readCardTypeString = "01";
        /// <summary>
        /// Only its initializer assigns it in this class, so GetFinger returns an empty string.
        /// </summary>
        string _fingerString = "";
        #endregion
        public L_DoubleColor()
        { }
        /// <summary>
        /// Stores the port settings and fixes the baud rate at 115200. Every operation later
        /// replaces _SerialPort with a newly configured instance before opening it.
        /// </summary>
        public L_DoubleColor(string PortName, int Timeout)
        {
            _PortName = PortName;
            _Timeout = Timeout;
            _BaudRate = 115200;
            _SerialPort = new System.IO.Ports.SerialPort();
        }
        #region 指纹
        /// <summary>
        /// 获取指纹
        /// </summary>
        /// <returns></returns>
        public override string GetFinger()
        {
            return _fingerString;
        }
        #endregion
        #region 协议1
        /// <summary>
        /// 设置协议-协议2用
        /// </summary>
        /// <param name="OrderNum"></param>
        /// <param name="ReadCardType"></param>
        public override void SetProtocol(String OrderNum, String ReadCardType)
        {
            // No validation happens here. OrderNum must be two hex digits, because each handshake
            // calls Convert.ToInt32(_orderNumString, 16), which throws FormatException on non-hex
            // text; for example "05" sends 05 FA. ReadCardType is converted by StringToBytes and
            // must also be two hex digits.
            _orderNumString = OrderNum;
            _readCardTypeString = ReadCardType;
        }
        /// <summary>
        /// Turns hex text into bytes two characters at a time, so "FF0006" gives {0xFF, 0x00, 0x06}
        /// and "" gives an empty array. The frame-building code relies on every part being an even
        /// number of hex digits. An odd length such as "ABC" makes Substring throw on the leftover
        /// character, and a non-hex pair makes int.Parse throw FormatException.
        /// </summary>
        private byte[] StringToBytes(string ML)
        {
            int i = 0;
            byte[] ret = new byte[ML.Length / 2];
            int m;
            while (ML.Length > 0)
            {
                // Parses the first two characters as hex. The string is then cut from the front,
                // so each loop pass copies the rest of the text.
                m = int.Parse(ML.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                ret[i] = (byte)m;
                ML = ML.Substring(2, ML.Length - 2);
                i++;
            }
            return ret;

        }
        /// <summary>
        /// Bitwise CRC-8: each byte is XORed into the register, then shifted right eight times,
        /// XORing 0x8C whenever the bit shifted out was 1. This is the reflected form of polynomial
        /// 0x31. Example: Crc8(0, {0x01}, 1) moves through 0x01, 0x8C, 0x46, 0x23, 0x9D, 0xC2,
        /// 0x61, 0xBC and returns 0x5E. Passing a previous result as firstbyte continues the same
        /// CRC over more bytes.
        /// </summary>
        int Crc8(byte firstbyte, byte[] ptr, int len)
        {
            byte crc, i;
            crc = firstbyte;

            for (int j = 0; j < len; j++)
            {
                // Only the first len bytes of ptr are used; len beyond ptr.Length throws
                // IndexOutOfRangeException.
                crc = (byte)(crc ^ ptr[j]);
                for (i = 0; i < 8; i++)
                {
                    if ((crc & 1) == 1)
                    {
                        crc = (byte)((crc >> 1) ^ 0x8C);
                    }
                    else
                    {
                        crc = (byte)(crc >> 1);
                    }
                }
            }
            return crc;
        }
        /// <summary>
        /// Polls BytesToRead in a tight loop without sleeping until NumToRead bytes are buffered.
        /// It then copies exactly that many into a new _bytesGet, and any extra bytes stay in the
        /// driver buffer for the next read. Returns false on timeout or once _Disposing becomes
        /// true, and in that case _bytesGet keeps its previous contents.
        /// </summary>
        private bool ReadBytes(int NumToRead)
        {
            DateTime BeginTime = DateTime.Now;
            while (!_Disposing)
            {
                DateTime CurrentTime = DateTime.Now;
                // TotalSeconds is truncated before the comparison. With _Timeout = 3, the loop
                // gives up only after 4 full seconds have passed.
                if ((int)(CurrentTime - BeginTime).TotalSeconds > _Timeout)
                {
                    //"连接超时"
                    return false;
                }
                // Nothing is read until the whole reply is present, so a partial reply that never
                // completes ends in a timeout.
                if (_SerialPort.BytesToRead >= NumToRead)
                {
                    _bytesGet = new byte[NumToRead];
                    _SerialPort.Read(_bytesGet, 0, NumToRead);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Needs at least 12 bytes, and at least 13 when the body is checked. The header CRC covers
        /// bytes 0–10 and must equal byte 11. The body runs from byte 12 to the second-to-last
        /// byte, and its CRC, seeded with the header CRC, must equal the last byte. That makes the
        /// body CRC a CRC over header plus body, skipping byte 11.
        /// </summary>
        private bool CheckOutData(byte[] BytesData, bool CheckHeadAndBody)
        {
            byte[] HeadBytes = null;
            byte[] BodyData = null;
            int HeadCrcResult = 0;
            int BodyCrcResult = 0;
            int NumLength = 0;

            HeadBytes = new byte[11];
            Array.Copy(BytesData, 0, HeadBytes, 0, 11);
            HeadCrcResult = Crc8(0, HeadBytes, HeadBytes.Length);

            if (CheckHeadAndBody)//通讯返回一般数据包括包头和内容
            {
                // Subtracts 11 header bytes, the header CRC and the trailing CRC. A 15-byte reply
                // gives a 2-byte body at indices 12–13, and a 14-byte reply gives a 1-byte body at
                // index 12.
                NumLength = BytesData.Length - 12 - 1;
                BodyData = new byte[NumLength];
                Array.Copy(BytesData, 12, BodyData, 0, NumLength);
                BodyCrcResult = Crc8((byte)HeadCrcResult, BodyData, BodyData.Length);
                if ((HeadCrcResult == BytesData[11]) && (BodyCrcResult == BytesData[BytesData.Length - 1]))
                {
                    return true;
                }
                return false;
            }
            else
            {
                // In this mode only the header CRC is compared, and the bytes after index 11 are
                // ignored.
                if (HeadCrcResult == BytesData[11])
                {
                    return true;
                }
                return false;
            }
        }
        #endregion
        #region 功能-对应协议版本
        /// <summary>
        /// 上传记录-协议2用
        /// </summary>
        /// <param name="CorrectionTime">校正时间，对时</param>
        /// <returns></returns>
        public override bool Upload_Record(DateTime CorrectionTime)
        {
            // Fetches _DeviceNumber first. That call opens and closes the port itself, so the port
            // is reopened below and the 500 ms pause sits between the two sessions.
            if (!Upload_DeviceNumber())
            {
                return false;
            }
            System.Threading.Thread.Sleep(500);
            _ErrorMsg = "";
            _Records = new List<RecordModel>();
            string TimeStr = "";
            string UserIDStr = "";
            // Catches the case where the device-number exchange did not leave a number behind. The
            // records then are not requested and Error10 is reported.
            if (_DeviceNumber == "")
            {
                _ErrorMsg = ErrorMessage.Error10;
                return false;
            }

            string OrderCmd = "A3";//命令码
            string OrderData = "0000";//数据域
            string DataReset = "";
            string HeadInit = "";
            string Data1 = "";
            string OrderCmd2 = "A1";
            int CmdCarryFaramter = 0;
            int CrcBeginValue = 0;
            int CrcAnswer = 0;
            // 11 header bytes, 1 CRC byte, a 2-byte body (the record count) and 1 CRC byte.
            int backNum = 15; //返回数据的字节数  结果数据域为0个字节时的返回字节数


            #region 报文
            byte[] HeadInitByte = null;//数据打包
            byte[] Data1Byte = null;//数据打包
            byte[] StrInByte = null;//数据打包
            bool ret = false;
            #endregion
            #region 连接串口
            try
            {
                // A new SerialPort is built for this session. An open failure such as a missing or
                // busy port is caught and reported as Error1 without touching any earlier
                // instance.
                _SerialPort = new System.IO.Ports.SerialPort();
                _SerialPort.PortName = _PortName;
                _SerialPort.DataBits = 8;
                _SerialPort.StopBits = StopBits.One;
                _SerialPort.Parity = System.IO.Ports.Parity.None;
                _SerialPort.BaudRate = _BaudRate;
                _SerialPort.ReadBufferSize = 1024;//默认4096个字节
                _SerialPort.WriteBufferSize = 512;

                _SerialPort.Open();
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error1;
                return false;
            }
            // Leftover bytes would be read as the start of the next reply, which would shift every
            // index that is checked later.
            _SerialPort.DiscardInBuffer();
            _SerialPort.DiscardOutBuffer();
            #endregion
            #region 连接串口成功OK
            /*12个字节组成数据  <FFFFFFFF><0006><A3><0000 0000><14>*/
            HeadInit = _addressString + "0006" + OrderCmd + CmdCarryFaramter.ToString("X4") + OrderData;
            // The header text is 22 hex digits. With the command A3 and parameter 0 it reads
            // FFFFFFFF 0006 A3 0000 0000. The 0006 matches the 6-byte body built next, and each
            // frame in this class sets that field to its body length.
            HeadInitByte = StringToBytes(HeadInit);
            CrcBeginValue = Crc8(0, HeadInitByte, HeadInitByte.Length);
            /*5个字节组成数据 <xxxx> <0001> <A1> <xx> <xx> */
            Data1 = "0000" + _orderNumString + (0xff - Convert.ToInt32(_orderNumString, 16)).ToString("X2") + _readCardTypeString + "00";
            // With the default protocol values the body is 00 00 01 FE 01 00. The leading 0000
            // differs from the 0001 sent by the download, time and erase handshakes.
            Data1Byte = StringToBytes(Data1);
            // Seeded with the header CRC, so the trailing byte covers header and body together,
            // matching what CheckOutData expects on replies.
            CrcAnswer = Crc8((byte)CrcBeginValue, Data1Byte, Data1Byte.Length);
            /*最后得到 FFFFFFFF0006A30000000014 xxxx0001A100 xx xx*/
            StrInByte = StringToBytes(HeadInit + CrcBeginValue.ToString("X2") + Data1 + CrcAnswer.ToString("X2"));//报文区
            // The outgoing frame is header (11), header CRC (1), body (6) and body CRC (1), for 19
            // bytes.
            try
            {
                _SerialPort.Write(StrInByte, 0, StrInByte.Length);
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }
            // Every failure from here on closes the port and reports Error9.
            ret = ReadBytes(backNum);
            if (!ret)
            { 
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false; 
            }

            ret = CheckOutData(_bytesGet, true);
            if (!ret)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false; 
            }
            /*返回记录的条数*/
            int num = Convert.ToInt32(_bytesGet[12].ToString("X2") + _bytesGet[13].ToString("X2"), 16);
            #region 读取记录
            // The record count was read from reply bytes 12–13 as a big-endian value, so 0x01 0x2C
            // gives 300. A count of 0 skips the loop and goes straight to the closing frame.
            for (int i = 0; i < num; i++)
            {
                /* 
                Head:
                           <FFFFFFFF><0001><A3>  <0000> <0000> <xxxx> <68>
                param:
                 * 参数包含 地址 1、命令码 1、命令附带参数 1 2、数据域 1
                 */
                CmdCarryFaramter += 1;
                // Each record request has the same shape and differs only in CmdCarryFaramter,
                // which is 1 for the first record and num for the last. The device answers with
                // the record matching that number.
                HeadInit = _addressString + "0001" + OrderCmd + CmdCarryFaramter.ToString("X4") + OrderData;
                HeadInitByte = StringToBytes(HeadInit);
                CrcBeginValue = Crc8(0, HeadInitByte, HeadInitByte.Length);

                /*
                Data2:
                           < A1 >  < 06>  < xx >  < xx >  < xx > < xx >  < xx>  < xx >  < 00>
                param:
                 * 数据包含 重发标识、用户卡序列号、指纹序号、钥匙卡序列号
                 */
                Data1 = OrderCmd2;
                // The body is the single byte A1, which matches the 0001 length field in the
                // header.
                Data1Byte = StringToBytes(Data1);
                CrcAnswer = Crc8((byte)CrcBeginValue, Data1Byte, Data1Byte.Length);

                StrInByte = StringToBytes(HeadInit + CrcBeginValue.ToString("X2") + Data1 + CrcAnswer.ToString("X2"));

                try
                {
                    _SerialPort.Write(StrInByte, 0, StrInByte.Length);
                }
                catch
                {
                    _ErrorMsg = ErrorMessage.Error9;
                    _SerialPort.Close();
                    return false; 
                }
                // 13 bytes of framing overhead plus a 16-byte record body at indices 12–27.
                backNum = 15 + 14;
                ret = ReadBytes(backNum);
                if (!ret)
                {
                    _ErrorMsg = ErrorMessage.Error9;
                    _SerialPort.Close();
                    return false; 
                }

                ret = CheckOutData(_bytesGet, true);
                if (!ret)
                {
                    _ErrorMsg = ErrorMessage.Error9;
                    _SerialPort.Close();
                    return false; ;
                }

                // Record bytes 22–25 as eight hex digits. The all-FF value is stored as "0".
                UserIDStr = _bytesGet[22].ToString("X2") + _bytesGet[23].ToString("X2") + _bytesGet[24].ToString("X2") + _bytesGet[25].ToString("X2");

                /*时间格式强制保存了，21世纪*/
                DateTime t1 = DateTime.Now;
                // Bytes 12–17 hold second, minute, hour, day, month and two-digit year, each
                // printed as two hex digits. So a BCD byte 0x45 reads as 45. A byte such as 0x3A
                // becomes "3A", which makes TryParse fail.
                TimeStr = "20" + _bytesGet[17].ToString("X2") + "-" + _bytesGet[16].ToString("X2") + "-" + _bytesGet[15].ToString("X2") + " " + _bytesGet[14].ToString("X2") + ":" + _bytesGet[13].ToString("X2") + ":" + _bytesGet[12].ToString("X2");
                // Record bytes 18–21 as eight hex digits, stored as Sign_ID.
                DataReset = _bytesGet[18].ToString("X2") + _bytesGet[19].ToString("X2") + _bytesGet[20].ToString("X2") + _bytesGet[21].ToString("X2");
                // A record whose time text does not parse is dropped without error, and the loop
                // continues to the next record.
                if (DateTime.TryParse(TimeStr, out t1))
                {
                    this._Records.Add(new RecordModel()
                    {
                        Device_ID = _DeviceNumber,
                        Sign_ID = DataReset,
                        Patrol_Time = TimeStr,
                        Create_Time = CorrectionTime,
                        User_ID = (UserIDStr == "FFFFFFFF") ? "0" : UserIDStr
                    });
                }

                // The callback receives the total count num on every pass, not the index of the
                // record just read.
                if (this.showProgress != null)
                {
                    showProgress(num);
                }
            }
            #endregion
            #region 收尾
            // The closing frame uses the next CmdCarryFaramter value, num + 1, and reuses the A1
            // body. No reply is read for it, so its outcome is not checked.
            CmdCarryFaramter += 1;
            HeadInit = _addressString + "0001" + OrderCmd + CmdCarryFaramter.ToString("X4") + OrderData;
            HeadInitByte = StringToBytes(HeadInit);
            CrcBeginValue = Crc8(0, HeadInitByte, HeadInitByte.Length);

            Data1 = OrderCmd2;
            Data1Byte = StringToBytes(Data1);
            CrcAnswer = Crc8((byte)CrcBeginValue, Data1Byte, Data1Byte.Length);

            StrInByte = StringToBytes(HeadInit + CrcBeginValue.ToString("X2") + Data1 + CrcAnswer.ToString("X2"));

            try
            {
                _SerialPort.Write(StrInByte, 0, StrInByte.Length);
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false; 
            }

            System.Threading.Thread.Sleep(200);
            #endregion
            #endregion

            _SerialPort.Close();

            return true;
        }

        /// <summary>
        /// 下载设备信息-协议22用
        /// </summary>
        /// <param name="DeviceNumber"></param>
        /// <param name="IP"></param>
        /// <param name="PortName"></param>
        /// <param name="UploadFrequency"></param>
        /// <param name="ReadInterval"></param>
        /// <param name="CompanyNameCN"></param>
        /// <param name="CompanyNameEn"></param>
        /// <returns></returns>
        public override bool Download_DeviceInfor(string DeviceNumber, string IP, int PortName, int UploadFrequency, int ReadInterval, string CompanyNameCN, string CompanyNameEn)
        {
            // Sends the device settings: a handshake with command A7, then one 46-byte data frame,
            // then a closing frame. The handshake and the data frame must each be answered by a
            // 14-byte reply whose single body byte is A1.
            _ErrorMsg = "";

            string HeadOrderCmd = "A7";//命令码
            string HeadOrderData = "0000";//数据域
            string DataReset = "";
            string HeadInit = "";
            string Data1 = "";
            string OrderCmd2 = "A1";
            // 11 header bytes, 1 CRC byte, a 1-byte body and 1 CRC byte. The same length is read
            // for both acknowledgements.
            int backNum = 14; //返回数据的字节数  结果数据域为0个字节时的返回字节数

            int HeadCmdCarryFaramter = 0;
            int HeadCrcBeginValue = 0;
            int HeadCrcAnswer = 0;

            int DataCmdCarryFaramter = 0;
            int DataCrcBeginValue = 0;
            int DataCrcAnswer = 0;

            #region 报文

            byte[] HeadInitByte = null;//数据打包
            byte[] Data1Byte = null;//数据打包
            byte[] StrInByte = null;//数据打包
            bool ret = false;
            #endregion
            #region 连接串口
            try
            {
                _SerialPort = new System.IO.Ports.SerialPort();
                _SerialPort.PortName = _PortName;
                _SerialPort.DataBits = 8;
                _SerialPort.StopBits = StopBits.One;
                _SerialPort.Parity = System.IO.Ports.Parity.None;
                _SerialPort.BaudRate = _BaudRate;
                _SerialPort.ReadBufferSize = 1024;//默认4096个字节
                _SerialPort.WriteBufferSize = 512;

                _SerialPort.Open();
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error1;
                return ret;
            }
            _SerialPort.DiscardInBuffer();
            _SerialPort.DiscardOutBuffer();
            #endregion
            #region 连接串口成功OK
            #region 报文头

            /*12个字节组成数据  <FFFFFFFF><0006><A3><0000 0000><14>*/
            DataReset = _addressString + "0006" + HeadOrderCmd + HeadCmdCarryFaramter.ToString("X4") + HeadOrderData;
            // The header is built as for the record upload, but with command A7 and parameter 0.
            HeadInitByte = StringToBytes(DataReset);
            HeadCrcBeginValue = Crc8(0, HeadInitByte, HeadInitByte.Length);

            // Same layout as the record handshake, except that the body starts with 0001.
            Data1 = "0001" + _orderNumString + (0xff - Convert.ToInt32(_orderNumString, 16)).ToString("X2") + _readCardTypeString + "00";
            Data1Byte = StringToBytes(Data1);
            HeadCrcAnswer = Crc8((byte)HeadCrcBeginValue, Data1Byte, Data1Byte.Length);
            /*最后得到 FFFFFFFF0006A30000000014 xxxx0001A100 xx xx*/
            HeadInit = DataReset + HeadCrcBeginValue.ToString("X2") + Data1 + HeadCrcAnswer.ToString("X2");
            StrInByte = StringToBytes(HeadInit);

            try
            {
                _SerialPort.Write(StrInByte, 0, StrInByte.Length);
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return ret;
            }
            ret = ReadBytes(backNum);
            if (!ret)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return ret;
            }

            ret = CheckOutData(_bytesGet, true);
            if (!ret)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return ret;
            }
            // Besides a valid CRC, the reply body must be the acknowledgement byte A1. The byte is
            // compared as two-digit uppercase hex text.
            if (_bytesGet[12].ToString("X2") != OrderCmd2)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return ret;
            }

            #endregion
            #region 报文数据
            /*12个字节组成数据  <FFFFFFFF><002E><A7><0000 0000><14>*/
            DataCmdCarryFaramter++;
            // Length field 46 (002E) = device number 4 + address 4 + three 2-byte numbers 6 + two
            // 16-byte names 32. CmdCarryFaramter is 1 for this frame.
            DataReset = _addressString + 46.ToString("X4") + HeadOrderCmd + DataCmdCarryFaramter.ToString("X4") + HeadOrderData;
            HeadInitByte = StringToBytes(DataReset);
            DataCrcBeginValue = Crc8(0, HeadInitByte, HeadInitByte.Length);

            #region 报文数据封装
            // The value is sent as hex text, so it must contain only hex digits. It is left-padded
            // to 8 digits, and longer input is not cut, which grows the body past the length
            // declared in the header.
            Data1 = DeviceNumber.PadLeft(8, '0');
            // Each dotted part is parsed as decimal and sent as one byte, so "10" becomes 0A. A
            // part above 255 yields more than two digits, and a non-numeric part makes
            // Convert.ToInt32 throw.
            string[] IpGroup = IP.Split('.');
            string IpTemp = "";
            for (int i = 0; i < IpGroup.Length; i++)
            {
                IpTemp += Convert.ToInt32(IpGroup[i]).ToString("X2");
            }
            IpTemp = IpTemp.PadLeft(8, '0');

            Data1 += IpTemp;
            // Each value is written as four hex digits, big-endian; for example port 8080 becomes
            // 1F 90.
            Data1 += PortName.ToString("X4");
            Data1 += UploadFrequency.ToString("X4");
            Data1 += ReadInterval.ToString("X4");

            // Encoding.Default depends on the runtime and platform, so the same name can produce
            // different bytes on different machines.
            byte[] companyNameEn = Encoding.Default.GetBytes(CompanyNameEn);//公司名称英文
            string companyNameEn2 = "";
            for (int i = 0; i < companyNameEn.Length; i++)
            {
                companyNameEn2 += companyNameEn[i].ToString("X2");
            }
            // Each name takes exactly 16 bytes: shorter names are padded with zero bytes, and
            // longer ones are cut, which can split a multi-byte character. The English name is
            // placed before the Chinese one.
            companyNameEn2 = companyNameEn2.PadRight(32, '0').Substring(0, 32);

            Data1 += companyNameEn2;

            byte[] companyNameCN = Encoding.Default.GetBytes(CompanyNameCN);
            string companyNameCN2 = "";
            for (int i = 0; i < companyNameCN.Length; i++)
            {
                companyNameCN2 += companyNameCN[i].ToString("X2");
            }
            companyNameCN2 = companyNameCN2.PadRight(32, '0').Substring(0, 32);

            Data1 += companyNameCN2;
            #endregion
            Data1Byte = StringToBytes(Data1);
            DataCrcAnswer = Crc8((byte)DataCrcBeginValue, Data1Byte, Data1Byte.Length);
            /*最后得到 FFFFFFFF0006A30000000014 xxxx0001A100 xx xx*/
            HeadInit = DataReset + DataCrcBeginValue.ToString("X2") + Data1 + DataCrcAnswer.ToString("X2");
            StrInByte = StringToBytes(HeadInit);

            try
            {
                _SerialPort.Write(StrInByte, 0, StrInByte.Length);
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return ret;
            }
            // The data frame gets the same 14-byte acknowledgement check as the handshake.
            ret = ReadBytes(backNum);
            if (!ret)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return ret;
            }

            ret = CheckOutData(_bytesGet, true);
            if (!ret)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return ret;
            }
            if (_bytesGet[12].ToString("X2") != OrderCmd2)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return ret;
            }
            #endregion
            #region 尾部收尾
            // The closing frame uses parameter 2, one past the data frame, with body A1 and no
            // reply read.
            HeadCmdCarryFaramter = DataCmdCarryFaramter + 1;
            DataReset = _addressString + 0x0001.ToString("X4") + HeadOrderCmd + HeadCmdCarryFaramter.ToString("X4") + HeadOrderData;
            HeadInitByte = StringToBytes(DataReset);
            HeadCrcBeginValue = Crc8(0, HeadInitByte, HeadInitByte.Length);

            Data1 = OrderCmd2;
            Data1Byte = StringToBytes(Data1);
            HeadCrcAnswer = Crc8((byte)HeadCrcBeginValue, Data1Byte, Data1Byte.Length);

            HeadInit = DataReset + HeadCrcBeginValue.ToString("X2") + Data1 + HeadCrcAnswer.ToString("X2");
            StrInByte = StringToBytes(HeadInit);

            try
            {
                _SerialPort.Write(StrInByte, 0, StrInByte.Length);
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return ret;
            }

            System.Threading.Thread.Sleep(200);

            #endregion
            #endregion

            _SerialPort.Close();

            return true;
        }

        /// <summary>
        /// 读取设备信息-协议22用
        /// </summary>
        /// <returns></returns>
        public override bool Upload_DeviceNumber()
        {
            // Clearing the number first means it stays empty unless the full exchange below
            // reaches the decode step.
            _ErrorMsg = "";
            _DeviceNumber = "";

            string HeadOrderCmd = "A8";//命令码
            string HeadOrderData = "0000";//数据域
            string DataReset = "";
            string HeadInit = "";
            string Data1 = "";
            string OrderCmd2 = "A1";
            // The handshake reply carries a 2-byte body, whose value is checked against 1 below.
            int backNum = 15; //返回数据的字节数  结果数据域为0个字节时的返回字节数

            int HeadCmdCarryFaramter = 0;
            int HeadCrcBeginValue = 0;
            int HeadCrcAnswer = 0;

            int DataCmdCarryFaramter = 0;
            int DataCrcBeginValue = 0;
            int DataCrcAnswer = 0;

            #region 报文
            byte[] HeadInitByte = null;//数据打包
            byte[] Data1Byte = null;//数据打包
            byte[] StrInByte = null;//数据打包
            bool ret = false;
            #endregion
            #region 连接串口
            try
            {
                _SerialPort = new System.IO.Ports.SerialPort();
                _SerialPort.PortName = _PortName;
                _SerialPort.DataBits = 8;
                _SerialPort.StopBits = StopBits.One;
                _SerialPort.Parity = System.IO.Ports.Parity.None;
                _SerialPort.BaudRate = _BaudRate;
                _SerialPort.ReadBufferSize = 1024;//默认4096个字节
                _SerialPort.WriteBufferSize = 512;

                _SerialPort.Open();
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error1;
                return ret;
            }
            _SerialPort.DiscardInBuffer();
            _SerialPort.DiscardOutBuffer();
            #endregion
            #region 连接串口成功OK
            #region 报文头

            /*12个字节组成数据  <FFFFFFFF><0006><A3><0000 0000><14>*/
            DataReset = _addressString + "0006" + HeadOrderCmd + HeadCmdCarryFaramter.ToString("X4") + HeadOrderData;
            HeadInitByte = StringToBytes(DataReset);
            HeadCrcBeginValue = Crc8(0, HeadInitByte, HeadInitByte.Length);

            // Same layout as the download handshake but with command A8 and a 0000 prefix, as in
            // the record upload.
            Data1 = "0000" + _orderNumString + (0xff - Convert.ToInt32(_orderNumString, 16)).ToString("X2") + _readCardTypeString + "00";
            Data1Byte = StringToBytes(Data1);
            HeadCrcAnswer = Crc8((byte)HeadCrcBeginValue, Data1Byte, Data1Byte.Length);
            /*最后得到 FFFFFFFF0006A30000000014 xxxx0001A100 xx xx*/
            HeadInit = DataReset + HeadCrcBeginValue.ToString("X2") + Data1 + HeadCrcAnswer.ToString("X2");
            StrInByte = StringToBytes(HeadInit);

            try
            {
                _SerialPort.Write(StrInByte, 0, StrInByte.Length);
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return ret;
            }
            ret = ReadBytes(backNum);
            if (!ret)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return ret;
            }

            ret = CheckOutData(_bytesGet, true);
            if (!ret)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return ret;
            }
            // Reply bytes 12–13 as a big-endian count; anything other than one ends the exchange
            // with Error9 before any data is requested.
            int number = Convert.ToInt32(_bytesGet[12].ToString("X2") + _bytesGet[13].ToString("X2"), 16);
            if (number != 1)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return ret;
                
            }

            #endregion
            #region 报文数据
            DataCmdCarryFaramter++;
            // Requests block 1 with body A1, following the same pattern as a single record
            // request.
            DataReset = _addressString + "0001" + HeadOrderCmd + DataCmdCarryFaramter.ToString("X4") + HeadOrderData;
            HeadInitByte = StringToBytes(DataReset);
            DataCrcBeginValue = Crc8(0, HeadInitByte, HeadInitByte.Length);

            Data1 = OrderCmd2;
            Data1Byte = StringToBytes(Data1);
            DataCrcAnswer = Crc8((byte)DataCrcBeginValue, Data1Byte, Data1Byte.Length);

            HeadInit = DataReset + DataCrcBeginValue.ToString("X2") + Data1 + DataCrcAnswer.ToString("X2");
            StrInByte = StringToBytes(HeadInit);

            try
            {
                _SerialPort.Write(StrInByte, 0, StrInByte.Length);
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return ret;
            }
            // A 46-byte settings body plus 13 bytes of framing, the same layout that
            // Download_DeviceInfor sends.
            backNum = 44 + 15;
            ret = ReadBytes(backNum);
            if (!ret)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return ret;
            }

            ret = CheckOutData(_bytesGet, true);
            if (!ret)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return ret;
            }
            // Bytes 12–15 become eight hex digits, for example 00 00 12 34 gives "00001234",
            // matching the form that Download_DeviceInfor writes.
            _DeviceNumber = _bytesGet[12].ToString("X2") + _bytesGet[13].ToString("X2") + _bytesGet[14].ToString("X2") + _bytesGet[15].ToString("X2");
            // The address bytes are rendered in decimal, reversing the per-part hex encoding used
            // when downloading.
            string _DeviceIP = _bytesGet[16].ToString() + "."
                            + _bytesGet[17].ToString() + "."
                            + _bytesGet[18].ToString() + "."
                            + _bytesGet[19].ToString();// IP;
            // Bytes 20–21 as a big-endian number, the same layout as the port field in the
            // download body.
            int _DevicePort = Convert.ToInt32(_bytesGet[20].ToString("X2") + _bytesGet[21].ToString("X2"), 16);
            string s = _DevicePort.ToString();
            int _UploadFrequency = Convert.ToInt32(_bytesGet[22].ToString("X2") + _bytesGet[23].ToString("X2"), 16);
            string s2 = _UploadFrequency.ToString();

            #endregion
            #region 尾部收尾
            // The closing frame uses parameter 2 and no reply is read. The port is then closed
            // after a 200 ms pause.
            HeadCmdCarryFaramter = DataCmdCarryFaramter + 1;
            DataReset = _addressString + 0x0001.ToString("X4") + HeadOrderCmd + HeadCmdCarryFaramter.ToString("X4") + HeadOrderData;
            HeadInitByte = StringToBytes(DataReset);
            HeadCrcBeginValue = Crc8(0, HeadInitByte, HeadInitByte.Length);

            Data1 = OrderCmd2;
            Data1Byte = StringToBytes(Data1);
            HeadCrcAnswer = Crc8((byte)HeadCrcBeginValue, Data1Byte, Data1Byte.Length);

            HeadInit = DataReset + HeadCrcBeginValue.ToString("X2") + Data1 + HeadCrcAnswer.ToString("X2");
            StrInByte = StringToBytes(HeadInit);

            try
            {
                _SerialPort.Write(StrInByte, 0, StrInByte.Length);
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return ret;
            }

            System.Threading.Thread.Sleep(200);

            #endregion
            #endregion

            _SerialPort.Close();

            return true;
        }

        /// <summary>
        /// 校正时间-协议22用
        /// </summary>
        /// <param name="CorrectionTime"></param>
        /// <returns></returns>
        public override bool CorrectionTime(DateTime CorrectionTime)
        {
            // Sets the device clock: a handshake with command A1, then a 7-byte time frame, then a
            // closing frame. The handshake and the time frame must each be acknowledged by a
            // 14-byte reply whose body byte is A1.
            _ErrorMsg = "";

            string HeadOrderCmd = "A1";//命令码
            string HeadOrderData = "0000";//数据域
            string DataReset = "";
            string HeadInit = "";
            string Data1 = "";
            string OrderCmd2 = "A1";
            int backNum = 14; //返回数据的字节数  结果数据域为0个字节时的返回字节数

            int HeadCmdCarryFaramter = 0;
            int HeadCrcBeginValue = 0;
            int HeadCrcAnswer = 0;

            int DataCmdCarryFaramter = 0;
            int DataCrcBeginValue = 0;
            int DataCrcAnswer = 0;

            #region 报文
            byte[] HeadInitByte = null;//数据打包
            byte[] Data1Byte = null;//数据打包
            byte[] StrInByte = null;//数据打包
            bool ret = false;
            #endregion
            #region 连接串口
            try
            {
                _SerialPort = new System.IO.Ports.SerialPort();
                _SerialPort.PortName = _PortName;
                _SerialPort.DataBits = 8;
                _SerialPort.StopBits = StopBits.One;
                _SerialPort.Parity = System.IO.Ports.Parity.None;
                _SerialPort.BaudRate = _BaudRate;
                _SerialPort.ReadBufferSize = 1024;//默认4096个字节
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
            #endregion
            #region 连接串口成功OK
            #region 报文头

            /*12个字节组成数据  <FFFFFFFF><0006><A3><0000 0000><14>*/
            DataReset = _addressString + "0006" + HeadOrderCmd + HeadCmdCarryFaramter.ToString("X4") + HeadOrderData;
            HeadInitByte = StringToBytes(DataReset);
            HeadCrcBeginValue = Crc8(0, HeadInitByte, HeadInitByte.Length);

            // Uses the 0001-prefixed handshake body, as the download and erase operations do.
            Data1 = "0001" + _orderNumString + (0xff - Convert.ToInt32(_orderNumString, 16)).ToString("X2") + _readCardTypeString + "00";
            Data1Byte = StringToBytes(Data1);
            HeadCrcAnswer = Crc8((byte)HeadCrcBeginValue, Data1Byte, Data1Byte.Length);
            /*最后得到 FFFFFFFF0006A30000000014 xxxx0001A100 xx xx*/
            HeadInit = DataReset + HeadCrcBeginValue.ToString("X2") + Data1 + HeadCrcAnswer.ToString("X2");
            StrInByte = StringToBytes(HeadInit);

            try
            {
                _SerialPort.Write(StrInByte, 0, StrInByte.Length);
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }
            ret = ReadBytes(backNum);
            if (!ret)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }

            ret = CheckOutData(_bytesGet, true);
            if (!ret)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }
            if (_bytesGet[12].ToString("X2") != OrderCmd2)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }

            #endregion
            #region 报文数据
            DataCmdCarryFaramter++;
            // The length field is 0007 for the seven time bytes built next. CmdCarryFaramter is 1.
            DataReset = _addressString + "0007" + HeadOrderCmd + DataCmdCarryFaramter.ToString("X4") + HeadOrderData;
            HeadInitByte = StringToBytes(DataReset);
            DataCrcBeginValue = Crc8(0, HeadInitByte, HeadInitByte.Length);

            // Each field is sent as a plain binary byte, not BCD, so hour 23 goes out as 0x17. Day
            // of week uses the .NET numbering, where Sunday is 0. The year must lie between 2000
            // and 2255 to fit two hex digits.
            Data1 = (CorrectionTime.Year - 2000).ToString("X2")
                  + CorrectionTime.Month.ToString("X2")
                  + CorrectionTime.Day.ToString("X2") 
                  + ((int)CorrectionTime.DayOfWeek).ToString("X2")
                  + CorrectionTime.Hour.ToString("X2")
                  + CorrectionTime.Minute.ToString("X2")
                  + CorrectionTime.Second.ToString("X2");
            Data1Byte = StringToBytes(Data1);
            DataCrcAnswer = Crc8((byte)DataCrcBeginValue, Data1Byte, Data1Byte.Length);

            HeadInit = DataReset + DataCrcBeginValue.ToString("X2") + Data1 + DataCrcAnswer.ToString("X2");
            StrInByte = StringToBytes(HeadInit);

            try
            {
                _SerialPort.Write(StrInByte, 0, StrInByte.Length);
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }
            // The reply to the time frame is again 14 bytes and must carry A1.
            ret = ReadBytes(backNum);
            if (!ret)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }

            ret = CheckOutData(_bytesGet, true);
            if (!ret)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }
            if (_bytesGet[12].ToString("X2") != OrderCmd2)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }
            #endregion
            #region 尾部收尾
            // The closing frame uses parameter 2 with body A1; no reply is read.
            HeadCmdCarryFaramter = DataCmdCarryFaramter + 1;
            DataReset = _addressString + 0x0001.ToString("X4") + HeadOrderCmd + HeadCmdCarryFaramter.ToString("X4") + HeadOrderData;
            HeadInitByte = StringToBytes(DataReset);
            HeadCrcBeginValue = Crc8(0, HeadInitByte, HeadInitByte.Length);

            Data1 = OrderCmd2;
            Data1Byte = StringToBytes(Data1);
            HeadCrcAnswer = Crc8((byte)HeadCrcBeginValue, Data1Byte, Data1Byte.Length);

            HeadInit = DataReset + HeadCrcBeginValue.ToString("X2") + Data1 + HeadCrcAnswer.ToString("X2");
            StrInByte = StringToBytes(HeadInit);

            try
            {
                _SerialPort.Write(StrInByte, 0, StrInByte.Length);
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }

            System.Threading.Thread.Sleep(200);

            #endregion
            #endregion

            _SerialPort.Close();

            return true;
        }

        /// <summary>
        /// 擦除设备数据-协议22用
        /// </summary>
        /// <returns></returns>
        public override bool DeleteDeviceData()
        {
            // Sends an erase request with command A4: a handshake, then a single acknowledgement,
            // then a closing frame. There is no data frame in between.
            _ErrorMsg = "";

            string HeadOrderCmd = "A4";//命令码
            string HeadOrderData = "0000";//数据域
            string DataReset = "";
            string HeadInit = "";
            string Data1 = "";
            string OrderCmd2 = "A1";
            int backNum = 14; //返回数据的字节数  结果数据域为0个字节时的返回字节数

            int HeadCmdCarryFaramter = 0;
            int HeadCrcBeginValue = 0;
            int HeadCrcAnswer = 0;

            #region 报文
            byte[] HeadInitByte = null;//数据打包
            byte[] Data1Byte = null;//数据打包
            byte[] StrInByte = null;//数据打包
            bool ret = false;
            #endregion
            #region 连接串口
            try
            {
                _SerialPort = new System.IO.Ports.SerialPort();
                _SerialPort.PortName = _PortName;
                _SerialPort.DataBits = 8;
                _SerialPort.StopBits = StopBits.One;
                _SerialPort.Parity = System.IO.Ports.Parity.None;
                _SerialPort.BaudRate = _BaudRate;
                _SerialPort.ReadBufferSize = 1024;//默认4096个字节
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
            #endregion
            #region 连接串口成功OK
            #region 报文头

            /*12个字节组成数据  <FFFFFFFF><0006><A3><0000 0000><14>*/
            DataReset = _addressString + "0006" + HeadOrderCmd + HeadCmdCarryFaramter.ToString("X4") + HeadOrderData;
            HeadInitByte = StringToBytes(DataReset);
            HeadCrcBeginValue = Crc8(0, HeadInitByte, HeadInitByte.Length);

            // Same 0001-prefixed handshake body as the download and time operations.
            Data1 = "0001" + _orderNumString + (0xff - Convert.ToInt32(_orderNumString, 16)).ToString("X2") + _readCardTypeString + "00";
            Data1Byte = StringToBytes(Data1);
            HeadCrcAnswer = Crc8((byte)HeadCrcBeginValue, Data1Byte, Data1Byte.Length);
            /*最后得到 FFFFFFFF0006A30000000014 xxxx0001A100 xx xx*/
            HeadInit = DataReset + HeadCrcBeginValue.ToString("X2") + Data1 + HeadCrcAnswer.ToString("X2");
            StrInByte = StringToBytes(HeadInit);

            try
            {
                _SerialPort.Write(StrInByte, 0, StrInByte.Length);
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }
            /*时间设置特别长才行*/
            int _TimeoutEx = _Timeout;
            // The timeout is raised to 30 s only for this reply, and the caller's value is put
            // back right after the read.
            _Timeout = 30;
            ret = ReadBytes(backNum);
            _Timeout = _TimeoutEx;
            if (!ret)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }

            ret = CheckOutData(_bytesGet, true);
            if (!ret)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }
            // The 14-byte reply must carry the acknowledgement byte A1, as in the other commands.
            if (_bytesGet[12].ToString("X2") != OrderCmd2)
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }

            #endregion
            #region 尾部收尾
            // With no data frame, the closing frame takes parameter 1.
            HeadCmdCarryFaramter += 1;
            DataReset = _addressString + 0x0001.ToString("X4") + HeadOrderCmd + HeadCmdCarryFaramter.ToString("X4") + HeadOrderData;
            HeadInitByte = StringToBytes(DataReset);
            HeadCrcBeginValue = Crc8(0, HeadInitByte, HeadInitByte.Length);

            Data1 = OrderCmd2;
            Data1Byte = StringToBytes(Data1);
            HeadCrcAnswer = Crc8((byte)HeadCrcBeginValue, Data1Byte, Data1Byte.Length);

            HeadInit = DataReset + HeadCrcBeginValue.ToString("X2") + Data1 + HeadCrcAnswer.ToString("X2");
            StrInByte = StringToBytes(HeadInit);

            try
            {
                _SerialPort.Write(StrInByte, 0, StrInByte.Length);
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }

            // The closing frame's reply is not read. The port is closed after this pause.
            System.Threading.Thread.Sleep(200);

            #endregion
            #endregion

            _SerialPort.Close();

            return true;
        }
        #endregion
    }
}
