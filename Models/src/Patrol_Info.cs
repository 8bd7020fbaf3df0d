namespace Models
{
    /// <summary>
    /// 巡更信息表(Win)
    /// </summary>
    public class Patrol_Info
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 设备ID
        /// </summary>
        public string Device_ID { get; set; }

        /// <summary>
        /// 地点CARD
        /// </summary>
        public string Club_ID { get; set; }

        /// <summary>
        /// 线路CARD（废弃）
        /// </summary>
        public string Sign_ID { get; set; }

        /// <summary>
        /// 巡更时间
        /// </summary>
        public string Patrol_Time { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public string Create_Time { get; set; }

        /// <summary>
        /// 是否可见
        /// </summary>
        public int Dflag { get; set; }

        /// <summary>
        /// 巡更人UID
        /// </summary>
        public string User_ID { get; set; }

        /// <summary>
        /// 自定义事件ID
        /// </summary>
        public string Event_ID { get; set; }

        /// <summary>
        /// 事件状态
        /// </summary>
        public string State_ID { get; set; }

        /// <summary>
        /// 巡更点号(废弃)
        /// </summary>
        public string Input_Number { get; set; }
    }
}
