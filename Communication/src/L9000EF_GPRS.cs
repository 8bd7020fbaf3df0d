/*
 * Talks to a device over one serial port using framed binary commands. Each command is built as a
 * hex string, turned into bytes with a trailing checksum by StringToBytes, written, and answered
 * by a status byte where zero means success. Most operations configure and open the shared
 * _SerialPort themselves, busy-poll BytesToRead against _Timeout, and close the port before
 * returning, so they must run one at a time on a closed port. Reads send back an 8-byte header and
 * data after the status byte, and the host acknowledges with a zero byte. Large downloads are
 * split into numbered packets, while OpenCardReader keeps the port open across calls until
 * CloseCardReader.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using Models;
using System.IO;

namespace Communication
{
    /// <summary>
    /// All operations share the single _SerialPort together with _Timeout, _ErrorMsg and _Disposing
    /// from CommService. A failed call reports its reason through _ErrorMsg, which the command
    /// methods reset to empty on entry.
    /// </summary>
    public class L9000EF_GPRS : CommService, ICommunication.IL9000EF_GPRS
    {
        /// <summary>
        /// Last card number read by OpenCardReader as eight hex digits, or empty when the latest
        /// poll found no complete 13-byte frame; GetCard returns it as is.
        /// </summary>
        private string _cardString = "";


        /// <summary>
        /// Assigns no port settings here; in this class the command methods rely on _PortName,
        /// _Timeout, _BaudRate and _SerialPort, which only the other constructor sets.
        /// </summary>
        public L9000EF_GPRS()
        {

        }

        /// <summary>
        /// Stores the port name and a timeout in seconds, which every wait loop compares with
        /// elapsed time. Fixes the baud rate at 115200 and creates the SerialPort unopened; each
        /// operation applies the line settings and opens it itself.
        /// </summary>
        public L9000EF_GPRS(string PortName, int Timeout)
        {
            _PortName = PortName;
            _Timeout = Timeout;
            _BaudRate = 115200;
            _SerialPort = new SerialPort();
        }



        /// <summary>
        /// Converts a hex string, two characters per byte, into an array one byte longer than the
        /// parsed bytes; the last byte is a checksum. The checksum is the sum of every byte except
        /// the one at index 1, kept modulo 256 after each addition. Example: "A15E000100000000"
        /// gives A1 5E 00 01 00 00 00 00 and a checksum of 0xA1 + 0x01 = 0xA2, nine bytes in all.
        /// The string must have even length and only hex digits: a leftover single character makes
        /// Substring throw, and a non-hex pair makes int.Parse throw.
        /// </summary>
        public byte[] StringToBytes(string ML)
        {


            byte[] bytes = new byte[ML.Length / 2 + 1];
            int checkSum = 0;
            int num = 0;
            int bytevalue = 0;
            while (ML.Length > 0)
            {
                bytevalue = int.Parse(ML.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                bytes[num] = (byte)bytevalue;
                // Drops the pair just parsed. When the string is empty the loop ends, and num then
                // equals the count of parsed bytes, which is the index of the checksum slot.
                ML = ML.Substring(2, ML.Length - 2);
                // Index 1 is left out of the checksum, so changing that byte of a command does not
                // change the trailing byte.
                if (num != 1)
                {
                    checkSum += bytevalue;
                    int n = 0;
                    // DivRem keeps only the remainder, holding checkSum within 0 to 255; for
                    // example 0xFF + 0x02 = 257 becomes 1.
                    System.Math.DivRem(checkSum, 256, out n);
                    checkSum = n;
                }
                num++;
            }
            bytes[num] = (byte)checkSum;
            return bytes;
        }
        /// <summary>
        /// Returns the value stored by the most recent OpenCardReader call; that call clears it
        /// first, so a poll that found no frame leaves this empty.
        /// </summary>
        public override string GetCard()
        {
            return _cardString;
        }
        /// <summary>
        /// Reads every stored record from the device into _Records, stamping each one with the
        /// device number and with CorrectionTime as Create_Time. It first calls
        /// Upload_DeviceNumber, which opens and closes the port itself, so the port is closed again
        /// before this method reopens it after a 500 ms pause. The reply is handled as a state
        /// machine: the status byte, then repeated blocks of an 8-byte header, the data plus one
        /// trailing byte, and a one-byte acknowledgement from the host, until the block index
        /// reaches the total count minus one.
        /// </summary>
        public override bool Upload_Record(DateTime CorrectionTime)
        {   
            //获取设备号
            if (!Upload_DeviceNumber())
            {
                return false;
            }
            System.Threading.Thread.Sleep(500);
            _ErrorMsg = "";
            // _Records is replaced before any read, so a failed call leaves a new list holding
            // only the records gathered before the failure.
            _Records = new List<RecordModel>();
            // Upload_DeviceNumber can return true without setting the number when _Disposing ends
            // its loop early, so this empty check covers that case.
            if (_DeviceNumber == "")
            {
                _ErrorMsg = ErrorMessage.Error10;
                return false;
            }
            try
            {
                //打开串口
                _SerialPort.PortName = _PortName;
                _SerialPort.DataBits = 8;
                _SerialPort.StopBits = StopBits.One;
                _SerialPort.Parity = Parity.None;
                _SerialPort.BaudRate = _BaudRate;
                _SerialPort.ReadBufferSize = 1024;
                _SerialPort.WriteBufferSize = 512;
                // Open throws if the port is already open, for example when OpenCardReader left it
                // open without a later CloseCardReader call; that case ends up as Error1 here.
                _SerialPort.Open();
            }
            catch
            {
                _ErrorMsg = ErrorMessage.Error1;
                return false;
            }
            // Clearing both buffers drops leftover bytes, such as unread card frames, so the first
            // byte read is the reply to the command below.
            _SerialPort.DiscardInBuffer();
            _SerialPort.DiscardOutBuffer();
            //expalin：读记录
            string CommandString = "A15E000100000000";
            // The command is two command bytes followed by three big-endian 16-bit fields (packet
            // count 1, index 0, data length 0); StringToBytes appends the checksum, giving nine
            // bytes.
            byte[] CommandBytes = this.StringToBytes(CommandString);
            byte[] recBytes;
            int RecLength = 0, dataStep = 0;
            int myTotalCount = 0, myCurrentNumber = 0, myDataLength = 0, myCount = 0;
            DateTime BeginTime = DateTime.Now;
            // Step 0 waits for the single status byte.
            RecLength = 1;
            //写通讯命令至串口
            _SerialPort.Write(CommandBytes, 0, CommandBytes.Length);
            // Polls BytesToRead with no pause between checks. If _Disposing is set, the loop ends
            // and the method falls through to close the port and return true with whatever records
            // were gathered.
            while (!_Disposing)
            {
                DateTime EndTime = DateTime.Now;
                TimeSpan SpanTime = EndTime - BeginTime;
                // The elapsed time is truncated to whole seconds before comparing. With _Timeout
                // at 5, the call fails only once 6 full seconds have passed, because 5.9 s
                // truncates to 5.
                if ((int)SpanTime.TotalSeconds > _Timeout)
                {
                    _ErrorMsg = ErrorMessage.Error2;
                    _SerialPort.Close();
                    return false;
                }
                if (dataStep == 0)
                {
                    //读取成功标志 "00"=成功 
                    if (_SerialPort.BytesToRead >= RecLength)
                    {
                        recBytes = new byte[RecLength];
                        _SerialPort.Read(recBytes, 0, RecLength);
                        // Any nonzero status byte means the device refused the read.
                        if (recBytes[0].ToString("X2") != "00")
                        {
                            //未成功读取
                            _ErrorMsg = ErrorMessage.Error9;
                            _SerialPort.Close();
                            return false;
                        }
                        //设置接收变量
                        RecLength = 8;
                        dataStep = 1;
                    }
                }
                else if (dataStep == 1)
                {
                    //接收数据：总记录数、本次应发送数、本次数据长度
                    if (_SerialPort.BytesToRead >= RecLength)
                    {
                        recBytes = new byte[RecLength];
                        _SerialPort.Read(recBytes, 0, RecLength);
                        // Bytes 2-3, 4-5 and 6-7 are big-endian 16-bit values: the total block
                        // count, this block's zero-based index, and its data length. For example,
                        // bytes 6-7 of 01 00 give 256. Joining the hex text and parsing it equals
                        // (b[6] << 8) | b[7].
                        myTotalCount = int.Parse(recBytes[2].ToString("X2") + recBytes[3].ToString("X2"), System.Globalization.NumberStyles.HexNumber);
                        myCurrentNumber = int.Parse(recBytes[4].ToString("X2") + recBytes[5].ToString("X2"), System.Globalization.NumberStyles.HexNumber);
                        myDataLength = int.Parse(recBytes[6].ToString("X2") + recBytes[7].ToString("X2"), System.Globalization.NumberStyles.HexNumber);
                        // One byte more than the data length is read; that extra byte follows the
                        // data and is not parsed.
                        RecLength = myDataLength + 1;
                        dataStep = 2;
                    }
                }
                else if (dataStep == 2)
                {
                    //接收数据：记录
                    if (_SerialPort.BytesToRead >= RecLength)
                    {
                        recBytes = new byte[RecLength];
                        _SerialPort.Read(recBytes, 0, RecLength);
                        //说明explain：把回桢中的写成一长段16进制串，电脑就自动的拆分, 记录条数
                        if (RecLength != 1)
                        {
                            // n1 is this block's record count at 16 bytes per record, so 256 bytes
                            // gives 16. showProgress receives this same value once for each record
                            // parsed.
                            int n1 = myDataLength / 16;  //  分块
                            // Each 16-byte record holds: bytes 0-5 second, minute, hour, day,
                            // month and two-digit year; bytes 6-9 the sign ID; byte 10 user; byte
                            // 11 event; byte 12 state; bytes 13-15 the input number. Every byte is
                            // printed as two hex digits, so a stored 0x25 reads as "25".
                            for (int i = 0; i < myDataLength; i = i + 16)
                            {
                                // Example: record bytes 05 30 14 25 06 19 give Patrol_Time
                                // "2019-06-25 14:30:05". Input_Number joins bytes 13 and 14, a
                                // point, and byte 15, so 01 23 45 gives "0123.45", parsed as
                                // 123.45. A byte with a letter digit, such as 0x1A, makes
                                // double.Parse throw out of this method.
                                _Records.Add(new RecordModel()
                                {
                                    Device_ID = _DeviceNumber,//此设备ID
                                    Sign_ID = recBytes[i +6].ToString("X2") + recBytes[i +7].ToString("X2")
                                    + recBytes[i + 8].ToString("X2") + recBytes[i + 9].ToString("X2"),
                                    Patrol_Time = "20" + recBytes[i + 5].ToString("X2") + "-" + recBytes[i + 4].ToString("X2") + "-"
                                    + recBytes[i + 3].ToString("X2") + " " + recBytes[i + 2].ToString("X2") + ":"
                                    + recBytes[i + 1].ToString("X2") + ":" + recBytes[i+ 0].ToString("X2"),
                                    Create_Time = CorrectionTime,
                                    User_ID = recBytes[i + 10].ToString("X2"),
                                    Event_ID = recBytes[i + 11].ToString("X2"),
                                    State_ID = recBytes[i + 12].ToString("X2"),
                                    Input_Number = double.Parse(recBytes[i + 13].ToString("X2") + recBytes[i + 14].ToString("X2") + "." + recBytes[i + 15].ToString("X2"))
                                });
                                // showProgress is called only when a handler is attached.
                                if (showProgress != null)
                                {
                                    showProgress(n1); //分块进度
                                }
                            }
                        }
                        // Step 3 runs on the next pass of the loop without waiting for input.
                        dataStep = 3;
                    }
                }
                else if (dataStep == 3)
                {
                    //是否继续读取
                    _SerialPort.DiscardInBuffer();
                    _SerialPort.DiscardOutBuffer();
                    // A single zero byte acknowledges the block. It is sent for every block, the
                    // last one included, before the method decides whether to stop.
                    recBytes = new byte[1];
                    _SerialPort.Write(recBytes, 0, 1);
                    // The index is zero-based, so with a total of 3 the loop stops after the block
                    // with index 2. The timer restarts for each further block, so _Timeout limits
                    // each block rather than the whole transfer.
                    if (((myTotalCount - 1) == myCurrentNumber))
                    {
                        break;
                    }
                    RecLength = 8;
                    dataStep = 1;
                    BeginTime = DateTime.Now;
                }
            }// while
            _SerialPort.Close();
            return true;
        }

        /// <summary>
        /// Writes company name, device name and device number to the device as one 128-byte packet
        /// (header length 0x80) and waits for a zero status byte. The data is 32 bytes of company
        /// name, 16 of device name, 4 of device number and 76 zero bytes. Names are encoded with
        /// Encoding.Default, then cut or zero-filled to their fields. An exception while building
        /// or sending closes the port and is rethrown.
        /// </summary>
        public override bool Download_DeviceInfor(string DeviceNumber, string DeviceName, string CompanyName)
        {
            _ErrorMsg = "";
            try
            {
                //打开串口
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
            //expalin：写设备信息
            byte[] CompanyBytes = Encoding.Default.GetBytes(CompanyName);
            byte[] DeviceBytes = Encoding.Default.GetBytes(DeviceName);
            // PadLeft only lengthens, so a number longer than eight characters is not shortened;
            // only its first eight characters are used below.
            DeviceNumber = DeviceNumber.PadLeft(8, '0');
            string CommandString = "B847000100000080";
            string mydata = "";
            int i;
            for (i = 0; i < CompanyBytes.Length; i++)
            {
                mydata += CompanyBytes[i].ToString("X2");
            }
            // Cutting the hex text at 64 characters falls on a byte boundary and keeps the first
            // 32 bytes; a shorter name is zero-filled.
            CommandString += mydata.PadRight(64, '0').Substring(0, 64);
            mydata = "";
            for (i = 0; i < DeviceBytes.Length; i++)
            {
                mydata += DeviceBytes[i].ToString("X2");
            }
            CommandString += mydata.PadRight(32, '0').Substring(0, 32);
            mydata = "";
            for (i = 0; i < 8; i++)
            {
                // Each character is parsed as a decimal digit and written as one hex digit, so
                // "00012345" becomes bytes 00 01 23 45. A non-digit makes Convert.ToInt32 throw,
                // which the catch below turns into a closed port and a rethrow.
                mydata += Convert.ToInt32(DeviceNumber.Substring(i, 1)).ToString("X");
            }
            CommandString += mydata;
            mydata = "";
            // 152 hex zeros are the 76 zero bytes that fill the packet to its declared 128.
            mydata = mydata.PadRight(152, '0');
            CommandString += mydata;
            byte[] CommandBytes = this.StringToBytes(CommandString);
            DateTime BeginTime = DateTime.Now;
            _SerialPort.DiscardInBuffer();
            _SerialPort.DiscardOutBuffer();
            //写通讯命令至串口
            _SerialPort.Write(CommandBytes, 0, CommandBytes.Length);
            // Only the one status byte is awaited; zero means the device accepted the data.
            while (!_Disposing)
            {
                DateTime EndTime = DateTime.Now;
                TimeSpan SpanTime = EndTime - BeginTime;
                if ((int)SpanTime.TotalSeconds > _Timeout)
                {
                    _ErrorMsg = ErrorMessage.Error2;
                    _SerialPort.Close();
                    return false;
                }
                if (_SerialPort.BytesToRead >= 1)
                {
                    byte[] recBytes = new byte[1];
                    _SerialPort.Read(recBytes, 0, 1);
                    if (recBytes[0].ToString("X2") != "00")
                    {
                        //未成功写入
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
        //增加GPRS设备IP
        public override bool Download_DeviceInfor(string DeviceNumber, string DeviceName, string CompanyName, string IP)
        {
            _ErrorMsg = "";
            try
            {
                //打开串口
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
            //写设备信息
            byte[] CompanyBytes = Encoding.Default.GetBytes(CompanyName);
            byte[] DeviceBytes = Encoding.Default.GetBytes(DeviceName);
            byte[] IPBytes = Encoding.Default.GetBytes(IP);
            DeviceNumber = DeviceNumber.PadLeft(8, '0');
            string CommandString = "B847000100000080"; //信息内容 64+32+8+16+12(Data) 
            string mydata = "";
            int i;
            for (i = 0; i < CompanyBytes.Length; i++)
            {
                mydata += CompanyBytes[i].ToString("X2");
            }
            CommandString += mydata.PadRight(64, '0').Substring(0, 64);
            mydata = "";
            for (i = 0; i < DeviceBytes.Length; i++)
            {
                mydata += DeviceBytes[i].ToString("X2");
            }
            CommandString += mydata.PadRight(32, '0').Substring(0, 32);
            mydata = "";
            for (i = 0; i < 8; i++)
            {
                mydata += Convert.ToInt32(DeviceNumber.Substring(i, 1)).ToString("X");
            }
            CommandString += mydata;  //信息内容  收集到的设备号 16

            // These ten hex digits are five zero bytes.
            CommandString += "0000000000";   //信息内容  连接信道 12

            mydata = "";
            for (i = 0; i < IPBytes.Length; i++)
            {
                mydata += IPBytes[i].ToString("X2");
            }
            // 142 hex characters are 71 bytes, and 32 + 16 + 4 + 5 + 71 = 128, matching the 0x80
            // length in the header.
            CommandString += mydata.PadRight(142, '0').Substring(0, 142);   //信息内容  12设备IP  
            byte[] CommandBytes = this.StringToBytes(CommandString);
            DateTime BeginTime = DateTime.Now;
            _SerialPort.DiscardInBuffer();
            _SerialPort.DiscardOutBuffer();
            //写通讯命令至串口
            _SerialPort.Write(CommandBytes, 0, CommandBytes.Length);
            while (!_Disposing)
            {
                DateTime EndTime = DateTime.Now;
                TimeSpan SpanTime = EndTime - BeginTime;
                if ((int)SpanTime.TotalSeconds > _Timeout)
                {
                    _ErrorMsg = ErrorMessage.Error2;
                    _SerialPort.Close();
                    return false;
                }
                if (_SerialPort.BytesToRead >= 1)
                {
                    byte[] recBytes = new byte[1];
                    _SerialPort.Read(recBytes, 0, 1);
                    if (recBytes[0].ToString("X2") != "00")
                    {
                        //未成功写入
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
        /// Asks the device for its number and stores it in _DeviceNumber as eight hex digits. After
        /// the status byte it reads a 13-byte reply whose bytes 8-11 hold the number, then
        /// acknowledges with a zero byte and closes the port. _DeviceNumber is cleared first, so
        /// any failure, or an exit through _Disposing, leaves it empty.
        /// </summary>
        public override bool Upload_DeviceNumber()
        {
            _ErrorMsg = "";
            _DeviceNumber = "";
            try
            {
                //打开串口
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
            //expalin：读设备信息
            string CommandString = "A35C000100000000";
            byte[] CommandBytes = this.StringToBytes(CommandString);
            byte[] recBytes;
            int RecLength = 0, dataStep = 0;
            DateTime BeginTime = DateTime.Now;
            RecLength = 1;
            //写通讯命令至串口
            _SerialPort.Write(CommandBytes, 0, CommandBytes.Length);
            while (!_Disposing)
            {
                DateTime EndTime = DateTime.Now;
                TimeSpan SpanTime = EndTime - BeginTime;
                if ((int)SpanTime.TotalSeconds > _Timeout)
                {
                    _ErrorMsg = ErrorMessage.Error2;
                    _SerialPort.Close();
                    return false;
                }
                if (dataStep == 0)
                {
                    //读取成功标志 "00"=成功 
                    if (_SerialPort.BytesToRead >= RecLength)
                    {
                        recBytes = new byte[RecLength];
                        _SerialPort.Read(recBytes, 0, RecLength);
                        if (recBytes[0].ToString("X2") != "00")
                        {
                            //未成功读取
                            _ErrorMsg = ErrorMessage.Error9;
                            _SerialPort.Close();
                            return false;
                        }
                        //设置接收变量
                        RecLength = 13;
                        dataStep = 1;
                    }
                }
                else if (dataStep == 1)
                {
                    //接收数据：设备号
                    if (_SerialPort.BytesToRead >= RecLength)
                    {
                        recBytes = new byte[RecLength];
                        _SerialPort.Read(recBytes, 0, RecLength);
                        _DeviceNumber = "";
                        // Bytes 12 34 56 78 give "12345678"; the trailing byte at index 12 is not
                        // checked.
                        for (int i = 8; i < 12; i++)
                        {
                            _DeviceNumber += recBytes[i].ToString("X2");
                        }
                        dataStep = 2;
                    }
                }
                else if (dataStep == 2)
                {
                    //是否继续读取
                    _SerialPort.DiscardInBuffer();
                    _SerialPort.DiscardOutBuffer();
                    // The zero acknowledgement ends the exchange; no reply to it is awaited.
                    recBytes = new byte[1];
                    _SerialPort.Write(recBytes, 0, 1);
                    break;
                }
            }// while
            _SerialPort.Close();
            return true;
        }

        /// <summary>
        /// Sets the device clock to CorrectionTime. The invariant-culture format gives
        /// yyyyMMddHHmmss, and Substring(2, 12) drops the century, so 2019-06-25 14:30:05 becomes
        /// "190625143005". Read as hex pairs, that is six bytes 19 06 25 14 30 05, matching the
        /// data length 6 in the header. Only the status byte is awaited.
        /// </summary>
        public override bool CorrectionTime(DateTime CorrectionTime)
        {
            _ErrorMsg = "";
            //校正时间透传
            String sTime;
            sTime = CorrectionTime.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture).Substring(2, 12);
            try
            {
                //打开串口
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
            //expalin：校正时间
            string CommandString = "B748000100000006" + sTime;  //20120912121010
            byte[] CommandBytes = this.StringToBytes(CommandString);
            DateTime BeginTime = DateTime.Now;
            _SerialPort.DiscardInBuffer();
            _SerialPort.DiscardOutBuffer();
            //写通讯命令至串口
            _SerialPort.Write(CommandBytes, 0, CommandBytes.Length);
            while (!_Disposing)
            {
                DateTime EndTime = DateTime.Now;
                TimeSpan SpanTime = EndTime - BeginTime;
                if ((int)SpanTime.TotalSeconds > _Timeout)
                {
                    _ErrorMsg = ErrorMessage.Error2;
                    _SerialPort.Close();
                    return false;
                }
                if (_SerialPort.BytesToRead >= 1)
                {
                    byte[] recBytes = new byte[1];
                    _SerialPort.Read(recBytes, 0, 1);
                    if (recBytes[0].ToString("X2") != "00")
                    {
                        //未成功写入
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
        /// Sends a header-only command with no data and treats a zero status byte as success;
        /// nothing else is read.
        /// </summary>
        public override bool DeleteDeviceData()
        {
            _ErrorMsg = "";
            try
            {
                //打开串口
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
            //expalin：删除全部记录
            string CommandString = "A25D000100000000";
            byte[] CommandBytes = this.StringToBytes(CommandString);
            DateTime BeginTime = DateTime.Now;
            _SerialPort.DiscardInBuffer();
            _SerialPort.DiscardOutBuffer();
            //写通讯命令至串口
            _SerialPort.Write(CommandBytes, 0, CommandBytes.Length);
            while (!_Disposing)
            {
                DateTime EndTime = DateTime.Now;
                TimeSpan SpanTime = EndTime - BeginTime;
                if ((int)SpanTime.TotalSeconds > _Timeout)
                {
                    _ErrorMsg = ErrorMessage.Error2;
                    _SerialPort.Close();
                    return false;
                }
                if (_SerialPort.BytesToRead >= 1)
                {
                    byte[] recBytes = new byte[1];
                    _SerialPort.Read(recBytes, 0, 1);
                    if (recBytes[0].ToString("X2") != "00")
                    {
                        //未成功写入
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
        /// Sends users, places, events, plans and plan details in that order, each group split into
        /// numbered packets, and stops at the first timeout or nonzero status. _Timeout is set to 6
        /// seconds for the whole call and restored on every return and in the catch, which also
        /// closes the port and rethrows. A null name reaches Encoding.GetBytes and throws into that
        /// catch. Each packet header holds the command, packet count, zero-based index and data
        /// length as 16-bit big-endian fields; a count above 0xFFFF makes X4 write more than four
        /// digits.
        /// </summary>
        public override bool DownloadInfor(List<Down_UserModel> Users, List<Down_PlaceModel> Places
            , List<Down_EventModel> Events, List<Down_PlanModel> Plans)
        {
            _ErrorMsg = "";
            try
            {
                //打开串口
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
            // oldTimeout is put back on every return path below so the fixed 6-second limit stays
            // local to this call.
            int oldTimeout = _Timeout;
            _Timeout = 6;  //硬件速度慢
            try
            {
            int iPacketCount = 0, iCurrentNumber = 0, iDataLength = 0;
            int iUsers = 0, iPlaces = 0, iEvents = 0;
            String mydata;
            //expalin：写基本数据信息数据(因为需要管理员密码，所以在硬件上不判断)
            //信息内容 Null2+Null2+Null2+3（无任务）+110(5个任务名称=5+1)+64（10个任务的记录时间）
            iPacketCount = 0;
            iCurrentNumber = 0;
            iDataLength = 0;
            iUsers = Users.Count;
            iPlaces = Places.Count;
            iEvents = Events.Count;
            // Summary packet: one packet, index 0, six data bytes holding the user, place and
            // event counts as 16-bit values. For example, 20 users, 10 places and 3 events give
            // data 0014 000A 0003.
            string CommandString = "B14E";
            iPacketCount = 1;
            iDataLength = 6;
            CommandString += iPacketCount.ToString("X4") + iCurrentNumber.ToString("X4") + iDataLength.ToString("X4")
                + iUsers.ToString("X4") + iPlaces.ToString("X4") + iEvents.ToString("X4");
            byte[] CommandBytes = this.StringToBytes(CommandString);
            DateTime BeginTime = DateTime.Now;
            _SerialPort.DiscardInBuffer();
            _SerialPort.DiscardOutBuffer();
            _SerialPort.Write(CommandBytes, 0, CommandBytes.Length);
            while (!_Disposing)
            {
                DateTime EndTime = DateTime.Now;
                TimeSpan SpanTime = EndTime - BeginTime;
                if ((int)SpanTime.TotalSeconds > _Timeout)
                {
                    _ErrorMsg = ErrorMessage.Error2;
                    _SerialPort.Close();
                    _Timeout = oldTimeout;
                    return false;
                }
                if (_SerialPort.BytesToRead >= 1)
                {
                    byte[] recBytes = new byte[1];
                    _SerialPort.Read(recBytes, 0, 1);
                    if (recBytes[0].ToString("X2") != "00")
                    {
                        //未成功写入
                        _ErrorMsg = ErrorMessage.Error9;
                        _SerialPort.Close();
                        _Timeout = oldTimeout;
                        return false;
                    }
                    break;
                }
            }
            //expalin：写员工数据信息 1200
            iPacketCount = (int)Math.Ceiling((double)iUsers / 16);
            for (int i = 0; i < iPacketCount; i++)
            {
                if (i < (iPacketCount - 1))
                {
                    iDataLength = 16 * 16; //16位
                }
                else
                {
                    iDataLength = (iUsers - i * 16) * 16;
                }
                CommandString = "B24D" + iPacketCount.ToString("X4") + i.ToString("X4") + iDataLength.ToString("X4");
                mydata = "";
                for (int j = i * 16; j < (i + 1) * 16; j++)
                {
                    if (j > iUsers - 1)
                    {
                        break;
                    }
                    // User record: a 1-byte number, an 11-byte name and a 4-byte card. UserNumber
                    // must fit in one byte for X2 to give two digits, and UserCard is copied as
                    // text, so it must be exactly eight hex digits to keep the 16-byte layout.
                    mydata += Users[j].UserNumber.ToString("X2");
                    byte[] UserBytes = Encoding.Default.GetBytes(Users[j].UserName);
                    // Names are cut to 11 bytes of Encoding.Default output, then zero-filled to 22
                    // hex characters.
                    int UserLength = UserBytes.Length > 11 ? 11 : UserBytes.Length;
                    String UserName = "";
                    for (int l = 0; l < UserLength; l++)
                    {
                        UserName += UserBytes[l].ToString("X2");
                    }
                    UserName = UserName.PadRight(22, '0');
                    mydata += UserName;
                    if (string.IsNullOrEmpty(Users[j].UserCard))
                    {
                        mydata += "00000000";
                    }
                    else
                    {
                        mydata += Users[j].UserCard;
                    }
                }
                CommandString += mydata;
                CommandBytes = this.StringToBytes(CommandString);
                BeginTime = DateTime.Now;
                _SerialPort.DiscardInBuffer();
                _SerialPort.DiscardOutBuffer();
                // A 10 ms pause comes before each packet write.
                System.Threading.Thread.Sleep(10);
                _SerialPort.Write(CommandBytes, 0, CommandBytes.Length);
                while (!_Disposing)
                {
                    DateTime EndTime = DateTime.Now;
                    TimeSpan SpanTime = EndTime - BeginTime;
                    if ((int)SpanTime.TotalSeconds > _Timeout)
                    {
                        _ErrorMsg = ErrorMessage.Error2;
                        _SerialPort.Close();
                        _Timeout = oldTimeout;
                        return false;
                    }
                    if (_SerialPort.BytesToRead >= 1)
                    {
                        byte[] recBytes = new byte[1];
                        _SerialPort.Read(recBytes, 0, 1);
                        if (recBytes[0].ToString("X2") != "00")
                        {
                            //未成功写入
                            _ErrorMsg = ErrorMessage.Error9;
                            _SerialPort.Close();
                            _Timeout = oldTimeout;
                            return false;
                        }
                        else { iCurrentNumber++; } //成功写入后，+1
                        break;
                    }
                }
            }
            //expalin：写地点数据信息 768
            iPacketCount = (int)Math.Ceiling((double)iPlaces / 4);
            for (int i = 0; i < iPacketCount; i++)
            {
                if (i < (iPacketCount - 1))
                {
                    iDataLength = 4 * 64; //4位
                }
                else
                {
                    iDataLength = (iPlaces - i * 4) * 64;
                }
                CommandString = "B34C" + iPacketCount.ToString("X4") + i.ToString("X4") + iDataLength.ToString("X4");
                mydata = "";
                for (int j = i * 4; j < (i + 1) * 4; j++)
                {
                    if (j > iPlaces - 1)
                    {
                        break;
                    }
                    // Place record: a 4-byte card (PlaceCard copied as text, so eight hex digits),
                    // a 26-byte name, a 30-byte event list, a 2-byte order and a 2-byte zero
                    // expiry, 64 bytes in all.
                    mydata += Places[j].PlaceCard; //卡号--4字节
                    byte[] PlaceBytes = Encoding.Default.GetBytes(Places[j].PlaceName);
                    int PlaceLength = PlaceBytes.Length > 26 ? 26 : PlaceBytes.Length;
                    String PlaceName = "";
                    for (int l = 0; l < PlaceLength; l++)
                    {
                        PlaceName += PlaceBytes[l].ToString("X2");
                    }
                    PlaceName = PlaceName.PadRight(52, '0');
                    mydata += PlaceName; //地点名称--52字节
                    PlaceName = "";
                    if (string.IsNullOrEmpty(Places[j].PlaceEventList))
                    {
                        // A place with no event list of its own gets the numbers of the first 30
                        // events, one byte each, zero-filled to 30 bytes.
                        int iEvent = Events.Count > 30 ? 30 : Events.Count;
                        for (int k = 0; k < iEvent; k++)
                        {
                            PlaceName += Events[k].EventNumber.ToString("X2"); //P地点管理事件--60字节
                        }
                        PlaceName = PlaceName.PadRight(60, '0');
                    }
                    else
                    {
                        // A given PlaceEventList is used as hex text and zero-filled to 60
                        // characters. PadRight does not shorten it, so it must stay within 60
                        // characters for the record to remain 64 bytes.
                        PlaceName = Places[j].PlaceEventList;
                        PlaceName = PlaceName.PadRight(60, '0');
                    }
                    mydata += PlaceName; //地点事件--60字节
                    // X4 writes PlaceNumber as two big-endian bytes; for example, 300 gives 012C.
                    mydata += Places[j].PlaceNumber.ToString("X4"); //地点顺序--4字节
                    mydata += "0000"; //地点过期时间
                }
                CommandString += mydata;
                CommandBytes = this.StringToBytes(CommandString);
                BeginTime = DateTime.Now;
                _SerialPort.DiscardInBuffer();
                _SerialPort.DiscardOutBuffer();
                System.Threading.Thread.Sleep(10);
                _SerialPort.Write(CommandBytes, 0, CommandBytes.Length);
                while (!_Disposing)
                {
                    DateTime EndTime = DateTime.Now;
                    TimeSpan SpanTime = EndTime - BeginTime;
                    if ((int)SpanTime.TotalSeconds > _Timeout)
                    {
                        _ErrorMsg = ErrorMessage.Error2;
                        _SerialPort.Close();
                        _Timeout = oldTimeout;
                        return false;
                    }
                    if (_SerialPort.BytesToRead >= 1)
                    {
                        byte[] recBytes = new byte[1];
                        _SerialPort.Read(recBytes, 0, 1);
                        if (recBytes[0].ToString("X2") != "00")
                        {
                            //未成功写入
                            _ErrorMsg = ErrorMessage.Error9;
                            _SerialPort.Close();
                            _Timeout = oldTimeout;
                            return false;
                        }
                        else { iCurrentNumber++; } //成功写入后，+1
                        break;
                    }
                }
            }
            //expalin：写事件数据信息  640
            iPacketCount = (int)Math.Ceiling((double)iEvents / 2);
            for (int i = 0; i < iPacketCount; i++)
            {
                if (i < (iPacketCount - 1))
                {
                    iDataLength = 2 * 128; //2位
                }
                else
                {
                    iDataLength = (iEvents - i * 2) * 128;
                }
                CommandString = "B44B" + iPacketCount.ToString("X4") + i.ToString("X4") + iDataLength.ToString("X4");
                mydata = "";
                for (int j = i * 2; j < (i + 1) * 2; j++)
                {
                    if (j > iEvents - 1)
                    {
                        break;
                    }
                    mydata += Events[j].EventNumber.ToString("X2");
                    byte[] EventBytes = Encoding.Default.GetBytes(Events[j].EventName);
                    int EventLength = EventBytes.Length > 32 ? 32 : EventBytes.Length;
                    String EventName = "";
                    for (int l = 0; l < EventLength; l++)
                    {
                        EventName += EventBytes[l].ToString("X2");
                    }
                    EventName = EventName.PadRight(64, '0');
                    mydata += EventName;
                    // EventState1 to EventState5 are sent in order, each cut to 19 bytes and
                    // zero-filled.
                    for (int k = 1; k <= 5; k++)
                    {
                        EventName = "";
                        string EventState = "";
                        if (k == 1)
                        {
                            EventState = Events[j].EventState1;
                        }
                        if (k == 2)
                        {
                            EventState = Events[j].EventState2;
                        }
                        if (k == 3)
                        {
                            EventState = Events[j].EventState3;
                        }
                        if (k == 4)
                        {
                            EventState = Events[j].EventState4;
                        }
                        if (k == 5)
                        {
                            EventState = Events[j].EventState5;
                        }
                        byte[] EventStateBytes = Encoding.Default.GetBytes(EventState);
                        int EventStateLength = EventStateBytes.Length > 19 ? 19 : EventStateBytes.Length;
                        for (int l = 0; l < EventStateLength; l++)
                        {
                            EventName += EventStateBytes[l].ToString("X2");
                        }
                        EventName = EventName.PadRight(38, '0');
                        mydata += EventName;
                    }
                }
                CommandString += mydata;
                CommandBytes = this.StringToBytes(CommandString);
                BeginTime = DateTime.Now;
                _SerialPort.DiscardInBuffer();
                _SerialPort.DiscardOutBuffer();
                System.Threading.Thread.Sleep(10);
                _SerialPort.Write(CommandBytes, 0, CommandBytes.Length);
                while (!_Disposing)
                {
                    DateTime EndTime = DateTime.Now;
                    TimeSpan SpanTime = EndTime - BeginTime;
                    if ((int)SpanTime.TotalSeconds > _Timeout)
                    {
                        _ErrorMsg = ErrorMessage.Error2;
                        _SerialPort.Close();
                        _Timeout = oldTimeout;
                        return false;
                    }
                    if (_SerialPort.BytesToRead >= 1)
                    {
                        byte[] recBytes = new byte[1];
                        _SerialPort.Read(recBytes, 0, 1);
                        if (recBytes[0].ToString("X2") != "00")
                        {
                            //未成功写入
                            _ErrorMsg = ErrorMessage.Error9;
                            _SerialPort.Close();
                            _Timeout = oldTimeout;
                            return false;
                        }
                        else { iCurrentNumber++; } //成功写入后，+1
                        break;
                    }
                }
            }
            //expalin：写任务数据信息  64*1
            System.Threading.Thread.Sleep(500);
            // After a 500 ms pause, plans are sent as a single packet. Math.Ceiling(0.625) is 1,
            // so there is one packet with index 0 and data length (10 - 0) x 16 = 160 bytes, which
            // is ten 16-byte plan slots.
            iPacketCount = 0;
            iCurrentNumber = 0;
            iDataLength = 0;
            CommandString = "";
            int pTasks = Plans.Count;
            iPacketCount = (int)Math.Ceiling(0.625);
            for (int i = 0; i < iPacketCount; i++)
            {
                if (i < (iPacketCount - 1))
                {
                    iDataLength = 16 * 16; //16位
                }
                else
                {
                    iDataLength = (10 - i * 16) * 16;
                }
                CommandString = "B54A" + iPacketCount.ToString("X4") + i.ToString("X4") + iDataLength.ToString("X4");
                mydata = "";
                // Each plan slot is a 2-byte place count and a 14-byte name, zero-filled past the
                // name's Encoding.Default bytes and cut after 14. The declared 160 bytes hold ten
                // slots, so the list must contain at most ten plans.
                for (int j = 0; j < Plans.Count; j++)
                {
                    mydata += Plans[j].PlaceCount.ToString("X4");
                    byte[] PlaceBytes = Encoding.Default.GetBytes(Plans[j].PlanName);
                    String PlanName = "";
                    for (int l = 0; l < 14; l++)
                    {
                        if (l > PlaceBytes.Length - 1)
                            PlanName += "00";
                        else { PlanName += PlaceBytes[l].ToString("X2"); }
                    }
                    mydata += PlanName;
                }
                // Unused slots up to ten are sent as 16 zero bytes each; for example, 3 plans
                // leave 7 zero slots.
                for (int m = Plans.Count; m < 10; m++) //否则写在第6-10任务里面会是原来某一个
                {
                    for (int n = 0; n < 16; n++)
                        mydata += "00";
                }
                CommandString += mydata;
                CommandBytes = this.StringToBytes(CommandString);
                BeginTime = DateTime.Now;
                _SerialPort.DiscardInBuffer();
                _SerialPort.DiscardOutBuffer();
                System.Threading.Thread.Sleep(10);
                _SerialPort.Write(CommandBytes, 0, CommandBytes.Length);
                while (!_Disposing)
                {
                    DateTime EndTime = DateTime.Now;
                    TimeSpan SpanTime = EndTime - BeginTime;
                    if ((int)SpanTime.TotalSeconds > _Timeout)
                    {
                        _ErrorMsg = ErrorMessage.Error2;
                        _SerialPort.Close();
                        _Timeout = oldTimeout;
                        return false;
                    }
                    if (_SerialPort.BytesToRead >= 1)
                    {
                        byte[] recBytes = new byte[1];
                        _SerialPort.Read(recBytes, 0, 1);
                        if (recBytes[0].ToString("X2") != "00")
                        {
                            //未成功写入
                            _ErrorMsg = ErrorMessage.Error9;
                            _SerialPort.Close();
                            _Timeout = oldTimeout;
                            return false;
                        }
                        else { iCurrentNumber++; } //成功写入后，+1
                        break;
                    }
                }
            }
            //expalin：写任务地点数据信息 64*5
            List<Down_PlanDetailsModel> downDetails = new List<Down_PlanDetailsModel>();
            // The details of all plans are joined in plan order, and are sent in that same order.
            for (int i = 0; i < Plans.Count; i++)
            {
                downDetails.AddRange(Plans[i].PlanDetails);
            }
            // Details go 32 per packet at 8 bytes each, so 40 details give 2 packets with 256 and
            // (40 - 32) x 8 = 64 bytes.
            iPacketCount = (int)Math.Ceiling((double)downDetails.Count / 32);
            for (int i = 0; i < iPacketCount; i++)
            {
                if (i < (iPacketCount - 1))
                {
                    iDataLength = 32 * 8; //32位
                }
                else
                {
                    iDataLength = (downDetails.Count - i * 32) * 8;
                }
                CommandString = "B649" + iPacketCount.ToString("X4") + i.ToString("X4") + iDataLength.ToString("X4");
                mydata = "";
                for (int j = i * 32; j < (i + 1) * 32; j++)
                {
                    if (j > downDetails.Count - 1)
                    {
                        break;
                    }
                    mydata += downDetails[j].PlaceNumber.ToString("X4");
                    // AlertTime and StartTime pass through Convert.ToDateTime and are sent as HHmm
                    // read as two hex-pair bytes, so 07:45 becomes bytes 07 45. A value
                    // Convert.ToDateTime cannot parse throws into the catch.
                    mydata += Convert.ToDateTime(downDetails[j].AlertTime).ToString("HHmm");
                    mydata += Convert.ToDateTime(downDetails[j].StartTime).ToString("HHmm");
                    // Two zero bytes end the 8-byte detail record.
                    mydata += "0000";
                }
                CommandString += mydata;
                CommandBytes = this.StringToBytes(CommandString);
                BeginTime = DateTime.Now;
                _SerialPort.DiscardInBuffer();
                _SerialPort.DiscardOutBuffer();
                System.Threading.Thread.Sleep(10);
                _SerialPort.Write(CommandBytes, 0, CommandBytes.Length);
                while (!_Disposing)
                {
                    DateTime EndTime = DateTime.Now;
                    TimeSpan SpanTime = EndTime - BeginTime;
                    if ((int)SpanTime.TotalSeconds > _Timeout)
                    {
                        _ErrorMsg = ErrorMessage.Error2;
                        _SerialPort.Close();
                        _Timeout = oldTimeout;
                        return false;
                    }
                    if (_SerialPort.BytesToRead >= 1)
                    {
                        byte[] recBytes = new byte[1];
                        _SerialPort.Read(recBytes, 0, 1);
                        if (recBytes[0].ToString("X2") != "00")
                        {
                            //未成功写入
                            _ErrorMsg = ErrorMessage.Error9;
                            _SerialPort.Close();
                            _Timeout = oldTimeout;
                            return false;
                        }
                        else { iCurrentNumber++; } //成功写入后，+1
                        break;
                    }
                }
            }
            _SerialPort.Close();
            _Timeout = oldTimeout;
            return true;
            }
            catch
            {
                _SerialPort.Close();
                _Timeout = oldTimeout;
                throw;
            }
        }

        /// <summary>
        /// Copies the font file gb2312_j.bin from the application base directory to the device as
        /// 1024 packets of 256 bytes (256 KiB in all), each acknowledged by a zero status byte.
        /// Bytes past the end of the file are sent as zeros, and file bytes beyond 262144 are not
        /// sent. _Timeout is set to 5 seconds per packet and restored before each return.
        /// </summary>
        public override bool Download_WordStock()
        {
            _ErrorMsg = "";
            try
            {
                //打开串口 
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
            //读取字库
            string path = AppDomain.CurrentDomain.BaseDirectory + "\\gb2312_j.bin";
            // The file is opened after the port; if it is missing, FileStream throws here.
            FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read);
            BinaryReader reader = new BinaryReader(stream);
            Int32 fileLength = (Int32)stream.Length;
            Int32 bytesRead = 0;
            Byte[] fontBytes = new Byte[fileLength];
            bytesRead = reader.Read(fontBytes, 0, fileLength);
            reader.Close();
            stream.Close();
            //写字库
            string strString = "";
            DateTime BeginTime, EndTime;
            int mytimeout = _Timeout;
            _Timeout = 5;
            for (int i = 0; i < 1024; i++)
            {
                // _Disposing is checked before each packet so a long transfer can be stopped
                // between packets.
                if (_Disposing)
                {
                    _Timeout = mytimeout;
                    return false;
                }
                // Header: count 0x0400 = 1024 packets, index i, length 0x0100 = 256 bytes. For
                // example, packet 3 carries file bytes 768 to 1023.
                strString = "B04F0400" + i.ToString("X4") + "0100";
                for (int j = i * 256; j < (i * 256 + 256); j++)
                {
                    if (j > fileLength - 1)
                    {
                        strString += "00";
                    }
                    else
                    {
                        strString += fontBytes[j].ToString("X2");
                    }
                }
                //纯指令串转成二进制指令
                byte[] iCmdBytes;
                iCmdBytes = this.StringToBytes(strString);
                //指令发送
                BeginTime = DateTime.Now;
                _SerialPort.DiscardInBuffer();
                _SerialPort.DiscardOutBuffer();
                System.Threading.Thread.Sleep(10);
                _SerialPort.Write(iCmdBytes, 0, iCmdBytes.Length);
                while (!_Disposing)
                {
                    EndTime = DateTime.Now;
                    TimeSpan SpanTime = EndTime - BeginTime;
                    if ((int)SpanTime.TotalSeconds > _Timeout)
                    {
                        _ErrorMsg = ErrorMessage.Error2;
                        _SerialPort.Close();
                        _Timeout = mytimeout;
                        return false;
                    }
                    if (_SerialPort.BytesToRead >= 1)
                    {
                        byte[] recBytes = new byte[1];
                        _SerialPort.Read(recBytes, 0, 1);
                        if (recBytes[0].ToString("X2") != "00")
                        {
                            //未成功写入
                            _ErrorMsg = ErrorMessage.Error9;
                            _SerialPort.Close();
                            _Timeout = mytimeout;
                            return false;
                        }
                        break;
                    }
                }
            }
            _Timeout = mytimeout;
            _SerialPort.Close();
            return true;
        }
        /// <summary>
        /// Closes the port only if it is open, ending a card-reading session started by
        /// OpenCardReader.
        /// </summary>
        public override void CloseCardReader()
        {
            if (_SerialPort.IsOpen)
            {
                _SerialPort.Close();
            }
        }
        /// <summary>
        /// Polls for one card frame without blocking. The port is opened and its buffers cleared
        /// only when it is not already open, and it is left open afterwards, so repeated calls read
        /// successive frames until CloseCardReader is called; meanwhile other operations cannot
        /// open the port. With 13 or more bytes waiting, it reads one frame, stores bytes 8-11 as
        /// the card number and returns true; otherwise it returns false with _cardString empty.
        /// </summary>
        public override bool OpenCardReader()
        {
            _ErrorMsg = "";
            _cardString = "";
            if (!_SerialPort.IsOpen)
            {
                try
                {
                    //打开串口 
                    _SerialPort.PortName = _PortName;
                    _SerialPort.DataBits = 8;
                    _SerialPort.StopBits = StopBits.One;
                    _SerialPort.Parity = Parity.None;
                    _SerialPort.BaudRate = _BaudRate;
                    _SerialPort.ReadBufferSize = 1024;
                    _SerialPort.WriteBufferSize = 512;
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
            byte[] RecBytes = new byte[13];
            if (_SerialPort.BytesToRead >= 13)
            {
                _SerialPort.Read(RecBytes, 0, 13);
                // Bytes 00 12 AB CD give "0012ABCD". The other nine bytes are not checked, and
                // extra bytes stay buffered for the next call.
                _cardString = RecBytes[8].ToString("X2") + RecBytes[9].ToString("X2") + RecBytes[10].ToString("X2") + RecBytes[11].ToString("X2");
                return true;
            }
            return false;
        }
    }
}
