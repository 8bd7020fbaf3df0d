/*
 * Reads patrol records and the device number from a reader over a serial port, and writes a device
 * number to it. Every public operation opens the port, sends wake bytes, exchanges a fixed byte
 * protocol and closes the port again before returning. Failures return false and leave the reason
 * in _ErrorMsg. Upload_Record first calls Upload_DeviceNumber, so one record upload opens and
 * closes the port twice. Each record becomes a RecordModel in _Records.
 */
using ICommunication;
using System;
using System.Collections.Generic;
using System.IO.Ports;

namespace Communication
{
    /// <summary>
    /// 红外通信
    /// </summary>
    public class L9000D : CommService, IL9000D
    {
        public L9000D() { }

        /// <summary>
        /// The baud rate is fixed at 9600; the port name and the other line settings are applied to
        /// the port each time it is opened.
        /// </summary>
        public L9000D(string PortName, int Timeout)
        {
            _PortName = PortName;
            _Timeout = Timeout;
            _BaudRate = 9600;
            _SerialPort = new SerialPort();
        }

        /// <summary>
        /// Reply buffer filled by ReadBytes and read by Upload_Record after each call.
        /// </summary>
        byte[] _bytesRead;

        /// <summary>
        /// Turns hex text into bytes two digits at a time and expects text of even length, e.g.
        /// "CC77" gives { 0xCC, 0x77 }.
        /// </summary>
        private byte[] StringToBytes(string ML)
        {
            byte[] result = new byte[ML.Length / 2];
            int j = 0;
            int i = 0;
            while (ML.Length > 0)
            {
                i = int.Parse(ML.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                result[j] = (byte)i;
                ML = ML.Substring(2, ML.Length - 2);
                j = j + 1;

            }
            return result;
        }

        /// <summary>
        /// Busy-polls the port until NumToRead bytes are waiting, then reads exactly that many into
        /// a fresh _bytesRead. It returns false on timeout or disposal, leaving the buffer all
        /// zeros. The elapsed seconds are truncated before the test, so with _Timeout 3 it gives up
        /// only once 4 whole seconds have passed.
        /// </summary>
        private bool ReadBytes(int NumToRead)
        {
            bool _Success = false;
            DateTime _Start = DateTime.Now;
            DateTime _Finish = DateTime.Now;
            _bytesRead = new byte[NumToRead];
            while (!_Disposing)
            {
                _Finish = DateTime.Now;
                if ((int)(_Finish - _Start).TotalSeconds > _Timeout)
                {
                    break;
                }
                if (_SerialPort.BytesToRead >= NumToRead)
                {
                    _SerialPort.Read(_bytesRead, 0, NumToRead);
                    _Success = true;
                    break;
                }
            }
            return _Success;
        }

        public override bool Upload_Record(DateTime CorrectionTime)
        {

            // Sets _DeviceNumber and opens and closes the port itself, so it must finish before
            // this method opens the port again.
            if (!Upload_DeviceNumber())
            {
                return false;
            }
            System.Threading.Thread.Sleep(500);
            // Cleared after the device-number step, so a failure there keeps that step's message.
            _ErrorMsg = "";
            _Records = new List<Models.RecordModel>();
            if (_DeviceNumber == "")
            {
                _ErrorMsg = ErrorMessage.Error10;
                return false;
            }
            string _Sign_ID = "";
            string _PatrolTime = "";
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
            bool _Success = false;
            int _PackageCount = 0;
            int packages = 0;
            _bytesRead = new byte[9];
            // The start time taken here covers the whole transfer and is used at the end to
            // advance the clock value sent to the device.
            DateTime _Start = DateTime.Now;
            DateTime _Finish = DateTime.Now;
            byte[] _buffer1 = new byte[] { 0xEE }; //上传数据头 EE
            byte[] _buffer = new byte[] { 0xFE };
            // Two 0xFE bytes and a long pause, after which anything already buffered is discarded
            // so the first reply read is the answer to the following 0xEE.
            _SerialPort.Write(_buffer, 0, 1);
            System.Threading.Thread.Sleep(60);
            _SerialPort.Write(_buffer, 0, 1);
            System.Threading.Thread.Sleep(900);
            _SerialPort.DiscardInBuffer();
            _SerialPort.DiscardOutBuffer();

            _SerialPort.Write(_buffer1, 0, 1);
            _Success = ReadBytes(9);
            if (!_Success)
            {
                _ErrorMsg = ErrorMessage.Error2;
                _SerialPort.Close();
                return false;
            }
            // _bytesRead[0]为0xEE,表示连接设备成功，可以上传数据
            if (_bytesRead[0] != _buffer1[0])
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }
            // Bytes 4 to 6 form a big-endian 24-bit length with 8 units per record, e.g. 00 00 28
            // gives 0x28 = 40, which is 5 records.
            string _token = _bytesRead[4].ToString("X2") + _bytesRead[5].ToString("X2") + _bytesRead[6].ToString("X2");
            _PackageCount = Convert.ToInt32(_token, 16) / 8;
            // Each pass sends 0xEE and expects one 9-byte record, which is echoed header, minute,
            // hour, day, month nibble and four ID bytes.
            while (!_Disposing)
            {

                if (packages >= _PackageCount)
                {

                    break;
                }
                //1. 上传数据头 EE
                _SerialPort.Write(_buffer1, 0, 1);
                //2.等待返回9个字节数据头和数据
                _Success = ReadBytes(9);
                if (!_Success)
                {
                    _ErrorMsg = ErrorMessage.Error2;
                    _SerialPort.Close();
                    return false;
                }
                //3.读取数据
                //数据头应为EE，例如 EE 0F 23 31 05 00 00 20 00 00 00 
                if (_bytesRead[0] != _buffer1[0])
                {
                    _ErrorMsg = ErrorMessage.Error9;
                    _SerialPort.Close();
                    return false;
                }
                DateTime _time = DateTime.Now;
                // The bytes are read as decimal digits through their hex text, e.g. 0x23 gives
                // "23". The month is the low nibble of byte 4, e.g. 0x05 gives "05". The year is
                // not sent and comes from the local clock.
                _PatrolTime = DateTime.Now.Year.ToString("D4") + "-" +   //年份
                Convert.ToInt32(_bytesRead[4].ToString("X2").Substring(1, 1), 16).ToString("D2") + "-" +  //月份
                    _bytesRead[3].ToString("X2").Trim() + " " +   //日
                    _bytesRead[2].ToString("X2").Trim() + ":" +         //小时
                    _bytesRead[1].ToString("X2").Trim() + ":00";    //分钟

                // If the assembled text does not parse, _PatrolTime keeps the raw string and is stored
                // as it stands.
                if (DateTime.TryParse(_PatrolTime, out _time))
                {
                    // A month later than the current one cannot be in this year, so the record is
                    // moved back one year.
                    if (_time.Month > DateTime.Now.Month)
                    {
                        _time = _time.AddYears(-1);
                        _PatrolTime = _time.ToString("yyyy-MM-dd HH:mm:ss");
                    }
                }
                // The sign ID is the four remaining bytes as eight hex characters, e.g. 00 00 20
                // 00 gives "00002000".
                _Sign_ID = _bytesRead[5].ToString("X2") +
                          _bytesRead[6].ToString("X2") +
                         _bytesRead[7].ToString("X2") +
                          _bytesRead[8].ToString("X2");
                // Create_Time gets the caller's value unchanged, because the elapsed-time
                // adjustment happens only after the loop.
                _Records.Add(new Models.RecordModel()
                {
                    Device_ID = _DeviceNumber,
                    Sign_ID = _Sign_ID,
                    Patrol_Time = _PatrolTime,
                    Create_Time = CorrectionTime
                });
                packages++;
                //进度条执行
                if (showProgress != null)
                {
                    // The total record count is passed on each call, not the number read so far.
                    showProgress(_PackageCount);
                }
            }
            // One more request after the last record; the reply must echo 0xEE with 0xFF in byte 1
            // as the end marker, otherwise the upload fails even though _Records is already
            // filled.
            _SerialPort.Write(_buffer1, 0, 1);
            _Success = ReadBytes(9);
            if (!_Success)
            {
                _ErrorMsg = ErrorMessage.Error2;
                _SerialPort.Close();
                return false;
            }
            if (_bytesRead[0] != _buffer1[0] || _bytesRead[1].ToString("X2") != "FF")
            {
                _ErrorMsg = ErrorMessage.Error9;
                _SerialPort.Close();
                return false;
            }
            _Finish = DateTime.Now;
            TimeSpan ts = _Finish - _Start;


            // The elapsed transfer time is added so the clock written back matches when it
            // arrives.
            CorrectionTime = CorrectionTime.AddSeconds(ts.TotalSeconds);
            string _sClock = CorrectionTime.ToString("yyMMddHHmm", System.Globalization.CultureInfo.InvariantCulture);
            _buffer = new byte[5];
            // Each two-digit decimal field is parsed as hex, giving BCD bytes, e.g. minutes "45"
            // become 0x45. They are sent as minute, hour, day, month and two-digit year.
            _buffer[0] = (byte)Convert.ToInt32(_sClock.Substring(8, 2), 16);
            _buffer[1] = (byte)Convert.ToInt32(_sClock.Substring(6, 2), 16);
            _buffer[2] = (byte)Convert.ToInt32(_sClock.Substring(4, 2), 16);
            _buffer[3] = (byte)Convert.ToInt32(_sClock.Substring(2, 2), 16);
            _buffer[4] = (byte)Convert.ToInt32(_sClock.Substring(0, 2), 16);
            _SerialPort.Write(_buffer, 0, _buffer.Length);
            // The pause lets the written bytes leave before the port is closed.
            System.Threading.Thread.Sleep(100);
            _SerialPort.Close();
            return true;
        }


        public override bool Download_DeviceInfor(string DeviceNumber)
        {
            _ErrorMsg = "";
            // The device number must be hex text of even length; it is converted before the port
            // opens, so bad text throws instead of setting _ErrorMsg.
            string _fString = "CC77CC77" + DeviceNumber;
            byte[] _buffer1 = StringToBytes(_fString);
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
            byte[] buffer = new byte[] { 0x30 };

            // Two 0x30 wake bytes 60 ms apart, the same wake sequence as Upload_DeviceNumber.
            _SerialPort.Write(buffer, 0, 1);
            System.Threading.Thread.Sleep(60);
            _SerialPort.Write(buffer, 0, 1);
            System.Threading.Thread.Sleep(60);
            //arduino读取时，一个字节一个字节的传
            for (int i = 0; i < _buffer1.Length; i++)
            {
                // Written one byte at a time with 10 ms gaps. No reply is read, so true means only
                // that the bytes were written.
                _SerialPort.Write(new byte[] { _buffer1[i] }, 0, 1);
                System.Threading.Thread.Sleep(10);
            }
            _SerialPort.Close();
            return true;

        }

        public override bool Upload_DeviceNumber()
        {
            _ErrorMsg = "";
            // Cleared first so a failed read leaves an empty number, which Upload_Record rejects.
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

            byte[] _bytesToWrite = new byte[] { 0x30 };
            _SerialPort.Write(_bytesToWrite, 0, 1);
            System.Threading.Thread.Sleep(60);
            _SerialPort.Write(_bytesToWrite, 0, 1);
            System.Threading.Thread.Sleep(60);
            _SerialPort.DiscardInBuffer();
            _SerialPort.DiscardOutBuffer();
            // This local array hides the field of the same name, so ReadBytes and Upload_Record
            // never see this reply.
            byte[] _bytesRead = new byte[64];
            byte[] _buffer = new byte[] { 0xbb, 0x66, 0xbb, 0x66 };
            for (int i = 0; i < _buffer.Length; i++)
            {
                //一个字节一个字节的写入，arduino只能这样读
                _SerialPort.Write(_buffer, i, 1);
                System.Threading.Thread.Sleep(10);
                // Any single waiting byte is dropped after each command byte, so these bytes are
                // not counted toward the 64-byte reply.
                if (_SerialPort.BytesToRead > 0)
                {
                    _SerialPort.ReadByte();
                }
            }

            DateTime _Start = DateTime.Now;
            DateTime _Finish = DateTime.Now;
            TimeSpan ts;
            // Waits for the whole 64-byte reply; as in ReadBytes, the truncated seconds must
            // exceed _Timeout before it gives up.
            do
            {
                _Finish = DateTime.Now;
                ts = _Finish - _Start;
                if ((int)ts.TotalSeconds > _Timeout)
                {
                    _ErrorMsg = ErrorMessage.Error2;
                    _SerialPort.Close();
                    return false;
                }
            }
            while (_SerialPort.BytesToRead < 64); //当串口缓冲区至少64个字节则读取串口缓冲区字节
            _SerialPort.Read(_bytesRead, 0, _bytesRead.Length);
            _SerialPort.Close();
            for (int i = 0; i < _bytesRead.Length; i++)
            {
                _DeviceNumber += _bytesRead[i].ToString("X2");
            }
            // The 64 bytes give 128 hex characters, and only the first 8 are kept, which are the
            // first four bytes, e.g. 12 34 56 78 gives "12345678".
            _DeviceNumber = _DeviceNumber.Substring(0, 8);
            return true;
        }



    }
}
