using System;

namespace Models
{
    /// <summary>
    /// 权限信息
    /// </summary>
    [Serializable]
    public class GT_ROLE
    {
        /// <summary>
        /// 权限ID
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 权限名称
        /// </summary>
        public string Role_Name { get; set; }

        /// <summary>
        /// 权限状态
        /// </summary>
        public string Role_State { get; set; }

        /// <summary>
        /// 权限功能页
        /// </summary>
        public string Role_Page { get; set; }
    }
}
