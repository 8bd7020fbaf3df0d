namespace Models
{
    /// <summary>
    /// 线路信息视图表Model
    /// </summary>
   public class View_GT_LINE
    {
        /// <summary>
        /// 线路ID
        /// </summary>
        public int id { get; set; }

        /// <summary>
        ///线路名称
        /// </summary>
        public string Line_Name { get; set; }

        /// <summary>
        /// 地点数量
        /// </summary>
        public int Place_Count { get; set; }

        /// <summary>
        /// 机构名称
        /// </summary>
        public string DepartMent_Name { get; set; }
    }
}
