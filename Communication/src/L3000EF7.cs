/*
 * Transfers data to and from a device over a serial port using a framed request/acknowledge
 * protocol. Each exchange opens the port and sends a seven-byte header: "HEAD", a function code
 * and a 16-bit count. A step loop then waits for replies that start with 'H', sending 'H'-prefixed
 * bodies one at a time or reading 'H'-prefixed records and answering each with 'H' 0xA1. The
 * public overrides build fixed-width bodies, with zero-padded names and hex-parsed card numbers,
 * and call Data_Communication once or several times in a fixed order with short sleeps between.
 * State carried between calls lives in inherited fields: _Records is replaced on every exchange,
 * _ErrorMsg holds the failure reason, and _DeviceNumber from a device-info upload is stamped on
 * the records of a later data upload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Models;
using System.IO.Ports;
using System.Threading;
using ICommunication;

namespace Communication
{
    /// <summary>
    /// The port settings, error text, record list, disposing flag and progress callback it uses are
    /// not declared here; they come from CommService.
    /// </summary>
    public class L3000EF7 : CommService, IL3000EF7
    {
        /// <summary>
        /// Creates no SerialPort of its own; the port-name constructor is the one that creates the
        /// SerialPort that Data_Communication configures and opens.
        /// </summary>
        public L3000EF7()
            : base()
        {

        }
        /// <summary>
        /// Baud rate is fixed at 115200 whatever the caller wants. Timeout is compared against
        /// whole elapsed seconds in Data_Communication.
        /// </summary>
        public L3000EF7(string PortName, int Timeout)
            : base()
        {
            this._PortName = PortName;
            this._Timeout = Timeout;
            this._BaudRate = 115200;
            _SerialPort = new SerialPort();
        }
        /// <summary>
        /// Turns a string of hex digit pairs into bytes, two characters per byte, from left to
        /// right. For example, "4845A3" gives 0x48 0x45 0xA3. The string must contain only hex
        /// digits and have an even length, since each pass takes exactly two characters.
        /// </summary>
        private byte[] StringToBytes(string ML)
        {
            // The result is sized from the length before the loop shortens ML, so an input of n
            // pairs fills exactly n bytes.
            byte[] BT = new byte[ML.Length / 2];
            int count = 0;
            int BP;
            while (ML.Length > 0)
            {
                BP = int.Parse(ML.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                BT[count] = (byte)BP;
                ML = ML.Substring(2, ML.Length - 2);
                count++;
            }
            return BT;
        }
        /// <summary>
        /// CRC8
        /// </summary>
        /// <returns></returns>
        private int Crc8(byte firstbyte, byte[] ptr, int len)
        {
            // Computes an 8-bit CRC that starts from firstbyte rather than zero, so a caller can
            // chain a previous result or fold in a leading byte. Only the first len bytes of ptr
            // are used, and the result is always in 0–255.
            byte sum = firstbyte;
            int i;
            for (int j = 0; j < len; j++)
            {
                // Each data byte is XORed into the low end, and then eight right shifts are
                // applied. This is the bit-reflected form of the polynomial 0x31.
                sum ^= ptr[j];
                for (i = 0; i < 8; i++)
                {
                    if ((sum & 1) == 1)
                    {
                        // When the bit shifted out is 1, the value is XORed with 0x8C. Worked
                        // example with seed 0 and data {0x01}:
                        // 0x01→0x8C→0x46→0x23→0x9D→0xC2→0x61→0xBC→0x5E, so the result is 0x5E.
                        sum = (byte)((sum >> 1) ^ 0x8c);
                    }
                    else
                    {
                        sum >>= 1;
                    }
                }
            }
            return sum;
        }
        /// <summary>
        ///由指定的时间bytes转换时间字符
        /// </summary>
        /// <param name="BytesTime"></param>
        /// <returns></returns>
        private string BytesToTimeString(byte[] BytesTime)
        {
            // Unpacks a 32-bit packed timestamp into "20YY-MM-DD hh:mm:ss". Each byte is written
            // as an 8-character binary string with the most significant bit first, and fields are
            // cut out of those strings across byte boundaries. BytesTime must have at least four
            // bytes.
            string byte0Bits = "";
            string byte1Bits = "";
            string byte2Bits = "";
            string byte3Bits = "";
            string secondBits = "";
            string minuteBits = "";
            string hourBits = "";
            string dayBits = "";
            string monthBits = "";
            string yearBits = "";
            //获取日历时间为t0：t0转换
            byte0Bits = Convert.ToString(BytesTime[0], 2).PadLeft(8, '0');
            byte1Bits = Convert.ToString(BytesTime[1], 2).PadLeft(8, '0');
            byte2Bits = Convert.ToString(BytesTime[2], 2).PadLeft(8, '0');
            byte3Bits = Convert.ToString(BytesTime[3], 2).PadLeft(8, '0');
            // The bit layout reading from byte 0 onward is: seconds 6 bits, minutes 6 bits, hours
            // 5 bits, day 5 bits, month 4 bits, year 6 bits. For example, byte 0 = 0xB5 = 10110101
            // gives seconds 101101 = 45, and its last two bits 01 become the top of the minutes
            // field.
            secondBits = byte0Bits.Substring(0, 6);
            minuteBits = byte0Bits.Substring(6, 2) + byte1Bits.Substring(0, 4);
            hourBits = byte1Bits.Substring(4, 4) + byte2Bits.Substring(0, 1);
            dayBits = byte2Bits.Substring(1, 5);
            monthBits = byte2Bits.Substring(6, 2) + byte3Bits.Substring(0, 2);
            yearBits = byte3Bits.Substring(2, 6);
            // Month, day, hour, minute and second are zero-padded to two digits, but the year
            // field is appended as is after the literal "20". A 6-bit year field can hold 0–63.
            return "20" + Convert.ToInt32(yearBits, 2) + @"-" + Convert.ToInt32(monthBits, 2).ToString("D2") + @"-" + Convert.ToInt32(dayBits, 2).ToString("D2") + @" " + Convert.ToInt32(hourBits, 2).ToString("D2") + @":" + Convert.ToInt32(minuteBits, 2).ToString("D2") + @":" + Convert.ToInt32(secondBits, 2).ToString("D2");
        }
        /// <summary>
        /// RFID通讯
        /// </summary>
        /// <param name="List_Body"></param>
        /// <param name="Type_Temp"></param>
        /// <returns></returns>
        public bool Data_Communication(List<byte[]> List_Body, DownType Type_Temp)
        {
            // Runs one complete exchange. It opens the port, sends the header for Type_Temp, then
            // loops through steps: 0 waits for a header or acknowledgement, 1 reads one uploaded
            // record, 2 sends the next body, 3 asks for the next record, and 4 sends the closing
            // 'H' 0xA1 and ends. It returns false with _ErrorMsg set on open failure, timeout or
            // an unexpected reply, and true after step 4.
            _ErrorMsg = "";

            DateTime TimeBefore, TimeNow;
            DateTime CreateDate = DateTime.Now;
            string strFunc = "";
            string strLength = "";
            int ReceiveTotalCount = 0;
            int step = 0;
            // Only a write cursor while copying the 'H' marker and a body into one outgoing frame.
            int bodynldex = -1;
            int headcount = 0;
            // Has two roles. On the first upload header it marks that the record count has been
            // read. In download mode it is the 1-based index of the next body in List_Body.
            int firstbyte = 0;
            // Records from any earlier exchange are dropped here. Callers must read _Records
            // before the next call to this method.
            _Records = new List<RecordModel>();
            int EventCount = 0;
            byte[] bytes_Down, bytes_data, bodybyte, _Sub_Body;
            string strDataStatusBit = "";
            //串口配置
            try
            {
                // Fixed 8 data bits, no parity and one stop bit, with 1024-byte read and 512-byte
                // write buffers.
                _SerialPort.PortName = this._PortName;
                _SerialPort.DataBits = 8;
                _SerialPort.StopBits = StopBits.One;
                _SerialPort.Parity = Parity.None;
                _SerialPort.BaudRate = this._BaudRate;
                _SerialPort.ReadBufferSize = 1024;
                _SerialPort.WriteBufferSize = 512;
                _SerialPort.Open();
            }
            catch
            {
                // Any failure while setting properties or opening the port is reported as Error1
                // and returns false, not as an exception.
                this._ErrorMsg = ErrorMessage.Error1;
                return false;
            }
            try
            {
            // Bytes left in either buffer from an earlier session are thrown away, so they cannot
            // be taken for this exchange's replies.
            _SerialPort.DiscardInBuffer();
            _SerialPort.DiscardOutBuffer();
            #region 确定命令发送内容
            // Chooses the one-byte function code. List-based downloads send List_Body.Count as the
            // count. Single-body downloads send 1. Commands that carry no body, including all
            // uploads, send 0.
            if (Type_Temp == DownType.Download_WordStock8)//8位
            {
                strFunc = "A2";
                // The count is formatted as four hex digits and becomes two big-endian bytes. For
                // example, 300 bodies gives "012C", which is sent as 0x01 0x2C. List_Body must not
                // be null for these types.
                strLength = List_Body.Count.ToString("X4");
            }
            else if (Type_Temp == DownType.Download_WordStock16)//16位
            {
                strFunc = "A1";
                strLength = List_Body.Count.ToString("X4");
            }
            else if (Type_Temp == DownType.Download_DeviceInfo)//设备编号和设备名称
            {
                strFunc = "A8";
                // Device info and time are always sent as exactly one body, so the count is fixed
                // at 1 no matter how many arrays are passed.
                strLength = "0001";
            }
            else if (Type_Temp == DownType.Download_Time)//下载时间
            {
                strFunc = "AC";
                strLength = "0001";
            }
            else if (Type_Temp == DownType.Download_Personnel)//下载人员信息
            {
                strFunc = "A3";
                strLength = List_Body.Count.ToString("X4");

            }
            else if (Type_Temp == DownType.Download_Place)//下载地点信息
            {
                strFunc = "A4";
                strLength = List_Body.Count.ToString("X4");
            }
            else if (Type_Temp == DownType.Download_Event)//下载事件信息
            {
                strFunc = "A5";
                strLength = List_Body.Count.ToString("X4");
            }
            else if (Type_Temp == DownType.Download_PlanDetails)//下载计划详细信息
            {
                strFunc = "AE";
                strLength = List_Body.Count.ToString("X4");
            }
            else if (Type_Temp == DownType.Download_PlanNames)//下载计划名称
            {
                strFunc = "AD";
                strLength = List_Body.Count.ToString("X4");

            }
            else if (Type_Temp == DownType.Delete_Data)//删除数据信息
            {
                strFunc = "AB";
                // For these types List_Body is not read, so callers pass null.
                strLength = "0000";
            }
            else if (Type_Temp == DownType.Upload_Data)//上载数据信息
            {
                strFunc = "AA";
                strLength = "0000";
            }

            else if (Type_Temp == DownType.Upload_DeviceInfo)//上载设备编号和名称
            {
                strFunc = "A9";
                strLength = "0000";
            }
            else if (Type_Temp == DownType.Init_Data)//出厂设置
            {
                strFunc = "AF";
                strLength = "0000";
            }
            else if (Type_Temp == DownType.Upload_Test)//DEMO
            {
                strFunc = "B0";
                strLength = "0000";
            }
            //生成头
            bytes_data = Encoding.Default.GetBytes("H");

            // The four ASCII bytes of "HEAD" are written as hex text so that the function code and
            // count can be appended as hex and everything converted in one pass.
            bodybyte = Encoding.Default.GetBytes("HEAD");//命令头
            strDataStatusBit = "";
            for (int i = 0; i < bodybyte.Length; i++)//获得命令头内容
            {
                strDataStatusBit += bodybyte[i].ToString("X2");
            }
            strDataStatusBit += strFunc;
            strDataStatusBit += strLength;

            // For example, Download_Personnel with 3 bodies builds "48454144A30003", which becomes
            // the seven bytes 48 45 41 44 A3 00 03.
            bytes_Down = StringToBytes(strDataStatusBit);
            #endregion
            // Start of the timeout window. It is reset after every frame sent in steps 2 and 3, so
            // the timeout applies to each reply, not to the whole exchange.
            TimeBefore = DateTime.Now;
            _SerialPort.Write(bytes_Down, 0, bytes_Down.Length);

            // For uploads the device's first reply is 'H' plus a two-byte record count, which is 3
            // bytes. For every other type the first reply is the two-byte acknowledgement 'H'
            // 0xA1.
            if (Type_Temp == DownType.Upload_Data || Type_Temp == DownType.Upload_DeviceInfo || Type_Temp == DownType.Upload_Test) //上传结果
            {
                headcount = 3;
            }
            else
            {
                headcount = 2;
            }
            // The loop also stops if _Disposing becomes true. In that case control falls through
            // to the normal close and the method returns true.
            while (!_Disposing)
            {
                if (step == 0)//接受头数据
                {
                    TimeNow = DateTime.Now;
                    // Elapsed time is truncated to whole seconds before the comparison. With
                    // _Timeout = 5, for example, 5.9 s still waits and the error fires once 6 s
                    // have passed.
                    if ((int)(TimeNow - TimeBefore).TotalSeconds > this._Timeout)
                    {
                        _ErrorMsg = ErrorMessage.Error2;
                        _SerialPort.Close();
                        return false;
                    }
                    else
                    {
                        // Nothing is read until a full reply is buffered. The loop polls
                        // BytesToRead again at once without sleeping.
                        if (_SerialPort.BytesToRead >= headcount)
                        {
                            byte[] bb = new byte[headcount];
                            _SerialPort.Read(bb, 0, headcount);
                            bool r1 = false;
                            if (Type_Temp == DownType.Upload_Data || Type_Temp == DownType.Upload_DeviceInfo || Type_Temp == DownType.Upload_Test)
                            {
                                if (firstbyte == 0)
                                {
                                    if ((Encoding.Default.GetString(bb, 0, 1) == "H"))
                                    {
                                        r1 = true;
                                        // The two count bytes are big-endian. For example, 0x01
                                        // 0x02 gives 258 records to expect.
                                        ReceiveTotalCount = int.Parse(bb[1].ToString("X2") + bb[2].ToString("X2"), System.Globalization.NumberStyles.HexNumber);
                                        firstbyte++;
                                    }
                                }
                                else
                                {
                                    // In upload mode a later header must be the 'H' 0xA1
                                    // acknowledgement.
                                    if ((Encoding.Default.GetString(bb, 0, 1) == "H") && (bb[1].ToString("X2") == "A1"))
                                    {
                                        r1 = true;
                                    }
                                }
                            }
                            else
                            {
                                // In download mode every reply must be 'H' 0xA1. The first one
                                // moves firstbyte from 0 to 1 so that step 2 starts at
                                // List_Body[0]. Later ones leave it as step 2 has set it.
                                if ((Encoding.Default.GetString(bb, 0, 1) == "H") && (bb[1].ToString("X2") == "A1"))
                                {
                                    r1 = true;
                                    if (firstbyte == 0)
                                    {
                                        firstbyte++;
                                    }
                                }
                            }
                            if (r1 == false)
                            {
                                // A wrong marker or a wrong acknowledgement byte ends the exchange
                                // at once with Error9, and nothing more is sent.
                                _ErrorMsg = ErrorMessage.Error9;
                                _SerialPort.Close();
                                return false;

                            }
                            else
                            {
                                if (Type_Temp == DownType.Upload_Data || Type_Temp == DownType.Upload_DeviceInfo || Type_Temp == DownType.Upload_Test)
                                {
                                    // If the device reports zero records, the exchange goes
                                    // straight to the closing acknowledgement and no record is
                                    // requested.
                                    if (ReceiveTotalCount == 0)
                                    {
                                        step = 4;
                                    }
                                    else
                                    {
                                        step = 3;
                                    }
                                }
                                else
                                {
                                    // In download mode each acknowledgement leads to sending the
                                    // next body, or to finishing if none is left.
                                    step = 2;
                                }
                            }
                        }
                    }
                }
                else if (step == 1)//接受收据体 上载数据
                {
                    TimeNow = DateTime.Now;
                    if ((int)(TimeNow - TimeBefore).TotalSeconds > _Timeout)
                    {
                        _ErrorMsg = ErrorMessage.Error2;
                        _SerialPort.Close();
                        return false;
                    }
                    else
                    {
                        // headcount here is the fixed record size set in step 3: 17 for data and
                        // 27 for device info. For Upload_Test it is still 3 from the header stage.
                        if (_SerialPort.BytesToRead >= headcount)
                        {
                            byte[] bb = new byte[headcount];
                            _SerialPort.Read(bb, 0, headcount);
                            if (Encoding.Default.GetString(bb, 0, 1) == "H")
                            {
                                if (Type_Temp == DownType.Upload_Data)
                                {
                                    RecordModel record = new RecordModel();
                                    record.Device_ID = _DeviceNumber;
                                    // The six time bytes are printed as their two hex digits, so
                                    // they are read as packed decimal. For example, 0x23 0x07
                                    // gives "2023-07" at the start of the string.
                                    record.Patrol_Time = "20" + bb[1].ToString("X2") + "-" + bb[2].ToString("X2") + "-" + bb[3].ToString("X2") + " " + bb[4].ToString("X2") + ":" + bb[5].ToString("X2") + ":" + bb[6].ToString("X2");
                                    // 0xFFFF in the user or plan field means no value and is
                                    // stored as an empty string. Any other value is kept as four
                                    // hex digits.
                                    if ((bb[7].ToString("X2") + bb[8].ToString("X2")) == "FFFF")
                                    {
                                        record.User_ID = "";
                                    }
                                    else
                                    {
                                        record.User_ID = bb[7].ToString("X2") + bb[8].ToString("X2");
                                    }
                                    if ((bb[9].ToString("X2") + bb[10].ToString("X2")) == "FFFF")
                                    {
                                        record.Plan_ID = "";
                                    }
                                    else
                                    {
                                        record.Plan_ID = bb[9].ToString("X2") + bb[10].ToString("X2");
                                    }
                                    // Four raw bytes are shown as eight hex digits. No value is
                                    // special here.
                                    record.Sign_ID = bb[11].ToString("X2") + bb[12].ToString("X2") + bb[13].ToString("X2") + bb[14].ToString("X2");
                                    // Event field mapping: 0xFFFF gives "", 0xFF00 gives "-1",
                                    // 0xFF01 gives "-2", and other non-FF values give four hex
                                    // digits. Any other value starting with 0xFF leaves Event_ID
                                    // as the new RecordModel had it.
                                    if ((bb[15].ToString("X2") + bb[16].ToString("X2")) == "FFFF")
                                    {
                                        record.Event_ID = "";
                                    }
                                    else if (bb[15].ToString("X2") == "FF")
                                    {
                                        if (bb[16].ToString("X2") == "00")
                                        {
                                            record.Event_ID = "-1";
                                        }
                                        else if (bb[16].ToString("X2") == "01")
                                        {
                                            record.Event_ID = "-2";
                                        }

                                    }
                                    else
                                    {
                                        record.Event_ID = bb[15].ToString("X2") + bb[16].ToString("X2");
                                    }

                                    // Every record from one exchange gets the same Create_Time,
                                    // which is taken when the method starts.
                                    record.Create_Time = CreateDate;

                                    _Records.Add(record);
                                    EventCount++;
                                    // For example, with ReceiveTotalCount 2, the first record
                                    // leads to step 3, which sends 'H' 0xA1 and reads another
                                    // record. The second record makes EventCount 2, which leads to
                                    // step 4.
                                    if (EventCount >= ReceiveTotalCount)
                                    {
                                        step = 4;
                                    }
                                    else
                                    {
                                        step = 3;
                                    }
                                    if (showProgress != null)
                                    {
                                        // The callback receives the total expected count, not how
                                        // many records have arrived so far.
                                        showProgress(ReceiveTotalCount);
                                    }
                                }
                                else if (Type_Temp == DownType.Upload_DeviceInfo)//上载设备信息
                                {
                                    // The 27-byte record is laid out as 'H', a 20-byte name, a
                                    // 4-byte device number and a light-time byte, followed by one
                                    // byte that is read but not used. The device number is kept in
                                    // _DeviceNumber so that a later data upload can stamp it on
                                    // each record.
                                    _DeviceNumber = "";
                                    byte[] deviceName = new byte[20];
                                    int ligth_Time = 0;
                                    for (int i = 1; i < 21; i++)
                                    {
                                        deviceName[i - 1] = bb[i];
                                    }
                                    for (int i = 21; i < 25; i++)
                                    {
                                        _DeviceNumber += bb[i].ToString("X2");
                                    }
                                    // A single byte, so Light_Time is always in 0–255.
                                    ligth_Time = int.Parse(bb[25].ToString("X2"), System.Globalization.NumberStyles.HexNumber);
                                    RecordModel record = new RecordModel();
                                    // NUL padding in the fixed 20-byte name is removed after
                                    // decoding with Encoding.Default.
                                    record.Device_Name = Encoding.Default.GetString(deviceName).Replace("\0", "");
                                    record.Device_ID = _DeviceNumber;
                                    record.Light_Time = ligth_Time;
                                    record.Create_Time = CreateDate;
                                    this._Records.Add(record);
                                    step = 4;
                                }
                                else if (Type_Temp == DownType.Upload_Test)//检测开机自检DEMO存储器是否正常
                                {
                                    bool bl = false;
                                    // A status word of 0x0000 is taken to mean the check passed.
                                    // Any other value is stored as false.
                                    string bit = (bb[1].ToString("X2") + bb[2].ToString("X2")); //byte转换为字符串
                                    if (bit == "0000")
                                    {
                                        bl = true;
                                    }
                                    else
                                    {
                                        bl = false;
                                    }
                                    RecordModel record = new RecordModel();
                                    record.Bool_Read = bl;
                                    record.Create_Time = CreateDate;
                                    this._Records.Add(record);
                                    step = 4;
                                }
                            }
                            else
                            {
                                _ErrorMsg = ErrorMessage.Error9;
                                _SerialPort.Close();
                                return false;

                            }
                        }
                    }
                }
                else if (step == 2)//发送结果
                {
                    // Download is finished when there is no list, the list is empty, or every body
                    // has been sent. Finishing means sending the closing 'H' 0xA1.
                    if (List_Body == null)
                    {
                        step = 4;
                    }
                    else if (List_Body.Count == 0)
                    {
                        step = 4;
                    }
                    else if (firstbyte > List_Body.Count)
                    {
                        step = 4;
                    }
                    else
                    {
                        // Trace for 3 bodies: the header acknowledgement sets firstbyte to 1 and
                        // body 0 is sent. Each acknowledgement after that sends the next body,
                        // with firstbyte moving to 2, 3 and then 4. After the third body is
                        // acknowledged, 4 > 3 moves to step 4.
                        _Sub_Body = List_Body[firstbyte - 1];//子数据
                        // One extra byte holds the 'H' prefix, since bytes_data is exactly one
                        // byte.
                        bytes_Down = new byte[_Sub_Body.Length + 1];

                        bodynldex = 0;
                        for (int i = 0; i < bytes_data.Length; i++)
                        {
                            bytes_Down[bodynldex] = bytes_data[i];
                            bodynldex++;
                        }
                        for (int i = 0; i < _Sub_Body.Length; i++)
                        {
                            bytes_Down[bodynldex] = _Sub_Body[i];
                            bodynldex++;
                        }
                        _SerialPort.Write(bytes_Down, 0, bytes_Down.Length); //发送结果
                        firstbyte++;
                        // Each body must be acknowledged with 'H' 0xA1 before the next is sent,
                        // and a fresh timeout window starts here.
                        headcount = 2;
                        step = 0;
                        TimeBefore = DateTime.Now;
                    }
                }
                else if (step == 3)//发送继续信息
                {

                    // Asks the device for the next record, then switches to step 1 with the record
                    // size set for the upload type.
                    bytes_Down = new byte[2];
                    bytes_Down[0] = bytes_data[0];
                    bytes_Down[1] = Convert.ToByte("A1", 16);
                    _SerialPort.Write(bytes_Down, 0, bytes_Down.Length); //发送结果
                    if (Type_Temp == DownType.Upload_Data)
                    {
                        headcount = 17;
                    }
                    else if (Type_Temp == DownType.Upload_DeviceInfo)
                    {
                        headcount = 27;
                    }
                    TimeBefore = DateTime.Now;
                    step = 1;
                }
                else if (step == 4)//发送完成信息
                {
                    // The closing acknowledgement is the same two bytes as the continue request.
                    // This is the only path out of the loop that ends with a written frame.
                    bytes_Down = new byte[2];
                    bytes_Down[0] = bytes_data[0];
                    bytes_Down[1] = Convert.ToByte("A1", 16);
                    _SerialPort.Write(bytes_Down, 0, bytes_Down.Length); //发送结果
                    break;
                }
            }
            // Waits 100 ms after the last write before closing, so the port is not closed straight
            // after the final frame is queued.
            Thread.Sleep(100);
            _SerialPort.Close();
            return true;
            }
            catch
            {
                // Errors during the exchange, such as a read or write failure, close the port and
                // are rethrown to the caller. They do not become a false return.
                _SerialPort.Close();
                throw;
            }
        }
        /// <summary>
        /// Reads device info first so that _DeviceNumber is set before the data records are stamped
        /// with it. That first exchange's record is then replaced when the data upload resets
        /// _Records.
        /// </summary>
        public override bool Upload_Record(DateTime CorrectionTime)//上载记录信息
        {
            if (!Data_Communication(null, DownType.Upload_DeviceInfo))
            {
                return false;
            }
            // Pause between the two exchanges, each of which opens and closes the port on its own.
            Thread.Sleep(500);
            return Data_Communication(null, DownType.Upload_Data);
        }
        public override bool Download_DeviceInfor(string DeviceNumber, string DeviceName)//下载基本信息（编号和名称）
        {
            // Builds one 26-byte body. Bytes 0–19 hold the name as Encoding.Default bytes,
            // truncated or zero-padded to 20. Bytes 20–23 hold the device number. Bytes 24–25 are
            // zero.
            byte[] nameChar = Encoding.Default.GetBytes(DeviceName);
            byte[] data = new byte[26];
            int k = 20;
            for (int i = 0; i < 20; i++)//20位设备名称
            {
                if (i >= nameChar.Length)
                {
                    data[i] = 0;
                }
                else
                {
                    data[i] = nameChar[i];
                }
            }
            // DeviceNumber must start with at least eight hex digits. For example, "0A1B2C3D"
            // becomes 0x0A 0x1B 0x2C 0x3D.
            data[k] = (byte)int.Parse(DeviceNumber.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
            k++;
            data[k] = (byte)int.Parse(DeviceNumber.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
            k++;
            data[k] = (byte)int.Parse(DeviceNumber.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
            k++;
            data[k] = (byte)int.Parse(DeviceNumber.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
            k++;
            data[k] = 0;
            k++;
            data[k] = 0;
            List<byte[]> bytesdata = new List<byte[]>();
            bytesdata.Add(data);
            return Data_Communication(bytesdata, DownType.Download_DeviceInfo);
        }
        public override bool Upload_DeviceNumber()//上载设备编号和名称
        {
            // One device-info upload on its own. Afterwards the name, number and light time are in
            // the single record in _Records.
            return Data_Communication(null, DownType.Upload_DeviceInfo);

        }
        public override bool CorrectionTime(DateTime CorrectionTime)//下载时间
        {
            List<byte[]> bytesdata = new List<byte[]>();
            // Seven plain binary bytes in this order: the last two digits of the four-digit year,
            // month, day, day of week (with .NET's Sunday = 0), hour, minute and second. For
            // example, year digits "24" are sent as 24 (0x18), not as 0x24.
            byte[] time_data = new byte[7] { 
            Convert.ToByte(int.Parse(CorrectionTime.Year.ToString("D4").Substring(2, 2))),
            Convert.ToByte(CorrectionTime.Month),
            Convert.ToByte(CorrectionTime.Day),
            Convert.ToByte(CorrectionTime.DayOfWeek),
            Convert.ToByte(CorrectionTime.Hour),
            Convert.ToByte(CorrectionTime.Minute),
            Convert.ToByte(CorrectionTime.Second)};
            bytesdata.Add(time_data);
            return Data_Communication(bytesdata, DownType.Download_Time);
        }
        public override bool DeleteDeviceData()
        {
            // A header-only command. After the device acknowledges it, step 2 finds no list and
            // sends the closing acknowledgement.
            return Data_Communication(null, DownType.Delete_Data);
        }
        public override bool DownloadInfor(List<Down_UserModel> Users, List<Down_PlaceModel> Places, List<Down_EventModel> Events, List<Down_PlanModel> Plans)
        {
            // Checks limits and builds every record list before any port traffic, so a limit
            // failure returns false without contacting the device. It then sends five downloads in
            // a fixed order and stops at the first one that fails.
            this._ErrorMsg = "";
            bool bl = false;

            List<byte[]> bts_Users = new List<byte[]>();
            List<byte[]> bts_Places = new List<byte[]>();
            List<byte[]> bts_Events = new List<byte[]>();
            List<byte[]> bts_PlanNames = new List<byte[]>();
            List<byte[]> bts_PlanDetails = new List<byte[]>();

            int ind = 0;
            // At most 100 users. 101 or more fail with Error15.
            if (Users.Count > 100)
            {
                this._ErrorMsg = ErrorMessage.Error15;
                return false;
            }
            for (int i = 0; i < Users.Count; i++)//人员信息
            {
                string strTemp = "";
                string strNo = "";
                // User record, 28 bytes: a 2-byte index, a 2-byte user number, a 20-byte name and
                // a 4-byte card number. All multi-byte numbers are big-endian.
                byte[] bt1 = new byte[28];//bt1表示读卡器下载人员的字节
                int ind2 = 2;
                // The index is the position in the list starting at 0. For example, the 259th user
                // gets index 258, sent as 0x01 0x02.
                bt1[0] = (byte)int.Parse(ind.ToString("X4").Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                bt1[1] = (byte)int.Parse(ind.ToString("X4").Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                // UserNumber is read as a decimal number and stored in 16 bits. For example, "258"
                // becomes 0x01 0x02. From 65536 upward the hex text has five digits and only its
                // first four are used.
                strTemp = int.Parse(Users[i].UserNumber.ToString().Trim()).ToString("X4");
                bt1[ind2] = (byte)int.Parse(strTemp.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                ind2++;
                bt1[ind2] = (byte)int.Parse(strTemp.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                ind2++;
                strNo = Users[i].UserName.ToString().Trim();//姓名
                byte[] buffer1 = System.Text.Encoding.Default.GetBytes(strNo);
                for (int j = 0; j < 20; j++)
                {
                    if (j >= buffer1.Length)
                    {
                        bt1[ind2] = 0;
                    }
                    else
                    {
                        bt1[ind2] = buffer1[j];
                    }
                    ind2++;
                }
                // UserCard must start with eight hex digits, which are copied as four raw bytes.
                strNo = Users[i].UserCard.ToString().Trim();//卡号
                bt1[ind2] = (byte)int.Parse(strNo.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                ind2++;
                bt1[ind2] = (byte)int.Parse(strNo.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                ind2++;
                bt1[ind2] = (byte)int.Parse(strNo.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
                ind2++;
                bt1[ind2] = (byte)int.Parse(strNo.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
                ind2++;
                ind++;
                bts_Users.Add(bt1);
            }

            ind = 0;
            int ind1 = 0;
            // At most 1000 places. More than that fails with Error16 after the user records have
            // been built.
            if (Places.Count > 1000)
            {
                this._ErrorMsg = ErrorMessage.Error16;
                return false;
            }
            for (int i = 0; i < Places.Count; i++)//地点
            {
                string strNo = "";
                // Place record, 28 bytes. It is laid out like the user record, except that bytes
                // 2–3 hold a running sequence number instead of a caller-supplied number.
                byte[] bt1 = new byte[28];
                int ind2 = 2;
                bt1[0] = (byte)int.Parse(ind.ToString("X4").Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                bt1[1] = (byte)int.Parse(ind.ToString("X4").Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                // ind1 starts at 0 and goes up once per place, just like ind, so bytes 0–1 and 2–3
                // of each place record always hold the same value.
                bt1[ind2] = (byte)int.Parse(ind1.ToString("X4").Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                ind2++;
                bt1[ind2] = (byte)int.Parse(ind1.ToString("X4").Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                ind2++;
                ind1++;
                strNo = Places[i].PlaceName.ToString().Trim();
                byte[] buffer1 = System.Text.Encoding.Default.GetBytes(strNo);
                for (int j = 0; j < 20; j++)
                {
                    if (j >= buffer1.Length)
                    {
                        bt1[ind2] = 0;
                    }
                    else
                    {
                        bt1[ind2] = buffer1[j];
                    }
                    ind2++;
                }
                strNo = Places[i].PlaceCard.ToString().Trim();
                bt1[ind2] = (byte)int.Parse(strNo.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                ind2++;
                bt1[ind2] = (byte)int.Parse(strNo.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                ind2++;
                bt1[ind2] = (byte)int.Parse(strNo.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
                ind2++;
                bt1[ind2] = (byte)int.Parse(strNo.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
                ind2++;
                ind++;
                bts_Places.Add(bt1);
            }
            ind = 0;
            // At most 1000 events, checked the same way as places.
            if (Events.Count > 1000)
            {
                this._ErrorMsg = ErrorMessage.Error17;
                return false;
            }
            for (int i = 0; i < Events.Count; i++)//事件
            {
                string strTemp = "";
                string strNo = "";
                // Event record, 24 bytes: a 2-byte index, a 2-byte event number read as a decimal
                // number, and a 20-byte zero-padded name. There is no card field.
                byte[] bt1 = new byte[24];
                int ind2 = 2;
                bt1[0] = (byte)int.Parse(ind.ToString("X4").Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                bt1[1] = (byte)int.Parse(ind.ToString("X4").Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                strTemp = int.Parse(Events[i].EventNumber.ToString().Trim()).ToString("X4");  //获得4位16进制数
                bt1[ind2] = (byte)int.Parse(strTemp.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                ind2++;
                bt1[ind2] = (byte)int.Parse(strTemp.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                ind2++;
                strNo = Events[i].EventName.ToString().Trim();
                byte[] buffer1 = System.Text.Encoding.Default.GetBytes(strNo);
                for (int j = 0; j < 20; j++)
                {
                    if (j >= buffer1.Length)
                    {
                        bt1[ind2] = 0;
                    }
                    else
                    {
                        bt1[ind2] = buffer1[j];
                    }
                    ind2++;
                }
                ind++;
                bts_Events.Add(bt1);
            }
            ind = 0;
            ind1 = 0;
            int detailCount = 0;
            // At most 10 plans. 11 or more fail with Error18.
            if (Plans.Count > 10)
            {
                this._ErrorMsg = ErrorMessage.Error18;
                return false;
            }
            for (int i = 0; i < Plans.Count; i++)//计划
            {
                string strNo = "";
                // Plan-name record, 24 bytes: the plan index written twice (bytes 0–1 and 2–3),
                // followed by a 20-byte name.
                byte[] bt1 = new byte[24];
                int ind2 = 0;
                bt1[ind2] = (byte)int.Parse(ind.ToString("X4").Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                ind2++;
                bt1[ind2] = (byte)int.Parse(ind.ToString("X4").Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                ind2++;
                bt1[ind2] = (byte)int.Parse(ind.ToString("X4").Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                ind2++;
                bt1[ind2] = (byte)int.Parse(ind.ToString("X4").Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                ind2++;
                strNo = Plans[i].PlanName.ToString().Trim();
                byte[] buffer1 = System.Text.Encoding.Default.GetBytes(strNo);
                for (int j = 0; j < 20; j++)
                {
                    if (j >= buffer1.Length)
                    {
                        bt1[ind2] = 0;
                    }
                    else
                    {
                        bt1[ind2] = buffer1[j];
                    }
                    ind2++;
                }
                bts_PlanNames.Add(bt1);
                // Detail numbering starts again at 0 for each plan, while detailCount keeps
                // counting across all plans.
                ind1 = 0;

                #region 详细计划
                for (int j = 0; j < Plans[i].PlanDetails.Count(); j++)
                {
                    #region 2013-09-18 判断
                    detailCount++;
                    // Limits on details: a plan with more than 1000 details fails with Error19,
                    // and 2000 or more details across all plans fail with Error20. Either check
                    // can return after some lists have already been built, and nothing has been
                    // sent at that point.
                    if (j >= 1000)
                    {
                        this._ErrorMsg = ErrorMessage.Error19;
                        return false;
                    }
                    if (detailCount >= 2000)
                    {
                        this._ErrorMsg = ErrorMessage.Error20;
                        return false;
                    }
                    #endregion
                    //详细计划
                    string strTemp1 = "";
                    string strNo1 = "";
                    strNo1 = Plans[i].PlanDetails[j].PlaceCard;
                    strTemp1 = int.Parse(Plans[i].PlanDetails[j].PlanOrder.ToString().Trim()).ToString("X4");
                    // Detail record, 10 bytes: a position within the plan, the plan index, the
                    // order number and a 4-byte place card. For example, the second detail of plan
                    // 0 with order 3 and card "0A1B2C3D" is 00 01 00 00 00 03 0A 1B 2C 3D.
                    byte[] bt2 = new byte[10];
                    ind2 = 2;
                    bt2[0] = (byte)int.Parse(ind1.ToString("X4").Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                    bt2[1] = (byte)int.Parse(ind1.ToString("X4").Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                    bt2[ind2] = (byte)int.Parse(ind.ToString("X4").Substring(0, 2), System.Globalization.NumberStyles.HexNumber);//第ind个计划
                    ind2++;
                    bt2[ind2] = (byte)int.Parse(ind.ToString("X4").Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                    ind2++;
                    bt2[ind2] = (byte)int.Parse(strTemp1.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);//序号
                    ind2++;
                    bt2[ind2] = (byte)int.Parse(strTemp1.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                    ind2++;
                    bt2[ind2] = (byte)int.Parse(strNo1.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);//地点卡号
                    ind2++;
                    bt2[ind2] = (byte)int.Parse(strNo1.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                    ind2++;
                    bt2[ind2] = (byte)int.Parse(strNo1.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
                    ind2++;
                    bt2[ind2] = (byte)int.Parse(strNo1.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
                    ind2++;
                    ind1++;
                    bts_PlanDetails.Add(bt2);
                }
                #endregion

                ind++;
            }
            // Sends in this order: personnel, places, events, plan names, then plan details, with
            // 200 ms between them. An empty list still sends a header with count 0, which the
            // device must acknowledge.
            bl = Data_Communication(bts_Users, DownType.Download_Personnel);

            if (!bl)
            {
                // The reason Data_Communication left in _ErrorMsg is replaced with a
                // stage-specific message. Stages already sent are not undone.
                this._ErrorMsg = ErrorMessage.Error11;
                return false;
            }
            Thread.Sleep(200);
            bl = Data_Communication(bts_Places, DownType.Download_Place);
            if (!bl)
            {
                this._ErrorMsg = ErrorMessage.Error12;
                return false;
            }

            Thread.Sleep(200);
            bl = Data_Communication(bts_Events, DownType.Download_Event);
            if (!bl)
            {
                this._ErrorMsg = ErrorMessage.Error13;
                return false;
            }
            Thread.Sleep(200);
            bl = Data_Communication(bts_PlanNames, DownType.Download_PlanNames);
            if (!bl)
            {
                this._ErrorMsg = ErrorMessage.Error14;
                return false;
            }
            Thread.Sleep(200);
            bl = Data_Communication(bts_PlanDetails, DownType.Download_PlanDetails);
            if (!bl)
            {
                // Plan details report the same Error14 as plan names, so the message alone does
                // not show which of the two stages failed.
                this._ErrorMsg = ErrorMessage.Error14;
                return false;
            }
            Thread.Sleep(200);
            return bl;
        }
        /// <summary>
        /// Loads two bitmap font files from the application base directory. It splits them into
        /// fixed-size glyph blocks and sends them as two downloads: 16×16 glyphs first, then 8×16
        /// glyphs.
        /// </summary>
        public override bool Download_WordStock()//下载字库
        {
            #region 第一位读取的是二进制的.bin文档
            // A missing file makes FileStream throw. That exception is not caught here and reaches
            // the caller before any port traffic.
            string path = System.AppDomain.CurrentDomain.BaseDirectory + "\\k138_16.bin";
            //读取16*16文件
            System.IO.FileStream fs16 = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            System.IO.BinaryReader reader16 = new System.IO.BinaryReader(fs16);
            int FileLength16 = (int)fs16.Length;//获取文件总长度
            byte[] buf16 = new byte[FileLength16];
            reader16.Read(buf16, 0, FileLength16);//将文件内容读取到字节数组
            reader16.Close();
            fs16.Close();
            #endregion
            //16*16
            List<byte[]> bts_16_16 = new List<byte[]>();//按32bytes分组的16*16缓冲区
            List<byte[]> bts_8_16 = new List<byte[]>();//按16bytes分组的8*16缓冲区
            int count1 = 0;
            int indbuff = 0;
            // The block count uses integer division, so trailing bytes that do not fill a 32-byte
            // block are not sent. For example, a 100-byte file gives 3 blocks and 4 bytes are left
            // over.
            count1 = FileLength16 / 32;
            for (; count1 > 0; count1--)
            {
                byte[] tempbts = new byte[32];
                int index = 0;
                for (int j = indbuff; j < indbuff + 32; j++)
                {
                    tempbts[index] = buf16[j];
                    index++;
                }
                bts_16_16.Add(tempbts);
                indbuff = indbuff + 32;
            }
            #region 第二位读取的是二进制的.bin文档
            path = System.AppDomain.CurrentDomain.BaseDirectory + "\\k138_8.bin";
            //读取8*16文件
            System.IO.FileStream fs8 = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            System.IO.BinaryReader reader8 = new System.IO.BinaryReader(fs8);
            int FileLength8 = (int)fs8.Length;//获取文件总长度
            byte[] buf8 = new byte[FileLength8];
            reader8.Read(buf8, 0, FileLength8);//将文件内容读取到字节数组
            reader8.Close();
            fs8.Close();
            #endregion
            // The same splitting in 16-byte blocks, which is one 8×16 glyph each.
            count1 = FileLength8 / 16;
            indbuff = 0;
            for (; count1 > 0; count1--)
            {
                byte[] tempbts = new byte[16];
                int index = 0;
                for (int j = indbuff; j < indbuff + 16; j++)
                {
                    tempbts[index] = buf8[j];
                    index++;
                }
                bts_8_16.Add(tempbts);
                indbuff = indbuff + 16;
            }
            bool bl = false;
            // The 16×16 set uses function code A1 and the 8×16 set uses A2. Each block becomes one
            // body that the device must acknowledge before the next is sent.
            bl = Data_Communication(bts_16_16, DownType.Download_WordStock16);
            if (!bl)
            {
                return false;
            }
            // 500 ms pause between the two exchanges, each of which opens and closes the port.
            Thread.Sleep(500);
            // The 8x16 transfer runs only after the 16x16 transfer has succeeded.
            return Data_Communication(bts_8_16, DownType.Download_WordStock8);
        }

    }
}
