using System;

namespace Models
{
    /// <summary>
    /// 采集器电量信息表
    /// </summary>
    [Serializable]
    public class GT_POWER
    {
        /// <summary>
        /// ID
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 记录时间
        /// </summary>
        public string Power_Time { get; set; }
        /// <summary>
        /// 员工ID
        /// </summary>
        public string Power_Number { get; set; }
        /// <summary>
        /// 当前电量
        /// </summary>
        public string Power_Percent { get; set; }
        /// <summary>
        /// 设备编号
        /// </summary>
        public string Device_Number { get; set; }
    }
}
