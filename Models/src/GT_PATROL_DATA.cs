using System;

namespace Models
{
    /// <summary>
    /// 巡更数据信息
    /// </summary>
    [Serializable]
    public class GT_PATROL_DATA
    {
        /// <summary>
        /// 记录ID
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 巡更时间
        /// </summary>
        public DateTime Patrol_Time { get; set; }

        /// <summary>
        /// 巡更人编号
        /// </summary>
        public string User_Number { get; set; }

        /// <summary>
        /// 巡更人名称
        /// </summary>
        public string User_Name { get; set; }

        /// <summary>
        /// 班组名称
        /// </summary>
        public string Team_Name { get; set; }

        /// <summary>
        /// 设备编号
        /// </summary>
        public string Device_Number { get; set; }

        /// <summary>
        /// 设备名称
        /// </summary>
        public string Device_Name { get; set; }

        /// <summary>
        /// 地点编号
        /// </summary>
        public string Place_Number { get; set; }
        /// <summary>
        /// 地点名称
        /// </summary>
        public string Place_Name { get; set; }

        /// <summary>
        /// 机构编号
        /// </summary>
        public string DepartMent_Number { get; set; }
        /// <summary>
        /// 是否可见
        /// </summary>
        public int Dflag { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime Create_Time { get; set; }

        /// <summary>
        /// 巡更信息ID
        /// </summary>
        public string Info_ID { get; set; }
        
        /// <summary>
        /// 电量(废弃)
        /// </summary>
        public string Power_Number { get; set; }
    }
}
