/*
 * Overrides GetAll to list page texts from GT_PAGE, ordered by nid then sx. It leaves out rows
 * with nid 0 and the three pages whose text equals a localized label.
 */
using System.Collections.Generic;
using System.Data.OleDb;
using IDAL;
using Models;
using DBUtility;
using Languages;

namespace AccessDAL
{
	/// <summary>
	/// 数据访问类:GT_PAGE
	/// </summary>
	public class GT_PAGEService:CommonService<GT_PAGE>,IGT_PAGEService
	{
		public override List<GT_PAGE> GetAll()
        {
            string guideset = MultiLanguage.GetText("GUIDESET");
            string roleset = MultiLanguage.GetText("ROLESET");
            string downloadset = MultiLanguage.GetText("DOWNLOADSET");
            string fields = "[text]";
            // The excluded texts are read through MultiLanguage at call time, so which rows are
            // left out depends on the current language's texts.
            string whereCondition = "nid<>0 and [text] not in ('" + guideset + "','" + roleset + "','" + downloadset + "')";
            string orderCondition = "nid,sx";
            return Select(fields, whereCondition, orderCondition);
        }
	}
}
