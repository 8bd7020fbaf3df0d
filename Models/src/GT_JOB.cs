using System;

namespace Models
{
    /// <summary>
    /// 岗位信息
    /// </summary>
    [Serializable]
    public class GT_JOB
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
        /// 机构编码
        /// </summary>
        public string DepartMent_Number { get; set; }
    }
}
