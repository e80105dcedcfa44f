/*
 * Builds the trend data for one measurement point and channel of a machine. DoExecute first
 * prepares four SQL commands on the inherited connection. It then requires exactly one row in
 * TORTPOINT_MACHINE_LINKS for the machine and point, and throws a VDSrvException otherwise. After
 * that, CreateTrendsFamilyDO reads the point description, then one handler per parameter setting,
 * then one data row per measurement event, whose values are laid out by handler position. The
 * commands are disposed in a finally block whatever the outcome, and GetResult hands back the
 * TrendsFamilyDataDO that the constructor created and the run filled.
 */
using System;
using Interfaces = Zenledor.VDEConnectivity;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using VDE = Zenledor.VDECommon;
using VF = Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
	internal class GetORTPointParameterTrendsOperation : BaseOperation
	{
        /// <summary>
        /// Column ordinals of the m_sqlSelectParameters result, 21 in all, from 0 to 20. They must
        /// follow the SELECT list of both UNION branches exactly, so reordering or adding a column
        /// there means updating this enum.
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
        };

        /// <summary>
        /// Column ordinals of the m_sqlSelectPointInfo result: point number, direction symbol and
        /// suffix, in SELECT order.
        /// </summary>
        private enum PointInfoIndexes : int
        {
            PointNumber = 0,
            DirectionTypeSymbol,
            Suffix
        };

        /// <summary>
        /// Column ordinals of the m_sqlSelectValues result. The reader reads only the first four;
        /// PARAM_VALUE_ID is selected but never read.
        /// </summary>
        private enum ValueIndexes : int
        {
            EventTime = 0,
            EventID,
            ParameterSettingID,
            Value,
            ParamValueID
        };
        
        private readonly Guid m_MachineID;
        private readonly Guid m_PointID;
        private readonly Guid m_ChannelSettingID;
        /// <summary>
        /// DateTime.MinValue means no lower bound: the EVENT_TIME&gt;= condition and its parameter
        /// are then left out of the values query.
        /// </summary>
        private readonly DateTime m_BeginDateTime;
        /// <summary>
        /// DateTime.MaxValue means no upper bound: the EVENT_TIME&lt;= condition and its parameter
        /// are then left out.
        /// </summary>
        private readonly DateTime m_EndDateTime;
        /// <summary>
        /// Result object, created in the constructor and filled by CreateTrendsFamilyDO. Before a
        /// successful DoExecute it carries only the three identifiers.
        /// </summary>
        private readonly Interfaces.TrendsFamilyDataDO m_TrendsFamilyDataDO;
        /// <summary>
        /// The four commands exist only between CreateSQLs and DisposeSQLs inside one DoExecute
        /// call. After disposal they are not reset to null.
        /// </summary>
        private SqlCommand m_sqlPointIsORTPoint;
        private SqlCommand m_sqlSelectPointInfo;
        private SqlCommand m_sqlSelectParameters;
        private SqlCommand m_sqlSelectValues;

		public GetORTPointParameterTrendsOperation(BaseOperation parentOperation, 
                                                   IDCObject_MainProperties contextObject, 
                                                   Guid machineID,
                                                   Guid pointID,
                                                   Guid channelSettingID,
                                                   DateTime beginDateTime,
                                                   DateTime endDateTime)
			: base(parentOperation, contextObject)				 
		{
			m_OperationName = ResourceLoaderStr.GetString("GetORTPointParameterTrendsOperation");
			m_OperationAction = OperationActionType.DataRead;

            // Registers the operation as a read that asks for a read block and requires R rights.
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;

            m_UseSQL = true;

            m_MachineID = machineID;
            m_PointID = pointID;
            m_ChannelSettingID = channelSettingID;
            m_BeginDateTime = beginDateTime;
            m_EndDateTime = endDateTime;

            // FamilyId takes the point ID and SubFamilyId the channel setting ID, so the result
            // identifies itself by machine, point and channel.
            m_TrendsFamilyDataDO        = new Interfaces.TrendsFamilyDataDO();
            m_TrendsFamilyDataDO.MachineId    = machineID;
            m_TrendsFamilyDataDO.FamilyId     = pointID;
            m_TrendsFamilyDataDO.SubFamilyId  = channelSettingID;          
		}

		public override void DoExecute()
		{
            try
            {
                // Must run first, because PointIsORTPoint and CreateTrendsFamilyDO both execute
                // the prepared commands.
                CreateSQLs();

                // проверяем, что это ОРТ - точка
                if (!this.PointIsORTPoint())
                {
                    string sCanNotMake = ResourceLoaderStr.GetString("GetORTPointParameterTrendsOperation_CannotMakeDataObject");
                    string sPointIsNotORTPoint = ResourceLoaderStr.GetString("GetORTPointParameterTrendsOperation_PointIsNotORTPoint");
                    string sUserExplanation = "";
                    string sOperationName = m_OperationName;

                    // The error is built from the client name, database name, operation name and
                    // the two resource strings, with code 0 and an empty user explanation. It
                    // leaves through the finally block, so the commands are still disposed.
                    VF.VDSrvException ex = new VF.VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName, m_OperationName,
                        VF.MessageType.Error, 0, sOperationName, sCanNotMake, sPointIsNotORTPoint, sUserExplanation, VF.ReportType.ReportAndSendToServer,
                        VF.DetailType.DetailsAvailable);
                    throw ex;
                }

                // Runs only when the link check passed, so the result is never filled for a point
                // that is not linked to the machine.
                this.CreateTrendsFamilyDO();
            }
            finally
            {
                this.DisposeSQLs();
            }
        }

        /// <summary>
        /// Always returns true and the same object. If DoExecute threw part way, the object holds
        /// whatever state it had reached.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_TrendsFamilyDataDO;

            return true;
        }

        /// <summary>
        /// Creates four commands on m_SQLConnection, each with typed parameters, and calls Prepare
        /// on each. The values query text depends on whether the date bounds are set, so its
        /// parameter list is built under the same conditions.
        /// </summary>
        private void CreateSQLs()
        {
            // Counts link rows for the machine and point pair. PointIsORTPoint accepts only a
            // count of exactly one.
            m_sqlPointIsORTPoint =
                    new SqlCommand(@"

                SELECT 
	                COUNT(*)
                FROM
	                TORTPOINT_MACHINE_LINKS
                WHERE
	                MACHINE_ID=@MachineID AND 
                    POINT_ID=@PointID",
                m_SQLConnection);

            // In SqlClient a CommandTimeout of 0 means the command waits with no limit. The same
            // setting is used on all four commands.
            m_sqlPointIsORTPoint.CommandTimeout = 0;
            m_sqlPointIsORTPoint.Parameters.Add(
                new SqlParameter("MachineID", System.Data.SqlDbType.UniqueIdentifier));
            m_sqlPointIsORTPoint.Parameters.Add(
                new SqlParameter("PointID", System.Data.SqlDbType.UniqueIdentifier));
            m_sqlPointIsORTPoint.Prepare();

            // Returns point number, direction symbol and suffix for the given point. The channel
            // setting must belong to that point's setting. Only the first row is read.
            m_sqlSelectPointInfo =
                new SqlCommand(@"

                SELECT
	                P.POINT_NUMBER, DT.DIRECTION_TYPE_SYMBOL, PNTS.SUFFIX
                FROM
	                TPOINT P
		                JOIN TPOINT_SETTINGS PNTS ON P.POINT_SETTING_ID=PNTS.POINT_SETTING_ID
		                JOIN TCHANNEL_SETTINGS CS ON P.POINT_SETTING_ID=CS.POINT_SETTING_ID
		                JOIN TDIRECTION_TYPES DT ON CS.DIRECTION_TYPE_ID=DT.DIRECTION_TYPE_ID
                WHERE
	                P.POINT_ID=@PointID AND
	                CS.CHANNEL_SETTING_ID=@ChannelSettingID",
                m_SQLConnection);

            m_sqlSelectPointInfo.CommandTimeout = 0;
            m_sqlSelectPointInfo.Parameters.Add(
                new SqlParameter("PointID", System.Data.SqlDbType.UniqueIdentifier));
            m_sqlSelectPointInfo.Parameters.Add(
                new SqlParameter("ChannelSettingID", System.Data.SqlDbType.UniqueIdentifier));
            m_sqlSelectPointInfo.Prepare();

            // The first branch picks measured parameters of the listed value types that are the
            // destination of a machine link whose source parameter is linked to the channel. The
            // second branch picks formula parameters linked to the channel directly. In both
            // branches the child columns come from a parameter that PS feeds through a machine
            // link, and the region levels come from that child. Because these are left joins, the
            // child and region columns are NULL when no link exists. One parameter yields one row
            // per child, and ORDER BY keeps those rows adjacent for the grouping in
            // CreateTrendsFamilyDO.
            m_sqlSelectParameters =
                    new SqlCommand(@"

                SELECT 
	                PS.ORDER_ID, PS.PARAMETER_SETTING_ID, PS.NAME, PS.VALUE_TYPE_ID, PS.SIGNAL_TYPE_ID,
	                PS.UNIT_TYPE_ID, PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, PS.IS_CALCULATED, PS.COMMENT,
	                PS2.PARAMETER_SETTING_ID AS CHILD_PARAMETER_SETTING_ID, PS2.VALUE_TYPE_ID AS CHILD_VALUE_TYPE_ID,
	                RS.HIGH_ALARM_LEVEL, RS.HAVE_HIGH_ALARM_LEVEL, RS.HIGH_WARNING_LEVEL, 
                    RS.HAVE_HIGH_WARNING_LEVEL, RS.LOW_ALARM_LEVEL, RS.HAVE_LOW_ALARM_LEVEL, 
                    RS.LOW_WARNING_LEVEL, RS.HAVE_LOW_WARNING_LEVEL, RS.PARAM_REGION_TYPE_ID
                FROM 
	                TPARAMETER_SETTINGS PS	
		                JOIN TPARAMS_IN_MACHINE_LINKS PIML1 ON PS.PARAMETER_SETTING_ID=PIML1.DST_PARAMETER_SETTING_ID
		                JOIN TPARAMETER_SETTINGS PS1 ON PIML1.SRC_PARAMETER_SETTING_ID=PS1.PARAMETER_SETTING_ID		
		                JOIN TCHANNEL_PARAMETER_LINKS CPL ON PS1.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
		                LEFT OUTER JOIN TPARAMS_IN_MACHINE_LINKS PIML2 ON PS.PARAMETER_SETTING_ID=PIML2.SRC_PARAMETER_SETTING_ID
		                LEFT OUTER JOIN TPARAMETER_SETTINGS PS2 ON PIML2.DST_PARAMETER_SETTING_ID=PS2.PARAMETER_SETTING_ID
		                LEFT OUTER JOIN TREGION_SETTINGS RS ON PS2.PARAMETER_SETTING_ID=RS.PARAMETER_SETTING_ID
                WHERE
	                CPL.CHANNEL_SETTING_ID=@ChannelSettingID AND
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
                SELECT
	                PS.ORDER_ID, PS.PARAMETER_SETTING_ID, PS.NAME, PS.VALUE_TYPE_ID, PS.SIGNAL_TYPE_ID,
	                PS.UNIT_TYPE_ID, PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, PS.IS_CALCULATED, PS.COMMENT,
	                PS1.PARAMETER_SETTING_ID AS CHILD_PARAMETER_SETTING_ID, PS1.VALUE_TYPE_ID AS CHILD_VALUE_TYPE_ID,
	                RS.HIGH_ALARM_LEVEL, RS.HAVE_HIGH_ALARM_LEVEL, RS.HIGH_WARNING_LEVEL, 
                    RS.HAVE_HIGH_WARNING_LEVEL, RS.LOW_ALARM_LEVEL, RS.HAVE_LOW_ALARM_LEVEL, 
                    RS.LOW_WARNING_LEVEL, RS.HAVE_LOW_WARNING_LEVEL, RS.PARAM_REGION_TYPE_ID
                FROM 
	                TPARAMETER_SETTINGS PS	
		                JOIN TCHANNEL_PARAMETER_LINKS CPL ON PS.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
		                LEFT OUTER JOIN TPARAMS_IN_MACHINE_LINKS PIML ON PS.PARAMETER_SETTING_ID=PIML.SRC_PARAMETER_SETTING_ID
		                LEFT OUTER JOIN TPARAMETER_SETTINGS PS1 ON PIML.DST_PARAMETER_SETTING_ID=PS1.PARAMETER_SETTING_ID
		                LEFT OUTER JOIN TREGION_SETTINGS RS ON PS1.PARAMETER_SETTING_ID=RS.PARAMETER_SETTING_ID
                WHERE
	                CPL.CHANNEL_SETTING_ID=@ChannelSettingID AND
                    PS.VALUE_TYPE_ID = 12       -- ValueTypeFormula

                ORDER BY ORDER_ID, PARAMETER_SETTING_ID",
                m_SQLConnection);

            m_sqlSelectParameters.CommandTimeout = 0;
            m_sqlSelectParameters.Parameters.Add(
                new SqlParameter("ChannelSettingID", System.Data.SqlDbType.UniqueIdentifier));
            m_sqlSelectParameters.Prepare();

            // Returns one row per stored value of a measurement event of the machine, point and
            // channel. The ordering appended below makes all rows of one event consecutive and
            // sorts them by time, which the per-event grouping in CreateTrendsFamilyDO depends on.
            string strSQLSelectValues =
                    @"

                SELECT
	                ME.EVENT_TIME, ME.MACHINE_EVENT_ID, M.PARAMETER_SETTING_ID, PV.VALUE, PV.PARAM_VALUE_ID
                FROM
	                TPARAM_VALUES PV
		                JOIN TMEASUREMENTS M ON PV.MEASUREMENT_ID=M.MEASUREMENT_ID
		                JOIN TMACHINE_EVENTS ME ON M.MACHINE_EVENT_ID=ME.MACHINE_EVENT_ID
		                JOIN TPARAMETER_SETTINGS PS ON M.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
                WHERE
	                ME.TYPE_EVENT_ID=@TypeEventID AND
	                ME.MACHINE_ID=@MachineID AND
	                M.POINT_ID=@PointID AND
	                M.CHANNEL_SETTING_ID=@ChannelSettingID";

            //Если установлена дата/время начала периода, то добавляем соответствующее условие
            if (m_BeginDateTime != DateTime.MinValue)
            {
                strSQLSelectValues += @" AND ME.EVENT_TIME>=@BeginDateTime";
            }
            //Если установлена дата/время окончания периода, то добавляем соответствующее условие
            if (m_EndDateTime != DateTime.MaxValue)
            {
                strSQLSelectValues += @" AND ME.EVENT_TIME<=@EndDateTime";
            }

            // The ORDER BY is appended after the optional date conditions so that the WHERE clause
            // stays complete before it.
            strSQLSelectValues += @" 

                ORDER BY 
                    ME.EVENT_TIME, ME.MACHINE_EVENT_ID, M.PARAMETER_SETTING_ID";

            m_sqlSelectValues = new SqlCommand(strSQLSelectValues, m_SQLConnection);

            m_sqlSelectValues.CommandTimeout = 0;
            m_sqlSelectValues.Parameters.Add(
                new SqlParameter("TypeEventID", System.Data.SqlDbType.Int));
            m_sqlSelectValues.Parameters.Add(
                new SqlParameter("MachineID", System.Data.SqlDbType.UniqueIdentifier));
            m_sqlSelectValues.Parameters.Add(
                new SqlParameter("PointID", System.Data.SqlDbType.UniqueIdentifier));
            m_sqlSelectValues.Parameters.Add(
                new SqlParameter("ChannelSettingID", System.Data.SqlDbType.UniqueIdentifier));
            // These parameters are added under the same sentinel checks that added their
            // conditions to the text, and CreateTrendsFamilyDO binds them under the same checks
            // again. All three places must change together. Because the type is
            // SqlDbType.DateTime, bound values must fall in the SQL Server datetime range, which
            // starts in 1753.
            if (m_BeginDateTime != DateTime.MinValue)
            {
                m_sqlSelectValues.Parameters.Add(
                    new SqlParameter("BeginDateTime", System.Data.SqlDbType.DateTime));
            }
            if (m_EndDateTime != DateTime.MaxValue)
            {
                m_sqlSelectValues.Parameters.Add(
                    new SqlParameter("EndDateTime", System.Data.SqlDbType.DateTime));
            }

            m_sqlSelectValues.Prepare();
        }

        /// <summary>
        /// Each command is checked for null because CreateSQLs can throw part way, which leaves the
        /// later fields unassigned.
        /// </summary>
        private void DisposeSQLs()
        {
            if (m_sqlPointIsORTPoint != null)
            {
                m_sqlPointIsORTPoint.Dispose();
            }
            if (m_sqlSelectPointInfo != null)
            {
                m_sqlSelectPointInfo.Dispose();
            }
            if (m_sqlSelectParameters != null)
            {
                m_sqlSelectParameters.Dispose();
            }
            if (m_sqlSelectValues != null)
            {
                m_sqlSelectValues.Dispose();
            }
        }

        /// <summary>
        /// COUNT(*) comes back as an int, so the cast holds. Zero links, or duplicate links such as
        /// two rows, both give false.
        /// </summary>
        private bool PointIsORTPoint()
        {
            // присоединяем текущие данные в параметры запроса
            m_sqlPointIsORTPoint.Parameters["MachineID"].Value = m_MachineID;
            m_sqlPointIsORTPoint.Parameters["PointID"].Value = m_PointID;

            // выполняем запрос
            int retVal = (int)m_sqlPointIsORTPoint.ExecuteScalar();

            return (retVal == 1);
        }

        /// <summary>
        /// Copies one event's scratch arrays into trendDataDO. When every handler received a value,
        /// Values takes all slots in handler order and Indexes is set to null, which later code
        /// reads as all handlers. Otherwise only the marked slots are stored, in ascending handler
        /// order, and each is paired with its handler index. For example, with three handlers and
        /// only slots 0 and 2 set, Values becomes v0 and v2 and Indexes becomes 0 and 2.
        /// </summary>
        private static void StoreTempArrayValuesToTrendDataDO(Interfaces.TrendDataDO trendDataDO, float[] aValues, bool[] aIndexes, int nHandlerCount, int nParamCount)
        {
            // Existing contents are cleared first, so the call replaces rather than appends.
            trendDataDO.Values.Clear();
            if (trendDataDO.Indexes != null)
            {
                trendDataDO.Indexes.Clear();
            }
            if (nParamCount == nHandlerCount)
            {
                trendDataDO.Values.AddRange(aValues);
                trendDataDO.Indexes = null;
            }
            else
            {
                // An existing Indexes list is reused once cleared. A new one is created only when
                // it is null.
                if (trendDataDO.Indexes == null)
                {
                    trendDataDO.Indexes = new List<Int16>();
                }
                for (Int16 i = 0; i < nHandlerCount; i++)
                {
                    if (aIndexes[i])
                    {
                        trendDataDO.Values.Add(aValues[i]);
                        trendDataDO.Indexes.Add(i);
                    }
                }
            }
        }

        /// <summary>
        /// Runs three readers one after another: point description, then handlers, then values.
        /// Each reader is closed in a finally block before the next command runs. Handler positions
        /// in Handlers become the slot numbers that the value phase writes into.
        /// </summary>
        private void CreateTrendsFamilyDO()
        {
            // Maps a parameter setting ID to its position in Handlers. It is filled after the
            // handler phase and used to place each value row.
            SortedDictionary<Guid, int> sdictParamIdWithIndex = new SortedDictionary<Guid, int>();

            // These defaults remain and go into MakeParamName when the point info query returns no
            // row.
            int nPointNumber = 0;
            string sDirectionTypeSymbol = "";
            string sSuffix = "";

            // присоединяем текущие данные в параметры запроса (информация о точке)
            m_sqlSelectPointInfo.Parameters["PointID"].Value = m_PointID;
            m_sqlSelectPointInfo.Parameters["ChannelSettingID"].Value = m_ChannelSettingID;

            // выполняем запрос (информация о точке)
            SqlDataReader sqlPointInfoDataReader = m_sqlSelectPointInfo.ExecuteReader();
            try
            {
                // выбираем информацию о точке
                if (sqlPointInfoDataReader.Read())
                {
                    nPointNumber = sqlPointInfoDataReader.GetInt32((int)PointInfoIndexes.PointNumber);
                    sDirectionTypeSymbol = sqlPointInfoDataReader.GetString((int)PointInfoIndexes.DirectionTypeSymbol);
                    sSuffix = sqlPointInfoDataReader.GetString((int)PointInfoIndexes.Suffix);
                }
            }
            finally
            {
                // The reader must be closed before the next ExecuteReader, because without MARS a
                // SqlConnection allows only one open reader at a time.
                sqlPointInfoDataReader.Close();
                sqlPointInfoDataReader.Dispose();
            }
            // (информация о точке)

            // присоединяем текущие данные в параметры запроса (параметры измерений)
            m_sqlSelectParameters.Parameters["ChannelSettingID"].Value = m_ChannelSettingID;

            // выполняем запрос (параметры измерений)
            SqlDataReader sqlParametersDataReader = m_sqlSelectParameters.ExecuteReader();
            try
            {
                // выбираем параметры
                Guid guidOldParameterSettingID = Guid.Empty;
                Interfaces.TrendHandlerDO trendHandlerDO = null;

                // Cleared so that a repeated run does not append to handlers from an earlier run.
                m_TrendsFamilyDataDO.Handlers.Clear();

                while (sqlParametersDataReader.Read())
                {
                    // These are reset on every row, so region values read for one row cannot carry
                    // over to the next.
                    Zenledor.DomainObjects.ValueTypes valueTypeChild = Zenledor.DomainObjects.ValueTypes.None;
                    float fltHighAlarmLevel = 0f;
                    bool bnHaveHighAlarmLevel = false;
                    float fltHighWarningLevel = 0f;
                    bool bnHaveHighWarningLevel = false;
                    float fltLowAlarmLevel = 0f;
                    bool bnHaveLowAlarmLevel = false;
                    float fltLowWarningLevel = 0f;
                    bool bnHaveLowWarningLevel = false;
                    Zenledor.DomainObjects.ParamRegionTypes eParamRegionType = Zenledor.DomainObjects.ParamRegionTypes.None;

                    int nOrderId = sqlParametersDataReader.GetInt32((int)ParameterIndexes.OrderID);
                    Guid guidParameterId = sqlParametersDataReader.GetGuid((int)ParameterIndexes.ParameterSettingID);
                    string sParamName = sqlParametersDataReader.GetString((int)ParameterIndexes.Name);
                    Zenledor.DomainObjects.ValueTypes valueParamValueType = (Zenledor.DomainObjects.ValueTypes)sqlParametersDataReader.GetInt32((int)ParameterIndexes.ValueTypeID);
                    Zenledor.DomainObjects.SignalTypes signalParamSignalType = (Zenledor.DomainObjects.SignalTypes)sqlParametersDataReader.GetInt32((int)ParameterIndexes.SignalTypeID);
                    Zenledor.DomainObjects.UnitTypes unitParamUnitType = (Zenledor.DomainObjects.UnitTypes)sqlParametersDataReader.GetInt32((int)ParameterIndexes.UnitTypeID);
                    Zenledor.DomainObjects.DataTypes dataTypesParamDataType = (Zenledor.DomainObjects.DataTypes)sqlParametersDataReader.GetInt32((int)ParameterIndexes.DataTypeID);
                    Zenledor.DomainObjects.DataSizes dataSizeParamDataSize = (Zenledor.DomainObjects.DataSizes)sqlParametersDataReader.GetInt32((int)ParameterIndexes.DataSizeID);
                    // IS_CALCULATED is read as a 16-bit integer, so the column must be smallint.
                    // Any nonzero value counts as true. The HAVE_* flags below are read the same
                    // way.
                    bool bnParamIsCalculated = (sqlParametersDataReader.GetInt16((int)ParameterIndexes.IsCalculated) == 0) ? false : true;
                    string sParamComment = (sqlParametersDataReader.IsDBNull((int)ParameterIndexes.Comment)) ? "" : 
                        sqlParametersDataReader.GetString((int)ParameterIndexes.Comment);

                    // The child ID is NULL when the parameter feeds no other parameter. The value
                    // type and region then stay at None.
                    if (!sqlParametersDataReader.IsDBNull((int)ParameterIndexes.ChildParameterSettingID))
                    {
                        valueTypeChild = (Zenledor.DomainObjects.ValueTypes)sqlParametersDataReader.GetInt32((int)ParameterIndexes.ChildValueTypeID);
                        // Region levels are read only when the child is a formula parameter. The
                        // level columns are read with GetFloat, so they must be real columns.
                        if (valueTypeChild == Zenledor.DomainObjects.ValueTypes.Formula)
                        {
                            fltHighAlarmLevel = sqlParametersDataReader.GetFloat((int)ParameterIndexes.HighAlarmLevel);
                            bnHaveHighAlarmLevel = (sqlParametersDataReader.GetInt16((int)ParameterIndexes.HaveHighAlarmLevel) == 0) ? false : true;
                            fltHighWarningLevel = sqlParametersDataReader.GetFloat((int)ParameterIndexes.HighWarningLevel);
                            bnHaveHighWarningLevel = (sqlParametersDataReader.GetInt16((int)ParameterIndexes.HaveHighWarningLevel) == 0) ? false : true;
                            fltLowAlarmLevel = sqlParametersDataReader.GetFloat((int)ParameterIndexes.LowAlarmLevel);
                            bnHaveLowAlarmLevel = (sqlParametersDataReader.GetInt16((int)ParameterIndexes.HaveLowAlarmLevel) == 0) ? false : true;
                            fltLowWarningLevel = sqlParametersDataReader.GetFloat((int)ParameterIndexes.LowWarningLevel);
                            bnHaveLowWarningLevel = (sqlParametersDataReader.GetInt16((int)ParameterIndexes.HaveLowWarningLevel) == 0) ? false : true;
                            eParamRegionType = (Zenledor.DomainObjects.ParamRegionTypes)sqlParametersDataReader.GetInt32((int)ParameterIndexes.ParamRegionTypeID);
                        }
                    }

                    // A new handler starts only when the parameter ID changes. Further rows for
                    // the same parameter, one per child, can only update its region. For example,
                    // rows P1 with child A, P1 with child B, then P2 give two handlers, P1 and P2.
                    if (guidOldParameterSettingID != guidParameterId)
                    {
                        trendHandlerDO = new Interfaces.TrendHandlerDO();
                        m_TrendsFamilyDataDO.Handlers.Add(trendHandlerDO);

                        trendHandlerDO.Parameter = new Zenledor.DomainObjects.ParameterProperties();
                        trendHandlerDO.Parameter.Comments = sParamComment;
                        trendHandlerDO.Parameter.DataSize = dataSizeParamDataSize;
                        trendHandlerDO.Parameter.DataType = dataTypesParamDataType;
                        trendHandlerDO.Parameter.Identifier = guidParameterId;
                        trendHandlerDO.Parameter.IsCalculated = bnParamIsCalculated;
                        // The display name is composed from the stored name, value and signal
                        // types, and the point description read earlier.
                        trendHandlerDO.Parameter.Name = VDECommon.CommonRoutines.MakeParamName(sParamName, valueParamValueType, signalParamSignalType,
                            nPointNumber, sDirectionTypeSymbol, sSuffix);
                        trendHandlerDO.Parameter.OrderNumer = nOrderId;
                        trendHandlerDO.Parameter.ParameterValueType = valueParamValueType;
                        trendHandlerDO.Parameter.UnitType = unitParamUnitType;

                        trendHandlerDO.SignalType = signalParamSignalType;

                        trendHandlerDO.DIdentifier = new VF.DataIdentifierDO();
                        trendHandlerDO.DIdentifier.MachineId = m_MachineID;
                        trendHandlerDO.DIdentifier.PointId = m_PointID;
                        trendHandlerDO.DIdentifier.ChannelId = m_ChannelSettingID;
                        trendHandlerDO.DIdentifier.ParameterId = guidParameterId;

                        // Every handler gets an empty region object. Levels are copied in only by
                        // rows that pass the check below.
                        trendHandlerDO.ParamRegion = new Zenledor.DomainObjects.ParamRegionProperties();

                        guidOldParameterSettingID = guidParameterId;
                    }

                    // Only a formula child in the slow region supplies levels. If several rows of
                    // one parameter qualify, the last one wins.
                    if (valueTypeChild == Zenledor.DomainObjects.ValueTypes.Formula &&
                            eParamRegionType == Zenledor.DomainObjects.ParamRegionTypes.SlowRegion)
                    {
                        trendHandlerDO.ParamRegion.HighAlarmLevel = fltHighAlarmLevel;
                        trendHandlerDO.ParamRegion.HaveHighAlarmLevel = bnHaveHighAlarmLevel;
                        trendHandlerDO.ParamRegion.HighWarningLevel = fltHighWarningLevel;
                        trendHandlerDO.ParamRegion.HaveHighWarningLevel = bnHaveHighWarningLevel;
                        trendHandlerDO.ParamRegion.LowAlarmLevel = fltLowAlarmLevel;
                        trendHandlerDO.ParamRegion.HaveLowAlarmLevel = bnHaveLowAlarmLevel;
                        trendHandlerDO.ParamRegion.LowWarningLevel = fltLowWarningLevel;
                        trendHandlerDO.ParamRegion.HaveLowWarningLevel = bnHaveLowWarningLevel;
                    }

                }
            }
            finally
            {
                sqlParametersDataReader.Close();
                sqlParametersDataReader.Dispose();
            }
            // (параметры измерений)

            for (int i_Loop = 0; i_Loop < m_TrendsFamilyDataDO.Handlers.Count; ++i_Loop)
            {
                // Each index equals the handler's position in Handlers. Dictionary Add throws on a
                // duplicate key, so one parameter ID must not open two handlers.
                sdictParamIdWithIndex.Add(m_TrendsFamilyDataDO.Handlers[i_Loop].Parameter.Identifier, i_Loop);
            }

            // присоединяем текущие данные в параметры запроса (значения измерений)
            m_sqlSelectValues.Parameters["MachineID"].Value = m_MachineID;
            m_sqlSelectValues.Parameters["PointID"].Value = m_PointID;
            m_sqlSelectValues.Parameters["ChannelSettingID"].Value = m_ChannelSettingID;
            // Restricts the values to measurement events.
            m_sqlSelectValues.Parameters["TypeEventID"].Value = (int)Zenledor.DomainObjects.MachineEventTypes.Measurement;
            // Binding mirrors the conditions in CreateSQLs. A parameter that exists but is left
            // unbound would make the command fail.
            if (m_BeginDateTime != DateTime.MinValue)
            {
                m_sqlSelectValues.Parameters["BeginDateTime"].Value = m_BeginDateTime;
            }
            if (m_EndDateTime != DateTime.MaxValue)
            {
                m_sqlSelectValues.Parameters["EndDateTime"].Value = m_EndDateTime;
            }

            // выполняем запрос (значения измерений)
            sqlParametersDataReader = m_sqlSelectValues.ExecuteReader();
            try
            {
                // выбираем значения
                Guid guidOldMachineID = Guid.Empty;
                Interfaces.TrendDataDO trendDataDO = null;
                // Scratch arrays with one slot per handler, reused for every event. aValues holds
                // the values and aIndexes marks which slots the current event filled.
                float[] aValues = new float[m_TrendsFamilyDataDO.Handlers.Count];
                bool[] aIndexes = new bool[m_TrendsFamilyDataDO.Handlers.Count];
                int nParamCount = 0;

                // Cleared so that a repeated run does not append to data rows from an earlier run.
                m_TrendsFamilyDataDO.Data.Clear();

                while (sqlParametersDataReader.Read())
                {
                    DateTime dtTimeStamp = sqlParametersDataReader.GetDateTime((int)ValueIndexes.EventTime);
                    Guid guidMachineEvent = sqlParametersDataReader.GetGuid((int)ValueIndexes.EventID);
                    Guid guidParameterId = sqlParametersDataReader.GetGuid((int)ValueIndexes.ParameterSettingID);
                    float fltValue = sqlParametersDataReader.GetFloat((int)ValueIndexes.Value);

                    // A new event ID means the previous event is complete. Its arrays are flushed
                    // into its TrendDataDO before being reset. The timestamp comes from the first
                    // row of the new event.
                    if (guidOldMachineID != guidMachineEvent)
                    {
                        if (trendDataDO != null)
                        {
                            StoreTempArrayValuesToTrendDataDO(trendDataDO, aValues, aIndexes, 
                                m_TrendsFamilyDataDO.Handlers.Count, nParamCount);
                        }

                        trendDataDO = new Interfaces.TrendDataDO();
                        trendDataDO.TimeStamp = dtTimeStamp;
                        m_TrendsFamilyDataDO.Data.Add(trendDataDO);

                        // Both arrays and the count are reset so that values from the previous
                        // event do not leak into this one.
                        System.Array.Clear(aValues, 0, aValues.Length);
                        System.Array.Clear(aIndexes, 0, aIndexes.Length);
                        nParamCount = 0;

                        guidOldMachineID = guidMachineEvent;
                    }

                    int nIndex;
                    // Rows for parameters without a handler are skipped. Their event still gets a
                    // data row, which may end up with empty Values and Indexes.
                    if (sdictParamIdWithIndex.TryGetValue(guidParameterId, out nIndex))
                    {
                        // Each slot is counted once, so nParamCount never exceeds the handler
                        // count. A repeated parameter within one event overwrites the value
                        // without counting again. For example, with three handlers and rows P1,
                        // P1, P3, the count is 2, slot 0 holds the second P1 value, and the row is
                        // stored sparsely as 0 and 2.
                        if (!aIndexes[nIndex])
                        {
                            aIndexes[nIndex] = true;
                            ++nParamCount;
                        }
                        aValues[nIndex] = fltValue;
                    }
                }

                // The loop flushes only when the event changes, so the last event is stored here.
                // With no value rows, Data stays empty.
                if (trendDataDO != null)
                {
                    StoreTempArrayValuesToTrendDataDO(trendDataDO, aValues, aIndexes, 
                        m_TrendsFamilyDataDO.Handlers.Count, nParamCount);                    
                }

                // Counts the values each handler received. A row with null Indexes adds one to
                // every handler, and a sparse row adds one to each listed index. For example, a
                // full row over three handlers followed by a row with Indexes 0 and 2 gives counts
                // of 2, 1 and 2.
                foreach (Interfaces.TrendDataDO trend in m_TrendsFamilyDataDO.Data)
                {
                    if (trend.Indexes == null)
                    {
                        foreach (Interfaces.TrendHandlerDO handler in m_TrendsFamilyDataDO.Handlers)
                        {
                            handler.TrendValueCount = handler.TrendValueCount + 1;
                        }
                    }
                    else
                    {
                        foreach (Int16 currIndex in trend.Indexes)
                        {
                            m_TrendsFamilyDataDO.Handlers[currIndex].TrendValueCount = 
                                m_TrendsFamilyDataDO.Handlers[currIndex].TrendValueCount + 1;
                        }
                    }
                }
            }
            finally
            {
                sqlParametersDataReader.Close();
                sqlParametersDataReader.Dispose();
            }
            // (значения измерений)
        }
	}
}
