/*
 * Reads and adjusts attendance checkpoint rows in an Access database by building SQL text and
 * passing it to the inherited helper, Select, Update and GetCount members. Single-table lookups go
 * through Select and return GT_CHECKPOINT. Lookups that need names go through SelectView, which
 * left-joins department, job, team and map tables so rows come back as View_GT_CHECKPOINT. Grid
 * lists go through SelectViewByPage, which also reports a total count. Most text values spliced
 * into quoted SQL literals pass through SqlText first, and most department filters match by code
 * prefix so a department brings in its sub-departments.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using DBUtility;
using IDAL;
using Models;
using System.Linq;
using Languages;

namespace AccessDAL
{
    /// <summary>
    ///电子考勤_考勤点 服务类。
    /// </summary>
    public class GT_CHECKPOINTService : CommonService<GT_CHECKPOINT>, IGT_CHECKPOINTService
    {
        #region 扩展

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlText(string value)
        {
            // Doubling each single quote lets the value sit inside a '...' SQL literal: a'b
            // becomes a''b. Null stays null, and string.Format then writes it as nothing, giving
            // ''.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 执行SQL查询指定的表对应的view
        /// </summary>
        /// <param name="fields">要查询的字段列表(为空时，查询所有字段)</param>
        /// <param name="whereCondition">“WHERE”子句的搜索条件(为空时，不应用条件)</param>
        /// <param name="orderCondition">“ORDER BY”子句的条件(为空时，不应用排序方式)</param>
        /// <returns>list</returns>
        private List<View_GT_CHECKPOINT> SelectView(string fields, string whereCondition, string orderCondition)
        {
            // An empty field list becomes *. Callers may start fields with TOP 1, which then lands
            // right after SELECT.
            if (fields == "") { fields = "*"; }
            List<View_GT_CHECKPOINT> list;
            // Access needs the nested parentheses to chain several LEFT JOINs in one FROM. The
            // alias l is the checkpoint table, so callers' conditions name l., d., j., t. and m.
            // columns. Checkpoints lacking a department, job, team or map still appear, with nulls
            // in the joined columns.
            String strSQL = "SELECT " + fields + " FROM ((([GT_CHECKPOINT] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER) LEFT JOIN [GT_JOB] j on l.JOB_ID=j.ID) LEFT JOIN [GT_TEAM] t on l.TEAM_ID=t.ID) LEFT JOIN [GT_MAP] m on l.Map_ID=m.ID";
            // WHERE and ORDER BY are appended only when their conditions are non-empty.
            if (whereCondition != null && whereCondition.Length > 0) { strSQL += " WHERE " + whereCondition; }
            if (orderCondition != null && orderCondition.Length > 0) { strSQL += " ORDER BY " + orderCondition; }
            // The using block disposes the reader once ReaderToObjects has copied its rows into
            // view objects.
            using (OleDbDataReader reader = helper.GetDataReader(strSQL))
            {
                list = ReaderToObjects<View_GT_CHECKPOINT>(reader);
            }
            return list;
        }

        /// <summary>
        /// 执行SQL分页查询指定的表对应的View
        /// </summary>
        /// <param name="fields">要查询的字段列表(为空时，查询所有字段)</param>
        /// <param name="whereCondition">“WHERE”子句的搜索条件(为空时，不应用条件)</param>
        /// <param name="whereCondition2">当总数不是在当前表格中查询时，要指定的SELECT FROM</param>
        /// <param name="orderCondition">“ORDER BY”子句的条件(为空时，不应用排序方式)，必须指定排序字段</param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// /// <param name="recordCount"></param>
        private List<View_GT_CHECKPOINT> SelectViewByPage(string fields, string whereCondition, string whereCondition2, string orderCondition, int pageIndex, int pageSize, out int recordCount)
        {
            if (fields == "") { fields = "*"; }
            // The total comes from the inherited GetCount with whereCondition2, which callers
            // write without table aliases. It is computed before the page query and does not
            // depend on pageIndex.
            recordCount = GetCount(whereCondition2, "");
            List<View_GT_CHECKPOINT> list;
            string strSQL = "";

            // Page 1 is a plain TOP pageSize query. Later pages skip earlier rows with an
            // anti-join, since Access SQL has no OFFSET.
            if (pageIndex == 1)
            {
                // Only the department, job and team tables are joined in the paged query, so map
                // columns cannot be selected here.
                strSQL = "SELECT TOP " + pageSize + " " + fields + " FROM (([GT_CHECKPOINT] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER) LEFT JOIN [GT_JOB] j on l.JOB_ID=j.ID) LEFT JOIN [GT_TEAM] t on l.TEAM_ID=t.ID ";
                if (whereCondition != null && whereCondition.Length > 0) { strSQL += " WHERE " + whereCondition; }
                // With no order given the rows are sorted by l.ID, so TOP picks a defined set.
                if (orderCondition != null && orderCondition.Length > 0) { strSQL += " ORDER BY " + orderCondition; } else { strSQL += " ORDER BY l.ID"; }
            }
            else
            {
                // The outer query takes TOP pageSize of the filtered, ordered rows whose ID is not
                // among earlier pages. Example: pageIndex 3 and pageSize 10 take TOP 10 of the
                // rows left after the first 20 IDs, that is rows 21 to 30.
                strSQL = "SELECT TOP " + pageSize + " * FROM (SELECT " + fields + " FROM (([GT_CHECKPOINT] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER) LEFT JOIN [GT_JOB] j on l.JOB_ID=j.ID) LEFT JOIN [GT_TEAM] t on l.TEAM_ID=t.ID WHERE ";
                if (whereCondition != null && whereCondition.Length > 0) { strSQL += whereCondition; }
                if (orderCondition != null && orderCondition.Length > 0) { strSQL += " ORDER BY " + orderCondition; } else { strSQL += " ORDER BY l.ID"; }
                // This inner query lists the IDs of the first (pageIndex - 1) * pageSize rows
                // under the same filter and order. Its order must match the outer one, or the
                // skipped rows would not be the earlier pages.
                strSQL += ") l LEFT JOIN (" + "SELECT TOP " + (pageIndex - 1) * pageSize + " l.ID AS IDD FROM (([GT_CHECKPOINT] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER) LEFT JOIN [GT_JOB] j on l.JOB_ID=j.ID) LEFT JOIN [GT_TEAM] t on l.TEAM_ID=t.ID WHERE ";
                if (whereCondition != null && whereCondition.Length > 0) { strSQL += whereCondition; }
                if (orderCondition != null && orderCondition.Length > 0) { strSQL += " ORDER BY " + orderCondition; } else { strSQL += " ORDER BY l.ID"; }
                // Rows with no match in b (b.IDD is null) are exactly the rows that are not on
                // earlier pages.
                strSQL += ") b ON l.ID=b.IDD WHERE b.IDD is null ";
                // The surviving rows are sorted again, so TOP pageSize takes the next ones in
                // order.
                if (orderCondition != null && orderCondition.Length > 0) { strSQL += " ORDER BY " + orderCondition; } else { strSQL += " ORDER BY l.ID"; }
            }
            using (OleDbDataReader reader = helper.GetDataReader(strSQL))
            {
                list = ReaderToObjects<View_GT_CHECKPOINT>(reader);
            }
            return list;
        }

        /// <summary>
        /// 根据部门id分页获取列表
        /// </summary>
        /// <param name="departMent_Number"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// /// <param name="recordCount"></param>
        /// <returns></returns>
        public List<View_GT_CHECKPOINT> GetViewListByDeptAndPage(string departMent_Number, int type, int pageIndex, int pageSize, out int recordCount)
        {
            // This localized placeholder stands in for a missing job or team name. It is escaped
            // because it is written inside a quoted SQL literal.
            string NOTHING_ = SqlText(MultiLanguage.GetText("NOTHING_"));

            string fields = "*";
            // type chooses the columns for each grid. 0 adds the event list. 1 adds finger and
            // vein counts with job and team names. 2 adds the five event states. Any other value
            // keeps *, which selects every joined column.
            switch (type)
            {
                case 0:
                    fields = "l.id,l.CheckPoint_Number,l.CheckPoint_Card,l.CheckPoint_Name,l.CheckPoint_Type,d.DepartMent_Name,l.Event_List,l.DepartMent_Number";
                      break;
                case 1:
                    // iif(ISNULL(...)) shows the placeholder wherever the LEFT JOIN found no job
                    // or team.
                    fields = "l.id,l.CheckPoint_Number,l.CheckPoint_Card,l.CheckPoint_Name,l.CheckPoint_Type,d.DepartMent_Name,l.Finger_Count,l.Vein_Count,iif(ISNULL(j.Job_Name), '" + NOTHING_ + "', j.Job_Name) as Job_Name,iif(ISNULL(t.Team_Name), '" + NOTHING_ + "', t.Team_Name) as Team_Name,l.DepartMent_Number";
                    break;
                case 2:
                    fields = "l.id,l.CheckPoint_Number,l.CheckPoint_Card,l.CheckPoint_Name,l.CheckPoint_Type,d.DepartMent_Name,l.Event_State1,l.Event_State2,l.Event_State3,l.Event_State4,l.Event_State5,l.DepartMent_Number";
                    break;
            }
            
            // MID(...,1,n)='code' is a prefix match on the department code. For code 01 (n = 2),
            // the codes 01, 0101 and 010203 all match. Checkpoints with a null or empty department
            // are also included, and type is written into the literal as its number.
            string whereCondition = string.Format("(MID(l.DepartMent_Number,1,{0})='{1}' OR l.DepartMent_Number is null OR l.DepartMent_Number='') AND l.CheckPoint_Type='{2}'", departMent_Number.Length, SqlText(departMent_Number), type);
            // This is the same filter without the l. alias, used for the record count on the bare
            // table.
            string whereCondition2 = string.Format("(MID(DepartMent_Number,1,{0})='{1}' OR DepartMent_Number is null OR DepartMent_Number='') AND CheckPoint_Type='{2}'", departMent_Number.Length, SqlText(departMent_Number), type);
            // Rows are sorted by department and then checkpoint number. SelectViewByPage repeats
            // this order in every part of the later-page query.
            string orderCondition = "l.DepartMent_Number,l.CheckPoint_Number";
            return SelectViewByPage(fields, whereCondition, whereCondition2, orderCondition, pageIndex, pageSize, out recordCount);
        }

        /// <summary>
        /// 根据卡号查询某条记录
        /// </summary>
        /// <param name="card">卡号</param>
        /// <param name="id"></param>
        /// <returns></returns>
        public View_GT_CHECKPOINT GetOneByCard(string card, object id)
        {
            // A missing id becomes -1 so the l.id<> clause still gets a number. A non-numeric id
            // makes Convert.ToInt64 throw a FormatException.
            if (id == null || Convert.ToString(id) == "")
            {
                id = -1;
            }
            // TOP 1 sits in the field list so SelectView emits SELECT TOP 1. FirstOrDefault then
            // returns null when no row matches.
            string fields = "TOP 1 l.id,l.CheckPoint_Number,l.CheckPoint_Card,l.CheckPoint_Name,l.CheckPoint_Type,d.DepartMent_Name,l.Event_List,l.Finger_Count,l.Vein_Count,j.Job_Name,t.Team_Name,l.Event_State1,l.Event_State2,l.Event_State3,l.Event_State4,l.Event_State5";
            // This finds a checkpoint other than the given id that holds the same card. A stored
            // card value of FFFFFFFF is never returned as a match.
            string whereCondition = string.Format("l.CheckPoint_Card='{0}' AND l.CheckPoint_Card<>'FFFFFFFF' AND l.id<>{1}", SqlText(card), Convert.ToInt64(id));
            string orderCondition = "l.id";
            return SelectView(fields, whereCondition, orderCondition).FirstOrDefault();
        }

        /// <summary>
        /// 根据卡号查询某条记录
        /// </summary>
        /// <param name="card">卡号</param>
        /// <returns></returns>
        public GT_CHECKPOINT GetOneByCard(string card)
        {
            // This reads the bare table and returns the lowest-id checkpoint with this card, or
            // null if there is none.
            string fields = "TOP 1 *";
            string whereCondition = string.Format("CheckPoint_Card='{0}'", SqlText(card));
            string orderCondition = "id";
            return Select(fields, whereCondition, orderCondition).FirstOrDefault();
        }

        /// <summary>
        /// 根据编号和部门查询某条记录
        /// </summary>
        /// <param name="number">编号</param>
        /// <param name="id"></param>
        /// <returns></returns>
        public View_GT_CHECKPOINT GetOneByNumberAndDept(string number, string departMent_Number, string type, object id)
        {
            // A missing id becomes -1 so the l.id<> clause has a number to compare.
            if (id == null || Convert.ToString(id) == "")
            {
                id = -1;
            }

            // A missing number becomes -1 so Convert.ToInt64 has something to parse. Text that is
            // not a number makes it throw.
            if (number == null || number == "")
            {
                number = "-1";
            }

            string fields = "TOP 1 l.id,l.CheckPoint_Number,l.CheckPoint_Card,l.CheckPoint_Name,l.CheckPoint_Type,d.DepartMent_Name,l.Event_List,l.Finger_Count,l.Vein_Count,j.Job_Name,t.Team_Name,l.Event_State1,l.Event_State2,l.Event_State3,l.Event_State4,l.Event_State5";
            // The department is matched exactly here, not by prefix. Type is quoted, while number
            // and id are written as integers. The id<> clause leaves out the row with the given
            // id.
            string whereCondition = string.Format("l.CheckPoint_Number={0} AND l.DepartMent_Number='{1}' AND l.CheckPoint_Type='{2}' AND l.id<>{3}", Convert.ToInt64(number), SqlText(departMent_Number), SqlText(type), Convert.ToInt64(id));
            string orderCondition = "l.id";
            return SelectView(fields, whereCondition, orderCondition).FirstOrDefault();
        }

        public int GetMaxNumberByTypeAndDept(string departMent_Number, string type)
        {
            // MAX is an aggregate, so the query yields one row holding the highest
            // CheckPoint_Number for this department and type. TOP 1 changes nothing here.
            string fields = "TOP 1 MAX(CheckPoint_Number) as CheckPoint_Number";
            string whereCondition = string.Format("DepartMent_Number='{0}' AND CheckPoint_Type='{1}'", SqlText(departMent_Number), SqlText(type));
            string orderCondition = "";
            // That single row's CheckPoint_Number is the value returned.
            return Select(fields, whereCondition, orderCondition).FirstOrDefault().CheckPoint_Number;
        }
        /// <summary>
        /// 根据部门查询列表
        /// </summary>
        /// <param name="departMent_Number">部门编码</param>
        /// <returns></returns>
        public List<GT_CHECKPOINT> GetListByTypeAndDept(string departMent_Number, string type)
        {
            // Only id and CheckPoint_Name are selected for this list.
            string fields = "id,CheckPoint_Name";
            // The department code is matched by prefix, so sub-departments are included. Unlike
            // the paged view, this filter does not add rows with a null or empty department.
            string whereCondition = string.Format("CheckPoint_Type='{0}' AND MID(DepartMent_Number,1,{1})='{2}'", SqlText(type), departMent_Number.Length, SqlText(departMent_Number));
            string orderCondition = "DepartMent_Number,CheckPoint_Number";
            return Select(fields, whereCondition, orderCondition);
        }


        /// <summary>
        /// 根据部门查询列表
        /// </summary>
        /// <param name="departMent_Number">部门编码</param>
        /// <returns></returns>
        public List<GT_CHECKPOINT> GetAllPropsListByTypeAndDept(string departMent_Number, string type)
        {
            // All columns are selected; the filter and order match GetListByTypeAndDept.
            string fields = "*";
            string whereCondition = string.Format("CheckPoint_Type='{0}' AND MID(DepartMent_Number,1,{1})='{2}'", SqlText(type), departMent_Number.Length, SqlText(departMent_Number));
            string orderCondition = "DepartMent_Number,CheckPoint_Number";
            return Select(fields, whereCondition, orderCondition);
        }

        /// <summary>
        /// 根据部门查询列表
        /// </summary>
        /// <param name="departMent_Number">部门编码</param>
        /// <returns></returns>
        public List<GT_CHECKPOINT> GetListNotInLineByDept(string departMent_Number, object id)
        {
            // A missing id becomes -1 so the subquery's Line_ID comparison still gets a number.
            if (id == null || Convert.ToString(id) == "")
            {
                id = -1;
            }
            string fields = "id,CheckPoint_Name";
            // The result holds type '0' checkpoints under the department that GT_LINE_EXTD does
            // not yet list as a Place_ID for this Line_ID.
            string whereCondition = string.Format("CheckPoint_Type='0' AND MID(DepartMent_Number,1,{0})='{1}' AND id NOT IN (select Place_ID from GT_LINE_EXTD where Line_ID={2})", departMent_Number.Length, SqlText(departMent_Number), Convert.ToInt64(id));
            string orderCondition = "id";
            return Select(fields, whereCondition, orderCondition);
        }

        /// <summary>
        /// 根据部门查询列表
        /// </summary>
        /// <param name="departMent_Number">部门编码</param>
        /// <returns></returns>
        public List<GT_CHECKPOINT> GetListInLineByDept(string departMent_Number, object id)
        {
            string fields = "*";
            string whereCondition = "";

            if (id == null || Convert.ToString(id) == "")
            {
                id = -1;
            }

            // A missing id and an explicit -1 both list every type '0' checkpoint under the
            // department. Any other id limits the list to checkpoints that GT_LINE_EXTD links to
            // that line.
            if (Convert.ToInt32(id) == -1)
            {
                whereCondition = string.Format("CheckPoint_Type='0' AND MID(DepartMent_Number,1,{0})='{1}'", departMent_Number.Length, SqlText(departMent_Number));
            }
            else
            {
                whereCondition = string.Format("CheckPoint_Type='0' AND MID(DepartMent_Number,1,{0})='{1}' AND id IN (select Place_ID from GT_LINE_EXTD where Line_ID={2})", departMent_Number.Length, SqlText(departMent_Number), Convert.ToInt32(id));
            }
            string orderCondition = "id";
            return Select(fields, whereCondition, orderCondition);
        }

        public int UpdateNumber(string departMent_Number, int number, string type)
        {
            if(Convert.ToString(number)==""){
                number=-1;
            }
            // Every higher number in the same department and type moves down by one. Example: with
            // numbers 1 to 5 and number 3, 4 becomes 3 and 5 becomes 4, closing the gap at 3. The
            // method returns whatever the inherited Update returns.
            string setCondition="CheckPoint_Number=CheckPoint_Number-1";
            string whereCondition = string.Format("DepartMent_Number='{0}' AND CheckPoint_Type='{1}' AND CheckPoint_Number>{2}", SqlText(departMent_Number),SqlText(type),number);
            return Update(setCondition, whereCondition);
        }

        /// <summary>
        /// 根据考勤点类型和部门标识查询某条记录
        /// </summary>
        /// <param name="type">类型</param>
        /// <param name="dept_number">部门标识</param>
        /// /// <param name="number">编号</param>
        /// <returns></returns>
        public GT_CHECKPOINT GetOneByTypeAndDeptAndNumber(string type,string dept_number,string number)
        {
            // A missing number becomes -1 so Convert.ToInt64 has something to parse.
            if (number == null || number == "")
            {
                number = "-1";
            }

            string fields = "TOP 1 *";
            // Type and department are matched exactly, and number is compared as an integer.
            string whereCondition = string.Format("CheckPoint_Type='{0}' AND DepartMent_Number='{1}' AND CheckPoint_Number={2}", SqlText(type),SqlText(dept_number),Convert.ToInt64(number));
            string orderCondition = "id";
            return Select(fields, whereCondition, orderCondition).FirstOrDefault();
        }

        /// <summary>
        /// 根据考勤点类型和ID查询某条记录
        /// </summary>
        /// <param name="type">类型</param>
        /// /// <param name="id">ID</param>
        /// <returns></returns>
        public GT_CHECKPOINT GetOneByTypeAndID(string type, object id)
        {
            // A missing id becomes -1 before it is converted and compared with ID.
            if (id == null || Convert.ToString(id) == "")
            {
                id = -1;
            }

            string fields = "TOP 1 *";
            string whereCondition = string.Format("CheckPoint_Type='{0}' AND ID={1}", SqlText(type), Convert.ToInt64(id));
            string orderCondition = "id";
            return Select(fields, whereCondition, orderCondition).FirstOrDefault();
        }

        /// <summary>
        /// 根据部门查询列表
        /// </summary>
        /// <param name="departMent_Number">部门编码</param>
        /// <returns></returns>
        public List<View_GT_CHECKPOINT> GetAllPropsListByMap(string departMent_Number, string type,object mapid)
        {
            // Map_Name needs the GT_MAP join, which SelectView has and the paged query lacks.
            string fields = "l.id,l.CheckPoint_Name,l.GPS_Longitude,l.GPS_Latitude,m.Map_Name";
            string whereCondition = "";
            // A null or empty mapid drops the map filter, listing every checkpoint of this type
            // under the department. Any other value keeps only the checkpoints on that map, and it
            // must convert to an integer.
            if (string.IsNullOrEmpty(Convert.ToString(mapid)))
            {
                whereCondition = string.Format("l.CheckPoint_Type='{0}' AND MID(l.DepartMent_Number,1,{1})='{2}'", SqlText(type), departMent_Number.Length, SqlText(departMent_Number));
            }
            else
            {
                whereCondition = string.Format("l.CheckPoint_Type='{0}' AND MID(l.DepartMent_Number,1,{1})='{2}' AND l.Map_ID={3}", SqlText(type), departMent_Number.Length, SqlText(departMent_Number), Convert.ToInt64(mapid));
            }
            string orderCondition = "l.DepartMent_Number,l.CheckPoint_Number";
            return SelectView(fields, whereCondition, orderCondition);
        }

        /// <summary>
        /// 更新Map_ID
        /// </summary>
        /// <param name="mapID"></param>
        /// <returns></returns>
        public int UpdateMapID(int mapID)
        {
            // Every checkpoint on the given map is detached from it and has its GPS coordinates
            // cleared. The rows themselves are kept.
            string setCondition = "Map_ID=NULL,GPS_Longitude=NULL,GPS_Latitude=NULL";
            string whereCondition = string.Format("Map_ID={0}",mapID);
            return Update(setCondition, whereCondition);
        }

        #endregion
    }
}
