/*
 * Reads, counts and deletes patrol records in an Access database by building SQL text and passing
 * it to the inherited Select, GetCount, Delete and helper reader calls. The paged view query joins
 * each record to its department row and uses two copies of every filter. One copy carries the l
 * alias for the joined SELECT, and the other is bare for GetCount, which fills recordCount before
 * the page is read. Department filtering is a prefix match on DepartMent_Number. Date literals
 * switch from #...# delimiters to quoted strings whenever Languages.MultiLanguage.culture is
 * th-TH, and caller text passes through EscapeSql before it is embedded in quotes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Models;
using System.Data.OleDb;

namespace AccessDAL
{
    /// <summary>
    /// 表GT_PATROL_DATA的数据层操作
    /// </summary>
    public class GT_PATROL_DATAService : CommonService<GT_PATROL_DATA>, IDAL.IGT_PATROL_DATAService, IDAL.ICommonService<GT_PATROL_DATA>
    {

        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' literal, e.g. it's
        /// becomes it''s, which SQL reads back as the original text; null stays null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Pages by id range: the page's ids lie BETWEEN minmax(id) over the first
        /// pageIndex*pageSize rows and minmax(id) over the first (pageIndex-1)*pageSize+1 rows,
        /// both in the result's order. For pageIndex 2, pageSize 10, minmax "MAX" and ascending
        /// ids, the bounds are the 20th and 11th id. This matches the page only while id order
        /// agrees with the sort order; isdesc is glued straight after l.ID, so it must be empty or
        /// start with a space, e.g. " DESC".
        /// </summary>
        private List<View_GT_PATROL_DATA> SelectViewByPage(string fields, string whereCondition, string whereCondition2, string orderCondition, int pageIndex, int pageSize, out int recordCount, string minmax, string isdesc)
        {
            if (fields == "")
            {
                fields = "*";
            }
            // recordCount covers every matching row, not just the returned page, and is set before
            // the page query runs.
            recordCount = GetCount(whereCondition2, "");
            // With an empty whereCondition the outer WHERE is followed directly by the BETWEEN
            // test; otherwise the condition plus AND is inserted before it.
            using (OleDbDataReader dataReader = helper.GetDataReader(@"SELECT " + fields + " FROM [GT_PATROL_DATA] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER WHERE" + (((whereCondition != null) && (whereCondition.Length != 0)) ? (" " + whereCondition + " AND") : "") 
                +  @" l.id BETWEEN  (SELECT "+ minmax + "(id) FROM (SELECT TOP " + Convert.ToString(pageIndex * pageSize) + @" l.id FROM [GT_PATROL_DATA] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER " +
                 (((whereCondition != null) && (whereCondition.Length != 0)) ? (" WHERE " + whereCondition) : "") + (((orderCondition != null) && (orderCondition.Length != 0)) ? ((" ORDER BY " + orderCondition)) : ((" ORDER BY l.ID" + isdesc ))) + @")) AND  (SELECT " +
                                    minmax + "(id) FROM (SELECT TOP " + Convert.ToString((pageIndex - 1) * pageSize + 1) + @" l.id FROM [GT_PATROL_DATA] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER " + (((whereCondition != null) && (whereCondition.Length != 0)) ? ((" WHERE " + whereCondition)) : ("")) + (((orderCondition != null) && (orderCondition.Length != 0)) ? ((" ORDER BY " + orderCondition)) : ((" ORDER BY l.ID" + isdesc))) + "))"
                + (((orderCondition != null) && (orderCondition.Length != 0)) ? ((" ORDER BY " + orderCondition)) : ((" ORDER BY l.ID" + isdesc))))
                )
            {
                return ReaderToObjects<View_GT_PATROL_DATA>(dataReader);
            }
        }

        /// <summary>
        /// Pages by exclusion: page 1 is TOP pageSize of the filtered, ordered join; later pages
        /// LEFT JOIN the filtered rows to the ids of the first (pageIndex-1)*pageSize rows in the
        /// same order, drop rows that found a match, and return TOP pageSize of the rest. With
        /// pageIndex 3 and pageSize 20, the 40 ids of pages 1 and 2 are excluded and the next 20
        /// rows come back. The inner and outer queries share orderCondition, which must give a
        /// fixed order for the excluded rows to be exactly the earlier pages.
        /// </summary>
        private List<View_GT_PATROL_DATA> SelectViewByPage(string fields, string whereCondition, string whereCondition2, string orderCondition, int pageIndex, int pageSize, out int recordCount)
        {
            if (fields == "")
            {
                fields = "*";
            }
            recordCount = GetCount(whereCondition2, "");
            using (OleDbDataReader dataReader = helper.GetDataReader(pageIndex == 1 ?
                @"SELECT TOP " + pageSize + " " + fields + @" FROM [GT_PATROL_DATA] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER " +
                (((whereCondition != null) && (whereCondition.Length != 0)) ? (" WHERE " + whereCondition) : "") +
                (((orderCondition != null) && (orderCondition.Length != 0)) ? ((" ORDER BY " + orderCondition)) : ((" ORDER BY l.ID"))) :
                @"SELECT TOP " + pageSize + " * FROM (SELECT " + fields + @" FROM [GT_PATROL_DATA] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER WHERE " +
                (((whereCondition != null) && (whereCondition.Length != 0)) ? ((whereCondition)) : ("")) +
                (((orderCondition != null) && (orderCondition.Length != 0)) ? ((" ORDER BY " + orderCondition)) : ((" ORDER BY l.ID"))) + ") l LEFT JOIN (" +
                                       @"SELECT TOP " + (pageIndex - 1) * pageSize + " l.ID AS IDD FROM [GT_PATROL_DATA] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER WHERE " +
(((whereCondition != null) && (whereCondition.Length != 0)) ? ((whereCondition)) : ("")) +
(((orderCondition != null) && (orderCondition.Length != 0)) ? ((" ORDER BY " + orderCondition)) : ((" ORDER BY l.ID"))) + ") b ON l.ID=b.IDD WHERE b.IDD is null " +
(((orderCondition != null) && (orderCondition.Length != 0)) ? ((" ORDER BY " + orderCondition)) : ((" ORDER BY l.ID")))
))
            {
                return ReaderToObjects<View_GT_PATROL_DATA>(dataReader);
            }
        }


        /// <summary>
        /// 根据条件查询获取分页记录
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="departMent_Number"></param>
        /// <param name="search"></param>
        /// <returns></returns>
        public List<View_GT_PATROL_DATA> GetViewListByDeptAndPage(string departMent_Number, PatrolDataSearchModel search, int pageIndex, int pageSize, out int recordCount)
        {
            // Only these columns are read; d.DepartMent_Name comes from the left-joined department
            // and is null where none matches.
            string fields = "l.id,l.Patrol_Time,l.User_Number,l.User_Name,l.Team_Name,l.Device_Number,l.Device_Name,l.Place_Number,l.Place_Name,l.Create_Time,l.Info_ID,d.DepartMent_Name,l.Power_Number";
            string deptNumber = EscapeSql(departMent_Number);
            // Default filter: department numbers starting with departMent_Number, plus today's
            // Patrol_Time from 00:00:00 to 23:59:59. MID(x,1,n) takes the first n characters, so
            // with "01" n is 2 and "01" and "0105" match but "02" does not. n uses the unescaped
            // length because each doubled quote reads back as one character; departMent_Number
            // must not be null, since its Length is read.
            string whereCondition = string.Format(@"MID(l.DepartMent_Number,1,{0})='{1}' AND l.Patrol_Time>=#{2}# AND l.Patrol_Time<=#{3}#", departMent_Number.Length, deptNumber, DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00", DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59");
            string whereCondition2 = string.Format(@"MID(DepartMent_Number,1,{0})='{1}' AND Patrol_Time>=#{2}# AND Patrol_Time<=#{3}#", departMent_Number.Length, deptNumber, DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00", DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59");


            // Under th-TH the date bounds become quoted strings instead of #...# literals, a swap
            // repeated in the date filters below.
            if (Languages.MultiLanguage.culture == "th-TH")
            {
                whereCondition = string.Format(@"MID(l.DepartMent_Number,1,{0})='{1}' AND l.Patrol_Time>='{2}' AND l.Patrol_Time<='{3}'", departMent_Number.Length, deptNumber, DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00", DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59");
                whereCondition2 = string.Format(@"MID(DepartMent_Number,1,{0})='{1}' AND Patrol_Time>='{2}' AND Patrol_Time<='{3}'", departMent_Number.Length, deptNumber, DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00", DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59");
            }


            // Without a search, rows come by patrol time with id breaking ties, giving the fixed
            // order the exclusion paging needs.
            string orderCondition = @"l.Patrol_Time,l.id";

            // A search replaces the default filter entirely: today's range is dropped and the
            // caller's StartTime/EndTime range and name filters apply instead.
            if (search != null)
            {
                string sWhereCondition = "";
                string sWhereCondition1 = "";
                string timeField = "";
                string orderCondition1 = "";

                // Search_Type and Order_Type are compared with these localized texts, so they must
                // hold the current language's display text; any other value falls back to
                // Create_Time filtering and Create_Time ascending order.
                string byPatrolTime = Languages.MultiLanguage.GetText("BYPATROLTIME");
                string byCreateTime = Languages.MultiLanguage.GetText("BYCREATETIME");
                string byPatrolTimeASC = Languages.MultiLanguage.GetText("PATROLTIMEASC");
                string byPatrolTimeDESC = Languages.MultiLanguage.GetText("PATROLTIMEDESC");
                string byCreateTimeASC = Languages.MultiLanguage.GetText("CREATETIMEASC");
                string byCreateTimeDESC = Languages.MultiLanguage.GetText("CREATETIMEDESC");

                if (search.Search_Type == byPatrolTime)
                {
                    timeField = "Patrol_Time";
                }
                else if (search.Search_Type == byCreateTime)
                {
                    timeField = "Create_Time";
                }
                else
                {
                    timeField = "Create_Time";
                }

                if (search.Order_Type == byPatrolTimeASC)
                {
                    orderCondition1 = "l.Patrol_Time,l.id";
                }
                else if (search.Order_Type == byPatrolTimeDESC)
                {
                    orderCondition1 = "l.Patrol_Time DESC,l.id DESC";
                }
                else if (search.Order_Type == byCreateTimeASC)
                {
                    orderCondition1 = "l.Create_Time,l.id";
                }
                else if (search.Order_Type == byCreateTimeDESC)
                {
                    orderCondition1 = "l.Create_Time DESC,l.id DESC";
                }
                else
                {
                    orderCondition1 = "l.Create_Time,l.id";
                }

                // timeField chooses which time column the StartTime/EndTime range filters on;
                // both bounds are inclusive.
                sWhereCondition = string.Format(@" AND l.{0}>=#{1}# AND l.{2}<=#{3}#", timeField, search.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), timeField, search.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                sWhereCondition1 = string.Format(@" AND {0}>=#{1}# AND {2}<=#{3}#", timeField, search.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), timeField, search.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));

                // For th-TH, a patrol-time search uses quoted bounds, while a create-time search
                // keeps #...# literals but moves both bounds back 543 years, e.g. a StartTime in
                // year 2567 is written as 2024; any other Search_Type keeps the # form built
                // above.
                if (Languages.MultiLanguage.culture == "th-TH")
                {
                    if (search.Search_Type == byPatrolTime)
                    {
                        sWhereCondition = string.Format(@" AND l.{0}>='{1}' AND l.{2}<='{3}'", timeField, search.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), timeField, search.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                        sWhereCondition1 = string.Format(@" AND {0}>='{1}' AND {2}<='{3}'", timeField, search.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), timeField, search.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    }
                    else if (search.Search_Type == byCreateTime)
                    {
                        sWhereCondition = string.Format(@" AND l.{0}>=#{1}# AND l.{2}<=#{3}#", timeField, search.StartTime.AddYears(-543).ToString("yyyy-MM-dd HH:mm:ss"), timeField, search.EndTime.AddYears(-543).ToString("yyyy-MM-dd HH:mm:ss"));
                        sWhereCondition1 = string.Format(@" AND {0}>=#{1}# AND {2}<=#{3}#", timeField, search.StartTime.AddYears(-543).ToString("yyyy-MM-dd HH:mm:ss"), timeField, search.EndTime.AddYears(-543).ToString("yyyy-MM-dd HH:mm:ss"));
                    }
                }

                // Each non-empty name adds an exact match on the escaped value; a null name passes
                // the != "" test and becomes an empty literal, since string.Format writes null as
                // empty.
                if (search.User_Name != "")
                {
                    sWhereCondition += string.Format(@" AND l.User_Name='{0}'", EscapeSql(search.User_Name));
                    sWhereCondition1 += string.Format(@" AND User_Name='{0}'", EscapeSql(search.User_Name));
                }

                if (search.Place_Name != "")
                {
                    sWhereCondition += string.Format(@" AND l.Place_Name='{0}'", EscapeSql(search.Place_Name));
                    sWhereCondition1 += string.Format(@" AND Place_Name='{0}'", EscapeSql(search.Place_Name));
                }

                if (search.Device_Name != "")
                {
                    sWhereCondition += string.Format(@" AND l.Device_Name='{0}'", EscapeSql(search.Device_Name));
                    sWhereCondition1 += string.Format(@" AND Device_Name='{0}'", EscapeSql(search.Device_Name));
                }

                // No_Visible drops rows whose Place_Number is any of these four fixed codes.
                if (search.No_Visible)
                {
                    sWhereCondition += " AND l.Place_Number<>'FFFFFFFF' AND l.Place_Number<>'DDDDDDDD' AND l.Place_Number<>'EEEEEEEE' AND l.Place_Number<>'AAAAAAAA' ";
                    sWhereCondition1 += " AND Place_Number<>'FFFFFFFF' AND Place_Number<>'DDDDDDDD' AND Place_Number<>'EEEEEEEE' AND Place_Number<>'AAAAAAAA'";
                }


                // The search filters are part of the format string itself, so any { or } in user
                // text is doubled first; otherwise string.Format would throw or read it as a
                // placeholder. Only {0} and {1}, the prefix length and escaped department number,
                // are filled.
                whereCondition = string.Format(@"MID(l.DepartMent_Number,1,{0})='{1}'" + sWhereCondition.Replace("{", "{{").Replace("}", "}}"), departMent_Number.Length, deptNumber);
                whereCondition2 = string.Format(@"MID(DepartMent_Number,1,{0})='{1}'" + sWhereCondition1.Replace("{", "{{").Replace("}", "}}"), departMent_Number.Length, deptNumber);

                // The sort chosen from Order_Type replaces the default; each option ends in l.id
                // so equal times still have a fixed order.
                orderCondition = orderCondition1;

            }




            return SelectViewByPage(fields, whereCondition, whereCondition2, orderCondition, pageIndex, pageSize, out   recordCount);
        }


       


        /// <summary>
        /// 查询得到一条和要插入相同记录信息
        /// </summary>
        /// <param name="patrol_time"></param>
        /// <param name="Device_Number"></param>
        /// <param name="Place_Number"></param>
        /// <returns></returns>
        public GT_PATROL_DATA GetSameData(DateTime patrol_time, string Device_Number,string Place_Number)
        {
            // TOP 1 rides inside the field list given to Select; a match needs the same patrol
            // time to the second, device number and place number.
            string fields = "top 1 *";
            string whereCondition = string.Format("Patrol_Time=#{0}# AND Device_Number='{1}' AND Place_Number='{2}'", patrol_time.ToString("yyyy-MM-dd HH:mm:ss"), EscapeSql(Device_Number), EscapeSql(Place_Number));
            if (Languages.MultiLanguage.culture == "th-TH")
            {
                whereCondition = string.Format("Patrol_Time='{0}' AND Device_Number='{1}' AND Place_Number='{2}'", patrol_time.ToString("yyyy-MM-dd HH:mm:ss"), EscapeSql(Device_Number), EscapeSql(Place_Number));
            }
            string orderCondition = "";
            // FirstOrDefault gives the type's default, null for a reference type, when no row
            // matches.
            return Select(fields, whereCondition, orderCondition).FirstOrDefault();
        }

        /// <summary>
        /// 根据学习器编号的最后一条
        /// </summary>
        /// <param name="Device_Number"></param>
        /// <returns></returns>
        public GT_PATROL_DATA GetLastDataByDeviceNumber(string Device_Number, object id)
        {
            string fields = "top 1 *";
            string whereCondition = string.Format("Device_Number='{0}'", EscapeSql(Device_Number));
            // With an id, only smaller ids qualify, so id 57 with id DESC order yields the
            // device's row with the highest id below 57; without one it is the device's highest
            // id. A non-numeric id makes Convert.ToInt64 throw.
            if (id != null && Convert.ToString(id) != "")
            {
                whereCondition += " AND id<" + Convert.ToInt64(id);
            }
            string orderCondition = "id DESC";
            return Select(fields, whereCondition, orderCondition).FirstOrDefault();
        }

        //获取100条上传记录
        public List<GT_PATROL_DATA> GetTop100Record()
        {
            // Up to 100 rows with Dflag=0, lowest id first; fewer come back when fewer match.
            string fields = "top 100 *";
            string whereCondition = "Dflag=0";
            string orderCondition = "id";
            return Select(fields, whereCondition, orderCondition);
        }



        /// <summary>
        /// 获取少于等于给定时间的数据条数
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public int GetCountByTime(DateTime time)
        {
            // The bound is inclusive: a record at exactly time is counted.
            string whereCondition = string.Format("Patrol_Time<=#{0}#", time.ToString("yyyy-MM-dd HH:mm:ss"));
            if (Languages.MultiLanguage.culture == "th-TH")
            {
                whereCondition = string.Format("Patrol_Time<='{0}'", time.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            return GetCount(whereCondition, "");
        }

        /// <summary>
        /// 根据时间范围删除数据
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        public int DeleteDataByTime(Nullable<DateTime> start, DateTime end)
        {
            // Without start, everything up to and including end is deleted.
            string whereCondition = string.Format("Patrol_Time<=#{0}#", end.ToString("yyyy-MM-dd HH:mm:ss"));
            if (Languages.MultiLanguage.culture == "th-TH")
            {
                whereCondition = string.Format("Patrol_Time<='{0}'", end.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            if (start.HasValue)
            {
                // With start the condition is rebuilt from scratch, replacing the end-only filter;
                // both bounds are inclusive.
                whereCondition = string.Format("Patrol_Time>=#{0}# AND Patrol_Time<=#{1}#", Convert.ToDateTime(start).ToString("yyyy-MM-dd HH:mm:ss"), end.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Languages.MultiLanguage.culture == "th-TH")
                {
                    whereCondition = string.Format("Patrol_Time>='{0}' AND Patrol_Time<='{1}'", Convert.ToDateTime(start).ToString("yyyy-MM-dd HH:mm:ss"), end.ToString("yyyy-MM-dd HH:mm:ss"));
                }
            }
            return Delete(whereCondition);
        }

    }//Class end   
}
