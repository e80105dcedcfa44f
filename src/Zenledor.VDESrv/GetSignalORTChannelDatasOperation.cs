using System;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv
{
	/// <summary>
	/// Channel-data operation with no concrete signal type: the base receives
	/// SignalTypes.NotSignal (-1) instead of a real type value.
	/// </summary>
	internal class GetSignalORTChannelDatasOperation : GetSignalChannelDatasBaseOperation
	{
	    public GetSignalORTChannelDatasOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject,
	        Guid[] dataIds) : base(parentOperation, contextObject, dataIds, SignalTypes.NotSignal)
        {
            // доступ к структуре
            m_OperationAction = OperationActionType.DataRead;
            // требуемый доступ
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            // Read-only data access; the block state and rights are set after the base constructor
            // so they override whatever it assigned.
            m_CurrentHandler.Rights = ReqRights.R;
        }
    }
}
