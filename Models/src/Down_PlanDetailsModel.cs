namespace Models
{
    /// <summary>
    /// 下载计划地点列表
    /// </summary>
    public class Down_PlanDetailsModel
    {
        /// <summary>
        /// 计划顺序
        /// </summary>
        public int PlanOrder { get; set; }

        /// <summary>
        /// 地点卡
        /// </summary>
        public string PlaceCard { get; set; }

        /// <summary>
        /// 地点编号
        /// </summary>
        public int PlaceNumber { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public string StartTime { get; set; }

        /// <summary>
        /// 提醒时间
        /// </summary>
        public string AlertTime { get; set; }
    }
}
