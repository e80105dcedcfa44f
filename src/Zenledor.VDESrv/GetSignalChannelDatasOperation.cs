	/*
	 * Read-only variant of the signal channel data operation that passes its arguments to the base
	 * class and only sets the action type, block state and rights.
	 */
	using System;
	using System.Data.SqlClient;

	using Zenledor.VDECommon;
	using Zenledor.VDEConnectivity;
	using Zenledor.DomainObjects;

	namespace Zenledor.VDESrv {
		internal class GetSignalChannelDatasOperation : GetSignalChannelDatasBaseOperation {
			#region Constructs And Destructs
				public GetSignalChannelDatasOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject,
					Guid[] dataIds, SignalTypes signalType) :
					base(parentOperation, contextObject, dataIds, signalType) {
					m_OperationAction = OperationActionType.DataRead;

					// Requests a read block and R rights before the base class runs its reads.
					m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
					m_CurrentHandler.Rights = ReqRights.R;
				}
			#endregion Constructs And Destructs
		}
	} // namespace Zenledor.VDESrv
