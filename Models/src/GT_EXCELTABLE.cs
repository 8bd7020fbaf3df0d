using System;

namespace Models
{
    /// <summary>
    /// Excel文件列名信息表
    /// </summary>
    [Serializable]
    public class GT_EXCELTABLE
    {
        /// <summary>
        /// ID
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 列CODE
        /// </summary>
        public string ColumnCode { get; set; }

        /// <summary>
        /// 列名称
        /// </summary>
        public string ColumnName { get; set; }

        /// <summary>
        /// 报表名称
        /// </summary>
        public string TableCode { get; set; }

        /// <summary>
        /// 列序号
        /// </summary>
        public int SquendIndex { get; set; }
    }
}
