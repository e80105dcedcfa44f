/*
 * Reads the memory information of one device through the business-logic layer and returns the
 * DeviceMemoryInfoDO it produces. DoExecute does the work, and DoOperationBody only reports no
 * cancellation.
 */
using System;
using System.Text;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv.RT
{
    internal class GetDeviceMemoryInfoOperation: RTBaseOperation
    {

        public GetDeviceMemoryInfoOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid deviceGuid)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("RTOpName_GetDeviceMemoryState");

            m_deviceGuid = deviceGuid;
        }

        protected override void DoOperationBody(out bool fCancelled)
        {
            fCancelled = false;
        }

        private Guid m_deviceGuid;
        private DeviceMemoryInfoDO m_MemInfo;

        public override void DoExecute()
        {
            // The out parameter writes directly into m_MemInfo, which GetResult reads after this
            // call.
            m_BusinessLogic.ReadDeviceMemoryInfo(m_CurrentHandler.CurrentClientHandler, m_deviceGuid, true, out m_MemInfo);
        }

        public override bool GetResult(out object Result)
        {
            Result = m_MemInfo;

            return false;
        }
    }
}
