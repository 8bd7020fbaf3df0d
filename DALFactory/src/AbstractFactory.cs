/*
 * Picks a data-access factory at runtime from the "FactoryName" app setting and builds services by
 * reflection. ChooseFactory instantiates "DALFactory.{name}Factory", and that factory turns T's
 * type name into a service class in its own assembly. An unknown type name or an incompatible type
 * gives null.
 */
using IDAL;
using SQLServerDAL;
using AccessDAL;
using System.Reflection;
using System.Configuration;
using System.Data.OleDb;
namespace DALFactory
{
    public abstract class AbstractFactory
    {
        public abstract ICommonService<T> GetCommomService<T>() ;  
        /// <summary>
        /// For example, a setting of "Access" creates "DALFactory.AccessFactory".
        /// </summary>
        public static AbstractFactory ChooseFactory() {
            //配置文件的方式进行反射类的创建
            //工厂名称
            string tName = ConfigurationSettings.AppSettings["FactoryName"];
            //全名称
            tName=string.Format("DALFactory.{0}Factory", tName);
            //动态创建工厂
            return Assembly.Load("DALFactory").CreateInstance(tName) as AbstractFactory;          
        }
        
    }
    public class AccessFactory : AbstractFactory
    {  
        /// <summary>
        /// For example, a T named User loads "AccessDAL.UserService", which must derive from
        /// AccessDAL.CommonService&lt;T&gt;.
        /// </summary>
        public override ICommonService<T> GetCommomService<T>()
        {
            //工厂生产对象的关系
            return Assembly.Load("AccessDAL").CreateInstance(string.Format("AccessDAL.{0}Service",typeof(T).Name)) as AccessDAL.CommonService<T>;
        }
    }
    public class SQLServerFactory : AbstractFactory
    {
        /// <summary>
        /// Same mapping as AccessFactory, but in the SQLServerDAL assembly and namespace.
        /// </summary>
        public  override ICommonService<T> GetCommomService<T>()
        {       
           return Assembly.Load("SQLServerDAL").CreateInstance(string.Format("SQLServerDAL.{0}Service", typeof(T).Name)) as  SQLServerDAL.CommonService<T>;
        }
       

    }
}
