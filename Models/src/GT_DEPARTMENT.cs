using System;

namespace Models
{
    /// <summary>
    /// 机构信息
    /// </summary>
    [Serializable]
    public class GT_DEPARTMENT
    {
        /// <summary>
        /// 机构ID
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 机构名称
        /// </summary>
        public string DepartMent_Name { get; set; }

        /// <summary>
        /// 机构编号
        /// </summary>
        public string DepartMent_Number { get; set; }

        /// <summary>
        /// 机构父编号
        /// </summary>
        public string DepartMent_Parent { get; set; }

        /// <summary>
        /// 是否显示
        /// </summary>
        public bool Visible { get; set; }
    }
}
