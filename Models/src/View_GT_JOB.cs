namespace Models
{
    /// <summary>
    /// 岗位信息视图表Model
    /// </summary>
   public class View_GT_JOB
    {
        /// <summary>
        /// 岗位ID
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 岗位名称
        /// </summary>
        public string Job_Name { get; set; }

        /// <summary>
        /// 机构名称
        /// </summary>
        public string DepartMent_Name { get; set; }
    }
}
