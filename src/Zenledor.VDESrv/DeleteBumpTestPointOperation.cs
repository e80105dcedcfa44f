/*
 * Removes a point from the bump test tape of a machine. It runs a child DeleteNodeDataOperation
 * with the DeleteBumpTestPoint node type over the whole DateTime range, in the
 * DisableReceiveMeasurements mode. The child runs under this operation's dispatcher and client,
 * and any failure is reported and rethrown to the caller.
 */
using System;





namespace Zenledor.VDESrv
{
    /// <summary>
    /// Удаление точки из ленты тестового удара
    /// </summary>
    sealed class DeleteBumpTestPointOperation : BaseOperation
    {
        readonly Guid m_MachineID;
        readonly Guid m_PointID;


        /// <summary>
        /// Инициализация для удаления точки из ленты тестового удара
        /// </summary>
        /// <param name="parentOperation">Родительская операция</param>
        /// <param name="contextObject">База данных для которой выполняется операция</param>
        public DeleteBumpTestPointOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineID, Guid pointID)
            : base(parentOperation, contextObject)
        {
            this.m_OperationName = ResourceLoaderStr.GetString("DeleteBumpTestPointOperation");
            this.m_MachineID = machineID;
            this.m_PointID = pointID;

            // A structural change, so it needs a structure-write lock and E rights, and every
            // event is written to the operation log.
            this.m_OperationAction = OperationActionType.StructWrite;
            this.m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            this.m_CurrentHandler.Rights = ReqRights.E;
            this.m_CurrentHandler.OperationWriteEventLog = OperationWriteEventLogType.WriteAll;
            this.m_UseSQL = true;
        }


        #region BaseOperation members

        public override void DoExecute()
        {
            try
            {
                // Passing this as the parent ties the child to this operation; MinValue through
                // MaxValue means the deletion is not limited by time.
                DeleteNodeDataOperation deleteOperation = new DeleteNodeDataOperation(this, m_ContextObject, "", this.m_MachineID, this.m_PointID,
                     VDEConnectivity.DeleteDataNodeType.DeleteBumpTestPoint, DateTime.MinValue, DateTime.MaxValue, VDEConnectivity.DeleteDataModes.DisableReceiveMeasurements);

                // Initialize must run before ExecuteOperation so the child uses the same
                // dispatcher and client handler.
                deleteOperation.Initialize(this.m_Dispatcher, this.m_CurrentHandler.CurrentClientHandler);
                deleteOperation.ExecuteOperation(null);
            }
            catch (Exception exc)
            {
                Zenledor.VDEFacade.VDException.Report(exc, this.m_CurrentHandler.CurrentClientHandler.ClientName, this.m_ContextObject.DBName);
                // Unlike the test operations, the error is rethrown after reporting, so the caller
                // sees the failure.
                throw;
            }
        }

        #endregion
    }
}
