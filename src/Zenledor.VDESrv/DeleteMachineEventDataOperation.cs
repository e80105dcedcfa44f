/*
 * Deletes one machine event row by ID, then clears data left without an owner on the same SQL
 * connection. The cleanup covers points with no measures or data, data files that are no longer
 * linked, and waves. Any failure is reported with the client and database names and then rethrown
 * to the caller.
 */
using System;
using System.Data.SqlClient;

using Zenledor.VDEFacade;

namespace Zenledor.VDESrv {
    ///<summary>
    /// Удаление данных и связанных с ним из базы данных и с файлового сервера.
    ///</summary>
    internal class DeleteMachineEventDataOperation : BaseOperation {
        private readonly System.Guid m_EventID;

        public DeleteMachineEventDataOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, System.Guid eventID) :
			base(parentOperation, contextObject) {
			m_OperationName = ResourceLoaderStr.GetString("DeleteMachineEventDataOperation");
            m_OperationAction = OperationActionType.StructWrite;
            // The operation asks for a structural-write block and rights E, because it removes
            // rows and files rather than only reading them.
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = true;
            m_EventID = eventID;
        }

        public override void DoExecute() {
            using ( var cmd = new SqlCommand( "DELETE FROM TMACHINE_EVENTS WHERE MACHINE_EVENT_ID = @EVENT_ID", m_SQLConnection ) ) {
                cmd.Parameters.AddWithValue( "@EVENT_ID", m_EventID );
                try {
                    cmd.ExecuteNonQuery( );

                    // These cleanup steps run only after the event row is deleted, so the points
                    // and files that the event used to hold now count as unlinked.
                    DeleteDataRoutines deleteDataRoutines = new DeleteDataRoutines(m_SQLConnection);
                    deleteDataRoutines.DeleteNoMeasuresLSPoints();
                    deleteDataRoutines.DeleteNoMeasuresAPFPoints();
                    deleteDataRoutines.DeleteORTPointWithoutData( );
                    deleteDataRoutines.DeleteBumpTestPointWithoutData( );


                    NotLinkedDataFilesWorker.DeleteNotLinkedDataFiles(m_ContextObject.DBCatalog, m_SQLConnection);
                    // Удалить не привязанные волны
                    DeleteWavesFromFiles.DeleteWaves(m_ContextDataManage.WavesDataManager, m_CurrentHandler, m_ContextObject);
                } catch ( Exception e ) {
                    // Reporting the error does not stop it: the rethrow still passes the failure
                    // to the caller.
                    VDException.Report( e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName );
                    throw;
                }
            }
        }
    }
}
