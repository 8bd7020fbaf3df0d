namespace Models
{
    /// <summary>
    /// 绿牌设备基本信息
    /// </summary>
    public class HIDDeviceModel
    {
        /// <summary>
        /// 功能开关 0为全开#|1为读卡#|2为IC卡开#|4为CPU卡开#|8为Mifare卡开#|16为HID卡开#|32为门禁开#|128为验卡函数调用开
        /// </summary>
        public int Enable { get; set; }
        /// <summary>
        /// 读卡器编号
        /// </summary>
        public string Device { get; set; }
        /// <summary>
        /// 单位名称
        /// </summary>
        public string CompanyName { get; set; }
        /// <summary>
        /// 卡类型 0 为HID卡 |1 为门禁接口 |2 为纯文本输出 |3 为Wiegand输出 |4 为见证易
        /// </summary>
        public int CardType { get; set; }
        /// <summary>
        /// 打印机IP
        /// </summary>
        public string IP { get; set; }
        /// <summary>
        /// 打印机端口
        /// </summary>
        public int Port { get; set; }
        /// <summary>
        /// 使用GPRS网络传输数据 0 为不开启|1 为推送|2 为轮询|3 为WiFi推送
        /// </summary>
        public int GprsFlag { get; set; }
        /// <summary>
        /// GPRS访问间隔（秒）
        /// </summary>
        public int GprsInterval { get; set; }
        /// <summary>
        /// 欢迎词声音 0为嘀嘀声#|1为简单欢迎词#|2企业欢迎词
        /// </summary>
        public int Wellcome { get; set; }
        /// <summary>
        /// 指纹模块 0不使用#|1第一代指纹模块#|2第二代指纹模块
        /// </summary>
        public int Finger { get; set; }
        /// <summary>
        /// 报警电话
        /// </summary>
        public string Tel { get; set; }
        /// <summary>
        /// 语言 0为中文#|1为日文#| 2为英文#| 3为韩语#|4为葡萄牙#|5为法语
        /// </summary>
        public int Language { get; set; }
        /// <summary>
        /// 自动关机 0为无自动关机或指示灯#| 1为自动关机#|2为自动关机且指示灯循环显示
        /// </summary>
        public int AutoOff { get; set; }
        /// <summary>
        /// GPRS版本 0为无#|1为433#|2为868
        /// </summary>
        public int Gprs { get; set; }
    }
}
