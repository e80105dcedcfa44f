/*
 * Gives every TCP-based operation the TCP driver taken from the port object at construction; a
 * null port object throws NullReferenceException here.
 */
namespace Zenledor.OnlineDevices
{
    internal class OperationBaseTcp : OperationBase
    {
        #region Private Data
        /// <summary>
        /// Объект TCP драйвера
        /// </summary>
        protected ITcpDriver m_TcpDriver;
        #endregion

        #region Constructor
        public OperationBaseTcp(IEthernetDriver portAccessObject, int langID) : base(portAccessObject, langID) 
        {
            //Acquire TCP Driver
            m_TcpDriver = portAccessObject.TcpDriver;
        }
        #endregion
    }
}
