using System;

namespace Models
{
    /// <summary>
    /// 数据明细视图
    /// </summary>
    public class View_GT_PATROL_DATA
    {
        /// <summary>
        /// Unset times stay DateTime.MinValue; the Patrol_Time getter treats that value as "not
        /// patrolled yet".
        /// </summary>
        private DateTime patrol_time;
        private DateTime create_time;

        /// <summary>
        /// 明细ID
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 巡检时间
        /// </summary>
        public string Patrol_Time
        {
            get
            {
                // A record with no patrol time shows an empty string instead of "0001-01-01
                // 00:00:00".
                if (patrol_time == DateTime.MinValue)
                {
                    return "";
                }
                return patrol_time.ToString("yyyy-MM-dd HH:mm:ss");
            }
            set
            {
                // A null value becomes DateTime.MinValue and so reads back as "". An empty or
                // unparsable string throws FormatException, so the "" this getter returns cannot
                // be assigned back.
                patrol_time = Convert.ToDateTime(value);
            }
        }
        /// <summary>
        /// 巡检员编号
        /// </summary>
        public string User_Number { get; set; }
        /// <summary>
        /// 巡检员名称
        /// </summary>
        public string User_Name { get; set; }
        /// <summary>
        /// 班组名称
        /// </summary>
        public string Team_Name { get; set; }
        /// <summary>
        /// 巡检设备编号
        /// </summary>
        public string Device_Number { get; set; }
        /// <summary>
        /// 巡检设备名称
        /// </summary>
        public string Device_Name { get; set; }
        /// <summary>
        /// 巡检点编号
        /// </summary>
        public string Place_Number { get; set; }
        /// <summary>
        /// 巡检点名称
        /// </summary>
        public string Place_Name { get; set; }
        /// <summary>
        /// 部门名称
        /// </summary>
        public string DepartMent_Name { get; set; }
        /// <summary>
        /// 正常标志0-正常1-异常2-未巡3-缺失
        /// </summary>
        public int Dflag { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public string Create_Time
        {
            get
            {
                // There is no MinValue check here, so an unset creation time is shown as
                // "0001-01-01 00:00:00".
                return create_time.ToString("yyyy-MM-dd HH:mm:ss");
            }
            set
            {
                create_time = Convert.ToDateTime(value);
            }
        }
        /// <summary>
        /// 详细信息关联ID(关联ENV_PATROL_INFORMATION)
        /// </summary>
        public string Info_ID { get; set; }
        
        /// <summary>
        /// 异常计数(小于0-没有异常)
        /// </summary>
        public int Event_Count { get; set; }
        /// <summary>
        /// 电源编号
        /// </summary>
        public string Power_Number { get; set; }
    }
}
