/*
 * Holds one fingerprint template and packs it into a 502-byte block: one enable byte followed by
 * 500 bytes parsed from the hex string in data, leaving the last byte zero.
 */
using System;
using System.Collections.Generic;

namespace Models
{
    /// <summary>
    /// 通用设备自定义数据结构（指纹）
    /// </summary>
    public class Finger
    {
        public int enable;
        public string data;
        public int addr;
        public const int FINGER_LEN = 502;

        public Finger(int enable, int addr, string data)
        {
            this.enable = enable;
            this.addr = addr;
            this.data = data;
        }

        /// <summary>
        /// 将一个对应结构转化成一串byte
        /// </summary>
        /// <param name="finger"></param>
        /// <returns></returns>
        public static byte[] trans_to_data(Finger finger)
        {
            byte[] data = new byte[FINGER_LEN];
            byte[] b_data;
            int len;
            int offset = 0;
            len = 1;
            b_data = TransModel.dec_to_byte(finger.enable, len);
            b_data.CopyTo(data, offset);
            offset += len;
            len = 500;
            // Only the first 1000 hex digits of data are used, and shorter text is left-padded
            // with '0'; the addr field is not written into the block.
            b_data = TransModel.bcd_to_byte(finger.data, len);
            b_data.CopyTo(data, offset);
            offset += len;
            return data;
        }
    }
}
