/*
 * Deletes a plant. It first removes trend data through DeleteTrendsAnddBBForPlant, then deletes
 * the TPLANTS row inside its own SQL transaction, and then calls DeleteWaves. The constructor
 * registers the operation as a structure write that needs BlockForStructWrite and rights E. Any
 * exception is reported with the client and database name and rethrown, and GetResult always
 * returns true with a null result.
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
    internal class DeletePlantOperation : BaseOperation
    {
        public DeletePlantOperation(BaseOperation parentOperation,
            IDCObject_MainProperties contextObject,
            Guid plantId)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("DeletePlantOperation");
            m_PlantId = plantId;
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
                // Runs outside the transaction, so a later rollback does not restore what it
                // removed.
                TrFileDel.DeleteTrendsAnddBBForPlant(m_PlantId, true, true);

                using (SqlTransaction tran = m_SQLConnection.BeginTransaction())
                {
                    try
                    {
                        // The command must be created with tran, because the connection has an
                        // open transaction.
                        using (SqlCommand deleteCommand = new SqlCommand("DELETE FROM dbo.TPLANTS WHERE PLANT_ID = @Id", m_SQLConnection, tran))
                        {

                            deleteCommand.Parameters.AddWithValue("@Id", m_PlantId);
                            deleteCommand.ExecuteNonQuery();
                        }

                        tran.Commit();
                    }
                    catch
                    {
                        // The bare catch also catches non-Exception throws. It rolls back and then
                        // rethrows to the outer handler.
                        tran.Rollback();
                        throw;
                    }
                }

                // Runs only after the commit has succeeded.
                DeleteWavesFromFiles.DeleteWaves(m_ContextDataManage.WavesDataManager,
                    m_CurrentHandler, m_ContextObject);
            }
            catch (Exception exc)
            {
                // Reports the failure, then rethrows so the caller still sees it.
                VDException.Report(exc, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
        }

        public override bool GetResult(out object Result)
        {
            Result = null;
            return true;
        }

        private readonly Guid m_PlantId;
    }
}
