using System;

namespace Models
{
    /// <summary>
    /// 登录信息
    /// </summary>
    [Serializable]
    public class GT_LOGIN
    {
        /// <summary>
        /// ID
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 登录名
        /// </summary>
        public string Login_Name { get; set; }

        /// <summary>
        /// 登录密码
        /// </summary>
        public string Login_Password { get; set; }

        /// <summary>
        /// 关联ID（硬件管理员绑定员工）
        /// </summary>
        public int Other_ID { get; set; }

        /// <summary>
        /// 机构编号
        /// </summary>
        public string DepartMent_Number { get; set; }

        /// <summary>
        /// 登录类型
        /// </summary>
        public string Login_State { get; set; }

        /// <summary>
        /// 权限ID
        /// </summary>
        public string Role_ID { get; set; }
    }
}
