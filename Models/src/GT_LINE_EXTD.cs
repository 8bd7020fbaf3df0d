using System;

namespace Models
{
    /// <summary>
    /// 线路-地点信息表
    /// </summary>
    [Serializable]
    public class GT_LINE_EXTD
    {
        /// <summary>
        /// ID
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 线路ID
        /// </summary>
        public string Line_ID { get; set; }

        /// <summary>
        /// 地点ID
        /// </summary>
        public string Place_ID { get; set; }

        /// <summary>
        /// 顺序
        /// </summary>
        public int Line_Order { get; set; }

        /// <summary>
        /// 到下一个地点用时
        /// </summary>
        public int NextPlace_Time { get; set; }
        
        /// <summary>
        /// 停留时间
        /// </summary>
        public int Stay_Time { get; set; }

        /// <summary>
        /// 地点X轴坐标
        /// </summary>
        public double Map_X { get; set; }

        /// <summary>
        /// 地点Y轴坐标
        /// </summary>
        public double Map_Y { get; set; }
    }
}
