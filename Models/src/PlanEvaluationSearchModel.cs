using System;

namespace Models
{
    /// <summary>
    /// 计划评估查询条件
    /// </summary>
    public class PlanEvaluationSearchModel
    {
        /// <summary>
        /// 计划开始时间
        /// </summary>
        public DateTime Plan_StartTime { get; set; }
        /// <summary>
        /// 计划结束时间
        /// </summary>
        public DateTime Plan_EndTime { get; set; }
        /// <summary>
        /// 线路名称
        /// </summary>
        public string Line_Name { get; set; }
        /// <summary>
        /// 固定巡更员工名称
        /// </summary>
        public string User_Name { get; set; }
        /// <summary>
        /// 地点名称
        /// </summary>
        public string Place_Name { get; set; }
        /// <summary>
        /// 固定巡更设备名称
        /// </summary>
        public string Device_Name { get; set; }
        /// <summary>
        /// 计划状态
        /// </summary>
        public string Plan_State { get; set; }
        /// <summary>
        /// 计划类型
        /// </summary>
        public string Plan_Type { get; set; }
        /// <summary>
        /// 计划模式
        /// </summary>
        public string Plan_Mode { get; set; }
    }
}
