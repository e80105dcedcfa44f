/*
 * Replaces the COMMENT of one TMEASUREMENTS row, selected by MEASUREMENT_ID, inside its own
 * transaction, and rolls back, reports and rethrows on failure.
 */
using System;
using System.Data.SqlClient;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    internal class SetMeasurementCommentOperation : BaseOperation
    {
        private readonly String m_DBName;
        private readonly String m_Comments;
        private readonly Guid m_DataId;

        public SetMeasurementCommentOperation(BaseOperation parentOperation,
                                              IDCObject_MainProperties contextObject,
                                              Guid dataId,
                                              String comments)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("SetMeasurementCommensOperation");

            m_DataId = dataId;            
            m_Comments = comments;
            // The database name is captured at construction and is used only in the error report.
            m_DBName = contextObject.DBName;

            m_OperationAction = OperationActionType.DataWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
            m_CurrentHandler.Rights = ReqRights.W;
            m_CurrentHandler.OperationWriteEventLog = OperationWriteEventLogType.WriteAll;
                        
            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            SqlCommand cmd = null;
            SqlTransaction trans = null;
            try
            {
                trans = m_SQLConnection.BeginTransaction();                


                cmd = new SqlCommand(@"UPDATE TMEASUREMENTS SET COMMENT = @Comments
                                               WHERE MEASUREMENT_ID = @DataId",
                                     m_SQLConnection, trans);
                // A timeout of 0 lets the update run without a time limit.
                cmd.CommandTimeout = 0;
                
                cmd.Parameters.AddWithValue("@DataId",m_DataId);
                cmd.Parameters.AddWithValue("@Comments",m_Comments);

                // If no row matches m_DataId, nothing changes and the commit still runs without
                // error.
                cmd.ExecuteNonQuery();
                trans.Commit();
            }
            catch(Exception ex)
            {
                // trans is still null if BeginTransaction itself threw, so there is nothing to
                // roll back.
                if (trans != null)
                    trans.Rollback();
                VDException.Report(ex,m_CurrentHandler.CurrentClientHandler.ClientName,m_DBName);
                throw;
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
        }
    }
}
