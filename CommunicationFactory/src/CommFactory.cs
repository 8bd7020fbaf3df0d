using ICommunication;

namespace CommunicationFactory
{
    /// <summary>
    /// Creates the reader class that the product's protocol names.
    /// </summary>
    public class CommFactory
    {
        /// <summary>
        /// Protocol "ALRITO" resolves to "Communication.ALRITO", built with its (PortName, Timeout)
        /// constructor; an unknown protocol makes CreateInstance return null, so this returns null.
        /// </summary>
        public static ICommService GetCommonService(string protocol, string port, int timeout)
        {
            return System.Reflection.Assembly.Load("Communication").CreateInstance(string.Format("Communication.{0}", protocol), false, System.Reflection.BindingFlags.Default, null, new object[] { port, timeout }, null, null) as ICommService;
        }
    }
}
