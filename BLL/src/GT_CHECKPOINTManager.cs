/*
 * Extends the generic manager for GT_CHECKPOINT records with card and number lookups, paged view
 * lists, line membership lists, numbering and map queries. Every method casts the inherited
 * ICommonService field to IGT_CHECKPOINTService and returns that service's result unchanged. The
 * object the factory builds for GT_CHECKPOINT must therefore implement that interface, or each
 * call here throws InvalidCastException. The class keeps no state of its own; the only shared
 * state is the service instance created when the manager is constructed.
 */
using System.Collections.Generic;
using Models;
using IDAL;
using IBLL;

namespace BLL
{
    public class GT_CHECKPOINTManager : CommonManager<GT_CHECKPOINT>, IGT_CHECKPOINTManager
    {
        public List<View_GT_CHECKPOINT> GetViewListByDeptAndPage(string departMent_Number, int type, int pageIndex, int pageSize, out int recordCount)
        {
            // The service fills recordCount through the out parameter, so callers read the total
            // row count from it rather than from the size of the returned page.
            return ((IGT_CHECKPOINTService)ICommonService).GetViewListByDeptAndPage(departMent_Number, type, pageIndex, pageSize, out recordCount);
        }


        /// <summary>
        /// Two GetOneByCard overloads exist: this one also takes an id and returns the
        /// View_GT_CHECKPOINT type, while the single-argument one below returns the plain
        /// GT_CHECKPOINT entity.
        /// </summary>
        public View_GT_CHECKPOINT GetOneByCard(string card, object id)
        {
            return ((IGT_CHECKPOINTService)ICommonService).GetOneByCard(card, id);
        }


        public GT_CHECKPOINT GetOneByCard(string card)
        {
            return ((IGT_CHECKPOINTService)ICommonService).GetOneByCard(card);
        }

        /// <summary>
        /// The type filter is a string here, while the paged view list above takes its type as an
        /// int.
        /// </summary>
        public View_GT_CHECKPOINT GetOneByNumberAndDept(string number, string departMent_Number, string type, object id)
        {
            return ((IGT_CHECKPOINTService)ICommonService).GetOneByNumberAndDept(number,departMent_Number, type, id);
        }
        public int GetMaxNumberByTypeAndDept(string departMent_Number, string type)
        {
            return ((IGT_CHECKPOINTService)ICommonService).GetMaxNumberByTypeAndDept(departMent_Number, type);
        }
        public List<GT_CHECKPOINT> GetListByTypeAndDept(string departMent_Number, string type)
        {
            return ((IGT_CHECKPOINTService)ICommonService).GetListByTypeAndDept(departMent_Number, type);
        }
        public List<GT_CHECKPOINT> GetListNotInLineByDept(string departMent_Number, object id)
        {
            return ((IGT_CHECKPOINTService)ICommonService).GetListNotInLineByDept(departMent_Number,id);
        }
        public List<GT_CHECKPOINT> GetListInLineByDept(string departMent_Number, object id)
        {
            return ((IGT_CHECKPOINTService)ICommonService).GetListInLineByDept(departMent_Number, id);
        }

        public List<GT_CHECKPOINT> GetAllPropsListByTypeAndDept(string departMent_Number, string type)
        {
            return ((IGT_CHECKPOINTService)ICommonService).GetAllPropsListByTypeAndDept(departMent_Number, type);
        }
        /// <summary>
        /// The department number, number and type go to the service as given; the returned int is
        /// the service's result, passed back unchanged.
        /// </summary>
        public int UpdateNumber(string departMent_Number, int number, string type)
        {
            return ((IGT_CHECKPOINTService)ICommonService).UpdateNumber(departMent_Number, number, type);
        }
        public GT_CHECKPOINT GetOneByTypeAndDeptAndNumber(string type, string dept_number, string number)
        {
            return ((IGT_CHECKPOINTService)ICommonService).GetOneByTypeAndDeptAndNumber(type, dept_number, number);
        }
        public GT_CHECKPOINT GetOneByTypeAndID(string type, object id)
        {
            return ((IGT_CHECKPOINTService)ICommonService).GetOneByTypeAndID(type, id);
        }
        public List<View_GT_CHECKPOINT> GetAllPropsListByMap(string departMent_Number, string type, object mapid)
        {
            return ((IGT_CHECKPOINTService)ICommonService).GetAllPropsListByMap(departMent_Number, type, mapid);
        }
        /// <summary>
        /// Only a map ID is passed, with no department or type argument, unlike the other map query
        /// above.
        /// </summary>
        public int UpdateMapID(int mapID)
        {
            return ((IGT_CHECKPOINTService)ICommonService).UpdateMapID(mapID);
        }
    }
}
