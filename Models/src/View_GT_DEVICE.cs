namespace Models
{
    /// <summary>
    /// 设备信息视图表Model
    /// </summary>
   public class View_GT_DEVICE
    {
        /// <summary>
        /// 设备ID
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 设备名称
        /// </summary>
        public string Device_Name { get; set; }

        /// <summary>
        /// 设备编号
        /// </summary>
        public string Device_Number { get; set; }

        /// <summary>
        /// 机构名称
        /// </summary>
        public string DepartMent_Name { get; set; }

        /// <summary>
        /// 员工名称
        /// </summary>
        public string User_Name { get; set; }

        /// <summary>
        /// 是否可见
        /// </summary>
        public bool Visible { get; set; }
    }
}
