/*
 * Holds one row used for plan evaluation: the plan's time window, the patrol record, and the bound
 * user, device and team. The three time fields are kept as DateTime and exposed as "yyyy-MM-dd
 * HH:mm:ss" strings. Their setters parse with Convert.ToDateTime, which uses the current culture,
 * throws FormatException on text it cannot read and turns null into DateTime.MinValue. Plan_Mode
 * stores a raw code and returns localized text on read.
 */
using System;
using Languages;

namespace Models
{
    /// <summary>
    /// 计划评估需要使用的数据
    /// </summary>
    public class View_GT_PLAN_EVALUATION
    {
        /// <summary>
        /// DateTime.MinValue here means the time was never set, or was set to null.
        /// </summary>
        private DateTime plan_starttime;
        private DateTime plan_endtime;
        private DateTime patrol_time;
        /// <summary>
        /// Raw mode code "0" to "5"; any other value reads as UNKNOWN.
        /// </summary>
        private string plan_Mode;

        public int id { get; set; }

        /// <summary>
        /// 计划项开始时间
        /// </summary>
        public string Plan_StartTime
        {
            // There is no MinValue check here, so an unset start time reads as "0001-01-01
            // 00:00:00", not as an empty string.
            get { return plan_starttime.ToString("yyyy-MM-dd HH:mm:ss"); }
            set { plan_starttime = Convert.ToDateTime(value); }
        }
        /// <summary>
        /// 计划项结束时间
        /// </summary>
        public string Plan_EndTime
        {
            // Behaves like Plan_StartTime: an unset or null end time shows the MinValue date.
            get { return plan_endtime.ToString("yyyy-MM-dd HH:mm:ss"); }
            set { plan_endtime = Convert.ToDateTime(value); }
        }
        /// <summary>
        /// 巡检时间
        /// </summary>
        public string Patrol_Time
        {
            get
            {
                // DateTime.MinValue is treated as "no patrol yet". Setting null and reading back
                // therefore gives "", while setting "" throws.
                if (patrol_time == DateTime.MinValue)
                {
                    return "";
                }
                return patrol_time.ToString("yyyy-MM-dd HH:mm:ss");
            }
            set
            {
                // Fractional seconds in the value are lost on read because the output format stops
                // at seconds.
                patrol_time = Convert.ToDateTime(value);
            }
        }
        /// <summary>
        /// 路线名称
        /// </summary>
        public string Line_Name { get; set; }
        /// <summary>
        /// 巡检点名称
        /// </summary>
        public string Place_Name { get; set; }
        /// <summary>
        /// 指定人员ID
        /// </summary>
        public string Bind_User { get; set; }
        /// <summary>
        /// 户名称
        /// </summary>
        public string User_Name { get; set; }
        /// <summary>
        /// 指定设备ID
        /// </summary>
        public string Bind_Device { get; set; }
        /// <summary>
        /// 设备名称
        /// </summary>
        public string Device_Name { get; set; }
        /// <summary>
        /// 数据ID
        /// </summary>
        public string Data_ID { get; set; }
        /// <summary>
        /// 计划项执行状态
        /// </summary>
        public string Plan_State { get; set; }
        /// <summary>
        /// 最少停留时间
        /// </summary>
        public int Stay_Time { get; set; }
        /// <summary>
        /// 指定班组ID
        /// </summary>
        public string Bind_Team { get; set; }
        /// <summary>
        /// 班组名称
        /// </summary>
        public string Team_Name { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime Create_Time { get; set; }
        /// <summary>
        /// 部门名称
        /// </summary>
        public string DepartMent_Name { get; set; }
        /// <summary>
        /// 计划项类型(1-日常巡检2-特巡3-专业巡视)
        /// </summary>
        public string Plan_Type { get; set; }
        /// <summary>
        /// 巡检点顺序(-1-无限制)
        /// </summary>
        public int Line_Order { get; set; }
        /// <summary>
        /// 计划模式
        /// </summary>
        public string Plan_Mode 
        {
            get
            {
                // The default covers null and unknown codes, so the getter always returns text.
                // For example, "5" gives the MONTHLY text.
                string s = MultiLanguage.GetText("UNKNOWN");
                switch (plan_Mode)
                {
                    case "0":
                        s = MultiLanguage.GetText("PLANNORMAL");
                        break;
                    case "1":
                        s = MultiLanguage.GetText("PLANCLASS");
                        break;
                    case "2":
                        s = MultiLanguage.GetText("PLANWEEK");
                        break;
                    case "3":
                        s = MultiLanguage.GetText("PLANCYCLE");
                        break;
                    case "4":
                        s = MultiLanguage.GetText("WEEKLY");
                        break;
                    case "5":
                        s = MultiLanguage.GetText("MONTHLY");
                        break;
                }
                return s;
            }
            set
            {
                // Stored unchanged. Assigning a value read from another instance's Plan_Mode
                // stores translated text, which then reads as UNKNOWN.
                plan_Mode = value;
            }
        }
        /// <summary>
        /// 计划项ID
        /// </summary>
        public int Plan_id { get; set; }
        /// <summary>
        /// 数据状态正常标志0-正常1-异常2-未巡3-缺失
        /// </summary>
        public int Dlfag { get; set; }
        /// <summary>
        /// 容错时间(分钟)
        /// </summary>
        public int Error_Time { get; set; }
        /// <summary>
        /// 详细信息关联ID(关联ENV_PATROL_INFORMATION)
        /// </summary>
        public string Info_ID { get; set; }
        /// <summary>
        /// 异常计数(小于0-没有异常)
        /// </summary>
        public int Event_Count { get; set; }
        /// <summary>
        /// 巡检次数
        /// </summary>
        public int Plan_Times { get; set; }
    }
}
