/*
 * Reads and updates checkpoint rows by building SQL text from SqlText.Escape'd values and passing
 * it to the inherited Select, Update and GetCount, or to helper.GetDataReader for joined reads.
 * Joined reads go through SelectView or SelectViewByPage. Both alias GT_CHECKPOINT as l and
 * left-join department, job and team, and SelectView also joins the map table; they fill
 * View_GT_CHECKPOINT objects. Plain reads use the base Select and fill GT_CHECKPOINT. Most
 * department filters are a prefix match on DepartMent_Number, so one department number also
 * selects the rows of every number that begins with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IDAL;
using DBUtility;
using System.Data.SqlClient;
using Models;
using Languages;

namespace SQLServerDAL
{
	/// <summary>
	/// 业务数据访问：GT_CHECKPOINT
	/// </summary>	
	public class GT_CHECKPOINTService:CommonService<GT_CHECKPOINT>, IGT_CHECKPOINTService
	{
        //read a list of objects from reader and a specified model
        private List<View_GT_CHECKPOINT> SelectView(string fields, string whereCondition, string orderCondition)
        {
            // An empty field list becomes * so the statement still has a select list.
            if (fields=="")
            {
                fields="*";
            }
            // Every join is LEFT, so a checkpoint with no matching department, job, team or map
            // still comes back, with those joined columns null.
            string sql="SELECT "+fields+" FROM [GT_CHECKPOINT] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER LEFT JOIN [GT_JOB] j on l.JOB_ID=j.ID LEFT JOIN [GT_TEAM] t on l.TEAM_ID=t.ID LEFT JOIN [GT_MAP] m on l.Map_ID=m.ID";
			// The where and order texts are appended as given, so callers must pass SQL whose
			// values are already quoted with SqlText.Escape.
			if (whereCondition!=null && whereCondition.Length>0){
				sql+=" WHERE "+ whereCondition;
			}
			if (orderCondition!=null && orderCondition.Length>0){
				sql+=" ORDER BY "+orderCondition;
			}
            using (SqlDataReader reader = helper.GetDataReader(sql))
            {
                // ReaderToObjects runs inside the using block and the reader is disposed as the
                // method returns, so it has to read every row before then.
                return ReaderToObjects<View_GT_CHECKPOINT>(reader);
            }


        }

        /// <summary>
        /// Returns one page of the joined view and, through recordCount, the total of matching
        /// rows. whereCondition filters the numbered query and uses alias l. whereCondition2 is the
        /// same filter written on bare columns and goes to GetCount, so the two must be changed
        /// together.
        /// </summary>
        private List<View_GT_CHECKPOINT> SelectViewByPage(string fields, string whereCondition, string whereCondition2, string orderCondition, int pageIndex, int pageSize, out int recordCount)
        {
            if (fields == "")
            {
                fields = "*";
            }
            recordCount = GetCount(whereCondition2, "");
            // ROW_NUMBER numbers the filtered rows in the requested order, and the outer query
            // keeps one window of those numbers.
            string strSql = "SELECT * FROM (SELECT " + fields + ",ROW_NUMBER() OVER(";
            if (!String.IsNullOrEmpty(orderCondition))
            {
                strSql = strSql + " ORDER BY " + orderCondition;
            }
            else
            {
                // With no ordering given, rows are numbered by l.ID, because ROW_NUMBER needs an
                // ORDER BY.
                strSql = strSql + " ORDER BY l.ID";
            }
            // Unlike SelectView, this query has no GT_MAP join, so a paged field list cannot use
            // the m alias.
            strSql = strSql + ") AS ROWNUMBER FROM [GT_CHECKPOINT] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER LEFT JOIN [GT_JOB] j on l.JOB_ID=j.ID LEFT JOIN [GT_TEAM] t on l.TEAM_ID=t.ID";
            if (!String.IsNullOrEmpty(whereCondition))
            {
                strSql = strSql + " WHERE " + whereCondition;
            }
            // Pages start at 1. pageIndex 3 with pageSize 20 keeps ROWNUMBER greater than 40 and
            // at most 60, so rows 41 to 60; pageIndex 1 keeps rows 1 to 20.
            strSql = strSql + ") AS b WHERE ROWNUMBER>" + Convert.ToString((pageIndex - 1) * pageSize) + " AND ROWNUMBER<=" + Convert.ToString(pageIndex * pageSize) + " ORDER BY ROWNUMBER";

            using (SqlDataReader reader = helper.GetDataReader(strSql))
            {
                return ReaderToObjects<View_GT_CHECKPOINT>(reader);

            }
        }

        //获取列表
        public List<View_GT_CHECKPOINT> GetViewListByDeptAndPage(string departMent_Number, int type, int pageIndex, int pageSize, out int recordCount)
        {
            // The localized text for the NOTHING_ key replaces a null job or team name in the type
            // 1 field list.
            string NotGroupStr = MultiLanguage.GetText("NOTHING_");
            string fields = "*";
            // The type picks the columns. 0 adds Event_List; 1 adds Finger_Count, Vein_Count and
            // the job and team names; 2 adds Event_State1 to Event_State5. Any other type keeps *.
            switch (type)
            {
                case 0:
                    fields = "l.id,l.CheckPoint_Number,l.CheckPoint_Card,l.CheckPoint_Name,l.CheckPoint_Type,d.DepartMent_Name,l.Event_List";
                    break;
                case 1:
                    fields = "l.id,l.CheckPoint_Number,l.CheckPoint_Card,l.CheckPoint_Name,l.CheckPoint_Type,d.DepartMent_Name,l.Finger_Count,l.Vein_Count,ISNULL(j.Job_Name,'"+ NotGroupStr + "') as Job_Name,ISNULL(t.Team_Name,'"+ NotGroupStr + "') as Team_Name";
                    break;
                case 2:
                    fields = "l.id,l.CheckPoint_Number,l.CheckPoint_Card,l.CheckPoint_Name,l.CheckPoint_Type,d.DepartMent_Name,l.Event_State1,l.Event_State2,l.Event_State3,l.Event_State4,l.Event_State5";
                    break;
            }
            // Matches checkpoints of the given type whose department number starts with
            // departMent_Number, plus those with a null or empty department. For 0102, the
            // length-4 substring matches 0102 and 010205 but not 0103. departMent_Number must not
            // be null, since its Length is read.
            string whereCondition = string.Format("(substring(l.DepartMent_Number,1,{0})='{1}' OR l.DepartMent_Number is null OR l.DepartMent_Number='') AND l.CheckPoint_Type='{2}'", departMent_Number.Length, SqlText.Escape(departMent_Number), type);
            string whereCondition2 = string.Format("(substring(DepartMent_Number,1,{0})='{1}' OR DepartMent_Number is null OR DepartMent_Number='') AND CheckPoint_Type='{2}'", departMent_Number.Length, SqlText.Escape(departMent_Number), type);
            string orderCondition = "l.DepartMent_Number,l.CheckPoint_Number";
            return SelectViewByPage(fields, whereCondition, whereCondition2, orderCondition, pageIndex, pageSize, out recordCount);
        }



        //获取指定卡号、且不是指定ID的一个实体
        public View_GT_CHECKPOINT GetOneByCard(string card, object id)
        {
            // TOP 1 sits in the select list, so SelectView emits SELECT TOP 1 and at most one row
            // returns: the lowest id by the ordering.
            string fields = "TOP 1 l.id,l.CheckPoint_Number,l.CheckPoint_Card,l.CheckPoint_Name,l.CheckPoint_Type,d.DepartMent_Name,l.Event_List,l.Finger_Count,l.Vein_Count,j.Job_Name,t.Team_Name,l.Event_State1,l.Event_State2,l.Event_State3,l.Event_State4,l.Event_State5";
            // Finds another checkpoint with the same card. The row with the given id is excluded,
            // and so is the literal card value FFFFFFFF. FirstOrDefault gives null when nothing
            // matches.
            string whereCondition = string.Format("l.CheckPoint_Card='{0}' AND l.CheckPoint_Card<>'FFFFFFFF' AND l.id<>'{1}'", SqlText.Escape(card), SqlText.Escape(id));
            string orderCondition = "l.id";
            return SelectView(fields, whereCondition, orderCondition).FirstOrDefault();
        }
        public View_GT_CHECKPOINT GetOneByNumberAndDept(string number, string departMent_Number, string type, object id)
        {
            string fields = "TOP 1 l.id,l.CheckPoint_Number,l.CheckPoint_Card,l.CheckPoint_Name,l.CheckPoint_Type,d.DepartMent_Name,l.Event_List,l.Finger_Count,l.Vein_Count,j.Job_Name,t.Team_Name,l.Event_State1,l.Event_State2,l.Event_State3,l.Event_State4,l.Event_State5";
            // The same search for a duplicate number, but the department must match exactly rather
            // than by prefix.
            string whereCondition = string.Format("l.CheckPoint_Number='{0}' AND l.DepartMent_Number='{1}' AND l.CheckPoint_Type='{2}' AND l.id<>'{3}'", SqlText.Escape(number), SqlText.Escape(departMent_Number), SqlText.Escape(type), SqlText.Escape(id));
            string orderCondition = "l.id";
            return SelectView(fields, whereCondition, orderCondition).FirstOrDefault();
        }


        //获取该部门最大的点位号
        public int GetMaxNumberByTypeAndDept(string departMent_Number, string type)
        {
            // MAX without GROUP BY yields a single row, which FirstOrDefault reads. The department
            // is matched exactly, so numbers in sub-departments are not counted.
            string fields = "TOP 1 MAX(CheckPoint_Number) as CheckPoint_Number";
            string whereCondition = string.Format("DepartMent_Number='{0}' AND CheckPoint_Type='{1}'", SqlText.Escape(departMent_Number), SqlText.Escape(type));
            string orderCondition = "";
            return Select(fields, whereCondition, orderCondition).FirstOrDefault().CheckPoint_Number;
        }

        //获取该部门的点位
        public List<GT_CHECKPOINT> GetListByTypeAndDept(string departMent_Number, string type)
        {
            string fields = "id,CheckPoint_Name";
            // The prefix match includes sub-departments' checkpoints. Only id and CheckPoint_Name
            // are selected.
            string whereCondition = string.Format("CheckPoint_Type='{0}' AND substring(DepartMent_Number,1,{1})='{2}'", SqlText.Escape(type), departMent_Number.Length, SqlText.Escape(departMent_Number));
            string orderCondition = "DepartMent_Number,CheckPoint_Number";
            return Select(fields, whereCondition, orderCondition);
        }
        //获取该部门的点位,所有字段
        public List<GT_CHECKPOINT> GetAllPropsListByTypeAndDept(string departMent_Number, string type)
        {
            string fields = "*";
            // Same filter and order as GetListByTypeAndDept, but every column is read.
            string whereCondition = string.Format("CheckPoint_Type='{0}' AND substring(DepartMent_Number,1,{1})='{2}'", SqlText.Escape(type), departMent_Number.Length, SqlText.Escape(departMent_Number));
            string orderCondition = "DepartMent_Number,CheckPoint_Number";
            return Select(fields, whereCondition, orderCondition);
        }

        //获取该部门的点位
        public List<GT_CHECKPOINT> GetListNotInLineByDept(string departMent_Number, object id)
        {
            string fields = "id,CheckPoint_Name";
            // Type 0 checkpoints under the department prefix whose id is not yet a Place_ID linked
            // to line id in GT_LINE_EXTD.
            string whereCondition = string.Format("CheckPoint_Type='0' AND substring(DepartMent_Number,1,{0})='{1}' AND id NOT IN (select Place_ID from GT_LINE_EXTD where Line_ID='{2}')", departMent_Number.Length, SqlText.Escape(departMent_Number), SqlText.Escape(id));
            string orderCondition = "id";
            return Select(fields, whereCondition, orderCondition);
        }

        //获取该部门的点位
        public List<GT_CHECKPOINT> GetListInLineByDept(string departMent_Number, object id)
        {
            string fields = "*";
            string whereCondition = "";
            // An id of -1 drops the line filter and returns every type 0 checkpoint under the
            // department. A non-numeric id makes Convert.ToInt32 throw.
            if (Convert.ToInt32(id) == -1)
            {
                whereCondition = string.Format("CheckPoint_Type='0' AND substring(DepartMent_Number,1,{0})='{1}'", departMent_Number.Length, SqlText.Escape(departMent_Number));
            }
            else
            {
                whereCondition = string.Format("CheckPoint_Type='0' AND substring(DepartMent_Number,1,{0})='{1}' AND id IN (select Place_ID from GT_LINE_EXTD where Line_ID='{2}')", departMent_Number.Length, SqlText.Escape(departMent_Number), SqlText.Escape(id));
            }
            string orderCondition = "id";
            return Select(fields, whereCondition, orderCondition);
        }

        //指定部门的点位编号自动减一
        public int UpdateNumber(string departMent_Number, int number, string type)
        {
            // Shifts down every number above the given one in the same department and type. With
            // number 3 and rows numbered 1 to 5, rows 4 and 5 become 3 and 4, and row 3 is
            // untouched. Returns what Update returns.
            string setCondition = "CheckPoint_Number=CheckPoint_Number-1";
            string whereCondition = string.Format("DepartMent_Number='{0}' AND CheckPoint_Type='{1}' AND CheckPoint_Number>'{2}'", SqlText.Escape(departMent_Number), SqlText.Escape(type), number);
            return Update(setCondition, whereCondition);
        }

        //获取该部门的点位，关联地图显示
        public List<View_GT_CHECKPOINT> GetAllPropsListByMap(string departMent_Number, string type, object mapid)
        {
            string fields = "l.id,l.CheckPoint_Name,l.GPS_Longitude,l.GPS_Latitude,m.Map_Name";
            string whereCondition = "";
            // A null or empty map id drops the map filter, since Convert.ToString turns null into
            // an empty string; otherwise only checkpoints on that map are returned.
            if (string.IsNullOrEmpty(Convert.ToString(mapid)))
            {
                whereCondition = string.Format("l.CheckPoint_Type='{0}' AND SUBSTRING(l.DepartMent_Number,1,{1})='{2}'", SqlText.Escape(type), departMent_Number.Length, SqlText.Escape(departMent_Number));
            }
            else
            {
                whereCondition = string.Format("l.CheckPoint_Type='{0}' AND SUBSTRING(l.DepartMent_Number,1,{1})='{2}' AND l.Map_ID='{3}'", SqlText.Escape(type), departMent_Number.Length, SqlText.Escape(departMent_Number), SqlText.Escape(mapid));
            }
            string orderCondition = "l.DepartMent_Number,l.CheckPoint_Number";
            return SelectView(fields, whereCondition, orderCondition);
        }

        public int UpdateMapID(int mapID)
        {
            // Detaches every checkpoint from the given map, clearing the map link and both GPS
            // columns in one statement.
            string setCondition = "Map_ID=NULL,GPS_Longitude=NULL,GPS_Latitude=NULL";
            string whereCondition = string.Format("Map_ID='{0}'", mapID);
            return Update(setCondition, whereCondition);
        }

        //根据卡号查询点位
        public GT_CHECKPOINT GetOneByCard(string card)
        {
            string fields = "TOP 1 *";
            // Unlike the two-argument overload, this matches any card, FFFFFFFF included, and
            // excludes no id.
            string whereCondition = string.Format("CheckPoint_Card='{0}'", SqlText.Escape(card));
            string orderCondition = "id";
            return Select(fields, whereCondition, orderCondition).FirstOrDefault();
        }

        //根据【点位类型、部门编号和点位编号】确定一个点位
        public GT_CHECKPOINT GetOneByTypeAndDeptAndNumber(string type, string dept_number, string number)
        {
            // A null or empty number is replaced by -1, so the condition compares against '-1'
            // rather than an empty literal.
            if (number == null || number == "")
            {
                number = "-1";
            }
            string fields = "TOP 1 *";
            string whereCondition = string.Format("CheckPoint_Type='{0}' AND DepartMent_Number='{1}' AND CheckPoint_Number='{2}'", SqlText.Escape(type), SqlText.Escape(dept_number), SqlText.Escape(number));
            string orderCondition = "id";
            return Select(fields, whereCondition, orderCondition).FirstOrDefault();
        }

        public GT_CHECKPOINT GetOneByTypeAndID(string type, object id)
        {
            // A null or empty id becomes -1 the same way, so the ID condition always carries a
            // value.
            if (id == null || Convert.ToString(id) == "")
            {
                id = -1;
            }
            string fields = "TOP 1 *";
            string whereCondition = string.Format("CheckPoint_Type='{0}' AND ID='{1}'", SqlText.Escape(type), SqlText.Escape(id));
            string orderCondition = "id";
            return Select(fields, whereCondition, orderCondition).FirstOrDefault();
        }

	}
}
