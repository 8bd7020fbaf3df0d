namespace Models
{
    /// <summary>
    /// 控制台线程表
    /// </summary>
    public class K_CONSOLE
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 终端机ID
        /// </summary>
        public int Lw_TerminalID { get; set; }

        /// <summary>
        /// 序列值
        /// </summary>
        public int Lw_Seq { get; set; }

        /// <summary>
        /// 命令行
        /// </summary>
        public string Lw_Cmd { get; set; }

        /// <summary>
        /// 参数索引
        /// </summary>
        public string Lw_Para { get; set; }

        /// <summary>
        /// 命令执行返回值
        /// </summary>
        public int Lw_ReturnValue { get; set; }

        /// <summary>
        /// 命令完成状态标示,0代表未完成,1代表已完成,2代表执行命令结果成功,3代表执行命令结果失败
        /// </summary>
        public int Lw_StatusValue { get; set; }

        /// <summary>
        /// 命令行参数
        /// </summary>
        public string Lw_Data { get; set; }

        /// <summary>
        /// 发送数据的时间
        /// </summary>
        public string Lw_FTime { get; set; }
    }
}
