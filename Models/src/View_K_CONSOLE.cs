namespace Models
{
    /// <summary>
    /// 连接得终端数据.一个终端一条数据
    /// </summary>
    public class View_K_CONSOLE
    {
        /// <summary>
        /// 终端位置1-255
        /// </summary>
        public int Lw_TerminalID { get; set; }

        /// <summary>
        /// 是否数据可用:卡号是否为0
        /// </summary>
        public string Lw_Cmd { get; set; }

        /// <summary>
        /// 状态值
        /// </summary>
        public int Lw_StatusValue { get; set; }

        /// <summary>
        /// 返回值
        /// </summary>
        public int Lw_ReturnValue { get; set; }

        /// <summary>
        /// 终端的名称
        /// </summary>
        public string TerminalName { get; set; }
    }
}
