using System;

namespace Models
{
    /// <summary>
    /// 计划信息
    /// </summary>
    [Serializable]
    public class GT_PLAN
    {
        /// <summary>
        /// ID
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 计划名称
        /// </summary>
        public string Plan_Name { get; set; }

        /// <summary>
        /// 线路ID
        /// </summary>
        public string Line_ID { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public string Plan_StartTime { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public string Plan_EndTime { get; set; }

        /// <summary>
        /// 计划类型
        /// </summary>
        public string Plan_Type { get; set; }

        /// <summary>
        /// 排班名称
        /// </summary>
        public string Scheduling_Name { get; set; }

        /// <summary>
        /// 班次ID（废弃）
        /// </summary>
        public string Class_ID { get; set; }

        /// <summary>
        /// 容错时间（废弃）
        /// </summary>
        public int Error_Time { get; set; }

        /// <summary>
        /// 机构编码
        /// </summary>
        public string DepartMent_Number { get; set; }

        /// <summary>
        /// 生成时间
        /// </summary>
        public DateTime Create_Time { get; set; }

        /// <summary>
        /// 每周巡更星期
        /// </summary>
        public string Excute_Week { get; set; }

        /// <summary>
        /// 巡更周期
        /// </summary>
        public int Excute_Cycle { get; set; }

        /// <summary>
        /// 巡更周期休息天数
        /// </summary>
        public int Rest_Cycle { get; set; }

        /// <summary>
        /// 固定巡更人员
        /// </summary>
        public string User_ID { get; set; }

        /// <summary>
        /// 固定巡更设备
        /// </summary>
        public string Device_ID { get; set; }

        /// <summary>
        /// 开始日期
        /// </summary>
        public string Start_Date { get; set; }

        /// <summary>
        /// 生成模式
        /// </summary>
        public int Plan_Mode { get; set; }

        /// <summary>
        /// 临时巡更日期
        /// </summary>
        public DateTime Excute_Date { get; set; }

        /// <summary>
        /// 地点ID(废弃)
        /// </summary>
        public string Place_ID { get; set; }

        /// <summary>
        /// 地点事件(废弃)
        /// </summary>
        public string Event_List { get; set; }

        /// <summary>
        /// 是否第一次添加计划
        /// </summary>
        public int First_Add { get; set; }

        /// <summary>
        /// 提前提醒时间
        /// </summary>
        public int Alert_Time { get; set; }

        /// <summary>
        /// 计划执行次数
        /// </summary>
        public int Excute_Times { get; set; }
    }
}
