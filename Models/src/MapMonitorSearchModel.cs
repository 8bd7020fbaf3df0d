namespace Models
{
    /// <summary>
    /// 监控地图查询条件
    /// </summary>
    public class MapMonitorSearchModel
    {
        /// <summary>
        /// 线路ID
        /// </summary>
        public int Line_ID { get; set; }

        /// <summary>
        /// 线路名称
        /// </summary>
        public string Line_Name { get; set; }

        /// <summary>
        /// 地点名称
        /// </summary>
        public string Place_Name { get; set; }

        /// <summary>
        /// 地图ID
        /// </summary>
        public int Map_ID { get; set; }

        /// <summary>
        /// 地图名称
        /// </summary>
        public string Map_Name { get; set; }
    }
}
