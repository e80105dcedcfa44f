/*
 * Loads, for one machine, every parameter value recorded at its type-3 events within the user's
 * time interval and regime filter, grouped per event. DoExecute formats the regime filter into one
 * SQL batch, binds the machine id and optional time bounds, fills a DataSet and walks its rows.
 * The rows arrive sorted by event, so consecutive rows form one event's group. Each group becomes
 * a MachineEventParametersValuesDO, keyed by event id in m_Result, that holds one
 * MachineParameterDO per parameter and the highest alarm among them. GetResult hands that
 * dictionary back after DoExecute has run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv
{
    internal sealed class GetMachineParametersValuesOperation : BaseOperation
    {
        #region Constants

        /// <summary>
        /// The batch finds the machine's model setting and gathers into #TEMPTABLE its
        /// signal-type-5 parameters, reached through TCHANNEL_PARAMETER_LINKS, and its
        /// signal-type-6 parameters, reached through TPARENT_CHANNEL_PARAMETER_LINKS. It then
        /// crosses them with the machine's type-3 events, and the LEFT JOINs keep a row even with
        /// no measurement, leaving VALUE null. {0} takes a regime condition on alias ME, and a NULL
        /// time bound compares EVENT_TIME with itself, so that bound drops out. ALARM_ID is the
        /// largest region alarm of the linked value-type-11 parameter, or 2 when there is none.
        /// </summary>
        const string m_GetParameters = @"            
            DECLARE @MACHINE_MODEL_SETTING_ID UNIQUEIDENTIFIER
            SELECT @MACHINE_MODEL_SETTING_ID = MACHINE_MODEL_SETTING_ID FROM TMACHINES WHERE MACHINE_ID = @MACHINE_ID
            
            CREATE TABLE #TEMPTABLE
            (
            	MACHINE_ID UNIQUEIDENTIFIER,
				POINT_ID UNIQUEIDENTIFIER,
	            CHANNEL_SETTING_ID UNIQUEIDENTIFIER,
            	PARAMETER_SETTING_ID UNIQUEIDENTIFIER,
                UNIT_TYPE_ID INT,
                NAME NVARCHAR(128),
                SIGNAL_TYPE_ID INT,
                ORDER_ID INT
            )

            CREATE TABLE #RESULTTABLE
            (
				MACHINE_EVENT_ID UNIQUEIDENTIFIER,
				EVENT_TIME DATETIME,
                COMMENT NVARCHAR (1024),
                REGIME INT,
				MACHINE_ID UNIQUEIDENTIFIER,
				POINT_ID UNIQUEIDENTIFIER,
				CHANNEL_SETTING_ID UNIQUEIDENTIFIER,
				PARAMETER_SETTING_ID UNIQUEIDENTIFIER,
				UNIT_TYPE_ID INT,
				NAME NVARCHAR (128),
				SIGNAL_TYPE_ID INT,
				ORDER_ID INT,
				VALUE FLOAT
            )

            --ВСЕ ТАХОКАНАЛЫ АГРЕГАТА
            INSERT INTO #TEMPTABLE
            SELECT @MACHINE_ID, P.POINT_ID, CS.CHANNEL_SETTING_ID, PS.PARAMETER_SETTING_ID, PS.UNIT_TYPE_ID,
            PNTS.NAME, PS.SIGNAL_TYPE_ID, P.POINT_NUMBER
            FROM TMACHINE_MODEL_SETTINGS MMS
            	INNER JOIN TPOINT_MM_SETTINGS_LINKS PMMS ON PMMS.MACHINE_MODEL_SETTING_ID = MMS.MACHINE_MODEL_SETTING_ID
            	INNER JOIN TPOINT P ON P.POINT_ID = PMMS.POINT_ID
	            INNER JOIN TPOINT_SETTINGS PNTS ON PNTS.POINT_SETTING_ID = P.POINT_SETTING_ID
            	INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = P.POINT_SETTING_ID
            	INNER JOIN TCHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
            	INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID AND PS.SIGNAL_TYPE_ID = 5
	        WHERE
                MMS.MACHINE_MODEL_SETTING_ID = @MACHINE_MODEL_SETTING_ID
            
            --ВСЕ РЕЖИМНЫЕ ПАРАМЕТРЫ
            INSERT INTO #TEMPTABLE
            SELECT @MACHINE_ID, P.POINT_ID, CS.CHANNEL_SETTING_ID, PS.PARAMETER_SETTING_ID, PS.UNIT_TYPE_ID,
            PNTS.NAME, PS.SIGNAL_TYPE_ID, P.POINT_NUMBER
            FROM TMACHINE_MODEL_SETTINGS(NOLOCK) MS
            	INNER JOIN TPOINT_MM_SETTINGS_LINKS(NOLOCK) PMMS ON PMMS.MACHINE_MODEL_SETTING_ID = MS.MACHINE_MODEL_SETTING_ID
            	INNER JOIN TPOINT(NOLOCK) P ON P.POINT_ID = PMMS.POINT_ID
	            INNER JOIN TPOINT_SETTINGS PNTS ON PNTS.POINT_SETTING_ID = P.POINT_SETTING_ID
            	INNER JOIN TCHANNEL_SETTINGS(NOLOCK) CS ON CS.POINT_SETTING_ID = P.POINT_SETTING_ID
            	INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS(NOLOCK) CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
            	INNER JOIN TPARAMETER_SETTINGS(NOLOCK) PS ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID AND PS.SIGNAL_TYPE_ID = 6
            WHERE
            	MS.MACHINE_MODEL_SETTING_ID = @MACHINE_MODEL_SETTING_ID
            
            INSERT INTO #RESULTTABLE
			SELECT
            	ME.MACHINE_EVENT_ID, ME.EVENT_TIME, ME.COMMENT, ISNULL(ME.REGIME, 0) AS REGIME, T.*, V.VALUE
            FROM
            TMACHINE_EVENTS ME
            INNER JOIN #TEMPTABLE T ON T.MACHINE_ID = ME.MACHINE_ID
            LEFT JOIN TMEASUREMENTS M ON M.POINT_ID = T.POINT_ID AND M.CHANNEL_SETTING_ID = T.CHANNEL_SETTING_ID AND M.PARAMETER_SETTING_ID = T.PARAMETER_SETTING_ID
            	AND M.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID
            LEFT JOIN TPARAM_VALUES V ON V.MEASUREMENT_ID = M.MEASUREMENT_ID
            WHERE ME.MACHINE_ID = @MACHINE_ID
            AND ME.TYPE_EVENT_ID = 3
            AND (ME.EVENT_TIME >= ISNULL(@TIME_FROM, ME.EVENT_TIME))
            AND (ME.EVENT_TIME <= ISNULL(@TIME_TO, ME.EVENT_TIME))
            AND {0}

			SELECT 
			RES.*,
			(
			SELECT ISNULL(MAX(RV.ALARM_ID), 2) FROM
			TMEASUREMENTS M
			INNER JOIN TPARAM_REGION_VALUES RV ON RV.MEASUREMENT_ID = M.MEASUREMENT_ID
			WHERE M.POINT_ID = RES.POINT_ID AND M.CHANNEL_SETTING_ID = RES.CHANNEL_SETTING_ID AND M.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
            	AND M.MACHINE_EVENT_ID = RES.MACHINE_EVENT_ID
			) AS ALARM_ID
			FROM #RESULTTABLE RES
			LEFT JOIN TPARAMS_IN_MM_LINKS L ON L.SRC_PARAMETER_SETTING_ID = RES.PARAMETER_SETTING_ID
			LEFT JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = L.DST_PARAMETER_SETTING_ID AND PS.VALUE_TYPE_ID = 11
            ORDER BY RES.EVENT_TIME ASC,RES.MACHINE_EVENT_ID, RES.SIGNAL_TYPE_ID, RES.ORDER_ID, RES.PARAMETER_SETTING_ID

            DROP TABLE #TEMPTABLE
			DROP TABLE #RESULTTABLE";

        #endregion

        #region Fields

        /// <summary>
        /// Both bounds are set from the user's time interval at the start of DoExecute, not in the
        /// constructor; DateTime.MinValue marks a bound as open.
        /// </summary>
        private DateTime m_TimeFrom;
        private DateTime m_TimeTo;
        private readonly Guid m_MachineID;
        /// <summary>
        /// Filled by DoExecute and returned by GetResult; it is keyed by MACHINE_EVENT_ID, so each
        /// event appears once.
        /// </summary>
        private readonly Dictionary<Guid, MachineEventParametersValuesDO> m_Result = new Dictionary<Guid, MachineEventParametersValuesDO>();

        #endregion

        #region Constructors

        /// <summary>
        /// Only the machine id is taken here; the time window and regime filter are read from the
        /// client's user settings when DoExecute runs.
        /// </summary>
        public GetMachineParametersValuesOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineID) : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("OpGetInspectionsListOperation");
            m_MachineID = machineID;
            m_OperationAction = OperationActionType.DataRead;

            // The handler is asked for a read block and R rights, and m_UseSQL is set, since
            // DoExecute issues its query over m_SQLConnection.
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;
        }

        #endregion

        #region Overrides of BaseOperation

        public override void DoExecute()
        {
            SqlCommand commandGetParam = null;

            try
            {
                m_TimeFrom = m_CurrentHandler.CurrentClientHandler.UserSettings.TimeInterval.Begin;
                m_TimeTo = m_CurrentHandler.CurrentClientHandler.UserSettings.TimeInterval.End;

                // The regime condition for alias ME is formatted into the {0} slot as SQL text,
                // while the machine id and time bounds stay bound parameters.
                string str = string.Format(m_GetParameters, GetOperationBase.GetSQLFilterForRegime("ME", m_CurrentHandler.CurrentClientHandler.UserSettings.ShowModeForTrendsAndParameters));
                commandGetParam = new SqlCommand(str, m_SQLConnection);
                // A CommandTimeout of 0 lets the batch run with no time limit.
                commandGetParam.CommandTimeout = 0;
                commandGetParam.Parameters.AddWithValue("@MACHINE_ID", m_MachineID);

                // A bound equal to DateTime.MinValue is sent as NULL, and the batch's ISNULL turns
                // that into no restriction; both the start and the end use MinValue as the unset
                // mark.
                if(m_TimeFrom != DateTime.MinValue)
                {
                    commandGetParam.Parameters.AddWithValue("@TIME_FROM", m_TimeFrom);
                }
                else
                {
                    commandGetParam.Parameters.AddWithValue("@TIME_FROM", DBNull.Value);
                }
                if(m_TimeTo != DateTime.MinValue)
                {
                    commandGetParam.Parameters.AddWithValue("@TIME_TO", m_TimeTo);
                }
                else
                {
                    commandGetParam.Parameters.AddWithValue("@TIME_TO", DBNull.Value);
                }

                SqlDataAdapter da = new SqlDataAdapter(commandGetParam);

                DataSet ds = new DataSet();
                // The temp-table inserts and the variable assignment return no rows, so the only
                // result set is the final SELECT, and Tables[0] holds the ordered rows.
                da.Fill(ds);
                DataTable table = ds.Tables[0];
                // eventID is the group being built and currentEventID is the current row's event;
                // both start empty, so the first row always opens a new group.
                Guid eventID = Guid.Empty;
                Guid currentEventID = Guid.Empty;
                MachineEventParametersValuesDO machineEventParemetersValues = new MachineEventParametersValuesDO();
                foreach (DataRow row in table.Rows)
                {
                    currentEventID = new Guid(row["MACHINE_EVENT_ID"].ToString());
                    // A change of event id closes the previous group. Because rows are ordered by
                    // time and then event id, an id does not come back later. Example: rows A, A,
                    // B store A with two parameters when B arrives, and B is stored after the
                    // loop.
                    if (eventID != currentEventID)
                    {
                        if (eventID != Guid.Empty)
                        {
                            m_Result.Add(eventID, machineEventParemetersValues);
                        }
                        machineEventParemetersValues = new MachineEventParametersValuesDO();
                        eventID = currentEventID;
                    }

                    // The event fields are copied again from every row of the group; all rows of
                    // one event carry the same event values.
                    machineEventParemetersValues.EventID = currentEventID;
                    machineEventParemetersValues.EventTime = Convert.ToDateTime(row["EVENT_TIME"]);
                    machineEventParemetersValues.Comment = row["COMMENT"].ToString();
                    // REGIME cannot be null here, because the batch replaces a null regime with 0.
                    machineEventParemetersValues.MachineRegime = (MachineRegimeTypes)row["REGIME"];

                    MachineParameterDO machineParameter = new MachineParameterDO();
                    machineParameter.PointID = new Guid(row["POINT_ID"].ToString());
                    machineParameter.ChannelSettingsID = new Guid(row["CHANNEL_SETTING_ID"].ToString());
                    machineParameter.ParameterSettingsID = new Guid(row["PARAMETER_SETTING_ID"].ToString());
                    // ALARM_ID is 2 when the linked parameter has no region values for this event.
                    machineParameter.AlarmID = (EventStatusTypes)row["ALARM_ID"];
                    machineParameter.SignalType = (SignalTypes)row["SIGNAL_TYPE_ID"];
                    machineParameter.UnitTypeID = Convert.ToInt32(row["UNIT_TYPE_ID"]);
                    // A parameter with no measurement at this event comes back with a null VALUE;
                    // it is kept with a null Value rather than skipped.
                    if(row["VALUE"] != DBNull.Value)
                    {
                        machineParameter.Value = Convert.ToSingle(row["VALUE"]);
                    }
                    else
                    {
                        machineParameter.Value = null;
                    }
                    machineParameter.Name = row["NAME"].ToString();
                    machineParameter.ResetChanges();

                    // The event's AlarmID ends up as the largest AlarmID among its parameters,
                    // compared by enum value.
                    if (machineEventParemetersValues.AlarmID < machineParameter.AlarmID)
                    {
                        machineEventParemetersValues.AlarmID = machineParameter.AlarmID;
                    }

                    // Parameters are keyed by ParameterSettingsID, and Dictionary.Add throws if
                    // one event yields the same id twice; that exception goes to the catch below.
                    machineEventParemetersValues.Parameters.Add(machineParameter.ParameterSettingsID, machineParameter);
                }
                // Stores the last open group. With no rows, currentEventID is still empty and
                // m_Result stays empty.
                if (currentEventID != Guid.Empty)
                {
                    m_Result.Add(currentEventID, machineEventParemetersValues);
                }
            }
            catch (Exception ex)
            {
                // The error is reported with the client and database names, then rethrown with its
                // stack trace intact; the finally block still disposes the command.
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
            finally
            {
                if (commandGetParam != null)
                    commandGetParam.Dispose();
            }
        }

        /// <summary>
        /// m_Result is readonly and created with the object, so this returns true even when no
        /// event matched.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Result;

            return m_Result != null;
        }

        #endregion
    }
}
