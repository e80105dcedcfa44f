/*
 * Duplicates a machine model by passing a new SQLTransactConnection over the operation's SQL
 * connection and the source ID to DuplicateRoutinesMachineModel. The returned ID is stored for
 * GetResult. On failure the stored ID is reset to Guid.Empty, and the error is reported with
 * client and database names and rethrown.
 */
using System;
using System.EnterpriseServices;
using System.Runtime.Serialization.Formatters;
using Zenledor.VDFObjects;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Operations used for handling of client requests
    /// </summary>
    internal sealed class DuplicateMachineModelOperation : BaseOperation
    {
        #region Member variables

        private readonly Guid m_MachineModelID;
        /// <summary>
        /// This is Guid.Empty until DoExecute returns successfully.
        /// </summary>
        private Guid m_NewMachineModelID;

        #endregion

        #region Constructor

        public DuplicateMachineModelOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineModelID)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("DuplicateMachineModelOperation");
            m_OperationAction = OperationActionType.StructWrite;

            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;

            m_UseSQL = true;

            m_MachineModelID = machineModelID;
        }

        #endregion

        #region BaseOperation overrides

        public override void DoExecute()
        {
            try
            {
                SQLTransactConnection trans = new SQLTransactConnection(m_SQLConnection);
                // DoExecute itself calls neither BeginTransaction nor Commit; it passes the
                // wrapper as created.
                m_NewMachineModelID = DuplicateRoutinesMachineModel.DuplicateMachineModel(trans, m_MachineModelID);
            }
            catch (Exception ex)
            {
                Zenledor.VDEFacade.VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                m_NewMachineModelID = Guid.Empty;
                throw;
            }
        }
        /// <summary>
        /// Always returns true; the boxed Guid is Guid.Empty if the duplication did not complete.
        /// </summary>
        public override bool GetResult(out Object Result)
        {
            Result = m_NewMachineModelID;
            return true;
        }
        #endregion
    }
}
