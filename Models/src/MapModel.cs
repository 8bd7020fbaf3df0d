using System;

namespace Models
{
    /// <summary>
    /// 监控地图显示表Model
    /// </summary>
    public class MapModel
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }
        
        /// <summary>
        /// 地点名称
        /// </summary>
        public string CheckPoint_Name { get; set; }

        /// <summary>
        /// GPS经度
        /// </summary>
        public string GPS_Longitude { get; set; }

        /// <summary>
        /// GPS纬度
        /// </summary>
        public string GPS_Latitude { get; set; }

        /// <summary>
        /// 统计总数
        /// </summary>
        public int Tj_All { get; set; }

        /// <summary>
        /// 已巡数量
        /// </summary>
        public int Tj_Ontime { get; set; }

        /// <summary>
        /// 未巡数量
        /// </summary>
        public int Tj_Miss { get; set; }

        /// <summary>
        /// 异巡数量
        /// </summary>
        public int Tj_Error { get; set; }

        /// <summary>
        /// 计划状态
        /// </summary>
        public string Plan_State { get; set; }

        /// <summary>
        /// 巡更时间
        /// </summary>
        public DateTime Patrol_Time { get; set; }

        /// <summary>
        /// 巡更员工姓名
        /// </summary>
        public string User_Name { get; set; }

        /// <summary>
        /// 地图ID
        /// </summary>
        public string Map_ID { get; set; }
    }
}
