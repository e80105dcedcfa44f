/*
 * Deletes a workshop. It first removes trend data through DeleteTrendsAnddBBForShop, then deletes
 * the TSHOPS row with no explicit transaction, and then calls DeleteWaves. The constructor
 * registers the operation as a structure write that needs BlockForStructWrite and rights E. A
 * failure at any step skips the remaining steps, is reported and rethrown, and GetResult always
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
    internal class DeleteWorkShopOperation : BaseOperation
    {
        private readonly Guid m_WorkshopId;

        public DeleteWorkShopOperation(BaseOperation parentOperation,
            IDCObject_MainProperties contextObject, Guid workshopId)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("DeleteWorkShopOperation");
            m_WorkshopId = workshopId;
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
                // Runs first, and its effects stay in place if the row delete fails.
                TrFileDel.DeleteTrendsAnddBBForShop(m_WorkshopId, true, true);

                using (SqlCommand deleteCommand = new SqlCommand("DELETE FROM dbo.TSHOPS WHERE SHOP_ID = @Id", m_SQLConnection))
                {
                    // A timeout of 0 means the delete may run without a time limit.
                    deleteCommand.CommandTimeout = 0;
                    deleteCommand.Parameters.AddWithValue("@Id", m_WorkshopId);
                    deleteCommand.ExecuteNonQuery();
                }

                // Reached only after the row delete has returned.
                DeleteWavesFromFiles.DeleteWaves(m_ContextDataManage.WavesDataManager,
                    m_CurrentHandler, m_ContextObject);
            }
            catch (Exception exc)
            {
                // Reports the failure with the client and database name, then rethrows it.
                VDException.Report(exc, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
        }

        public override bool GetResult(out object Result)
        {
            Result = null;
            return true;
        }
    }
}
