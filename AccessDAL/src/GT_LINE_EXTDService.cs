/*
 * Reads and deletes GT_LINE_EXTD rows, which link a Line_ID to a Place_ID with order and timing
 * columns. Each public method builds a numeric condition on Line_ID or Place_ID. It passes that
 * condition to the inherited Delete or Select, or to SelectView, which joins each row to its
 * GT_CHECKPOINT.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;
using IDAL;
using Models;
using DBUtility;

namespace AccessDAL
{
	/// <summary>
	/// 数据访问类:GT_LINE_EXTD
	/// </summary>
	public class GT_LINE_EXTDService:CommonService<GT_LINE_EXTD>,IGT_LINE_EXTDService
	{
        private List<View_GT_LINE_EXTD> SelectView(string fields, string whereCondition, string orderCondition)
        {
            if (fields == "")
            {
                fields = "*";
            }
            string sql = "SELECT " + fields + " FROM [GT_LINE_EXTD] l LEFT JOIN [GT_CHECKPOINT] p on l.Place_ID=p.ID";
            if (whereCondition != null && whereCondition.Length > 0)
            {
                sql += " WHERE " + whereCondition;
            }
            if (orderCondition != null && orderCondition.Length > 0)
            {
                sql += " ORDER BY " + orderCondition;
            }
            using (OleDbDataReader sdr = helper.GetDataReader(sql))
            {
                return ReaderToObjects<View_GT_LINE_EXTD>(sdr);
            }
        }

        public int DeleteByLineID(object id)
        {
            // A null or empty id becomes -1 so the condition stays valid numeric SQL. Any other
            // value goes through Convert.ToInt64, which throws for non-numeric text, so only a
            // number is written into the query.
            if (id == null || Convert.ToString(id) == "")
                id = -1;
            string whereCondition = string.Format("[Line_ID]={0}", Convert.ToInt64(id));
            return Delete(whereCondition);
        }
        public int DeleteByPlaceID(object id)
        {
            if (id == null || Convert.ToString(id) == "")
                id = -1;
            string whereCondition = string.Format("[Place_ID]={0}", Convert.ToInt64(id));
            return Delete(whereCondition);
        }

        public List<View_GT_LINE_EXTD> GetViewListByLineID(object id)
        {
            if (id == null || Convert.ToString(id) == "")
                id = -1;
            // Ordering by Line_Order lists the checkpoints in their sequence along the line.
            string fields = "l.id,p.CheckPoint_Name,p.CheckPoint_Card,p.CheckPoint_Number,l.Line_Order,l.NextPlace_Time,l.Stay_Time";
            string whereCondition = string.Format("[Line_ID]={0}", Convert.ToInt64(id));
            string orderCondition = "l.Line_Order";
            return SelectView(fields, whereCondition, orderCondition);
        }
        public int GetMaxOrderByLineID(object id)
        {
            if (id == null || Convert.ToString(id) == "")
                id = -1;
            // MAX returns a single row, and the alias Line_Order makes it map onto that property
            // of the first returned object.
            string fields = "MAX(Line_Order) as Line_Order";
            string whereCondition = string.Format("[Line_ID]={0}", Convert.ToInt64(id));
            string orderCondition = "";
            return Select(fields, whereCondition, orderCondition).FirstOrDefault().Line_Order;
        }
	}
}
