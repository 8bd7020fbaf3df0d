using System;

namespace Models
{
    /// <summary>
    /// 线路信息
    /// </summary>
    [Serializable]
    public class GT_LINE
    {
        /// <summary>
        /// 线路ID
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 线路名称
        /// </summary>
        public string Line_Name { get; set; }

        /// <summary>
        /// 机构编码
        /// </summary>
        public string DepartMent_Number { get; set; }
    }
}
