namespace Models
{
    /// <summary>
    /// 排班信息视图
    /// </summary>    
    public class View_GT_SCHEDULING
    {
        /// <summary>
        /// 排班表唯一编号
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 排班名称
        /// </summary>
        public string Scheduling_Name { get; set; }
        /// <summary>
        /// 班组名称
        /// </summary>
        public string Team_Name { get; set; }
        /// <summary>
        /// 班次名称
        /// </summary>
        public string Class_Name { get; set; }
        /// <summary>
        /// 排班日期
        /// </summary>
        public string Scheduling_Date { get; set; }

        /// <summary>
        /// 部门名称
        /// </summary>
        public string DepartMent_Name { get; set; }
    }
}
