/*
 * Sends the stop command through the TCP driver on the caller's thread; it takes no parameters and
 * sets no data object.
 */
namespace Zenledor.OnlineDevices
{
    internal class OperationSeanceStop : OperationBaseTcp
    {

        #region Constructor
        public OperationSeanceStop(IEthernetDriver portAccessObject, int langID)
            : base(portAccessObject, langID)
        {
        }
        #endregion

        #region Overridden Methods
        protected override void StartOperation()
        {
             m_TcpDriver.Stop();
        }
        #endregion


    }
}
