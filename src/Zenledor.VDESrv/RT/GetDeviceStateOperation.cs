/*
 * Operation that asks the shared business logic for one device's state and hands it back as its
 * result. DoOperationBody does nothing, so the actual read happens in DoExecute.
 */
using System;

using Zenledor.VDECommon;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;


namespace Zenledor.VDESrv.RT {
    class GetDeviceStateOperation : RTBaseOperation {
        private Guid m_deviceGuid;
        private DeviceStateDO m_DevState;		// результат


        public GetDeviceStateOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid deviceGuid)
            : base(parentOperation, contextObject) {
            m_OperationName = ResourceLoaderStr.GetString("RTOpName_GetDeviceState");
            m_deviceGuid = deviceGuid;
        }


        protected override void DoOperationBody(out bool fCancelled) {
            fCancelled = false;
        }


        public override void DoExecute() {
            m_BusinessLogic.GetState(m_CurrentHandler.CurrentClientHandler, m_deviceGuid, out m_DevState);
        }


        /// <summary>
        /// The result is the state object stored by DoExecute, so it is null if DoExecute has not
        /// run.
        /// </summary>
        public override bool GetResult(out object Result) {
            Result = m_DevState;
            return false;
        }
    }
}
