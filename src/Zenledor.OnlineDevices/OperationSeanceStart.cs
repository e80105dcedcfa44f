/*
 * Starts a new recording seance on the caller's thread, first setting the device clock unless the
 * device is already running. The four identifying codes come from the Initialize parameter and are
 * sent with the start command.
 */
using System;

namespace Zenledor.OnlineDevices
{
    internal class OperationSeanceStart : OperationBaseTcp
    {
        private CTD_1410Lib.SystemIdForSeance sd;

        #region Constructor
        public OperationSeanceStart(IEthernetDriver portAccessObject, int langID)
            : base(portAccessObject, langID)
        {
            
        }
        #endregion
        #region Overridden Methods
        protected override void StartOperation()
        {
            CTD_1410Lib.DeviceModes m = default(CTD_1410Lib.DeviceModes);
            uint S = 0, p = 0;
            #region Проверка состояния устройства
            m_TcpDriver.GetState(out m, out S, out p);
            if (m != CTD_1410Lib.DeviceModes.Running)
            {
                // Local time is labelled UTC without conversion, as in OperationInit.
                long L = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Utc).ToFileTimeUtc();
                m_TcpDriver.SetTime(L);
            }
            #endregion
            #region Старт сессии
            m_TcpDriver.Start(sd);
            #endregion
        }
        #endregion
        protected override void OnInitialize(IAstdDevConverter pIAstdDevConverter, object varParams)
        {

            uint[] param = new uint[4];
            // The parameter must be a uint array with at least four elements; the codes are taken
            // in the order of the fields below.
            param = (uint[])varParams;

            sd.OrganizationCode = param[0];
            sd.PlantCode = param[1];
            sd.WorkShopCode = param[2];
            sd.AgregateCode = param[3];
            
        }
    }
}
