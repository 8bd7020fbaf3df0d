using System;

namespace Models
{
    /// <summary>
    /// 计划巡更成果评估信息表
    /// </summary>
    [Serializable]
    public class GT_PLAN_EVALUATION
    {
        /// <summary>
        /// ID
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 计划开始时间
        /// </summary>
        public DateTime Plan_StartTime { get; set; }

        /// <summary>
        /// 计划结束时间
        /// </summary>
        public DateTime Plan_EndTime { get; set; }

        /// <summary>
        /// 巡更人员时间
        /// </summary>
        public DateTime Patrol_Time { get; set; }

        /// <summary>
        /// 线路名称
        /// </summary>
        public string Line_Name { get; set; }

        /// <summary>
        /// 地点名称
        /// </summary>
        public string Place_Name { get; set; }

        /// <summary>
        /// 固定巡更员工UID
        /// </summary>
        public string Bind_User { get; set; }

        /// <summary>
        /// 巡更人员名称
        /// </summary>
        public string User_Name { get; set; }

        /// <summary>
        /// 固定巡更设备编号
        /// </summary>
        public string Bind_Device { get; set; }

        /// <summary>
        /// 巡更设备名称
        /// </summary>
        public string Device_Name { get; set; }

        /// <summary>
        /// 巡更数据表ID
        /// </summary>
        public string Data_ID { get; set; }

        /// <summary>
        /// 计划状态
        /// </summary>
        public string Plan_State { get; set; }

        /// <summary>
        /// 停留时间（废弃）
        /// </summary>
        public int Stay_Time { get; set; }

        /// <summary>
        /// 班组(废弃)
        /// </summary>
        public string Bind_Team { get; set; }

        /// <summary>
        /// 班组名称
        /// </summary>
        public string Team_Name { get; set; }

        /// <summary>
        /// 计划生成时间
        /// </summary>
        public DateTime Create_Time { get; set; }

        /// <summary>
        /// 机构编码
        /// </summary>
        public string DepartMent_Number { get; set; }

        /// <summary>
        /// 计划类型
        /// </summary>
        public string Plan_Type { get; set; }

        /// <summary>
        /// 顺序
        /// </summary>
        public int Line_Order { get; set; }

        /// <summary>
        /// 计划生成类型
        /// </summary>
        public int Plan_Mode { get; set; }

        /// <summary>
        /// 计划表ID
        /// </summary>
        public string Plan_id { get; set; }

        /// <summary>
        /// 是否可见
        /// </summary>
        public int Dflag { get; set; }

        /// <summary>
        /// 容错时间(废弃)
        /// </summary>
        public int Error_Time { get; set; }

        /// <summary>
        /// 设备电量
        /// </summary>
        public string Power_Number { get; set; }

        /// <summary>
        /// 第几次巡更
        /// </summary>
        public int Plan_Times { get; set; }
    }
}
