namespace Models
{
    /// <summary>
    /// 下载人员类型
    /// </summary>
    public class Down_UserModel
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int UserNumber { get; set; }
        /// <summary>
        /// 人员姓名
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 人员条码卡
        /// </summary>
        public string UserCard { get; set; }
        /// <summary>
        /// 指纹1
        /// </summary>
        public string Finger1 { get; set; }
        /// <summary>
        /// 指纹2
        /// </summary>
        public string Finger2 { get; set; }
        /// <summary>
        /// 指纹3
        /// </summary>
        public string Finger3 { get; set; }
        /// <summary>
        /// 指纹4
        /// </summary>
        public string Finger4 { get; set; }

    }
}
