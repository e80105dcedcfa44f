/*
 * Removes a device point from a machine by handing the work to a child DeleteNodeDataOperation.
 * The child uses the DeleteDevicePoint node type over the whole DateTime range, in the
 * DisableReceiveAPFMeasurements mode. The child shares this operation's dispatcher and client, and
 * errors are reported and then rethrown.
 */
using System;





namespace Zenledor.VDESrv
{
    /// <summary>
    /// Удаление точки датчика
    /// </summary>
    sealed class DeleteDeviceAPFPointOperation : BaseOperation
    {
        readonly Guid m_MachineID;
        readonly Guid m_PointID;


        /// <summary>
        /// Инициализация для удаления точки датчика
        /// </summary>
        /// <param name="parentOperation">Родительская операция</param>
        /// <param name="contextObject">База данных для которой выполняется операция</param>
        public DeleteDeviceAPFPointOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineID, Guid pointID)
            : base(parentOperation, contextObject)
        {
            this.m_OperationName = ResourceLoaderStr.GetString("DeleteDeviceAPFPointOperation");
            this.m_MachineID = machineID;
            this.m_PointID = pointID;

            // A structural change: it needs a structure-write lock and E rights, and all events go
            // to the operation log.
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
                // Same delegation as the bump test deletion except for the node type and the
                // APF-specific delete mode; MinValue through MaxValue leaves the time range
                // unbounded.
                DeleteNodeDataOperation deleteOperation = new DeleteNodeDataOperation(this, m_ContextObject, "",
                     this.m_MachineID, this.m_PointID,
                     VDEConnectivity.DeleteDataNodeType.DeleteDevicePoint, DateTime.MinValue, DateTime.MaxValue,
                     VDEConnectivity.DeleteDataModes.DisableReceiveAPFMeasurements);

                // The child has to be initialized with this operation's dispatcher and client
                // before it executes.
                deleteOperation.Initialize(this.m_Dispatcher, this.m_CurrentHandler.CurrentClientHandler);
                deleteOperation.ExecuteOperation(null);
            }
            catch (Exception exc)
            {
                Zenledor.VDEFacade.VDException.Report(exc, this.m_CurrentHandler.CurrentClientHandler.ClientName, this.m_ContextObject.DBName);
                // The exception is rethrown after reporting, so a failed deletion reaches the
                // caller.
                throw;
            }
        }

        #endregion
    }
}
