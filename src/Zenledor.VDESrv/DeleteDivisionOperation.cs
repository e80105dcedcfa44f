/*
 * Deletes a division in three steps. First it removes the division's trend data through
 * DeleteTrendsAnddBBForDivision. Next it deletes the subdivisions and the division inside one SQL
 * transaction. Last it calls DeleteWaves. The constructor registers the operation as a structure
 * write that needs BlockForStructWrite and rights E on the SQL connection. Any exception is
 * reported with the client and database name and then rethrown, and GetResult always returns true
 * with a null result.
 */
using System;
using System.Security.Cryptography;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using System.Data.SqlClient;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Synopsis:   Операция удаления цеха
    /// </summary>
    internal sealed class DeleteDivisionOperation : BaseOperation
    {
        public DeleteDivisionOperation(BaseOperation parentOperation,
            IDCObject_MainProperties contextObject,
            Guid devisionId)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("DeleteDevisionOperation");
            m_DivisionId = devisionId;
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
                // Runs before the transaction opens, so its effects are not undone if the
                // transaction later rolls back.
                TrFileDel.DeleteTrendsAnddBBForDivision(m_DivisionId, true, true);

                using (SqlTransaction tran = m_SQLConnection.BeginTransaction())
                {
                    try
                    {
                        // Both deletes use tran, so a failure in either one rolls back both.
                        // Subdivisions are deleted before the division itself.
                        SetOperationsBase.DeleteSubDivisions(m_DivisionId, m_SQLConnection, tran);
                        SetOperationsBase.DeleteDivision(m_DivisionId, m_SQLConnection, tran);

                        tran.Commit();
                    }
                    catch (Exception)
                    {
                        // After the rollback the exception is rethrown to the outer catch, which
                        // reports it.
                        tran.Rollback();
                        throw;
                    }
                }

                // Reached only after a successful commit.
                DeleteWavesFromFiles.DeleteWaves(m_ContextDataManage.WavesDataManager, m_CurrentHandler, m_ContextObject);
            }
            catch (Exception ex)
            {
                // Reports the database name from the connection, while the other delete operations
                // use m_ContextObject.DBName.
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_SQLConnection.Database);
                throw;
            }
        }

        public override bool GetResult(out object Result)
        {
            Result = null;
            return true;
        }

        private readonly Guid m_DivisionId = Guid.Empty;
    }
}
