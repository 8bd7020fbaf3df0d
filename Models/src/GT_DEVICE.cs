using System;

namespace Models
{
    /// <summary>
    /// 设备信息
    /// </summary>
    [Serializable]
    public class GT_DEVICE
    {
        /// <summary>
        /// 设备ID
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 设备名称
        /// </summary>
        public string Device_Name { get; set; }

        /// <summary>
        /// 设备编码
        /// </summary>
        public string Device_Number { get; set; }

        /// <summary>
        /// 机构代码
        /// </summary>
        public string DepartMent_Number { get; set; }

        /// <summary>
        /// 设备状态
        /// </summary>
        public string Device_State { get; set; }

        /// <summary>
        /// 捆绑员工(废弃)
        /// </summary>
        public string Bind_User { get; set; }

        /// <summary>
        /// 是否显示
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// 下载日期
        /// </summary>
        public DateTime Upload_Time { get; set; }
    }
}
