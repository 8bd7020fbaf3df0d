/*
 * Queues commands for checkpoint terminals in K_CONSOLE and reads them back. GetViewConsole lists
 * a department's type 0 checkpoints without console state. CheckViewConsole reads the queued
 * command rows for the given terminal ids, joined to their checkpoints. InsertConsole writes one
 * command row per terminal and command. Checkpoint cards are matched to terminal ids as
 * eight-character zero-padded text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Models;
using IDAL;
using System.Data.SqlClient;
using DBUtility;

namespace SQLServerDAL
{
    public class K_CONSOLEService : CommonService<K_CONSOLE>, IK_CONSOLEService
    {
        /// <summary>
        /// Doubles single quotes for use inside a '...' literal; null is returned unchanged.
        /// </summary>
        private static string Quote(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Turns a comma list into quoted SQL items: each entry is trimmed of spaces and
        /// surrounding single quotes, then quoted again, so 12, '34' becomes '12','34'. Null is
        /// returned unchanged.
        /// </summary>
        private static string QuoteList(string list)
        {
            if (list == null)
            {
                return list;
            }
            return string.Join(",", list.Split(',').Select(s => "'" + Quote(s.Trim().Trim('\'').Trim()) + "'").ToArray());
        }
        private List<Models.View_K_CONSOLE> SelectView(string fields, string whereCondition, string orderCondition)
        {
            if (fields == "")
            {
                fields = "*";
            }

            List<Models.View_K_CONSOLE> ks;
            // The terminal id is left-padded with zeros to eight characters before being compared
            // with the card, so terminal 123 matches card 00000123.
            string strSql = "SELECT " + fields + " FROM ([GT_CHECKPOINT] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER) LEFT JOIN [K_CONSOLE] c on l.CHECKPOINT_CARD=right('00000000' + cast(c.lw_terminalID as nvarchar),8)";
            if (whereCondition != null && whereCondition.Length != 0)
            {
                strSql = strSql + " WHERE " + whereCondition;
            }
            if (orderCondition != null && orderCondition.Length != 0)
            {
                strSql = strSql + " ORDER BY " + orderCondition;
            }
            using (SqlDataReader rdr = helper.GetDataReader(strSql))
            {
                ks = ReaderToObjects<View_K_CONSOLE>(rdr);
            }
            return ks;
        }
        /// <summary>
        /// Joins checkpoints to departments only, for listings that need no console state.
        /// </summary>
        private List<Models.View_K_CONSOLE> SelectView2(string fields, string whereCondition, string orderCondition)
        {
            if (fields == "")
            {
                fields = "*";
            }

            List<Models.View_K_CONSOLE> ks;
            string strSql = "SELECT " + fields + " FROM [GT_CHECKPOINT] l LEFT JOIN [GT_DEPARTMENT] d on l.DEPARTMENT_NUMBER=d.DEPARTMENT_NUMBER";
            if (whereCondition != null && whereCondition.Length != 0)
            {
                strSql = strSql + " WHERE " + whereCondition;
            }
            if (orderCondition != null && orderCondition.Length != 0)
            {
                strSql = strSql + " ORDER BY " + orderCondition;
            }
            using (SqlDataReader rdr = helper.GetDataReader(strSql))
            {
                ks = ReaderToObjects<View_K_CONSOLE>(rdr);
            }
            return ks;
        }
        public List<Models.View_K_CONSOLE> GetViewConsole(string departMent_Number, string cmd)
        {
            // Lw_Cmd and Lw_StatusValue come back as the constant '-1' on every row, since
            // K_CONSOLE is not joined here.
            string fields = "l.CheckPoint_Name as TerminalName,l.CheckPoint_Card as Lw_TerminalID,'-1' AS Lw_Cmd,'-1' AS Lw_StatusValue ";
            string whereCondition = string.Format("SUBSTRING(l.DepartMent_Number,1,{0})='{1}' AND l.CheckPoint_Type=0", departMent_Number.Length, Quote(departMent_Number));
            string orderCondition = "l.id";
            return SelectView2(fields, whereCondition, orderCondition);
        }
        public List<Models.View_K_CONSOLE> CheckViewConsole(string ID_list, string cmd)
        {
            string fields = "l.CheckPoint_Name as TerminalName,l.CheckPoint_Card as Lw_TerminalID,c.Lw_Cmd,c.Lw_StatusValue ";
            // Conditions on c columns drop checkpoints with no matching console row, so only
            // terminals that have a row for cmd are returned.
            string whereCondition = string.Format("c.Lw_TerminalID IN ({0}) AND l.CheckPoint_Type=0 AND c.Lw_Cmd='{1}'", QuoteList(ID_list), Quote(cmd));
            string orderCondition = "l.id";
            return SelectView(fields, whereCondition, orderCondition);
        }
        public int InsertConsole(int terminalID, string cmd)
        {
            // The next sequence is the current maximum plus one; if the scalar query throws or its
            // result won't convert, 1 is used.
            int lw_seq = 1;
            string strSql = "select max(lw_seq) from K_CONSOLE";
            try
            {
                lw_seq = Convert.ToInt32(helper.ExcuteScalar(strSql))+1;
            }
            catch
            {
                lw_seq = 1;
            }
            // Removing any earlier row for the same terminal and command first keeps one row per
            // pair. The new row carries parameter, return and status values of '0' and the current
            // local time.
            strSql = "delete from [K_CONSOLE] where lw_terminalid='" + terminalID + "' and lw_cmd='" + Quote(cmd) + "'";
            helper.ExcuteCommand(strSql);
            strSql = "INSERT INTO [K_CONSOLE] (lw_terminalid,lw_seq,lw_cmd,lw_para,lw_returnValue,lw_statusValue,lw_data,lw_ftime) values('" + terminalID + "','" + lw_seq + "','" + Quote(cmd) + "','0','0','0','','"+DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")+"')";
            return helper.ExcuteCommand(strSql);
        }
    }
}
