/*
 * Manages GT_LINE_EXTD rows, each linking a Line_ID to a checkpoint through Place_ID, with
 * Line_Order, NextPlace_Time and Stay_Time. Reads join GT_CHECKPOINT (alias p) to show the
 * checkpoint's name, card and number. The deletes remove every link of one line or of one
 * checkpoint.
 */
using System.Collections.Generic;
using System.Linq;
using IDAL;
using DBUtility;
using System.Data.SqlClient;
using Models;

namespace SQLServerDAL
{
	/// <summary>
	/// 业务数据访问：GT_LINE_EXTD
	/// </summary>	
	public class GT_LINE_EXTDService:CommonService<GT_LINE_EXTD>, IGT_LINE_EXTDService
	{

        //read a list of objects from reader and a specified model
        private List<View_GT_LINE_EXTD> SelectView(string fields, string whereCondition, string orderCondition)
        {
            if (fields == "")
            {
                fields = "*";
            }
            // A link whose Place_ID has no checkpoint still comes back, with the p columns null.
            string sql = "SELECT " + fields + " FROM [GT_LINE_EXTD] l LEFT JOIN [GT_CHECKPOINT] p on l.Place_ID=p.ID";
            if (whereCondition != null && whereCondition.Length > 0)
            {
                sql += " WHERE " + whereCondition;
            }
            if (orderCondition != null && orderCondition.Length > 0)
            {
                sql += " ORDER BY " + orderCondition;
            }
            using (SqlDataReader reader = helper.GetDataReader(sql))
            {
                return ReaderToObjects<View_GT_LINE_EXTD>(reader);
            }
        }
        //删除指定线路的
        public int DeleteByLineID(object id)
        {
            string whereCondition = string.Format("[Line_ID]='{0}'", SqlText.Escape(id));
            return Delete(whereCondition);
        }


        //获取列表
        public List<View_GT_LINE_EXTD> GetViewListByLineID(object id)
        {
            string fields = "l.id,p.CheckPoint_Name,p.CheckPoint_Card,p.CheckPoint_Number,l.Line_Order,l.NextPlace_Time,l.Stay_Time";
            string whereCondition = string.Format("[Line_ID]='{0}'", SqlText.Escape(id));
            // Ordered by Line_Order, so the places come back in their stored order along the line.
            string orderCondition = "l.Line_Order";
            return SelectView(fields, whereCondition, orderCondition);
        }

        public int GetMaxOrderByLineID(object id)
        {
            string fields = "MAX(Line_Order) as Line_Order";
           
            string whereCondition = string.Format("[Line_ID]='{0}'", SqlText.Escape(id));
            string orderCondition = "";
            // MAX without GROUP BY returns one row even for a line with no links.
            return Select(fields, whereCondition, orderCondition).FirstOrDefault().Line_Order;

        }


        public int DeleteByPlaceID(object id)
        {
            // A null or empty id becomes -1. Any other value must convert to a long, or
            // Convert.ToInt64 throws.
            if (id == null || System.Convert.ToString(id) == "")
            {
                id = -1;
            }
            // This delete binds the id as a SqlParameter instead of pasting escaped text into the
            // condition.
            return helper.ExcuteCommand("DELETE FROM [GT_LINE_EXTD] WHERE [Place_ID]=@id", new SqlParameter("@id", System.Convert.ToInt64(id)));
        }

    }
}
