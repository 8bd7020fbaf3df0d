/*
 * Holds one plan item as shown to the user. Most members are plain auto-properties, but
 * Excute_Week and Plan_Mode keep the raw codes they are given and turn them into localized text
 * through MultiLanguage.GetText on every read. Reading one of these two properties back therefore
 * does not return what was stored. The text also follows whatever language MultiLanguage is set to
 * at the moment of the read, not when the value was set.
 */
using System;
using Languages;

namespace Models
{
    /// <summary>
    /// 计划项
    /// </summary>
    public class View_GT_PLAN
    {
        /// <summary>
        /// Raw week code exactly as set, for example "135". The digits 0 to 6 each stand for a
        /// weekday and are translated only in the getter.
        /// </summary>
        private string excute_Week;
        /// <summary>
        /// Raw mode code. Only "0" to "5" are recognized; any other value, null included, reads
        /// back as the UNKNOWN text.
        /// </summary>
        private string plan_Mode;

        /// <summary>
        /// 表唯一编号
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 计划项名称
        /// </summary>
        public string Plan_Name { get; set; }
        /// <summary>
        /// 线路名称
        /// </summary>
        public string Line_Name { get; set; }
        /// <summary>
        /// 执行开始时间
        /// </summary>
        public string Plan_StartTime { get; set; }
        /// <summary>
        /// 执行结束时间
        /// </summary>
        public string Plan_EndTime { get; set; }
        /// <summary>
        /// 计划项类型(1-日常巡检2-特巡3-专业巡视)
        /// </summary>
        public string Plan_Type { get; set; }
        /// <summary>
        /// 排班名称
        /// </summary>
        public string Scheduling_Name { get; set; }
        /// <summary>
        /// 班次名称
        /// </summary>
        public string Class_Name { get; set; }
        /// <summary>
        /// 容错时间(分钟)
        /// </summary>
        public int Error_Time { get; set; }

        /// <summary>
        /// 部门名称
        /// </summary>
        public string DepartMent_Name { get; set; }
        /// <summary>
        /// 计划项创建时间
        /// </summary>
        public DateTime Create_Time { get; set; }

        /// <summary>
        /// 执行周
        /// </summary>
        public string Excute_Week
        {
            get
            {
                // Work on a copy so the stored code stays raw and each read translates it again.
                string s = excute_Week;
                // A null code skips translation and is returned as null.
                if (s != null)
                {
                    // Each digit is replaced wherever it occurs, and other characters such as
                    // separators are kept. For example, "135" becomes the WEEK1, WEEK3 and WEEK5
                    // texts in that order. Digit 0 uses the WEEK7 key; there is no WEEK0 key.
                    s = s.Replace("0", MultiLanguage.GetText("WEEK7"));
                    s = s.Replace("1", MultiLanguage.GetText("WEEK1"));
                    s = s.Replace("2", MultiLanguage.GetText("WEEK2"));
                    s = s.Replace("3", MultiLanguage.GetText("WEEK3"));
                    s = s.Replace("4", MultiLanguage.GetText("WEEK4"));
                    s = s.Replace("5", MultiLanguage.GetText("WEEK5"));
                    s = s.Replace("6", MultiLanguage.GetText("WEEK6"));

                    // These lines match already translated text, so they must run after the digit
                    // replacements. A sequence whose text equals the WEEK1_7 or WEEK1_5 text is
                    // shortened to the WEEK17 or WEEK15 text. If one of those texts contains the
                    // other, the order of these two lines matters.
                    s = s.Replace(MultiLanguage.GetText("WEEK1_7"), MultiLanguage.GetText("WEEK17"));
                    s = s.Replace(MultiLanguage.GetText("WEEK1_5"), MultiLanguage.GetText("WEEK15"));
                }
                return s;
            }
            set
            {
                excute_Week = value;
            }
        }
        /// <summary>
        /// 执行周期(天)
        /// </summary>
        public int Excute_Cycle { get; set; }
        /// <summary>
        /// 休息周期(天)
        /// </summary>
        public int Rest_Cycle { get; set; }
        /// <summary>
        /// 操作员名称
        /// </summary>
        public string User_Name { get; set; }
        /// <summary>
        /// 巡检工具名称
        /// </summary>
        public string Device_Name { get; set; }
        /// <summary>
        /// 开始日期
        /// </summary>
        public string Start_Date { get; set; }
        /// <summary>
        /// 计划模式
        /// </summary>
        public string Plan_Mode
        {
            get
            {
                // Starts from UNKNOWN, so a code with no matching case still returns text and
                // never null. For example, "3" gives the PLANCYCLE text and "9" gives UNKNOWN.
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
                // Stored unchanged. Copying Plan_Mode from one instance to another stores the
                // translated text, which matches no case and so reads as UNKNOWN.
                plan_Mode = value;
            }
        }

        /// <summary>
        /// 执行日期
        /// </summary>
        public DateTime Excute_Date { get; set; }
        /// <summary>
        /// 起始巡检点名称
        /// </summary>
        public string Place_Name { get; set; }
        /// <summary>
        /// 巡检模式为[取决与设备]时显示设备中事件列表
        /// </summary>
        public string Event_List { get; set; }
        /// <summary>
        /// 优先级-异常录入影响计划项
        /// </summary>
        public int First_Add { get; set; }
        /// <summary>
        /// 流程图预警时间(分钟)
        /// </summary>
        public int Alert_Time { get; set; }
        /// <summary>
        /// 执行次数(-1或0-一直执行，大于1-执行N次结束)
        /// </summary>
        public int Excute_Times { get; set; }
    }
}
