/*
 * Sets the REGIME column of the given machine events to Running or Stop, then has the database
 * recalculate parameter regions, all as one write operation on the operation's SQL connection.
 * DoExecute updates the running list and then the stop list, each with a single UPDATE whose IN
 * list is built from the GUIDs. It then calls RecalcRegions, which copies every event ID into a
 * session temporary table and runs USP_RECALC_PARAM_REGIONS_ARRAY for the machine of the last ID
 * copied.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv {
    internal sealed class SetMachineRegimeOperation : BaseOperation {
        private const string m_querySetMachineRegime = @"
            update TMACHINE_EVENTS
            SET REGIME = @REGIME
            where MACHINE_EVENT_ID IN ({0})";
        private SqlCommand m_commandSetRegime;

        /// <summary>
        /// Events to mark Running and Stop. Both lists must be non-null, because DoExecute and
        /// RecalcRegions read their Count.
        /// </summary>
        private readonly List<Guid> m_EventsToRunning;
        private readonly List<Guid> m_EventsToStop;
        public SetMachineRegimeOperation(BaseOperation parentOperation,
            IDCObject_MainProperties contextObject, List<Guid> eventsToRunning, List<Guid> eventsToStop)
            : base(parentOperation, contextObject) {

            this.m_OperationName = ResourceLoaderStr.GetString("SetMachineRegimeOperation");
            this.m_OperationAction = OperationActionType.DataWrite;
            this.m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
            this.m_CurrentHandler.Rights = ReqRights.W;
            this.m_CurrentHandler.OperationWriteEventLog = OperationWriteEventLogType.WriteAll;
            this.m_UseSQL = true;

            this.m_EventsToStop = eventsToStop;
            this.m_EventsToRunning = eventsToRunning;
        }

        /// <summary>
        /// Errors are reported with the client name and database name, then rethrown. The finally
        /// disposes the last regime command in case ExecuteNonQuery threw before SetRegimeForEvents
        /// could dispose it.
        /// </summary>
        public override void DoExecute() {
            try {
                //set regime
                if (this.m_EventsToRunning.Count != 0) {
                    SetRegimeForEvents(m_EventsToRunning, MachineRegimeTypes.Running);
                }
                if (this.m_EventsToStop.Count != 0) {
                    this.SetRegimeForEvents(m_EventsToStop, MachineRegimeTypes.Stop);
                }

                //RecalcRegions
                this.RecalcRegions();

            }
            catch (Exception ex) {
                VDException.Report(ex, this.m_CurrentHandler.CurrentClientHandler.ClientName, this.m_ContextObject.DBName);
                throw;
            }
            finally {
                if (this.m_commandSetRegime != null) {
                    this.m_commandSetRegime.Dispose();
                }
            }
        }

        private void RecalcRegions() {
            // With both lists empty there is nothing to recalculate. DoExecute reaches this call
            // in every case, so this check is what skips it.
            if (m_EventsToRunning.Count == 0 && m_EventsToStop.Count == 0) {
                return;
            }

            SqlCommand commandCreateTmpTable = null;
            SqlCommand commandDropTmpTable = null;
            SqlCommand commandInsert = null;
            SqlCommand commandRecalc = null;
            //холуйское решение
            Guid lastOneEventID = Guid.Empty;
            try {
                // The temporary table belongs to this connection's session. It is created first,
                // filled with every event ID and dropped in the finally, so it exists only around
                // the stored procedure call.
                commandCreateTmpTable = new SqlCommand("CREATE TABLE #CALC_EVENTS(MACHINE_EVENT_ID UNIQUEIDENTIFIER NOT NULL)", this.m_SQLConnection);
                commandCreateTmpTable.CommandTimeout = 0;
                commandCreateTmpTable.ExecuteNonQuery();
                commandDropTmpTable = new SqlCommand("DROP TABLE #CALC_EVENTS", this.m_SQLConnection);
                commandDropTmpTable.CommandTimeout = 0;

                commandInsert = new SqlCommand("INSERT INTO #CALC_EVENTS(MACHINE_EVENT_ID) VALUES(@EVENT_ID)", this.m_SQLConnection);
                commandInsert.CommandTimeout = 0;
                commandInsert.Parameters.Add("@EVENT_ID", SqlDbType.UniqueIdentifier);
                // One prepared insert is reused for every ID, with only the parameter value
                // changing.
                commandInsert.Prepare();
                foreach (Guid id in this.m_EventsToRunning) {
                    lastOneEventID = id;
                    commandInsert.Parameters["@EVENT_ID"].Value = id;
                    commandInsert.ExecuteNonQuery();
                }

                foreach (Guid id in this.m_EventsToStop) {
                    lastOneEventID = id;
                    commandInsert.Parameters["@EVENT_ID"].Value = id;
                    commandInsert.ExecuteNonQuery();
                }

                // Only the machine of lastOneEventID is recalculated. That is the stop list's last
                // ID when the stop list is non-empty, otherwise the running list's last. Example:
                // running [A, B] and stop [C] give C.
                commandRecalc = new SqlCommand(@"
                DECLARE @MACHINE_ID UNIQUEIDENTIFIER
                SELECT @MACHINE_ID = MACHINE_ID FROM TMACHINE_EVENTS WHERE MACHINE_EVENT_ID = @EVENT_ID
                EXECUTE USP_RECALC_PARAM_REGIONS_ARRAY @MACHINE_ID", this.m_SQLConnection);
                commandRecalc.CommandTimeout = 0;
                commandRecalc.Parameters.AddWithValue("@EVENT_ID", lastOneEventID);
                commandRecalc.ExecuteNonQuery();
            }
            finally {
                // The drop runs before the disposals. If creating the table failed,
                // commandDropTmpTable is still null and no drop is attempted.
                if (commandDropTmpTable != null) {
                    commandDropTmpTable.ExecuteNonQuery();
                    commandDropTmpTable.Dispose();
                }
                if (commandCreateTmpTable != null) {
                    commandCreateTmpTable.Dispose();
                }
                if (commandInsert != null) {
                    commandInsert.Dispose();
                }
                if (commandRecalc != null) {
                    commandRecalc.Dispose();
                }
            }
        }

        private void SetRegimeForEvents(IEnumerable<Guid> machineEventsID, MachineRegimeTypes machineRegimeType) {
            string queryText = string.Format(m_querySetMachineRegime, GuidListToString(machineEventsID));
            this.m_commandSetRegime = new SqlCommand(queryText, this.m_SQLConnection);
            this.m_commandSetRegime.CommandTimeout = 0;
            this.m_commandSetRegime.Parameters.AddWithValue("@REGIME", machineRegimeType);
            this.m_commandSetRegime.ExecuteNonQuery();
            this.m_commandSetRegime.Dispose();
        }

        /// <summary>
        /// Joins GUIDs as quoted literals separated by a comma and a space; two IDs give 'id1',
        /// 'id2'. An empty sequence gives an empty string, which callers avoid by checking Count
        /// first.
        /// </summary>
        private static string GuidListToString(IEnumerable<Guid> guids) {
            var buffer = new StringBuilder();
            foreach (Guid guid in guids) {
                if (buffer.ToString() != string.Empty)
                    buffer.Append(", ");

                buffer.Append(string.Format("'{0}'", guid));
            }
            return buffer.ToString();
        }
    }
}
