namespace Models
{
    /// <summary>
    /// 班次信息视图表Model
    /// </summary>
   public class View_GT_CLASS
    {
        /// <summary>
        /// 班次ID
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 班次名称
        /// </summary>
        public string Class_Name { get; set; }

        /// <summary>
        /// 机构名称
        /// </summary>
        public string DepartMent_Name { get; set; }
    }
}
