/*
 * Lists the permission pages that can be assigned, reading only their text column.
 */
using IDAL;
using Models;
using System.Collections.Generic;
using Languages;

namespace SQLServerDAL
{
	/// <summary>
	/// 此类为数据持久层(本类主要实现IGT_PAGEService接口方法)
	/// </summary>
	public class GT_PAGEService : CommonService<GT_PAGE>, IGT_PAGEService
	{
        /// <summary>
        /// 获取所有权限页
        /// </summary>
        /// <returns></returns>
        public override List<GT_PAGE> GetAll()
        {
            // The three excluded page titles are looked up in the current language, so a page only
            // drops out when its stored text equals that translation.
            string guideset = MultiLanguage.GetText("GUIDESET");
            string roleset = MultiLanguage.GetText("ROLESET");
            string downloadset = MultiLanguage.GetText("DOWNLOADSET");
            string fields = "text";
            // nid<>0 also leaves out rows whose nid is 0, and the results are ordered by nid and
            // then sx.
            string whereCondition = "nid<>0 and text not in ('" + SqlText.Escape(guideset) + "','" + SqlText.Escape(roleset) + "','" + SqlText.Escape(downloadset) + "')";//不添加引导页权限
            string orderCondition = "nid,sx";
            return Select(fields, whereCondition, orderCondition);
        }
	}
}
