/*
 * Copies one workshop, given by its GUID, under a target plant and division. It passes the
 * operation's SQL connection to DuplicateRoutinesOrganisation.DuplicateWorkShop and keeps the
 * WorkShopDO it returns.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Synopsis:   Операция дублирования цеха
    /// </summary>
    internal sealed class DuplicateWorkShopOperation : BaseOperation
    {
        public DuplicateWorkShopOperation(BaseOperation parentOperation,
            IDCObject_MainProperties contextObject, Guid fromWorkShop, Guid toPlant, Guid toDivision)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("DuplicateWorkShopOperation");
            m_FromWorkShop = fromWorkShop;
            m_ToPlant = toPlant;
            m_ToDivision = toDivision;
            // Copying writes structure, so the operation asks for the structural-write block and
            // the E right before it may run.
            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            try
            {
                m_Result = DuplicateRoutinesOrganisation.DuplicateWorkShop(m_SQLConnection, m_FromWorkShop, m_ToPlant, m_ToDivision, true);
            }
            catch (Exception exc)
            {
                VDException.Report(exc, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                // The error is reported with the client and database names, and the result is
                // cleared so GetResult hands out null. The exception is then rethrown to the
                // caller.
                m_Result = null;
                throw;
            }
        }

        /// <summary>
        /// Always true; a failed copy leaves the result null.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Result;
            return true;
        }

        private readonly Guid m_FromWorkShop;
        private readonly Guid m_ToPlant;
        private readonly Guid m_ToDivision;
        private WorkShopDO m_Result;
    }
}
