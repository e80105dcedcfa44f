using System;

using Zenledor.DomainObjects;


using VDEConnectivity = Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv.RT
{
    /// <summary>
    /// Operation to disconnect from the devices.
    /// </summary>
    class DisconnectOperation : RTBaseOperation
    {
        public DisconnectOperation(BaseOperation parentOperation,
                             IDCObject_MainProperties contextObject)     //Object that is modified.
            : base(parentOperation, contextObject)
        {
			m_OperationName = ResourceLoaderStr.GetString("RTOpName_Disconnect");
			m_ActivityName = ResourceLoaderStr.GetString("RTMsg_Disconnect");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockNone;
            m_CurrentHandler.Rights = ReqRights.R;
        }

        /// <summary>
        /// The operation body. This code is running in a separate thread.
        /// Whether exception during execution or not the thread is always finished by setting m_DoneEvent
        /// </summary>
        protected override void DoOperationBody(out bool fCancelled)
        {
            m_IsHaveResults = false;
            fCancelled = false;
            m_BusinessLogic.Disconnect(m_CurrentHandler.CurrentClientHandler, true);
        }
    }
}
