/*
 * Works out the worst alarm at each type-3 event for one machine and one point within a time
 * window. DoExecute first lists the machine's events and gives each one NormalState. It then reads
 * the region alarms of value-type-11 parameters on the point's channels in sync group 1, and
 * raises each event's status to the largest alarm found. Both queries use the same machine, event
 * type and time filters, with their time parameters built by SetTimeParameters. GetResult returns
 * the dictionary of event id to status.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv
{
    internal sealed class GetOrbitAlarmsOperation : BaseOperation
    {
        #region Constants

        /// <summary>
        /// Lists every type-3 event of the machine in the window; a NULL bound compares EVENT_TIME
        /// with itself, so that test always holds.
        /// </summary>
        const string m_QueryMachineEvents = @"SELECT MACHINE_EVENT_ID FROM TMACHINE_EVENTS(NOLOCK) EVENT
            WHERE
                MACHINE_ID = @MACHINE_ID AND TYPE_EVENT_ID = 3 AND
                EVENT.EVENT_TIME >= ISNULL(@TIME_FROM, EVENT.EVENT_TIME) AND
                EVENT.EVENT_TIME <= ISNULL(@TIME_TO, EVENT.EVENT_TIME)";

        /// <summary>
        /// Returns one row per region value, so one event can appear many times with different
        /// ALARM_ID values. Its event filters are the same as those of m_QueryMachineEvents.
        /// </summary>
        const string m_QueryGetOrbitEventAlarms = @"SELECT
            EVENT.MACHINE_EVENT_ID, REGION.ALARM_ID
            FROM TPOINT(NOLOCK) POINT
            INNER JOIN TPOINT_SETTINGS(NOLOCK) POINT_SETTING ON POINT_SETTING.POINT_SETTING_ID = POINT.POINT_SETTING_ID
            INNER JOIN TCHANNEL_SETTINGS(NOLOCK) CHANNEL_SETTING ON CHANNEL_SETTING.POINT_SETTING_ID = POINT_SETTING.POINT_SETTING_ID
            INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS(NOLOCK) LINKS ON LINKS.CHANNEL_SETTING_ID = CHANNEL_SETTING.CHANNEL_SETTING_ID
            INNER JOIN TPARAMETER_SETTINGS(NOLOCK) PS ON PS.PARAMETER_SETTING_ID = LINKS.PARAMETER_SETTING_ID AND PS.VALUE_TYPE_ID = 11
            INNER JOIN TMEASUREMENTS(NOLOCK) MEASUREMENT ON MEASUREMENT.POINT_ID = POINT.POINT_ID and
            	MEASUREMENT.CHANNEL_SETTING_ID = LINKS.CHANNEL_SETTING_ID and MEASUREMENT.PARAMETER_SETTING_ID = LINKS.PARAMETER_SETTING_ID
            INNER JOIN TMACHINE_EVENTS(NOLOCK) EVENT ON EVENT.MACHINE_EVENT_ID = MEASUREMENT.MACHINE_EVENT_ID
            INNER JOIN TPARAM_REGION_VALUES(NOLOCK) REGION ON REGION.MEASUREMENT_ID = MEASUREMENT.MEASUREMENT_ID
            WHERE
                POINT.POINT_ID = @POINT_ID AND
                EVENT.MACHINE_ID = @MACHINE_ID AND
                EVENT.TYPE_EVENT_ID = 3 AND
                EVENT.EVENT_TIME >= ISNULL(@TIME_FROM, EVENT.EVENT_TIME) AND
                EVENT.EVENT_TIME <= ISNULL(@TIME_TO, EVENT.EVENT_TIME) AND
                CHANNEL_SETTING.SYNCRO_GROUP_ID = 1";

        #endregion

        #region Fields

        private readonly Guid m_MachineID;
        private readonly Guid m_PointID;
        private readonly DateTime m_TimeFrom;
        private readonly DateTime m_TimeTo;
        /// <summary>
        /// Keyed by MACHINE_EVENT_ID; it holds every event from the first query, including events
        /// that have no alarm rows.
        /// </summary>
        private readonly Dictionary<Guid, EventStatusTypes> m_Result = new Dictionary<Guid, EventStatusTypes>();

        #endregion

        #region Constructors

        /// <summary>
        /// The window comes in as arguments; DateTime.MinValue for timeFrom or DateTime.MaxValue
        /// for timeTo leaves that side open.
        /// </summary>
        public GetOrbitAlarmsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineID, Guid pointID, DateTime timeFrom, DateTime timeTo)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("OpGetOrbitAlarmsName");
            m_MachineID = machineID;
            m_PointID = pointID;
            m_TimeFrom = timeFrom;
            m_TimeTo = timeTo;
            m_OperationAction = OperationActionType.DataRead;

            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;
        }

        #endregion

        #region Overrides of BaseOperation

        public override void DoExecute()
        {
            SqlCommand commandGetEvents = null;
            SqlCommand commandGetOrbitEventAlarms = null;
            try
            {
                commandGetEvents = new SqlCommand(m_QueryMachineEvents, m_SQLConnection);
                commandGetEvents.Parameters.AddWithValue("@MACHINE_ID", m_MachineID);
                SetTimeParameters(commandGetEvents);

                SqlDataReader reader = null;
                try
                {
                    reader = commandGetEvents.ExecuteReader();
                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            Guid machineEventID = new Guid(reader["MACHINE_EVENT_ID"].ToString());
                            // Seeding each event with NormalState gives the second pass an entry
                            // to look up and a starting status to compare against.
                            m_Result.Add(machineEventID, EventStatusTypes.NormalState);
                        }
                    }
                }
                finally
                {
                    // The reader is closed before the second command runs, because that command
                    // reuses m_SQLConnection.
                    if (reader != null)
                    {
                        reader.Close();
                        reader.Dispose();
                    }
                }

                commandGetOrbitEventAlarms = new SqlCommand(m_QueryGetOrbitEventAlarms, m_SQLConnection);
                commandGetOrbitEventAlarms.Parameters.AddWithValue("@MACHINE_ID", m_MachineID);
                commandGetOrbitEventAlarms.Parameters.AddWithValue("@POINT_ID", m_PointID);
                SetTimeParameters(commandGetOrbitEventAlarms);

                SqlDataReader readerOrbits = null;
                try
                {
                    readerOrbits = commandGetOrbitEventAlarms.ExecuteReader();
                    if (readerOrbits != null)
                    {
                        while (readerOrbits.Read())
                        {
                            // The indexer below needs the event to have been seeded by the first
                            // pass, and it throws KeyNotFoundException for an unknown id.
                            Guid machineEventID = new Guid(readerOrbits["MACHINE_EVENT_ID"].ToString());
                            EventStatusTypes alarm = (EventStatusTypes)readerOrbits["ALARM_ID"];
                            // Only a larger alarm replaces the stored one. Example: alarms 1 and 3
                            // for one event leave the entry at 3, whatever the row order.
                            if (m_Result[machineEventID] < alarm)
                            {
                                m_Result[machineEventID] = alarm;
                            }
                        }
                    }
                }
                finally
                {
                    if (readerOrbits != null)
                    {
                        readerOrbits.Close();
                        readerOrbits.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
            finally
            {
                // Each command that was created is disposed here, whichever step failed; a command
                // that was never created is still null and is skipped.
                if (commandGetEvents != null)
                    commandGetEvents.Dispose();

                if (commandGetOrbitEventAlarms != null)
                    commandGetOrbitEventAlarms.Dispose();
            }
        }

        private void SetTimeParameters(SqlCommand commandGetEvents)
        {
            if (m_TimeFrom != DateTime.MinValue)
            {
                commandGetEvents.Parameters.AddWithValue("@TIME_FROM", m_TimeFrom);
            }
            else
            {
                commandGetEvents.Parameters.Add("@TIME_FROM", System.Data.SqlDbType.DateTime);
                commandGetEvents.Parameters["@TIME_FROM"].Value = System.DBNull.Value;
            }

            if (m_TimeTo != DateTime.MaxValue)
            {
                commandGetEvents.Parameters.AddWithValue("@TIME_TO", m_TimeTo);
            }
            else
            {
                commandGetEvents.Parameters.Add("@TIME_TO", System.Data.SqlDbType.DateTime);
                commandGetEvents.Parameters["@TIME_TO"].Value = System.DBNull.Value;
            }
        }

        /// <summary>
        /// Always reports success; the dictionary is empty when no event matched.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Result;

            return true;
        }

        #endregion
    }
}
