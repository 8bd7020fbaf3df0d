using System;

namespace Models
{
    /// <summary>
    /// 地图信息
    /// </summary>
    [Serializable]
    public class GT_MAP
    {
        /// <summary>
        /// 地图ID
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 机构编码
        /// </summary>
        public string DepartMent_Number { get; set; }

        /// <summary>
        /// 关联线路ID
        /// </summary>
        public string Line_ID { get; set; }

        /// <summary>
        /// 地图数据（废弃）
        /// </summary>
        public byte[] Map_Data { get; set; }

        /// <summary>
        /// 地图名称
        /// </summary>
        public string Map_Name { get; set; }
    }
}
