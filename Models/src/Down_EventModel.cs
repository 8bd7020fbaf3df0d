namespace Models
{
    /// <summary>
    /// 下载事件类型
    /// </summary>
    public class Down_EventModel
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int EventNumber { get; set; }

        /// <summary>
        /// 事件名称
        /// </summary>
        public string EventName { get; set; }

        /// <summary>
        /// 条码卡
        /// </summary>
        public string EventCard { get; set; }

        /// <summary>
        /// 状态1
        /// </summary>
        public string EventState1 { get; set; }

        /// <summary>
        /// 状态2
        /// </summary>
        public string EventState2 { get; set; }

        /// <summary>
        /// 状态3
        /// </summary>
        public string EventState3 { get; set; }

        /// <summary>
        /// 状态4
        /// </summary>
        public string EventState4 { get; set; }

        /// <summary>
        /// 状态5
        /// </summary>
        public string EventState5 { get; set; }
    }
}
