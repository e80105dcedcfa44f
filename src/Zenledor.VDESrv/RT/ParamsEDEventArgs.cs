/*
 * Event arguments that carry either a device data object or a session error. DataType, fixed by
 * whichever constructor was used, tells which one is present.
 */
using System;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv.RT
{
    public class ParamsEDEventArgs : EventArgs
    {
        protected ParamsEDArgsType m_DataType;
        protected Guid m_DeviceGuid;
        protected ParamsED_DO m_ParamsED_DO;
        protected VDESRTSessionFailedException m_Error;

        /// <summary>
        /// Error stays null for data arguments.
        /// </summary>
        public ParamsEDEventArgs(Guid deviceGuid, ParamsED_DO paramsED_DO)
        {
            m_DataType = ParamsEDArgsType.Data;
            m_DeviceGuid = deviceGuid;
            m_ParamsED_DO = paramsED_DO;
        }

        /// <summary>
        /// For error arguments DeviceGuid stays Guid.Empty and DataObject stays null, so handlers
        /// must check DataType before reading either one.
        /// </summary>
        public ParamsEDEventArgs(VDESRTSessionFailedException error)
        {
            m_DataType = ParamsEDArgsType.Error;
            m_Error = error;
        }

        public ParamsEDArgsType DataType
        {
            get { return m_DataType; }
        }

        public Guid DeviceGuid
        {
            get { return m_DeviceGuid; }
        }

        public ParamsED_DO DataObject
        {
            get { return m_ParamsED_DO; }
        }

        public VDESRTSessionFailedException Error
        {
            get { return m_Error; }
        }
    }
}
