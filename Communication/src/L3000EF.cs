/*
 * Reads stored records from a device over a serial line, then writes a corrected clock back to it,
 * on a 9600-baud 8-N-1 port whose name and timeout come from the constructor. Both upload methods
 * open the port and send a wake-up byte. They then repeat 0x55 until a 9-byte header arrives and
 * take the device number and the 사인수_ count from it. After that they step through 9-byte replies,
 * requesting the first with 0x04 and each later one with 0x00. Upload_Record turns each reply into
 * a RecordModel in _Records, while Upload_DeviceNumber only reads past them. A reply whose byte 1
 * is 0xFF ends either method by writing the clock as five BCD bytes, and results and failures come
 * back through the inherited _DeviceNumber, _Records and _ErrorMsg fields, which each call resets
 * first.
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
    /// Both methods share one _SerialPort and open and close it themselves, so calls on the same
    /// instance must not overlap. Every return after a successful Open closes the port first.
    /// </summary>
    public class L3000EF : CommService, IL3000EF
    {
        public L3000EF()
        {

        }

        /// <summary>
        /// Only the port name and the timeout in seconds vary, since the baud rate is fixed here.
        /// The SerialPort is created but not configured or opened until an upload method runs.
        /// </summary>
        public L3000EF(string PortName, int Timeout)
        {
            _PortName = PortName;
            _Timeout = Timeout;
            _BaudRate = 9600;
            _SerialPort = new SerialPort();
        }

        /// <summary>
        /// Stamps every stored record with CorrectionTime as Create_Time, and the same
        /// CorrectionTime, advanced by the seconds spent since the wake-up, is what gets written
        /// back as the device clock. Returns true after the 0xFF end reply is handled or when
        /// _Disposing stops the loops. Returns false with _ErrorMsg set on a failed open, a
        /// timeout, a zero count, too many replies or an exception.
        /// </summary>
        public override bool Upload_Record(DateTime CorrectionTime)
        {
            _ErrorMsg = "";
            _DeviceNumber = "";
            // The list is replaced before the port is touched, so no records from an earlier call
            // survive. Records read before a later failure in this call do stay in the list.
            _Records = new System.Collections.Generic.List<RecordModel>();

            string _SignID = "";
            string _PatrolTime = "";
            string _EventID = "";
            try
            {
                // Port settings are applied on every call, so a changed _PortName takes effect on
                // the next one. Any exception from setting them or from Open is reported as Error1
                // and no Close is attempted, because nothing was opened.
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
                // Stale bytes left from an earlier session are dropped so the 9-byte framing below
                // lines up with replies to this call.
                _SerialPort.DiscardInBuffer();
                _SerialPort.DiscardOutBuffer();
                //응답 시간 보정
                DateTime dt1 = DateTime.Now;

                // dt1 is taken before this first write, so the 920 ms pause and everything after
                // it count toward the clock correction sent at the end.
                byte[] _Bytes = new byte[] { 0x30 };
                _SerialPort.Write(_Bytes, 0, 1);
                Thread.Sleep(920);

                // Anything the device sent during the pause is thrown away, so only bytes arriving
                // after the following 0x55 can fill a header.
                _SerialPort.DiscardInBuffer();

                _Bytes[0] = 0x55;
                _SerialPort.Write(_Bytes, 0, 1);
                Thread.Sleep(20);

                DateTime dt2 = DateTime.Now;
                // The header deadline runs from dt2 and is never reset while retrying. Because
                // elapsed seconds are truncated to int, a _Timeout of 3 trips only once 4 whole
                // seconds have passed.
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
                        // Bytes 1 and 2 become four hex digits, for example 0x12 and 0x0A give
                        // "120A".
                        _DeviceNumber = _Bytes[1].ToString("X2").Trim() + _Bytes[2].ToString("X2").Trim();
                        string 사인수 = _Bytes[4].ToString("X2").Trim() + _Bytes[5].ToString("X2").Trim() + _Bytes[6].ToString("X2").Trim();
                        // Bytes 4 to 6 are read as one 24-bit hex value and divided by 8 with
                        // integer division. For example 0x00, 0x01, 0x40 is 0x140 = 320, giving
                        // 40, while any value below 8 gives 0 and fails with Error3.
                        int 사인수_ = int.Parse(사인수, System.Globalization.NumberStyles.HexNumber) / 8;
                        if (사인수_ == 0)
                        {
                            _ErrorMsg = ErrorMessage.Error3;
                            _SerialPort.Close();
                            return (false);
                        }

                        // RecordCount is the number of data replies read so far. It is checked
                        // against 사인수_ so a device that keeps sending past its announced total is
                        // stopped.
                        int RecordCount = 0;

                        while (!_Disposing)
                        {
                            if (RecordCount == 0)
                            {
                                // The first request reuses the header array to send 0x04. Its
                                // reply is stored as a record without the 0xFF end check that
                                // later replies get, so whatever arrives first is always kept.
                                _Bytes[0] = 0x04;
                                _SerialPort.Write(_Bytes, 0, 1);
                                dt2 = DateTime.Now;
                                // Spins without sleeping until 9 bytes are buffered. This deadline
                                // compares unrounded seconds, so it trips as soon as _Timeout is
                                // exceeded, and a set _Disposing also ends the wait.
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

                                // Bytes 5 to 8 become the eight-hex-digit Sign_ID, for example
                                // 0x00, 0x1A, 0x2B, 0x3C give "001A2B3C".
                                _SignID = _Bytes[5].ToString("X2").Trim() + _Bytes[6].ToString("X2").Trim() + _Bytes[7].ToString("X2").Trim() + _Bytes[8].ToString("X2").Trim();
                                // The timestamp is built as text from BCD bytes: byte 3 is the
                                // day, byte 2 the hour and byte 1 the minute, with the current
                                // year assumed. The month is the low nibble of byte 4 read as
                                // binary, so nibble C becomes "12". For bytes 1 to 4 of 0x30,
                                // 0x14, 0x25, 0x27 the text is "<year>-07-25 14:30:00".
                                _PatrolTime =
                                    DateTime.Now.Year.ToString("D4")
                                    + "-" + int.Parse(_Bytes[4].ToString("X2").Substring(1, 1), System.Globalization.NumberStyles.HexNumber).ToString("D2")
                                    + "-" + _Bytes[3].ToString("X2").Trim()
                                    + " " + _Bytes[2].ToString("X2").Trim() + ":" + _Bytes[1].ToString("X2").Trim() + ":00";
                                
                                // If the text is not a valid date, such as a day byte of 0x32 or a
                                // month nibble of 0, _PatrolTime is stored unchanged. A month
                                // later than the current one is taken to be last year, so a
                                // month-12 record read in January moves back one year and is
                                // re-formatted.
                                if (DateTime.TryParse(_PatrolTime, out _Time))
                                {
                                    if (_Time.Month > DateTime.Now.Month)
                                    {
                                        _Time = _Time.AddYears(-1);
                                        _PatrolTime = _Time.ToString("yyyy-MM-dd HH:mm:ss");
                                    }
                                    
                                }

                                // Event_ID is the high nibble of byte 4 written as two hex digits,
                                // so 0x27 gives "02". The same byte therefore carries both the
                                // event and the month.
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

                                // The callback receives the total 사인수_ on every record, not the
                                // running RecordCount.
                                if (showProgress != null)
                                    showProgress(사인수_);
                            }
                            else
                            {
                                // Each later reply is requested with 0x00 and gets its own
                                // deadline, because dt2 is reset before every wait.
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
                                // Byte 1 equal to 0xFF marks the end of the data, and this frame
                                // is not stored. This is the only path that returns true while
                                // _Disposing stays false.
                                if (_Bytes[1].ToString("X2").Trim() == "FF")
                                {
                                    //시간 맞추기
                                    span = DateTime.Now - dt1;
                                    // The clock sent is CorrectionTime plus the seconds elapsed
                                    // since dt1, so the wake-up and the whole transfer are added.
                                    // With 12.5 s elapsed, 10:00:00 becomes 10:00:12.5 and minute
                                    // 0 is sent.
                                    DateTime st = CorrectionTime.AddSeconds(span.TotalSeconds);
                                    // Each field becomes BCD by parsing its decimal text as hex,
                                    // so minute 45 gives "45", read as 0x45. Bytes go out minute,
                                    // hour, day, month, year with 20 ms gaps. For the year the
                                    // byte cast keeps only the low byte, so 2031 becomes 0x2031
                                    // and then 0x31.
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

                                // Counted only after the 0xFF test, so the end reply never counts.
                                // With 사인수_ = 40 the 41st data reply fails with Error4, and the 40
                                // records already added remain in _Records.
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
                        // With fewer than 9 bytes buffered, any partial reply is dropped and 0x55
                        // is sent again every 20 ms. This repeats until a whole header is buffered
                        // within one pass or the deadline from dt2 passes.
                        _SerialPort.DiscardInBuffer();
                        _Bytes[0] = 0x55;
                        _SerialPort.Write(_Bytes, 0, 1);
                        Thread.Sleep(20);
                    }
                }
                // Reached only after _Disposing is set: the port is closed and true is returned
                // with whatever records were read.
                Thread.Sleep(100);
                _SerialPort.Close();
                return (true);
            }
            catch
            {
                // Any exception raised after Open, such as one from the port during a read or
                // write, ends here as Error8 with the port closed.
                _ErrorMsg = ErrorMessage.Error8;
                _SerialPort.Close();
                return false;
            }
        }

        /// <summary>
        /// Runs the same handshake and request sequence as Upload_Record but keeps no records. Its
        /// outputs are _DeviceNumber from the header and the clock write at the end. It still reads
        /// every data reply to reach the 0xFF end marker, so it takes as long as a full upload and
        /// can fail with Error4 the same way.
        /// </summary>
        public override bool Upload_DeviceNumber()
        {
            _ErrorMsg = "";
            _DeviceNumber = "";
            _Records = new System.Collections.Generic.List<RecordModel>();
            try
            {
                // Configured and opened as in Upload_Record, with any failure here reported as
                // Error1.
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

                // Same 0x30 wake-up byte and 920 ms pause as Upload_Record, with dt1 again marking
                // the start of the clock correction.
                byte[] _Bytes = new byte[] { 0x30 };
                _SerialPort.Write(_Bytes, 0, 1);
                Thread.Sleep(920);

                _SerialPort.DiscardInBuffer();

                _Bytes[0] = 0x55;
                _SerialPort.Write(_Bytes, 0, 1);
                Thread.Sleep(20);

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
                        // The device number is the only header value kept; 사인수_ below serves only
                        // as the upper bound on replies.
                        _DeviceNumber = _Bytes[1].ToString("X2").Trim() + _Bytes[2].ToString("X2").Trim();
                        string 사인수 = _Bytes[4].ToString("X2").Trim() + _Bytes[5].ToString("X2").Trim() + _Bytes[6].ToString("X2").Trim();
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
                                // The first reply after 0x04 is read and counted but discarded. It
                                // is the frame Upload_Record would store as its first record.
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
                                // Same 0xFF end test, and reaching it is the only purpose of
                                // walking through the replies.
                                if (_Bytes[1].ToString("X2").Trim() == "FF")
                                {
                                    //시간 맞추기
                                    span = DateTime.Now - dt1;
                                    // The clock comes from the inherited _ServerTime instead of a
                                    // parameter, plus the seconds since dt1. It is sent as BCD
                                    // bytes in the same minute-to-year order.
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
                                // Same overrun guard: more data replies than 사인수_ fail with
                                // Error4. Since no records are kept, only _DeviceNumber is left
                                // from the failed call.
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
                        // Partial input is dropped and 0x55 re-sent, as in Upload_Record, under
                        // the same header deadline.
                        _SerialPort.DiscardInBuffer();
                        _Bytes[0] = 0x55;
                        _SerialPort.Write(_Bytes, 0, 1);
                        Thread.Sleep(20);
                    }
                }
                // Only reached when _Disposing ends the loops; the port is closed and true is
                // returned without a clock write.
                Thread.Sleep(100);
                _SerialPort.Close();
                return (true);
            }
            catch
            {
                // Exceptions after Open end as Error8 with the port closed, and _DeviceNumber may
                // already hold the header value.
                _ErrorMsg = ErrorMessage.Error8;
                _SerialPort.Close();
                return false;
            }
        }
    }
}
