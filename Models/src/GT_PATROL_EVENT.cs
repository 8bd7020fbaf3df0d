using System;

namespace Models
{
    /// <summary>
    /// 巡更数据事件表
    /// </summary>
    [Serializable]
    public class GT_PATROL_EVENT
    {
        /// <summary>
        /// ID
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 巡更数据表ID
        /// </summary>
        public string Data_ID { get; set; }

        /// <summary>
        /// 巡更信息ID
        /// </summary>
        public string Info_ID { get; set; }

        /// <summary>
        /// 自定义事件名称
        /// </summary>
        public string Event_Name { get; set; }

        /// <summary>
        /// 事件状态
        /// </summary>
        public string Event_State { get; set; }

        /// <summary>
        /// 自定义事件图片（废弃）
        /// </summary>
        public string Event_Pic { get; set; }

        /// <summary>
        /// 异常事件结果
        /// </summary>
        public string Event_Result { get; set; }
    }
}
