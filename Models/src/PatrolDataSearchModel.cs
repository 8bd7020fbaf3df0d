using System;

namespace Models
{
    /// <summary>
    /// 巡更数据查询条件
    /// </summary>
    public class PatrolDataSearchModel
    {
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime StartTime { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime { get; set; }
        /// <summary>
        /// 巡更员工名称
        /// </summary>
        public string User_Name { get; set; }
        /// <summary>
        /// 地点名称
        /// </summary>
        public string Place_Name { get; set; }
        /// <summary>
        /// 巡更设备名称
        /// </summary>
        public string Device_Name { get; set; }
        /// <summary>
        /// 查询状态类型（岗位统计用）
        /// </summary>
        public string Search_Type { get; set; }
        /// <summary>
        /// 排序类型
        /// </summary>
        public string Order_Type { get; set; }
        /// <summary>
        /// 不显示不可见计划
        /// </summary>
        public bool No_Visible { get; set; }
    }
}
