/*
 * Builds trend data for one point of one machine in one direction. The result is a list of
 * parameter handlers plus one value record for each shutdown event between the begin and end
 * dates. DoExecute creates three SQL commands on the operation's connection, runs
 * CreateTrendsFamilyDO, attaches shaft centre-line data, and disposes the commands in a finally
 * block even if a step throws. CreateTrendsFamilyDO reads the point info first, because the point
 * number, direction symbol, suffix and name go into handler names. It then reads and orders the
 * handlers, and only then reads values, mapping each parameter ID to a handler position. GetResult
 * returns the single TrendsFamilyDataDO, which holds data only after DoExecute has run.
 */
namespace Zenledor.VDESrv
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using Zenledor.DomainObjects;
    using Zenledor.VDECommon;
    using Zenledor.VDEConnectivity;
    using Zenledor.VDEFacade;

    /// <summary>
    /// Read-only operation that works through m_SQLConnection. ADO.NET requires that connection to
    /// be open before Prepare and ExecuteReader are called in DoExecute.
    /// </summary>
    internal class GetPointParameterTrendsOperation : BaseOperation
    {
        /// <summary>
        /// Used both in the formatted values SQL text and in every DataIdentifierDO this operation
        /// creates.
        /// </summary>
        private readonly Guid m_MachineID;
        private readonly Guid m_PointID;
        /// <summary>
        /// Selects which channels of the point are used. The enum is sent to SQL as an int, in
        /// bound parameters and in the formatted values text.
        /// </summary>
        private readonly DirectionTypes m_DirectionType;
        /// <summary>
        /// DateTime.MinValue here means "no lower bound" and is replaced with 1753-01-01 before the
        /// values query runs.
        /// </summary>
        private readonly DateTime m_BeginDateTime;
        /// <summary>
        /// DateTime.MaxValue here means "no upper bound" and is replaced with 9999-12-31 before the
        /// values query runs.
        /// </summary>
        private readonly DateTime m_EndDateTime;
        /// <summary>
        /// The one object returned by GetResult. CreateTrendsFamilyDO clears its Handlers and Data
        /// before refilling them, so running the operation again replaces the contents rather than
        /// adding to them.
        /// </summary>
        private readonly TrendsFamilyDataDO m_TrendsFamilyDataDO;
        /// <summary>
        /// Commands are null until CreateSQLs runs. DisposeSQLs disposes them but does not reset
        /// the fields, and the next CreateSQLs overwrites them.
        /// </summary>
        private SqlCommand m_sqlSelectPointInfo;
        private SqlCommand m_sqlSelectParameters;
        private SqlCommand m_sqlSelectValues;
        /// <summary>
        /// Passed to MakeParamNameAccordingToOptions; only handlers whose signal type is not RPM
        /// use it.
        /// </summary>
        private readonly NamesPointsShowModes m_ShowModeNamePoint;

        /// <summary>
        /// Column ordinals of the point info query. They must follow the order of its SELECT list.
        /// </summary>
        private enum PointInfoIndexes
        {
            PointNumber = 0,
            DirectionTypeSymbol = 1,
            Suffix = 2,
            PointName = 3,
        }

        /// <summary>
        /// Column ordinals shared by all four UNION branches of the parameter query, so every
        /// branch must keep this column order. TachoPointNumber and TachoSuffix are 0 and an empty
        /// string in every branch except the rotation-frequency branch.
        /// </summary>
        private enum ParameterIndexes
        {
            OrderID = 0,
            ParameterSettingID,
            Name,
            TachoPointNumber,
            TachoSuffix,
            ValueTypeID,
            SignalTypeID,
            UnitTypeID,
            DataTypeID,
            DataSizeID,
            IsCalculated,
            Comment,
            ChannelSettingID,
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
            ParamRegionTypeID,
        }

        /// <summary>
        /// Column ordinals of the final values SELECT. The fifth column, PARAM_VALUE_ID, is
        /// returned by the query but not read.
        /// </summary>
        private enum ValueIndexes
        {
            EventTime = 0,
            EventID,
            ParameterSettingID,
            /// <summary>
            /// Read with GetFloat, which needs a SQL real value in this column.
            /// </summary>
            Value
        }

        /// <summary>
        /// Stores the query arguments and sets up the result object's identifiers; nothing touches
        /// the database until DoExecute.
        /// </summary>
        public GetPointParameterTrendsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineID, Guid pointID, DirectionTypes directionType, DateTime beginDateTime, DateTime endDateTime, NamesPointsShowModes smNamePoint)
            : base(parentOperation, contextObject)
        {
            this.m_MachineID = machineID;
            this.m_PointID = pointID;
            this.m_DirectionType = directionType;
            this.m_BeginDateTime = beginDateTime;
            this.m_EndDateTime = endDateTime;
            this.m_TrendsFamilyDataDO = new TrendsFamilyDataDO();
            this.m_TrendsFamilyDataDO.MachineId = machineID;
            this.m_TrendsFamilyDataDO.FamilyId = pointID;
            // SubFamilyId is left empty because the trend family is identified by the machine and
            // point alone.
            this.m_TrendsFamilyDataDO.SubFamilyId = Guid.Empty;
            this.m_ShowModeNamePoint = smNamePoint;

            // Declares this as a data read with read-blocking and read rights, and marks it as
            // needing SQL.
            m_OperationName = ResourceLoaderStr.GetString("GetPointParameterTrendsOperation");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;
        }

        #region implement BaseOperation
        /// <summary>
        /// Order matters: the commands must exist before CreateTrendsFamilyDO uses them, and the
        /// finally block releases them whether the steps succeed or throw.
        /// </summary>
        public override void DoExecute()
        {
            try
            {
                // If an exception occurs partway through, commands already created are still
                // disposed in the finally block, and the null checks in DisposeSQLs skip the rest.
                CreateSQLs();
                // Fills Handlers and Data of m_TrendsFamilyDataDO; see that method for the order
                // of the three queries.
                this.CreateTrendsFamilyDO();
                // Shaft centre-line data is loaded separately on the same connection. It receives
                // the begin and end dates as stored, without the 1753 and 9999 substitution used
                // for the values command.
                this.m_TrendsFamilyDataDO.ShaftCentralLine = GetShaftCLData.GetArcTrendShaftCLData(this.m_SQLConnection, this.m_MachineID, this.m_PointID, this.m_BeginDateTime, this.m_EndDateTime);
            }
            finally
            {
                this.DisposeSQLs();
            }
        }

        /// <summary>
        /// Always returns true and hands out the same object each time, so callers see whatever the
        /// last DoExecute left in it.
        /// </summary>
        public override Boolean GetResult(out Object Result)
        {
            Result = this.m_TrendsFamilyDataDO;

            return true;
        }
        #endregion implement BaseOperation

        #region Operation methods

        /// <summary>
        /// Creates and prepares the three commands. The point and parameter queries bind all their
        /// arguments, while the values query has most arguments formatted into its text.
        /// </summary>
        private void CreateSQLs()
        {
            // Returns one row per channel of the point that has the requested direction. If the
            // point has no channel in that direction, no row comes back and the caller keeps its
            // default point info.
            this.m_sqlSelectPointInfo =
                new SqlCommand(
                    @"

                SELECT
	                P.POINT_NUMBER, DT.DIRECTION_TYPE_SYMBOL, PNTS.SUFFIX, PNTS.NAME
                FROM
	                TPOINT P
		                JOIN TPOINT_SETTINGS PNTS ON P.POINT_SETTING_ID=PNTS.POINT_SETTING_ID
		                JOIN TCHANNEL_SETTINGS CS ON P.POINT_SETTING_ID=CS.POINT_SETTING_ID
		                JOIN TDIRECTION_TYPES DT ON CS.DIRECTION_TYPE_ID=DT.DIRECTION_TYPE_ID
                WHERE
	                P.POINT_ID = @PointID AND
	                CS.DIRECTION_TYPE_ID = @DirectionType",
                    this.m_SQLConnection);
            // A timeout of 0 lets these commands run with no time limit.
            this.m_sqlSelectPointInfo.CommandTimeout = 0;
            this.m_sqlSelectPointInfo.Parameters.Add(new SqlParameter("PointID", SqlDbType.UniqueIdentifier));
            this.m_sqlSelectPointInfo.Parameters.Add(new SqlParameter("DirectionType", SqlDbType.Int));
            // Both parameters have fixed-size types, so Prepare needs no Size values.
            this.m_sqlSelectPointInfo.Prepare();

            // The four UNION branches return, in order: control parameters linked through
            // TPARAMS_IN_EM_LINKS from a parameter on one of the point's channels; phases two link
            // steps away, named with the source parameter's name appended; formulas linked
            // directly to the point's channels; and rotation frequencies for the whole machine
            // model, not limited to this point or direction. The left joins return one row per
            // child link, so one parameter can span several rows. The ORDER BY places rows with
            // equal signal type, order ID and parameter ID next to each other.
            this.m_sqlSelectParameters =
                new SqlCommand(
                    @"

                -- Контрольные параметра сигнала
                SELECT 
	                PS.ORDER_ID, PS.PARAMETER_SETTING_ID, PS.NAME,  0 AS POINT_NUMBER, '' AS SUFFIX,
                    PS.VALUE_TYPE_ID, PS.SIGNAL_TYPE_ID, PS.UNIT_TYPE_ID, PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, 
                    PS.IS_CALCULATED, PS.COMMENT, CS.CHANNEL_SETTING_ID,
	                PS2.PARAMETER_SETTING_ID AS CHILD_PARAMETER_SETTING_ID, PS2.VALUE_TYPE_ID AS CHILD_VALUE_TYPE_ID,
	                RS.HIGH_ALARM_LEVEL, RS.HAVE_HIGH_ALARM_LEVEL, RS.HIGH_WARNING_LEVEL, 
                    RS.HAVE_HIGH_WARNING_LEVEL, RS.LOW_ALARM_LEVEL, RS.HAVE_LOW_ALARM_LEVEL, 
                    RS.LOW_WARNING_LEVEL, RS.HAVE_LOW_WARNING_LEVEL, RS.PARAM_REGION_TYPE_ID
                FROM 
	                TPARAMETER_SETTINGS PS	
		                JOIN TPARAMS_IN_EM_LINKS PIEL1 ON PS.PARAMETER_SETTING_ID=PIEL1.DST_PARAMETER_SETTING_ID
		                JOIN TPARAMETER_SETTINGS PS1 ON PIEL1.SRC_PARAMETER_SETTING_ID=PS1.PARAMETER_SETTING_ID		
		                JOIN TCHANNEL_PARAMETER_LINKS CPL ON PS1.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
		                JOIN TCHANNEL_SETTINGS CS ON CS.CHANNEL_SETTING_ID = CPL.CHANNEL_SETTING_ID
		                JOIN TPOINT PNT ON PNT.POINT_SETTING_ID = CS.POINT_SETTING_ID AND PNT.POINT_ID = @POINTID
		                LEFT OUTER JOIN TPARAMS_IN_EM_LINKS PIEL2 ON PS.PARAMETER_SETTING_ID=PIEL2.SRC_PARAMETER_SETTING_ID
		                LEFT OUTER JOIN TPARAMETER_SETTINGS PS2 ON PIEL2.DST_PARAMETER_SETTING_ID=PS2.PARAMETER_SETTING_ID
		                LEFT OUTER JOIN TREGION_SETTINGS RS ON PS2.PARAMETER_SETTING_ID=RS.PARAMETER_SETTING_ID
                WHERE
                	CS.DIRECTION_TYPE_ID = @DIRECTIONTYPE AND
                   (PS.VALUE_TYPE_ID = 1 OR     -- ValueTypeRms
                    PS.VALUE_TYPE_ID = 2 OR     -- ValueTypePeak
                    PS.VALUE_TYPE_ID = 3 OR     -- ValueTypePeakPeak
                    PS.VALUE_TYPE_ID = 4 OR     -- ValueTypeAverage
                    PS.VALUE_TYPE_ID = 14 OR    -- ValueTypeCrest
                    PS.VALUE_TYPE_ID = 15 OR    -- ValueTypeKurtosis
                    PS.VALUE_TYPE_ID = 16 OR    -- ValueTypeSkewness
                    PS.VALUE_TYPE_ID = 17 OR    -- ValueTypeModulationFactor
                    PS.VALUE_TYPE_ID = 18 OR    -- ValueTypeEqPeak
                    PS.VALUE_TYPE_ID = 19 OR    -- ValueTypeEqPeakPeak
                    PS.VALUE_TYPE_ID = 20)      -- ValueTypeWaveRms

                UNION

                --Фазы
                SELECT 
                    PS.ORDER_ID, PS.PARAMETER_SETTING_ID, PS.NAME + ' ' + PS1.NAME, 
	                0 AS POINT_NUMBER, '' AS SUFFIX, PS.VALUE_TYPE_ID, PS.SIGNAL_TYPE_ID, 
	                PS.UNIT_TYPE_ID, PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, PS.IS_CALCULATED, PS.COMMENT, CS.CHANNEL_SETTING_ID,
                    PS3.PARAMETER_SETTING_ID AS CHILD_PARAMETER_SETTING_ID, PS3.VALUE_TYPE_ID AS CHILD_VALUE_TYPE_ID,
                    RS.HIGH_ALARM_LEVEL, RS.HAVE_HIGH_ALARM_LEVEL, RS.HIGH_WARNING_LEVEL, 
                    RS.HAVE_HIGH_WARNING_LEVEL, RS.LOW_ALARM_LEVEL, RS.HAVE_LOW_ALARM_LEVEL, 
                    RS.LOW_WARNING_LEVEL, RS.HAVE_LOW_WARNING_LEVEL, RS.PARAM_REGION_TYPE_ID
                FROM 
	                TPARAMETER_SETTINGS PS	
		                JOIN TPARAMS_IN_EM_LINKS PIEL1 ON PS.PARAMETER_SETTING_ID=PIEL1.DST_PARAMETER_SETTING_ID
		                JOIN TPARAMETER_SETTINGS PS1 ON PIEL1.SRC_PARAMETER_SETTING_ID=PS1.PARAMETER_SETTING_ID		
		                JOIN TPARAMS_IN_EM_LINKS PIEL2 ON PS1.PARAMETER_SETTING_ID=PIEL2.DST_PARAMETER_SETTING_ID
		                JOIN TPARAMETER_SETTINGS PS2 ON PIEL2.SRC_PARAMETER_SETTING_ID=PS2.PARAMETER_SETTING_ID		
		                JOIN TCHANNEL_PARAMETER_LINKS CPL ON PS2.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
		                JOIN TCHANNEL_SETTINGS CS ON CS.CHANNEL_SETTING_ID = CPL.CHANNEL_SETTING_ID -- !!
		                JOIN TPOINT PNT ON PNT.POINT_SETTING_ID = CS.POINT_SETTING_ID AND PNT.POINT_ID = @POINTID -- !!
		                LEFT OUTER JOIN TPARAMS_IN_EM_LINKS PIEL3 ON PS.PARAMETER_SETTING_ID=PIEL3.SRC_PARAMETER_SETTING_ID
		                LEFT OUTER JOIN TPARAMETER_SETTINGS PS3 ON PIEL3.DST_PARAMETER_SETTING_ID=PS3.PARAMETER_SETTING_ID
		                LEFT OUTER JOIN TREGION_SETTINGS RS ON PS3.PARAMETER_SETTING_ID=RS.PARAMETER_SETTING_ID
                WHERE
                	CS.DIRECTION_TYPE_ID = @DIRECTIONTYPE AND
	                PS.VALUE_TYPE_ID = 5        -- ValueTypePhase

                UNION

                -- Формулы агрегата
                SELECT
	                PS.ORDER_ID, PS.PARAMETER_SETTING_ID, PS.NAME,  0 AS POINT_NUMBER, '' AS SUFFIX,
                    PS.VALUE_TYPE_ID, PS.SIGNAL_TYPE_ID, PS.UNIT_TYPE_ID, PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, 
                    PS.IS_CALCULATED, PS.COMMENT, CS.CHANNEL_SETTING_ID,
	                PS1.PARAMETER_SETTING_ID AS CHILD_PARAMETER_SETTING_ID, PS1.VALUE_TYPE_ID AS CHILD_VALUE_TYPE_ID,
	                RS.HIGH_ALARM_LEVEL, RS.HAVE_HIGH_ALARM_LEVEL, RS.HIGH_WARNING_LEVEL, 
                    RS.HAVE_HIGH_WARNING_LEVEL, RS.LOW_ALARM_LEVEL, RS.HAVE_LOW_ALARM_LEVEL, 
                    RS.LOW_WARNING_LEVEL, RS.HAVE_LOW_WARNING_LEVEL, RS.PARAM_REGION_TYPE_ID
                FROM 
	                TPARAMETER_SETTINGS PS	
		                JOIN TCHANNEL_PARAMETER_LINKS CPL ON PS.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
		                JOIN TCHANNEL_SETTINGS CS ON CS.CHANNEL_SETTING_ID = CPL.CHANNEL_SETTING_ID -- !!
		                JOIN TPOINT PNT ON PNT.POINT_SETTING_ID = CS.POINT_SETTING_ID AND PNT.POINT_ID = @POINTID -- !!
		                LEFT OUTER JOIN TPARAMS_IN_EM_LINKS PIEL ON PS.PARAMETER_SETTING_ID=PIEL.SRC_PARAMETER_SETTING_ID
		                LEFT OUTER JOIN TPARAMETER_SETTINGS PS1 ON PIEL.DST_PARAMETER_SETTING_ID=PS1.PARAMETER_SETTING_ID
		                LEFT OUTER JOIN TREGION_SETTINGS RS ON PS1.PARAMETER_SETTING_ID=RS.PARAMETER_SETTING_ID
                WHERE
                	CS.DIRECTION_TYPE_ID = @DIRECTIONTYPE AND
                    PS.VALUE_TYPE_ID = 12       -- ValueTypeFormula

                UNION

                -- Частоты вращения

                SELECT DISTINCT
                    P.POINT_NUMBER AS ORDER_ID, PS.PARAMETER_SETTING_ID, PNTS.NAME, P.POINT_NUMBER, PNTS.SUFFIX,
                    PS.VALUE_TYPE_ID, PS.SIGNAL_TYPE_ID, PS.UNIT_TYPE_ID, PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, 
                    PS.IS_CALCULATED, PS.COMMENT, CS.CHANNEL_SETTING_ID,
                    PS1.PARAMETER_SETTING_ID AS CHILD_PARAMETER_SETTING_ID, PS1.VALUE_TYPE_ID AS CHILD_VALUE_TYPE_ID,
                    RS.HIGH_ALARM_LEVEL, RS.HAVE_HIGH_ALARM_LEVEL, RS.HIGH_WARNING_LEVEL, 
                    RS.HAVE_HIGH_WARNING_LEVEL, RS.LOW_ALARM_LEVEL, RS.HAVE_LOW_ALARM_LEVEL, 
                    RS.LOW_WARNING_LEVEL, RS.HAVE_LOW_WARNING_LEVEL, RS.PARAM_REGION_TYPE_ID
                FROM 
                    TPARAMETER_SETTINGS PS	
                        JOIN TCHANNEL_PARAMETER_LINKS CPL ON PS.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
                        --JOIN TROTATION_FREQUENCY_LINKS RFL ON CPL.CHANNEL_SETTING_ID=RFL.CHANNEL_SETTING_ID
                        --JOIN TPOINT_ELEMENT_MM_LINKS PEML ON RFL.ELEMENT_MODEL_IN_MM_SETTING_ID=PEML.ELEMENT_MODEL_IN_MM_SETTING_ID
                        JOIN TCHANNEL_SETTINGS CS ON CPL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID
                        JOIN TPOINT_SETTINGS PNTS ON CS.POINT_SETTING_ID=PNTS.POINT_SETTING_ID
                        JOIN TPOINT P ON PNTS.POINT_SETTING_ID=P.POINT_SETTING_ID
		                JOIN TPOINT_MM_SETTINGS_LINKS PMMSL ON PMMSL.POINT_ID = P.POINT_ID
		                JOIN TMACHINES M ON M.MACHINE_MODEL_SETTING_ID = PMMSL.MACHINE_MODEL_SETTING_ID
                        LEFT OUTER JOIN TPARAMS_IN_MM_LINKS PIML ON PS.PARAMETER_SETTING_ID=PIML.SRC_PARAMETER_SETTING_ID
                        LEFT OUTER JOIN TPARAMETER_SETTINGS PS1 ON PIML.DST_PARAMETER_SETTING_ID=PS1.PARAMETER_SETTING_ID
                        LEFT OUTER JOIN TREGION_SETTINGS RS ON PS1.PARAMETER_SETTING_ID=RS.PARAMETER_SETTING_ID
                WHERE
                    M.MACHINE_ID = @MachineID AND
                    PS.SIGNAL_TYPE_ID = @SIGNALTYPERPM

                ORDER BY 
                    PS.SIGNAL_TYPE_ID, ORDER_ID, PARAMETER_SETTING_ID",
                    this.m_SQLConnection);
            // No time limit, the same as the point info query.
            this.m_sqlSelectParameters.CommandTimeout = 0;
            this.m_sqlSelectParameters.Parameters.Add(new SqlParameter("PointID", SqlDbType.UniqueIdentifier));
            this.m_sqlSelectParameters.Parameters.Add(new SqlParameter("MachineID", SqlDbType.UniqueIdentifier));
            this.m_sqlSelectParameters.Parameters.Add(new SqlParameter("DirectionType", SqlDbType.Int));
            // Receives the RPM signal type code, so the rotation-frequency branch selects
            // parameters by signal type.
            this.m_sqlSelectParameters.Parameters.Add(new SqlParameter("SignalTypeRPM", SqlDbType.Int));
            // Prepared once; CreateTrendsFamilyDO sets the four values and executes it once per
            // run.
            this.m_sqlSelectParameters.Prepare();

            // Machine, point, event type, direction and the regime filters are formatted into the
            // text, while only the two dates are bound as parameters. The first step stores
            // frequency values linked to this point's measurements in the machine's shutdown
            // events. The second step adds frequency averages per event for the machine's shutdown
            // events, except for events and parameters already present. The final result joins
            // those frequencies in the date range to this point's own parameter values.
            String SqlSelectValues =
                String.Format(
                @"
DECLARE @MachineID AS UNIQUEIDENTIFIER
SET @MachineID = '{0}'
DECLARE @PointID AS UNIQUEIDENTIFIER
SET @PointID = '{1}'
DECLARE @TypeEventID AS INT
SET @TypeEventID = {2}
DECLARE @DIRECTIONTYPE AS INT
SET @DIRECTIONTYPE = {3};

DECLARE @AVERAGE_TABLE AS TABLE
	(
	EVENT_TIME DATETIME NOT NULL,
	MACHINE_EVENT_ID UNIQUEIDENTIFIER NOT NULL,
	PARAMETER_SETTING_ID UNIQUEIDENTIFIER NOT NULL,
	TPARAM_VALUE REAL NOT NULL,
	PARAM_VALUE_ID UNIQUEIDENTIFIER NULL,
	REGIME INT NULL
	)

INSERT INTO @AVERAGE_TABLE

--Вносим измеренные данные чаcтоты для данного канала
	SELECT     
				TMACHINE_EVENTS.EVENT_TIME, 
				TMACHINE_EVENTS.MACHINE_EVENT_ID,
				TMEASUREMENTS_1.PARAMETER_SETTING_ID,
				TPARAM_VALUES.VALUE, 
				TPARAM_VALUES.PARAM_VALUE_ID,
				TMACHINE_EVENTS.REGIME
	FROM         
				TMACHINE_EVENTS 
					INNER JOIN TMEASUREMENTS ON 
						TMACHINE_EVENTS.MACHINE_EVENT_ID = TMEASUREMENTS.MACHINE_EVENT_ID 
					INNER JOIN TVIBRO_MEAS_TO_TACHO_MEAS_LINKS ON 
						TMEASUREMENTS.MEASUREMENT_ID = TVIBRO_MEAS_TO_TACHO_MEAS_LINKS.VIBRO_MEAS_ID 
					INNER JOIN TPARAM_VALUES ON 
						TVIBRO_MEAS_TO_TACHO_MEAS_LINKS.TACHO_MEAS_ID = TPARAM_VALUES.MEASUREMENT_ID 
					INNER JOIN TMEASUREMENTS AS TMEASUREMENTS_1 ON 
						TPARAM_VALUES.MEASUREMENT_ID = TMEASUREMENTS_1.MEASUREMENT_ID 
					INNER JOIN TCHANNEL_SETTINGS ON 
						TMEASUREMENTS.CHANNEL_SETTING_ID = TCHANNEL_SETTINGS.CHANNEL_SETTING_ID
	WHERE
				(TCHANNEL_SETTINGS.DIRECTION_TYPE_ID = @DIRECTIONTYPE) AND
				(TMEASUREMENTS.POINT_ID = @PointID) AND
                (TMACHINE_EVENTS.MACHINE_ID = @MachineID) AND
                (TMACHINE_EVENTS.TYPE_EVENT_ID = @TypeEventID)

--SELECT * FROM @AVERAGE_TABLE; /*Test*/

;WITH GROUPED_MEASUREMENTS
	(
	EVENT_TIME,
	MACHINE_EVENT_ID,
	PARAMETER_SETTING_ID,
	AVG_TPARAM_VALUE,
	REGIME
	) AS
	(
--Формирование средних значений частот
	SELECT     
			TMACHINE_EVENTS.EVENT_TIME,
			TMACHINE_EVENTS.MACHINE_EVENT_ID,
			TPARAMETER_SETTINGS.PARAMETER_SETTING_ID,
			AVG(TPARAM_VALUES.VALUE) AS AVG_TPARAM_VALUE,
			TMACHINE_EVENTS.REGIME
	FROM	TPARAMETER_SETTINGS 
				INNER JOIN TMEASUREMENTS ON 
					TPARAMETER_SETTINGS.PARAMETER_SETTING_ID = TMEASUREMENTS.PARAMETER_SETTING_ID 
				INNER JOIN TPARAM_VALUES ON 
					TMEASUREMENTS.MEASUREMENT_ID = TPARAM_VALUES.MEASUREMENT_ID 
				INNER JOIN TMACHINE_EVENTS ON 
					TMEASUREMENTS.MACHINE_EVENT_ID = TMACHINE_EVENTS.MACHINE_EVENT_ID
	GROUP BY 
			TPARAMETER_SETTINGS.SIGNAL_TYPE_ID, 
			TMACHINE_EVENTS.MACHINE_ID, 
			TMACHINE_EVENTS.TYPE_EVENT_ID,
			TPARAMETER_SETTINGS.PARAMETER_SETTING_ID, 
			TMACHINE_EVENTS.MACHINE_EVENT_ID,
			TMACHINE_EVENTS.EVENT_TIME,
			TMACHINE_EVENTS.REGIME
	HAVING	
			(TPARAMETER_SETTINGS.SIGNAL_TYPE_ID = 5 /*Rotation frequency*/) AND 
			(TMACHINE_EVENTS.MACHINE_ID = @MachineID) AND 
			(TMACHINE_EVENTS.TYPE_EVENT_ID = @TypeEventID)
	)

--SELECT * FROM GROUPED_MEASUREMENTS

INSERT INTO @AVERAGE_TABLE
	
	SELECT 
			GROUPED_MEASUREMENTS.EVENT_TIME,
			GROUPED_MEASUREMENTS.MACHINE_EVENT_ID,
			GROUPED_MEASUREMENTS.PARAMETER_SETTING_ID,
			GROUPED_MEASUREMENTS.AVG_TPARAM_VALUE,
			NULL,
			GROUPED_MEASUREMENTS.REGIME
	FROM GROUPED_MEASUREMENTS
	
	EXCEPT
	
--Исключаем из запроса записи параметров, уже существующие в таблице @AVERAGE_TABLE
	SELECT 
			GROUPED_MEASUREMENTS.EVENT_TIME,
			GROUPED_MEASUREMENTS.MACHINE_EVENT_ID,
			GROUPED_MEASUREMENTS.PARAMETER_SETTING_ID,
			GROUPED_MEASUREMENTS.AVG_TPARAM_VALUE,
			NULL,
			GROUPED_MEASUREMENTS.REGIME
	FROM	GROUPED_MEASUREMENTS 
				INNER JOIN @AVERAGE_TABLE AS AVERAGES ON
					GROUPED_MEASUREMENTS.MACHINE_EVENT_ID = AVERAGES.MACHINE_EVENT_ID AND
					GROUPED_MEASUREMENTS.PARAMETER_SETTING_ID = AVERAGES.PARAMETER_SETTING_ID

SELECT		
			EVENT_TIME,
			MACHINE_EVENT_ID,
			PARAMETER_SETTING_ID,
			TPARAM_VALUE,
			PARAM_VALUE_ID
FROM		@AVERAGE_TABLE AS FREQUENCIES
WHERE
            (EVENT_TIME >= @BeginDateTime) AND
            (EVENT_TIME <= @EndDateTime) AND
			{4} 
			
UNION

--Добавляем значения параметров
SELECT
			TMACHINE_EVENTS.EVENT_TIME, 
			TMACHINE_EVENTS.MACHINE_EVENT_ID, 
			TMEASUREMENTS.PARAMETER_SETTING_ID, 
			TPARAM_VALUES.VALUE, 
			TPARAM_VALUES.PARAM_VALUE_ID 
FROM
			TPARAM_VALUES
				JOIN TMEASUREMENTS ON 
					TPARAM_VALUES.MEASUREMENT_ID = TMEASUREMENTS.MEASUREMENT_ID
				JOIN TMACHINE_EVENTS ON 
					TMEASUREMENTS.MACHINE_EVENT_ID = TMACHINE_EVENTS.MACHINE_EVENT_ID
				JOIN TCHANNEL_SETTINGS ON 
					TCHANNEL_SETTINGS.CHANNEL_SETTING_ID = TMEASUREMENTS.CHANNEL_SETTING_ID
				JOIN TPARAMETER_SETTINGS ON 
					TMEASUREMENTS.PARAMETER_SETTING_ID = TPARAMETER_SETTINGS.PARAMETER_SETTING_ID
WHERE
			TMACHINE_EVENTS.TYPE_EVENT_ID = @TypeEventID AND
			TMACHINE_EVENTS.MACHINE_ID = @MachineID AND
			TMEASUREMENTS.POINT_ID = @PointID AND
			TCHANNEL_SETTINGS.DIRECTION_TYPE_ID = @DIRECTIONTYPE AND
            (EVENT_TIME >= @BeginDateTime) AND
            (EVENT_TIME <= @EndDateTime) AND
			{5}
ORDER BY
			EVENT_TIME, MACHINE_EVENT_ID",
				this.m_MachineID,
				this.m_PointID,
				(int)MachineEventTypes.Shutdown,
                (int)this.m_DirectionType,
				GetOperationBase.GetSQLFilterForRegime("FREQUENCIES", this.m_CurrentHandler.CurrentClientHandler.UserSettings.ShowModeForTrendsAndParameters),
				GetOperationBase.GetSQLFilterForRegime("TMACHINE_EVENTS", this.m_CurrentHandler.CurrentClientHandler.UserSettings.ShowModeForTrendsAndParameters));

            // Regime filters come from the current client handler's
            // ShowModeForTrendsAndParameters, built once with the FREQUENCIES alias and once with
            // TMACHINE_EVENTS to match the two final SELECTs. Each filter follows an AND, so it
            // must be a complete predicate. Because the IDs and filters are fixed into the text,
            // only the two dates can change between executions of this command.
            this.m_sqlSelectValues = new SqlCommand(SqlSelectValues, this.m_SQLConnection);
            this.m_sqlSelectValues.CommandTimeout = 0;
            // SqlDbType.DateTime covers only the years 1753 to 9999, which is why
            // CreateTrendsFamilyDO substitutes those limits for DateTime.MinValue and
            // DateTime.MaxValue.
            this.m_sqlSelectValues.Parameters.Add(new SqlParameter("BeginDateTime", SqlDbType.DateTime));
            this.m_sqlSelectValues.Parameters.Add(new SqlParameter("EndDateTime", SqlDbType.DateTime));
            this.m_sqlSelectValues.Prepare();
        }

        /// <summary>
        /// Each command is checked for null separately because CreateSQLs may have stopped before
        /// creating all three.
        /// </summary>
        private void DisposeSQLs()
        {
            if (this.m_sqlSelectPointInfo != null)
            {
                this.m_sqlSelectPointInfo.Dispose();
            }

            if (this.m_sqlSelectParameters != null)
            {
                this.m_sqlSelectParameters.Dispose();
            }

            if (this.m_sqlSelectValues != null)
            {
                this.m_sqlSelectValues.Dispose();
            }
        }

        /// <summary>
        /// Заполняет объект TrendDataDO из массивов, которые формируются в методе CreateTrendsFamilyDO для определённого момента времени 
        /// (для данного события обрабатываются все параметры и заполняется один объект TrendDataDO).
        /// </summary>
        /// <param name="trendDataDO">Заполняемый объект TrendDataDO</param>
        /// <param name="aValues">Массив параметров текущего события</param>
        /// <param name="aIndexes">Массив признаков наличия значений параметров для данного события</param>
        /// <param name="nHandlerCount">Общее количество параметров</param>
        /// <param name="nParamCount">Количество существующих параметров для данного события</param>
        private static void StoreTempArrayValuesToTrendDataDO(TrendDataDO trendDataDO, float[] aValues, bool[] aIndexes, int nHandlerCount, int nParamCount)
        {
            // The object is cleared first so it holds only this event's values, even if it was
            // filled before.
            trendDataDO.Values.Clear();

            if (trendDataDO.Indexes != null)
            {
                trendDataDO.Indexes.Clear();
            }

            // nParamCount counts distinct handlers with a value in this event, so it equals
            // nHandlerCount only when every BAD_INDEX flag is true. In that dense case Values
            // follows handler order and Indexes is null, which tells readers that every handler
            // has a value.
            if (nParamCount == nHandlerCount)
            {
                // All positions are filled here, so aValues can be copied whole with no flag
                // checks.
                foreach (Single floatValue in aValues)
                {
                    trendDataDO.Values.Add(floatValue);
                }
                // A null Indexes is the dense marker that the TrendValueCount pass in
                // CreateTrendsFamilyDO checks for.
                trendDataDO.Indexes = null;
            }
            else
            {
                // Sparse case: Values holds only the present values, and Indexes gives the handler
                // position of each one. Example: four handlers with values only for 0 and 2 gives
                // Values=[v0, v2] and Indexes=[0, 2]. An event with no matching handlers ends with
                // both lists empty.
                if (trendDataDO.Indexes == null)
                {
                    trendDataDO.Indexes = new List<Int16>();
                }
                // Positions are stored as Int16, matching the element type of Indexes.
                for (Int16 i = 0; i < nHandlerCount; i++)
                {
                    // Positions without a value are skipped, so Values and Indexes always grow
                    // together and stay the same length.
                    if (aIndexes[i])
                    {
                        trendDataDO.Values.Add(aValues[i]);

                        trendDataDO.Indexes.Add(i);
                    }
                }
            }
        }

        /// <summary>
        /// Метод формирует объект TrendFamilyDataDO по запросам m_sqlSelectPointInfo, m_sqlSelectParameters и m_sqlSelectValues.
        /// Формирует следующие данные:
        /// 1) константные данные по параметрам (таблица TPARAMETER_SETTINGS) в объекты TrendHandlerDO, 
        /// которые добавляются в свойство TrendFamilyDataDO.Handlers в следующем порядке:
        /// 1. Параметры, не являющиеся фазами и частотами вращения, в порядке запроса;
        /// 2. Фазы (ValueTypes.ValueTypePhase) в порядке параметров из п.1, к которым они привязаны;
        /// 3. Частоты вращения (SignalTypes.SignalTypeRpm).
        /// 2) Значения параметров из таблицы TPARAM_VALUES в свойство TrendFamilyDataDO.Data, по одному объекту TrendDataDO на событие. 
        ///    Значения параметров, для которых handler не создавался, игнорируются.
        /// Для хранения данных используются временные массивы TEMP_VALUES и BAD_INDEX
        /// В конце после заполнения свойства TrendFamilyDataDO.Data проставляется TrendHandlerDO.TrendValueCount исходя из TrendFamilyDataDO.Data
        /// </summary>
        private void CreateTrendsFamilyDO()
        {
            /*
             * Списки handlerLists и handlerFormulaLists и словарь dictPhases используются как временное хранилище 
             * объектов TrendHandlerDO, после чего они переносятся в TrendFamilyDataDO.Handlers в необходимом порядке.
            */
            List<TrendHandlerDO> handlerLists = new List<TrendHandlerDO>();
            // Collects handlers whose signal type is SignalTypeRpm; they are placed after all
            // other handlers.
            List<TrendHandlerDO> handlerFormulaLists = new List<TrendHandlerDO>();
            // Phase handlers keyed by parameter ID. A phase reaches Handlers only if some ordinary
            // handler names it in dictFormulas. Otherwise it gets no position, and its values are
            // ignored.
            SortedDictionary<Guid, TrendHandlerDO> dictPhases = new SortedDictionary<Guid, TrendHandlerDO>();
            // Maps an ordinary parameter to the ID of its child parameter whose value type is
            // phase. Only the first such child per parameter is kept.
            SortedDictionary<Guid, Guid> dictFormulas = new SortedDictionary<Guid, Guid>();
            // Maps each parameter ID to its final position in Handlers. Add throws
            // ArgumentException if two handlers share a parameter ID, so each parameter must
            // produce exactly one handler.
            SortedDictionary<Guid, Int32> dictParameters = new SortedDictionary<Guid, Int32>();

            /*
             * Читаем информацию о точке
            */
            Int32 pointNumber = 0;
            // These defaults are used in handler names when the point info query returns no row.
            String pointDirectionTypeSymbol = "";
            String pointSuffix = "";
            String pointName = "";

            // Both values are set before each execution because the command was prepared without
            // them.
            this.m_sqlSelectPointInfo.Parameters["PointID"].Value = this.m_PointID;
            this.m_sqlSelectPointInfo.Parameters["DirectionType"].Value = this.m_DirectionType;

            using (SqlDataReader reader = this.m_sqlSelectPointInfo.ExecuteReader())
            {
                // Only the first row is read, even if several channels of the point share the
                // direction. GetString requires the three text columns to be non-null.
                if (reader.Read())
                {
                    pointNumber = reader.GetInt32((Int32)PointInfoIndexes.PointNumber);
                    pointDirectionTypeSymbol = reader.GetString((Int32)PointInfoIndexes.DirectionTypeSymbol);
                    pointSuffix = reader.GetString((Int32)PointInfoIndexes.Suffix);
                    pointName = reader.GetString((Int32)PointInfoIndexes.PointName);
                }
            }

            /*
             * Формируем списки трендов
            */
            this.m_sqlSelectParameters.Parameters["PointID"].Value = this.m_PointID;
            // The parameter query needs MachineID as well as PointID because the
            // rotation-frequency branch filters by machine instead of by point.
            this.m_sqlSelectParameters.Parameters["MachineID"].Value = this.m_MachineID;
            this.m_sqlSelectParameters.Parameters["DirectionType"].Value = this.m_DirectionType;
            this.m_sqlSelectParameters.Parameters["SignalTypeRPM"].Value = (Int32)SignalTypes.SignalTypeRpm;

            // The reader is consumed in the query's ORDER BY order. This order decides the order
            // of handlerLists and, through it, the order of Handlers.
            using (SqlDataReader reader = this.m_sqlSelectParameters.ExecuteReader())
            {
                // Holds the ID of the parameter whose handler was created last; a row with a
                // different ID starts a new handler.
                Guid parameterSettingID = Guid.Empty;
                TrendHandlerDO trendHandlerDO = null;

                while (reader.Read())
                {
                    // Child and region values are reset for every row, so region data comes only
                    // from the current row, and only when its child is an RMS value.
                    Guid childParameterSettingID = Guid.Empty;
                    ValueTypes childValueType = ValueTypes.Undefined;
                    float highAlarmLevel = (Single)0;
                    bool haveHighAlarmLevel = false;
                    float highWarningLevel = (Single)0;
                    bool haveHighWarningLevel = false;
                    float lowAlarmLevel = (Single)0;
                    bool haveLowAlarmLevel = false;
                    float lowWarningLevel = (Single)0;
                    bool haveLowWarningLevel = false;
                    ParamRegionTypes paramRegionType = ParamRegionTypes.ParamRegionNone;

                    Int32 orderId = reader.GetInt32((Int32)ParameterIndexes.OrderID);
                    Guid parameterId = reader.GetGuid((Int32)ParameterIndexes.ParameterSettingID);
                    Guid channeletId = reader.GetGuid((Int32)ParameterIndexes.ChannelSettingID);
                    String name = reader.GetString((Int32)ParameterIndexes.Name);
                    // These two columns carry real values only in rotation-frequency rows; other
                    // branches return 0 and an empty string.
                    Int32 tachoPointNumber = reader.GetInt32((Int32)ParameterIndexes.TachoPointNumber);
                    String tachoSuffix = reader.GetString((Int32)ParameterIndexes.TachoSuffix);
                    ValueTypes valueType = (ValueTypes)reader.GetInt32((Int32)ParameterIndexes.ValueTypeID);
                    SignalTypes signalType = (SignalTypes)reader.GetInt32((Int32)ParameterIndexes.SignalTypeID);
                    UnitTypes unitType = (UnitTypes)reader.GetInt32((Int32)ParameterIndexes.UnitTypeID);
                    DataTypes dataType = (DataTypes)reader.GetInt32((Int32)ParameterIndexes.DataTypeID);
                    DataSizes dataSize = (DataSizes)reader.GetInt32((Int32)ParameterIndexes.DataSizeID);
                    // IS_CALCULATED is read as Int16, so it must be a smallint column; any nonzero
                    // value means calculated.
                    bool isCalculated = (reader.GetInt16((Int32)ParameterIndexes.IsCalculated) != 0);
                    // A NULL comment becomes an empty string so the handler never carries null.
                    String comment = reader.IsDBNull((Int32)ParameterIndexes.Comment) ? "" : reader.GetString((Int32)ParameterIndexes.Comment);

                    // The child columns are NULL when the left joins find no linked parameter; the
                    // row then adds only the handler itself.
                    if (!reader.IsDBNull((Int32)ParameterIndexes.ChildParameterSettingID))
                    {
                        childParameterSettingID = reader.GetGuid((Int32)ParameterIndexes.ChildParameterSettingID);
                        childValueType = (ValueTypes)reader.GetInt32((Int32)ParameterIndexes.ChildValueTypeID);
                        // Region thresholds are read only for an RMS child. For any other child
                        // type, the region columns are left unread even if they hold values.
                        if (childValueType == ValueTypes.ValueTypeRms)
                        {
                            highAlarmLevel = reader.GetFloat((Int32)ParameterIndexes.HighAlarmLevel);
                            haveHighAlarmLevel = (reader.GetInt16((Int32)ParameterIndexes.HaveHighAlarmLevel) != 0);
                            highWarningLevel = reader.GetFloat((Int32)ParameterIndexes.HighWarningLevel);
                            haveHighWarningLevel = (reader.GetInt16((Int32)ParameterIndexes.HaveHighWarningLevel) != 0);
                            lowAlarmLevel = reader.GetFloat((Int32)ParameterIndexes.LowAlarmLevel);
                            haveLowAlarmLevel = (reader.GetInt16((Int32)ParameterIndexes.HaveLowAlarmLevel) != 0);
                            lowWarningLevel = reader.GetFloat((Int32)ParameterIndexes.LowWarningLevel);
                            haveLowWarningLevel = (reader.GetInt16((Int32)ParameterIndexes.HaveLowWarningLevel) != 0);
                            paramRegionType = (ParamRegionTypes)reader.GetInt32((Int32)ParameterIndexes.ParamRegionTypeID);
                        }
                    }

                    // Rows for one parameter arrive together, so a handler is created only when
                    // the ID changes. Example: rows P1 (RMS child), P1 (phase child X), P2 give
                    // one P1 handler with region data and dictFormulas[P1]=X, then a P2 handler.
                    if (parameterSettingID != parameterId)
                    {
                        trendHandlerDO = new TrendHandlerDO();
                        // Value type is checked before signal type, so a phase parameter always
                        // goes to dictPhases, even if its signal type is RPM.
                        if (valueType == ValueTypes.ValueTypePhase)
                        {
                            dictPhases.Add(parameterId, trendHandlerDO);
                        }
                        else if (signalType == SignalTypes.SignalTypeRpm)
                        {
                            // RPM handlers are stored separately so they can be appended last, in
                            // the order they were read.
                            handlerFormulaLists.Add(trendHandlerDO);
                        }
                        else
                        {
                            // Ordinary handlers keep the query order and set the order in which
                            // phases are placed later.
                            handlerLists.Add(trendHandlerDO);
                        }

                        trendHandlerDO.Parameter = new ParameterProperties();
                        trendHandlerDO.Parameter.Comments = comment;
                        trendHandlerDO.Parameter.DataSize = dataSize;
                        trendHandlerDO.Parameter.DataType = dataType;
                        trendHandlerDO.Parameter.Identifier = parameterId;
                        trendHandlerDO.Parameter.IsCalculated = isCalculated;
                        // RPM names use the tacho point number and suffix from the row. All other
                        // names use this point's info and the configured show mode.
                        trendHandlerDO.Parameter.Name =
                            (signalType == SignalTypes.SignalTypeRpm) ?
                                CommonRoutines.MakeParamName(name, valueType, signalType, tachoPointNumber, "", tachoSuffix) :
                                CommonRoutines.MakeParamNameAccordingToOptions(name, valueType, signalType, pointNumber, pointDirectionTypeSymbol, pointName, pointSuffix, this.m_ShowModeNamePoint);
                        trendHandlerDO.Parameter.OrderNumer = orderId;
                        trendHandlerDO.Parameter.ParameterValueType = valueType;
                        trendHandlerDO.Parameter.UnitType = unitType;
                        trendHandlerDO.SignalType = signalType;
                        trendHandlerDO.DIdentifier = new DataIdentifierDO();
                        trendHandlerDO.DIdentifier.MachineId = this.m_MachineID;
                        trendHandlerDO.DIdentifier.PointId = this.m_PointID;
                        trendHandlerDO.DIdentifier.ChannelId = channeletId;
                        trendHandlerDO.DIdentifier.ParameterId = parameterId;
                        // Every handler gets an empty region object. Only rows with an RMS child
                        // and region type PointParameter fill it.
                        trendHandlerDO.ParamRegion = new ParamRegionProperties();
                        // Updated only after the handler is fully set up, so later rows for the
                        // same parameter reuse it.
                        parameterSettingID = parameterId;
                    }

                    // A later qualifying row for the same handler overwrites region values set by
                    // an earlier one.
                    if ((childValueType == ValueTypes.ValueTypeRms) && (paramRegionType == ParamRegionTypes.PointParameter))
                    {
                        trendHandlerDO.ParamRegion.HighAlarmLevel = highAlarmLevel;
                        trendHandlerDO.ParamRegion.HaveHighAlarmLevel = haveHighAlarmLevel;
                        trendHandlerDO.ParamRegion.HighWarningLevel = highWarningLevel;
                        trendHandlerDO.ParamRegion.HaveHighWarningLevel = haveHighWarningLevel;
                        trendHandlerDO.ParamRegion.LowAlarmLevel = lowAlarmLevel;
                        trendHandlerDO.ParamRegion.HaveLowAlarmLevel = haveLowAlarmLevel;
                        trendHandlerDO.ParamRegion.LowWarningLevel = lowWarningLevel;
                        trendHandlerDO.ParamRegion.HaveLowWarningLevel = haveLowWarningLevel;
                    }
                    else if ((childValueType == ValueTypes.ValueTypePhase) && (!dictFormulas.ContainsKey(parameterId)))
                    {
                        // The ContainsKey check keeps only the first phase child; Add would throw
                        // on a second one.
                        dictFormulas.Add(parameterId, childParameterSettingID);
                    }
                }
            }

            /*
             * Формируем TrendFamilyDataDO.Handlers
            */
            this.m_TrendsFamilyDataDO.Handlers.Clear();

            // Phases linked to ordinary handlers are collected here so they can be placed right
            // after all ordinary handlers, in the same order.
            List<TrendHandlerDO> sortedRmsFormulaLists = new List<TrendHandlerDO>();

            // Example: ordinary handlers A, B, C with dictFormulas {A to PhA, C to PhC} give
            // Handlers A, B, C, PhA, PhC, followed by the RPM handlers.
            foreach (var trendHandlerDO in handlerLists)
            {
                this.m_TrendsFamilyDataDO.Handlers.Add(trendHandlerDO);
                Guid formulaParameterID;
                if (dictFormulas.TryGetValue(trendHandlerDO.Parameter.Identifier, out formulaParameterID))
                {
                    // Indexing dictPhases requires the linked phase to have been read as a
                    // handler; a missing key throws KeyNotFoundException.
                    sortedRmsFormulaLists.Add(dictPhases[formulaParameterID]);
                }
            }

            this.m_TrendsFamilyDataDO.Handlers.AddRange(sortedRmsFormulaLists);

            // RPM handlers come last, in the order the parameter query returned them.
            foreach (var trendHandlerDO in handlerFormulaLists)
            {
                this.m_TrendsFamilyDataDO.Handlers.Add(trendHandlerDO);
            }

            // Built only after Handlers has its final order, so each stored index matches the
            // position used by TEMP_VALUES, BAD_INDEX and TrendDataDO.Indexes.
            for (int i = 0; i < this.m_TrendsFamilyDataDO.Handlers.Count; i++)
            {
                dictParameters.Add(this.m_TrendsFamilyDataDO.Handlers[i].Parameter.Identifier, i);
            }

            /*
             * Формируем TrendFamilyDataDO.Data
            */
            this.m_sqlSelectValues.Parameters["BeginDateTime"].Value = (this.m_BeginDateTime != DateTime.MinValue) ? this.m_BeginDateTime : new DateTime(1753, 1, 1);
            // DateTime.MaxValue falls outside the SQL datetime range, so 9999-12-31 is sent
            // instead. Values later on that last day are still covered only up to midnight.
            this.m_sqlSelectValues.Parameters["EndDateTime"].Value = (this.m_EndDateTime != DateTime.MaxValue) ? this.m_EndDateTime : new DateTime(9999, 12, 31);

            // Rows come sorted by event time and then event ID; each change of event ID ends one
            // TrendDataDO and starts the next.
            using (SqlDataReader reader = this.m_sqlSelectValues.ExecuteReader())
            {
                // Starts with no current event, so the first row always opens a TrendDataDO.
                Guid eventID = Guid.Empty;
                TrendDataDO trendDataDO = null;
                // Both arrays have one slot per handler and are reused for every event; they are
                // cleared each time a new event starts.
                Single[] TEMP_VALUES = new Single[this.m_TrendsFamilyDataDO.Handlers.Count];
                Boolean[] BAD_INDEX = new Boolean[this.m_TrendsFamilyDataDO.Handlers.Count];
                Int32 paramCount = 0;
                // Data is emptied so that running again never adds to results from an earlier run.
                this.m_TrendsFamilyDataDO.Data.Clear();

                // Each row holds one value of one parameter in one event; frequency rows and the
                // point's own parameter rows are merged by the UNION.
                while (reader.Read())
                {
                    DateTime eventTime = reader.GetDateTime((Int32)ValueIndexes.EventTime);
                    Guid currentEventID = reader.GetGuid((Int32)ValueIndexes.EventID);
                    Guid parameterSettingID = reader.GetGuid((Int32)ValueIndexes.ParameterSettingID);
                    // The frequency part of the query stores values as REAL, so GetFloat reads
                    // both kinds of row the same way.
                    float value = reader.GetFloat((Int32)ValueIndexes.Value);

                    // Grouping relies on rows of the same event coming one after another. The
                    // final SELECT is ordered by event time and event ID, which keeps them
                    // together.
                    if (eventID != currentEventID)
                    {
                        // Nothing is stored before the first event, because there is no earlier
                        // object to fill yet.
                        if (trendDataDO != null)
                        {
                            /*
                             * Началось новое событие: значения предыдущего события переносятся из TEMP_VALUES в его объект TrendDataDO.
                            */
                            StoreTempArrayValuesToTrendDataDO(trendDataDO, TEMP_VALUES, BAD_INDEX, this.m_TrendsFamilyDataDO.Handlers.Count, paramCount);
                        }

                        /*
                         * Создается очередной trendDataDO, который заполняется для всех соответствующих (т.е. имеющих одинаковый eventID)
                         * параметров.
                         * Также обнуляются флаги BAD_INDEX и значения TEMP_VALUES. 
                         * BAD_INDEX[i] == false означает, что нет значения для i-го handler.
                         * BAD_INDEX[i] == true означает, что в TEMP_VALUES[i] записано значение i-го handler.
                        */
                        trendDataDO = new TrendDataDO();
                        // The TrendDataDO is added to Data when its event starts and is filled
                        // only when the next event starts or the reader ends. A row whose
                        // parameter has no handler still creates an event entry.
                        trendDataDO.TimeStamp = eventTime;
                        trendDataDO.EventID = currentEventID;
                        this.m_TrendsFamilyDataDO.Data.Add(trendDataDO);

                        // Clearing resets every flag to false and every value to 0, so nothing
                        // from the previous event carries over.
                        Array.Clear(TEMP_VALUES, 0, TEMP_VALUES.Length);
                        Array.Clear(BAD_INDEX, 0, BAD_INDEX.Length);
                        // paramCount counts handlers with a value in the current event;
                        // StoreTempArrayValuesToTrendDataDO uses it to choose the dense or sparse
                        // form.
                        paramCount = 0;
                        eventID = currentEventID;
                    }

                    Int32 handlerIndex;
                    /*
                     * В случае, если данный handler создавался, записываем значение value в массив TEMP_VALUES.
                    */
                    if (dictParameters.TryGetValue(parameterSettingID, out handlerIndex))
                    {
                        // Only the first value for a handler in an event is kept. A later row for
                        // the same parameter in the same event, such as one with a different
                        // PARAM_VALUE_ID, is ignored and does not add to paramCount.
                        if (!BAD_INDEX[handlerIndex])
                        {
                            BAD_INDEX[handlerIndex] = true;
                            ++paramCount;
                            TEMP_VALUES[handlerIndex] = value;
                        }
                    }
                }

                /*
                 * После выхода из цикла reader.Read нужно обработать последний trendDataDO
                */
                if (trendDataDO != null)
                {
                    // Stores the last event, which no change of event ID inside the loop could
                    // trigger.
                    StoreTempArrayValuesToTrendDataDO(trendDataDO, TEMP_VALUES, BAD_INDEX, this.m_TrendsFamilyDataDO.Handlers.Count, paramCount);
                }

                /*
                 * TrendFamilyDataDO.Data сформирован. Необходимо пройтись по TrendFamilyDataDO.Data и посчитать 
                 * количество значений для каждого TrendHandlerDO с учетом TrendDataDO.Indexes
                */
                foreach (TrendDataDO trendFamilyDataDO in this.m_TrendsFamilyDataDO.Data)
                {
                    // A dense entry counts once for every handler; a sparse entry counts only for
                    // the positions it lists. Example: three handlers, one dense event and one
                    // sparse event with Indexes [0, 2] give counts 2, 1, 2.
                    if (trendFamilyDataDO.Indexes == null)
                    {
                        foreach (TrendHandlerDO trendHandler in this.m_TrendsFamilyDataDO.Handlers)
                        {
                            ++trendHandler.TrendValueCount;
                        }
                    }
                    else
                    {
                        // Each index is a position in Handlers, because
                        // StoreTempArrayValuesToTrendDataDO recorded positions from the same
                        // ordering.
                        foreach (Int16 trendFamilyIndex in trendFamilyDataDO.Indexes)
                        {
                            ++this.m_TrendsFamilyDataDO.Handlers[trendFamilyIndex].TrendValueCount;
                        }
                    }

                }
            }
        }
        #endregion Operation methods
    }
}
