using System;

namespace Models
{
    /// <summary>
    /// 报警信息表
    /// </summary>
    [Serializable]
    public class GT_ALARM
    {
        /// <summary>
        /// ID
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 报警类型
        /// </summary>
        public string Alarm_Type { get; set; }

        /// <summary>
        /// 报警地点
        /// </summary>
        public string Alarm_Place { get; set; }

        /// <summary>
        /// 报警内容
        /// </summary>
        public string Alarm_Content { get; set; }

        /// <summary>
        /// 报警时间
        /// </summary>
        public string Alarm_Time { get; set; }

        /// <summary>
        /// 机构编码
        /// </summary>
        public string DepartMent_Number { get; set; }

        /// <summary>
        /// 巡更数据ID
        /// </summary>
        public string Data_ID { get; set; }

        /// <summary>
        /// 报警短信内容
        /// </summary>
        public string Alarm_Phone { get; set; }

        /// <summary>
        /// 报警结果
        /// </summary>
        public string Alarm_Result { get; set; }

        /// <summary>
        /// 已读or未读
        /// </summary>
        public int Alarm_Flag { get; set; }
    }
}
