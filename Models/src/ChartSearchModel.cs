using System;

namespace Models
{
    /// <summary>
    /// 巡更统计条件
    /// </summary>
    public class ChartSearchModel
    {
        /// <summary>
        /// 计划开始时间
        /// </summary>
        public DateTime StartTime { get; set; }
        /// <summary>
        /// 计划结束时间
        /// </summary>
        public DateTime EndTime { get; set; }
        /// <summary>
        /// 线路名称
        /// </summary>
        public string Line_Name { get; set; }
        /// <summary>
        /// 巡更人员名称
        /// </summary>
        public string User_Name { get; set; }
        /// <summary>
        /// 查询图表类型
        /// </summary>
        public string Search_Type { get; set; }
    }
}
