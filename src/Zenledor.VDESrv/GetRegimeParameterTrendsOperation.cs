/*
 * Builds a TrendsFamilyDataDO of regime-parameter trends for one machine, optionally limited to
 * one point and to a time range. DoExecute prepares two SQL commands, then CreateTrendsFamilyDO
 * runs them in turn. The first query yields one TrendHandlerDO per RPM or regime parameter
 * setting. The second reads regime-event values and groups them by machine event into one
 * TrendDataDO per event, storing values either for every handler in handler order or for some
 * handlers together with their positions. Each handler finally gets the count of events that hold
 * a value for it, and the commands are disposed in DoExecute's finally block.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDECommon;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv
{   
    /// <summary>
    /// Represents GetRegimeParameterTrends operation
    /// </summary>
    class GetRegimeParameterTrendsOperation : BaseOperation
    {
        #region ParameterIndexes

        /// <summary>
        /// Column ordinals of the parameter query. The order must match that query's SELECT list
        /// exactly, because rows are read by position.
        /// </summary>
        private enum ParameterIndexes : int
        {
            PointID = 0,
            ChannelSettingID,
            ParameterSettingID,
            OrderID,
            Name,
            Suffix,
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
        }

        #endregion

        #region ValueIndexes

        /// <summary>
        /// Column ordinals of the value query, in the same order as its SELECT list.
        /// </summary>
        private enum ValueIndexes : int
        {
            EventTime = 0,
            EventID,
            ParameterSettingID,
            Value,
            ParamValueID
        }

        #endregion        

        #region privates

        private Guid                   m_MachineID;
        /// <summary>
        /// Guid.Empty means no point filter, so every point of the machine is included.
        /// </summary>
        private Guid                   m_PointID;
        /// <summary>
        /// DateTime.MinValue for the begin and DateTime.MaxValue for the end mean that bound is
        /// open, and no time condition is added for it.
        /// </summary>
        private DateTime               m_BeginDateTime;
        private DateTime               m_EndDateTime;

        /// <summary>
        /// TrendsFamilyDataDO, that contains all requested parameters for handler
        /// </summary>
        private TrendsFamilyDataDO     m_TrendsFamilyDataDO;

        /// <summary>
        /// Both commands are created by CreateSQLs and disposed by DisposeSQLs, and are used only
        /// between those two calls.
        /// </summary>
        private SqlCommand             m_sqlSelectParameters;
        private SqlCommand             m_sqlSelectValues;

        #endregion

        #region constructor/destructor

        /// <summary>
        /// GetRegimeParameterTrendsOperation constructor
        /// </summary>
        /// <param name="parentOperation">Parent - (can not be null) *should be CreateSessionOperation*</param>
        /// <param name="contextObject">Contextual DatabaseObject - must be Database</param>
        /// <param name="pointID">Point ID.</param>
        /// <param name="machineID">Machine ID.</param>
        /// <param name="beginDateTime">DateTime begin</param>
        /// <param name="endDateTime">DateTime end</param>
        public GetRegimeParameterTrendsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineID, Guid pointID, DateTime beginDateTime, DateTime endDateTime) : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetRegimeParameterTrendsOperation");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;
            m_MachineID = machineID;
            m_PointID = pointID;
            m_BeginDateTime = beginDateTime;
            m_EndDateTime = endDateTime;
            // The result object is created here with the machine id and with the point id as
            // FamilyId. As a result, GetResult returns a non-null object even if DoExecute fails
            // part way.
            m_TrendsFamilyDataDO                   = new TrendsFamilyDataDO();
            m_TrendsFamilyDataDO.MachineId         = machineID;
            m_TrendsFamilyDataDO.FamilyId          = pointID;
            m_TrendsFamilyDataDO.SubFamilyId       = Guid.Empty;
        }

        #endregion

        #region DoExecute

        /// <summary>
        /// Operation code
        /// </summary>
        public override void DoExecute()
        {
            try
            {
                // CreateSQLs must run first, because CreateTrendsFamilyDO assigns values to the
                // parameters of the commands it builds.
                CreateSQLs();
                CreateTrendsFamilyDO();
            }
            finally
            {
                DisposeSQLs();
            }
        }


        #endregion

        #region GetResult

        /// <summary>
        /// TrendsFamilyDataDO
        /// </summary>
        /// <param name="Result">Out TrendsFamilyDataDO</param>
        /// <returns>true</returns>
        public override bool GetResult(out object Result)
        {
            Result = m_TrendsFamilyDataDO;
            // Always returns true. A family with no handlers or no data entries is a valid result.
            return true;
        }

        #endregion

        #region tools routines
        /// <summary>
        /// Create SQLs
        /// </summary>
        private void CreateSQLs()
        {
            String commandTextParameters = 
                "\r\n" +
                "\r\n                " +
                "SELECT\r\n" +
                "\t                P.POINT_ID, CS.CHANNEL_SETTING_ID, PS.PARAMETER_SETTING_ID, P.POINT_NUMBER AS ORDERID,\r\n" +
                "\t                PNTS.NAME, PNTS.SUFFIX, PS.VALUE_TYPE_ID, PS.SIGNAL_TYPE_ID, PS.UNIT_TYPE_ID, \r\n" +
                "\t                PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, PS.IS_CALCULATED, PS.COMMENT,\r\n" +
                "\t                PS1.PARAMETER_SETTING_ID AS CHILD_PARAMETER_SETTING_ID, PS1.VALUE_TYPE_ID AS CHILD_VALUE_TYPE_ID,\r\n" +
                "\t                RS.HIGH_ALARM_LEVEL, RS.HAVE_HIGH_ALARM_LEVEL, RS.HIGH_WARNING_LEVEL, \r\n" +
                "                    RS.HAVE_HIGH_WARNING_LEVEL, RS.LOW_ALARM_LEVEL, RS.HAVE_LOW_ALARM_LEVEL, \r\n" +
                "                    RS.LOW_WARNING_LEVEL, RS.HAVE_LOW_WARNING_LEVEL, RS.PARAM_REGION_TYPE_ID\r\n                " +
                "FROM \r\n" +
                "\t                TPARAMETER_SETTINGS PS\t\r\n" +
                "\t\t                JOIN TCHANNEL_PARAMETER_LINKS CPL ON PS.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID\r\n" +
                "\t\t                JOIN TCHANNEL_SETTINGS CS ON CPL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID\r\n" +
                "\t\t                JOIN TPOINT_SETTINGS PNTS ON CS.POINT_SETTING_ID=PNTS.POINT_SETTING_ID\r\n" +
                "\t\t                JOIN TPOINT P ON P.POINT_SETTING_ID=PNTS.POINT_SETTING_ID\r\n" +
                "\t\t                JOIN TPOINT_MM_SETTINGS_LINKS PMSL ON P.POINT_ID=PMSL.POINT_ID\r\n" +
                "\t\t                JOIN TMACHINES M ON M.MACHINE_MODEL_SETTING_ID=PMSL.MACHINE_MODEL_SETTING_ID\r\n" +
                "\t\t                LEFT OUTER JOIN TPARAMS_IN_MM_LINKS PIML ON PS.PARAMETER_SETTING_ID=PIML.SRC_PARAMETER_SETTING_ID\r\n" +
                "\t\t                LEFT OUTER JOIN TPARAMETER_SETTINGS PS1 ON PIML.DST_PARAMETER_SETTING_ID=PS1.PARAMETER_SETTING_ID\r\n" +
                "\t\t                LEFT OUTER JOIN TREGION_SETTINGS RS ON PS1.PARAMETER_SETTING_ID=RS.PARAMETER_SETTING_ID\r\n                " +
                "WHERE\r\n" +
                "\t                M.MACHINE_ID=@MachineID AND\r\n                    (PS.SIGNAL_TYPE_ID=@SignalTypeRPM OR PS.SIGNAL_TYPE_ID=@SignalTypeRegimeParameter) ";

            // The point condition, its parameter declaration and its value assignment in
            // CreateTrendsFamilyDO are each guarded by the same Guid.Empty test, so the text and
            // the parameter collection agree.
            if (m_PointID != Guid.Empty)
            {
                commandTextParameters += " AND P.POINT_ID = @PointID ";
            }

            // CreateTrendsFamilyDO starts a new handler only when the parameter id differs from
            // the previous row. It therefore relies on this ordering to keep the rows of one
            // parameter setting adjacent.
            commandTextParameters += " ORDER BY PS.SIGNAL_TYPE_ID, P.POINT_NUMBER, PS.PARAMETER_SETTING_ID";

            m_sqlSelectParameters             = new SqlCommand(commandTextParameters,m_SQLConnection);
            // Zero means no command timeout, so a long query over a large history is not cut off.
            m_sqlSelectParameters.CommandTimeout = 0;               
            m_sqlSelectParameters.Parameters.Add(new SqlParameter("MachineID", SqlDbType.UniqueIdentifier));
            if (m_PointID != Guid.Empty)
            {
                m_sqlSelectParameters.Parameters.Add(new SqlParameter("PointID", SqlDbType.UniqueIdentifier));
            }
            m_sqlSelectParameters.Parameters.Add(new SqlParameter("SignalTypeRPM", System.Data.SqlDbType.Int));
            m_sqlSelectParameters.Parameters.Add(new SqlParameter("SignalTypeRegimeParameter", System.Data.SqlDbType.Int));
            m_sqlSelectParameters.Prepare();
            
            // Returns one row per stored parameter value of a machine event, with the event's time
            // and id and the parameter setting the value belongs to. The NOT IN subquery drops
            // measurements listed as TACHO_MEAS_ID in TVIBRO_MEAS_TO_TACHO_MEAS_LINKS.
            String commandTextValues = 
                "\r\n" +
                "\r\n                " +
                "SELECT\r\n" +
                "\t                ME.EVENT_TIME, ME.MACHINE_EVENT_ID, M.PARAMETER_SETTING_ID, PV.VALUE, PV.PARAM_VALUE_ID\r\n" +
                "                FROM\r\n" +
                "\t                TPARAM_VALUES PV\r\n" +
                "\t\t                JOIN TMEASUREMENTS M ON PV.MEASUREMENT_ID=M.MEASUREMENT_ID\r\n" +
                "\t\t                JOIN TMACHINE_EVENTS ME ON M.MACHINE_EVENT_ID=ME.MACHINE_EVENT_ID\r\n" +
                "\t\t                JOIN TPARAMETER_SETTINGS PS ON M.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID\r\n" +
                "                WHERE\r\n" +
                "\t                ME.TYPE_EVENT_ID=@TypeEventID AND\r\n" +
                "\t                ME.MACHINE_ID=@MachineID AND \r\n                    (PS.SIGNAL_TYPE_ID=@SignalTypeRPM OR PS.SIGNAL_TYPE_ID=@SignalTypeRegimeParameter) \r\n" +
                "                    AND M.MEASUREMENT_ID NOT IN (SELECT TACHO_MEAS_ID FROM TVIBRO_MEAS_TO_TACHO_MEAS_LINKS)";

            if (m_PointID != Guid.Empty)
            {
                commandTextValues += " AND M.POINT_ID=@PointID ";
            }
            // Each time condition is added only when its bound is set. For example, a real begin
            // date with the end left at DateTime.MaxValue adds only EVENT_TIME >= @BeginDateTime.
            if (m_BeginDateTime != DateTime.MinValue)
            {
                commandTextValues += " AND ME.EVENT_TIME >= @BeginDateTime ";
            }
            if (m_EndDateTime != DateTime.MaxValue)
            {
                commandTextValues += " AND ME.EVENT_TIME <= @EndDateTime ";
            }

            // regime filter:
            commandTextValues += " AND " + GetOperationBase.GetSQLFilterForRegime("ME", m_CurrentHandler.CurrentClientHandler.UserSettings.ShowModeForTrendsAndParameters);

            // Ordering by event time and then event id keeps all rows of one machine event
            // adjacent. The grouping loop in CreateTrendsFamilyDO depends on this, because it
            // closes a TrendDataDO whenever the event id changes.
            commandTextValues += " ORDER BY ME.EVENT_TIME, ME.MACHINE_EVENT_ID, M.PARAMETER_SETTING_ID";
            
            m_sqlSelectValues = new SqlCommand(commandTextValues, m_SQLConnection);
            m_sqlSelectValues.CommandTimeout = 0;
            m_sqlSelectValues.Parameters.Add(new SqlParameter("TypeEventID", System.Data.SqlDbType.Int));
            m_sqlSelectValues.Parameters.Add(new SqlParameter("MachineID", SqlDbType.UniqueIdentifier));
            if (m_PointID != Guid.Empty)
            {
                m_sqlSelectValues.Parameters.Add(new SqlParameter("PointID", SqlDbType.UniqueIdentifier));
            }
            m_sqlSelectValues.Parameters.Add(new SqlParameter("SignalTypeRPM", System.Data.SqlDbType.Int));
            m_sqlSelectValues.Parameters.Add(new SqlParameter("SignalTypeRegimeParameter", System.Data.SqlDbType.Int));
            // These declarations follow the same conditions as the clauses added to the text
            // above, and the values are assigned under the same conditions later.
            if (m_BeginDateTime != DateTime.MinValue)
            {
                m_sqlSelectValues.Parameters.Add(new SqlParameter("BeginDateTime", SqlDbType.DateTime));
            }
            if (m_EndDateTime != DateTime.MaxValue)
            {
                m_sqlSelectValues.Parameters.Add(new SqlParameter("EndDateTime", SqlDbType.DateTime));
            }
            
            m_sqlSelectValues.Prepare();
        }
        /// <summary>
        /// Dispose SQLs
        /// </summary>
        private void DisposeSQLs()
        {
            // The null checks allow cleanup when CreateSQLs failed before creating one or both
            // commands.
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
        /// Store temporary array of values to TrendDataDO
        /// </summary>
        /// <param name="trendDataDO">TrendDataDO</param>
        /// <param name="aValues">Array of values</param>
        /// <param name="aIndexes">Array of indexes</param>
        /// <param name="nHandlerCount">TrendsFamilyDataDO.count</param>
        /// <param name="nParamCount">Count of params</param>
        private void StoreTempArrayValuesToTrendDataDO(TrendDataDO trendDataDO, Single[] aValues, Boolean[] aIndexes, Int32 nHandlerCount, Int32 nParamCount)
        {
            // The lists are rebuilt from scratch, so the entry reflects only the arrays passed in.
            trendDataDO.Values.Clear();
            if (trendDataDO.Indexes != null)
            {
                trendDataDO.Indexes.Clear();
            }

            // nParamCount is the number of handlers that got a value in this event. When it equals
            // the handler count, every slot is filled, so values are stored densely in handler
            // order and a null Indexes marks that case. Example: three handlers all with values
            // give Values [v0, v1, v2] and Indexes null.
            if (nParamCount == nHandlerCount)
            {
                foreach (Single aValue in aValues)
                {
                    Single value = aValue;
                    trendDataDO.Values.Add(value);
                }
                trendDataDO.Indexes = null;
            }
            else
            {
                // In the sparse case, only flagged slots are copied, and each value's handler
                // position is stored at the matching place in Indexes. Example: three handlers
                // with values for handlers 0 and 2 give Values [v0, v2] and Indexes [0, 2].
                if (trendDataDO.Indexes == null)
                {
                    trendDataDO.Indexes = new List<Int16>();
                }
                for (short i = 0; i < nHandlerCount; i++)
                {
                    if (aIndexes[i])
                    {
                        trendDataDO.Values.Add(aValues[i]);
                        trendDataDO.Indexes.Add(i);
                    }
                }
            }
        }
       

        #region CreateTrendsFamilyDO

        /// <summary>
        /// Create trendsFamilyDO
        /// </summary>
        private void CreateTrendsFamilyDO()
        {
            SqlDataReader reader = null;
            // Maps each handler's parameter id to its position in Handlers. That position is also
            // the slot used in the per-event scratch arrays.
            SortedDictionary<Guid, Int32> parameterIndexDictionary = new SortedDictionary<Guid, Int32>();
            
            m_sqlSelectParameters.Parameters["MachineID"].Value = m_MachineID;
            if (m_PointID != Guid.Empty)
            {
                m_sqlSelectParameters.Parameters["PointID"].Value = m_PointID;
            }
            m_sqlSelectParameters.Parameters["SignalTypeRPM"].Value = (int)SignalTypes.RPM;
            m_sqlSelectParameters.Parameters["SignalTypeRegimeParameter"].Value = (int)SignalTypes.RegimeParameter;
            
            // This reader is closed in the finally block below before the value query is executed
            // on the same connection.
            reader = m_sqlSelectParameters.ExecuteReader();
            
            try
            {
                // Holds the parameter id of the previous row, despite its name. A handler is
                // created only when the current row's parameter id differs from it.
                Guid pointGuid = Guid.Empty;
                Guid subFamilyGuid;

                TrendHandlerDO parameterDO = null;

                m_TrendsFamilyDataDO.Handlers.Clear();
                while (reader.Read())
                {
                    // Per-row defaults. These keep their values, and are not copied, when there is
                    // no child parameter setting or the child is not of DataParameter type.
                    subFamilyGuid = Guid.Empty;                    

                    ValueTypes childValueType = ValueTypes.Undefined;
                    
                    float highAlarmLevel = 0;
                    bool haveHighAlarmLevel = false;
                    float highWarrningLevel = 0;
                    bool haveHighWarrningLevel = false;
                    float lowAlarmLevel = 0;
                    bool haveLowAlarmLevel = false;
                    float lowWarrningLevel = 0;
                    bool haveLowWarrningLevel = false;
                    ParamRegionTypes paramRegionType = ParamRegionTypes.All;


                    Guid pointId = reader.GetGuid((int)ParameterIndexes.PointID);
                    Guid channelId = reader.GetGuid((int)ParameterIndexes.ChannelSettingID);
                    Guid parameterId = reader.GetGuid((int)ParameterIndexes.ParameterSettingID);
                    Int32 orderNumber = reader.GetInt32((int)ParameterIndexes.OrderID);
                    String name = reader.GetString((int)ParameterIndexes.Name);
                    String suffix = reader.GetString((int)ParameterIndexes.Suffix);
                    ValueTypes valueType = (ValueTypes)reader.GetInt32((int)ParameterIndexes.ValueTypeID);
                    SignalTypes signalType = (SignalTypes)reader.GetInt32((int)ParameterIndexes.SignalTypeID);
                    UnitTypes unitType = (UnitTypes)reader.GetInt32((int)ParameterIndexes.UnitTypeID);
                    DataTypes dataType = (DataTypes)reader.GetInt32((int)ParameterIndexes.DataTypeID);
                    DataSizes dataSize = (DataSizes)reader.GetInt32((int)ParameterIndexes.DataSizeID);
                    // IS_CALCULATED is read as a 16-bit integer, and any nonzero value means true;
                    // the Have* flags below use the same rule.
                    bool isCalculate = reader.GetInt16((int)ParameterIndexes.IsCalculated) != 0;
                    // A NULL comment becomes an empty string; the name and suffix are read without
                    // a null check.
                    String comment = reader.IsDBNull((int)ParameterIndexes.Comment) ? "" :reader.GetString((int)ParameterIndexes.Comment);

                    // The child and region columns come from LEFT OUTER JOINs, so they are NULL
                    // when the parameter has no TPARAMS_IN_MM_LINKS entry.
                    if (!reader.IsDBNull((int)ParameterIndexes.ChildParameterSettingID))
                    {
                        subFamilyGuid = reader.GetGuid((int)ParameterIndexes.ChildParameterSettingID);
                        childValueType = (ValueTypes)reader.GetInt32((int)ParameterIndexes.ChildValueTypeID);

                        // Region levels are read only for a DataParameter child, and then without
                        // null checks.
                        if (childValueType == ValueTypes.DataParameter)
                        {
                            highAlarmLevel = reader.GetFloat((int)ParameterIndexes.HighAlarmLevel);
                            haveHighAlarmLevel = reader.GetInt16((int)ParameterIndexes.HaveHighAlarmLevel) != 0;
                            highWarrningLevel = reader.GetFloat((int)ParameterIndexes.HighWarningLevel);
                            haveHighWarrningLevel = reader.GetInt16((int)ParameterIndexes.HaveHighWarningLevel) != 0;
                            lowAlarmLevel = reader.GetFloat((int)ParameterIndexes.LowAlarmLevel);
                            haveLowAlarmLevel = reader.GetInt16((int)ParameterIndexes.HaveLowAlarmLevel) != 0;
                            lowWarrningLevel = reader.GetFloat((int)ParameterIndexes.LowWarningLevel);
                            haveLowWarrningLevel = reader.GetInt16((int)ParameterIndexes.HaveLowWarningLevel) != 0;
                            paramRegionType = (ParamRegionTypes)reader.GetInt32((int)ParameterIndexes.ParamRegionTypeID);
                        }
                    }

                    // Several consecutive rows can share one parameter setting, for example when
                    // it has several child links. Such rows go to the same handler instead of
                    // creating new ones.
                    if (parameterId != pointGuid)
                    {
                        parameterDO                                    = new TrendHandlerDO();
                        m_TrendsFamilyDataDO.Handlers.Add(parameterDO);
                        parameterDO.Parameter                          = new ParameterProperties();
                        parameterDO.Parameter.Comments                 = comment;
                        parameterDO.Parameter.DataSize                 = dataSize;
                        parameterDO.Parameter.DataType                 = dataType;
                        parameterDO.Parameter.Identifier               = parameterId;
                        parameterDO.Parameter.IsCalculated             = isCalculate;
                        // The display name is built by CommonRoutines.MakeParamName from the point
                        // name, value type, signal type, order number and suffix, with an empty
                        // string as the fifth argument.
                        parameterDO.Parameter.Name                     = CommonRoutines.MakeParamName(name, valueType, signalType, orderNumber, "", suffix);
                        parameterDO.Parameter.OrderNumer               = orderNumber;
                        parameterDO.Parameter.ParameterValueType       = valueType;
                        parameterDO.Parameter.UnitType                 = unitType;
                        
                        parameterDO.SignalType                         = signalType;

                        parameterDO.DIdentifier                        = new DataIdentifierDO();
                        parameterDO.DIdentifier.MachineId              = m_MachineID;
                        parameterDO.DIdentifier.PointId                = pointId;
                        parameterDO.DIdentifier.ChannelId              = channelId;
                        parameterDO.DIdentifier.ParameterId            = parameterId;
                        // Every handler gets a default region. It receives thresholds only from a
                        // row whose child is DataParameter with region type Steady.
                        parameterDO.ParamRegion                        = new ParamRegionProperties();

                        pointGuid = parameterId;
                    }
                    if (childValueType == ValueTypes.DataParameter)
                    {
                        // Region types other than Steady leave the handler's region unchanged.
                        // When several Steady rows exist for one handler, each overwrites the
                        // last, so the last such row in query order wins.
                        if (paramRegionType == ParamRegionTypes.Steady)
                        {
                            parameterDO.ParamRegion.HighAlarmLevel       = highAlarmLevel;
                            parameterDO.ParamRegion.HaveHighAlarmLevel   = haveHighAlarmLevel;
                            parameterDO.ParamRegion.HighWarningLevel     = highWarrningLevel;
                            parameterDO.ParamRegion.HaveHighWarningLevel = haveHighWarrningLevel;
                            parameterDO.ParamRegion.LowAlarmLevel        = lowAlarmLevel;
                            parameterDO.ParamRegion.HaveLowAlarmLevel    = haveLowAlarmLevel;
                            parameterDO.ParamRegion.LowWarningLevel      = lowWarrningLevel;
                            parameterDO.ParamRegion.HaveLowWarningLevel  = haveLowWarrningLevel;
                        }
                    }
                }

            }
            finally
            {
                reader.Close();
                reader.Dispose();
            }

            // Add throws if two handlers share a parameter identifier, which happens when one
            // parameter setting comes back in non-adjacent rows of the first query.
            for (int i = 0; i < m_TrendsFamilyDataDO.Handlers.Count; i++)
            {
                parameterIndexDictionary.Add(m_TrendsFamilyDataDO.Handlers[i].Parameter.Identifier, i);
            }

            // Only machine events of the Regime type are read.
            m_sqlSelectValues.Parameters["TypeEventID"].Value = (int)MachineEventTypes.Regime;
            m_sqlSelectValues.Parameters["MachineID"].Value = m_MachineID;
            if (m_PointID != Guid.Empty)
            {
                m_sqlSelectValues.Parameters["PointID"].Value = m_PointID;
            }
            m_sqlSelectValues.Parameters["SignalTypeRPM"].Value = (int)SignalTypes.RPM;
            m_sqlSelectValues.Parameters["SignalTypeRegimeParameter"].Value = (int)SignalTypes.RegimeParameter;
            
            if (m_BeginDateTime != DateTime.MinValue)
            {
                m_sqlSelectValues.Parameters["BeginDateTime"].Value = m_BeginDateTime;
            }
            
            if (m_EndDateTime != DateTime.MaxValue)
            {
                m_sqlSelectValues.Parameters["EndDateTime"].Value = m_EndDateTime;
            }
            
            reader = m_sqlSelectValues.ExecuteReader();
            
            try
            {
                Guid machineEventID = Guid.Empty;

                TrendDataDO trendDataDO = null;
                // Scratch arrays with one slot per handler, reused for every event. tempValues
                // holds the latest value per handler, tempIndexes marks which slots were set, and
                // reallyValue counts the marked slots.
                float[]     tempValues = new float[m_TrendsFamilyDataDO.Handlers.Count];
                bool[]      tempIndexes = new bool[m_TrendsFamilyDataDO.Handlers.Count];
                int         reallyValue = 0;

                m_TrendsFamilyDataDO.Data.Clear();

                while (reader.Read())
                {
                    DateTime timeStamp      = reader.GetDateTime((int)ValueIndexes.EventTime);
                    Guid     eventId        = reader.GetGuid((int)ValueIndexes.EventID);
                    Guid     parameterGUID  = reader.GetGuid((int)ValueIndexes.ParameterSettingID);
                    Single   value          = reader.GetFloat((int)ValueIndexes.Value);
                    Guid     paramValueId   = reader.GetGuid((int)ValueIndexes.ParamValueID);

                    // A change of event id first flushes the scratch arrays into the previous
                    // TrendDataDO. It then opens a new entry stamped with this row's time and
                    // clears the arrays. machineEventID starts as Guid.Empty, so the first row
                    // with a real event id opens the first entry.
                    if (machineEventID != eventId)
                    {
                        if (trendDataDO != null)
                        {
                            StoreTempArrayValuesToTrendDataDO(trendDataDO, tempValues, tempIndexes, m_TrendsFamilyDataDO.Handlers.Count, reallyValue);
                        }

                        trendDataDO = new TrendDataDO();
                        trendDataDO.TimeStamp = timeStamp;
                        m_TrendsFamilyDataDO.Data.Add(trendDataDO);

                        Array.Clear(tempValues, 0, tempValues.Length);
                        Array.Clear(tempIndexes, 0, tempIndexes.Length);
                        reallyValue = 0;

                        machineEventID      = eventId;
                    }

                    Int32 index;
                    // Values for parameter settings without a handler are skipped. Their event
                    // still gets a TrendDataDO, which then holds no values and an empty Indexes
                    // list.
                    if (parameterIndexDictionary.TryGetValue(parameterGUID, out index))
                    {
                        // A second value for the same handler in one event overwrites the first
                        // but is counted only once, so reallyValue never exceeds the handler
                        // count.
                        if (!tempIndexes[index])
                        {
                            tempIndexes[index] = true;
                            reallyValue++;
                        }
                        tempValues[index] = value;
                    }
                }
                // The last event is not followed by a change of event id, so it is flushed here.
                if (trendDataDO != null)
                {
                    StoreTempArrayValuesToTrendDataDO(trendDataDO, tempValues, tempIndexes, m_TrendsFamilyDataDO.Handlers.Count, reallyValue);
                }

                //calculate trends on machine events and seted point:
                foreach (TrendHandlerDO handlerDO in m_TrendsFamilyDataDO.Handlers)
                {
                    // TrendValueCount ends as the number of events that hold a value for that
                    // handler. Dense entries count for every handler, and sparse entries only for
                    // the positions they list. Example: two entries, one with Indexes null and one
                    // with Indexes [0, 2], give counts 2, 1, 2 for three handlers.
                    handlerDO.TrendValueCount = 0;
                }
                foreach (TrendDataDO trendDataDO1 in m_TrendsFamilyDataDO.Data)
                {
                    if (trendDataDO1.Indexes == null)
                    {
                        foreach (TrendHandlerDO handlerDO in m_TrendsFamilyDataDO.Handlers)
                        {
                            handlerDO.TrendValueCount++;
                        }
                    }
                    else
                    {
                        foreach (Int16 index in trendDataDO1.Indexes)
                        {
                            m_TrendsFamilyDataDO.Handlers[index].TrendValueCount++;
                        }
                    }
                }
            }
            finally
            {
                reader.Close();
                reader.Dispose();
            }
        }
        #endregion

        #endregion

    }
}
