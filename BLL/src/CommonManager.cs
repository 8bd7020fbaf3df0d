using System;
using System.Collections.Generic;
using IDAL;
using Models;
using DALFactory;
using IBLL;

namespace BLL
{
    /// <summary>
    /// Base for every manager in this layer; each call passes straight to the data-layer service
    /// picked for T, with no checks or changes here.
    /// </summary>
    public class CommonManager<T> : ICommonManager<T>
    {
        /// <summary>
        /// Created once per manager instance through the factory; subclasses cast this field to
        /// their own service interface, so the factory must return a service that implements it or
        /// those casts throw InvalidCastException.
        /// </summary>
        protected ICommonService<T> ICommonService = AbstractFactory.ChooseFactory().GetCommomService<T>();

        public List<T> GetAll()
        {
            return ICommonService.GetAll();
        }

        /// <summary>
        /// 根据部门编号获得信息
        /// </summary>
        /// <param name="departMent_Number"></param>
        /// <returns></returns>
        public List<T> GetListByDept(string departMent_Number)
        {
            return ICommonService.GetListByDept(departMent_Number);
        }

        /// <summary>
        /// 根据部门编号获得信息
        /// </summary>
        /// <param name="departMent_Number"></param>
        /// <returns></returns>
        public List<T> GetListByDeptAndPage(string departMent_Number, int pageIndex, int pageSize, out int recordCount)
        {
            return ICommonService.GetListByDeptAndPage(departMent_Number, pageIndex, pageSize, out recordCount);
        }

        /// <summary>
        /// 根据ID编号获得信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual T GetByID(object id)
        {
            return ICommonService.GetByID(id);
        }

        /// <summary>
        /// 根据名字获得一条信息
        /// </summary>
        /// <param name="name"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual T GetOneByName(string name, object id)
        {
            return ICommonService.GetOneByName(name, id);
        }

        /// <summary>
        /// 添加信息
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual object Add(T item)
        {
            return ICommonService.Insert(item);
        }
        /// <summary>
        /// 修改信息
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual int Update(T item)
        {
            return ICommonService.Update(item);
        }

        /// <summary>
        /// 删除信息
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual int Delete(T item)
        {
            return ICommonService.Delete(item);
        }

        /// <summary>
        /// Not virtual, unlike Delete, so a subclass override of Delete does not apply to deletes
        /// by id.
        /// </summary>
        public int DeleteByID(object id)
        {
            return ICommonService.DeleteByID(id);
        }

        /// <summary>
        /// 获取服务器时间
        /// </summary>
        /// <returns></returns>
        public DateTime GetServerTime()
        {
            return ICommonService.GetServerTime();
        }

        /// <summary>
        /// 数据库连接测试
        /// </summary>
        /// <param name="connString">连接字符串</param>
        /// <returns></returns>
        public bool TestConn(string connString)
        {
            return ICommonService.TestConn(connString);
        }
        /// <summary>
        /// 数据库备份
        /// </summary>
        /// <param name="appPath">备份目录</param>
        /// <param name="filePath">备份文件</param>
        /// <returns></returns>
        public bool BackupDatabase(string appPath, string filePath)
        {
            return ICommonService.BackupDatabase(appPath, filePath);
        }

        /// <summary>
        /// 数据库还原
        /// </summary>
        /// <param name="appPath">还原路径</param>
        /// <param name="filePath">还原文件</param>
        /// <returns></returns>
        public bool RestoreDatabase(string appPath, string filePath)
        {
            return ICommonService.RestoreDatabase(appPath, filePath);
        }
        /// <summary>
        /// 修改数据库连接
        /// </summary>
        /// <returns></returns>
        public bool ChangeDatabase()
        {
            return ICommonService.ChangeDatabase();
        }

        /// <summary>
        /// 违反数据库记录的报警
        /// </summary>
        /// <returns></returns>
        public bool AlertDB()
        {
            return ICommonService.AlertDB();
        }
    }
}
