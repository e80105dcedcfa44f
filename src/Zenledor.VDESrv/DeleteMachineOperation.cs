/*
 * Deletes a machine. It first removes the machine's trend data through
 * DeleteTrendsAnddBBForMachine, then deletes the TMACHINES row with a parameterized command, and
 * then calls DeleteWaves. The steps run in that order with no explicit transaction. A failure at
 * any step skips the steps after it, is reported with the client and database name, and is
 * rethrown. GetResult always returns true with a null result.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Security.Cryptography;

using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using Zenledor.VDESrv;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Synopsis:   Операция удаления объекта
    /// </summary>
    internal class DeleteMachineOperation : BaseOperation
    {
        public DeleteMachineOperation(BaseOperation parentOperation,
            IDCObject_MainProperties contextObject,
            Guid machineId)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("DeleteMachineOperation");
            m_MachineId = machineId;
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
                // Runs before the row delete, so its effects remain even if the delete fails.
                TrFileDel.DeleteTrendsAnddBBForMachine(m_MachineId, true, true);

                using (SqlCommand deleteCommand = new SqlCommand("DELETE FROM dbo.TMACHINES WHERE MACHINE_ID = @Id", m_SQLConnection))
                {
                    // A timeout of 0 lets the command wait without limit.
                    deleteCommand.CommandTimeout = 0;
                    deleteCommand.Parameters.AddWithValue("@Id", m_MachineId);
                    deleteCommand.ExecuteNonQuery();
                }

                // Runs only if both the trend cleanup and the row delete succeeded.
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

        private readonly Guid m_MachineId = Guid.Empty;
    }
}
