/*
 * Deletes the sync-data rows of one tacho point, but only those whose wave data comes from a
 * measurement under one of the given machine's events. The constructor sets this up as a write
 * operation that requests a write block and W rights, logs every event and uses SQL. DoExecute
 * then runs a single DELETE with both IDs as parameters.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Zenledor.VDESrv
{
    internal class DeleteSynchWavesOperation : BaseOperation
    {
        #region Fields

        private readonly Guid m_TachoPointID;
        private readonly Guid m_MachineID;

        #endregion Fields

        #region Constructors

        public DeleteSynchWavesOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject,
            Guid machineID, Guid tachoPointID)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("DeleteORTPointOperation");

            m_MachineID = machineID;
            m_TachoPointID = tachoPointID;

            m_OperationAction = OperationActionType.DataWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
            m_CurrentHandler.Rights = ReqRights.W;
            m_CurrentHandler.OperationWriteEventLog = OperationWriteEventLogType.WriteAll;

            m_UseSQL = true;
        }

        #endregion Constructors

        #region Methods

        public override void DoExecute()
        {
            // The command comes from a SQLTransactConnection built over the operation's shared
            // connection, not from a plain new SqlCommand.
            SQLTransactConnection transactConnection = new SQLTransactConnection(m_SQLConnection);
            SqlCommand command = null;
            try
            {
                // The join chain runs from sync data to wave data, then to measurement, then to
                // machine event. This limits the delete to the given machine, so rows for the same
                // tacho point under other machines stay.
                command = transactConnection.CreateCommand(@"
                    DELETE FROM TSYNC_DATA WHERE SYNC_DATA_ID IN
                    (
	                    SELECT SD.SYNC_DATA_ID
	                    FROM TSYNC_DATA SD
	                    INNER JOIN TWAVE_DATA WD ON WD.WAVE_DATA_ID = SD.WAVE_DATA_ID
	                    INNER JOIN TMEASUREMENTS M ON M.MEASUREMENT_ID = WD.MEASUREMENT_ID
	                    INNER JOIN TMACHINE_EVENTS ME ON ME.MACHINE_EVENT_ID = M.MACHINE_EVENT_ID
	                    WHERE
		                    SD.TACHO_POINT_ID = @TACHO_POINT_ID AND
		                    ME.MACHINE_ID = @MACHINE_ID
                    )");
                command.Parameters.AddWithValue("@TACHO_POINT_ID", m_TachoPointID);
                command.Parameters.AddWithValue("@MACHINE_ID", m_MachineID);
                // The affected row count is ignored, so matching no rows is not an error.
                command.ExecuteNonQuery();
            }
            finally
            {
                if (command != null) { command.Dispose(); }
            }
        }

        #endregion Methods
    }
}
