namespace Models
{
    /// <summary>
    /// 巡更数据照片表
    /// </summary>
    public class GT_PATROL_PIC
    {
        /// <summary>
        /// ID
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 巡更数据ID
        /// </summary>
        public string Data_ID { get; set; }
        /// <summary>
        /// 巡更信息ID
        /// </summary>
        public string Info_ID { get; set; }
        /// <summary>
        /// 照片数据
        /// </summary>
        public byte[] Data_Pic { get; set; }

    }
}
