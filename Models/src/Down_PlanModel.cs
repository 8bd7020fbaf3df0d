using System.Collections.Generic;

namespace Models
{
    /// <summary>
    /// 下载计划类型
    /// </summary>
    public class Down_PlanModel
    {
        /// <summary>
        /// 计划编号
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 计划名称
        /// </summary>
        public string PlanName { get; set; }

        /// <summary>
        /// 计划地点数
        /// </summary>
        public int PlaceCount { get; set; }

        /// <summary>
        /// 计划详情（下载计划地点列表）
        /// </summary>
        public List<Down_PlanDetailsModel> PlanDetails { get; set; }
    }
}
