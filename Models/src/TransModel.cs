/*
 * Converts between strings or integers and fixed-width byte fields, as used by the Address, User
 * and Finger records. Each encoder returns exactly len bytes and each decoder reads len bytes.
 * They pair up as dec_to_byte/dec_to_int for big-endian integers, bcd_to_byte/bcd_to_string for
 * hex-digit text, and asc_to_byte/asc_to_string for zero-padded GB2312 text.
 */
using System;
using System.Text;

namespace Models
{
    /// <summary>
    /// 自定义设备数据转换工具
    /// </summary>
    public static  class TransModel
    {
        /// <summary>
        /// 将ASCii转换Byte规则数据
        /// </summary>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static byte[] asc_to_byte(string data, int len)
        {
            byte[] b_data = new byte[len];
            byte[] bs = Encoding.GetEncoding("GB2312").GetBytes(data.ToCharArray());
            int count = 0;
            // Text longer than len bytes is cut off; shorter text is zero-padded by the else
            // branch.
            for (int i = 0; i < len; i++)
            {
                if (i < bs.Length)
                {
                    b_data[i] = bs[i];
                    if (bs[i] > 159)
                    {
                        count++;
                    }
                }
                else
                {
                    b_data[i] = 0;
                }
            }
            // In GB2312 both bytes of a double-byte character are above 159. An odd count among
            // the kept bytes therefore means truncation split the last character, and its stray
            // first byte at len - 1 is cleared.
            if (count % 2 == 1)
            {
                b_data[len - 1] = 0;
            }
            return b_data;
        }

        /// <summary>
        /// 将BCD转换Byte规则数据
        /// </summary>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static byte[] bcd_to_byte(string data, int len)
        {
            byte[] b_data = new byte[len];
            // Example: "1234" with len 4 becomes "00001234" and then the bytes 00 00 12 34. Longer
            // text keeps only its leading len * 2 digits, and a non-hex character makes
            // Convert.ToByte throw.
            data = data.PadLeft(len * 2, '0');
            for (int i = 0; i < len; i++)
            {
                b_data[i] = Convert.ToByte(data.Substring(i * 2, 2), 16);
            }
            return b_data;
        }

        /// <summary>
        /// 将Int型规则数据转换Byte规则数据
        /// </summary>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static byte[] dec_to_byte(int data, int len)
        {
            byte[] b_data = new byte[len];
            for (int i = 0; i < len; i++)
            {
                // Fills from the last byte backwards, so the result is big-endian; with len 1, 300
                // keeps only 300 % 256 = 44.
                b_data[len - 1 - i] = (byte)(data % 256);
                data /= 256;
            }
            return b_data;
        }

        /// <summary>
        /// 将byte数组特定部分转换成Int类型数据
        /// </summary>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static int dec_to_int(byte[] data, int len, int offset)
        {
            int i = 0;
            for (int j = 0; j < len; j++)
            {
                // Reads big-endian to match dec_to_byte, so the bytes 01 2C give 300.
                i = i * 256 + data[offset + j];
            }
            return i;
        }

        /// <summary>
        /// 将byte数组特定部分转换成BCD类型数据
        /// </summary>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static string bcd_to_string(byte[] data, int len, int offset)
        {
            string s = "";
            for (int i = 0; i < len; i++)
            {
                s += data[offset + i].ToString("X2");
            }
            return s;
        }

        /// <summary>
        /// 将byte数组特定部分转换成String类型数据
        /// </summary>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static string asc_to_string(byte[] data, int len)
        {
            // Trailing NUL characters left by the zero padding are trimmed, so a name written by
            // asc_to_byte comes back without them.
            return Encoding.GetEncoding("gb2312").GetString(data, 0, len).TrimEnd(char.MinValue);
        }
    }
}
