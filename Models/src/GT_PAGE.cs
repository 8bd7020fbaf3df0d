namespace Models
{
    /// <summary>
    /// 页面信息
    /// </summary>
    public class GT_PAGE
    {
        /// <summary>
        /// 页面ID
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 页面名称
        /// </summary>
        public string text { get; set; }

        /// <summary>
        /// （Jquery Tree ）属性
        /// </summary>
        public string state { get; set; }

        /// <summary>
        /// （Jquery Tree ）属性
        /// </summary>
        public string iconCls { get; set; }

        /// <summary>
        /// （Jquery Tree ）属性
        /// </summary>
        public string url { get; set; }

        /// <summary>
        /// 父ID（Jquery Tree ）属性
        /// </summary>
        public int nid { get; set; }

        /// <summary>
        /// 顺序
        /// </summary>
        public int sx { get; set; }

        /// <summary>
        /// 是否可见
        /// </summary>
        public bool visible { get; set; }
    }
}
