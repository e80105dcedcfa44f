/*
 * Copies an organization by calling DuplicateRoutinesOrganisation.DuplicateOrganization with only
 * the source ID, and keeps the returned OrganizationDO. The constructor registers the operation as
 * a structure write that needs BlockForStructWrite and rights E. If the copy throws, the result is
 * set to null and the exception is reported and rethrown. GetResult always returns true with the
 * current result.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Synopsis:   Операция дублирования организации
    /// </summary>
    internal sealed class DuplicateOrganizationOperation : BaseOperation
    {
        public DuplicateOrganizationOperation(BaseOperation parentOperation,
            IDCObject_MainProperties contextObject, Guid fromOrganization)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("DuplicateOrganizationOperation");
            m_FromOrganizationId = fromOrganization;
            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            try
            {
                // No target is passed, unlike the plant and division copies.
                m_Result = DuplicateRoutinesOrganisation.DuplicateOrganization(m_SQLConnection, m_FromOrganizationId);
            }
            catch (Exception exc)
            {
                VDException.Report(exc, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                // Ensures that GetResult returns null after a failure.
                m_Result = null;
                throw;
            }
        }

        public override bool GetResult(out object Result)
        {
            Result = m_Result;
            return true;
        }

        private readonly Guid m_FromOrganizationId;
        /// <summary>
        /// Stays null until DoExecute succeeds.
        /// </summary>
        private OrganizationDO m_Result;
    }
}
