/*
 * Reads the device configuration on the caller's thread. The bytes go through the received-data
 * buffer and final conversion, and the result becomes the data object.
 */
namespace Zenledor.OnlineDevices
{
    /// <summary>
    /// Конфигурация
    /// </summary>
    internal class OperationCfg : OperationBaseTcp
    {
        #region Constructor
        public OperationCfg(IEthernetDriver portAccessObject, int langID)
            : base(portAccessObject, langID)
        {
        }
        #endregion

        #region Overridden Methods
        protected override void StartOperation()
        {
            byte[] buf;
            m_TcpDriver.GetConfig(out buf);
            OnReceiveData(buf, buf.Length);
            SetDataObject(FinalConvertReceivedData());
        }
        #endregion
    }

}
