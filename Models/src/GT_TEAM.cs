using System;

namespace Models
{
    /// <summary>
    /// 班组信息
    /// </summary>
    [Serializable]
    public class GT_TEAM
    {
        /// <summary>
        /// 班组ID
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 班组名称
        /// </summary>
        public string Team_Name { get; set; }

        /// <summary>
        /// 机构编码
        /// </summary>
        public string DepartMent_Number { get; set; }
    }
}
