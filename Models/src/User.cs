/*
 * Holds one person record and converts it to and from a 40-byte block laid out as one enable byte,
 * a 4-byte BCD id, a 4-byte BCD card and a 30-byte GB2312 name. trans_to_user decodes this layout
 * and trans_to_data encodes it with the matching TransModel helpers, so the two methods must agree
 * on each offset and length.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Models
{
    /// <summary>
    /// 通用设备自定义数据结构（人员）
    /// </summary>
    public class User
    {
        public int enable;
        public int addr;
        public string id;
        public string card;
        public string name;
        /// <summary>
        /// The fields end at byte 39, so the last byte of the block stays zero.
        /// </summary>
        public const int USER_LEN = 40;

        public User(int enable, int addr, string id, string card, string name)
        {
            this.enable = enable;
            this.addr = addr;
            this.id = id;
            this.card = card;
            this.name = name;
        }

        /// <summary>
        /// 将一串byte转化成对应结构
        /// </summary>
        /// <param name="addr"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static User trans_to_user(int addr, byte[] data)
        {
            // Expects at least 39 bytes; addr comes from the caller, not from the buffer.
            int len;
            int offset = 0;
            len = 1;
            // The enable byte is read and kept as the decoded user's enable value.
            int enable = TransModel.dec_to_int(data, len, offset);
            offset += len;
            len = 4;
            string id = TransModel.bcd_to_string(data, len, offset);
            offset += len;
            len = 4;
            string card = TransModel.bcd_to_string(data, len, offset);
            offset += len;
            len = 30;
            // Skip drops the first 9 bytes, so the name decoder reads bytes 9 through 38.
            string name = TransModel.asc_to_string(data.Skip(offset).ToArray(), len);
            offset += len;

            return new User(enable, addr, id, card, name);
        }

        /// <summary>
        /// 将一个对应结构转化成一串byte
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public static byte[] trans_to_data(User user)
        {
            byte[] data = new byte[USER_LEN];
            byte[] b_data;
            int len;
            int offset = 0;
            len = 1;
            b_data = TransModel.dec_to_byte(user.enable, len);
            b_data.CopyTo(data, offset);
            offset += len;
            len = 4;
            b_data = TransModel.bcd_to_byte(user.id, len);
            b_data.CopyTo(data, offset);
            offset += len;
            len = 4;
            // A card of up to 8 hex digits fits; shorter text is left-padded with zeros, so "5" is
            // stored as 00 00 00 05.
            b_data = TransModel.bcd_to_byte(user.card, len);
            b_data.CopyTo(data, offset);
            offset += len;
            len = 30;
            // A name longer than 30 encoded bytes is cut to fit.
            b_data = TransModel.asc_to_byte(user.name, len);
            b_data.CopyTo(data, offset);
            offset += len;

            return data;
        }
    }
}
