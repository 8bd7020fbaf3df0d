namespace Models
{
    /// <summary>
    /// 登录信息视图
    /// </summary>    
    public class View_GT_LOGIN
    {
        /// <summary>
        /// 登录表唯一编号
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 登录用户名
        /// </summary>
        public string Login_Name { get; set; }

        /// <summary>
        /// 登录密码
        /// </summary>
        public string Login_Password { get; set; }

        /// <summary>
        /// 用户编号
        /// </summary>
        public int Other_ID { get; set; }
        /// <summary>
        /// 部门名称
        /// </summary>
        public string DepartMent_Name { get; set; }
        /// <summary>
        /// 部门编号
        /// </summary>
        public string DepartMent_Number { get; set; }
        /// <summary>
        /// 帐号可用状态(1-可用，2-不可用)
        /// </summary>
        public string Login_State { get; set; }

        /// <summary>
        /// 角色ID
        /// </summary>
        public int Role_ID { get; set; }
        /// <summary>
        /// 角色名称
        /// </summary>
        public string Role_Name { get; set; }
        /// <summary>
        /// 角色能够访问的菜单，页面ID集
        /// </summary>
        public string Role_Page { get; set; }
    }
}
