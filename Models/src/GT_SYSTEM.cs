using System;

namespace Models
{
    /// <summary>
    /// 系统配置信息
    /// </summary>
    [Serializable]
    public class GT_SYSTEM
    {
        /// <summary>
        /// ID
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 计划生成时间
        /// </summary>
        public DateTime Plan_Create_Time { get; set; }

        /// <summary>
        /// 显示版本
        /// </summary>
        public string System_Version { get; set; }

        /// <summary>
        /// 主页停留时间
        /// </summary>
        public bool Main_StayTime { get; set; }

        /// <summary>
        /// 是否启用报警
        /// </summary>
        public bool Alarm_Enable { get; set; }
        /// <summary>
        /// 是否启用容错时间
        /// </summary>
        public bool ErrorTime_Enable { get; set; }
        /// <summary>
        /// 是否启用固定人员和设备
        /// </summary>
        public bool PlanUserDevice_Enable { get; set; }

        /// <summary>
        /// 是否启用计划停留时间
        /// </summary>
        public bool StayTime_Enable { get; set; }

        /// <summary>
        /// 是否启用岗位
        /// </summary>
        public bool Job_Enable { get; set; }
        /// <summary>
        /// 是否启用班次班长
        /// </summary>
        public bool TeamAbout_Enable { get; set; }

        /// <summary>
        /// 是否可以计划重排
        /// </summary>
        public bool Reorder_Enable { get; set; }
    }
}
