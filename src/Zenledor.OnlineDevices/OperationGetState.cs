/*
 * Reads mode, state and progress from the TCP driver on the caller's thread and stores them
 * together as one DeviceState data object, without using the worker thread or the converter.
 */
using System;

namespace Zenledor.OnlineDevices
{
    /// <summary>
    /// Получение состояния устройства
    /// </summary>
    internal class OperationGetState : OperationBaseTcp
    {
        #region Constructor
        public OperationGetState(IEthernetDriver portAccessObject, int langID)
            : base(portAccessObject, langID)
        {
        }
        #endregion
        #region Overridden Methods
        protected override void StartOperation()
        {
            CTD_1410Lib.DeviceState ds = new CTD_1410Lib.DeviceState();
            m_TcpDriver.GetState(out ds.Mode  , out ds.State ,out ds.Progress ) ;

            SetDataObject(ds);
        }
        #endregion
    }
}
