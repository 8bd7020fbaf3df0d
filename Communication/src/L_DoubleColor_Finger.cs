/*
 * Drives a serial-port fingerprint and record device through a framed protocol whose frames are
 * built as hex text. Each public operation opens the port, exchanges a sequence of frames, sends a
 * closing A1 frame, waits 200 ms and closes the port. Frames are converted by StringToBytes and
 * sealed with two chained Crc8 bytes. Replies land in the shared _bytesGet buffer through
 * ReadBytes and must pass CheckOutData before any field is read. Failures set _ErrorMsg to Error1
 * when the port cannot open and to Error9 otherwise, then return false. Upload_Record calls
 * Upload_DeviceNumber first, and SetProtocol changes bytes that several opening frames carry.
 */
using System;
using System.Globalization;
using System.Text;
using System.IO.Ports;
using System.Collections.Generic;

using Models;
using Languages;

namespace Communication
{
    /// <summary>
    /// Every frame has the same layout: an 11-byte header, a header CRC byte, the body, and a body
    /// CRC byte. The header holds a 4-byte address, a 2-byte body length, a 1-byte command, a
    /// 2-byte message number and a 2-byte device field. So a reply of N bytes carries N - 13 body
    /// bytes, starting at index 12. Within one operation MsgNo starts at 0 and rises by 1 for each
    /// further frame sent.
    /// </summary>
    public class L_DoubleColor_Finger : CommService, ICommunication.IL_DoubleColor_Finger, ICommunication.ICommService
    {
        /// <summary>
        /// Holds the most recent reply read by ReadBytes. Every method reads reply fields straight
        /// out of it, so its contents are only valid until the next ReadBytes call.
        /// </summary>
        private byte[] _bytesGet = null;
        /// <summary>
        /// Hex text for the four address bytes that open every header.
        /// </summary>
        private string _addressString = "FFFFFFFF";
        /// <summary>
        /// _orderNumString and _readCardTypeString are each inserted into a body as one byte, so
        /// each must be exactly two hex digits. The order byte is always followed by its
        /// complement, 0xFF minus its value: "01" is sent as 01 FE.
        /// </summary>
        private string _orderNumString = "01";
        private string _readCardTypeString = "01";
        /// <summary>
        /// Hex text of the last template captured by OpenFingerReader; it is 1000 hex digits after
        /// a full capture.
        /// </summary>
        private string _fingerString = "";

        public L_DoubleColor_Finger()
            : base()
        {
        }

        /// <summary>
        /// Sets the fixed 115200 baud rate and creates a SerialPort object. Most operations replace
        /// that object with a fresh one, but OpenFingerReader configures and opens whichever object
        /// is assigned at the time.
        /// </summary>
        public L_DoubleColor_Finger(string PortName, int Timeout)
            : base()
        {
            this._PortName = PortName;
            this._Timeout = Timeout;
            this._BaudRate = 115200;
            this._SerialPort = new SerialPort();
        }

        /// <summary>
        /// Returns the text left by OpenFingerReader. It is cleared when the image transfer starts
        /// and filled only when both image parts have arrived and passed their checks.
        /// </summary>
        public override string GetFinger()
        {
            return this._fingerString;
        }

        /// <summary>
        /// Stores the values without checking them. They are parsed only later, when an opening
        /// frame is built, and a non-hex value then fails in Convert.ToInt32 or in StringToBytes.
        /// </summary>
        public override void SetProtocol(string OrderNum, string ReadCardType)
        {
            this._orderNumString = OrderNum;
            this._readCardTypeString = ReadCardType;
        }

        /// <summary>
        /// Parses two hex digits at a time, left to right, so "FF0006" gives {0xFF, 0x00, 0x06}.
        /// The input must have even length: the array is sized Length / 2, and an odd trailing
        /// digit makes Substring throw. An empty string gives an empty array.
        /// </summary>
        private byte[] StringToBytes(string ML)
        {
            byte[] bt = new byte[ML.Length / 2];                       //取长度   
            int n = 0;                                                  //用来标记bt长度 
            int br;
            while (ML.Length > 0)
            {
                br = int.Parse(ML.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);   //进制转换 
                bt[n] = (byte)br;
                ML = ML.Substring(2, ML.Length - 2);
                n++;
            }
            return bt;
        }

        /// <summary>
        /// A bitwise CRC-8 that works least-significant-bit first with the constant 0x8C and starts
        /// from firstbyte instead of zero. Passing the header CRC as firstbyte continues the same
        /// register into the body. The body CRC therefore equals a CRC over header and body
        /// together, and every frame builder and CheckOutData chain it this way. Only the first len
        /// bytes of ptr are used, and the result is always in 0..255.
        /// </summary>
        private int Crc8(byte firstbyte, byte[] ptr, int len)
        {
            int i;
            byte crc8 = firstbyte;
            for (int j = 0; j < len; j++)
            {
                crc8 ^= ptr[j];
                for (i = 0; i < 8; i++)
                {
                    // Each step shifts right one bit and XORs in the constant when the bit shifted
                    // out is 1. For example, a register of 0x01 becomes 0x00 ^ 0x8C = 0x8C.
                    if ((crc8 & 1) == 1)
                    {
                        crc8 = (byte)((crc8 >> 1) ^ 0x8c);
                    }
                    else
                     {
                         crc8 >>= 1;
                    }
                }
            }
            return crc8;
        }

        /// <summary>
        /// Polls the port in a tight loop until at least NumToRead bytes are buffered, then reads
        /// exactly that many into a fresh _bytesGet. Any extra bytes stay in the port buffer for
        /// the next read. It returns false if _Disposing becomes true or the elapsed whole seconds
        /// exceed _Timeout.
        /// </summary>
        private bool ReadBytes(int NumToRead)
        {
            DateTime t0 = System.DateTime.Now;
            while (!this._Disposing)
            {
                DateTime t1 = System.DateTime.Now;
                // The cast truncates the elapsed time. With _Timeout = 5 the loop gives up only
                // once 6 full seconds have passed, and with _Timeout = 0 it gives up after 1
                // second.
                if ((int)(t1 - t0).TotalSeconds > this._Timeout)
                { return false; }
                if (this._SerialPort.BytesToRead >= NumToRead)
                {
                    // A new array is allocated on every read, so a reference to an earlier
                    // _bytesGet keeps the older reply.
                    this._bytesGet = new byte[NumToRead];
                    this._SerialPort.Read(this._bytesGet, 0, NumToRead);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Recomputes the header CRC over bytes 0..10 and compares it with byte 11. With
        /// CheckHeadAndBody it also recomputes the body CRC, seeded with the header CRC, over bytes
        /// 12 to Length - 2 and compares it with the last byte. It needs at least 12 bytes, or 13
        /// with the body check. Every caller passes a fixed-length reply of 14 bytes or more.
        /// </summary>
        private bool CheckOutData(byte[] BytesData, bool CheckHeadAndBody)
        {
            byte[] HeadBytesData = null;
            byte[] BodyBytesData = null;
            int Crc8Head = 0;
            int Crc8Body = 0;
            int BodyLength = 0;
            HeadBytesData = new byte[11];
            Array.Copy(BytesData, 0, HeadBytesData, 0, 11);
            Crc8Head = Crc8(0x00, HeadBytesData, HeadBytesData.Length);
            if (CheckHeadAndBody)
            {
                // The body is everything between the header CRC and the final CRC. For a 14-byte
                // reply, BodyLength = 14 - 12 - 1 = 1, the single status byte at index 12.
                BodyLength = BytesData.Length - 12 - 1;
                BodyBytesData = new byte[BodyLength];
                Array.Copy(BytesData, 12, BodyBytesData, 0, BodyLength);
                Crc8Body = Crc8((byte)Crc8Head, BodyBytesData, BodyBytesData.Length);
                if (Crc8Head == BytesData[11] && Crc8Body == BytesData[BytesData.Length - 1])
                { return true; }
            }
            else
            {
                if (Crc8Head == BytesData[11])
                { return true; }
            }
            return false;
        }

        /// <summary>
        /// Runs three frames under command F1: a clear frame, a write frame carrying the order
        /// byte, and a restart frame. The first two must each be answered by a 14-byte reply whose
        /// one body byte is A1. The restart frame is sent without waiting for a reply. The order
        /// byte comes from the argument, not from _orderNumString.
        /// </summary>
        public bool DownloadProtocolOrder(string OrderNum, bool ReadNewTypeCard)
        {
            _ErrorMsg = "";
            string DevCmd = "F1";
            string DeviceNumber = "0000";
            string fullOrder = "";
            string HeadString = "";
            string BodyString = "";
            string ReceiveOkString = "A1";

            int MsgNo = 0;
            int Crc8Head = 0;
            int Crc8Body = 0;
            // 14 bytes = 13 bytes of framing plus one status byte.
            int BytesToGet = 14;

            byte[] HeadBytesData = null;
            byte[] BodyBytesData = null;
            byte[] BytesData = null;
            bool ReadOk = false;

            //打开端口
            try
            {
                // A new SerialPort is created for the operation, at 8 data bits, one stop bit, no
                // parity and the stored baud rate. Any exception while configuring or opening
                // becomes Error1, and nothing is left open.
                this._SerialPort = new SerialPort();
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
                this._ErrorMsg = ErrorMessage.Error1;
                return false;
            }
            // Leftover bytes from earlier exchanges are dropped, so the first ReadBytes sees only
            // the reply to this operation's frames.
            this._SerialPort.DiscardInBuffer();
            this._SerialPort.DiscardOutBuffer();

            //删除协议
            HeadString = this._addressString + "0006" + DevCmd + MsgNo.ToString("X4") + DeviceNumber;
            // The header is the address, the body length 0006, the command F1, MsgNo 0000 and
            // 0000, which is 11 bytes. Its CRC then seeds the body CRC.
            HeadBytesData = this.StringToBytes(HeadString);
            Crc8Head = this.Crc8(0x00, HeadBytesData, HeadBytesData.Length);
            BodyString = "000100000000";              //清除
            BodyBytesData = this.StringToBytes(BodyString);
            Crc8Body = this.Crc8((byte)Crc8Head, BodyBytesData, BodyBytesData.Length);
            // The frame is assembled as text with each CRC as two hex digits and converted to
            // bytes once more. A six-byte body gives 11 + 1 + 6 + 1 = 19 bytes.
            fullOrder = HeadString + Crc8Head.ToString("X2") + BodyString + Crc8Body.ToString("X2");
            BytesData = this.StringToBytes(fullOrder);
            try
            {
                this._SerialPort.Write(BytesData, 0, BytesData.Length);
            }
            catch
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return false;
            }
            // A short reply within _Timeout, a CRC mismatch and a status byte other than A1 all
            // end the same way: Error9, the port closed, and false returned.
            ReadOk = this.ReadBytes(BytesToGet);
            if (!ReadOk)
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return false;
            }
            ReadOk = this.CheckOutData(this._bytesGet, true);
            if (!ReadOk)
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return false;
            }
            if (this._bytesGet[12].ToString("X2") != ReceiveOkString)
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return false;
            }

            //写入协议
            MsgNo += 1;
            // The write frame's body is four bytes: the order byte, its complement, the new-card
            // flag and a zero byte. For OrderNum "05" with ReadNewTypeCard true, 0xFF - 0x05 =
            // 0xFA, which gives the body "05FA0100".
            HeadString = this._addressString + "0004" + DevCmd + MsgNo.ToString("X4") + DeviceNumber;
            HeadBytesData = this.StringToBytes(HeadString);
            Crc8Head = this.Crc8(0x00, HeadBytesData, HeadBytesData.Length);
            string orderNum1 = ReadNewTypeCard ? "01" : "00" ;                                          //是否是新卡支持指令
            string orderNum2 = OrderNum;
            // OrderNum is expected as two hex digits, 00 to FF. Only then is the complement also
            // one byte, so that the body matches the declared length 0004.
            int orderNum3 = 0xFF - System.Convert.ToInt32(OrderNum, 16);
            BodyString = orderNum2 + orderNum3.ToString("X2") + orderNum1 + "00";
            BodyBytesData = this.StringToBytes(BodyString);
            Crc8Body = this.Crc8((byte)Crc8Head, BodyBytesData, BodyBytesData.Length);
            fullOrder = HeadString + Crc8Head.ToString("X2") + BodyString + Crc8Body.ToString("X2");
            BytesData = this.StringToBytes(fullOrder);
            try
            {
                this._SerialPort.Write(BytesData, 0, BytesData.Length);
            }
            catch
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return false;
            }
            ReadOk = this.ReadBytes(BytesToGet);
            if (!ReadOk)
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return false;
            }
            ReadOk = this.CheckOutData(this._bytesGet, true);
            if (!ReadOk)
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return false;
            }
            if (this._bytesGet[12].ToString("X2") != ReceiveOkString)
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return false;
            }

            //重启设备
            MsgNo += 1;
            // The restart frame carries a one-byte body, A1. No reply is read, and the port is
            // held open for 200 ms after the write before it is closed.
            HeadString = this._addressString + "0001" + DevCmd + MsgNo.ToString("X4") + DeviceNumber;
            HeadBytesData = this.StringToBytes(HeadString);
            Crc8Head = this.Crc8(0x00, HeadBytesData, HeadBytesData.Length);
            BodyString = ReceiveOkString;
            BodyBytesData = this.StringToBytes(BodyString);
            Crc8Body = this.Crc8((byte)Crc8Head, BodyBytesData, BodyBytesData.Length);
            fullOrder = HeadString + Crc8Head.ToString("X2") + BodyString + Crc8Body.ToString("X2");
            BytesData = this.StringToBytes(fullOrder);
            try
            {
                this._SerialPort.Write(BytesData, 0, BytesData.Length);
            }
            catch
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return false;
            }
            System.Threading.Thread.Sleep(200);
            this._SerialPort.Close();
            return true;
        }

        /// <summary>
        /// First calls Upload_DeviceNumber, which opens and closes the port itself and fills
        /// _DeviceNumber; if that call fails, its error message is kept. The method then reopens
        /// the port, asks for the record count under command A3, and fetches records one at a time
        /// by answering each with an A1 frame. CorrectionTime is only copied into each record's
        /// Create_Time and is never sent to the device.
        /// </summary>
        public override bool Upload_Record(DateTime CorrectionTime)
        {
            if (!this.Upload_DeviceNumber())
            { return false; }
            // Upload_DeviceNumber has already closed the port after its own closing frame. The 500
            // ms pause comes before the port is reopened here.
            System.Threading.Thread.Sleep(500);
            _ErrorMsg = "";
            // The list is replaced before any exchange takes place. After a failure, _Records
            // holds only the records read before it.
            _Records = new System.Collections.Generic.List<RecordModel>();
            string DateTemp = "";
            string timeTemp = "";
            if (this._DeviceNumber == "")
            {
                this._ErrorMsg = ErrorMessage.Error10;
                return false;
            }

            string DevCmd = "A3";
            string DeviceNumber = "0000";
            string fullOrder = "";
            string Head = "";
            string Body = "";
            string ReceiveOkString = "A1";

            int MsgNo = 0;
            int Crc8Head = 0;
            int Crc8Body = 0;
            // 15 bytes = 13 bytes of framing plus a two-byte record count.
            int BytesToGet = 15;

            byte[] HeadBytesData = null;
            byte[] BodyBytesData = null;
            byte[] BytesData = null;
            bool ReadOk = false;

            //打开端口
            try
            {
                this._SerialPort = new SerialPort();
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
                this._ErrorMsg = ErrorMessage.Error1;
                return false;
            }
            this._SerialPort.DiscardInBuffer();
            this._SerialPort.DiscardOutBuffer();

            //获取记录数
            Head = this._addressString + "0006" + DevCmd + MsgNo.ToString("X4") + DeviceNumber;
            HeadBytesData = this.StringToBytes(Head);
            Crc8Head = this.Crc8(0x00, HeadBytesData, HeadBytesData.Length);
            // The opening body is six bytes: 0000, the order byte, its complement, the card-type
            // byte and 00. With both defaults at "01" this is 0000 01 FE 01 00. The reply carries
            // a count, so no A1 status byte is checked.
            Body = "0000" + this._orderNumString + (0xFF - System.Convert.ToInt32(this._orderNumString, 16)).ToString("X2") + _readCardTypeString + "00";
            BodyBytesData = this.StringToBytes(Body);
            Crc8Body = this.Crc8((byte)Crc8Head, BodyBytesData, BodyBytesData.Length);
            fullOrder = Head + Crc8Head.ToString("X2") + Body + Crc8Body.ToString("X2");
            BytesData = this.StringToBytes(fullOrder);
            try
            {
                this._SerialPort.Write(BytesData, 0, BytesData.Length);
            }
            catch
            {
                //设置错误信息
                this._ErrorMsg = ErrorMessage.Error9;
                //关闭端口
                this._SerialPort.Close();
                return false;
            }
            ReadOk = this.ReadBytes(BytesToGet);
            if (!ReadOk)
            {
                //设置错误信息
                this._ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }
            ReadOk = this.CheckOutData(this._bytesGet, true);
            if (!ReadOk)
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return false;
            }
            // Bytes 12 and 13 form a big-endian count: 0x01 followed by 0x2C gives "012C", which
            // is 300. A count of 0 skips the loop and goes straight to the closing frame.
            int RecordCount = System.Convert.ToInt32(this._bytesGet[12].ToString("X2") + this._bytesGet[13].ToString("X2"), 16);

            // Each pass sends an A1 acknowledgement with the next MsgNo and expects one 29-byte
            // record frame back. That frame holds a 16-byte body at bytes 12..27.
            for (int I = 0; I < RecordCount; I++)
            {
                //准备指令
                MsgNo += 1;
                Head = this._addressString + "0001" + DevCmd + MsgNo.ToString("X4") + DeviceNumber;
                HeadBytesData = this.StringToBytes(Head);
                Crc8Head = this.Crc8(0x00, HeadBytesData, HeadBytesData.Length);
                Body = ReceiveOkString;
                BodyBytesData = this.StringToBytes(Body);
                Crc8Body = this.Crc8((byte)Crc8Head, BodyBytesData, BodyBytesData.Length);
                fullOrder = Head + Crc8Head.ToString("X2") + Body + Crc8Body.ToString("X2");
                BytesData = this.StringToBytes(fullOrder);
                try
                {
                    this._SerialPort.Write(BytesData, 0, BytesData.Length);
                }
                catch
                {
                    //设置错误信息
                    this._ErrorMsg = ErrorMessage.Error9;
                    this._SerialPort.Close();
                    return false;
                }
                BytesToGet = 29;
                ReadOk = this.ReadBytes(BytesToGet);
                if (!ReadOk)
                {
                    this._ErrorMsg = ErrorMessage.Error9;
                    this._SerialPort.Close();
                    return false;
                }
                ReadOk = this.CheckOutData(this._bytesGet, true);
                if (!ReadOk)
                {
                    this._ErrorMsg = ErrorMessage.Error9;
                    this._SerialPort.Close();
                    return false;
                }

                //记录数据
                string UserId = (this._bytesGet[22].ToString("X2") + this._bytesGet[23].ToString("X2") + this._bytesGet[24].ToString("X2") + this._bytesGet[25].ToString("X2"));
                // tempRtcTime only receives the parse result. The stored Patrol_Time is the text
                // DateTemp itself.
                DateTime tempRtcTime = System.DateTime.Now;
                // The timestamp occupies bytes 12..17 in the order second, minute, hour, day,
                // month, year, and each byte is printed as two hex digits. The bytes 30 15 09 25
                // 12 23 give "2023-12-25 09:15:30". A byte such as 0x3C prints as "3C", and the
                // text then fails to parse.
                DateTemp = ("20" + this._bytesGet[17].ToString("X2") + "-" + this._bytesGet[16].ToString("X2") + "-" + this._bytesGet[15].ToString("X2")) + " " + (this._bytesGet[14].ToString("X2") + ":" + this._bytesGet[13].ToString("X2") + ":" + this._bytesGet[12].ToString("X2"));
                // Bytes 18..21 become Sign_ID as eight hex digits. Bytes 22..25, read just above,
                // become the user field.
                timeTemp = this._bytesGet[18].ToString("X2") + this._bytesGet[19].ToString("X2") + this._bytesGet[20].ToString("X2") + this._bytesGet[21].ToString("X2");
                // A record whose timestamp does not parse is dropped without an error, and the
                // loop goes on to the next one. The year is Gregorian, hence the invariant culture.
                if (System.DateTime.TryParse(DateTemp, CultureInfo.InvariantCulture, DateTimeStyles.None, out tempRtcTime))
                {
                    // A user field of all FF bytes is stored as "0"; any other value keeps its
                    // eight hex digits.
                    this._Records.Add(
                        new RecordModel()
                        {
                            Device_ID = this._DeviceNumber,
                            Sign_ID = timeTemp,
                            Patrol_Time = DateTemp,
                            Create_Time = CorrectionTime,
                            User_ID = UserId == "FFFFFFFF" ? "0" : UserId
                        }
                    );
                }
                // The callback receives the total RecordCount on every pass, not the position of
                // the current record.
                if (this.showProgress != null)
                { this.showProgress(RecordCount); }
            }

            //准备指令（复位指令）
            MsgNo += 1;
            // After the last record, one more A1 frame is sent and not answered; every operation
            // ends with this same closing step.
            Head = this._addressString + "0001" + DevCmd + MsgNo.ToString("X4") + DeviceNumber;
            HeadBytesData = this.StringToBytes(Head);
            Crc8Head = this.Crc8(0x00, HeadBytesData, HeadBytesData.Length);
            Body = ReceiveOkString;
            BodyBytesData = this.StringToBytes(Body);
            Crc8Body = this.Crc8((byte)Crc8Head, BodyBytesData, BodyBytesData.Length);
            fullOrder = Head + Crc8Head.ToString("X2") + Body + Crc8Body.ToString("X2");
            BytesData = this.StringToBytes(fullOrder);
            try
            {
                this._SerialPort.Write(BytesData, 0, BytesData.Length);
            }
            catch
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return false;
            }
            System.Threading.Thread.Sleep(200);
            this._SerialPort.Close();
            return true;
        }

        /// <summary>
        /// Writes device settings with command A7 in three frames. The first is an opening frame
        /// whose body starts with 0001, answered by A1. The second is a 46-byte settings frame,
        /// also answered by A1. The third is an unanswered closing A1 frame.
        /// </summary>
        public override bool Download_DeviceInfor(string DeviceNumber, string IP, int PortName, int UploadFrequency, int ReadInterval, string CompanyNameCN, string CompanyNameEn)
        {
            _ErrorMsg = "";
            string DevCmd = "A7";
            string DevNum = "0000";
            string fullOrder = "";
            string Head = "";
            string Body = "";
            string ReceiveOkString = "A1";

            int MsgNo = 0;
            int Crc8Head = 0;
            int Crc8Body = 0;
            int BytesToGet = 14;

            byte[] HeadBytesData = null;
            byte[] BodyBytesData = null;
            byte[] BytesData = null;
            bool ReadOk = false;
            //打开端口
            try
            {
                this._SerialPort = new SerialPort();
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
                this._ErrorMsg = ErrorMessage.Error1;
                // ReadOk is still false here, so returning it returns false.
                return ReadOk;
            }
            this._SerialPort.DiscardInBuffer();
            this._SerialPort.DiscardOutBuffer();

            //打开连接指令
            Head = this._addressString + "0006" + DevCmd + MsgNo.ToString("X4") + DevNum;
            HeadBytesData = this.StringToBytes(Head);
            Crc8Head = this.Crc8(0x00, HeadBytesData, HeadBytesData.Length);
            Body = "0001" + this._orderNumString + (0xFF - System.Convert.ToInt32(this._orderNumString, 16)).ToString("X2") + _readCardTypeString + "00";
            BodyBytesData = this.StringToBytes(Body);
            Crc8Body = this.Crc8((byte)Crc8Head, BodyBytesData, BodyBytesData.Length);
            fullOrder = Head + Crc8Head.ToString("X2") + Body + Crc8Body.ToString("X2");
            BytesData = this.StringToBytes(fullOrder);
            try
            {
                this._SerialPort.Write(BytesData, 0, BytesData.Length);
            }
            catch
            {
                //设置错误信息
                this._ErrorMsg = ErrorMessage.Error9;
                //关闭端口
                this._SerialPort.Close();
                return ReadOk;
            }
            ReadOk = this.ReadBytes(BytesToGet);
            if (!ReadOk)
            {
                //设置错误信息
                this._ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return ReadOk;
            }
            ReadOk = this.CheckOutData(this._bytesGet, true);
            if (!ReadOk)
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return ReadOk;
            }
            if (this._bytesGet[12].ToString("X2") != ReceiveOkString)
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return false;
            }

            //写入设置
            MsgNo += 1;
            // The length field is 32 + 14 = 46, or 002E. It matches the settings body built below:
            // 4 + 4 + 2 + 2 + 2 + 16 + 16 bytes.
            Head = this._addressString + (32 + 14).ToString("X4") + DevCmd + MsgNo.ToString("X4") + DevNum;
            HeadBytesData = this.StringToBytes(Head);
            Crc8Head = this.Crc8(0x00, HeadBytesData, HeadBytesData.Length);

            // DeviceNumber is used as hex text and left-padded to eight digits, so "1234" becomes
            // "00001234". A longer value is not cut.
            string DevDOGData1 = DeviceNumber.PadLeft(8, '0');
            string[] IpStringList = IP.Split(new char[] { '.' });
            string DevDOGData2 = "";
            for (int I = 0; I < IpStringList.Length; I++)
            {
                DevDOGData2 += System.Convert.ToInt32(IpStringList[I]).ToString("X2");
            }
            DevDOGData2 = DevDOGData2.PadLeft(8, '0');
            // The port, the upload frequency and the read interval take two bytes each; port 8080
            // becomes "1F90".
            string DevDOGData3 = PortName.ToString("X4");
            string DevDOGData4 = UploadFrequency.ToString("X4");
            string DevDOGData5 = ReadInterval.ToString("X4");
            // The English name is encoded with the platform's default code page, and its bytes are
            // written as hex. The result is padded or cut to 32 digits, so "ABC" becomes "414243"
            // followed by 26 zeros.
            byte[] CompanyNameTemp = System.Text.Encoding.Default.GetBytes(CompanyNameEn);
            string DevDOGData6 = "";
            for (int I = 0; I < CompanyNameTemp.Length; I++)
            {
                DevDOGData6 += CompanyNameTemp[I].ToString("X2");
            }
            DevDOGData6 = DevDOGData6.PadRight(32, '0').Substring(0, 32);                                  //不能超过16个字符
            // The last 16 bytes are a fixed block: 01 00 followed by fourteen zero bytes.
            string DevDOGData7 = "0100".PadRight(32, '0');

            //准备指令
            Body = DevDOGData1 + DevDOGData2 + DevDOGData3 + DevDOGData4 + DevDOGData5 + DevDOGData6 + DevDOGData7;
            BodyBytesData = this.StringToBytes(Body);
            Crc8Body = this.Crc8((byte)Crc8Head, BodyBytesData, BodyBytesData.Length);
            fullOrder = Head + Crc8Head.ToString("X2") + Body + Crc8Body.ToString("X2");
            BytesData = this.StringToBytes(fullOrder);
            try
            {
                this._SerialPort.Write(BytesData, 0, BytesData.Length);
            }
            catch
            {
                //设置错误信息
                this._ErrorMsg = ErrorMessage.Error9;
                //关闭端口
                this._SerialPort.Close();
                return false;
            }
            ReadOk = this.ReadBytes(BytesToGet);
            if (!ReadOk)
            {
                //设置错误信息
                this._ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return ReadOk;
            }
            ReadOk = this.CheckOutData(this._bytesGet, true);
            if (!ReadOk)
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return ReadOk;
            }
            if (this._bytesGet[12].ToString("X2") != ReceiveOkString)
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return false;
            }

            MsgNo += 1;
            Head = this._addressString + "0001" + DevCmd + MsgNo.ToString("X4") + DevNum;
            HeadBytesData = this.StringToBytes(Head);
            Crc8Head = this.Crc8(0x00, HeadBytesData, HeadBytesData.Length);
            Body = ReceiveOkString;
            BodyBytesData = this.StringToBytes(Body);
            Crc8Body = this.Crc8((byte)Crc8Head, BodyBytesData, BodyBytesData.Length);
            fullOrder = Head + Crc8Head.ToString("X2") + Body + Crc8Body.ToString("X2");
            BytesData = this.StringToBytes(fullOrder);
            try
            {
                this._SerialPort.Write(BytesData, 0, BytesData.Length);
            }
            catch
            {
                //设置错误信息
                this._ErrorMsg = ErrorMessage.Error9;
                //关闭端口
                this._SerialPort.Close();
                return false;
            }
            System.Threading.Thread.Sleep(200);		//延时200毫秒 复位
            this._SerialPort.Close();
            return true;
        }

        /// <summary>
        /// Reads the device's settings with command A8 and stores the four device-number bytes as
        /// eight hex digits in _DeviceNumber, which Upload_Record depends on. _DeviceNumber is
        /// cleared first, so it is empty after any failure. The opening reply must report exactly
        /// one device. An A1 frame then fetches a 59-byte settings frame, and a final A1 frame ends
        /// the session.
        /// </summary>
        public override bool Upload_DeviceNumber()
        {
            _ErrorMsg = "";
            _DeviceNumber = "";
            string DevCmd = "A8";
            string DevNum = "0000";
            string fullOrder = "";
            string Head = "";
            string Body = "";
            string ReceiveOkString = "A1";

            int MsgNo = 0;
            int Crc8Head = 0;
            int Crc8Body = 0;
            int BytesToGet = 15;

            byte[] HeadBytesData = null;
            byte[] BodyBytesData = null;
            byte[] BytesData = null;

            bool ReadOk = false;

            //打开端口
            try
            {
                this._SerialPort = new SerialPort();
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
                this._ErrorMsg = ErrorMessage.Error1;
                return ReadOk;
            }
            this._SerialPort.DiscardInBuffer();
            this._SerialPort.DiscardOutBuffer();


            //打开连接指令
            Head = this._addressString + "0006" + DevCmd + MsgNo.ToString("X4") + DevNum;
            HeadBytesData = this.StringToBytes(Head);
            Crc8Head = this.Crc8(0x00, HeadBytesData, HeadBytesData.Length);
            Body = "0000" + this._orderNumString + (0xFF - System.Convert.ToInt32(this._orderNumString, 16)).ToString("X2") + this._readCardTypeString + "00";
            BodyBytesData = this.StringToBytes(Body);
            Crc8Body = this.Crc8((byte)Crc8Head, BodyBytesData, BodyBytesData.Length);
            fullOrder = Head + Crc8Head.ToString("X2") + Body + Crc8Body.ToString("X2");
            BytesData = this.StringToBytes(fullOrder);
            try
            {
                this._SerialPort.Write(BytesData, 0, BytesData.Length);
            }
            catch
            {
                //设置错误信息
                this._ErrorMsg = ErrorMessage.Error9;
                //关闭端口
                this._SerialPort.Close();
                return ReadOk;
            }
            ReadOk = this.ReadBytes(BytesToGet);
            if (!ReadOk)
            {
                //设置错误信息
                this._ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return ReadOk;
            }

            ReadOk = this.CheckOutData(this._bytesGet, true);
            if (!ReadOk)
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return ReadOk;
            }

            // The two body bytes form a big-endian count, as in Upload_Record, and only 0x0001
            // lets the method go on. No A1 status byte is checked in this reply.
            int DevCount = System.Convert.ToInt32(this._bytesGet[12].ToString("X2") + this._bytesGet[13].ToString("X2"), 16);
            if (DevCount != 1)
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return false;
            }

            MsgNo += 1;
            Head = this._addressString + "0001" + DevCmd + MsgNo.ToString("X4") + DevNum;
            HeadBytesData = this.StringToBytes(Head);
            Crc8Head = this.Crc8(0x00, HeadBytesData, HeadBytesData.Length);
            Body = ReceiveOkString;
            BodyBytesData = this.StringToBytes(Body);
            Crc8Body = this.Crc8((byte)Crc8Head, BodyBytesData, BodyBytesData.Length);
            fullOrder = Head + Crc8Head.ToString("X2") + Body + Crc8Body.ToString("X2");
            BytesData = this.StringToBytes(fullOrder);
            try
            {
                this._SerialPort.Write(BytesData, 0, BytesData.Length);
            }
            catch
            {
                //设置错误信息
                this._ErrorMsg = ErrorMessage.Error9;
                //关闭端口
                this._SerialPort.Close();
                return false;
            }
            //获取后续数据
            BytesToGet = 59;
            // 59 = 13 framing bytes + a 46-byte body, the same size as the settings body that
            // Download_DeviceInfor writes.
            ReadOk = this.ReadBytes(BytesToGet);
            if (!ReadOk)
            {
                //设置错误信息
                this._ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return ReadOk;
            }
            ReadOk = this.CheckOutData(this._bytesGet, true);
            if (!ReadOk)
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return ReadOk;
            }
            this._DeviceNumber = this._bytesGet[12].ToString("X2") + this._bytesGet[13].ToString("X2") + this._bytesGet[14].ToString("X2") + this._bytesGet[15].ToString("X2");
            string DevIpString = this._bytesGet[16].ToString() + "." + this._bytesGet[17].ToString() + "." + this._bytesGet[18].ToString() + "." + this._bytesGet[19].ToString();
            int DevPort = System.Convert.ToInt32((this._bytesGet[20].ToString("X2") + this._bytesGet[21].ToString("X2")), 16);
            int DevUpTimeInterval = System.Convert.ToInt32((this._bytesGet[22].ToString("X2") + this._bytesGet[23].ToString("X2")), 16);

            //准备指令（复位指令）
            MsgNo += 1;
            Head = this._addressString + "0001" + DevCmd + MsgNo.ToString("X4") + DevNum;
            HeadBytesData = this.StringToBytes(Head);
            Crc8Head = this.Crc8(0x00, HeadBytesData, HeadBytesData.Length);
            Body = ReceiveOkString;
            BodyBytesData = this.StringToBytes(Body);
            Crc8Body = this.Crc8((byte)Crc8Head, BodyBytesData, BodyBytesData.Length);
            fullOrder = Head + Crc8Head.ToString("X2") + Body + Crc8Body.ToString("X2");
            BytesData = this.StringToBytes(fullOrder);
            try
            {
                this._SerialPort.Write(BytesData, 0, BytesData.Length);
            }
            catch
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return false;
            }
            System.Threading.Thread.Sleep(200);
            this._SerialPort.Close();
            return true;
        }

        /// <summary>
        /// Sets the device clock with command A1 in three frames. The first is an opening frame
        /// answered by A1, the second a seven-byte time frame answered by A1, and the third an
        /// unanswered closing frame.
        /// </summary>
        public override bool CorrectionTime(DateTime CorrectionTime)
        {
            _ErrorMsg = "";
            string DevCmd = "A1";
            string DevNum = "0000";
            string fullOrder = "";
            string Head = "";
            string Body = "";
            string ReceiveOkString = "A1";

            int MsgNo = 0;
            int Crc8Head = 0;
            int Crc8Body = 0;
            int BytesToGet = 14;
            byte[] HeadBytesData = null;
            byte[] BodyBytesData = null;
            byte[] BytesData = null;
            bool ReadOk = false;
            //打开端口
            try
            {
                this._SerialPort = new SerialPort();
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
                this._ErrorMsg = ErrorMessage.Error1;
                return false;
            }
            this._SerialPort.DiscardInBuffer();
            this._SerialPort.DiscardOutBuffer();

            //打开连接指令
            Head = this._addressString + "0006" + DevCmd + MsgNo.ToString("X4") + DevNum;
            HeadBytesData = this.StringToBytes(Head);
            Crc8Head = this.Crc8(0x00, HeadBytesData, HeadBytesData.Length);
            Body = "0001" + this._orderNumString + (0xFF - System.Convert.ToInt32(this._orderNumString, 16)).ToString("X2") + _readCardTypeString + "00";
            BodyBytesData = this.StringToBytes(Body);
            Crc8Body = this.Crc8((byte)Crc8Head, BodyBytesData, BodyBytesData.Length);
            fullOrder = Head + Crc8Head.ToString("X2") + Body + Crc8Body.ToString("X2");
            BytesData = this.StringToBytes(fullOrder);
            try
            {
                this._SerialPort.Write(BytesData, 0, BytesData.Length);
            }
            catch
            {
                //设置错误信息
                this._ErrorMsg = ErrorMessage.Error9;
                //关闭端口
                this._SerialPort.Close();
                return false;
            }
            ReadOk = this.ReadBytes(BytesToGet);
            if (!ReadOk)
            {
                //设置错误信息
                this._ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }
            ReadOk = this.CheckOutData(this._bytesGet, true);
            if (!ReadOk)
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return false;
            }
            if (this._bytesGet[12].ToString("X2") != ReceiveOkString)
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return false;
            }

            //修改系统时间（修改READER设置）
            MsgNo += 1;
            Head = this._addressString + "0007" + DevCmd + MsgNo.ToString("X4") + DevNum;
            HeadBytesData = this.StringToBytes(Head);
            Crc8Head = this.Crc8(0x00, HeadBytesData, HeadBytesData.Length);
            // Each field is sent as one binary byte: year minus 2000, month, day, day of week
            // (Sunday = 0, as in DayOfWeek), hour, minute, second. Tuesday 2024-03-05 14:07:09
            // gives 18 03 05 02 0E 07 09.
            Body = (CorrectionTime.Year - 2000).ToString("X2") + CorrectionTime.Month.ToString("X2") + CorrectionTime.Day.ToString("X2") + ((int)CorrectionTime.DayOfWeek).ToString("X2") + CorrectionTime.Hour.ToString("X2") + CorrectionTime.Minute.ToString("X2") + CorrectionTime.Second.ToString("X2");
            BodyBytesData = this.StringToBytes(Body);
            Crc8Body = this.Crc8((byte)Crc8Head, BodyBytesData, BodyBytesData.Length);
            fullOrder = Head + Crc8Head.ToString("X2") + Body + Crc8Body.ToString("X2");
            BytesData = this.StringToBytes(fullOrder);
            try
            {
                this._SerialPort.Write(BytesData, 0, BytesData.Length);
            }
            catch
            {
                //设置错误信息
                this._ErrorMsg = ErrorMessage.Error9;
                //关闭端口
                this._SerialPort.Close();
                return false;
            }
            ReadOk = this.ReadBytes(BytesToGet);
            if (!ReadOk)
            {
                //设置错误信息
                this._ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }
            ReadOk = this.CheckOutData(this._bytesGet, true);
            if (!ReadOk)
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return false;
            }
            if (this._bytesGet[12].ToString("X2") != ReceiveOkString)
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return false;
            }

            MsgNo += 1;
            Head = this._addressString + "0001" + DevCmd + MsgNo.ToString("X4") + DevNum;
            HeadBytesData = this.StringToBytes(Head);
            Crc8Head = this.Crc8(0x00, HeadBytesData, HeadBytesData.Length);
            Body = ReceiveOkString;
            BodyBytesData = this.StringToBytes(Body);
            Crc8Body = this.Crc8((byte)Crc8Head, BodyBytesData, BodyBytesData.Length);
            fullOrder = Head + Crc8Head.ToString("X2") + Body + Crc8Body.ToString("X2");
            BytesData = this.StringToBytes(fullOrder);
            try
            {
                this._SerialPort.Write(BytesData, 0, BytesData.Length);
            }
            catch
            {
                //设置错误信息
                this._ErrorMsg = ErrorMessage.Error9;
                //关闭端口
                this._SerialPort.Close();
                return false;
            }
            System.Threading.Thread.Sleep(200);
            this._SerialPort.Close();
            return true;
        }

        /// <summary>
        /// Sends command A4 as an opening frame whose body starts with 0001 and waits for a 14-byte
        /// reply whose status byte is A1. It then sends the unanswered closing frame. No other
        /// frame is sent, so the opening frame and its reply make up the whole exchange.
        /// </summary>
        public override bool DeleteDeviceData()
        {
            _ErrorMsg = "";
            string DevCmd = "A4";
            string DevNum = "0000";
            string fullOrder = "";
            string Head = "";
            string Body = "";
            string ReceiveOkString = "A1";

            int MsgNo = 0;
            int Crc8Head = 0;
            int Crc8Body = 0;
            int BytesToGet = 14;

            byte[] HeadBytesData = null;
            byte[] BodyBytesData = null;
            byte[] BytesData = null;
            bool ReadOk = false;
            //打开端口
            try
            {
                this._SerialPort = new SerialPort();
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
                this._ErrorMsg = ErrorMessage.Error1;
                return ReadOk;
            }
            this._SerialPort.DiscardInBuffer();
            this._SerialPort.DiscardOutBuffer();

            //打开连接指令
            Head = this._addressString + "0006" + DevCmd + MsgNo.ToString("X4") + DevNum;
            HeadBytesData = this.StringToBytes(Head);
            Crc8Head = this.Crc8(0x00, HeadBytesData, HeadBytesData.Length);
            Body = "0001" + this._orderNumString + (0xFF - System.Convert.ToInt32(this._orderNumString, 16)).ToString("X2") + _readCardTypeString + "00";
            BodyBytesData = this.StringToBytes(Body);
            Crc8Body = this.Crc8((byte)Crc8Head, BodyBytesData, BodyBytesData.Length);
            fullOrder = Head + Crc8Head.ToString("X2") + Body + Crc8Body.ToString("X2");
            BytesData = this.StringToBytes(fullOrder);
            try
            {
                this._SerialPort.Write(BytesData, 0, BytesData.Length);
            }
            catch
            {
                this._ErrorMsg = ErrorMessage.Error9;
                //关闭端口
                this._SerialPort.Close();
                return ReadOk;
            }
            //获取后续数据
            int TempTimeout = this._Timeout;
            // The reply is awaited with a fixed 30-second limit instead of _Timeout. The caller's
            // timeout is restored straight after the read, before any check on the result.
            this._Timeout = 30;
            ReadOk = this.ReadBytes(BytesToGet);
            this._Timeout = TempTimeout;
            if (!ReadOk)
            {
                //设置错误信息
                this._ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return ReadOk;
            }
            ReadOk = this.CheckOutData(this._bytesGet, true);
            if (!ReadOk)
            {
                this._ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return ReadOk;
            }
            if (this._bytesGet[12].ToString("X2") != ReceiveOkString)
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return false;
            }

            //复位
            MsgNo += 1;
            Head = this._addressString + "0001" + DevCmd + MsgNo.ToString("X4") + DevNum;
            HeadBytesData = this.StringToBytes(Head);
            Crc8Head = this.Crc8(0x00, HeadBytesData, HeadBytesData.Length);
            Body = ReceiveOkString;
            BodyBytesData = this.StringToBytes(Body);
            Crc8Body = this.Crc8((byte)Crc8Head, BodyBytesData, BodyBytesData.Length);
            fullOrder = Head + Crc8Head.ToString("X2") + Body + Crc8Body.ToString("X2");
            BytesData = this.StringToBytes(fullOrder);
            try
            {
                this._SerialPort.Write(BytesData, 0, BytesData.Length);
            }
            catch
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return false;
            }
            System.Threading.Thread.Sleep(200);
            this._SerialPort.Close();
            return true;
        }

        public override void CloseFingerReader()
        {
        }

        /// <summary>
        /// Captures a fingerprint template with command E0. It sends a start frame with body 0000,
        /// then two A1 frames that fetch the template in two parts, then a closing A1 frame. The
        /// parts hold 256 and 244 body bytes, 500 bytes in all, stored as 1000 hex digits in
        /// _fingerString. That is the same size as each finger field that DownloadInfor sends.
        /// </summary>
        public override bool OpenFingerReader()
        {
            _ErrorMsg = "";
            string DevCmd = "E0";
            string DevNum = "0000";
            string fullOrder = "";
            string Head = "";
            string Body = "";
            string ReceiveOkString = "A1";

            int MsgNo = 0;
            int Crc8Head = 0;
            int Crc8Body = 0;
            int BytesToGet = 15;

            byte[] HeadBytesData = null;
            byte[] BodyBytesData = null;
            byte[] BytesData = null;
            bool ReadOk = false;

            //打开端口
            try
            {
                // No new SerialPort is created here. The object already assigned, by the
                // two-argument constructor or by the last operation run, is configured and opened.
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
                this._ErrorMsg = ErrorMessage.Error1;
                return false;
            }
            this._SerialPort.DiscardInBuffer();
            this._SerialPort.DiscardOutBuffer();

            //启动命令
            Head = this._addressString + "0002" + DevCmd + MsgNo.ToString("X4") + DevNum;
            HeadBytesData = this.StringToBytes(Head);
            Crc8Head = this.Crc8(0x00, HeadBytesData, HeadBytesData.Length);
            Body = "0000";
            BodyBytesData = this.StringToBytes(Body);
            Crc8Body = this.Crc8((byte)Crc8Head, BodyBytesData, BodyBytesData.Length);
            fullOrder = Head + Crc8Head.ToString("X2") + Body + Crc8Body.ToString("X2");
            BytesData = this.StringToBytes(fullOrder);
            try
            {
                this._SerialPort.Write(BytesData, 0, BytesData.Length);
            }
            catch
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return false;
            }
            // The 15-byte reply to the start frame is checked only for its CRCs; its two body
            // bytes are not examined.
            ReadOk = this.ReadBytes(BytesToGet);
            if (!ReadOk)
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return false;
            }
            ReadOk = this.CheckOutData(this._bytesGet, true);
            if (!ReadOk)
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return false;
            }

            MsgNo += 1;
            // Cleared before the image transfer begins, so any failure from here on leaves
            // GetFinger returning an empty string.
            this._fingerString = "";

            Head = this._addressString + "0001" + DevCmd + MsgNo.ToString("X4") + DevNum;
            HeadBytesData = this.StringToBytes(Head);
            Crc8Head = this.Crc8(0x00, HeadBytesData, HeadBytesData.Length);
            Body = ReceiveOkString;
            BodyBytesData = this.StringToBytes(Body);
            Crc8Body = this.Crc8((byte)Crc8Head, BodyBytesData, BodyBytesData.Length);
            fullOrder = Head + Crc8Head.ToString("X2") + Body + Crc8Body.ToString("X2");
            BytesData = this.StringToBytes(fullOrder);
            try
            {
                this._SerialPort.Write(BytesData, 0, BytesData.Length);
            }
            catch
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return false;
            }
            // 269 = 13 framing bytes + a 256-byte first part.
            BytesToGet = 269;
            ReadOk = this.ReadBytes(BytesToGet);
            if (!ReadOk)
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return false;
            }
            ReadOk = this.CheckOutData(this._bytesGet, true);
            if (!ReadOk)
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return false;
            }
            fullOrder = "";
            // Body bytes 12 to Length - 2 are appended as hex text, which skips the framing and
            // the final CRC byte. The 256 bytes give 512 digits.
            for (int I = 12; I < this._bytesGet.Length - 1; I++)
            {
                fullOrder += this._bytesGet[I].ToString("X2");
            }
            string ImageBodyNormal = fullOrder;


            MsgNo += 1;
            Head = this._addressString + "0001" + DevCmd + MsgNo.ToString("X4") + DevNum;
            HeadBytesData = this.StringToBytes(Head);
            Crc8Head = this.Crc8(0x00, HeadBytesData, HeadBytesData.Length);
            Body = ReceiveOkString;
            BodyBytesData = this.StringToBytes(Body);
            Crc8Body = this.Crc8((byte)Crc8Head, BodyBytesData, BodyBytesData.Length);
            fullOrder = Head + Crc8Head.ToString("X2") + Body + Crc8Body.ToString("X2");
            BytesData = this.StringToBytes(fullOrder);
            try
            {
                this._SerialPort.Write(BytesData, 0, BytesData.Length);
            }
            catch
            {
                this._ErrorMsg = ErrorMessage.Error9;
                //关闭端口
                this._SerialPort.Close();
                return false;
            }
            // 257 = 13 + 244, so the second part is 12 bytes shorter than the first.
            BytesToGet = 257;
            ReadOk = this.ReadBytes(BytesToGet);
            if (!ReadOk)
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return false;
            }
            ReadOk = this.CheckOutData(this._bytesGet, true);
            if (!ReadOk)
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return false;
            }
            fullOrder = "";
            for (int I = 12; I < this._bytesGet.Length - 1; I++)
            {
                fullOrder += this._bytesGet[I].ToString("X2");
            }
            string ImageBodyTail = fullOrder;
            // 512 + 488 = 1000 hex digits. The field is set only after both parts have passed
            // their checks.
            this._fingerString = ImageBodyNormal + ImageBodyTail;

            MsgNo += 1;
            Head = this._addressString + "0001" + DevCmd + MsgNo.ToString("X4") + DevNum;
            HeadBytesData = this.StringToBytes(Head);
            Crc8Head = this.Crc8(0x00, HeadBytesData, HeadBytesData.Length);
            Body = ReceiveOkString;
            BodyBytesData = this.StringToBytes(Body);
            Crc8Body = this.Crc8((byte)Crc8Head, BodyBytesData, BodyBytesData.Length);
            fullOrder = Head + Crc8Head.ToString("X2") + Body + Crc8Body.ToString("X2");
            BytesData = this.StringToBytes(fullOrder);
            try
            {
                this._SerialPort.Write(BytesData, 0, BytesData.Length);
            }
            catch
            {
                //设置错误信息
                this._ErrorMsg = ErrorMessage.Error9;
                //关闭端口
                this._SerialPort.Close();
                return false;
            }
            System.Threading.Thread.Sleep(200);			//延时200毫秒 复位
            this._SerialPort.Close();
            return true;
        }

        /// <summary>
        /// Sends user records with command A5. The opening frame carries the user count in its
        /// first two body bytes and must be answered by A1. Each user is then sent as eight frames,
        /// seven of 256 bytes and one of 218 bytes, and every frame must be answered by A1.
        /// </summary>
        public override bool DownloadInfor(List<Down_UserModel> Users, List<Down_PlaceModel> Places, List<Down_EventModel> Events, List<Down_PlanModel> Plans)
        {
            _ErrorMsg = "";
            string DevCmd = "A5";
            string DevNum = "0000";
            string fullOrder = "";
            string Head = "";
            string Body = "";
            string ReceiveOkString = "A1";

            int MsgNo = 0;
            int Crc8Head = 0;
            int Crc8Body = 0;
            int BytesToGet = 14;

            byte[] HeadBytesData = null;
            byte[] BodyBytesData = null;
            byte[] BytesData = null;
            bool ReadOk = false;
            //打开端口
            try
            {
                this._SerialPort = new SerialPort();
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
                this._ErrorMsg = ErrorMessage.Error1;
                return ReadOk;
            }
            this._SerialPort.DiscardInBuffer();
            this._SerialPort.DiscardOutBuffer();

            //打开连接指令
            Head = this._addressString + "0006" + DevCmd + MsgNo.ToString("X4") + DevNum;
            HeadBytesData = this.StringToBytes(Head);
            Crc8Head = this.Crc8(0x00, HeadBytesData, HeadBytesData.Length);
            int UserCount = 0;
            // A null or empty list gives a count of 0, so only the opening and closing frames are
            // sent.
            if (Users != null && Users.Count > 0)
            { UserCount = Users.Count; }

            // The count is sent as two bytes; 3 users, for example, gives "0003".
            Body = UserCount.ToString("X4") + this._orderNumString + (0xFF - System.Convert.ToInt32(this._orderNumString, 16)).ToString("X2") + _readCardTypeString + "00";
            BodyBytesData = this.StringToBytes(Body);
            Crc8Body = this.Crc8((byte)Crc8Head, BodyBytesData, BodyBytesData.Length);
            fullOrder = Head + Crc8Head.ToString("X2") + Body + Crc8Body.ToString("X2");
            BytesData = this.StringToBytes(fullOrder);
            try
            {
                this._SerialPort.Write(BytesData, 0, BytesData.Length);
            }
            catch
            {
                this._ErrorMsg = ErrorMessage.Error9;
                //关闭端口
                this._SerialPort.Close();
                return ReadOk;
            }
            ReadOk = this.ReadBytes(BytesToGet);
            if (!ReadOk)
            {
                this._ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return ReadOk;
            }
            ReadOk = this.CheckOutData(this._bytesGet, true);
            if (!ReadOk)
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return ReadOk;
            }
            if (this._bytesGet[12].ToString("X2") != ReceiveOkString)
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return false;
            }


            //开始写入
            int userTemp = 0;
            int UserNumberTemp = 1 ;
            int userIndex = 0;

            userTemp = 0;
            // userIndex counts from 0 in list order and is sent as the first two bytes of each
            // record. It is separate from the user's own UserNumber.
            for (; userTemp < UserCount; userTemp++)
            {
                string fingerString = "";
                string fingerString1 = "";
                string fingerString2 = "";
                string fingerString3 = "";
                string fingerString4 = "";
                // A missing template is sent as 1000 zero digits, which is 500 zero bytes, the
                // size of a template captured by OpenFingerReader. A present template is sent as
                // given, and the chunking below relies on it also being 1000 hex digits.
                if (string.IsNullOrEmpty(Users[userTemp].Finger1)) { fingerString1 = "".PadRight(1000, '0'); }
                else { fingerString1 = Users[userTemp].Finger1; }        //指纹一
                if (string.IsNullOrEmpty(Users[userTemp].Finger2)) { fingerString2 = "".PadRight(1000, '0'); }
                else { fingerString2 = Users[userTemp].Finger2; }        //指纹二
                if (string.IsNullOrEmpty(Users[userTemp].Finger3)) { fingerString3 = "".PadRight(1000, '0'); }
                else { fingerString3 = Users[userTemp].Finger3; }        //指纹三
                if (string.IsNullOrEmpty(Users[userTemp].Finger4)) { fingerString4 = "".PadRight(1000, '0'); }
                else { fingerString4 = Users[userTemp].Finger4; }        //指纹四
                UserNumberTemp = Users[userTemp].UserNumber;
                // Each record is userIndex (2 bytes), UserNumber (4 bytes), UserCard as hex text,
                // then the four templates of 500 bytes each. With an 8-digit UserCard this is 2 +
                // 4 + 4 + 2000 = 2010 bytes, exactly 7 × 256 + 218.
                fingerString = userIndex.ToString("X4") + UserNumberTemp.ToString("X8") + Users[userTemp].UserCard + fingerString1 + fingerString2 + fingerString3 + fingerString4;
                userIndex++;
                byte[] bodyBytesData_all = this.StringToBytes(fingerString);
                byte[] bodyBytesData_temp = null;
                // Frames 0..6 take 256 bytes each from offset I × 256. Frame 7 takes the final
                // 0xDA = 218 bytes from offset 1792. A record shorter than 2010 bytes makes
                // Array.Copy throw, and bytes past 2010 are not sent.
                for (int I = 0; I < 8; I++)
                {
                    MsgNo += 1;
                    int tempBodyLength = 0;
                    if (I < 7)
                    {
                        tempBodyLength = 0x100;
                        bodyBytesData_temp = new byte[0x100];
                        Array.Copy(bodyBytesData_all, I * 0x100, bodyBytesData_temp, 0, 0x100);
                    }
                    else if (I == 7)
                    {
                        tempBodyLength = 0xDA;
                        bodyBytesData_temp = new byte[0xDA];
                        Array.Copy(bodyBytesData_all, I * 0x100, bodyBytesData_temp, 0, 0xDA);

                    }

                    // The header's length field is the chunk size, 0100 or 00DA. MsgNo keeps
                    // rising across users: the opening frame is 0 and the first user's chunks are
                    // 1..8, so the second user's first chunk has MsgNo 9.
                    Head = this._addressString + tempBodyLength.ToString("X4") + DevCmd + MsgNo.ToString("X4") + DevNum;
                    HeadBytesData = this.StringToBytes(Head);
                    Crc8Head = this.Crc8(0x00, HeadBytesData, HeadBytesData.Length);
                    Body = "";
                    for (int ii = 0; ii < bodyBytesData_temp.Length; ii++)
                    {
                        Body += bodyBytesData_temp[ii].ToString("X2");
                    }
                    // The body CRC is computed over the chunk bytes directly. The hex text built
                    // just above is needed only to assemble fullOrder.
                    Crc8Body = this.Crc8((byte)Crc8Head, bodyBytesData_temp, bodyBytesData_temp.Length);
                    fullOrder = Head + Crc8Head.ToString("X2") + Body + Crc8Body.ToString("X2");
                    BytesData = this.StringToBytes(fullOrder);
                    try
                    {
                        this._SerialPort.Write(BytesData, 0, BytesData.Length);
                    }
                    catch
                    {
                        this._ErrorMsg = ErrorMessage.Error9;
                        this._SerialPort.Close();
                        return false;
                    }

                    // BytesToGet is still 14 here, so each chunk expects a one-byte status reply
                    // that must be A1.
                    ReadOk = this.ReadBytes(BytesToGet);
                    if (!ReadOk)
                    {
                        this._ErrorMsg = ErrorMessage.Error9;
                        this._SerialPort.Close();
                        return ReadOk;
                    }
                    ReadOk = this.CheckOutData(this._bytesGet, true);
                    if (!ReadOk)
                    {
                        this._ErrorMsg = ErrorMessage.Error9;
                        this._SerialPort.Close();
                        return ReadOk;
                    }
                    if (this._bytesGet[12].ToString("X2") != ReceiveOkString)
                    {
                        this._ErrorMsg = ErrorMessage.Error9;
                        this._SerialPort.Close();
                        return false;
                    }
                }
            }
            // After all users, a closing A1 frame is sent with the next MsgNo and is not answered.
            MsgNo += 1;
            Head = this._addressString + "0001" + DevCmd + MsgNo.ToString("X4") + DevNum;
            HeadBytesData = this.StringToBytes(Head);
            Crc8Head = this.Crc8(0x00, HeadBytesData, HeadBytesData.Length);
            Body = ReceiveOkString;
            BodyBytesData = this.StringToBytes(Body);
            Crc8Body = this.Crc8((byte)Crc8Head, BodyBytesData, BodyBytesData.Length);
            fullOrder = Head + Crc8Head.ToString("X2") + Body + Crc8Body.ToString("X2");
            BytesData = this.StringToBytes(fullOrder);
            try
            {
                this._SerialPort.Write(BytesData, 0, BytesData.Length);
            }
            catch
            {
                this._ErrorMsg = ErrorMessage.Error9;
                this._SerialPort.Close();
                return false;
            }
            System.Threading.Thread.Sleep(200);
            //关闭端口
            this._SerialPort.Close();
            return true;
        }
    }
}
