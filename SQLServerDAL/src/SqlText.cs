/*
 * Doubles single quotes so a value's text fits inside a quoted SQL literal; null yields an empty
 * string.
 */
using System;

namespace SQLServerDAL
{
    /// <summary>
    /// 拼接SQL条件时使用的文本处理
    /// </summary>
    internal static class SqlText
    {
        //转义字符串中的单引号，空值返回空字符串
        public static string Escape(object value)
        {
            string text = Convert.ToString(value);
            return text == null ? "" : text.Replace("'", "''");
        }
    }
}
