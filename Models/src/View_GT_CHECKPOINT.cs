namespace Models
{
    /// <summary>
    /// 地点信息视图表Model
    /// </summary>
   public class View_GT_CHECKPOINT
    {

        /// <summary>
        /// 地点ID
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 地点编号
        /// </summary>
        public int CheckPoint_Number { get; set; }

        /// <summary>
        /// 地点CARD码
        /// </summary>
        public string CheckPoint_Card { get; set; }

        /// <summary>
        /// 地点名称
        /// </summary>
        public string CheckPoint_Name { get; set; }

        /// <summary>
        /// 地点类型
        /// </summary>
        public string CheckPoint_Type { get; set; }

        /// <summary>
        /// 显示顺序
        /// </summary>
        public int Type_Order { get; set; }

        /// <summary>
        /// 机构名称
        /// </summary>
        public string DepartMent_Name { get; set; }

        /// <summary>
        /// 是否显示
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// 地点图片类型名称
        /// </summary>
        public string PlaceType_Name { get; set; }

        /// <summary>
        /// GPS地点经度
        /// </summary>
        public string GPS_Longitude { get; set; }

        /// <summary>
        /// GPS地点纬度
        /// </summary>
        public string GPS_Latitude { get; set; }

        /// <summary>
        /// 地点图片路径（废弃）
        /// </summary>
        public string Pic_Path { get; set; }

        /// <summary>
        /// 地点自定义事件
        /// </summary>
        public string Event_List { get; set; }

        /// <summary>
        /// 需要匹配指纹数
        /// </summary>
        public int Finger_Count { get; set; }

        /// <summary>
        /// 指纹地点UID
        /// </summary>
        public string User_Finger1 { get; set; }

        /// <summary>
        /// 指纹地点UID1
        /// </summary>
        public string User_Finger2 { get; set; }

        /// <summary>
        /// 指纹地点UID2
        /// </summary>
        public string User_Finger3 { get; set; }

        /// <summary>
        /// 指纹地点UID3
        /// </summary>
        public string User_Finger4 { get; set; }

        /// <summary>
        /// 需要匹配指静脉数
        /// </summary>
        public int Vein_Count { get; set; }

        /// <summary>
        /// 静脉地点UID1
        /// </summary>
        public string User_Vein1 { get; set; }

        /// <summary>
        /// 静脉地点UID2
        /// </summary>
        public string User_Vein2 { get; set; }

        /// <summary>
        /// 岗位名称
        /// </summary>
        public string Job_Name { get; set; }

        /// <summary>
        /// 班组名称
        /// </summary>
        public string Team_Name { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public string Event_State1 { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public string Event_State2 { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public string Event_State3 { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public string Event_State4 { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public string Event_State5 { get; set; }

        /// <summary>
        /// 最小值
        /// </summary>
        public double Min_Number { get; set; }

        /// <summary>
        /// 最大值
        /// </summary>
        public double Max_Number { get; set; }

        /// <summary>
        /// 地图名称
        /// </summary>
        public string Map_Name { get; set; }
    }
}
