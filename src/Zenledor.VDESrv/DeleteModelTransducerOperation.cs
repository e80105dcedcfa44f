/*
 * Deletes one transducer model row by ID with a single parameterized command. Unlike the other
 * delete operations, it does no trend or wave cleanup. The constructor registers it as a structure
 * write that needs BlockForStructWrite and rights E. Errors are reported and rethrown, and
 * GetResult always returns true with a null result.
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
    internal class DeleteModelTransducerOperation : BaseOperation
    {
        private readonly Guid m_MTrsId;

        public DeleteModelTransducerOperation(BaseOperation parentOperation,
            IDCObject_MainProperties contextObject, Guid mtrsId)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("DeleteModelTransducerOperation");
            m_MTrsId = mtrsId;
            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            // Declared outside the try so the finally block can dispose it. It stays null if the
            // SqlCommand constructor throws.
            SqlCommand deleteCommand = null;

            try
            {
                deleteCommand = new SqlCommand("DELETE FROM dbo.TTRANSDUCER_MODELS WHERE TRANSDUCER_MODEL_ID = @Id", m_SQLConnection);
                deleteCommand.Parameters.AddWithValue("@Id", m_MTrsId);
                // The affected-row count is ignored, so an ID that matches no row completes
                // without an error.
                deleteCommand.ExecuteNonQuery();
            }
            catch (Exception exc)
            {
                VDException.Report(exc, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
            finally
            {
                // Disposes the command whether the delete succeeded or threw.
                if (deleteCommand != null) deleteCommand.Dispose();
            }
        }

        public override bool GetResult(out object Result)
        {
            Result = null;
            return true;
        }
    }
}
