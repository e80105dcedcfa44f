/*
 * Writes the comment from a Database object into TDBINFO. It runs as an SQL operation under
 * structure-read blocking with S rights. DoExecute issues one parameterised UPDATE with no command
 * timeout. Any exception is wrapped in a VDSrvException carrying the client and database names,
 * reported remotely, and rethrown.
 */
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    internal sealed class SetDBPropertiesOperation : BaseOperation
    {
        readonly private Database m_DBProps;

        public SetDBPropertiesOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject,
            Database dbProps) :
            base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("SetDBPropertiesOperation");
            m_OperationAction = OperationActionType.StructRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.S;
            m_UseSQL = true;
            m_DBProps = dbProps;
        }

        public override void DoExecute()
        {
            try
            {
                // The UPDATE has no WHERE clause, so every TDBINFO row gets the same comment.
                using (SqlCommand SQLSetDBProperties = new SqlCommand("UPDATE TDBINFO SET COMMENT = @COMMENT", m_SQLConnection))
                {
                    // A CommandTimeout of 0 makes SqlCommand wait without limit for the update.
                    SQLSetDBProperties.CommandTimeout = 0;
                    SQLSetDBProperties.Parameters.AddWithValue("@COMMENT", m_DBProps.Comments);
                    SQLSetDBProperties.ExecuteNonQuery();
                }
            }
            catch (System.Exception ex)
            {
                // The wrapper carries the original exception's message, error code -1 and the
                // remote report type. It is passed to VDException.Report before being thrown, so
                // callers receive the wrapper rather than the original exception.
                VDSrvException vdException = new VDSrvException(ex, m_CurrentHandler.CurrentClientHandler.ClientName,
                    m_DBProps.Name, m_OperationName, MessageType.mtError, -1, m_OperationName, ex.Message, "", "",
                    ReportType.rtRemote, DetailType.dtNone);
                VDException.Report(vdException, m_CurrentHandler.CurrentClientHandler.ClientName, m_DBProps.Name);
                throw vdException;
            }
        }
    }// class SetDBPropertiesOperation
}
