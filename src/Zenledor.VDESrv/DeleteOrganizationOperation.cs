/*
 * Deletes an organization. It first removes trend data through DeleteTrendsAnddBBForOrganization,
 * then deletes the TORGANIZATIONS row, and then calls DeleteWaves. There is no explicit
 * transaction, and the command uses the default timeout. A failure at any step stops the later
 * steps, is reported with the client and database name, and is rethrown. GetResult always returns
 * true with a null result.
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
    /// Synopsis:   Операция удаления объекта
    /// </summary>
    internal class DeleteOrganizationOperation : BaseOperation
    {
        public DeleteOrganizationOperation(BaseOperation parentOperation,
            IDCObject_MainProperties contextObject,
            Guid organizationId)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("DeleteOrganizationOperation");
            m_OrganizationId = organizationId;
            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            try
            {
                TrendsFilesDelete TrFileDel = new TrendsFilesDelete(m_ContextObject.DBCatalog, m_SQLConnection);
                // Runs before the row delete, so a failed delete leaves the trend data already
                // removed.
                TrFileDel.DeleteTrendsAnddBBForOrganization(m_OrganizationId, true, true);

                using (SqlCommand deleteCommand = new SqlCommand("DELETE FROM dbo.TORGANIZATIONS WHERE ORGANIZATION_ID = @Id", m_SQLConnection))
                {
                    deleteCommand.Parameters.AddWithValue("@Id", m_OrganizationId);
                    // The affected-row count is ignored, so an unknown ID does not raise an error.
                    deleteCommand.ExecuteNonQuery();
                }

                // Reached only when the row delete has returned without an exception.
                DeleteWavesFromFiles.DeleteWaves(m_ContextDataManage.WavesDataManager,
                    m_CurrentHandler, m_ContextObject);
            }
            catch (Exception exc)
            {
                VDException.Report(exc, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
        }

        public override bool GetResult(out object Result)
        {
            Result = null;
            return true;
        }

        private readonly Guid m_OrganizationId;
    }
}
