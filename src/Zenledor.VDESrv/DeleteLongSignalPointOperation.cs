/*
 * Deletes all operative data of one point on one machine by running a child
 * DeleteNodeDataOperation over the widest date range. It runs under a structural-write block,
 * needs E rights and writes every event to the log.
 */
using System;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    class DeleteLongSignalPointOperation : BaseOperation
    {
        public DeleteLongSignalPointOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineID, Guid pointID)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("DeleteLongSignalPointOperation");

            m_MachineID = machineID;
            m_PointID = pointID;

            m_OperationAction = OperationActionType.StructWrite;

            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_CurrentHandler.OperationWriteEventLog = OperationWriteEventLogType.WriteAll;
            m_UseSQL = true;
        }

        private readonly Guid m_MachineID;
        private readonly Guid m_PointID;

        /// <summary>
        /// The child gets this operation as its parent and the same dispatcher and client handler,
        /// so it runs in the same context. DateTime.MinValue to MaxValue covers every stored date.
        /// Failures are reported with the client and database names, then rethrown unchanged.
        /// </summary>
        public override void DoExecute()
        {
            try
            {
                DeleteNodeDataOperation op = new DeleteNodeDataOperation(this, m_ContextObject, "", m_MachineID, m_PointID,
                    DeleteDataNodeType.PointDateDataRange, DateTime.MinValue, DateTime.MaxValue, DeleteDataModes.AllPointOperative);
                op.Initialize(m_Dispatcher, m_CurrentHandler.CurrentClientHandler);
                op.ExecuteOperation(null);
            }
            catch (Exception x)
            {
                VDException.Report(x, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
        }
    }
}
