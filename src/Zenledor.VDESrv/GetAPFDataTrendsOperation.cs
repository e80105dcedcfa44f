/*
 * Builds an APF trends family for one machine, measuring point and channel setting by reading SQL
 * Server data into a TrendsFamilyAPFDataDO. DoExecute first copies the user's time interval, then
 * CreateSQLs prepares three commands whose text depends on that interval, and CreateTrendsFamilyDO
 * runs them in order, disposing the commands in a finally block. The point-info row supplies the
 * pieces used to name parameters. Parameter rows become one TrendHandlerDO per parameter, sorted
 * into phase, RPM and other groups, then ordered and linked into APF triples. Value rows are
 * grouped per machine event into TrendDataDO rows that are either dense or sparse over the handler
 * list, and GetResult hands back the filled family object.
 */
using System;
using System.Collections.Generic;

using System.Text;
using System.Data.SqlClient;

using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;
using Zenledor.VDECommon;
using Zenledor.VdeMath;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Single-use read operation: the constructor records the identifiers and DoExecute fills the
    /// one result object that GetResult returns.
    /// </summary>
    internal class GetAPFDataTrendsOperation : BaseOperation
    {
        #region Private fields

        /// <summary>
        /// Identifiers that select the data; they are copied into the family object and into every
        /// handler's DataIdentifierDO.
        /// </summary>
        Guid m_MachineID;
        Guid m_PointID;
        Guid m_ChannelSettingID;

        /// <summary>
        /// Filled in DoExecute from the user's settings; DateTime.MinValue here and
        /// DateTime.MaxValue in the end field mean an open bound, which removes that time filter
        /// and its SQL parameter.
        /// </summary>
        DateTime m_BeginDateTime;
        DateTime m_EndDateTime;

        /// <summary>
        /// Result object; CreateTrendsFamilyDO clears and refills its Handlers, APFLinks and Data
        /// collections.
        /// </summary>
        TrendsFamilyAPFDataDO m_TrendsFamilyAPFDataDO;

        /// <summary>
        /// Commands created on m_SQLConnection by CreateSQLs and released by DisposeSQLs; they are
        /// null until CreateSQLs runs.
        /// </summary>
        SqlCommand m_sqlSelectPointInfo;
        SqlCommand m_sqlSelectParameters;
        SqlCommand m_sqlSelectValues;

        #endregion

        #region Lifecircle

        /// <summary>
        /// Configures the base operation as a data read that needs a read block and R rights, and
        /// creates the result object here so GetResult has an instance even before DoExecute fills
        /// it.
        /// </summary>
        public GetAPFDataTrendsOperation(
            BaseOperation parentOperation,
            IDCObject_MainProperties contextObject,
            Guid machineID,
            Guid pointID,
            Guid channelSettingID)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetAPFDataTrendsOperation");
            m_OperationAction = OperationActionType.DataRead;

            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;

            // Marks the operation as working through m_SQLConnection, the connection every command
            // in CreateSQLs is bound to.
            m_UseSQL = true;

            m_MachineID = machineID;
            m_PointID = pointID;
            m_ChannelSettingID = channelSettingID;

            // The casts below set the inherited TrendsFamilyDataDO keys: the point ID is stored as
            // FamilyId and the channel setting ID as SubFamilyId.
            m_TrendsFamilyAPFDataDO = new TrendsFamilyAPFDataDO();

            //fill preperties for trends family

            ((TrendsFamilyDataDO)m_TrendsFamilyAPFDataDO).MachineId = machineID;
            ((TrendsFamilyDataDO)m_TrendsFamilyAPFDataDO).FamilyId	= pointID;
            ((TrendsFamilyDataDO)m_TrendsFamilyAPFDataDO).SubFamilyId = channelSettingID;
        }

        #endregion

        #region IBaseOperation Members

        /// <summary>
        /// The interval must be read before CreateSQLs, because that method appends time filters
        /// and parameters only for bounds that differ from MinValue and MaxValue.
        /// </summary>
        public override void DoExecute()
        {
            try
            {
                //get time interval for trends (default - no)

                m_BeginDateTime = this.m_CurrentHandler.CurrentClientHandler.UserSettings.TimeInterval.Begin;
                m_EndDateTime =  this.m_CurrentHandler.CurrentClientHandler.UserSettings.TimeInterval.End;       

                // CreateSQLs has to run before CreateTrendsFamilyDO, which assigns values to the
                // prepared commands by parameter name.
                CreateSQLs();

                CreateTrendsFamilyDO();
            }
            finally
            {
                // Runs even when a query or a unit conversion throws, so the commands are released
                // while the exception still propagates to the caller.
                DisposeSQLs();
            }
        }

        /// <summary>
        /// Always reports success and returns the same object; it does not check whether DoExecute
        /// ran or completed.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_TrendsFamilyAPFDataDO;

            return true;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Creates and prepares the three commands for the current connection; the values command
        /// text is assembled at run time because its time filters and regime filter depend on the
        /// user's settings.
        /// </summary>
        private void CreateSQLs()
        {
            //==============================================================
            // Point info
            //==============================================================

            string sqlSelectPointInfo = @"

                SELECT
	                P.POINT_NUMBER, DT.DIRECTION_TYPE_SYMBOL, PNTS.SUFFIX
                FROM
	                TPOINT P
		                JOIN TPOINT_SETTINGS PNTS ON P.POINT_SETTING_ID=PNTS.POINT_SETTING_ID
		                JOIN TCHANNEL_SETTINGS CS ON P.POINT_SETTING_ID=CS.POINT_SETTING_ID
		                JOIN TDIRECTION_TYPES DT ON CS.DIRECTION_TYPE_ID=DT.DIRECTION_TYPE_ID
                WHERE
	                P.POINT_ID=@PointID AND
	                CS.CHANNEL_SETTING_ID=@ChannelSettingID";

            // Point info: joins the point to its point settings, channel settings and direction
            // type, filtered by both IDs; the column order must match PointInfoIndexes.
            m_sqlSelectPointInfo = new SqlCommand(sqlSelectPointInfo, m_SQLConnection);
            // A CommandTimeout of 0 lets the command wait without a time limit.
            m_sqlSelectPointInfo.CommandTimeout = 0;

            m_sqlSelectPointInfo.Parameters.Add(new SqlParameter("PointID", System.Data.SqlDbType.UniqueIdentifier));
            m_sqlSelectPointInfo.Parameters.Add(new SqlParameter("ChannelSettingID", System.Data.SqlDbType.UniqueIdentifier));
            // Prepared before any value is assigned; CreateTrendsFamilyDO sets the values just
            // before executing the command.
            m_sqlSelectPointInfo.Prepare();

            //==============================================================
            // Parameters
            //==============================================================

            string sqlSelectParameters = @"

                SELECT DISTINCT
	                PS.ORDER_ID, PS.PARAMETER_SETTING_ID, PS.NAME, PS.VALUE_TYPE_ID, PS.SIGNAL_TYPE_ID,
	                PS.UNIT_TYPE_ID, PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, PS.IS_CALCULATED, PS.COMMENT, RTS.ROTATION_NUMBER,
	                PS2.PARAMETER_SETTING_ID AS CHILD_PARAMETER_SETTING_ID, PS2.VALUE_TYPE_ID AS CHILD_VALUE_TYPE_ID,
	                RS.HIGH_ALARM_LEVEL, RS.HAVE_HIGH_ALARM_LEVEL, RS.HIGH_WARNING_LEVEL, 
                    RS.HAVE_HIGH_WARNING_LEVEL, RS.LOW_ALARM_LEVEL, RS.HAVE_LOW_ALARM_LEVEL, 
                    RS.LOW_WARNING_LEVEL, RS.HAVE_LOW_WARNING_LEVEL, RS.PARAM_REGION_TYPE_ID
                FROM 
	                TPARAMETER_SETTINGS PS	
		                JOIN TPARAMS_IN_EM_LINKS PIEL1 ON PS.PARAMETER_SETTING_ID=PIEL1.DST_PARAMETER_SETTING_ID
		                JOIN TPARAMETER_SETTINGS PS1 ON PIEL1.SRC_PARAMETER_SETTING_ID=PS1.PARAMETER_SETTING_ID		
		                JOIN TCHANNEL_PARAMETER_LINKS CPL ON PS1.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
		                JOIN TBAND_SETTINGS BS ON PS.PARAMETER_SETTING_ID=BS.PARAMETER_SETTING_ID
		                JOIN TRELBAND_SETTINGS RBS ON BS.BAND_SETTING_ID=RBS.BAND_SETTING_ID
		                JOIN TROTATION_SETTINGS RTS ON RBS.ROTATION_SETTING_ID=RTS.ROTATION_SETTING_ID
		                LEFT OUTER JOIN TPARAMS_IN_EM_LINKS PIEL2 ON PS.PARAMETER_SETTING_ID=PIEL2.SRC_PARAMETER_SETTING_ID
		                LEFT OUTER JOIN TPARAMETER_SETTINGS PS2 ON PIEL2.DST_PARAMETER_SETTING_ID=PS2.PARAMETER_SETTING_ID
		                LEFT OUTER JOIN TREGION_SETTINGS RS ON PS2.PARAMETER_SETTING_ID=RS.PARAMETER_SETTING_ID
                WHERE
	                CPL.CHANNEL_SETTING_ID=@ChannelSettingID AND
                    PS.VALUE_TYPE_ID = 1 AND
	                (BS.BAND_TYPE_ID=@BandTypeRelative OR BS.BAND_TYPE_ID=@BandTypeRelativePercent)

                UNION

                SELECT DISTINCT
	                PS.ORDER_ID, PS.PARAMETER_SETTING_ID, PS.NAME + ' ' + PS1.NAME, PS.VALUE_TYPE_ID, PS.SIGNAL_TYPE_ID,
	                PS.UNIT_TYPE_ID, PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, PS.IS_CALCULATED, PS.COMMENT, 0 AS ROTATION_NUMBER,
	                PS3.PARAMETER_SETTING_ID AS CHILD_PARAMETER_SETTING_ID, PS3.VALUE_TYPE_ID AS CHILD_VALUE_TYPE_ID,
	                RS.HIGH_ALARM_LEVEL, RS.HAVE_HIGH_ALARM_LEVEL, RS.HIGH_WARNING_LEVEL, RS.HAVE_HIGH_WARNING_LEVEL, 
	                RS.LOW_ALARM_LEVEL, RS.HAVE_LOW_ALARM_LEVEL, RS.LOW_WARNING_LEVEL, RS.HAVE_LOW_WARNING_LEVEL,
	                RS.PARAM_REGION_TYPE_ID
                FROM 
	                TPARAMETER_SETTINGS PS	
		                JOIN TPARAMS_IN_EM_LINKS PIEL1 ON PS.PARAMETER_SETTING_ID=PIEL1.DST_PARAMETER_SETTING_ID
		                JOIN TPARAMETER_SETTINGS PS1 ON PIEL1.SRC_PARAMETER_SETTING_ID=PS1.PARAMETER_SETTING_ID		
		                JOIN TPARAMS_IN_EM_LINKS PIEL2 ON PS1.PARAMETER_SETTING_ID=PIEL2.DST_PARAMETER_SETTING_ID
		                JOIN TPARAMETER_SETTINGS PS2 ON PIEL2.SRC_PARAMETER_SETTING_ID=PS2.PARAMETER_SETTING_ID		
		                JOIN TCHANNEL_PARAMETER_LINKS CPL ON PS2.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
		                LEFT OUTER JOIN TPARAMS_IN_EM_LINKS PIEL3 ON PS.PARAMETER_SETTING_ID=PIEL3.SRC_PARAMETER_SETTING_ID
		                LEFT OUTER JOIN TPARAMETER_SETTINGS PS3 ON PIEL3.DST_PARAMETER_SETTING_ID=PS3.PARAMETER_SETTING_ID
		                LEFT OUTER JOIN TREGION_SETTINGS RS ON PS3.PARAMETER_SETTING_ID=RS.PARAMETER_SETTING_ID
                WHERE
	                CPL.CHANNEL_SETTING_ID=@ChannelSettingID AND
	                PS.VALUE_TYPE_ID=@ValueTypePhase

                UNION

                SELECT DISTINCT
	                PS.ORDER_ID, PS.PARAMETER_SETTING_ID, PNTS.NAME, PS.VALUE_TYPE_ID, PS.SIGNAL_TYPE_ID,
	                PS.UNIT_TYPE_ID, PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, PS.IS_CALCULATED, PS.COMMENT, RTS.ROTATION_NUMBER,
	                PS1.PARAMETER_SETTING_ID AS CHILD_PARAMETER_SETTING_ID, PS1.VALUE_TYPE_ID AS CHILD_VALUE_TYPE_ID,
	                RS.HIGH_ALARM_LEVEL, RS.HAVE_HIGH_ALARM_LEVEL, RS.HIGH_WARNING_LEVEL, RS.HAVE_HIGH_WARNING_LEVEL, 
	                RS.LOW_ALARM_LEVEL, RS.HAVE_LOW_ALARM_LEVEL, RS.LOW_WARNING_LEVEL, RS.HAVE_LOW_WARNING_LEVEL,
	                RS.PARAM_REGION_TYPE_ID
                FROM 
	                TPARAMETER_SETTINGS PS	
		                JOIN TCHANNEL_PARAMETER_LINKS CPL ON PS.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
		                JOIN TROTATION_FREQUENCY_LINKS RFL ON CPL.CHANNEL_SETTING_ID=RFL.CHANNEL_SETTING_ID
		                JOIN TPOINT_ELEMENT_MM_LINKS PEML ON RFL.ELEMENT_MODEL_IN_MM_SETTING_ID=PEML.ELEMENT_MODEL_IN_MM_SETTING_ID
		                JOIN TCHANNEL_SETTINGS CS ON CPL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID
		                JOIN TPOINT_SETTINGS PNTS ON CS.POINT_SETTING_ID=PNTS.POINT_SETTING_ID
		                JOIN TROTATION_SETTINGS RTS ON RFL.ROTATION_SETTING_ID=RTS.ROTATION_SETTING_ID
		                LEFT OUTER JOIN TPARAMS_IN_MM_LINKS PIML ON PS.PARAMETER_SETTING_ID=PIML.SRC_PARAMETER_SETTING_ID
		                LEFT OUTER JOIN TPARAMETER_SETTINGS PS1 ON PIML.DST_PARAMETER_SETTING_ID=PS1.PARAMETER_SETTING_ID
		                LEFT OUTER JOIN TREGION_SETTINGS RS ON PS1.PARAMETER_SETTING_ID=RS.PARAMETER_SETTING_ID
                WHERE
	                PEML.POINT_ID=@PointID AND
	                PS.SIGNAL_TYPE_ID=@SignalTypeRPM

                ORDER BY 
	                SIGNAL_TYPE_ID, VALUE_TYPE_ID, ORDER_ID, PARAMETER_SETTING_ID";

            // The parameters query unions three row sets: value type 1 parameters linked through
            // TPARAMS_IN_EM_LINKS to a parameter of this channel and having a relative or
            // relative-percent band; phase parameters two link steps from the channel, named
            // PS.NAME plus a space plus PS1.NAME, with rotation number 0; and RPM parameters
            // reached through the point's rotation frequency links, named from the point settings.
            // Each row may carry one child parameter with its region levels. The column order must
            // match ParameterIndexes, and the ORDER BY keeps every row of one parameter adjacent.
            m_sqlSelectParameters = new SqlCommand(sqlSelectParameters, m_SQLConnection);
            m_sqlSelectParameters.CommandTimeout = 0;

            // PointID is used only by the RPM branch and ChannelSettingID only by the first two
            // branches, but one parameter set serves the whole UNION.
            m_sqlSelectParameters.Parameters.Add(new SqlParameter("PointID", System.Data.SqlDbType.UniqueIdentifier));
            m_sqlSelectParameters.Parameters.Add(new SqlParameter("ChannelSettingID", System.Data.SqlDbType.UniqueIdentifier));
            m_sqlSelectParameters.Parameters.Add(new SqlParameter("BandTypeRelative", System.Data.SqlDbType.Int));
            m_sqlSelectParameters.Parameters.Add(new SqlParameter("BandTypeRelativePercent", System.Data.SqlDbType.Int));
            m_sqlSelectParameters.Parameters.Add(new SqlParameter("ValueTypePhase", System.Data.SqlDbType.Int));
            m_sqlSelectParameters.Parameters.Add(new SqlParameter("SignalTypeRPM", System.Data.SqlDbType.Int));
            // The integer parameters are filled from the BandTypes, ValueTypes and SignalTypes
            // enums in CreateTrendsFamilyDO.
            m_sqlSelectParameters.Prepare();

            //==============================================================
            // Values
            //==============================================================

            string sqlSelectValues = @"

                SELECT
	                ME.EVENT_TIME, ME.MACHINE_EVENT_ID, M.PARAMETER_SETTING_ID, PV.VALUE, PV.PARAM_VALUE_ID, PS.UNIT_TYPE_ID, 0 AS ISNEWROTATION
                FROM
	                TPARAM_VALUES PV
		                JOIN TMEASUREMENTS M ON PV.MEASUREMENT_ID=M.MEASUREMENT_ID
		                JOIN TMACHINE_EVENTS ME ON M.MACHINE_EVENT_ID=ME.MACHINE_EVENT_ID
		                JOIN TPARAMETER_SETTINGS PS ON M.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
		                LEFT OUTER JOIN TBAND_SETTINGS BS ON PS.PARAMETER_SETTING_ID=BS.PARAMETER_SETTING_ID						
                WHERE
	                ME.TYPE_EVENT_ID=@TypeEventID AND
	                ME.MACHINE_ID=@MachineID AND
	                M.POINT_ID=@PointID AND
	                M.CHANNEL_SETTING_ID=@ChannelSettingID AND
	                (PS.VALUE_TYPE_ID=@ValueTypePhase OR BS.BAND_TYPE_ID=@BandTypeRelative OR BS.BAND_TYPE_ID=@BandTypeRelativePercent)";

            // If time interval was specified, it should have lower and upper bound - in this case
            // there is no need to check, whether BeginDateTime is not MinValue.

            if (m_BeginDateTime != DateTime.MinValue)
                sqlSelectValues += " AND ME.EVENT_TIME>=@BeginDateTime";

            // An end of DateTime.MaxValue leaves the upper bound off, so each branch carries zero,
            // one or two time conditions depending on the interval.
            if (m_EndDateTime != DateTime.MaxValue)
                sqlSelectValues += " AND ME.EVENT_TIME<=@EndDateTime";

            // The regime filter is appended after AND, so the returned text must be a complete
            // condition on alias ME; it applies to this first branch only.
            sqlSelectValues += " AND " + GetOperationBase.GetSQLFilterForRegime("ME", m_CurrentHandler.CurrentClientHandler.UserSettings.ShowModeForTrendsAndParameters);

            // Second branch: values of parameters reached through the point's rotation frequency
            // links, excluding measurements listed as tacho measurements in
            // TVIBRO_MEAS_TO_TACHO_MEAS_LINKS, flagged ISNEWROTATION 0.
            sqlSelectValues += @"

                UNION

                SELECT DISTINCT
	                ME.EVENT_TIME, ME.MACHINE_EVENT_ID, M.PARAMETER_SETTING_ID, PV.VALUE, PV.PARAM_VALUE_ID, PS.UNIT_TYPE_ID, 0 AS ISNEWROTATION
                FROM
	                TPARAM_VALUES PV
		                JOIN TMEASUREMENTS M ON PV.MEASUREMENT_ID=M.MEASUREMENT_ID
		                JOIN TMACHINE_EVENTS ME ON M.MACHINE_EVENT_ID=ME.MACHINE_EVENT_ID
		                JOIN TPARAMETER_SETTINGS PS ON M.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
		                JOIN TCHANNEL_PARAMETER_LINKS CPL ON PS.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
		                JOIN TROTATION_FREQUENCY_LINKS RFL ON CPL.CHANNEL_SETTING_ID=RFL.CHANNEL_SETTING_ID
		                JOIN TPOINT_ELEMENT_MM_LINKS PEML ON RFL.ELEMENT_MODEL_IN_MM_SETTING_ID=PEML.ELEMENT_MODEL_IN_MM_SETTING_ID
                WHERE
	                ME.TYPE_EVENT_ID=@TypeEventID AND
	                ME.MACHINE_ID=@MachineID AND
	                PEML.POINT_ID=@PointID 
                    AND M.MEASUREMENT_ID NOT IN (SELECT TACHO_MEAS_ID FROM TVIBRO_MEAS_TO_TACHO_MEAS_LINKS)";

            // If time interval was specified, it should have lower and upper bound - in this case
            // there is no need to check, whether BeginDateTime is not MinValue.

            if (m_BeginDateTime != DateTime.MinValue)
                sqlSelectValues += " AND ME.EVENT_TIME>=@BeginDateTime";

            // Each UNION branch has its own WHERE clause, so the time and regime filters are
            // repeated for every branch.
            if (m_EndDateTime != DateTime.MaxValue)
                sqlSelectValues += " AND ME.EVENT_TIME<=@EndDateTime";

            sqlSelectValues += " AND " + GetOperationBase.GetSQLFilterForRegime("ME", m_CurrentHandler.CurrentClientHandler.UserSettings.ShowModeForTrendsAndParameters);

            // Third branch: tacho measurement values linked to a vibration measurement taken at
            // this point (matched through M2.POINT_ID), flagged ISNEWROTATION 1.
            sqlSelectValues += @"

                UNION

                SELECT DISTINCT 
                    ME.EVENT_TIME, ME.MACHINE_EVENT_ID, M.PARAMETER_SETTING_ID, PV.VALUE, PV.PARAM_VALUE_ID, PS.UNIT_TYPE_ID, 1 AS ISNEWROTATION 
                FROM 
                    TPARAM_VALUES PV 
                        JOIN TVIBRO_MEAS_TO_TACHO_MEAS_LINKS VTL ON PV.MEASUREMENT_ID = VTL.TACHO_MEAS_ID 
                        JOIN TMEASUREMENTS M ON M.MEASUREMENT_ID = VTL.TACHO_MEAS_ID 
                        JOIN TMEASUREMENTS M2 ON M2.MEASUREMENT_ID = VTL.VIBRO_MEAS_ID 
                        JOIN TMACHINE_EVENTS ME ON M.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID    
                        JOIN TPARAMETER_SETTINGS PS ON M.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID 
                WHERE 
                    ME.TYPE_EVENT_ID = @TypeEventID 
                    AND ME.MACHINE_ID = @MachineID 
                    AND M2.POINT_ID = @PointID";

            // If time interval was specified, it should have lower and upper bound - in this case
            // there is no need to check, whether BeginDateTime is not MinValue.

            if (m_BeginDateTime != DateTime.MinValue)
                sqlSelectValues += " AND ME.EVENT_TIME>=@BeginDateTime";

            // Same upper bound as the other branches, so all three branches cover one time window.
            if (m_EndDateTime != DateTime.MaxValue)
                sqlSelectValues += " AND ME.EVENT_TIME<=@EndDateTime";

            // The same regime filter again, so the tacho-linked rows are limited like the rest.
            sqlSelectValues += " AND " + GetOperationBase.GetSQLFilterForRegime("ME", m_CurrentHandler.CurrentClientHandler.UserSettings.ShowModeForTrendsAndParameters);

            // The ORDER BY sorts the whole union. Rows of one event share its time, so they stay
            // adjacent for the grouping loop. ISNEWROTATION is the last key, so within an event a
            // value flagged 1 follows a value flagged 0 for the same parameter and overwrites it
            // in the temp array.
            sqlSelectValues += @" 

                ORDER BY 
                    ME.EVENT_TIME, ME.MACHINE_EVENT_ID, M.PARAMETER_SETTING_ID, ISNEWROTATION";

            // UNION without ALL also drops duplicate rows across the three branches.
            m_sqlSelectValues = new SqlCommand(sqlSelectValues, m_SQLConnection);
            m_sqlSelectValues.CommandTimeout = 0;

            // Parameters are named without the @ prefix; they are looked up by the same names when
            // values are assigned.
            m_sqlSelectValues.Parameters.Add(new SqlParameter("TypeEventID", System.Data.SqlDbType.Int));
            m_sqlSelectValues.Parameters.Add(new SqlParameter("MachineID", System.Data.SqlDbType.UniqueIdentifier));
            m_sqlSelectValues.Parameters.Add(new SqlParameter("PointID", System.Data.SqlDbType.UniqueIdentifier));
            m_sqlSelectValues.Parameters.Add(new SqlParameter("ChannelSettingID", System.Data.SqlDbType.UniqueIdentifier));
            m_sqlSelectValues.Parameters.Add(new SqlParameter("BandTypeRelative", System.Data.SqlDbType.Int));
            m_sqlSelectValues.Parameters.Add(new SqlParameter("BandTypeRelativePercent", System.Data.SqlDbType.Int));
            m_sqlSelectValues.Parameters.Add(new SqlParameter("ValueTypePhase", System.Data.SqlDbType.Int));

            // If time interval was specified, it should have lower and upper bound - in this case
            // there is no need to check, whether BeginDateTime is not MinValue.

            if (m_BeginDateTime != DateTime.MinValue)
                m_sqlSelectValues.Parameters.Add(new SqlParameter("BeginDateTime", System.Data.SqlDbType.DateTime));

            // The time parameters are added only when the matching placeholder was appended, and
            // CreateTrendsFamilyDO repeats the same MinValue and MaxValue checks before setting
            // their values.
            if (m_EndDateTime != DateTime.MaxValue)
                m_sqlSelectValues.Parameters.Add(new SqlParameter("EndDateTime", System.Data.SqlDbType.DateTime));

            m_sqlSelectValues.Prepare();
        }

        /// <summary>
        /// Each command is checked for null because an exception inside CreateSQLs can leave later
        /// commands unassigned; the fields keep their references after disposal.
        /// </summary>
        private void DisposeSQLs()
        {
            if (m_sqlSelectPointInfo != null)
                m_sqlSelectPointInfo.Dispose();

            if (m_sqlSelectParameters != null)
                m_sqlSelectParameters.Dispose();

            if (m_sqlSelectValues != null)
                m_sqlSelectValues.Dispose();
        }

        /// <summary>
        /// Copies one event's temp arrays into trendDataDO. When every handler received a value,
        /// Values holds all nHandlerCount entries in handler order and Indexes is null; otherwise
        /// only the flagged slots are stored, with their handler positions in Indexes. Example:
        /// with 4 handlers and values for handlers 0 and 2, nParamCount is 2, so Values becomes
        /// [v0, v2] and Indexes becomes [0, 2].
        /// </summary>
        private void StoreTempArrayValuesToTrendDataDO(
            TrendDataDO trendDataDO, float[] aValues, bool[] aIndexes, int nHandlerCount, int nParamCount)
        {
            //clear old values

            trendDataDO.Values.Clear();
            // A newly created TrendDataDO may have no Indexes list yet.
            if (trendDataDO.Indexes != null)
                trendDataDO.Indexes.Clear();

            float temp;
            short index;

            // Dense case: the callers size aValues to the handler count, so the foreach writes
            // exactly nHandlerCount values.
            if (nParamCount == nHandlerCount)
            {
                foreach (float value in aValues)
                {
                    temp = value;
                    trendDataDO.Values.Add(temp);
                }
                // A null Indexes list marks the row as covering every handler; the TrendValueCount
                // pass relies on this.
                trendDataDO.Indexes = null;
            }
            else
            {
                // Sparse case, including an event where no row matched a handler: it yields empty
                // Values and an empty, non-null Indexes list.
                if (trendDataDO.Indexes == null)
                    trendDataDO.Indexes = new List<short>();

                for (index = 0; index < nHandlerCount; index++)
                {
                    if (aIndexes[index])
                    {
                        trendDataDO.Values.Add(aValues[index]);
                        trendDataDO.Indexes.Add(index);
                    }
                }
            }
        }

        #endregion

        #region Indexes results of working with database

        /// <summary>
        /// Column ordinals of the parameters query's SELECT list; changing the column order in any
        /// branch requires changing this enum.
        /// </summary>
        private enum ParameterIndexes : int
        {
            OrderID = 0,
            ParameterSettingID,
            Name,
            ValueTypeID,
            SignalTypeID,
            UnitTypeID,
            DataTypeID,
            DataSizeID,
            IsCalculated,
            Comment,
            RotationNumber,
            ChildParameterSettingID,
            ChildValueTypeID,
            HighAlarmLevel,
            HaveHighAlarmLevel,
            HighWarningLevel,
            HaveHighWarningLevel,
            LowAlarmLevel,
            HaveLowAlarmLevel,
            LowWarningLevel,
            HaveLowWarningLevel,
            ParamRegionTypeID
        }

        /// <summary>
        /// Column ordinals of the point info query.
        /// </summary>
        private enum PointInfoIndexes : int
        {
            PointNumber = 0,
            DirectionTypeSymbol,
            Suffix
        }

        /// <summary>
        /// Column ordinals of the values query; the ISNEWROTATION column has no entry because it is
        /// used only for sorting.
        /// </summary>
        private enum ValueIndexes : int
        {
            EventTime = 0,
            EventID,
            ParameterSettingID,
            Value,
            ParamValueID,
            UnitTypeID
        }

        #endregion

        /// <summary>
        /// Runs the three prepared commands in turn: point info for names, parameters for handlers
        /// and links, then values for the trend rows.
        /// </summary>
        private void CreateTrendsFamilyDO()
        {
            // One reader variable is reused, and each reader is closed in a finally block before
            // the next ExecuteReader, because a SqlConnection without MARS allows only one open
            // reader at a time.
            SqlDataReader m_sqlDataReader = null;

            // Handlers that are neither phase nor RPM, each mapped to its rotation number, used
            // later to find the matching RPM handler.
            Dictionary<TrendHandlerDO, int> ceintrPoints = new Dictionary<TrendHandlerDO, int>();             
            // RPM handlers keyed by rotation number; sorting puts them into Handlers in ascending
            // rotation order, and a second RPM parameter with the same rotation number makes Add
            // throw.
            SortedDictionary<int, TrendHandlerDO> csignPoints = new SortedDictionary<int, TrendHandlerDO>();

            // Phase handlers keyed by their parameter setting ID.
            SortedDictionary<Guid, TrendHandlerDO> vibrationPoints = new SortedDictionary<Guid, TrendHandlerDO>();
            // Maps a parameter to its phase child; only the first phase child seen for a parameter
            // is kept.
            SortedDictionary<Guid, Guid> apfLinksRel = new SortedDictionary<Guid, Guid>();
            // Maps a parameter setting ID to its position in Handlers; used to place each value in
            // the temp arrays.
            SortedDictionary<Guid, int> commonPoints = new SortedDictionary<Guid, int>(); 

            //==============================================================
            // Point info
            //==============================================================

            #region Point info

            int nPointNumber = 0;
            // These defaults feed MakeParamName when the point info query returns no row.
            string sDirectionTypeSymbol = "";
            string sSuffix = "";

            m_sqlSelectPointInfo.Parameters["PointID"].Value = this.m_PointID;
            m_sqlSelectPointInfo.Parameters["ChannelSettingID"].Value = this.m_ChannelSettingID;

            m_sqlDataReader = m_sqlSelectPointInfo.ExecuteReader();
            try
            {
                // Only the first row is read.
                if (m_sqlDataReader.Read())
                {
                    nPointNumber = m_sqlDataReader.GetInt32((int)PointInfoIndexes.PointNumber);
                    sDirectionTypeSymbol = m_sqlDataReader.GetString((int)PointInfoIndexes.DirectionTypeSymbol);                    
                    sSuffix = m_sqlDataReader.GetString((int)PointInfoIndexes.Suffix);                    
                }
            }
            finally
            {
                m_sqlDataReader.Close();
                m_sqlDataReader.Dispose();
            }

            #endregion

            //==============================================================
            // Parameters
            //==============================================================

            #region Parameters

            m_sqlSelectParameters.Parameters["PointID"].Value = this.m_PointID;
            m_sqlSelectParameters.Parameters["ChannelSettingID"].Value = m_ChannelSettingID;
            m_sqlSelectParameters.Parameters["BandTypeRelative"].Value = (int)BandTypes.Relative;
            m_sqlSelectParameters.Parameters["BandTypeRelativePercent"].Value = (int)BandTypes.RelativePercent;
            m_sqlSelectParameters.Parameters["ValueTypePhase"].Value = (int)ValueTypes.Phase;
            m_sqlSelectParameters.Parameters["SignalTypeRPM"].Value = (int)SignalTypes.RPM;

            //parameters are sorted by following order: SignalTypeID, ValueTypeID, OrderID, ParameterSettingID

            m_sqlDataReader = m_sqlSelectParameters.ExecuteReader();
            try
            {
                // Starting from Guid.Empty makes the first parameter row always create a handler.
                Guid prevParameterSettingID = Guid.Empty;

                TrendHandlerDO tempTrendHandlerDO = null;

                // A parameter can span several rows, one per child, so handler creation depends on
                // the parameter ID changing between sorted rows.
                while (m_sqlDataReader.Read())
                {
                    //== reset values for child of parameter (special for AMPMAX) ==

                    Guid childParameterSettingID = Guid.Empty;
                    // Reset for each row so child data from an earlier row cannot leak into this
                    // one.
                    ValueTypes childValueType = ValueTypes.Undefined;

                    // HighAlarmLevel, HighWarningLevel, LowAlarmLevel, LowWarningLevel - are needed for trends

                    float highAlarmLevel = 0,           lowAlarmLevel = 0;
                    float highWarningLevel = 0,         lowWarningLevel = 0;

                    bool haveHighAlarmLevel = false,    haveLowAlarmLevel = false;
                    bool haveHighWarningLevel = false,  haveLowWarningLevel = false;

                    ParamRegionTypes paramRegionType = ParamRegionTypes.None;

                    //== get values of record ==

                    // Parameters

                    int nOrderID = m_sqlDataReader.GetInt32((int)ParameterIndexes.OrderID);
                    Guid parameterSettingID = m_sqlDataReader.GetGuid((int)ParameterIndexes.ParameterSettingID);
                    string sName = m_sqlDataReader.GetString((int)ParameterIndexes.Name);
                    ValueTypes valueTypeID = (ValueTypes)m_sqlDataReader.GetInt32((int)ParameterIndexes.ValueTypeID);
                    SignalTypes signalMode = (SignalTypes)m_sqlDataReader.GetInt32((int)ParameterIndexes.SignalTypeID);
                    UnitTypes unitTypeID = (UnitTypes)m_sqlDataReader.GetInt32((int)ParameterIndexes.UnitTypeID);
                    DataTypes dataType = (DataTypes)m_sqlDataReader.GetInt32((int)ParameterIndexes.DataTypeID);
                    DataSizes dataSize = (DataSizes)m_sqlDataReader.GetInt32((int)ParameterIndexes.DataSizeID);
                    // The flag is read as a 16-bit integer; any nonzero value means true.
                    bool isCalculated = (m_sqlDataReader.GetInt16((int)ParameterIndexes.IsCalculated) == 0) ? false : true;
                    // A NULL comment becomes an empty string.
                    string sComment = (m_sqlDataReader.IsDBNull((int)ParameterIndexes.Comment)) ? "" : m_sqlDataReader.GetString((int)ParameterIndexes.Comment);
                    // Phase rows always have rotation number 0 from the second query branch.
                    int nRotationNumber = m_sqlDataReader.GetInt32((int)ParameterIndexes.RotationNumber);

                    // The child columns come from outer joins and are NULL when the parameter has
                    // no child.
                    if (!m_sqlDataReader.IsDBNull((int)ParameterIndexes.ChildParameterSettingID))
                    {
                        childParameterSettingID = m_sqlDataReader.GetGuid((int)ParameterIndexes.ChildParameterSettingID);
                        childValueType = (ValueTypes)m_sqlDataReader.GetInt32((int)ParameterIndexes.ChildValueTypeID);
                        // Region levels are read only for a MaximumOnImpacting child; for any
                        // other child type they keep their zero and false defaults.
                        if (childValueType == ValueTypes.MaximumOnImpacting)
                        {
                            // Region of child parameter
                            highAlarmLevel = m_sqlDataReader.GetFloat((int)ParameterIndexes.HighAlarmLevel);
                            haveHighAlarmLevel = (m_sqlDataReader.GetInt16((int)ParameterIndexes.HaveHighAlarmLevel) == 0) ? false : true;

                            highWarningLevel = m_sqlDataReader.GetFloat((int)ParameterIndexes.HighWarningLevel);
                            haveHighWarningLevel = (m_sqlDataReader.GetInt16((int)ParameterIndexes.HaveHighWarningLevel) == 0) ? false : true;

                            lowAlarmLevel = m_sqlDataReader.GetFloat((int)ParameterIndexes.LowAlarmLevel);
                            haveLowAlarmLevel = (m_sqlDataReader.GetInt16((int)ParameterIndexes.HaveLowAlarmLevel) == 0) ? false : true;

                            lowWarningLevel = m_sqlDataReader.GetFloat((int)ParameterIndexes.LowWarningLevel);
                            haveLowWarningLevel = (m_sqlDataReader.GetInt16((int)ParameterIndexes.HaveLowWarningLevel) == 0) ? false : true;

                            paramRegionType = (ParamRegionTypes)m_sqlDataReader.GetInt32((int)ParameterIndexes.ParamRegionTypeID);
                        }
                    }

                    //== if new parameter - create new handler for family ==

                    if (prevParameterSettingID != parameterSettingID)
                    {
                        // Phase parameters are keyed by ID, RPM parameters by rotation number, and
                        // the rest by handler; a repeated key in either sorted map makes Add
                        // throw.
                        tempTrendHandlerDO = new TrendHandlerDO();
                        if (valueTypeID == ValueTypes.Phase)
                            vibrationPoints.Add(parameterSettingID, tempTrendHandlerDO);
                        else if (signalMode == SignalTypes.RPM)
                            csignPoints.Add(nRotationNumber, tempTrendHandlerDO);
                        else
                            ceintrPoints.Add(tempTrendHandlerDO, nRotationNumber);

                        tempTrendHandlerDO.Parameter = new ParameterProperties();
                        tempTrendHandlerDO.Parameter.Comments = sComment;
                        tempTrendHandlerDO.Parameter.DataSize = dataSize;
                        tempTrendHandlerDO.Parameter.DataType = dataType;
                        tempTrendHandlerDO.Parameter.Identifier = parameterSettingID; 
                        tempTrendHandlerDO.Parameter.IsCalculated = isCalculated;
                        // The display name combines the row name with the value type, signal type
                        // and point info read earlier.
                        tempTrendHandlerDO.Parameter.Name = CommonRoutines.MakeParamName(sName, valueTypeID, signalMode, nPointNumber, sDirectionTypeSymbol, sSuffix);
                        tempTrendHandlerDO.Parameter.OrderNumer = nOrderID;
                        tempTrendHandlerDO.Parameter.ParameterValueType = valueTypeID;
                        tempTrendHandlerDO.Parameter.UnitType = unitTypeID;
                        tempTrendHandlerDO.SignalType = signalMode;

                        // The data identifier repeats the operation's machine, point and channel
                        // together with this parameter's ID.
                        tempTrendHandlerDO.DIdentifier = new DataIdentifierDO();
                        tempTrendHandlerDO.DIdentifier.MachineId = m_MachineID;
                        tempTrendHandlerDO.DIdentifier.PointId = m_PointID;
                        tempTrendHandlerDO.DIdentifier.ChannelId = m_ChannelSettingID;
                        tempTrendHandlerDO.DIdentifier.ParameterId = parameterSettingID;
                                                                                               
                        // Every handler gets a region object with default values; it is filled
                        // below only when a machine-level region is found.
                        tempTrendHandlerDO.ParamRegion = new ParamRegionProperties();
                          
                        prevParameterSettingID = parameterSettingID;
                    }

                    // Applies to the current handler, which may have been created on an earlier
                    // row of the same parameter; if several rows qualify, the last one wins.
                    if (childValueType == ValueTypes.MaximumOnImpacting && paramRegionType == ParamRegionTypes.Machine)
                    {
                        tempTrendHandlerDO.ParamRegion.HighAlarmLevel = highAlarmLevel;
                        tempTrendHandlerDO.ParamRegion.HaveHighAlarmLevel = haveHighAlarmLevel;

                        tempTrendHandlerDO.ParamRegion.HighWarningLevel = highWarningLevel;
                        tempTrendHandlerDO.ParamRegion.HaveHighWarningLevel = haveHighWarningLevel;

                        tempTrendHandlerDO.ParamRegion.LowAlarmLevel = lowAlarmLevel;
                        tempTrendHandlerDO.ParamRegion.HaveLowAlarmLevel = haveLowAlarmLevel;

                        tempTrendHandlerDO.ParamRegion.LowWarningLevel = lowWarningLevel;
                        tempTrendHandlerDO.ParamRegion.HaveLowWarningLevel = haveLowWarningLevel;
                    }
                    else if (childValueType == ValueTypes.Phase && !apfLinksRel.ContainsKey(parameterSettingID))
                    {
                        // Records the phase child so the handler pass can place the phase handler
                        // after its parent and build the APF link.
                        apfLinksRel.Add(parameterSettingID, childParameterSettingID);
                    }
                }
            }
            finally
            {
                m_sqlDataReader.Close();
                m_sqlDataReader.Dispose();
            }

            #endregion

            #region Do APF links and collect RelACS 

            //collect all handlers

            m_TrendsFamilyAPFDataDO.Handlers.Clear();

            // Handler order: each non-phase, non-RPM handler is followed by its linked phase
            // handler if it has one, and the RPM handlers come last. Phase handlers with no parent
            // link are left out, and a phase child ID with no handler of its own makes the
            // dictionary lookup throw.
            foreach (TrendHandlerDO ceintrPoint in ceintrPoints.Keys)
            {
                m_TrendsFamilyAPFDataDO.Handlers.Add(ceintrPoint);

                Guid vibrationID;
                if (apfLinksRel.TryGetValue(ceintrPoint.Parameter.Identifier, out vibrationID))
                    m_TrendsFamilyAPFDataDO.Handlers.Add(vibrationPoints[vibrationID]);
            }

            // A parameter ID may occur only once in Handlers, otherwise the Add in the following
            // index loop throws.
            foreach (TrendHandlerDO csignPoint in csignPoints.Values)
                m_TrendsFamilyAPFDataDO.Handlers.Add(csignPoint);

            //create links

            for (int i = 0; i < m_TrendsFamilyAPFDataDO.Handlers.Count; i++)
                commonPoints.Add(m_TrendsFamilyAPFDataDO.Handlers[i].Parameter.Identifier, i);

            // An APF link needs both an RPM handler with the same rotation number and a linked
            // phase handler. Example: handler X with rotation number 1 and phase child P, with
            // csignPoints mapping 1 to R, gives APFLinks[X] = (R, P); if either lookup fails, X
            // gets no link.
            foreach (var ceinter in ceintrPoints)
            {
                Guid tempGuid = Guid.Empty;

                bool isVHandler = false;
                bool isCHandler = false;

                TrendHandlerDO cHandler = null;
                TrendHandlerDO vHandler = null;

                TrendHandlerDO ceHandler = ceinter.Key;
                int nRotationNumber = ceinter.Value;

                isCHandler = csignPoints.TryGetValue(nRotationNumber, out cHandler);
                // The phase lookup runs only when the parameter has a recorded phase child.
                if (apfLinksRel.TryGetValue(ceHandler.Parameter.Identifier, out tempGuid))
                    isVHandler = vibrationPoints.TryGetValue(tempGuid, out vHandler);

                if (isCHandler)
                {
                    if (isVHandler)
                    {
                         m_TrendsFamilyAPFDataDO.APFLinks.Add(ceHandler, new APFTrendHandlers(cHandler, vHandler));
                    }
                }
            }

            #endregion

            //==============================================================
            // Values
            //==============================================================

            #region Values

            m_sqlSelectValues.Parameters["MachineID"].Value = this.m_MachineID;
            m_sqlSelectValues.Parameters["PointID"].Value = this.m_PointID;
            m_sqlSelectValues.Parameters["ChannelSettingID"].Value = this.m_ChannelSettingID;
            // Only events of the Continuously type are read.
            m_sqlSelectValues.Parameters["TypeEventID"].Value = (int)MachineEventTypes.Continuously;
            m_sqlSelectValues.Parameters["BandTypeRelative"].Value = (int)BandTypes.Relative;
            m_sqlSelectValues.Parameters["BandTypeRelativePercent"].Value = (int)BandTypes.RelativePercent;
            m_sqlSelectValues.Parameters["ValueTypePhase"].Value = (int)ValueTypes.Phase;

            // If time interval was specified, it should have lower and upper bound - in this case
            // there is no need to check, whether BeginDateTime is not MinValue.

            if (m_BeginDateTime != DateTime.MinValue)
                m_sqlSelectValues.Parameters["BeginDateTime"].Value = m_BeginDateTime;

            // These values go only to parameters that CreateSQLs added, under the same conditions.
            if (m_EndDateTime != DateTime.MaxValue)
                m_sqlSelectValues.Parameters["EndDateTime"].Value = m_EndDateTime;

            //values are sorted by following order: EventTime, MachineEventID, ParameterSettingID, IsNewRotation

            m_sqlDataReader = m_sqlSelectValues.ExecuteReader();
            try
            {
                // Starting from Guid.Empty makes the first value row open a new TrendDataDO.
                Guid prevMachineEventID = Guid.Empty;

                TrendDataDO tempTrendDataDO = null;
                // The temp arrays are sized to the handler count and reused for every event, and
                // they are cleared when the next event starts.
                float[] tempValues = new float[m_TrendsFamilyAPFDataDO.Handlers.Count];
                bool[] tempIndexes = new bool[m_TrendsFamilyAPFDataDO.Handlers.Count];
                int nParamCount = 0;

                //new trends data

                m_TrendsFamilyAPFDataDO.Data.Clear();

                while (m_sqlDataReader.Read())
                {
                    // Preparing values of record

                    DateTime eventTime = m_sqlDataReader.GetDateTime((int)ValueIndexes.EventTime);
                    Guid machEventID = m_sqlDataReader.GetGuid((int)ValueIndexes.EventID);
                    Guid parameterSettingID = m_sqlDataReader.GetGuid((int)ValueIndexes.ParameterSettingID);
                    float trendValue = m_sqlDataReader.GetFloat((int)ValueIndexes.Value);
                    Guid paramValueID = m_sqlDataReader.GetGuid((int)ValueIndexes.ParamValueID);
                    UnitTypes unitType = (UnitTypes)m_sqlDataReader.GetInt32((int)ValueIndexes.UnitTypeID);

                    // A new event ID flushes the previous event's arrays into its TrendDataDO,
                    // then opens a new one stamped with this row's event time.
                    if (prevMachineEventID != machEventID)
                    {
                        if (tempTrendDataDO != null)
                        {
                            StoreTempArrayValuesToTrendDataDO(
                                tempTrendDataDO, tempValues, tempIndexes, m_TrendsFamilyAPFDataDO.Handlers.Count, nParamCount);
                        }

                        tempTrendDataDO = new TrendDataDO();
                        tempTrendDataDO.TimeStamp = eventTime;
                        // The row is added to Data before its values exist; they are stored when
                        // the next event starts or after the loop.
                        m_TrendsFamilyAPFDataDO.Data.Add(tempTrendDataDO);

                        Array.Clear(tempValues, 0, tempValues.Length);
                        Array.Clear(tempIndexes, 0, tempIndexes.Length);
                        nParamCount = 0;

                        prevMachineEventID = machEventID;                        
                    }

                    //\\//\\ Storing value in a temp array

                    int nHandlerIndex;
                    // Rows whose parameter is not in Handlers are skipped, but their event still
                    // produces a TrendDataDO, which may end up with no values.
                    if (commonPoints.TryGetValue(parameterSettingID, out nHandlerIndex))
                    {
                        // nParamCount counts distinct handlers, so a second value for the same
                        // parameter in one event overwrites the slot without being counted again.
                        if (!tempIndexes[nHandlerIndex])
                        {
                            tempIndexes[nHandlerIndex] = true;
                            ++nParamCount;
                        }

                        // Discrete values are converted to percents before storing; a nonzero
                        // return code from the conversion throws VDSrvException and aborts the
                        // whole operation.
                        if (unitType == UnitTypes.Discret)
                        {
                            float tempValue = trendValue;
                            if (FunctionCallWrapper.ConvertUnitValue(tempValue, (int)unitType, (int)UnitTypes.Percents, out trendValue) != 0)
                                throw new VDSrvException(new Exception());
                        }
                        tempValues[nHandlerIndex] = trendValue;
                    }
                }

                // Flushes the last event, which no following row did; with no value rows Data
                // stays empty.
                if (tempTrendDataDO != null)
                {
                    StoreTempArrayValuesToTrendDataDO(
                        tempTrendDataDO, tempValues, tempIndexes, m_TrendsFamilyAPFDataDO.Handlers.Count, nParamCount);
                }

                //set trend value count for data

                foreach (TrendDataDO trendDataDO in m_TrendsFamilyAPFDataDO.Data)
                {
                    // A dense row adds one to every handler's TrendValueCount and a sparse row
                    // only to the listed ones. Example: one dense row and two sparse rows listing
                    // [0] give handler 0 three and every other handler one.
                    if (trendDataDO.Indexes == null)
                    {
                        foreach (TrendHandlerDO handlerDO in m_TrendsFamilyAPFDataDO.Handlers)
                            handlerDO.TrendValueCount++;
                    }
                    else
                    {
                        foreach (short index in trendDataDO.Indexes)
                            m_TrendsFamilyAPFDataDO.Handlers[index].TrendValueCount++;
                    }
                }
            }
            finally
            {
                // Closing this last reader frees the connection for other commands after the
                // operation finishes.
                m_sqlDataReader.Close();
                m_sqlDataReader.Dispose();
            }

            #endregion
        }       
    }
}
