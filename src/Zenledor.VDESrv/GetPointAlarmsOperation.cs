/*
 * Reads alarm statuses for one measurement point of one machine, within an optional time window,
 * into a PointAlarmsDO. DoExecute lists the point's channel settings and seeds each one with
 * NoAlarm and an empty per-event map. It then calls GetChannelAlarm and GetChannelEventsAlarm for
 * that channel, in that order, and both write into the shared m_Result. GetChannelAlarm keeps the
 * highest status for the channel on the latest matching event, while GetChannelEventsAlarm keeps
 * the highest status per event. SetTimeParameters turns the DateTime.MinValue and
 * DateTime.MaxValue bounds into SQL NULL, so the queries leave those ends of the window open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv
{
    /// <summary> 
    /// Operation GetPointAlarmsOperation.
    /// </summary>	
    internal sealed class GetPointAlarmsOperation : BaseOperation
    {
        #region Consts

        /// <summary>
        /// Returns the channel setting ids that belong to the point's point setting, one row per
        /// channel, and DoExecute walks these rows in turn.
        /// </summary>
        private const string m_QueryGetChannelsList =
            @"SELECT CHANNEL_SETTING.CHANNEL_SETTING_ID
            FROM TPOINT(NOLOCK) POINT
            INNER JOIN TPOINT_SETTINGS(NOLOCK) POINT_SETTING ON POINT_SETTING.POINT_SETTING_ID = POINT.POINT_SETTING_ID
            INNER JOIN TCHANNEL_SETTINGS(NOLOCK) CHANNEL_SETTING ON CHANNEL_SETTING.POINT_SETTING_ID = POINT_SETTING.POINT_SETTING_ID
            WHERE POINT.POINT_ID = @POINT_ID";

        /// <summary>
        /// Returns the parameter settings linked to a channel whose VALUE_TYPE_ID is 11;
        /// GetChannelAlarm runs one status query per returned row.
        /// </summary>
        private const string m_QueryGetRegionsList =
            @"SELECT PS.PARAMETER_SETTING_ID
            FROM TPARENT_CHANNEL_PARAMETER_LINKS(NOLOCK) LINKS
            INNER JOIN TPARAMETER_SETTINGS(NOLOCK) PS ON PS.PARAMETER_SETTING_ID = LINKS.PARAMETER_SETTING_ID AND PS.VALUE_TYPE_ID = 11
            WHERE LINKS.CHANNEL_SETTING_ID = @CHANNEL_SETTING_ID";

        private const string m_QueryGetAlarm =
            @"
                DECLARE @LAST_EVENT_ID UNIQUEIDENTIFIER
                SELECT TOP 1 @LAST_EVENT_ID = MACHINE_EVENT_ID
                FROM TMACHINE_EVENTS ME
                WHERE ME.MACHINE_ID = @MACHINE_ID AND
                    (ME.EVENT_TIME >= @TIME_FROM OR @TIME_FROM IS NULL) AND
                    (ME.EVENT_TIME <= @TIME_TO OR @TIME_TO IS NULL) AND
					ME.TYPE_EVENT_ID = 3
                ORDER BY EVENT_TIME DESC 

            SELECT TOP 1 REGION.ALARM_ID
            FROM TMACHINE_EVENTS(NOLOCK) EVENT
            INNER JOIN TMEASUREMENTS(NOLOCK) MEASUREMENT ON MEASUREMENT.MACHINE_EVENT_ID = EVENT.MACHINE_EVENT_ID
            INNER JOIN TPARAM_REGION_VALUES(NOLOCK) REGION ON REGION.MEASUREMENT_ID = MEASUREMENT.MEASUREMENT_ID
            WHERE
	            MEASUREMENT.POINT_ID = @POINT_ID AND 
            	MEASUREMENT.CHANNEL_SETTING_ID = @CHANNEL_SETTING_ID AND
	            MEASUREMENT.PARAMETER_SETTING_ID = @PARAMETER_SETTING_ID AND
            	EVENT.MACHINE_ID = @MACHINE_ID AND 
				EVENT.MACHINE_EVENT_ID = @LAST_EVENT_ID

            	--EVENT.EVENT_TIME >= ISNULL(@TIME_FROM, EVENT.EVENT_TIME) AND
                --EVENT.EVENT_TIME <= ISNULL(@TIME_TO, EVENT.EVENT_TIME)
            ORDER BY EVENT.EVENT_TIME DESC";

        /// <summary>
        /// Lists every type 3 event of the machine in the window. With a NULL bound, ISNULL
        /// compares the column with itself, so that bound always passes. The returned ids become
        /// the keys of a channel's per-event map.
        /// </summary>
        private const string m_QueryMachineEvents =
            @"SELECT MACHINE_EVENT_ID FROM TMACHINE_EVENTS(NOLOCK) EVENT
            WHERE
                MACHINE_ID = @MACHINE_ID AND TYPE_EVENT_ID = 3 AND
                EVENT.EVENT_TIME >= ISNULL(@TIME_FROM, EVENT.EVENT_TIME) AND
                EVENT.EVENT_TIME <= ISNULL(@TIME_TO, EVENT.EVENT_TIME)";

        /// <summary>
        /// Uses the same machine, event type and time filters as m_QueryMachineEvents, plus the
        /// point and channel, so every MACHINE_EVENT_ID it returns was also listed by that query.
        /// One event can come back on several rows, one per matching measurement region.
        /// </summary>
        private const string m_QueryGetChannelEventAlarms =
            @"SELECT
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
                CHANNEL_SETTING.CHANNEL_SETTING_ID = @CHANNEL_SETTING_ID AND
                EVENT.MACHINE_ID = @MACHINE_ID AND
                EVENT.TYPE_EVENT_ID = 3 AND
                EVENT.EVENT_TIME >= ISNULL(@TIME_FROM, EVENT.EVENT_TIME) AND
                EVENT.EVENT_TIME <= ISNULL(@TIME_TO, EVENT.EVENT_TIME)";

        #endregion

        #region Private fields

        private readonly Guid m_MachineID;
        private readonly Guid m_PointID;
        private readonly DateTime m_TimeFrom;
        private readonly DateTime m_TimeTo;
        /// <summary>
        /// Filled in place by DoExecute and returned unchanged by GetResult; its ChannelsAlarm and
        /// ChannelEventAlarm maps are keyed by channel setting id.
        /// </summary>
        private readonly PointAlarmsDO m_Result = new PointAlarmsDO();

        #endregion

        #region Constructor

        /// <summary>
        /// A timeFrom equal to DateTime.MinValue, or a timeTo equal to DateTime.MaxValue, leaves
        /// that side of the window open (see SetTimeParameters).
        /// </summary>
        public GetPointAlarmsOperation(BaseOperation parentOperation, //Parent operation
            IDCObject_MainProperties contextObject,                   //Connection information
            Guid machineID, 					                      //ID MACHINE 
            Guid pointID, 					                          //ID POINT 
            DateTime timeFrom, 					                      //Время с
            DateTime timeTo 				                          //время по
            )
            : base(parentOperation, contextObject)
        {
			m_OperationName = ResourceLoaderStr.GetString("OpGetPointAlarmsName");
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

        #region BaseOperation Members

        /// <summary>
        /// Основная функциональность операции (метод не должен содержать UserCall-ов)
        /// </summary>
        public override void DoExecute()
        {
            SqlCommand commandGetChannelsList = null;
            try
            {
                commandGetChannelsList = new SqlCommand(m_QueryGetChannelsList, m_SQLConnection);
                commandGetChannelsList.Parameters.AddWithValue("@POINT_ID", m_PointID);
                SqlDataAdapter dataAdapter = new SqlDataAdapter(commandGetChannelsList);
                DataSet dataSet = new DataSet();
                dataAdapter.Fill(dataSet);
                DataTable table = dataSet.Tables[0];
                Guid channelSettingId;
                // Both dictionaries are seeded before the helpers run, because the helpers index
                // them by channelSettingId and would otherwise throw KeyNotFoundException. A
                // channel id returned twice makes Add throw ArgumentException.
                foreach (DataRow row in table.Rows)
                {
                    channelSettingId = new Guid(row["CHANNEL_SETTING_ID"].ToString());
                    m_Result.ChannelsAlarm.Add(channelSettingId, EventStatusTypes.NoAlarm);
                    m_Result.ChannelEventAlarm.Add(channelSettingId, new Dictionary<Guid, EventStatusTypes>());
                    GetChannelAlarm(channelSettingId);
                    GetChannelEventsAlarm(channelSettingId);
                }
            }
            catch (Exception excp)
            {
                // Reports the failure with the client and database names, then rethrows so the
                // caller still receives the original exception.
                VDException.Report(excp, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
            finally
            {
                if (commandGetChannelsList != null)
                {
                    commandGetChannelsList.Dispose();
                }
            }
        }

        /// <summary>
        /// Здесь из своей ветки наследования по возможности получается Result для this (для отдачи при завершении операции Finish);
        /// </summary>
        /// <param name="Result">полученый в результате work результат</param>
        /// <returns>
        /// в случае если есть result возвращается true, иначе возвращается false
        /// это позволяет не посылать пустой результат на верхние уровни
        /// вообще эта особенность позволит делать более интелектуальную проверку целостности
        /// полученных от сервера пакетов
        /// </returns>
        public override bool GetResult(out Object Result)
        {
            // Reports a result even when the point has no channels and both maps are empty.
            Result = m_Result;
            return true;
        }

        #endregion

        #region Internal functions

        /// <summary>
        /// Sets ChannelsAlarm[channelSettingID] to the highest status across all of the channel's
        /// parameters, each read from the latest event in the window. Example: parameters that
        /// yield NoAlarm, then a status S that compares greater, then a status between the two,
        /// leave S.
        /// </summary>
        private void GetChannelAlarm(Guid channelSettingID)
        {
            SqlCommand commandGetRegions = null;
            SqlCommand commandGetAlarm = null;
            try
            {
                commandGetRegions = new SqlCommand(m_QueryGetRegionsList, m_SQLConnection);
                // A timeout of 0 lets the command run with no time limit.
                commandGetRegions.CommandTimeout = 0;
                commandGetRegions.Parameters.AddWithValue("@CHANNEL_SETTING_ID", channelSettingID);
                SqlDataAdapter dataAdapter = new SqlDataAdapter(commandGetRegions);
                DataSet dataSet = new DataSet();
                dataAdapter.Fill(dataSet);
                DataTable table = dataSet.Tables[0];
                // One command object is reused for every parameter row, and its parameters are
                // rebuilt on each pass.
                commandGetAlarm = new SqlCommand(m_QueryGetAlarm, m_SQLConnection);
                SetTimeParameters(commandGetAlarm);
                Guid parameterSettingId;
                EventStatusTypes alarm;
                foreach (DataRow row in table.Rows)
                {
                    parameterSettingId = new Guid(row["PARAMETER_SETTING_ID"].ToString());
                    // Clear removes every parameter, the time bounds included, so all six
                    // parameters are added again below.
                    commandGetAlarm.Parameters.Clear();
                    commandGetAlarm.Parameters.AddWithValue("@MACHINE_ID", m_MachineID);
                    commandGetAlarm.Parameters.AddWithValue("@POINT_ID", m_PointID);
                    commandGetAlarm.Parameters.AddWithValue("@CHANNEL_SETTING_ID", channelSettingID);
                    commandGetAlarm.Parameters.AddWithValue("@PARAMETER_SETTING_ID", parameterSettingId);
                    SetTimeParameters(commandGetAlarm);
                    alarm = EventStatusTypes.NoAlarm;
                    // ExecuteScalar returns null when the batch yields no row, for example when no
                    // event falls in the window, and the status then stays NoAlarm. Otherwise the
                    // ALARM_ID value is unboxed to the enum.
                    object obj = commandGetAlarm.ExecuteScalar();
                    if (obj != null)
                    {
                        alarm = (EventStatusTypes)obj;
                    }
                    // The enum comparison keeps the maximum, so the channel status never drops
                    // once a higher status has been seen.
                    if (m_Result.ChannelsAlarm[channelSettingID] < alarm)
                    {
                        m_Result.ChannelsAlarm[channelSettingID] = alarm;
                    }
                }
            }
            finally
            {
                if (commandGetRegions != null)
                {
                    commandGetRegions.Dispose();
                }
                if (commandGetAlarm != null)
                {
                    commandGetAlarm.Dispose();
                }
            }
        }

        /// <summary>
        /// Builds the per-event map for one channel in two passes. The first pass adds every event
        /// of the machine in the window as NoAlarm. The second pass raises each event to the
        /// highest ALARM_ID found for it, and events with no region rows keep NoAlarm. The first
        /// reader is closed before the second command runs, because both commands use
        /// m_SQLConnection.
        /// </summary>
        private void GetChannelEventsAlarm(Guid channelSettingID)
        {
            SqlCommand commandGetEvents = null;
            SqlDataReader readerEvents = null;
            Guid eventId;
            try
            {
                commandGetEvents = new SqlCommand(m_QueryMachineEvents, m_SQLConnection);
                commandGetEvents.CommandTimeout = 0;
                commandGetEvents.Parameters.AddWithValue("@MACHINE_ID", m_MachineID);
                SetTimeParameters(commandGetEvents);
                readerEvents = commandGetEvents.ExecuteReader();
                if (readerEvents != null)
                {
                    while (readerEvents.Read())
                    {
                        eventId = new Guid(readerEvents["MACHINE_EVENT_ID"].ToString());
                        // An event id already present in this channel's map makes Add throw.
                        m_Result.ChannelEventAlarm[channelSettingID].Add(eventId, EventStatusTypes.NoAlarm);
                    }
                }
            }
            finally
            {
                if (readerEvents != null)
                {
                    readerEvents.Close();
                    readerEvents.Dispose();
                }
                if (commandGetEvents != null)
                {
                    commandGetEvents.Dispose();
                }
            }
            SqlCommand commandGetCannelEventAlarms = null;
            SqlDataReader readerCannelEventAlarm = null;
            try
            {
                commandGetCannelEventAlarms = new SqlCommand(m_QueryGetChannelEventAlarms, m_SQLConnection);
                commandGetCannelEventAlarms.CommandTimeout = 0;
                commandGetCannelEventAlarms.Parameters.AddWithValue("@MACHINE_ID", m_MachineID);
                commandGetCannelEventAlarms.Parameters.AddWithValue("@POINT_ID", m_PointID);
                commandGetCannelEventAlarms.Parameters.AddWithValue("@CHANNEL_SETTING_ID", channelSettingID);
                SetTimeParameters(commandGetCannelEventAlarms);
                readerCannelEventAlarm = commandGetCannelEventAlarms.ExecuteReader();
                if (readerCannelEventAlarm != null)
                {
                    while (readerCannelEventAlarm.Read())
                    {
                        eventId = new Guid(readerCannelEventAlarm["MACHINE_EVENT_ID"].ToString());
                        EventStatusTypes alarm = (EventStatusTypes)readerCannelEventAlarm["ALARM_ID"];
                        // Indexing by eventId relies on the first pass having added the same
                        // event, which the shared filters of the two queries provide. Several rows
                        // for one event are merged by keeping the highest status.
                        if (m_Result.ChannelEventAlarm[channelSettingID][eventId] < alarm)
                        {
                            m_Result.ChannelEventAlarm[channelSettingID][eventId] = alarm;
                        }
                    }
                }
            }
            finally
            {
                if (readerCannelEventAlarm != null)
                {
                    readerCannelEventAlarm.Close();
                    readerCannelEventAlarm.Dispose();
                }
                if (commandGetCannelEventAlarms != null)
                {
                    commandGetCannelEventAlarms.Dispose();
                }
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
                commandGetEvents.Parameters.Add("@TIME_FROM", SqlDbType.DateTime);
                commandGetEvents.Parameters["@TIME_FROM"].Value = DBNull.Value;
            }
            if (m_TimeTo != DateTime.MaxValue)
            {
                commandGetEvents.Parameters.AddWithValue("@TIME_TO", m_TimeTo);
            }
            else
            {
                commandGetEvents.Parameters.Add("@TIME_TO", SqlDbType.DateTime);
                commandGetEvents.Parameters["@TIME_TO"].Value = DBNull.Value;
            }
        }

        #endregion
    }
}
