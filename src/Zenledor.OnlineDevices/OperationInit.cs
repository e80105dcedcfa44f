/*
 * Checks the device mode on the caller's thread and, unless the device is Running, sets the device
 * clock to the current time; no data object is set.
 */
using System;


namespace Zenledor.OnlineDevices
{
    /// <summary>
    /// Повторная ленивая инициализация устройства
    /// </summary>
    internal class OperationInit : OperationBaseTcp
    {

        #region Constructor
        public OperationInit(IEthernetDriver portAccessObject, int langID)
            : base(portAccessObject, langID)
        {
        }
        #endregion

        #region Overridden Methods

        protected override void StartOperation()
        {
            #region Проверка состояния устройства
            CTD_1410Lib.DeviceModes m = default(CTD_1410Lib.DeviceModes);
            uint S = 0, p = 0;
            m_TcpDriver.GetState(out m, out S, out p);
            if (m != CTD_1410Lib.DeviceModes.Running)
            {
                // The local wall-clock time is relabelled as UTC without conversion, so the device
                // gets local time as a FILETIME count of 100 ns ticks.
                long L = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Utc).ToFileTimeUtc();
                m_TcpDriver.SetTime(L);
            }
            #endregion
        }
        #endregion
    }
}
