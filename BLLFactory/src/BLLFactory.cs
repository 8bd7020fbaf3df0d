namespace BLL_Factory
{
    public class BLLFactory
    {


        /// <summary>
        /// Busca o objeto Manager na bll
        /// </summary>
        /// <typeparam name="T">Banco de dados</typeparam>
        /// <returns>Retorna a manager em runtime</returns>
        public static IBLL.ICommonManager<T> GetCommonManager<T>()
        {
            // Loads assembly "BLL" by name; class must be "BLL.<T name>Manager" deriving from
            // CommonManager<T>, else the cast yields null.
            return System.Reflection.Assembly.Load("BLL").CreateInstance(string.Format("BLL.{0}Manager", typeof(T).Name)) as BLL.CommonManager<T>;
        }
    }
}
