/*
 * Reads checkpoint terminals with their controller command rows and writes new commands to
 * K_CONSOLE. SelectView joins K_CONSOLE to checkpoints by matching the card code to the
 * zero-padded terminal ID. SelectView2 reads only checkpoints and departments. GetViewConsole
 * lists terminals without command data, and CheckViewConsole looks up command status for the given
 * terminal IDs. InsertConsole deletes earlier rows for the same terminal and command before
 * inserting a new one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Models;
using IDAL;
using DBUtility;//Please add references
namespace AccessDAL
{
	/// <summary>
	/// 数据访问类:K_CONSOLEService
	/// </summary>
	public class K_CONSOLEService:CommonService<K_CONSOLE>,IK_CONSOLEService
	{
        #region 数据查询(页面，视图对象)
        /// <summary>
        /// 获得查询视图对象列表
        /// </summary>
        private List<View_K_CONSOLE> SelectView(string fields, string whereCondition, string orderCondition)
        {
            if (fields == "")
            {
                fields = "*";
            }
            // The terminal ID is padded to 8 characters to match CHECKPOINT_CARD, so ID 123
            // becomes '00000123'.
            string sql = "SELECT " + fields + " FROM ([GT_CHECKPOINT] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER) LEFT JOIN [K_CONSOLE] c on l.CHECKPOINT_CARD=right('00000000' + CStr(c.lw_terminalID),8)";

            if (whereCondition != null && whereCondition.Length != 0)
            {
                sql += " WHERE " + whereCondition;
            }
            if (orderCondition != null && orderCondition.Length != 0)
            {
                sql += " ORDER BY " + orderCondition;
            }
            using (System.Data.OleDb.OleDbDataReader reader = helper.GetDataReader(sql))
            {
                return ReaderToObjects<View_K_CONSOLE>(reader);
            }
        }

        /// <summary>
        /// 获得查询视图对象列表
        /// </summary>
        private List<View_K_CONSOLE> SelectView2(string fields, string whereCondition, string orderCondition)
        {
            if (fields == "")
            {
                fields = "*";
            }
            string sql = "SELECT " + fields + " FROM [GT_CHECKPOINT] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER";

            if (whereCondition != null && whereCondition.Length != 0)
            {
                sql += " WHERE " + whereCondition;
            }
            if (orderCondition != null && orderCondition.Length != 0)
            {
                sql += " ORDER BY " + orderCondition;
            }
            using (System.Data.OleDb.OleDbDataReader reader = helper.GetDataReader(sql))
            {
                return ReaderToObjects<View_K_CONSOLE>(reader);
            }
        }

        /// <summary>
        /// 获得列表(根据部门编号，关键字和分页信息
        /// </summary>        
        public List<View_K_CONSOLE> GetViewConsole(string departMent_Number, string cmd)
        {
            // The console columns are filled with the constant '-1', so the rows fit the same view
            // type without joining K_CONSOLE.
            string fields = "l.CheckPoint_Name as TerminalName,l.CheckPoint_Card as Lw_TerminalID,'-1' AS Lw_Cmd,'-1' AS Lw_StatusValue ";
            string whereCondition = string.Format("MID(l.DepartMent_Number,1,{0})='{1}' AND l.CheckPoint_Type=0", departMent_Number.Length, departMent_Number.Replace("'", "''"));
            string orderCondition = "l.id";
            return SelectView2(fields, whereCondition, orderCondition);
        }

        /// <summary>
        /// 获得校时终端列表
        /// </summary>        
        public List<View_K_CONSOLE> CheckViewConsole(string ID_list, string cmd)
        {
            string fields = "l.CheckPoint_Name as TerminalName,l.CheckPoint_Card as Lw_TerminalID,c.Lw_Cmd,c.Lw_StatusValue ";
            // Filtering on c columns drops checkpoints that have no console row, so only terminals
            // holding the given command appear.
            string whereCondition = string.Format("c.Lw_TerminalID IN ({0}) AND l.CheckPoint_Type=0 AND c.Lw_Cmd='{1}'", ToNumericIdList(ID_list), (cmd ?? "").Replace("'", "''"));
            string orderCondition = "l.id";
            return SelectView(fields, whereCondition, orderCondition);
        }

        /// <summary>
        /// 将逗号分隔的终端编号列表规范为数字列表
        /// </summary>
        private static string ToNumericIdList(string ID_list)
        {
            List<string> ids = new List<string>();
            // Empty pieces are dropped, and each entry is parsed as a long and written back. For
            // example, ' 5, 012,,7' becomes '5,12,7'. A non-integer entry throws instead of
            // reaching the SQL.
            foreach (string item in (ID_list ?? "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string trimmed = item.Trim();
                if (trimmed.Length == 0)
                {
                    continue;
                }
                ids.Add(long.Parse(trimmed, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
            }
            return string.Join(",", ids.ToArray());
        }
        #endregion

        #region 服务接口方法
        /// <summary>
        /// 服务接口方法,写入控制器指令,K_Console中LW_terminalID为终端的lw_ID,不是地址
        /// </summary>		
        public int InsertConsole(int terminalID, string cmd)
        {
            int lw_seq = 1;
            string sql = "select max(lw_seq) from K_CONSOLE";
            try
            {
                // The next sequence is one above the current maximum. On an empty table the scalar
                // has no value, and lw_seq ends up as 1 either through the catch or through 0+1.
                lw_seq = Convert.ToInt32(helper.ExcuteScalar(sql)) + 1;
            }
            catch
            {
                lw_seq = 1;
            }

            string safeCmd = (cmd ?? "").Replace("'", "''");
            // Earlier rows for this terminal and command are deleted first, leaving only the new
            // row for that pair after the insert.
            sql = "delete from [K_CONSOLE] where lw_terminalid=" + terminalID + " and lw_cmd='" + safeCmd + "'";
            helper.ExcuteCommand(sql);
            // A new row starts with para '0', return and status values of 0, empty data, and the
            // local time as text.
            sql = "INSERT INTO [K_CONSOLE] (lw_terminalid,lw_seq,lw_cmd,lw_para,lw_returnValue,lw_statusValue,lw_data,lw_ftime) values(" + terminalID + "," + lw_seq + ",'" + safeCmd + "','0',0,0,'','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')";
            return helper.ExcuteCommand(sql);
        }
        #endregion
    }
}
