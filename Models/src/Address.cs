/*
 * Holds one place record for a device and converts it to and from a fixed byte layout: one enable
 * byte, a 4-byte BCD id, a 4-byte BCD card and a 30-byte GB2312 name, in that order.
 * trans_to_address reads this layout with the TransModel decoders and trans_to_data writes it with
 * the matching encoders, so both methods must keep the same offsets and lengths.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Models
{
    /// <summary>
    /// 通用设备自定义数据结构（地点）
    /// </summary>
    public class Address
    {
        public int enable;
        public int addr;
        public string id;
        public string name;
        public string card;
        /// <summary>
        /// Size of the encoded block; the fields fill only 39 bytes, so the final byte stays zero.
        /// </summary>
        public const int ADDRESS_LEN = 40;

        public Address(int enable, int addr, string id, string card, string name)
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
        public static Address trans_to_address(int addr, byte[] data)
        {
            // The buffer must hold at least 39 bytes from index 0, or a decoder reads past its end
            // and throws. The addr argument is stored as given and is not read from the bytes.
            int len;
            int offset = 0;
            len = 1;
            // The enable byte is read and kept as the decoded address's enable value.
            int enable = TransModel.dec_to_int(data, len, offset);
            offset += len;
            len = 4;
            // Each byte becomes two hex digits, so bytes 00 00 12 34 give the id "00001234" with
            // its leading zeros kept.
            string id = TransModel.bcd_to_string(data, len, offset);
            offset += len;
            len = 4;
            string card= TransModel.bcd_to_string(data, len, offset);
            offset += len;
            len = 30;
            string name = TransModel.asc_to_string(data.Skip(offset).ToArray(), len);
            offset += len;

            return new Address(enable, addr, id, card, name);
        }

        /// <summary>
        /// 将一个对应结构转化成一串byte
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static byte[] trans_to_data(Address address)
        {
            byte[] data = new byte[ADDRESS_LEN];
            byte[] b_data;
            int len;
            int offset = 0;
            len = 1;
            b_data = TransModel.dec_to_byte(address.enable, len);
            b_data.CopyTo(data, offset);
            offset += len;
            len = 4;
            b_data = TransModel.bcd_to_byte(address.id, len);
            b_data.CopyTo(data, offset);
            offset += len;
            len = 4;
            b_data = TransModel.bcd_to_byte(address.card, len);
            b_data.CopyTo(data, offset);
            offset += len;
            len = 30;
            // A name longer than 30 encoded bytes is cut to fit.
            b_data = TransModel.asc_to_byte(address.name, len);
            b_data.CopyTo(data, offset);
            offset += len;

            return data;
        }
    }
}
