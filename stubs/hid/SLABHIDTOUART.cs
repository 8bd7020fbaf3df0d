// Stand-in for the USB HID reader's HID-to-UART bridge library, which ALRITO3000EF talks through. The far end
// is the reader file of HIDService.cs (GUARDTOUR_HID_READER): each "uart=<hex bytes>" line is what the
// reader sends back after one write, in order; a flush drops what arrived and was not read.
// Namespace Communication, where ALRITO3000EF names it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace Communication
{
    public static class SLABHIDTOUART
    {
        public const int HID_UART_SUCCESS = 0x00;
        public const int HID_UART_DEVICE_NOT_FOUND = 0x01;
        public const int HID_UART_INVALID_REQUEST_LENGTH = 0x08;
        public const int HID_UART_READ_TIMED_OUT = 0x12;
        public const byte HID_UART_GET_SERIAL_STR = 0x03;

        public enum HID_UART_PARITY : byte { PARITY_NONE = 0 }
        public enum HID_UART_FLOW_CONTROL : byte { FLOW_CONTROL_NONE = 0 }
        public enum HID_UART_NUMBER_DATA_BITS : byte { DATA_BITS_8 = 3 }
        public enum HID_UART_NUMBER_STOP_BITS : byte { STOP_BITS_1 = 0 }

        static bool opened;
        static Queue<string> replies = new Queue<string>();
        static List<byte> received = new List<byte>();
        static uint baud;
        static byte dataBits, parity, flow, stopBits;

        public static int HidUart_GetNumDevices(ref uint numDevices, ushort vid, ushort pid)
        {
            numDevices = HID.ReaderFile.Present ? 1u : 0u;
            return HID_UART_SUCCESS;
        }

        public static int HidUart_GetString(uint device, ushort vid, ushort pid, StringBuilder str, byte options)
        {
            if (!HID.ReaderFile.Present) return HID_UART_DEVICE_NOT_FOUND;
            str.Append(HID.ReaderFile.One("pc"));
            return HID_UART_SUCCESS;
        }

        public static int HidUart_Open(ref IntPtr device, uint index, ushort vid, ushort pid)
        {
            if (!HID.ReaderFile.Present) return HID_UART_DEVICE_NOT_FOUND;
            replies = new Queue<string>(HID.ReaderFile.All("uart"));
            received.Clear();
            opened = true;
            device = new IntPtr(1);
            return HID_UART_SUCCESS;
        }

        /// <summary>
        /// partNumber and version stay as they were passed in this stub, while the Silicon Labs
        /// library fills them in from the device.
        /// </summary>
        public static int HidUart_GetPartNumber(IntPtr device, ref byte partNumber, ref byte version)
        {
            return opened ? HID_UART_SUCCESS : HID_UART_DEVICE_NOT_FOUND;
        }

        public static int HidUart_SetUartConfig(IntPtr device, uint baudRate, byte data, byte par, byte flowControl, byte stop)
        {
            baud = baudRate; dataBits = data; parity = par; flow = flowControl; stopBits = stop;
            return opened ? HID_UART_SUCCESS : HID_UART_DEVICE_NOT_FOUND;
        }

        public static int HidUart_GetUartConfig(IntPtr device, ref uint baudRate, ref byte data, ref byte par, ref byte flowControl, ref byte stop)
        {
            baudRate = baud; data = dataBits; par = parity; flowControl = flow; stop = stopBits;
            return opened ? HID_UART_SUCCESS : HID_UART_DEVICE_NOT_FOUND;
        }

        /// <summary>
        /// The timeouts are ignored here; the library applies them to later reads and writes.
        /// </summary>
        public static int HidUart_SetTimeouts(IntPtr device, uint readTimeout, uint writeTimeout)
        {
            return opened ? HID_UART_SUCCESS : HID_UART_DEVICE_NOT_FOUND;
        }

        public static int HidUart_IsOpened(IntPtr device, ref bool open)
        {
            open = opened;
            return HID_UART_SUCCESS;
        }

        /// <summary>
        /// The bytes written are ignored here, unlike in the library, which sends them over the
        /// UART; each write only moves the next queued reply into the receive buffer.
        /// </summary>
        public static int HidUart_Write(IntPtr device, byte[] buffer, uint count, ref uint written)
        {
            if (!opened) return HID_UART_DEVICE_NOT_FOUND;
            written = count;
            if (replies.Count > 0)
            {
                string hex = replies.Dequeue().Replace(" ", "");
                for (int i = 0; i + 1 < hex.Length; i += 2)
                {
                    received.Add(Convert.ToByte(hex.Substring(i, 2), 16));
                }
            }
            return HID_UART_SUCCESS;
        }

        /// <summary>Hands over what has arrived, up to the buffer's length; waits the timeout when nothing has.</summary>
        public static int HidUart_Read(IntPtr device, byte[] buffer, uint readTimeout, ref uint numBytesRead)
        {
            if (!opened) return HID_UART_DEVICE_NOT_FOUND;
            if (received.Count == 0) Thread.Sleep((int)readTimeout);
            numBytesRead = (uint)Math.Min(buffer.Length, received.Count);
            received.CopyTo(0, buffer, 0, (int)numBytesRead);
            received.RemoveRange(0, (int)numBytesRead);
            return numBytesRead == buffer.Length ? HID_UART_SUCCESS : HID_UART_READ_TIMED_OUT;
        }

        /// <summary>
        /// flushTransmit is ignored here, whereas the library also clears its transmit buffer.
        /// </summary>
        public static int HidUart_FlushBuffers(IntPtr device, bool flushTransmit, bool flushReceive)
        {
            if (flushReceive) received.Clear();
            return HID_UART_SUCCESS;
        }

        public static int HidUart_Close(IntPtr device)
        {
            opened = false;
            return HID_UART_SUCCESS;
        }
    }
}
