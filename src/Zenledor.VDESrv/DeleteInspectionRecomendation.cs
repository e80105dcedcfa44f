/*
 * Deletes a single inspection recommendation row by its id. Any error is reported with the client
 * and database names before being rethrown. The operation requests a write block, rights W and
 * full event logging.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Zenledor.VDEConnectivity;
using Zenledor.VDECommon;
using Zenledor.VDFObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    internal sealed class DeleteInspectionRecomendation : BaseOperation
    {
        /// <summary>
        /// Deleting an id that does not exist affects no rows and raises no error.
        /// </summary>
        private const string m_QueryDeleteRecomendation = @"DELETE FROM TMACHINE_EVENT_RECOMMENDATIONS
            WHERE MACHINE_EVENT_RECOMMENDATION_ID = @ID";
        
        /// <summary>
        /// Set once in the constructor; it is the only input the delete uses.
        /// </summary>
        private readonly Guid m_EventRecomendationID;

        

        public DeleteInspectionRecomendation(BaseOperation parentOperation,
                                         IDCObject_MainProperties contextObject,
                                         Guid eventRecomendationID)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("DeleteInspectionRecommendationOperation");
            m_OperationAction = OperationActionType.DataWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
            m_CurrentHandler.Rights = ReqRights.W;
            m_CurrentHandler.OperationWriteEventLog = OperationWriteEventLogType.WriteAll;
            m_UseSQL = true;
            m_EventRecomendationID = eventRecomendationID;
        }

        public override void DoExecute()
        {
            SqlCommand comm = null;

            try
            {
                comm = new SqlCommand(m_QueryDeleteRecomendation, m_SQLConnection);

                comm.CommandTimeout = 0;
                comm.Parameters.AddWithValue("@id", m_EventRecomendationID);

                comm.ExecuteNonQuery();

            }
            catch (System.Exception rEx)
            {
                VDException.Report(rEx,
                    m_CurrentHandler.CurrentClientHandler.ClientName,
                    m_ContextObject.DBName);
                throw;
            }
            finally
            {
                if (comm != null)
                {
                    comm.Dispose();
                }
            }
        }

        public override bool GetResult(out Object Result)
        {
            // Unlike DeleteInspectionOperation, this returns false with a null result, so callers
            // that check the return value see no result for this operation.
            Result = null;
            return false;
        }
    }
}
