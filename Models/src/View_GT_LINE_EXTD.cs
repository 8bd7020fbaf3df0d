namespace Models
{
    /// <summary>
    /// 路线扩展视图
    /// </summary>
    public class View_GT_LINE_EXTD
    {
        /// <summary>
        /// 路线明细ID
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 线路名称
        /// </summary>
        public string Line_Name { get; set; }
        /// <summary>
        /// 巡检点编号
        /// </summary>
        public int CheckPoint_Number { get; set; }
        /// <summary>
        /// 巡检点名称
        /// </summary>
        public string CheckPoint_Name { get; set; }
        /// <summary>
        /// 巡检卡号
        /// </summary>
        public string CheckPoint_Card { get; set; }
        /// <summary>
        /// 巡检点顺序
        /// </summary>
        public int Line_Order { get; set; }
        /// <summary>
        /// 下个巡检点允许到达时间间隔
        /// </summary>
        public int NextPlace_Time { get; set; }
        /// <summary>
        /// 在巡检点停留最少时间
        /// </summary>
        public int Stay_Time { get; set; }
        /// <summary>
        /// MapX
        /// </summary>
        public double Map_X { get; set; }
        /// <summary>
        /// MapY
        /// </summary>
        public double Map_Y { get; set; }
    }
}
