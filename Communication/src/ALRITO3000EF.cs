/*
 * Downloads patrol records from, and writes a device number to, a device reached through a USB
 * HID-to-UART bridge, using the SLABHIDTOUART wrapper for every I/O call. Each public operation
 * lists the attached bridges and opens them in turn. It configures and verifies 9600 baud, 8 data
 * bits, no parity, no flow control and 1 stop bit, then sets the timeouts. It writes a 0x30 byte,
 * waits, flushes, and runs a command exchange. The private read, write, clear and close helpers
 * all act on the single handle in m_hidUart, so they are only meaningful after an operation has
 * opened a device. Results go back through inherited fields: _ErrorMsg, _DeviceNumber and
 * _Records.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using Models;
using System.Threading;
using ICommunication;

namespace Communication
{
    /// <summary>
    /// Driver that overrides the CommService upload/download operations. It talks only through the
    /// HID bridge handle, not through the SerialPort it creates.
    /// </summary>
    public class ALRITO3000EF : CommService, ICommunication.ILHID3000EF, ICommunication.ICommService
    {
        #region usb
        #region property
        /// <summary>
        /// Handle of the currently opened bridge. HidUart_Open overwrites it for each device tried,
        /// and read, write, clear and close all use whatever handle it holds.
        /// </summary>
        IntPtr m_hidUart = IntPtr.Zero;
        /// <summary>
        /// Filled, together with m_version, by HidUart_GetPartNumber right after a device opens. A
        /// failure there stops the setup of that device.
        /// </summary>
        byte m_partNumber;
        byte m_version;

        #endregion

        #region method

        #endregion

        #endregion
        #region method

        public ALRITO3000EF()
        {

        }
        /// <summary>
        /// Stores the timeout, which read treats as seconds, and fixes the baud rate at 9600. The
        /// configuration step writes that rate to the bridge and then requires the bridge to report
        /// it back unchanged.
        /// </summary>
        public ALRITO3000EF(string PortName, int Timeout)
        {
            _Timeout = Timeout;
            _BaudRate = 9600;
            _SerialPort = new SerialPort();
        }
        /// <summary>
        /// Fills buffer with exactly Count bytes and returns true, or returns false once timeout
        /// seconds have passed. Bytes arrive in chunks of any size, and pos carries the fill
        /// position across chunks. For example, a 9-byte reply that arrives as 4 and then 5 bytes
        /// is stitched into buffer[0..8].
        /// </summary>
        private bool read(byte[] buffer, uint Count, uint timeout)
        {
            int res = SLABHIDTOUART.HID_UART_DEVICE_NOT_FOUND;
            uint numBytesRead = 0;
            uint readTimeoutms = 1000;
            uint pos = 0;
            byte[] buff = new byte[Count];

            // The deadline is checked before each read call, and each call may block for up to
            // readTimeoutms. The total wait can therefore exceed timeout by about one second.
            DateTime now = DateTime.Now;
            DateTime deadline = now.AddSeconds(timeout);
            while (true)
            {
                now = DateTime.Now;
                if (now > deadline)
                {
                    return false;
                }
                // Each call reads into the scratch array buff, and the loop copies only
                // numBytesRead bytes from it into the caller's buffer.
                res = SLABHIDTOUART.HidUart_Read(m_hidUart, buff, readTimeoutms, ref numBytesRead);

                // A timed-out read can still have delivered some bytes, so its data is copied just
                // like a successful read. Any other result code copies nothing and simply retries
                // until the deadline.
                if (res == SLABHIDTOUART.HID_UART_SUCCESS || res == SLABHIDTOUART.HID_UART_READ_TIMED_OUT)
                {
                    for (int i = 0; i < numBytesRead; i++)
                    {
                        buffer[pos] = buff[i];
                        pos++;
                        // Returns as soon as Count bytes are filled. Any further bytes in the same
                        // chunk are not copied.
                        if (pos == Count)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns true only if the handle is reported open and HidUart_Write returns success.
        /// Success is judged by the return code alone, and a failed open-state query counts as
        /// failure.
        /// </summary>
        private bool write(byte[] buffer, uint count)
        {
            bool open = false;
            int res = SLABHIDTOUART.HID_UART_DEVICE_NOT_FOUND;
            uint numBytesWritten = 0;
            if (SLABHIDTOUART.HidUart_IsOpened(m_hidUart, ref open) != SLABHIDTOUART.HID_UART_SUCCESS)
            {
                return false;
            }
            if (open)
            {
                res = SLABHIDTOUART.HidUart_Write(m_hidUart, buffer, count, ref numBytesWritten);

                if (res != SLABHIDTOUART.HID_UART_SUCCESS)
                {
                    return false;
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Discards the pending data in both the transmit and receive buffers of the bridge.
        /// </summary>
        private void clear()
        {
            SLABHIDTOUART.HidUart_FlushBuffers(m_hidUart, true, true);
        }
        private void close()
        {
            SLABHIDTOUART.HidUart_Close(m_hidUart);
        }
        /// <summary>
        /// Reads the device number and every stored record into _Records. It then writes a
        /// corrected clock to the device and returns true. It returns false with _ErrorMsg set if
        /// the exchange fails or no device gets through setup. CorrectionTime is the base for the
        /// clock written back and becomes Create_Time on each record.
        /// </summary>
        public override bool Upload_Record(DateTime CorrectionTime)
        {
            UInt32 readTimeouts = 0; //in ms
            UInt32 writeTimeouts = 2000; //in ms
            int res = SLABHIDTOUART.HID_UART_DEVICE_NOT_FOUND;
            const ushort VID = 0;
            const ushort PID = 0;
            UInt32 numDevices = 0;

            // Captured at entry so that the time spent enumerating, configuring and transferring
            // can be added to CorrectionTime before the clock is written.
            DateTime StartTime = DateTime.Now;
            // The outputs are reset so that a failed call never leaves the device number or
            // records from an earlier call behind.
            _ErrorMsg = "";
            _DeviceNumber = "";
            _Records = new List<RecordModel>();
            string SIGN_ID = "", datetime, eventCode;

            StringBuilder str = new StringBuilder(260);

            // If the device count cannot be read, the loop is skipped and the method ends with
            // Error22.
            if (SLABHIDTOUART.HidUart_GetNumDevices(ref numDevices, VID, PID) != SLABHIDTOUART.HID_UART_SUCCESS)
            {
            }
            else
            {
                // Devices are tried in order until one completes the exchange. A failure in
                // opening, configuration or timeout setup only moves on to the next device.
                for (UInt32 d = 0; d < numDevices; d++)                   // iterate through devices
                {
                    // The serial string lands in str but is not used further. Only the success of
                    // the call decides whether this device is tried.
                    if (SLABHIDTOUART.HidUart_GetString(d, VID, PID, str, SLABHIDTOUART.HID_UART_GET_SERIAL_STR) != SLABHIDTOUART.HID_UART_SUCCESS)
                    {
                        continue;
                    }
                    // From here each step runs only while res is still success, so the first
                    // failing step skips the rest of the setup for this device.
                    res = SLABHIDTOUART.HidUart_Open(ref m_hidUart, d, VID, PID);
                    if (res == SLABHIDTOUART.HID_UART_SUCCESS)
                    {
                        res = SLABHIDTOUART.HidUart_GetPartNumber(m_hidUart, ref m_partNumber, ref m_version);
                    }

                    byte parity = (byte)SLABHIDTOUART.HID_UART_PARITY.PARITY_NONE;
                    byte flowControl = (byte)SLABHIDTOUART.HID_UART_FLOW_CONTROL.FLOW_CONTROL_NONE;
                    byte dataBits = (byte)SLABHIDTOUART.HID_UART_NUMBER_DATA_BITS.DATA_BITS_8;
                    byte stopBits = (byte)SLABHIDTOUART.HID_UART_NUMBER_STOP_BITS.STOP_BITS_1;

                    if (res == SLABHIDTOUART.HID_UART_SUCCESS)
                    {
                        res = SLABHIDTOUART.HidUart_SetUartConfig(m_hidUart,
                            (UInt32)_BaudRate, dataBits, parity, flowControl, stopBits);
                    }

                    // verify UART configuration:
                    if (res == SLABHIDTOUART.HID_UART_SUCCESS)
                    {
                        UInt32 verifiedBaudRate = 0;
                        byte verifiedParity = 0;
                        byte verifiedFlowControl = 0;
                        byte verifiedDataBits = 0;
                        byte verifiedStopBits = 0;
                        // Reads back the configuration that was just set. Any field that differs
                        // from what was requested makes the code skip to the next device.
                        res = SLABHIDTOUART.HidUart_GetUartConfig(m_hidUart,
                            ref verifiedBaudRate,
                            ref verifiedDataBits,
                            ref verifiedParity,
                            ref verifiedFlowControl,
                            ref verifiedStopBits);
                        if (res == SLABHIDTOUART.HID_UART_SUCCESS)
                        {
                            if (verifiedBaudRate != _BaudRate ||
                                verifiedDataBits != dataBits ||
                                verifiedParity != parity ||
                                verifiedFlowControl != flowControl ||
                                verifiedStopBits != stopBits)
                            {
                                // Marks this device as failed before continuing, so no later step
                                // in this pass runs for it.
                                res = SLABHIDTOUART.HID_UART_INVALID_REQUEST_LENGTH;
                                continue;
                            }
                        }
                    }

                    if (res == SLABHIDTOUART.HID_UART_SUCCESS)
                    {
                        res = SLABHIDTOUART.HidUart_SetTimeouts(m_hidUart, readTimeouts, writeTimeouts);
                    }

                    // Upload tash or sign record
                    if (res == SLABHIDTOUART.HID_UART_SUCCESS)
                    {
                        byte[] buffer;
                        // Only if this first write succeeds is the command exchange attempted. A
                        // failed write falls through to the next device.
                        byte[] order = new byte[] { 0x30 };
                        // if start read device number and record count.
                        if (write(order, (uint)order.Length))
                        {
                            // The flush after the pause drops any bytes the device sent before the
                            // exchange begins. This way the first 9-byte read below starts at the
                            // start of a reply.
                            Thread.Sleep(900);
                            // need 200ms start, or error.
                            clear();
                            // When set, the exchange has failed. The method then closes the handle
                            // and returns false without trying any further device.
                            bool flag = false;     // error flag
                            int counter = 0;
                            int recordCount = 0;
                            // Each pass writes one command byte and then reads exactly one 9-byte
                            // reply. The loop ends only on the 0xFF end marker or on a failed
                            // write or read.
                            while (true)
                            {
                                if (counter == 0)
                                {
                                    order = new byte[] { 0x55 };    //Upload device number and record count order 
                                }
                                else if (counter == 1)
                                {
                                    order = new byte[] { 0x04 };    //Upload tash or sign record order 
                                }
                                else
                                {
                                    // Every pass after the first two sends 0x00 to get the next
                                    // 9-byte reply.
                                    order = new byte[] { 0x00 };
                                }
                                if (!write(order, (uint)order.Length))
                                {
                                    flag = true;
                                    _ErrorMsg = ErrorMessage.Error9;
                                    break;
                                }

                                Thread.Sleep(20);
                                buffer = new byte[9];
                                // _Timeout is passed as the read deadline in seconds.
                                if (!read(buffer, (uint)buffer.Length, (uint)_Timeout))
                                {
                                    flag = true;
                                    _ErrorMsg = ErrorMessage.Error2;
                                    break;
                                }
                                // The first reply holds the device number in bytes 1-2, as four
                                // hex digits: 0x12 and 0x34 give "1234". It also holds a 24-bit
                                // value in bytes 4-6, which is divided by 8.
                                if (counter == 0)
                                {
                                    string sn = buffer[4].ToString("X2").Trim() + buffer[5].ToString("X2").Trim() + buffer[6].ToString("X2").Trim();
                                    recordCount = int.Parse(sn, System.Globalization.NumberStyles.HexNumber);
                                    recordCount = recordCount / 8;
                                    _DeviceNumber = buffer[1].ToString("X2").Trim() + buffer[2].ToString("X2").Trim();
                                }
                                else
                                {
                                    // A reply whose byte 1 is 0xFF ends the record stream. The
                                    // device clock is then written and the call succeeds.
                                    if (buffer[1].ToString("X2").Trim() == "FF")
                                    {
                                        // data is finish. tag machine time correct here.
                                        TimeSpan ts1 = DateTime.Now - StartTime;
                                        // The elapsed time is added to the base time. For example,
                                        // if CorrectionTime is 10:00:00 and 7 seconds have passed,
                                        // 10:00:07 is written.
                                        DateTime dt = CorrectionTime.AddSeconds(ts1.TotalSeconds);
                                        string timestr = dt.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);

                                        order = new byte[1];
                                        // Parsing the two decimal digits as hex gives packed BCD:
                                        // minute 45 becomes byte 0x45 and minute 07 becomes 0x07.
                                        // The same rule applies to hour, day, month and the
                                        // two-digit year below.
                                        order[0] = (byte)(int.Parse(timestr.Substring(10, 2), System.Globalization.NumberStyles.HexNumber));    //Minute
                                        if (!write(order, (uint)order.Length))
                                        {
                                            flag = true;
                                            _ErrorMsg = ErrorMessage.Error9;
                                            break;
                                        }

                                        Thread.Sleep(20);
                                        // The clock fields are sent one byte per write, 20 ms
                                        // apart, in the fixed order minute, hour, day, month,
                                        // year. A failed write leaves the while loop through
                                        // break.
                                        order[0] = (byte)(int.Parse(timestr.Substring(8, 2), System.Globalization.NumberStyles.HexNumber));     //Hour
                                        if (!write(order, (uint)order.Length))
                                        {
                                            flag = true;
                                            _ErrorMsg = ErrorMessage.Error9;
                                            break;
                                        }

                                        Thread.Sleep(20);
                                        order[0] = (byte)(int.Parse(timestr.Substring(6, 2), System.Globalization.NumberStyles.HexNumber));     //Day
                                        if (!write(order, (uint)order.Length))
                                        {
                                            flag = true;
                                            _ErrorMsg = ErrorMessage.Error9;
                                            break;
                                        }

                                        Thread.Sleep(20);
                                        order[0] = (byte)(int.Parse(timestr.Substring(4, 2), System.Globalization.NumberStyles.HexNumber));     //Month
                                        if (!write(order, (uint)order.Length))
                                        {
                                            flag = true;
                                            _ErrorMsg = ErrorMessage.Error9;
                                            break;
                                        }

                                        Thread.Sleep(20);
                                        order[0] = (byte)(int.Parse(timestr.Substring(2, 2), System.Globalization.NumberStyles.HexNumber));     //Year
                                        if (!write(order, (uint)order.Length))
                                        {
                                            flag = true;
                                            _ErrorMsg = ErrorMessage.Error9;
                                            break;
                                        }

                                        // The handle is closed before returning true, so _Records
                                        // and _DeviceNumber now hold the finished result.
                                        close();

                                        return true;
                                    }

                                    DateTime currentTime = DateTime.Now;
                                    // The sign ID is bytes 5-8 written as eight hex digits. For
                                    // example, 0x00 0x12 0xAB 0x34 gives "0012AB34".
                                    SIGN_ID = buffer[5].ToString("X2").Trim() + buffer[6].ToString("X2").Trim() + buffer[7].ToString("X2").Trim() + buffer[8].ToString("X2").Trim();
                                    // The timestamp is built from BCD bytes, with byte 1 as
                                    // minute, byte 2 as hour and byte 3 as day, each printed as
                                    // hex so that 0x23 reads as "23". The month is the low nibble
                                    // of byte 4: for 0x2B, that nibble is 0xB, which gives "11".
                                    // The year comes from the current clock.
                                    datetime = DateTime.Now.Year.ToString("D4") + "-"
                                        + int.Parse(buffer[4].ToString("X2").Substring(1, 1), System.Globalization.NumberStyles.HexNumber).ToString("D2") + "-"
                                        + buffer[3].ToString("X2").Trim() + " "
                                        + buffer[2].ToString("X2").Trim() + ":"
                                        + buffer[1].ToString("X2").Trim() + ":00";
                                    // The record carries no year. If the parsed month is later
                                    // than the current month, the record is taken to be from last
                                    // year. For example, a December record read in January gets
                                    // the previous year. If parsing fails, datetime keeps the
                                    // string exactly as built.
                                    if (DateTime.TryParse(datetime, out currentTime))
                                    {
                                        if (currentTime.Month > DateTime.Now.Month)
                                        {
                                            currentTime = currentTime.AddYears(-1);
                                            datetime = currentTime.ToString("yyyy-MM-dd HH:mm:ss");
                                        }
                                    }
                                    // The event code is the high nibble of byte 4, written in
                                    // decimal: 0x2B gives "2".
                                    eventCode = int.Parse(buffer[4].ToString("X2").Substring(0, 1), System.Globalization.NumberStyles.HexNumber).ToString();
                                    // Each record carries the device number from the first reply
                                    // and the uncorrected CorrectionTime as Create_Time.
                                    _Records.Add(new RecordModel { Device_ID = _DeviceNumber, Sign_ID = SIGN_ID, Patrol_Time = datetime, Create_Time = CorrectionTime, Event_ID = eventCode });
                                }
                                counter++;
                            }
                            if (flag)
                            {
                                // The error message is kept if one was already set, and Error9 is
                                // used only as a fallback.
                                if (_ErrorMsg == "") _ErrorMsg = ErrorMessage.Error9;
                                close();
                                return false;
                            }
                        }
                    }

                }
            }

            // Reached when no device could be set up or started. The result is always false with
            // Error22.
            close();
            _ErrorMsg = ErrorMessage.Error22;
            return false;
        }
        /// <summary>
        /// Runs the same device search, setup and record exchange as Upload_Record, with the same
        /// outputs and error codes. The only difference is that the inherited _ServerTime is the
        /// base for the corrected clock and the Create_Time of each record.
        /// </summary>
        public override bool Upload_DeviceNumber()
        {
            UInt32 readTimeouts = 0; //in ms
            UInt32 writeTimeouts = 2000; //in ms
            int res = SLABHIDTOUART.HID_UART_DEVICE_NOT_FOUND;
            const ushort VID = 0;
            const ushort PID = 0;
            UInt32 numDevices = 0;

            // The elapsed time since this point is added to _ServerTime before the clock is
            // written back.
            DateTime StartTime = DateTime.Now;
            _ErrorMsg = "";
            _DeviceNumber = "";
            _Records = new List<RecordModel>();
            string SIGN_ID = "", datetime, eventCode;

            StringBuilder str = new StringBuilder(260);

            if (SLABHIDTOUART.HidUart_GetNumDevices(ref numDevices, VID, PID) != SLABHIDTOUART.HID_UART_SUCCESS)
            {
            }
            else
            {
                // Devices are tried in order. Failing setup steps move on to the next device, just
                // as in Upload_Record.
                for (UInt32 d = 0; d < numDevices; d++)                   // iterate through devices
                {
                    if (SLABHIDTOUART.HidUart_GetString(d, VID, PID, str, SLABHIDTOUART.HID_UART_GET_SERIAL_STR) != SLABHIDTOUART.HID_UART_SUCCESS)
                    {
                        continue;
                    }
                    res = SLABHIDTOUART.HidUart_Open(ref m_hidUart, d, VID, PID);
                    if (res == SLABHIDTOUART.HID_UART_SUCCESS)
                    {
                        res = SLABHIDTOUART.HidUart_GetPartNumber(m_hidUart, ref m_partNumber, ref m_version);
                    }

                    byte parity = (byte)SLABHIDTOUART.HID_UART_PARITY.PARITY_NONE;
                    byte flowControl = (byte)SLABHIDTOUART.HID_UART_FLOW_CONTROL.FLOW_CONTROL_NONE;
                    byte dataBits = (byte)SLABHIDTOUART.HID_UART_NUMBER_DATA_BITS.DATA_BITS_8;
                    byte stopBits = (byte)SLABHIDTOUART.HID_UART_NUMBER_STOP_BITS.STOP_BITS_1;

                    if (res == SLABHIDTOUART.HID_UART_SUCCESS)
                    {
                        res = SLABHIDTOUART.HidUart_SetUartConfig(m_hidUart,
                            (UInt32)_BaudRate, dataBits, parity, flowControl, stopBits);
                    }

                    // verify UART configuration:
                    if (res == SLABHIDTOUART.HID_UART_SUCCESS)
                    {
                        UInt32 verifiedBaudRate = 0;
                        byte verifiedParity = 0;
                        byte verifiedFlowControl = 0;
                        byte verifiedDataBits = 0;
                        byte verifiedStopBits = 0;
                        res = SLABHIDTOUART.HidUart_GetUartConfig(m_hidUart,
                            ref verifiedBaudRate,
                            ref verifiedDataBits,
                            ref verifiedParity,
                            ref verifiedFlowControl,
                            ref verifiedStopBits);
                        if (res == SLABHIDTOUART.HID_UART_SUCCESS)
                        {
                            // A configuration that reads back differently skips this device.
                            if (verifiedBaudRate != _BaudRate ||
                                verifiedDataBits != dataBits ||
                                verifiedParity != parity ||
                                verifiedFlowControl != flowControl ||
                                verifiedStopBits != stopBits)
                            {
                                res = SLABHIDTOUART.HID_UART_INVALID_REQUEST_LENGTH;
                                continue;
                            }
                        }
                    }

                    if (res == SLABHIDTOUART.HID_UART_SUCCESS)
                    {
                        res = SLABHIDTOUART.HidUart_SetTimeouts(m_hidUart, readTimeouts, writeTimeouts);
                    }

                    // Upload tash or sign record
                    if (res == SLABHIDTOUART.HID_UART_SUCCESS)
                    {
                        byte[] buffer;
                        byte[] order = new byte[] { 0x30 };
                        // if start read device number and record count.
                        if (write(order, (uint)order.Length))
                        {
                            // The pause and flush align the first 9-byte reply read below, just as
                            // in Upload_Record.
                            Thread.Sleep(900);
                            // need 200ms start, or error.
                            clear();
                            bool flag = false;     // error flag
                            int counter = 0;
                            int recordCount = 0;
                            // One command byte is sent and one 9-byte reply read per pass, until
                            // the 0xFF end marker or a failed write or read.
                            while (true)
                            {
                                if (counter == 0)
                                {
                                    order = new byte[] { 0x55 };    //Upload device number and record count order 
                                }
                                else  if (counter == 1)
                                {
                                    order = new byte[] { 0x04 };    //Upload tash or sign record order 
                                }
                                else 
                                {
                                    order = new byte[] { 0x00 };
                                }
                                if (!write(order, (uint)order.Length))
                                {
                                    flag = true;
                                    _ErrorMsg = ErrorMessage.Error9;
                                    break;
                                }

                                Thread.Sleep(20);
                                buffer = new byte[9];
                                if (!read(buffer, (uint)buffer.Length, (uint)_Timeout))
                                {
                                    flag = true;
                                    _ErrorMsg = ErrorMessage.Error2;
                                    break;
                                }
                                // The first reply supplies the device number from bytes 1-2 as
                                // four hex digits.
                                if (counter == 0)
                                {
                                    string sn = buffer[4].ToString("X2").Trim() + buffer[5].ToString("X2").Trim() + buffer[6].ToString("X2").Trim();
                                    recordCount = int.Parse(sn, System.Globalization.NumberStyles.HexNumber);
                                    recordCount = recordCount / 8;
                                    _DeviceNumber = buffer[1].ToString("X2").Trim() + buffer[2].ToString("X2").Trim();
                                }
                                else
                                {
                                    // A byte 1 of 0xFF ends the stream and triggers the clock
                                    // write.
                                    if (buffer[1].ToString("X2").Trim() == "FF")
                                    {
                                        // data is finish. tag machine time correct here.
                                        TimeSpan ts1 = DateTime.Now - StartTime;
                                        // The clock written is _ServerTime plus the time elapsed
                                        // since StartTime, sent as BCD bytes.
                                        DateTime dt = _ServerTime.AddSeconds(ts1.TotalSeconds);
                                        string timestr = dt.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);

                                        order = new byte[1];
                                        // The fields go out as minute, hour, day, month and year,
                                        // one BCD byte per write, 20 ms apart.
                                        order[0] = (byte)(int.Parse(timestr.Substring(10, 2), System.Globalization.NumberStyles.HexNumber));    //Minute
                                        if (!write(order, (uint)order.Length))
                                        {
                                            flag = true;
                                            _ErrorMsg = ErrorMessage.Error9;
                                            break;
                                        }

                                        Thread.Sleep(20);
                                        order[0] = (byte)(int.Parse(timestr.Substring(8, 2), System.Globalization.NumberStyles.HexNumber));     //Hour
                                        if (!write(order, (uint)order.Length))
                                        {
                                            flag = true;
                                            _ErrorMsg = ErrorMessage.Error9;
                                            break;
                                        }

                                        Thread.Sleep(20);
                                        order[0] = (byte)(int.Parse(timestr.Substring(6, 2), System.Globalization.NumberStyles.HexNumber));     //Day
                                        if (!write(order, (uint)order.Length))
                                        {
                                            flag = true;
                                            _ErrorMsg = ErrorMessage.Error9;
                                            break;
                                        }

                                        Thread.Sleep(20);
                                        order[0] = (byte)(int.Parse(timestr.Substring(4, 2), System.Globalization.NumberStyles.HexNumber));     //Month
                                        if (!write(order, (uint)order.Length))
                                        {
                                            flag = true;
                                            _ErrorMsg = ErrorMessage.Error9;
                                            break;
                                        }

                                        Thread.Sleep(20);
                                        order[0] = (byte)(int.Parse(timestr.Substring(2, 2), System.Globalization.NumberStyles.HexNumber));     //Year
                                        if (!write(order, (uint)order.Length))
                                        {
                                            flag = true;
                                            _ErrorMsg = ErrorMessage.Error9;
                                            break;
                                        }

                                        // The handle is closed and true is returned once all five
                                        // clock bytes have been written.
                                        close();

                                        return true;
                                    }

                                    DateTime currentTime = DateTime.Now;
                                    SIGN_ID = buffer[5].ToString("X2").Trim() + buffer[6].ToString("X2").Trim() + buffer[7].ToString("X2").Trim() + buffer[8].ToString("X2").Trim();
                                    // The timestamp is decoded as in Upload_Record: BCD minute,
                                    // hour and day, the month from the low nibble of byte 4, and
                                    // the current year.
                                    datetime = DateTime.Now.Year.ToString("D4") + "-"
                                        + int.Parse(buffer[4].ToString("X2").Substring(1, 1), System.Globalization.NumberStyles.HexNumber).ToString("D2") + "-"
                                        + buffer[3].ToString("X2").Trim() + " "
                                        + buffer[2].ToString("X2").Trim() + ":"
                                        + buffer[1].ToString("X2").Trim() + ":00";
                                    // A month later than the current one moves the record back one
                                    // year.
                                    if (DateTime.TryParse(datetime, out currentTime))
                                    {
                                        if (currentTime.Month > DateTime.Now.Month)
                                        {
                                            currentTime = currentTime.AddYears(-1);
                                            datetime = currentTime.ToString("yyyy-MM-dd HH:mm:ss");
                                        }
                                    }
                                    eventCode = int.Parse(buffer[4].ToString("X2").Substring(0, 1), System.Globalization.NumberStyles.HexNumber).ToString();
                                    // Create_Time is _ServerTime itself, not the elapsed-adjusted
                                    // value.
                                    _Records.Add(new RecordModel { Device_ID = _DeviceNumber, Sign_ID = SIGN_ID, Patrol_Time = datetime, Create_Time = _ServerTime, Event_ID = eventCode });
                                }
                                counter++;
                            }
                            if (flag)
                            {
                                // Error9 is used only if no more specific message was set.
                                if (_ErrorMsg == "") _ErrorMsg = ErrorMessage.Error9;
                                close();
                                return false;
                            }
                        }
                    }

                }
            }

            // No device completed setup, so the result is false with Error22.
            close();
            _ErrorMsg = ErrorMessage.Error22;
            return false;
        }
        /// <summary>
        /// Sends command 0x50 and then the first four hex digits of DeviceNumber as two bytes to
        /// the first device that completes setup. It returns true once both writes succeed. The
        /// device's reply is never read.
        /// </summary>
        public override bool Download_DeviceInfor(string DeviceNumber)
        {
            UInt32 readTimeouts = 0; //in ms
            UInt32 writeTimeouts = 2000; //in ms
            int res = SLABHIDTOUART.HID_UART_DEVICE_NOT_FOUND;
            const ushort VID = 0;
            const ushort PID = 0;
            UInt32 numDevices = 0;
            // Only the error message is reset, because this operation produces no records or
            // device number.
            _ErrorMsg = "";
            StringBuilder str = new StringBuilder(260);

            if (SLABHIDTOUART.HidUart_GetNumDevices(ref numDevices, VID, PID) != SLABHIDTOUART.HID_UART_SUCCESS)
            {
            }
            else
            {
                #region
                // Devices are tried in order with the same setup steps and skip rules as the
                // upload methods.
                for (UInt32 d = 0; d < numDevices; d++)                   // iterate through devices
                {
                    if (SLABHIDTOUART.HidUart_GetString(d, VID, PID, str, SLABHIDTOUART.HID_UART_GET_SERIAL_STR) != SLABHIDTOUART.HID_UART_SUCCESS)
                    {
                        continue;
                    }
                    res = SLABHIDTOUART.HidUart_Open(ref m_hidUart, d, VID, PID);

                    if (res == SLABHIDTOUART.HID_UART_SUCCESS)
                    {
                        res = SLABHIDTOUART.HidUart_GetPartNumber(m_hidUart, ref m_partNumber, ref m_version);
                    }

                    byte parity = (byte)SLABHIDTOUART.HID_UART_PARITY.PARITY_NONE;
                    byte flowControl = (byte)SLABHIDTOUART.HID_UART_FLOW_CONTROL.FLOW_CONTROL_NONE;
                    byte dataBits = (byte)SLABHIDTOUART.HID_UART_NUMBER_DATA_BITS.DATA_BITS_8;
                    byte stopBits = (byte)SLABHIDTOUART.HID_UART_NUMBER_STOP_BITS.STOP_BITS_1;

                    if (res == SLABHIDTOUART.HID_UART_SUCCESS)
                    {
                        res = SLABHIDTOUART.HidUart_SetUartConfig(m_hidUart,
                            (UInt32)_BaudRate, dataBits, parity, flowControl, stopBits);
                    }

                    // verify UART configuration:
                    if (res == SLABHIDTOUART.HID_UART_SUCCESS)
                    {
                        UInt32 verifiedBaudRate = 0;
                        byte verifiedParity = 0;
                        byte verifiedFlowControl = 0;
                        byte verifiedDataBits = 0;
                        byte verifiedStopBits = 0;
                        res = SLABHIDTOUART.HidUart_GetUartConfig(m_hidUart,
                            ref verifiedBaudRate,
                            ref verifiedDataBits,
                            ref verifiedParity,
                            ref verifiedFlowControl,
                            ref verifiedStopBits);
                        // A configuration that reads back differently skips this device.
                        if (res == SLABHIDTOUART.HID_UART_SUCCESS)
                        {
                            if (verifiedBaudRate != _BaudRate ||
                                verifiedDataBits != dataBits ||
                                verifiedParity != parity ||
                                verifiedFlowControl != flowControl ||
                                verifiedStopBits != stopBits)
                            {
                                res = SLABHIDTOUART.HID_UART_INVALID_REQUEST_LENGTH;
                                continue;
                            }
                        }
                    }

                    if (res == SLABHIDTOUART.HID_UART_SUCCESS)
                    {
                        res = SLABHIDTOUART.HidUart_SetTimeouts(m_hidUart, readTimeouts, writeTimeouts);
                    }

                    if (res == SLABHIDTOUART.HID_UART_SUCCESS)
                    {
                        byte[] order = new byte[] { 0x30 };
                        // The exchange starts only if this first write succeeds, and it is
                        // followed by the same pause and flush as the uploads.
                        if (write(order, (uint)order.Length))
                        {
                            Thread.Sleep(900);
                            // need 200ms start, or error.
                            clear();

                            bool flag = false;     // error flag
                            int counter = 0;
                            // Pass 0 writes the 0x50 command and pass 1 writes the device number.
                            // After that write, the method closes and returns true.
                            while (true)
                            {
                                if (counter == 0)
                                {
                                    order = new byte[] { 0x50 };    //Download device number and record count order 
                                }
                                else
                                {
                                    try
                                    {
                                        // DeviceNumber must start with four hex digits: "1A2B" is
                                        // sent as 0x1A and 0x2B. Characters after the fourth are
                                        // ignored.
                                        order = new byte[] { Convert.ToByte(DeviceNumber.Substring(0, 2), 16), Convert.ToByte(DeviceNumber.Substring(2, 2), 16) };
                                    }
                                    catch
                                    {
                                        // A short, null or non-hex DeviceNumber closes the handle
                                        // first and then rethrows the conversion exception to the
                                        // caller.
                                        close();
                                        throw;
                                    }
                                }
                                if (!write(order, (uint)order.Length))
                                {
                                    flag = true;
                                    _ErrorMsg = ErrorMessage.Error9;
                                    break;
                                }
                                // The 10 ms pause separates the command byte from the two
                                // device-number bytes.
                                Thread.Sleep(10);
                                if (counter == 1)
                                {
                                    close();
                                    return true;
                                }
                                counter++;
                            }
                            // A failed write closes the handle and returns false at once. No other
                            // device is tried.
                            if (flag)
                            {
                                if (_ErrorMsg == "") _ErrorMsg = ErrorMessage.Error9;
                                close();
                                return false;
                            }
                        }
                    }
                }
                #endregion
            }

            // Reached when no device could be set up or started. The result is always false with
            // Error22.
            close();
            _ErrorMsg = ErrorMessage.Error22;
            return false;
        }
        #endregion method
    }
}
