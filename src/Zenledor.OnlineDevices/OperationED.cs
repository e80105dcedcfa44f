/*
 * Reads device parameters from the TCP driver on the caller's thread. The bytes pass through the
 * received-data buffer and final conversion, and the result is stored as the data object.
 */
namespace Zenledor.OnlineDevices
{
    /// <summary>
    /// Прочитать информацию о модуле управления и сенсорах канала.
    /// </summary>
    internal class OperationED : OperationBaseTcp
    {
        #region Constructor
        public OperationED(IEthernetDriver portAccessObject, int langID)
            : base(portAccessObject, langID)
        {
        }
        #endregion
        #region Overridden Methods
        protected override void StartOperation()
        {
            byte[] buf;
            m_TcpDriver.GetParamsED(out buf);
            OnReceiveData(buf, buf.Length);
            SetDataObject(FinalConvertReceivedData());
        }
        #endregion
    }
}
