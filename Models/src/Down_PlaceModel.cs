namespace Models
{
    /// <summary>
    /// 下载地点类型
    /// </summary>
    public class Down_PlaceModel
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int PlaceNumber { get; set; }

        /// <summary>
        /// 地点名称
        /// </summary>
        public string PlaceName { get; set; }

        /// <summary>
        /// 地点条码卡
        /// </summary>
        public string PlaceCard { get; set; }

        /// <summary>
        /// 地点事件
        /// </summary>
        public string PlaceEventList { get; set; }
    }
}
