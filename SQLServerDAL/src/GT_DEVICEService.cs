/*
 * Device data access. Joined reads go through SelectView or SelectViewByPage, which left-join
 * GT_DEVICE (alias l) to GT_DEPARTMENT and fill View_GT_DEVICE. Plain reads use the inherited
 * Select and fill GT_DEVICE. The paged list filters by department prefix. The two GetOneByNumber
 * overloads find a device by Device_Number, and one of them skips a given id. Caller values are
 * quoted with SqlText.Escape before they are pasted into the SQL text.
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
	/// 业务数据访问：GT_DEVICE
	/// </summary>	
	public class GT_DEVICEService:CommonService<GT_DEVICE>, IGT_DEVICEService
	{
        //read a list of objects from reader and a specified model
        private List<View_GT_DEVICE> SelectView(string fields, string whereCondition, string orderCondition)
        {
            if (fields == "")
            {
                fields = "*";
            }
            // The LEFT JOIN keeps devices whose department number has no match, with
            // DepartMent_Name null.
            string sql = "SELECT " + fields + " FROM [GT_DEVICE] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER";
            if (whereCondition != null && whereCondition.Length > 0)
            {
                sql += " WHERE " + whereCondition;
            }
            if (orderCondition != null && orderCondition.Length > 0)
            {
                sql += " ORDER BY " + orderCondition;
            }
            // The reader is disposed when the method returns, so ReaderToObjects must read every
            // row first.
            using (SqlDataReader reader = helper.GetDataReader(sql))
            {
                return ReaderToObjects<View_GT_DEVICE>(reader);
            }


        }

        /// <summary>
        /// whereCondition, with alias l, filters the numbered rows. whereCondition2, on bare
        /// columns, feeds GetCount for recordCount, so both must describe the same filter.
        /// </summary>
        private List<View_GT_DEVICE> SelectViewByPage(string fields, string whereCondition, string whereCondition2, string orderCondition, int pageIndex, int pageSize, out int recordCount)
        {
            if (fields == "")
            {
                fields = "*";
            }
            recordCount = GetCount(whereCondition2, "");
            string strSql = "SELECT * FROM (SELECT " + fields + ",ROW_NUMBER() OVER(";
            if (!String.IsNullOrEmpty(orderCondition))
            {
                strSql = strSql + " ORDER BY " + orderCondition;
            }
            else
            {
                strSql = strSql + " ORDER BY l.ID";
            }
            strSql = strSql + ") AS ROWNUMBER FROM [GT_DEVICE] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER ";
            if (!String.IsNullOrEmpty(whereCondition))
            {
                strSql = strSql + " WHERE " + whereCondition;
            }
            // pageIndex 2 with pageSize 10 keeps ROWNUMBER 11 to 20.
            strSql = strSql + ") AS b WHERE ROWNUMBER>" + Convert.ToString((pageIndex - 1) * pageSize) + " AND ROWNUMBER<=" + Convert.ToString(pageIndex * pageSize) + " ORDER BY ROWNUMBER";

            using (SqlDataReader reader = helper.GetDataReader(strSql))
            {
                return ReaderToObjects<View_GT_DEVICE>(reader);

            }
        }

        //获取列表
        public List<View_GT_DEVICE> GetViewListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount)
        {
            string fields = "l.id,l.Device_Name,l.Device_Number,d.DepartMent_Name";

            // Devices under the department prefix, plus those with a null or empty department.
            // departMent_Number must not be null, since its Length is read.
            string whereCondition = string.Format("(substring(l.DepartMent_Number,1,{0})='{1}' OR l.DepartMent_Number is null OR l.DepartMent_Number='')", departMent_Number.Length, SqlText.Escape(departMent_Number));
            string whereCondition2 = string.Format("(substring(DepartMent_Number,1,{0})='{1}' OR DepartMent_Number is null OR DepartMent_Number='')", departMent_Number.Length, SqlText.Escape(departMent_Number));
            string orderCondition = "l.DepartMent_Number,l.id";
            return SelectViewByPage(fields, whereCondition, whereCondition2, orderCondition, pageIndex, pageSize, out recordCount);
        }



        //获取指定编号、且不是指定ID的一个实体
        public View_GT_DEVICE GetOneByNumber(string number, object id)
        {
            string fields = "TOP 1 l.id,l.Device_Name,l.Device_Number,d.DepartMent_Name";
            // Returns another device with the same number, excluding the row with the given id, or
            // null when there is none.
            string whereCondition = string.Format("l.Device_Number='{0}' AND l.id<>'{1}'", SqlText.Escape(number), SqlText.Escape(id));
            string orderCondition = "l.id";
            return SelectView(fields, whereCondition, orderCondition).FirstOrDefault();
        }

        //根据设备编号获取一个实体
        public GT_DEVICE GetOneByNumber(string number)
        {
            // TOP 1 ordered by id returns the lowest-id device when several share the number.
            string fields = "TOP 1 *";
            string whereCondition = string.Format("Device_Number='{0}'", SqlText.Escape(number));
            string orderCondition = "id";
            return Select(fields, whereCondition, orderCondition).FirstOrDefault();
        }

	}
}
