using System;

namespace Models
{
    /// <summary>
    /// 排班信息表
    /// </summary>
    [Serializable]
    public class GT_SCHEDULING
    {
        /// <summary>
        /// ID
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 排班名称
        /// </summary>
        public string Scheduling_Name { get; set; }

        /// <summary>
        /// 班组ID
        /// </summary>
        public string Team_ID { get; set; }

        /// <summary>
        /// 班次ID
        /// </summary>
        public string Class_ID { get; set; }

        /// <summary>
        /// 排班时间
        /// </summary>
        public string Scheduling_Date { get; set; }
        /// <summary>
        /// 机构编码
        /// </summary>
        public string DepartMent_Number { get; set; }
    }
}
