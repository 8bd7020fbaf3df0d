/*
 * Generic business contract that each shown IBLL entity interface extends with its own T; it lists
 * the same members as IDAL's ICommonService<T>, with Add standing where Insert stands there.
 */
using System;
using System.Collections.Generic;

namespace IBLL
{
    /// <summary>
    /// Business operations shared by every entity; CommonManager hands each to the data layer.
    /// </summary>
    public interface ICommonManager<T>
    {
        List<T> GetAll();
        List<T> GetListByDept(string departMent_Number);
        /// <summary>
        /// Every implementation must assign recordCount before returning, as with any out
        /// parameter, so the page and the count come back from one call.
        /// </summary>
        List<T> GetListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount);
        T GetByID(object id);
        T GetOneByName(string name, object id);
        object Add(T item);
        int Update(T item);
        int Delete(T item);
        int DeleteByID(object id);
        DateTime GetServerTime();
        bool TestConn(string connString);
        bool BackupDatabase(string appPath, string filePath);
        bool RestoreDatabase(string appPath, string filePath);
        bool ChangeDatabase();
        bool AlertDB();
    }
}
