/*
 * Talks to a device over a serial port with framed hex commands: it uploads stored records and the
 * device number; it downloads device identity, clock, users, places, events, plans, fingerprint
 * templates and a font file; it deletes records; and it reads card numbers and fingerprint
 * templates from the device's readers. Each command is built as a hex string: an opcode byte, that
 * byte's complement, two-byte packet fields, a two-byte payload length and the payload.
 * StringToBytes turns the string into bytes and appends a checksum. Most operations open the
 * shared _SerialPort themselves, write, poll BytesToRead until the device answers, and close the
 * port before returning. A reply byte of 00 means success, any other byte gives Error9, and
 * silence past _Timeout gives Error2. Upload_Record calls Upload_DeviceNumber first because every
 * record is tagged with _DeviceNumber.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;
using Models;
using Languages;

namespace Communication
{
    /// <summary>
    /// All methods share one SerialPort plus the base-class fields _PortName, _Timeout, _BaudRate,
    /// _ErrorMsg and _Disposing, so only one exchange can run at a time. OpenCardReader is the only
    /// method that leaves the port open between calls.
    /// </summary>
    public class L9000EF_GPRS_Finger : CommService, ICommunication.IL9000EF_GPRS_Finger
    {
        /// <summary>
        /// Sets none of the port fields itself; only the two-argument constructor assigns the port
        /// name, timeout, 115200 baud and a new SerialPort.
        /// </summary>
        public L9000EF_GPRS_Finger()
            : base()
        {
        }
        
        /// <summary>
        /// Timeout is in whole seconds, because every wait loop compares (int)TotalSeconds against
        /// it. The SerialPort is created unopened and reused by every method, and each method sets
        /// its parameters again before Open.
        /// </summary>
        public L9000EF_GPRS_Finger(string PortName, int Timeout)
            : base()
        {
            _PortName = PortName;
            _Timeout = Timeout;
            // Every method copies _BaudRate into the port before opening, so this fixes the rate
            // for all exchanges.
            _BaudRate = 115200;
            _SerialPort = new SerialPort();
        }
        
        /// <summary>
        /// 指纹特征码
        /// </summary>
        private string _fingerString = "";
        /// <summary>
        /// 卡号
        /// </summary>
        private string _cardString = "";

        #region 默认
        /// <summary>
        /// Converts a string of hex digit pairs to bytes and appends a one-byte checksum: the sum
        /// modulo 256 of every byte except the second. Trace for "A15E000100000000": bytes A1 5E 00
        /// 01 00 00 00 00, sum without 5E is 0xA1 + 0x01 = 0xA2, so nine bytes go out ending in A2.
        /// </summary>
        public byte[] StringToBytes(string ML)
        {
            // One byte per two hex digits plus one spare slot for the checksum, e.g. 16 digits
            // give a 9-byte array.
            byte[] bytes = new byte[ML.Length / 2 + 1];
            int checksum = 0;
            int index = 0, value = 0, remainder = 0;

            while (ML.Length > 0)
            {
                // Consumes two characters per pass, so the input must have an even number of hex
                // digits. An odd count makes the last Substring throw ArgumentOutOfRangeException,
                // and a non-hex character makes int.Parse throw FormatException.
                value = int.Parse(ML.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                bytes[index] = (byte)value;
                ML = ML.Substring(2, ML.Length - 2);
                // Index 1 is left out of the sum. In every command in this class that byte is the
                // complement of the opcode (A1/5E, B8/47 and so on, each pair summing to 0xFF).
                if (index != 1)
                {
                    checksum += value;
                    // Taking the remainder after each addition keeps the running sum in 0..255, so
                    // it equals the low byte of the full total.
                    Math.DivRem(checksum, 256, out remainder);
                    checksum = remainder;
                }
                index++;
            }
            // After the loop, index equals the number of data bytes, so the checksum lands in the
            // spare last slot.
            bytes[index] = (byte)checksum;
            return bytes;
        }

        /// <summary>
        /// Returns the hex template captured by the last successful OpenFingerReader. It is empty
        /// before that and is cleared at the start of every OpenFingerReader call.
        /// </summary>
        public override string GetFinger()
        {
            return _fingerString;
        }

        /// <summary>
        /// Returns the card number captured by the last OpenCardReader poll that found a full
        /// frame. Each poll clears it first, so it is empty after a poll that found nothing.
        /// </summary>
        public override string GetCard()
        {
            return _cardString;
        }
        
        /// <summary>
        /// 数据上传
        /// </summary>
        /// <returns></returns>
        public override bool Upload_Record(DateTime CorrectionTime)
        {
            // Upload_DeviceNumber opens and closes the port on its own and fills _DeviceNumber,
            // which tags every record below. If it fails, its _ErrorMsg survives because this
            // return comes before the reset further down.
            if (!Upload_DeviceNumber())
                return false;
            // Half-second pause between the device-number exchange closing the port and this
            // method reopening it.
            Thread.Sleep(500);
            _ErrorMsg = "";
            // The record list is replaced only after the device number step succeeds, so an early
            // return above leaves the previous call's records in place.
            _Records = new System.Collections.Generic.List<RecordModel>();
            // Upload_DeviceNumber clears the number first and can still return true if its loop
            // ended through _Disposing. This check turns that empty number into Error10.
            if (_DeviceNumber == "")
            {
                _ErrorMsg = ErrorMessage.Error10;
                return false;
            }
            try
            {
                // Every method uses the same setup: 8 data bits, no parity, one stop bit,
                // 1024-byte read buffer and 512-byte write buffer. Any exception while setting up
                // or opening is reported as Error1.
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
            // Drops leftover bytes so the first byte read afterwards is the reply to this command.
            _SerialPort.DiscardInBuffer();
            _SerialPort.DiscardOutBuffer();
            
            // Opcode A1 5E with packet fields 0001 and 0000, payload length 0 and no payload;
            // StringToBytes appends checksum 0xA2.
            string cmd = "A15E000100000000";
            byte[] bufOut = StringToBytes(cmd);
            byte[] bufIn;
            int needed = 0;
            // Receive stages: 0 waits for the one-byte acknowledgement, 1 for the eight-byte
            // packet header, 2 for the payload plus one trailing byte, and 3 acknowledges the
            // packet and decides whether more follow.
            int step = 0;//接收步骤
            int packetNumber = 0;//当前包号
            int dataLength = 0;//每包数据量
            int packetCount = 0;//总包数
            DateTime st = DateTime.Now;
            // needed is how many bytes the current stage waits for before reading anything.
            needed = 1;
            _SerialPort.Write(bufOut, 0, bufOut.Length);
            // The loop ends by break, by a return, or when _Disposing is set elsewhere. In that
            // last case it falls through to close the port and return true with whatever records
            // were collected so far.
            for (; !_Disposing; )
            {
                #region timeout
                DateTime et = DateTime.Now;
                TimeSpan st1 = et - st;
                // The elapsed time is truncated to whole seconds. With _Timeout 3, 3.9 s still
                // counts as 3 and the wait goes on; at 4.0 s it gives up. st is reset after each
                // acknowledged packet, so the limit applies per packet, not to the whole upload.
                if ((int)st1.TotalSeconds > _Timeout)
                {
                    _ErrorMsg = ErrorMessage.Error2;
                    _SerialPort.Close();
                    return false;
                }
                #endregion
                if (step == 0)
                {
                    // Nothing is read until the whole stage's byte count is buffered, so partial
                    // data stays in the driver. The loop polls without sleeping.
                    if (_SerialPort.BytesToRead >= needed)
                    {
                        bufIn = new byte[needed];
                        _SerialPort.Read(bufIn, 0, needed);
                        // Any first byte other than 00 is treated as a refusal.
                        if (bufIn[0].ToString("X2") != "00")
                        {
                            _ErrorMsg = ErrorMessage.Error9;
                            _SerialPort.Close();
                            return false;
                        }
                        // After the acknowledgement the device sends an eight-byte header.
                        needed = 8;
                        step = 1;
                    }
                }
                else if (step == 1)
                {
                    if (_SerialPort.BytesToRead >= needed)
                    {
                        bufIn = new byte[needed];
                        _SerialPort.Read(bufIn, 0, needed);
                        // Header bytes 2–3 are the total packet count, 4–5 the zero-based packet
                        // number and 6–7 the payload length, all big-endian. Joining two bytes as
                        // hex text and parsing equals high*256 + low. For example, 00 03 00 01 00
                        // 40 means 3 packets, this is packet 1, and 64 bytes (four records)
                        // follow.
                        packetCount = int.Parse(bufIn[2].ToString("X2") + bufIn[3].ToString("X2"),System.Globalization.NumberStyles.HexNumber);
                        packetNumber = int.Parse(bufIn[4].ToString("X2") + bufIn[5].ToString("X2"), System.Globalization.NumberStyles.HexNumber);
                        dataLength = int.Parse(bufIn[6].ToString("X2") + bufIn[7].ToString("X2"), System.Globalization.NumberStyles.HexNumber);
                        // One byte more than the payload is read; the trailing byte is taken along
                        // and not inspected.
                        needed = dataLength + 1;
                        step = 2;
                    }
                }
                else if (step == 2)
                {
                    if (_SerialPort.BytesToRead >= needed)
                    {
                        bufIn = new byte[needed];
                        _SerialPort.Read(bufIn, 0, needed);
                        // A zero-length packet makes needed 1, so only the trailing byte is
                        // consumed and no record is parsed.
                        if (needed != 1)
                        {
                            // Records are 16 bytes each, so count is the number of records in this
                            // packet. The loop reads up to i+15, so it assumes dataLength is a
                            // multiple of 16.
                            int count = dataLength / 16;
                            for (int i = 0; i < dataLength; i = i + 16)
                            {
                                // Bytes 0–5 are second, minute, hour, day, month and two-digit
                                // year, each printed as two hex digits, so BCD bytes read as
                                // decimal text (0x59 becomes "59"). Bytes 6–9 give Sign_ID, and
                                // bytes 10, 11 and 12 give user, event and state. Bytes 13–15 form
                                // "HHLL.FF": 01 23 45 gives "0123.45", which is 123.45. A hex
                                // letter in those bytes makes double.Parse throw, and nothing here
                                // catches it. Create_Time is the argument, not the clock.
                                _Records.Add(new RecordModel()
                                {
                                    Device_ID = _DeviceNumber,
                                    Sign_ID = bufIn[i + 6].ToString("X2") + bufIn[i + 7].ToString("X2") + bufIn[i + 8].ToString("X2") + bufIn[i + 9].ToString("X2"),
                                    Patrol_Time = "20" + bufIn[i + 5].ToString("X2") + "-" + bufIn[i + 4].ToString("X2") + "-" + bufIn[i + 3].ToString("X2") + " " + bufIn[i + 2].ToString("X2") + ":" + bufIn[i + 1].ToString("X2") + ":" + bufIn[i].ToString("X2"),
                                    Create_Time = CorrectionTime,
                                    User_ID = bufIn[i + 10].ToString("X2"),
                                    Event_ID = bufIn[i + 11].ToString("X2"),
                                    State_ID = bufIn[i + 12].ToString("X2"),
                                    Input_Number = double.Parse(bufIn[i + 13].ToString("X2") + bufIn[i + 14].ToString("X2") + "." + bufIn[i + 15].ToString("X2"))
                                });
                                // Called once per record, each time with this packet's record
                                // count rather than a running index.
                                if (showProgress != null)
                                    showProgress(count);
                            }
                        }
                        step = 3;
                    }
                }
                else if (step == 3)
                {
                    // Clears the buffers before acknowledging so stale bytes are not mistaken for
                    // the next header.
                    _SerialPort.DiscardInBuffer();
                    _SerialPort.DiscardOutBuffer();

                    // A new one-byte array is zero, so this writes a single 00 byte, the same
                    // value the device uses to acknowledge the host.
                    bufIn = new byte[1];
                    _SerialPort.Write(bufIn, 0, 1);
                    // Packet numbers are zero-based: with a count of 3, packet 2 is the last. The
                    // acknowledgement is written before this check, so the last packet is
                    // acknowledged too.
                    if ((packetCount - 1) == packetNumber)
                        break;
                    needed = 8;
                    step = 1;
                    // The clock restarts so each packet gets the full timeout.
                    st = DateTime.Now;                 
                }
            }
            _SerialPort.Close();
            return true;
        }
        /// <summary>
        /// 下载序列号
        /// </summary>
        /// <param name="DeviceNumber"></param>
        /// <param name="DeviceName"></param>
        /// <param name="CompanyName"></param>
        /// <returns></returns>
        public override bool Download_DeviceInfor(string DeviceNumber, string DeviceName, string CompanyName)
        {            
            // Clears any earlier message so a true return leaves _ErrorMsg empty.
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
            // This inner try makes any exception while building or sending the command close the
            // port before it is rethrown, e.g. a FormatException from Convert.ToInt32 on a
            // non-digit device number.
            try
            {

            // The names are turned into bytes with Encoding.Default, so the byte count of
            // non-ASCII text depends on that encoding and governs where the cuts below fall.
            byte[] bufCompany = Encoding.Default.GetBytes(CompanyName);
            byte[] bufDepart = Encoding.Default.GetBytes(DeviceName);

            // PadLeft only lengthens. A number longer than eight characters keeps its length, and
            // only its first eight characters are used below.
            DeviceNumber = DeviceNumber.PadLeft(8, '0');

            // Opcode B8 47, packet fields 0001 and 0000, payload 0x80 = 128 bytes: 32 bytes
            // company name, 16 bytes device name, 4 bytes device number and 76 zero bytes.
            string cmd = "B847000100000080";
            string x = "";
            for (int i = 0; i < bufCompany.Length; i++)
            {
                x += bufCompany[i].ToString("X2");
            }
            // Pads or cuts the company name to 64 hex digits, i.e. exactly 32 bytes.
            cmd += x.PadRight(64, '0').Substring(0, 64);
            x = "";
            for (int i = 0; i < bufDepart.Length; i++)
            {
                x += bufDepart[i].ToString("X2");
            }
            // Pads or cuts the device name to 32 hex digits, i.e. 16 bytes.
            cmd += x.PadRight(32, '0').Substring(0, 32);
            x = "";
            for (int i = 0; i < 8; i++)
            {
                // Each decimal digit becomes one hex digit, packing two digits per byte (BCD):
                // "1234" becomes "00001234", i.e. bytes 00 00 12 34. Upload_DeviceNumber reads
                // those four bytes back as the same eight characters.
                x += Convert.ToInt32(DeviceNumber.Substring(i, 1)).ToString("X");
            }
            cmd += x;
            x = "";
            // 152 zeros are 76 bytes, filling the payload to the declared 128.
            x = x.PadRight(152, '0');
            cmd += x;

            byte[] bufOut = StringToBytes(cmd);
            DateTime st = DateTime.Now;
            _SerialPort.DiscardInBuffer();
            _SerialPort.DiscardOutBuffer();
            // The device answers with a single byte; only 00 counts as success.
            _SerialPort.Write(bufOut, 0, bufOut.Length);
            for (; !_Disposing; )
            {
                #region timeout
                DateTime et = DateTime.Now;
                TimeSpan st1 = et - st;
                if ((int)st1.TotalSeconds > _Timeout)
                {
                    _ErrorMsg = ErrorMessage.Error2;
                    _SerialPort.Close();
                    return false;
                }
                #endregion
                if (_SerialPort.BytesToRead >= 1)
                {
                    byte[] bufIn = new byte[1];
                    _SerialPort.Read(bufIn, 0, 1);
                    if (bufIn[0].ToString("X2") != "00")
                    {
                        _ErrorMsg = ErrorMessage.Error9;
                        _SerialPort.Close();
                        return false;
                    }
                    // One acknowledgement ends the exchange; nothing else is read.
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
        /// 下载序列号，公司名，设备名，IP
        /// </summary>
        /// <param name="DeviceNumber"></param>
        /// <param name="DeviceName"></param>
        /// <returns></returns>
        public override bool Download_DeviceInfor(string DeviceNumber, string DeviceName, string CompanyName, string IP)
        {
            // Same exchange as the three-argument overload, with the IP text placed in the region
            // that overload fills with zeros.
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
            
            byte[] bufCompany = Encoding.Default.GetBytes(CompanyName);
            byte[] bufDepart = Encoding.Default.GetBytes(DeviceName);
            // The IP is sent as its text characters in Encoding.Default, not as numeric octets.
            byte[] bufIP = Encoding.Default.GetBytes(IP);

            DeviceNumber = DeviceNumber.PadLeft(8, '0');

            // Same header and 128-byte payload: 32 company + 16 name + 4 number + 5 zero bytes +
            // 71 IP bytes = 128.
            string cmd = "B847000100000080";
            string x = "";
            for (int i = 0; i < bufCompany.Length; i++)
            {
                x += bufCompany[i].ToString("X2");
            }
            cmd += x.PadRight(64, '0').Substring(0, 64);
            x = "";
            for (int i = 0; i < bufDepart.Length; i++)
            {
                x += bufDepart[i].ToString("X2");
            }
            cmd += x.PadRight(32, '0').Substring(0, 32);
            x = "";
            for (int i = 0; i < 8; i++)
            {
                x += Convert.ToInt32(DeviceNumber.Substring(i, 1)).ToString("X");
            }
            cmd += x;
            // Ten zeros are the five zero bytes between the device number and the IP text.
            cmd += "0000000000";
            x = "";
            for (int i = 0; i < bufIP.Length; i++)
            {
                x += bufIP[i].ToString("X2");
            }
            // Pads or cuts the IP text to 142 hex digits, i.e. 71 bytes.
            cmd += x.PadRight(142, '0').Substring(0, 142);

            byte[] bufOut = StringToBytes(cmd);
            DateTime st = DateTime.Now;
            _SerialPort.DiscardInBuffer();
            _SerialPort.DiscardOutBuffer();
            _SerialPort.Write(bufOut, 0, bufOut.Length);
            for (; !_Disposing; )
            {
                #region timeout
                DateTime et = DateTime.Now;
                TimeSpan st1 = et - st;
                if ((int)st1.TotalSeconds > _Timeout)
                {
                    _ErrorMsg = ErrorMessage.Error2;
                    _SerialPort.Close();
                    return false;
                }
                #endregion
                if (_SerialPort.BytesToRead >= 1)
                {
                    byte[] bufIn = new byte[1];
                    _SerialPort.Read(bufIn, 0, 1);
                    if (bufIn[0].ToString("X2") != "00")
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
        /// 上传序列号
        /// </summary>
        /// <returns></returns>
        public override bool Upload_DeviceNumber()
        {
            // The number is cleared first, so it stays empty whenever no full reply arrived,
            // including the case where the loop ends through _Disposing and the method still
            // returns true.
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
            // Opcode A3 5C, packet fields 0001 and 0000, no payload.
            string cmd = "A35C000100000000";
            byte[] bufOut = StringToBytes(cmd);
            byte[] bufIn;
            // ctrl is the byte count awaited and pkgIndex the stage: 0 waits for the
            // acknowledgement, 1 for the 13-byte reply, and 2 sends the host's acknowledgement.
            int ctrl = 0;
            int pkgIndex = 0;
            DateTime st = DateTime.Now;                       
            ctrl = 1;
            _SerialPort.Write(bufOut, 0, bufOut.Length);
            for (; !_Disposing; )
            {
                #region timeout
                DateTime et = DateTime.Now;
                TimeSpan st1 = et - st;
                if ((int)st1.TotalSeconds > _Timeout)
                {
                    _ErrorMsg = ErrorMessage.Error2;
                    _SerialPort.Close();
                    return false;
                }
                #endregion
                if (pkgIndex == 0)
                {
                    if (_SerialPort.BytesToRead >= ctrl)
                    {
                        bufIn = new byte[ctrl];
                        _SerialPort.Read(bufIn, 0, ctrl);
                        if (bufIn[0].ToString("X2") != "00")
                        {
                            _ErrorMsg = ErrorMessage.Error9;
                            _SerialPort.Close();
                            return false;
                        }
                        // Only bytes 8–11 of the 13-byte reply are used; the rest are read and not
                        // inspected.
                        ctrl = 13;
                        pkgIndex = 1;
                    }
                }
                else if (pkgIndex == 1)
                {
                    if (_SerialPort.BytesToRead >= ctrl)
                    {
                        bufIn = new byte[ctrl];
                        _SerialPort.Read(bufIn, 0, ctrl);
                        _DeviceNumber = "";
                        // Four bytes become eight hex characters, so BCD bytes 00 00 12 34 yield
                        // "00001234".
                        for (int i = 8; i < 12; i++)
                        {
                            _DeviceNumber += bufIn[i].ToString("X2");
                        }
                        pkgIndex = 2;
                    }
                }
                else if (pkgIndex == 2)
                {
                    // Clears the buffers and answers with one 00 byte before closing, as
                    // Upload_Record does after each packet.
                    _SerialPort.DiscardInBuffer();
                    _SerialPort.DiscardOutBuffer();

                    bufIn = new byte[1];
                    _SerialPort.Write(bufIn, 0, 1);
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
            // Sets the device clock; the device's single-byte reply decides success.
            _ErrorMsg = "";

            // The invariant culture keeps the digits ASCII and the calendar Gregorian whatever the
            // locale. Substring(2, 12) drops the century, leaving yyMMddHHmmss; a time of 14:07:09
            // ends the string with "140709".
            string CurTime = CorrectionTime.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture).Substring(2, 12);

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

            // Six payload bytes. Each pair of decimal digits parsed as hex becomes a BCD byte
            // ("14" becomes 0x14), ordered year to second, the reverse of the order Upload_Record
            // reads times back.
            string cmd = "B748000100000006" + CurTime;
            byte[] bufOut = StringToBytes(cmd);

            DateTime st = DateTime.Now;
            _SerialPort.DiscardInBuffer();
            _SerialPort.DiscardOutBuffer();
            _SerialPort.Write(bufOut, 0, bufOut.Length);
            for (; !_Disposing; )
            {
                #region timeout
                DateTime et = DateTime.Now;
                TimeSpan st1 = et - st;
                if ((int)st1.TotalSeconds > _Timeout)
                {
                    _ErrorMsg = ErrorMessage.Error2;
                    _SerialPort.Close();
                    return false;
                }
                #endregion
                if (_SerialPort.BytesToRead >= 1)
                {
                    byte[] bufIn = new byte[1];
                    _SerialPort.Read(bufIn, 0, 1);
                    if (bufIn[0].ToString("X2") != "00")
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
        /// 删除巡查记录
        /// </summary>
        /// <returns></returns>
        public override bool DeleteDeviceData()
        {
            // Sends a command with no payload; only a 00 reply counts as success.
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
            // Opcode A2 5D, packet fields 0001 and 0000, no payload.
            string cmd = "A25D000100000000";
            byte[] bufOut = StringToBytes(cmd);

            DateTime st = DateTime.Now;
            _SerialPort.DiscardInBuffer();
            _SerialPort.DiscardOutBuffer();
            _SerialPort.Write(bufOut, 0, bufOut.Length);
            for (; !_Disposing; )
            {
                #region timeout
                DateTime et = DateTime.Now;
                TimeSpan st1 = et - st;
                if ((int)st1.TotalSeconds > _Timeout)
                {
                    _ErrorMsg = ErrorMessage.Error2;
                    _SerialPort.Close();
                    return false;
                }
                #endregion
                if (_SerialPort.BytesToRead >= 1)
                {
                    byte[] bufIn = new byte[1];
                    _SerialPort.Read(bufIn, 0, 1);
                    if (bufIn[0].ToString("X2") != "00")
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
        /// 下载信息
        /// </summary>
        /// <param name="Users"></param>
        /// <param name="Places"></param>
        /// <param name="Events"></param>
        /// <param name="Plans"></param>
        /// <returns></returns>
        public override bool DownloadInfor(System.Collections.Generic.List<Down_UserModel> Users, System.Collections.Generic.List<Down_PlaceModel> Places, System.Collections.Generic.List<Down_EventModel> Events, System.Collections.Generic.List<Down_PlanModel> Plans)
        {
            // Sends, in this order: a count header, users, places, events, fingerprint templates,
            // plans and plan details. Each packet must be acknowledged with 00 before the next one
            // is sent, and the first refusal or timeout stops the whole sequence.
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

            //临时设置超时时间
            int TimeOut = _Timeout;
            // The timeout is set to 6 s for this method. Every return path, including the catch,
            // restores the saved value. Because st restarts before each write, the limit applies
            // per packet.
            _Timeout = 6;
            try
            {

            int num1 = 0;
            int pkgIndex = 0;
            int pkgCount = 0;
            int pkgLenth = 0;
            int userCount = 0;
            int placeCount = 0;
            int eventCount = 0;

            userCount = Users.Count;
            placeCount = Places.Count;
            eventCount = Events.Count;

            // Count header: "B14E" followed by 0001, 0000, a length of 0006 and the three counts
            // as two-byte values. For 20 users, 5 places and 3 events these are 0014 0005 0003.
            string cmd = "B14E";
            pkgIndex = 1;
            pkgLenth = 6;
            cmd += pkgIndex.ToString("X4") +
                pkgCount.ToString("X4") +
                pkgLenth.ToString("X4") +
                userCount.ToString("X4") +
                placeCount.ToString("X4") +
                eventCount.ToString("X4");
            byte[] bufOut = StringToBytes(cmd);
            DateTime st = DateTime.Now;
            _SerialPort.DiscardInBuffer();
            _SerialPort.DiscardOutBuffer();
            _SerialPort.Write(bufOut, 0, bufOut.Length);
            for (; !_Disposing; )
            {
                #region timeout
                DateTime et = DateTime.Now;
                TimeSpan st1 = et - st;
                if ((int)st1.TotalSeconds > _Timeout)
                {
                    _ErrorMsg = ErrorMessage.Error2;
                    _SerialPort.Close();
                    _Timeout = TimeOut;
                    return false;
                }
                #endregion
                if (_SerialPort.BytesToRead >= 1)
                {
                    byte[] bufIn = new byte[1];
                    _SerialPort.Read(bufIn, 0, 1);
                    if (bufIn[0].ToString("X2") != "00")
                    {
                        _ErrorMsg = ErrorMessage.Error9;
                        _SerialPort.Close();
                        _Timeout = TimeOut;
                        return false;
                    }
                    break;
                }
            }
            
            // Users go 16 per packet at 16 bytes each. With 20 users, num1 is 2, and the lengths
            // are 256 and (20-16)*16 = 64. With 32 users the last packet is a full 256; with none,
            // no packet is sent.
            num1 = (int)Math.Ceiling((userCount / 16.00));
            for (int i = 0; i < num1; i++)
            {
                if (i != (num1 - 1))
                    pkgLenth = 256;
                else
                    pkgLenth = (userCount - i * 16) * 16;
                // Packet header: total packets, zero-based index, payload length. The same layout
                // is used for places, events, fingerprints, plans and plan details.
                cmd = "B24D" +
                  num1.ToString("X4") +
                  i.ToString("X4") +
                  pkgLenth.ToString("X4");
                string x = "";
                // The break stops the last, partial packet at the final user.
                for (int j = i * 16; j < (i + 1) * 16; j++)
                {
                    if (j > userCount - 1)
                        break;
                    // One byte for the user number; X2 gives exactly two digits only for 0..255.
                    x = x + Users[j].UserNumber.ToString("X2");
                    byte[] name = Encoding.Default.GetBytes(Users[j].UserName);
                    // The name is cut to 11 bytes and padded to 22 hex digits.
                    int length = name.Length > 11 ? 11 : name.Length;
                    string a = "";
                    for (int jj = 0; jj < length; jj++)
                    {
                        a += name[jj].ToString("X2");
                    }
                    a = a.PadRight(22, '0');
                    x += a;
                    // Four card bytes: UserCard is appended as it stands, so it must be eight hex
                    // digits to keep the 16-byte layout. An empty card sends zeros.
                    if (string.IsNullOrEmpty(Users[j].UserCard))
                        x += "00000000";
                    else
                        x += Users[j].UserCard;
                }
                cmd += x;

                bufOut = StringToBytes(cmd);
                st = DateTime.Now;
                _SerialPort.DiscardInBuffer();
                _SerialPort.DiscardOutBuffer();
                // Clears the buffers and pauses 10 ms before each packet, as in every packet loop
                // below.
                Thread.Sleep(10);
                _SerialPort.Write(bufOut, 0, bufOut.Length);
                for (; !_Disposing; )
                {
                    #region timeout
                    DateTime et = DateTime.Now;
                    TimeSpan st1 = et - st;
                    if ((int)st1.TotalSeconds > _Timeout)
                    {
                        _ErrorMsg = ErrorMessage.Error2;
                        _SerialPort.Close();
                        _Timeout = TimeOut;
                        return false;
                    }
                    #endregion
                    if (_SerialPort.BytesToRead >= 1)
                    {
                        byte[] bufIn = new byte[1];
                        _SerialPort.Read(bufIn, 0, 1);
                        if (bufIn[0].ToString("X2") != "00")
                        {
                            _ErrorMsg = ErrorMessage.Error9;
                            _SerialPort.Close();
                            _Timeout = TimeOut;
                            return false;
                        }
                        // Counts acknowledged packets; the count is reset before the plan phase.
                        pkgCount++;
                        break;
                    }
                }
            }

            // Places go 4 per packet at 64 bytes each: 4-byte card, 26-byte name, 30 event
            // numbers, 2-byte place number and 2 zero bytes. With 5 places the lengths are 256 and
            // 64.
            num1 = (int)Math.Ceiling((placeCount / 4.00));
            for (int i = 0; i < num1; i++)
            {
                if (i != (num1 - 1))
                    pkgLenth = 256;
                else
                    pkgLenth = (placeCount - i * 4) * 64;
                cmd = "B34C" +
                    num1.ToString("X4") +
                    i.ToString("X4") +
                    pkgLenth.ToString("X4");
                string x = "";
                for (int j = i * 4; j < (i + 1) * 4; j++)
                {
                    if (j > placeCount - 1)
                        break;
                    // PlaceCard is appended as raw hex, so it must be eight digits for the record
                    // to stay at 64 bytes.
                    x = x + Places[j].PlaceCard;
                    byte[] name = Encoding.Default.GetBytes(Places[j].PlaceName);
                    int length = name.Length > 26 ? 26 : name.Length;
                    string a = "";
                    for (int jj = 0; jj < length; jj++)
                    {
                        a += name[jj].ToString("X2");
                    }
                    a = a.PadRight(52, '0');
                    x += a;

                    a = "";
                    // With no list, the numbers of the first up to 30 events in Events order are
                    // used, one byte each, padded to 30 bytes. Otherwise PlaceEventList is sent as
                    // raw hex padded to 60 digits; PadRight does not cut, so a longer list
                    // lengthens the record past 64 bytes.
                    if (string.IsNullOrEmpty(Places[j].PlaceEventList))
                    {
                        length = Events.Count > 30 ? 30 : Events.Count;
                        for (int jj = 0; jj < length; jj++)
                        {
                            a += Events[jj].EventNumber.ToString("X2");
                        }
                        a = a.PadRight(60, '0');
                    }
                    else
                    {
                        a = Places[j].PlaceEventList;
                        a = a.PadRight(60, '0');
                    }
                    x += a;
                    // The place number is two big-endian bytes, followed by two zero bytes.
                    x += Places[j].PlaceNumber.ToString("X4");                
                    x += "0000";
                }
                cmd += x;

                bufOut = StringToBytes(cmd);
                st = DateTime.Now;
                _SerialPort.DiscardInBuffer();
                _SerialPort.DiscardOutBuffer();
                Thread.Sleep(10);
                _SerialPort.Write(bufOut, 0, bufOut.Length);
                for (; !_Disposing; )
                {
                    #region timeout
                    DateTime et = DateTime.Now;
                    TimeSpan st1 = et - st;
                    if ((int)st1.TotalSeconds > _Timeout)
                    {
                        _ErrorMsg = ErrorMessage.Error2;
                        _SerialPort.Close();
                        _Timeout = TimeOut;
                        return false;
                    }
                    #endregion
                    if (_SerialPort.BytesToRead >= 1)
                    {
                        byte[] bufIn = new byte[1];
                        _SerialPort.Read(bufIn, 0, 1);
                        if (bufIn[0].ToString("X2") != "00")
                        {
                            _ErrorMsg = ErrorMessage.Error9;
                            _SerialPort.Close();
                            _Timeout = TimeOut;
                            return false;
                        }
                        pkgCount++;
                        break;
                    }
                }
            }

            // Events go 2 per packet at 128 bytes each: 1-byte number + 32-byte name + five
            // 19-byte states = 128. With 3 events the lengths are 256 and 128.
            num1 = (int)Math.Ceiling((eventCount / 2.00));
            for (int i = 0; i < num1; i++)
            {
                if (i != (num1 - 1))
                    pkgLenth = 256;
                else
                    pkgLenth = (eventCount - i *2) * 128;
                cmd = "B44B" +
                   num1.ToString("X4") +
                   i.ToString("X4") +
                   pkgLenth.ToString("X4");
                string x = "";
                for (int j = i * 2; j < (i + 1) * 2; j++)
                {
                    if (j > eventCount - 1)
                        break;
                    x = x + Events[j].EventNumber.ToString("X2");
                    byte[] name = Encoding.Default.GetBytes(Events[j].EventName);
                    int length = name.Length > 32 ? 32 : name.Length;
                    string a = "";
                    for (int jj = 0; jj < length; jj++)
                    {
                        a += name[jj].ToString("X2");
                    }
                    a = a.PadRight(64, '0');
                    x += a;

                    // States 1 to 5 are sent in order, each cut to 19 bytes and padded to 38 hex
                    // digits.
                    for (int k = 1; k <= 5;k++ )
                    {
                        a = "";
                        string state = "";
                        if (k == 1)
                            state = Events[j].EventState1;
                        if (k == 2)
                            state = Events[j].EventState2;
                        if (k == 3)
                            state = Events[j].EventState3;
                        if (k == 4)
                            state = Events[j].EventState4;
                        if (k == 5)
                            state = Events[j].EventState5;
                        // Encoding.GetBytes throws ArgumentNullException on a null string, so
                        // every EventStateN must be non-null. Otherwise the outer catch closes the
                        // port and rethrows.
                        byte[] nameState = Encoding.Default.GetBytes(state);
                        length = nameState.Length > 19 ? 19 : nameState.Length;
                        for (int jj = 0; jj < length; jj++)
                        {
                            a += nameState[jj].ToString("X2");
                        }
                        a = a.PadRight(38, '0');
                        x += a;
                    }

                  
                }
                cmd += x;

                bufOut = StringToBytes(cmd);
                st = DateTime.Now;
                _SerialPort.DiscardInBuffer();
                _SerialPort.DiscardOutBuffer();
                Thread.Sleep(10);
                _SerialPort.Write(bufOut, 0, bufOut.Length);
                for (; !_Disposing; )
                {
                    #region timeout
                    DateTime et = DateTime.Now;
                    TimeSpan st1 = et - st;
                    if ((int)st1.TotalSeconds > _Timeout)
                    {
                        _ErrorMsg = ErrorMessage.Error2;
                        _SerialPort.Close();
                        _Timeout = TimeOut;
                        return false;
                    }
                    #endregion
                    if (_SerialPort.BytesToRead >= 1)
                    {
                        byte[] bufIn = new byte[1];
                        _SerialPort.Read(bufIn, 0, 1);
                        if (bufIn[0].ToString("X2") != "00")
                        {
                            _ErrorMsg = ErrorMessage.Error9;
                            _SerialPort.Close();
                            _Timeout = TimeOut;
                            return false;
                        }
                        pkgCount++;
                        break;
                    }
                }
            }

            // Each user takes 8 packets: 4 templates, each split into two 256-byte halves. Packet
            // k belongs to user k/8, part k%8; for example k = 9 is user 1, part 1, the second
            // half of Finger1. With 20 users, 160 packets are sent.
            num1 = userCount * 8;
            int iIndex = 0, uIndex = 0;
            for (int i = 0; i < num1; i++)
            {
                pkgLenth = 256;
                // Every fingerprint packet declares 256 bytes because each half is fixed at 512
                // hex digits.
                cmd = "B946" + num1.ToString("X4") + i.ToString("X4") + pkgLenth.ToString("X4");
                string fingerString = "";
                if (iIndex == 0 || iIndex == 1)
                {
                    // An empty template becomes "FFFF" followed by zeros. Otherwise it is padded
                    // to 1024 hex digits (512 bytes), so a 1000-digit template from
                    // OpenFingerReader gains 24 zeros. Only the first 1024 digits of a longer one
                    // are ever sent.
                    if (string.IsNullOrEmpty(Users[uIndex].Finger1))
                        fingerString = ("FFFF").PadRight(1024, '0');
                    else
                        fingerString = Users[uIndex].Finger1.ToUpper().PadRight(1024, '0');

                    // Even parts take the first 512 digits and odd parts the second 512; the same
                    // split is used for all four templates.
                    if (iIndex == 0)
                        fingerString = fingerString.Substring(0, 512);
                    else
                        fingerString = fingerString.Substring(512, 512);
                }
                else if (iIndex == 2 || iIndex == 3)
                {
                    if (string.IsNullOrEmpty(Users[uIndex].Finger2))
                        fingerString = ("FFFF").PadRight(1024, '0');
                    else
                        fingerString = Users[uIndex].Finger2.ToUpper().PadRight(1024, '0');

                    if (iIndex == 2)
                        fingerString = fingerString.Substring(0, 512);
                    else
                        fingerString = fingerString.Substring(512, 512);
                }
                else if (iIndex == 4 || iIndex == 5)
                {
                    if (string.IsNullOrEmpty(Users[uIndex].Finger3))
                        fingerString = ("FFFF").PadRight(1024, '0');
                    else
                        fingerString = Users[uIndex].Finger3.ToUpper().PadRight(1024, '0');

                    if (iIndex == 4)
                        fingerString = fingerString.Substring(0, 512);
                    else
                        fingerString = fingerString.Substring(512, 512);
                }
                else if (iIndex == 6 || iIndex == 7)
                {
                    if (string.IsNullOrEmpty(Users[uIndex].Finger4))
                        fingerString = ("FFFF").PadRight(1024, '0');
                    else
                        fingerString = Users[uIndex].Finger4.ToUpper().PadRight(1024, '0');

                    if (iIndex == 6)
                        fingerString = fingerString.Substring(0, 512);
                    else
                        fingerString = fingerString.Substring(512, 512);
                }
                cmd += fingerString;

                bufOut = StringToBytes(cmd);
                st = DateTime.Now;
                _SerialPort.DiscardInBuffer();
                _SerialPort.DiscardOutBuffer();
                Thread.Sleep(10);
                _SerialPort.Write(bufOut, 0, bufOut.Length);
                for (; !_Disposing; )
                {
                    #region timeout
                    DateTime et = DateTime.Now;
                    TimeSpan st1 = et - st;
                    if ((int)st1.TotalSeconds > _Timeout)
                    {
                        _ErrorMsg = ErrorMessage.Error2;
                        _SerialPort.Close();
                        _Timeout = TimeOut;
                        return false;
                    }
                    #endregion
                    if (_SerialPort.BytesToRead >= 1)
                    {
                        byte[] bufIn = new byte[1];
                        _SerialPort.Read(bufIn, 0, 1);
                        if (bufIn[0].ToString("X2") != "00")
                        {
                            _ErrorMsg = ErrorMessage.Error9;
                            _SerialPort.Close();
                            _Timeout = TimeOut;
                            return false;
                        }
                        pkgCount++;
                        break;
                    }
                }
                // After part 7 (the second half of Finger4) the walk moves to the next user.
                if (iIndex == 7)
                {
                    iIndex = 0;
                    uIndex++;
                }
                else
                    iIndex++;
            }


            //计划下载
            Thread.Sleep(500);
            // The counters are reset for the plan phase after a half-second pause.
            num1 = 0;
            pkgCount = 0;
            pkgLenth = 0;
            cmd = "";
            // Plans fill 10 fixed slots of 16 bytes each: a 2-byte PlaceCount and a 14-byte name.
            // num1 = ceil(10/16) = 1, so one packet of (10 - 0)*16 = 160 bytes is sent.
            int planCount = Plans.Count;
            int planNameLen = 14;
            int planQtyLen = 16;
            int planQty = 10;

            num1 = (int)Math.Ceiling((planQty / 16.00));
            for (int i = 0; i < num1; i++)
            {
                if (i != (num1 - 1))
                    pkgLenth = 256;
                else                  
                    pkgLenth = (planQty - i * 16) * 16;
                cmd = "B54A" +
                    num1.ToString("X4") +
                    i.ToString("X4") +
                    pkgLenth.ToString("X4");
                string x = "";
                // Every plan is written, then slots from planCount up to 9 are zero-filled. The
                // declared 160 bytes match only when there are at most ten plans.
                for (int j = 0; j < planCount; j++)
                {
                    x = x + Plans[j].PlaceCount.ToString("X4");
                    byte[] name = Encoding.Default.GetBytes(Plans[j].PlanName);
                    string a = "";
                    // The name is cut or padded with 00 to exactly 14 bytes.
                    for (int k = 0; k < planNameLen; k++)
                    {
                        if (k > name.Length - 1)
                            a += "00";
                        else
                            a += name[k].ToString("X2");
                    }
                    x += a;
                }
                for (int j = planCount; j < planQty; j++)
                {
                    for (int k = 0; k < planQtyLen; k++)
                    {
                        x += "00";
                    }
                }
                cmd += x;

                bufOut = StringToBytes(cmd);
                st = DateTime.Now;
                _SerialPort.DiscardInBuffer();
                _SerialPort.DiscardOutBuffer();
                Thread.Sleep(10);
                _SerialPort.Write(bufOut, 0, bufOut.Length);
                for (; !_Disposing; )
                {
                    #region timeout
                    DateTime et = DateTime.Now;
                    TimeSpan st1 = et - st;
                    if ((int)st1.TotalSeconds > _Timeout)
                    {
                        _ErrorMsg = ErrorMessage.Error2;
                        _SerialPort.Close();
                        _Timeout = TimeOut;
                        return false;
                    }
                    #endregion
                    if (_SerialPort.BytesToRead >= 1)
                    {
                        byte[] bufIn = new byte[1];
                        _SerialPort.Read(bufIn, 0, 1);
                        if (bufIn[0].ToString("X2") != "00")
                        {
                            _ErrorMsg = ErrorMessage.Error9;
                            _SerialPort.Close();
                            _Timeout = TimeOut;
                            return false;
                        }
                        pkgCount++;
                        break;
                    }
                }
            }

            // Details of all plans are joined in plan order into one list for packing.
            List<Down_PlanDetailsModel> pDetails = new List<Down_PlanDetailsModel>();
            for (int i = 0; i < Plans.Count; i++)
            {
                pDetails.AddRange(Plans[i].PlanDetails);
            }

            // Details go 32 per packet at 8 bytes each: 2-byte place number, alert HHmm, start
            // HHmm and 2 zero bytes. With 40 details the lengths are 256 and 64.
            num1 = (int)Math.Ceiling((pDetails.Count / 32.00));
            for (int i = 0; i < num1; i++)
            {
                if (i != (num1 - 1))
                    pkgLenth = 256;
                else
                    pkgLenth = (pDetails.Count - i * 32) * 8;
                cmd = "B649" +
                    num1.ToString("X4") +
                    i.ToString("X4") +
                    pkgLenth.ToString("X4");
                string x = "";
                for (int j = i * 32; j < (i + 1) * 32; j++)
                {
                    if (j > pDetails.Count - 1)
                        break;
                    x += pDetails[j].PlaceNumber.ToString("X4");
                    // Only hour and minute are sent; the "HHmm" digits parsed as hex become BCD,
                    // so 08:30 becomes bytes 0x08 0x30. A value Convert.ToDateTime cannot read
                    // throws, and the outer catch handles it.
                    DateTime dtPlanTime = Convert.ToDateTime(pDetails[j].AlertTime);
                    DateTime dtStartTime = Convert.ToDateTime(pDetails[j].StartTime);
                    x += dtPlanTime.ToString("HHmm");
                    x += dtStartTime.ToString("HHmm");
                    x += "0000";
                }
                cmd += x;

                bufOut = StringToBytes(cmd);
                st = DateTime.Now;
                _SerialPort.DiscardInBuffer();
                _SerialPort.DiscardOutBuffer();
                Thread.Sleep(10);
                _SerialPort.Write(bufOut, 0, bufOut.Length);
                for (; !_Disposing; )
                {
                    #region timeout
                    DateTime et = DateTime.Now;
                    TimeSpan st1 = et - st;
                    if ((int)st1.TotalSeconds > _Timeout)
                    {
                        _ErrorMsg = ErrorMessage.Error2;
                        _SerialPort.Close();
                        _Timeout = TimeOut;
                        return false;
                    }
                    #endregion
                    if (_SerialPort.BytesToRead >= 1)
                    {
                        byte[] bufIn = new byte[1];
                        _SerialPort.Read(bufIn, 0, 1);
                        if (bufIn[0].ToString("X2") != "00")
                        {
                            _ErrorMsg = ErrorMessage.Error9;
                            _SerialPort.Close();
                            _Timeout = TimeOut;
                            return false;
                        }
                        pkgCount++;
                        break;
                    }
                }
            }

            // On success the port is closed and the caller's timeout is restored.
            _SerialPort.Close();
            _Timeout = TimeOut;
            return true;
            }
            catch
            {
                // Any exception closes the port and restores the timeout before rethrowing, so the
                // caller sees the original exception.
                _SerialPort.Close();
                _Timeout = TimeOut;
                throw;
            }
        }
        /// <summary>
        /// 下载字库
        /// </summary>
        /// <returns></returns>
        public override bool Download_WordStock()
        {
            // Sends a font file from the application directory to the device in 256-byte packets,
            // each acknowledged with 00.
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

            // The whole file is read into memory before any packet is sent.
            string filePath = AppDomain.CurrentDomain.BaseDirectory + @"\gb2312_j.bin";
            FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(fs);
            int length = (int)fs.Length;
            Byte[] wordStock = new Byte[length];
            br.Read(wordStock, 0, length);
            br.Close();
            fs.Close();

            string cmd = "";
            DateTime st, et;

            //临时延长超时时间
            int TimeOut = _Timeout;
            // The timeout is set to 5 s per packet and restored on every return path except an
            // exception.
            _Timeout = 5;
            // Always sends 1024 packets of 256 bytes, 262,144 bytes in all, whatever the file
            // length: shorter files are filled with zeros, and bytes past that size are not sent.
            for (int i = 0; i < 1024; i++)
            {
                // Checked once per packet; a _Disposing set during a wait ends the inner loop
                // without an acknowledgement, and this check then returns false.
                if (_Disposing)
                {
                    _Timeout = TimeOut;
                    return false;
                }
                // Header B0 4F with total 0x0400 = 1024, index i and length 0x0100 = 256; packet 3
                // starts "B04F040000030100".
                cmd = ("B04F0400" + i.ToString("X4") + "0100");
                // Packet i carries file bytes i*256 through i*256+255.
                for (int j = i * 256; j < (i * 256 + 256); j++)
                {
                    if (j > (length - 1))
                        cmd += "00";
                    else
                        cmd += wordStock[j].ToString("X2");
                }

                byte[] bufOut = StringToBytes(cmd);
                st = DateTime.Now;
                _SerialPort.DiscardInBuffer();
                _SerialPort.DiscardOutBuffer();
                Thread.Sleep(10);
                _SerialPort.Write(bufOut, 0, bufOut.Length);
                for (; !_Disposing; )
                {
                    #region timeout
                    et = DateTime.Now;
                    TimeSpan st1 = et - st;
                    if ((int)st1.TotalSeconds > _Timeout)
                    {
                        _ErrorMsg = ErrorMessage.Error2;
                        _SerialPort.Close();
                        _Timeout = TimeOut;
                        return false;
                    }
                    #endregion
                    if (_SerialPort.BytesToRead >= 1)
                    {
                        byte[] bufIn = new byte[1];
                        _SerialPort.Read(bufIn, 0, 1);
                        if (bufIn[0].ToString("X2") != "00")
                        {
                            _ErrorMsg = ErrorMessage.Error9;
                            _SerialPort.Close();
                            _Timeout = TimeOut;
                            return false;
                        }
                        break;
                    }
                }
            }
            _Timeout = TimeOut;
            _SerialPort.Close();
            return true;
        }
        /// <summary>
        /// 关读卡器
        /// </summary>
        public override void CloseCardReader()
        {
            // Closes the port OpenCardReader left open; does nothing if it is already closed.
            if (_SerialPort.IsOpen)
            {
                _SerialPort.Close();
            }
        }
        /// <summary>
        /// 开读卡器
        /// </summary>
        public override bool OpenCardReader()
        {
            // A non-blocking poll: it returns at once, true only when a full card frame was
            // waiting.
            _ErrorMsg = "";
            _cardString = "";
            // The port is opened only on the first poll and stays open between polls. Buffers are
            // discarded only when opening, so bytes that arrive between polls accumulate.
            if (!_SerialPort.IsOpen)
            {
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
                    _SerialPort.DiscardInBuffer();
                    _SerialPort.DiscardOutBuffer();
                }
                catch
                {
                    _ErrorMsg = ErrorMessage.Error1;
                    return false;
                }
            }
            byte[] bufIn = new byte[13];
            // Reads only when a whole 13-byte frame is buffered; bytes 8–11 give the card number
            // as eight hex characters. With fewer bytes it returns false and leaves _ErrorMsg
            // empty, which tells "nothing yet" apart from Error1.
            if (_SerialPort.BytesToRead >= 13)
            {
                _SerialPort.Read(bufIn, 0, 13);
                _cardString = bufIn[8].ToString("X2") +
                bufIn[9].ToString("X2") +
                bufIn[10].ToString("X2") +
                bufIn[11].ToString("X2");
                // Returns with the port still open; CloseCardReader closes it.
                return true;
            }
            return false;
        }
        /// <summary>
        /// 开指纹仪
        /// </summary>
        public override bool OpenFingerReader()
        {
            // Waits up to 15 s for the reader to send one 509-byte frame and keeps its template as
            // hex. No acknowledgement is sent.
            _ErrorMsg = "";
            _fingerString = "";
            // SerialPort throws InvalidOperationException when PortName is set or Open is called
            // on an open port. If OpenCardReader left the port open, this attempt ends in Error1,
            // so CloseCardReader must be called first.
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
            DateTime st = DateTime.Now;
            byte[] bufIn = new byte[509];
            //临时延长读取时间
            int TimeOut = _Timeout;
            // The timeout is set to 15 s for the wait, giving time to present a finger, and
            // restored afterwards.
            _Timeout = 15;
            for (; !_Disposing; )
            {
                #region timeout
                DateTime et = DateTime.Now;
                TimeSpan st1 = et - st;
                if ((int)st1.TotalSeconds > _Timeout)
                {
                    _ErrorMsg = ErrorMessage.Error2;
                    _SerialPort.Close();
                    _Timeout = TimeOut;
                    return false;
                }
                #endregion
                // Nothing is read until the whole 509-byte frame has arrived.
                if (_SerialPort.BytesToRead >= 509)
                {
                    _SerialPort.Read(bufIn, 0, 509);
                    break;
                }
            }
            _Timeout = TimeOut;
            // When _Disposing ended the wait, this returns false with _fingerString empty and does
            // not close the port here.
            if (!_Disposing)
            {
                _SerialPort.Close();
                // Bytes 8 to 507 are kept: 500 bytes, i.e. 1000 hex characters. DownloadInfor pads
                // a template of this length to 1024 digits when sending it back.
                for (int i = 8; i < 508; i++)
                {
                    _fingerString = _fingerString + bufIn[i].ToString("X2");
                }
                return true;
            }
            else
                return false;
        }
#endregion
    }
}
