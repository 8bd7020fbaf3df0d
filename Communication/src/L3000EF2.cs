/*
 * Pulls stored records from a device over a 9600-baud 8-N-1 serial port and then sets the device
 * clock. The exchange matches L3000EF except for the wake-up, where this class sends 100 bytes of
 * 0x00 at 20 ms intervals and then waits 500 ms before the first 0x55. After a 9-byte header gives
 * the device number and the 사인수_ count, 0x04 requests the first reply and 0x00 each later one.
 * Upload_Record turns the replies into RecordModel entries, while Upload_DeviceNumber only steps
 * past them. A reply with byte 1 equal to 0xFF triggers the BCD clock write and a successful
 * return, and errors are reported through _ErrorMsg.
 */
using ICommunication;
using LOG;
using Models;
using System;
using System.IO.Ports;
using System.Threading;

namespace Communication
{
    /// <summary>
    /// Holds no state of its own beyond the inherited port, timeout and result fields. Both methods
    /// open and close _SerialPort themselves, so calls on one instance must run one at a time.
    /// </summary>
    public class L3000EF2 : CommService, IL3000EF2
    {
        public L3000EF2()
        {

        }

        /// <summary>
        /// Fixes the baud rate at 9600 and creates the SerialPort. Port name, framing and buffer
        /// sizes are applied only when an upload method opens it.
        /// </summary>
        public L3000EF2(string PortName, int Timeout)
        {
            _PortName = PortName;
            _Timeout = Timeout;
            _BaudRate = 9600;
            _SerialPort = new SerialPort();
        }

        /// <summary>
        /// Collects one RecordModel per data reply, each stamped with CorrectionTime as
        /// Create_Time, and finishes by writing CorrectionTime plus elapsed time to the device
        /// clock. Returns false with _ErrorMsg set when opening fails, a reply times out, the count
        /// is zero, too many replies arrive or an exception occurs. Returns true at the 0xFF reply
        /// or when _Disposing stops it.
        /// </summary>
        public override bool Upload_Record(DateTime CorrectionTime)
        {
            _ErrorMsg = "";
            _DeviceNumber = "";
            // A fresh list per call means a caller sees only this call's records. After a failure
            // the list keeps the records read before it.
            _Records = new System.Collections.Generic.List<RecordModel>();

            string _SignID = "";
            string _PatrolTime = "";
            string _EventID = "";
            try
            {
                // Failure to configure or open the port, for example when the port is in use,
                // returns Error1 without calling Close.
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
                // Both buffers are cleared so leftovers from an earlier exchange cannot be taken
                // for the header.
                _SerialPort.DiscardInBuffer();
                _SerialPort.DiscardOutBuffer();

                //응답 시간 보정
                DateTime dt1 = DateTime.Now;
                byte[] _Bytes = new byte[] { 0x00 };
                // About 2 s of 0x00 bytes followed by the 500 ms pause precede the 0x55, all after
                // dt1, so roughly 2.5 s is already counted toward the clock correction. If
                // _Disposing is set, the iterations neither write nor sleep, but the pause and the
                // 0x55 still follow.
                for (int i = 0; i < 100; i++)
                {
                    if (!_Disposing)
                    {
                        _SerialPort.Write(_Bytes, 0, 1);
                        Thread.Sleep(20);
                    }
                }
                Thread.Sleep(500);
                // Replies to the 0x00 bytes are discarded here so they cannot be read as part of
                // the header.
                _SerialPort.DiscardInBuffer();

                // Unlike L3000EF, no pause follows this 0x55, so polling starts at once.
                _Bytes[0] = 0x55;
                _SerialPort.Write(_Bytes, 0, 1);

                DateTime dt2 = DateTime.Now;
                // Polls for the header under a deadline from dt2 that is not reset between
                // retries. Truncating elapsed seconds to int means a _Timeout of 5 trips only
                // after 6 whole seconds.
                while (!_Disposing)
                {
                    TimeSpan span = DateTime.Now - dt2;
                    if ((int)span.TotalSeconds > _Timeout)
                    {
                        _ErrorMsg = ErrorMessage.Error2;
                        _SerialPort.Close();
                        return (false);
                    }

                    if (_SerialPort.BytesToRead >= 9)
                    {
                        _Bytes = new byte[9];
                        _SerialPort.Read(_Bytes, 0, 9);

                        // Bytes 1 and 2 form the device number, for example 0xA0 and 0x07 give
                        // "A007".
                        _DeviceNumber = _Bytes[1].ToString("X2").Trim() + _Bytes[2].ToString("X2").Trim();
                        string 사인수 = _Bytes[4].ToString("X2").Trim() + _Bytes[5].ToString("X2").Trim() + _Bytes[6].ToString("X2").Trim();
                        // Bytes 4 to 6 form a 24-bit hex number divided by 8 with the remainder
                        // dropped. For example 0x00, 0x00, 0x50 is 80, giving 10, and anything
                        // under 8 gives 0 and Error3.
                        int 사인수_ = int.Parse(사인수, System.Globalization.NumberStyles.HexNumber) / 8;
                        if (사인수_ == 0)
                        {
                            _ErrorMsg = ErrorMessage.Error3;
                            _SerialPort.Close();
                            return (false);
                        }

                        // Counts data replies; the first one is requested with 0x04 and every
                        // later one with 0x00.
                        int RecordCount = 0;

                        while (!_Disposing)
                        {
                            if (RecordCount == 0)
                            {
                                // The header array is reused to send 0x04. The reply is stored
                                // without the 0xFF end check, so the first frame is always
                                // recorded.
                                _Bytes[0] = 0x04;
                                _SerialPort.Write(_Bytes, 0, 1);
                                dt2 = DateTime.Now;
                                // A tight wait with no sleep until 9 bytes are buffered. Unrounded
                                // seconds are compared here, so the wait ends as soon as _Timeout
                                // is exceeded, or when _Disposing is set.
                                while (!_Disposing && _SerialPort.BytesToRead < 9)
                                {
                                    span = DateTime.Now - dt2;
                                    if (span.TotalSeconds > _Timeout)
                                    {
                                        _ErrorMsg = ErrorMessage.Error2;
                                        _SerialPort.Close();
                                        return (false);
                                    }
                                }
                                _Bytes = new byte[9];
                                _SerialPort.Read(_Bytes, 0, 9);

                                RecordCount++;

                                DateTime _Time;

                                // Bytes 5 to 8 give an eight-digit hex Sign_ID, for example 0x01,
                                // 0x02, 0x03, 0x04 give "01020304".
                                _SignID = _Bytes[5].ToString("X2").Trim() + _Bytes[6].ToString("X2").Trim() + _Bytes[7].ToString("X2").Trim() + _Bytes[8].ToString("X2").Trim();
                                // Day, hour and minute come from bytes 3, 2 and 1 as BCD text, and
                                // the month from the low nibble of byte 4 parsed as hex, with the
                                // current year. For bytes 1 to 4 of 0x05, 0x09, 0x18, 0x1B the
                                // text is "<year>-11-18 09:05:00", since nibble B is 11.
                                _PatrolTime =
                                    DateTime.Now.Year.ToString("D4")
                                    + "-" + int.Parse(_Bytes[4].ToString("X2").Substring(1, 1), System.Globalization.NumberStyles.HexNumber).ToString("D2")
                                    + "-" + _Bytes[3].ToString("X2").Trim()
                                    + " " + _Bytes[2].ToString("X2").Trim() + ":" + _Bytes[1].ToString("X2").Trim() + ":00";

                                // Unparseable text, such as minute byte 0x7A, leaves _PatrolTime
                                // as built. A parsed month after the current month is moved to the
                                // previous year, so month 11 read in March gets last year's year.
                                if (DateTime.TryParse(_PatrolTime, out _Time))
                                {
                                    if (_Time.Month > DateTime.Now.Month)
                                    {
                                        _Time = _Time.AddYears(-1);
                                        _PatrolTime = _Time.ToString("yyyy-MM-dd HH:mm:ss");
                                    }

                                }

                                // The high nibble of byte 4 becomes the two-hex-digit Event_ID, so
                                // 0x1B gives "01" while its low nibble supplied the month above.
                                _EventID = int.Parse(_Bytes[4].ToString("X2").Substring(0, 1), System.Globalization.NumberStyles.HexNumber).ToString("X2");

                                _Records.Add(
                                    new RecordModel()
                                    {
                                        Device_ID = _DeviceNumber
                                        , Sign_ID = _SignID
                                        , Patrol_Time = _PatrolTime
                                        , Create_Time = CorrectionTime
                                        , Event_ID = _EventID
                                    }
                                );

                                // The callback is passed the total 사인수_ each time, not the
                                // position of the current record.
                                if (showProgress != null)
                                    showProgress(사인수_);
                            }
                            else
                            {
                                // Later replies are requested with 0x00, and each gets a fresh
                                // deadline because dt2 is reset before the wait.
                                _Bytes[0] = 0x00;
                                _SerialPort.Write(_Bytes, 0, 1);
                                dt2 = DateTime.Now;
                                while (!_Disposing && _SerialPort.BytesToRead < 9)
                                {
                                    span = DateTime.Now - dt2;
                                    if (span.TotalSeconds > _Timeout)
                                    {
                                        _ErrorMsg = ErrorMessage.Error2;
                                        _SerialPort.Close();
                                        return (false);
                                    }
                                }
                                _Bytes = new byte[9];
                                _SerialPort.Read(_Bytes, 0, 9);

                                // A frame whose byte 1 is 0xFF ends the transfer and is not
                                // stored. This is the only true return while _Disposing is still
                                // false.
                                if (_Bytes[1].ToString("X2").Trim() == "FF")
                                {
                                    //시간 맞추기
                                    span = DateTime.Now - dt1;
                                    // CorrectionTime is advanced by the seconds since dt1, so the
                                    // 2.5 s wake-up and the transfer time are included. With 40 s
                                    // elapsed, 08:59:30 becomes 09:00:10 and minute 0 is sent.
                                    DateTime st = CorrectionTime.AddSeconds(span.TotalSeconds);
                                    // Decimal text parsed as hex yields BCD, so hour 23 is sent as
                                    // 0x23. Fields go minute, hour, day, month, year with 20 ms
                                    // gaps. The year keeps only its low byte after the cast, so
                                    // 2031 is sent as 0x31.
                                    _Bytes[0] = (byte)(int.Parse(st.Minute.ToString(), System.Globalization.NumberStyles.HexNumber));
                                    _SerialPort.Write(_Bytes, 0, 1);
                                    Thread.Sleep(20);
                                    _Bytes[0] = (byte)(int.Parse(st.Hour.ToString(), System.Globalization.NumberStyles.HexNumber));
                                    _SerialPort.Write(_Bytes, 0, 1);
                                    Thread.Sleep(20);
                                    _Bytes[0] = (byte)(int.Parse(st.Day.ToString(), System.Globalization.NumberStyles.HexNumber));
                                    _SerialPort.Write(_Bytes, 0, 1);
                                    Thread.Sleep(20);
                                    _Bytes[0] = (byte)(int.Parse(st.Month.ToString(), System.Globalization.NumberStyles.HexNumber));
                                    _SerialPort.Write(_Bytes, 0, 1);
                                    Thread.Sleep(20);
                                    _Bytes[0] = (byte)(int.Parse(st.Year.ToString(), System.Globalization.NumberStyles.HexNumber));
                                    _SerialPort.Write(_Bytes, 0, 1);
                                    _SerialPort.Close();
                                    return (true);
                                }

                                // Incremented after the end test, so the 0xFF frame is never
                                // counted. With 사인수_ = 10 an 11th data reply fails with Error4,
                                // and the ten stored records remain in _Records.
                                RecordCount++;

                                if (RecordCount > 사인수_)
                                {
                                    _ErrorMsg = ErrorMessage.Error4;
                                    _SerialPort.Close();
                                    return (false);
                                }

                                DateTime _Time;

                                _SignID = _Bytes[5].ToString("X2").Trim() + _Bytes[6].ToString("X2").Trim() + _Bytes[7].ToString("X2").Trim() + _Bytes[8].ToString("X2").Trim();
                                _PatrolTime =
                                    DateTime.Now.Year.ToString("D4")
                                    + "-" + int.Parse(_Bytes[4].ToString("X2").Substring(1, 1), System.Globalization.NumberStyles.HexNumber).ToString("D2")
                                    + "-" + _Bytes[3].ToString("X2").Trim()
                                    + " " + _Bytes[2].ToString("X2").Trim() + ":" + _Bytes[1].ToString("X2").Trim() + ":00";

                                if (DateTime.TryParse(_PatrolTime, out _Time))
                                {
                                    if (_Time.Month > DateTime.Now.Month)
                                    {
                                        _Time = _Time.AddYears(-1);
                                        _PatrolTime = _Time.ToString("yyyy-MM-dd HH:mm:ss");
                                    }
                                }

                                _EventID = int.Parse(_Bytes[4].ToString("X2").Substring(0, 1), System.Globalization.NumberStyles.HexNumber).ToString("X2");

                                _Records.Add(
                                    new RecordModel()
                                    {
                                        Device_ID = _DeviceNumber
                                        , Sign_ID = _SignID
                                        , Patrol_Time = _PatrolTime
                                        , Create_Time = CorrectionTime
                                        , Event_ID = _EventID
                                    }
                                );

                                if (showProgress != null)
                                    showProgress(사인수_);
                            }
                        }
                    }
                    else
                    {
                        // Partial header bytes are dropped and 0x55 is repeated every 20 ms until
                        // 9 bytes are buffered within one pass or the deadline passes.
                        _SerialPort.DiscardInBuffer();
                        _Bytes[0] = 0x55;
                        _SerialPort.Write(_Bytes, 0, 1);
                        Thread.Sleep(20);
                    }
                }
                // Reached only once _Disposing is set; closes the port and reports true with the
                // records gathered so far.
                Thread.Sleep(100);
                _SerialPort.Close();
                return (true);
            }
            catch
            {
                // Any exception after Open, such as a port read or write failure, is reported as
                // Error8 and the port is closed.
                _ErrorMsg = ErrorMessage.Error8;
                _SerialPort.Close();
                return false;
            }
        }

        /// <summary>
        /// Performs the full handshake and walks every data reply, keeping only _DeviceNumber from
        /// the header. It then sets the device clock from the inherited _ServerTime. It fails with
        /// Error2, Error3 or Error4 exactly where Upload_Record would.
        /// </summary>
        public override bool Upload_DeviceNumber()
        {
            _ErrorMsg = "";
            _DeviceNumber = "";
            _Records = new System.Collections.Generic.List<RecordModel>();
            try
            {
                // Same port setup as Upload_Record, and any failure to open returns Error1.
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
                _SerialPort.DiscardInBuffer();
                _SerialPort.DiscardOutBuffer();

                //응답 시간 보정
                DateTime dt1 = DateTime.Now;
                byte[] _Bytes = new byte[] { 0x00 };
                // The same 100-byte 0x00 wake-up and 500 ms pause as Upload_Record, counted from
                // dt1 toward the clock correction.
                for (int i = 0; i < 100; i++)
                {
                    if (!_Disposing)
                    {
                        _SerialPort.Write(_Bytes, 0, 1);
                        Thread.Sleep(20);
                    }
                }
                Thread.Sleep(500);
                _SerialPort.DiscardInBuffer();

                _Bytes[0] = 0x55;
                _SerialPort.Write(_Bytes, 0, 1);

                DateTime dt2 = DateTime.Now;
                while (!_Disposing)
                {
                    TimeSpan span = DateTime.Now - dt2;
                    if ((int)span.TotalSeconds > _Timeout)
                    {
                        _ErrorMsg = ErrorMessage.Error2;
                        _SerialPort.Close();
                        return (false);
                    }

                    if (_SerialPort.BytesToRead >= 9)
                    {
                        _Bytes = new byte[9];
                        _SerialPort.Read(_Bytes, 0, 9);

                        // The header's bytes 1 and 2 are the only data this method keeps.
                        _DeviceNumber = _Bytes[1].ToString("X2").Trim() + _Bytes[2].ToString("X2").Trim();
                        string 사인수 = _Bytes[4].ToString("X2").Trim() + _Bytes[5].ToString("X2").Trim() + _Bytes[6].ToString("X2").Trim();
                        // 사인수_ here only bounds how many data replies are accepted before Error4.
                        int 사인수_ = int.Parse(사인수, System.Globalization.NumberStyles.HexNumber) / 8;
                        if (사인수_ == 0)
                        {
                            _ErrorMsg = ErrorMessage.Error3;
                            _SerialPort.Close();
                            return (false);
                        }

                        int RecordCount = 0;

                        while (!_Disposing)
                        {
                            if (RecordCount == 0)
                            {
                                // The reply to 0x04 is read and counted but not kept.
                                _Bytes[0] = 0x04;
                                _SerialPort.Write(_Bytes, 0, 1);
                                dt2 = DateTime.Now;
                                while (!_Disposing && _SerialPort.BytesToRead < 9)
                                {
                                    span = DateTime.Now - dt2;
                                    if (span.TotalSeconds > _Timeout)
                                    {
                                        _ErrorMsg = ErrorMessage.Error2;
                                        _SerialPort.Close();
                                        return (false);
                                    }
                                }
                                _Bytes = new byte[9];
                                _SerialPort.Read(_Bytes, 0, 9);

                                RecordCount++;
                            }
                            else
                            {
                                _Bytes[0] = 0x00;
                                _SerialPort.Write(_Bytes, 0, 1);
                                dt2 = DateTime.Now;
                                while (!_Disposing && _SerialPort.BytesToRead < 9)
                                {
                                    span = DateTime.Now - dt2;
                                    if (span.TotalSeconds > _Timeout)
                                    {
                                        _ErrorMsg = ErrorMessage.Error2;
                                        _SerialPort.Close();
                                        return (false);
                                    }
                                }
                                _Bytes = new byte[9];
                                _SerialPort.Read(_Bytes, 0, 9);

                                // The 0xFF frame triggers the clock write and a true return, the
                                // only normal way out while _Disposing is false.
                                if (_Bytes[1].ToString("X2").Trim() == "FF")
                                {
                                    //시간 맞추기
                                    span = DateTime.Now - dt1;
                                    // Uses _ServerTime rather than a parameter, plus the seconds
                                    // since dt1, and sends it as BCD in minute-to-year order.
                                    DateTime st = _ServerTime.AddSeconds(span.TotalSeconds);
                                    _Bytes[0] = (byte)(int.Parse(st.Minute.ToString(), System.Globalization.NumberStyles.HexNumber));
                                    _SerialPort.Write(_Bytes, 0, 1);
                                    Thread.Sleep(20);
                                    _Bytes[0] = (byte)(int.Parse(st.Hour.ToString(), System.Globalization.NumberStyles.HexNumber));
                                    _SerialPort.Write(_Bytes, 0, 1);
                                    Thread.Sleep(20);
                                    _Bytes[0] = (byte)(int.Parse(st.Day.ToString(), System.Globalization.NumberStyles.HexNumber));
                                    _SerialPort.Write(_Bytes, 0, 1);
                                    Thread.Sleep(20);
                                    _Bytes[0] = (byte)(int.Parse(st.Month.ToString(), System.Globalization.NumberStyles.HexNumber));
                                    _SerialPort.Write(_Bytes, 0, 1);
                                    Thread.Sleep(20);
                                    _Bytes[0] = (byte)(int.Parse(st.Year.ToString(), System.Globalization.NumberStyles.HexNumber));
                                    _SerialPort.Write(_Bytes, 0, 1);
                                    _SerialPort.Close();
                                    return (true);
                                }

                                RecordCount++;

                                // Too many data replies fail with Error4, and only _DeviceNumber
                                // remains from the call.
                                if (RecordCount > 사인수_)
                                {
                                    _ErrorMsg = ErrorMessage.Error4;
                                    _SerialPort.Close();
                                    return (false);
                                }

                            }
                        }
                    }
                    else
                    {
                        // Drops partial input and re-sends 0x55, as in Upload_Record.
                        _SerialPort.DiscardInBuffer();
                        _Bytes[0] = 0x55;
                        _SerialPort.Write(_Bytes, 0, 1);
                        Thread.Sleep(20);
                    }
                }
                // Only reached when _Disposing ends the loops; returns true without having set the
                // clock.
                Thread.Sleep(100);
                _SerialPort.Close();
                return (true);
            }
            catch
            {
                // Exceptions after Open become Error8 with the port closed, and _DeviceNumber may
                // already be filled.
                _ErrorMsg = ErrorMessage.Error8;
                _SerialPort.Close();
                return false;
            }
        }
    }
}
