/*
 * Deletes one machine event and then removes the related wave data through DeleteWavesFromFiles.
 * Any error is reported with the client and database names and rethrown. The operation requests a
 * write block, rights W and full event logging.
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
    internal sealed class DeleteInspectionOperation : BaseOperation
    {
        /// <summary>
        /// The machine id is read before the DELETE because the row is gone afterwards, and the id
        /// is needed to run USP_RECALC_PARAM_REGIONS_ARRAY for that machine. If the event id does
        /// not exist, nothing is deleted and the procedure receives NULL.
        /// </summary>
        private const string m_DeleteEvent = @"DECLARE @MACHINE_ID UNIQUEIDENTIFIER
            SELECT @MACHINE_ID = MACHINE_ID FROM TMACHINE_EVENTS WHERE MACHINE_EVENT_ID = @EVENT_ID
            DELETE FROM TMACHINE_EVENTS WHERE MACHINE_EVENT_ID = @EVENT_ID
            EXEC USP_RECALC_PARAM_REGIONS_ARRAY @MACHINE_ID";
        
        private readonly Guid m_eventID;

        

        public DeleteInspectionOperation(BaseOperation parentOperation,
                                         IDCObject_MainProperties contextObject,
                                         Guid eventID)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("OpDeleteInspectionOperation");
            m_OperationAction = OperationActionType.DataWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
            m_CurrentHandler.Rights = ReqRights.W;
            m_CurrentHandler.OperationWriteEventLog = OperationWriteEventLogType.WriteAll;
            m_UseSQL = true;
            m_eventID = eventID;
        }

        public override void DoExecute()
        {
            SqlCommand comm = null;

            try
            {
                comm = new SqlCommand(m_DeleteEvent, m_SQLConnection);

                comm.CommandTimeout = 0;
                comm.Parameters.AddWithValue("@EVENT_ID", m_eventID);
  
                comm.ExecuteNonQuery();

                // Runs only after the SQL batch succeeds; if the batch throws, no wave data is
                // removed.
                DeleteWavesFromFiles.DeleteWaves(m_ContextDataManage.WavesDataManager,
                    m_CurrentHandler, m_ContextObject);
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
            // There is no result value, so success is reported with null.
            Result = null;
            return true;
        }
    }
}
