namespace Models
{
    /// <summary>
    /// 班组信息视图
    /// </summary>    
    public class View_GT_TEAM
    {
        /// <summary>
        /// 班组表唯一编号
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 班组名称
        /// </summary>
        public string Team_Name { get; set; }
        /// <summary>
        /// 部门名称
        /// </summary>
        public string DepartMent_Name { get; set; }
    }
}
