namespace Zenledor.OnlineDevices
{
    /// <summary>
    /// This is the base class for operations that receive FTP data, which arrives as callback
    /// blocks queued like TCP blocks.
    /// </summary>
    internal class OperationBaseFtp : OperationBase, IFtpDataReceiver
    {
        #region Member
        protected IFtpDriver m_FtpDriver;
        #endregion

        #region Constructor
        public OperationBaseFtp(IEthernetDriver portAccessObject, int langID)
            : base(portAccessObject, langID)
        {
            m_FtpDriver = portAccessObject.FtpDriver;
        }
        #endregion
        #region Override methods
        /// <summary>
        /// Stop operation, cancel transfer
        /// </summary>
        protected override void StopOperation()
        {
            // The transfer is cancelled first so that the worker join in the base class can
            // complete.
            if (m_FtpDriver != null)
            {
                //cancel file transfer
                m_FtpDriver.CancelOperation();
            }
            base.StopOperation();
        }
        #endregion
        #region IFtpDataReceiver Members

        /// <summary>
        /// Обратный вызов для секции (Seance)
        /// у OperationFtp-Класса при получении даных по сети
        /// </summary>
        /// <param name="data">массив полученных данных</param>
        public virtual void OnReceiveFtpData(byte[] data)
        {
            // data must not be null, because its length is read before the base null check.
            base.OnReceiveData(data, data.Length);
        }
        #endregion
    }
}
