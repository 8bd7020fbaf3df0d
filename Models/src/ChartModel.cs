/*
 * Holds one line's on-time, missed and wrong patrol counts and derives the on-time share as a
 * percentage string.
 */
using System;

namespace Models
{
    /// <summary>
    /// 巡更图表统计Model
    /// </summary>
    public class ChartModel
    {
        /// <summary>
        /// 线路名称
        /// </summary>
        public string Line_Name { get; set; }

        /// <summary>
        /// 按时
        /// </summary>
        public int OnTime_Count { get; set; }

        /// <summary>
        /// 漏巡
        /// </summary>
        public int Miss_Count { get; set; }

        /// <summary>
        /// 错巡
        /// </summary>
        public int Error_Count { get; set; }

        /// <summary>
        /// 巡更率
        /// </summary>
        public string Percent
        {
            get
            {

                try
                {
                    // With no records the ratio would be 0/0, so a fixed "0.00%" is returned
                    // instead.
                    if (OnTime_Count + Miss_Count + Error_Count == 0)
                    {
                        return "0.00%";
                    }
                    else
                    {
                        // Example: 3 on time, 1 missed and 2 wrong give 3/6 = 50, shown as "50%";
                        // 1 of 3 gives "33.33%", since rounding keeps at most two decimals.
                        return Math.Round(((double)OnTime_Count / (OnTime_Count + Miss_Count + Error_Count)) * 100, 2) + "%";
                    }

                }
                catch (Exception)
                {
                    return "0.00%";
                }




            }
        }
    }
}
