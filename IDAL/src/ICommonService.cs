using System;
using System.Collections.Generic;

namespace IDAL
{
    /// <summary>
    /// Data access shared by every entity, implemented by the Access and the SQL Server layers.
    /// </summary>
    public interface ICommonService<T>
    {
        List<T> GetAll();
        List<T> GetListByDept(string departMent_Number);
        List<T> GetListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount);
        T GetByID(object id);
        T GetOneByName(string name, object id);
        object Insert(T item);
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
