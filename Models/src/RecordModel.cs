using System;

namespace Models
{
    /// <summary>
    /// 巡更信息回收（Win）Model
    /// </summary>
    public class RecordModel
    {
        /// <summary>
        /// Record ID. Show_Create_Time below formats Create_Time as yyyy-MM-dd HH:mm:ss for display
        /// and has no setter.
        /// </summary>
        public int ID { get; set; }
        
        /// <summary>
        /// 设备编号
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
        /// 显示巡更时间（巡更信息回收界面使用）
        /// </summary>
        public string Show_Create_Time { get { return Create_Time.ToString("yyyy-MM-dd HH:mm:ss"); } }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime Create_Time { get; set; }
        
        /// <summary>
        /// 用户UID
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
        /// 巡更点号
        /// </summary>
        public double Input_Number { get; set; }
        
        /// <summary>
        /// 采集器照片服务器
        /// </summary>
        public int Light_Time { get; set; }
        
        /// <summary>
        /// 计划ID-废弃
        /// </summary>
        public string Plan_ID { get; set; }
        
        /// <summary>
        /// 设备名称
        /// </summary>
        public string Device_Name { get; set; }
        
        /// <summary>
        /// 判定是否已读
        /// </summary>
        public bool Bool_Read { get; set; }
    }
}
