namespace Models
{
    /// <summary>
    /// 地点图片类型信息表
    /// </summary>
    public class GT_PLACETYPE
    {
        /// <summary>
        /// ID
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 地点图片类型名称
        /// </summary>
        public string Place_Type { get; set; }
        /// <summary>
        /// 地点代表图片
        /// </summary>
        public byte[] Place_Pic { get; set; }
        /// <summary>
        /// 构造方法
        /// </summary>
        public GT_PLACETYPE()
        { }
    }
}
