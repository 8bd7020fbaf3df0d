using System;

namespace Models
{
    /// <summary>
    /// 班次信息
    /// </summary>
    [Serializable]
    public class GT_CLASS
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
        /// 机构编码
        /// </summary>
        public string DepartMent_Number { get; set; }
    }
}
