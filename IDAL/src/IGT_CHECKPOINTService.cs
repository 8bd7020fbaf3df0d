/*
 * Data-access contract for checkpoints. Its extra members have the same signatures as
 * IGT_CHECKPOINTManager's, although a few are declared in a different order, which has no effect
 * on an interface.
 */
using System;
using System.Collections.Generic;
using Models;

namespace IDAL
{
    /// <summary>
    /// Data access for GT_CHECKPOINT: the common members plus those its manager calls.
    /// </summary>
    public interface IGT_CHECKPOINTService : ICommonService<GT_CHECKPOINT>
    {
        /// <summary>
        /// type is an int here, while every other type parameter in this interface is a string.
        /// </summary>
        List<View_GT_CHECKPOINT> GetViewListByDeptAndPage(string departMent_Number, int type, int pageIndex, int pageSize, out int recordCount);
        /// <summary>
        /// These overloads differ in arity: the form that takes an id returns the view model, and
        /// the card-only form returns the table entity.
        /// </summary>
        View_GT_CHECKPOINT GetOneByCard(string card, object id);
        GT_CHECKPOINT GetOneByCard(string card);
        View_GT_CHECKPOINT GetOneByNumberAndDept(string number, string departMent_Number, string type, object id);
        int GetMaxNumberByTypeAndDept(string departMent_Number, string type);
        List<GT_CHECKPOINT> GetListByTypeAndDept(string departMent_Number, string type);
        List<GT_CHECKPOINT> GetAllPropsListByTypeAndDept(string departMent_Number, string type);
        List<GT_CHECKPOINT> GetListNotInLineByDept(string departMent_Number, object id);
        List<GT_CHECKPOINT> GetListInLineByDept(string departMent_Number, object id);
        int UpdateNumber(string departMent_Number, int number, string type);
        GT_CHECKPOINT GetOneByTypeAndDeptAndNumber(string type, string dept_number, string number);
        GT_CHECKPOINT GetOneByTypeAndID(string type, object id);
        List<View_GT_CHECKPOINT> GetAllPropsListByMap(string departMent_Number, string type, object mapid);
        /// <summary>
        /// UpdateMapID takes a single int and no department or type argument.
        /// </summary>
        int UpdateMapID(int mapID);
    }
}
