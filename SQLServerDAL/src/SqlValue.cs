using System;

namespace SQLServerDAL
{
	/// <summary>
	/// SQL字符串字面量转义
	/// </summary>
	internal static class SqlValue
	{
        /// <summary>
        /// 转义单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string Escape(object value)
        {
            string text = Convert.ToString(value);
            // Doubling each quote keeps the text inside one SQL literal: O'Brien becomes O''Brien.
            return text == null ? "" : text.Replace("'", "''");
        }
	}
}
