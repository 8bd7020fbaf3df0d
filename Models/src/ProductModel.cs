namespace Models
{
    /// <summary>
    /// 自定义设备SDK参数
    /// </summary>
    public class ProductModel
    {
        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 通讯协议
        /// </summary>
        public string Protocol { get; set; }

        /// <summary>
        /// 波特率
        /// </summary>
        public int BaudRate { get; set; }

        /// <summary>
        /// 是否支持指纹
        /// </summary>
        public bool Finger { get; set; }

        /// <summary>
        /// 是否支持静脉
        /// </summary>
        public bool Vein { get; set; }

        /// <summary>
        /// 是否支持粉色卡
        /// </summary>
        public bool CardReader { get; set; }

        /// <summary>
        /// 是否支持自定义地点事件
        /// </summary>
        public bool EventState { get; set; }

        /// <summary>
        /// 是否支持自定义地点事件
        /// </summary>
        public bool PlaceEvent { get; set; }

        /// <summary>
        /// 是否支持下载
        /// </summary>
        public bool Download { get; set; }

        /// <summary>
        /// 是否支持监控
        /// </summary>
        public bool Monitor { get; set; }

        /// <summary>
        /// 是否支持GPRS
        /// </summary>
        public bool GPRSServer { get; set; }

        /// <summary>
        /// 是否显示设备名称
        /// </summary>
        public bool ShowName { get; set; }

        /// <summary>
        /// 是否支持绿色HID卡
        /// </summary>
        public bool HID { get; set; }

        /// <summary>
        /// 设备型号
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// 100条用户列表
        /// </summary>
        public bool User100 { get; set; }

        /// <summary>
        /// 计划下载类型
        /// </summary>
        public int DownloadPlanType { get; set; }

        /// <summary>
        /// 显示电量
        /// </summary>
        public bool ShowPower { get; set; }

        /// <summary>
        /// 可以修改设备编号
        /// </summary>
        public bool CanSetNumber { get; set; }

        /// <summary>
        /// 设备编号长度
        /// </summary>
        public int NumberLen { get; set; }

        /// <summary>
        /// 信息下载类型
        /// </summary>
        public int DownloadInfoType { get; set; }

        /// <summary>
        /// 巡更信息回收类型
        /// </summary>
        public int ExcuteRecordType { get; set; }
        /// <summary>
        /// 采集器上设置事件
        /// </summary>
        public bool EventDevice { get; set; }
        /// <summary>
        /// 设备支持在线功能
        /// </summary>
        public bool Online { get; set; }
        /// <summary>
        /// 支持远程控制
        /// </summary>
        public bool RemoteControl { get; set; }
    }
}
