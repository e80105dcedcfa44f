/*
 * Builds the trend data for the formula parameters of one machine: a list of trend handlers, one
 * per formula parameter, and a time-ordered list of events that hold their values. DoExecute
 * prepares two parameterised SQL commands, runs them in order through CreateTrendsFamilyDO, and
 * disposes them afterwards, so the commands live only for one execution. The first query defines
 * the handlers and their alarm and warning levels. The second streams values grouped by machine
 * event, and each event is stored either densely or as a sparse index list. GetResult then hands
 * back the filled TrendsFamilyDataDO.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using Zenledor.DomainObjects;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    class GetMachineFormulaTrendsOperation : BaseOperation
    {
        private Guid m_MachineID;
        /// <summary>
        /// Guid.Empty means no parameter filter, and every formula parameter of the machine is
        /// returned; any other value adds a matching clause and parameter to both queries.
        /// </summary>
        private Guid m_ParameterSettingID;
        /// <summary>
        /// DateTime.MinValue here and DateTime.MaxValue for the end mean an open bound; any other
        /// value becomes an inclusive EVENT_TIME limit in the values query.
        /// </summary>
        private DateTime m_BeginDateTime;
        private DateTime m_EndDateTime;

        /// <summary>
        /// Created in the constructor and filled by CreateTrendsFamilyDO, which clears its Handlers
        /// and Data lists before refilling them.
        /// </summary>
        private TrendsFamilyDataDO m_TrendsFamilyDataDO;
        /// <summary>
        /// Both commands are created and prepared by CreateSQLs and disposed by DisposeSQLs at the
        /// end of each DoExecute.
        /// </summary>
        private SqlCommand m_sqlSelectParameters;
        private SqlCommand m_sqlSelectValues;

        /// <summary>
        /// Column positions in the parameter query's SELECT list; they must stay in step with that
        /// column order.
        /// </summary>
        private enum ParameterIndexes
        {
            ParameterSettingID = 0,
            OrderID = 1,
            Name = 2,
            ValueTypeID = 3,
            SignalTypeID = 4,
            UnitTypeID = 5,
            DataTypeID = 6,
            DataSizeID = 7,
            IsCalculated = 8,
            Comment = 9,
            ChildParameterSettingID = 10,
            ChildValueTypeID = 11,
            HighAlarmLevel = 12,
            HaveHighAlarmLevel = 13,
            HighWarningLevel = 14,
            HaveHighWarningLevel = 15,
            LowAlarmLevel = 16,
            HaveLowAlarmLevel = 17,
            LowWarningLevel = 18,
            HaveLowWarningLevel = 19,
            ParamRegionTypeID = 20,
        }
        /// <summary>
        /// Column positions in the values query's SELECT list, which must likewise match its column
        /// order.
        /// </summary>
        private enum ValueIndexes
        {
            EventTime = 0,
            EventID = 1,
            ParameterSettingID = 2,
            Value = 3,
            ParamValueID = 4,
        }

        /// <summary>
        /// Records the filters and marks the operation as a read that needs read rights and SQL; no
        /// database access happens here. The result starts with the machine ID and empty family and
        /// subfamily IDs.
        /// </summary>
        public GetMachineFormulaTrendsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineID, Guid parameterSettingID,
            DateTime beginDateTime, DateTime endDateTime)
            :
        base(parentOperation, contextObject)
        {
            // Set the Operation specific properties
            m_OperationName = ResourceLoaderStr.GetString("GetMachineFormulaTrendsOperation");
            m_OperationAction = OperationActionType.DataRead;

            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;

            m_UseSQL = true;

            m_MachineID = machineID;
            m_ParameterSettingID = parameterSettingID;

            m_BeginDateTime = beginDateTime;
            m_EndDateTime = endDateTime;

            // Result
            m_TrendsFamilyDataDO = new TrendsFamilyDataDO();
            m_TrendsFamilyDataDO.MachineId = machineID;
            m_TrendsFamilyDataDO.FamilyId = Guid.Empty;
            m_TrendsFamilyDataDO.SubFamilyId = Guid.Empty;
        }

        /// <summary>
        /// CreateSQLs must run first, because CreateTrendsFamilyDO only binds values and executes.
        /// The finally disposes whichever commands were created, even when either step throws.
        /// </summary>
        public override void DoExecute()
        {
            try
            {
                // Creates the SQL commands
                CreateSQLs();

                // Create Trends Result
                CreateTrendsFamilyDO();
            }
            finally
            {
                // Dispose the commands
                DisposeSQLs();
            }
        }

        /// <summary>
        /// Always returns true and the same result object, which is only populated after DoExecute
        /// has run.
        /// </summary>
        public override bool GetResult(out Object Result)
        {
            Result = m_TrendsFamilyDataDO;
            return true;
        }

        #region Private Methods

        /// <summary>
        /// Builds both SELECT statements with optional clauses and declares one SqlParameter per
        /// placeholder. Each optional clause and its parameter depend on the same condition, and
        /// CreateTrendsFamilyDO sets values under that condition again, so the three places must
        /// change together.
        /// </summary>
        private void CreateSQLs()
        {
            string strSQL;
            string strSQLE;

            // Create the sql string
            strSQL = @"
                SELECT
	                PS.PARAMETER_SETTING_ID, PS.ORDER_ID, PS.NAME,
	                PS.VALUE_TYPE_ID, PS.SIGNAL_TYPE_ID, PS.UNIT_TYPE_ID, 
	                PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, PS.IS_CALCULATED, PS.COMMENT,
	                PS1.PARAMETER_SETTING_ID AS CHILD_PARAMETER_SETTING_ID, PS1.VALUE_TYPE_ID AS CHILD_VALUE_TYPE_ID,
	                RS.HIGH_ALARM_LEVEL, RS.HAVE_HIGH_ALARM_LEVEL, RS.HIGH_WARNING_LEVEL, 
                    RS.HAVE_HIGH_WARNING_LEVEL, RS.LOW_ALARM_LEVEL, RS.HAVE_LOW_ALARM_LEVEL, 
                    RS.LOW_WARNING_LEVEL, RS.HAVE_LOW_WARNING_LEVEL, RS.PARAM_REGION_TYPE_ID
                FROM
	                TFORMULA_SETTINGS FS
		                JOIN TPARAMETER_SETTINGS PS ON FS.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
		                JOIN TPARAMETER_MM_SETTINGS_LINKS PMSL ON PS.PARAMETER_SETTING_ID=PMSL.PARAMETER_SETTING_ID
		                JOIN TMACHINES M ON PMSL.MACHINE_MODEL_SETTING_ID=M.MACHINE_MODEL_SETTING_ID
		                LEFT OUTER JOIN TPARAMS_IN_MM_LINKS PIML ON PS.PARAMETER_SETTING_ID=PIML.SRC_PARAMETER_SETTING_ID
		                LEFT OUTER JOIN TPARAMETER_SETTINGS PS1 ON PIML.DST_PARAMETER_SETTING_ID=PS1.PARAMETER_SETTING_ID
		                LEFT OUTER JOIN TREGION_SETTINGS RS ON PS1.PARAMETER_SETTING_ID=RS.PARAMETER_SETTING_ID
                WHERE
	                M.MACHINE_ID=@MachineID AND ";
            if (m_ParameterSettingID != Guid.Empty)
            {
                strSQL += "PS.PARAMETER_SETTING_ID=@ParameterSettingID AND ";
            }
            // Ordering by ORDER_ID fixes the order of the handlers, and therefore the slot each
            // parameter gets in every per-event value array.
            strSQL += @"
                    PS.VALUE_TYPE_ID=@ValueTypeFormula
                ORDER BY
	                PS.ORDER_ID";

            m_sqlSelectParameters = new SqlCommand(strSQL, m_SQLConnection);
            m_sqlSelectParameters.Parameters.Add(new SqlParameter("MachineID", System.Data.SqlDbType.UniqueIdentifier));
            if (m_ParameterSettingID != Guid.Empty)
            {
                m_sqlSelectParameters.Parameters.Add(new SqlParameter("ParameterSettingID", System.Data.SqlDbType.UniqueIdentifier));
            }
            m_sqlSelectParameters.Parameters.Add(new SqlParameter("ValueTypeFormula", System.Data.SqlDbType.Int));
            m_sqlSelectParameters.Prepare();

            // Create the sql string
            strSQLE = @"
                SELECT
	                ME.EVENT_TIME, ME.MACHINE_EVENT_ID, M.PARAMETER_SETTING_ID, PV.VALUE, PV.PARAM_VALUE_ID
                FROM
	                TPARAM_VALUES PV
		                JOIN TMEASUREMENTS M ON PV.MEASUREMENT_ID=M.MEASUREMENT_ID
		                JOIN TMACHINE_EVENTS ME ON M.MACHINE_EVENT_ID=ME.MACHINE_EVENT_ID
                        JOIN TPARAMETER_MM_SETTINGS_LINKS PMSL ON M.PARAMETER_SETTING_ID=PMSL.PARAMETER_SETTING_ID
		                JOIN TPARAMETER_SETTINGS PS ON M.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
                WHERE
	                ME.TYPE_EVENT_ID=@TypeEventID AND
	                ME.MACHINE_ID=@MachineID AND ";
            if (m_ParameterSettingID != Guid.Empty)
            {
                strSQLE += "M.PARAMETER_SETTING_ID=@ParameterSettingID AND ";
            }
            strSQLE += @"
	                PS.VALUE_TYPE_ID=@ValueTypeFormula";
            // An open bound is left out of the SQL entirely rather than passed as an extreme date.
            if (m_BeginDateTime != DateTime.MinValue)
            {
                strSQLE += " AND ME.EVENT_TIME>=@BeginDateTime";
            }
            if (m_EndDateTime != DateTime.MaxValue)
            {
                strSQLE += " AND ME.EVENT_TIME<=@EndDateTime";
            }
            // Ordering by time and then event ID keeps all rows of one event together;
            // CreateTrendsFamilyDO starts a new TrendDataDO each time the event ID changes and
            // depends on this.
            strSQLE += @" 
                ORDER BY 
                    ME.EVENT_TIME, ME.MACHINE_EVENT_ID, M.PARAMETER_SETTING_ID";

            m_sqlSelectValues = new SqlCommand(strSQLE, m_SQLConnection);
            m_sqlSelectValues.Parameters.Add(new SqlParameter("TypeEventID", System.Data.SqlDbType.Int));
            m_sqlSelectValues.Parameters.Add(new SqlParameter("MachineID", System.Data.SqlDbType.UniqueIdentifier));
            if (m_ParameterSettingID != Guid.Empty)
            {
                m_sqlSelectValues.Parameters.Add(new SqlParameter("ParameterSettingID", System.Data.SqlDbType.UniqueIdentifier));
            }
            m_sqlSelectValues.Parameters.Add(new SqlParameter("ValueTypeFormula", System.Data.SqlDbType.Int));
            if (m_BeginDateTime != DateTime.MinValue)
            {
                m_sqlSelectValues.Parameters.Add(new SqlParameter("BeginDateTime", System.Data.SqlDbType.DateTime));
            }
            if (m_EndDateTime != DateTime.MaxValue)
            {
                m_sqlSelectValues.Parameters.Add(new SqlParameter("EndDateTime", System.Data.SqlDbType.DateTime));
            }
            m_sqlSelectValues.Prepare();
        }

        /// <summary>
        /// The null checks cover a CreateSQLs call that threw before one or both commands were
        /// assigned.
        /// </summary>
        private void DisposeSQLs()
        {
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
        /// Writes one event's collected values into trendDataDO. When every handler received a
        /// value (nParamCount equals nHandlerCount), Values holds all of them in handler order and
        /// Indexes is set to null. Otherwise Values holds only the filled slots, and Indexes holds
        /// their handler positions in parallel. Example with three handlers where only 0 and 2 were
        /// set: Values is [v0, v2] and Indexes is [0, 2]. With all three set, Values is [v0, v1,
        /// v2] and Indexes is null.
        /// </summary>
        private void StoreTempArrayValuesToTrendDataDO(TrendDataDO trendDataDO, float[] aValues, bool[] aIndexes, int nHandlerCount, int nParamCount)
        {
            trendDataDO.Values.Clear();
            if (trendDataDO.Indexes != null)
            {
                trendDataDO.Indexes.Clear();
            }

            // With no handlers both counts are zero, so the event gets an empty dense Values list
            // and null Indexes.
            if (nParamCount == nHandlerCount)
            {
                foreach (float dTmpValue in aValues)
                {
                    trendDataDO.Values.Add(dTmpValue);
                }
                trendDataDO.Indexes = null;
            }
            else
            {
                if (trendDataDO.Indexes == null)
                {
                    trendDataDO.Indexes = new List<short>();
                }
                Int16 iIndex;
                for (iIndex = 0; iIndex < nHandlerCount; iIndex++)
                {
                    if (aIndexes[iIndex])
                    {
                        trendDataDO.Values.Add(aValues[iIndex]);
                        trendDataDO.Indexes.Add(iIndex);
                    }
                }
            }
        }
        /// <summary>
        /// Runs the parameter query to build the handlers, then maps each parameter ID to its
        /// handler position. It then runs the values query, turns each machine event into a
        /// TrendDataDO, and finally counts, per handler, how many events carry its value.
        /// </summary>
        private void CreateTrendsFamilyDO()
        {
            SqlDataReader rdr = null;
            const int KPTypeEventID = 3;

            // Maps a parameter setting ID to its position in Handlers, which is also its slot in
            // the per-event arrays.
            SortedDictionary<Guid, int> dicParamSettingIdHandlerIndex = new SortedDictionary<Guid, int>();
            m_sqlSelectParameters.Parameters["MachineID"].Value = m_MachineID;
            if (m_ParameterSettingID != Guid.Empty)
            {
                m_sqlSelectParameters.Parameters["ParameterSettingID"].Value = m_ParameterSettingID;
            }
            m_sqlSelectParameters.Parameters["ValueTypeFormula"].Value = (int)ValueTypes.KPFormula;
            
            rdr = m_sqlSelectParameters.ExecuteReader();

            try
            {
                // Rows for one parameter are merged into one handler only when they arrive one
                // after another; prevParameterSettingID holds the parameter of the previous row.
                Guid prevParameterSettingID = Guid.Empty;
                TrendHandlerDO trendHandlerDO = null;
                m_TrendsFamilyDataDO.Handlers.Clear();
                while (rdr.Read())
                {
                    // The level values are reset for every row, so a row without an AlarmState
                    // child contributes nothing to the region below.
                    Guid parameterSettingID = Guid.Empty;
                    Guid curChildParameterSettingID = Guid.Empty;
                    ValueTypes valueTypeID = ValueTypes.Undefined;
                    float highAlarmLevel = 0;
                    bool haveHighAlarmLevel = false;
                    float highWarningLevel = 0;
                    bool haveHighWarningLevel = false;
                    float lowAlarmLevel = 0;
                    bool haveLowAlarmLevel = false;
                    float lowWarningLevel = 0;
                    bool haveLowWarningLevel = false;
                    ParamRegionTypes paramRegionTypeID = ParamRegionTypes.UnAllowed;

                    parameterSettingID = rdr.GetGuid((int)ParameterIndexes.ParameterSettingID);
                    int orderID = rdr.GetInt32((int)ParameterIndexes.OrderID);
                    string name = rdr.GetString((int)ParameterIndexes.Name);
                    ValueTypes valTypeID = (ValueTypes)rdr.GetInt32((int)ParameterIndexes.ValueTypeID);
                    SignalTypes signalTypeID = (SignalTypes)rdr.GetInt32((int)ParameterIndexes.SignalTypeID);
                    UnitTypes unitTypeID = (UnitTypes)rdr.GetInt32((int)ParameterIndexes.UnitTypeID);
                    DataTypes dataTypeID = (DataTypes)rdr.GetInt32((int)ParameterIndexes.DataTypeID);
                    DataSizes dataSizeID = (DataSizes)rdr.GetInt32((int)ParameterIndexes.DataSizeID);
                    // IS_CALCULATED is read as a 16-bit integer, and any nonzero value counts as
                    // true.
                    bool isCalculated = rdr.GetInt16((int)ParameterIndexes.IsCalculated) == 0 ? false : true;
                    string comments = rdr.IsDBNull((int)ParameterIndexes.Comment)?"" : rdr.GetString((int)ParameterIndexes.Comment);
                    // The child and region columns are null when the left joins find no linked
                    // child; valueTypeID then stays Undefined. Region columns are read only for an
                    // AlarmState child.
                    if (!rdr.IsDBNull((int)ParameterIndexes.ChildParameterSettingID))
                    {
                        curChildParameterSettingID = rdr.GetGuid((int)ParameterIndexes.ChildParameterSettingID);
                        valueTypeID = (ValueTypes)rdr.GetInt32((int)ParameterIndexes.ChildValueTypeID);
                        if (valueTypeID == ValueTypes.AlarmState)
                        {
                            highAlarmLevel = rdr.GetFloat((int)ParameterIndexes.HighAlarmLevel);
                            haveHighAlarmLevel = rdr.GetInt16((int)ParameterIndexes.HaveHighAlarmLevel) == 0 ? false : true;
                            highWarningLevel = rdr.GetFloat((int)ParameterIndexes.HighWarningLevel);
                            haveHighWarningLevel = rdr.GetInt16((int)ParameterIndexes.HaveHighWarningLevel) == 0 ? false : true;
                            lowAlarmLevel = rdr.GetFloat((int)ParameterIndexes.LowAlarmLevel);
                            haveLowAlarmLevel = rdr.GetInt16((int)ParameterIndexes.HaveLowAlarmLevel) == 0 ? false : true;
                            lowWarningLevel = rdr.GetFloat((int)ParameterIndexes.LowWarningLevel);
                            haveLowWarningLevel = rdr.GetInt16((int)ParameterIndexes.HaveLowWarningLevel) == 0 ? false : true;
                            paramRegionTypeID = (ParamRegionTypes)rdr.GetInt32((int)ParameterIndexes.ParamRegionTypeID);
                        }
                    }

                    // On the first row of a new parameter, this creates and appends its handler
                    // with the parameter properties and an empty region; later rows of the same
                    // parameter can only add region levels.
                    if (parameterSettingID != prevParameterSettingID)
                    {
                        trendHandlerDO = new TrendHandlerDO();
                        m_TrendsFamilyDataDO.Handlers.Add(trendHandlerDO);
                        trendHandlerDO.Parameter = new ParameterProperties();
                        trendHandlerDO.Parameter.Comments = comments;
                        trendHandlerDO.Parameter.DataSize = dataSizeID;
                        trendHandlerDO.Parameter.DataType = dataTypeID;
                        trendHandlerDO.Parameter.Identifier = parameterSettingID;
                        trendHandlerDO.Parameter.IsCalculated = isCalculated;
                        trendHandlerDO.Parameter.Name = CommonRoutines.MakeParamName(name, valTypeID, signalTypeID, -1, "", "");
                        trendHandlerDO.Parameter.OrderNumer = orderID;
                        trendHandlerDO.Parameter.ParameterValueType = valTypeID;
                        trendHandlerDO.Parameter.UnitType = unitTypeID;
                        trendHandlerDO.SignalType = signalTypeID;
                        // DataIdentifier
                        trendHandlerDO.DIdentifier = new DataIdentifierDO();
                        trendHandlerDO.DIdentifier.MachineId = m_MachineID;
                        trendHandlerDO.DIdentifier.PointId = Guid.Empty;
                        trendHandlerDO.DIdentifier.ChannelId = Guid.Empty;
                        trendHandlerDO.DIdentifier.ParameterId = parameterSettingID;

                        trendHandlerDO.ParamRegion = new ParamRegionProperties();

                        prevParameterSettingID = parameterSettingID;
                    }

                    // Levels are copied only from an AlarmState child with a Normal region type;
                    // if several rows qualify, the last one wins.
                    if (valueTypeID == ValueTypes.AlarmState && paramRegionTypeID == ParamRegionTypes.Normal)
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
                }
            }
            finally
            {
                // Closing the reader here frees the connection for the values query that runs next
                // on it.
                rdr.Close();
                rdr.Dispose();
            }
            // Dictionary Add throws on a repeated key, so every handler must carry a distinct
            // parameter ID.
            for (int i = 0; i < m_TrendsFamilyDataDO.Handlers.Count; i++)
            {
                dicParamSettingIdHandlerIndex.Add(m_TrendsFamilyDataDO.Handlers[i].Parameter.Identifier, i);
            }

            m_sqlSelectValues.Parameters["TypeEventID"].Value = KPTypeEventID;
            m_sqlSelectValues.Parameters["MachineID"].Value = m_MachineID;
            if (m_ParameterSettingID != Guid.Empty)
            {
                m_sqlSelectValues.Parameters["ParameterSettingID"].Value = m_ParameterSettingID;
            }
            m_sqlSelectValues.Parameters["ValueTypeFormula"].Value = (int)ValueTypes.KPFormula;
            if (m_BeginDateTime != DateTime.MinValue)
            {
                m_sqlSelectValues.Parameters["BeginDateTime"].Value = m_BeginDateTime;
            }
            if (m_EndDateTime != DateTime.MaxValue)
            {
                m_sqlSelectValues.Parameters["EndDateTime"].Value = m_EndDateTime;
            }

            rdr = m_sqlSelectValues.ExecuteReader();
            try
            {
                Guid prevMachineEventID = Guid.Empty;
                TrendDataDO trendDataDO = null;
                // These hold one slot per handler and are reused for every event. dTempValues
                // holds the value, bTempIndexes marks which slots were set, and iValueCount counts
                // the distinct slots set.
                float[] dTempValues = new float[m_TrendsFamilyDataDO.Handlers.Count];
                bool[] bTempIndexes = new bool[m_TrendsFamilyDataDO.Handlers.Count];
                int iValueCount = 0;

                m_TrendsFamilyDataDO.Data.Clear();
                while (rdr.Read())
                {
                    DateTime eventTime = rdr.GetDateTime((int)ValueIndexes.EventTime);
                    Guid machineEventID = rdr.GetGuid((int)ValueIndexes.EventID);
                    Guid parameterSettingID = rdr.GetGuid((int)ValueIndexes.ParameterSettingID);
                    float paramValue = rdr.GetFloat((int)ValueIndexes.Value);
                    Guid paramValueID = rdr.GetGuid((int)ValueIndexes.ParamValueID);

                    // A changed event ID closes the previous event by storing its arrays, then
                    // opens a new TrendDataDO (already added to Data) and clears the arrays. On
                    // the first row trendDataDO is null, so nothing is stored.
                    if (prevMachineEventID != machineEventID)
                    {
                        if (trendDataDO != null)
                        {
                            // prev: store the temp arrays to TrendDataDO
                            StoreTempArrayValuesToTrendDataDO(trendDataDO, dTempValues, bTempIndexes, m_TrendsFamilyDataDO.Handlers.Count, iValueCount);
                        }

                        trendDataDO = new TrendDataDO();
                        trendDataDO.TimeStamp = eventTime;
                        m_TrendsFamilyDataDO.Data.Add(trendDataDO);

                        Array.Clear(dTempValues, 0, dTempValues.Length);
                        Array.Clear(bTempIndexes, 0, bTempIndexes.Length);
                        iValueCount = 0;

                        prevMachineEventID = machineEventID;
                    }
                    int iIndex;
                    // Rows whose parameter has no handler are ignored. A repeated parameter within
                    // one event overwrites the earlier value but is counted once, which keeps
                    // iValueCount equal to the number of true flags.
                    if (dicParamSettingIdHandlerIndex.TryGetValue(parameterSettingID, out iIndex))
                    {
                        if (bTempIndexes[iIndex] == false)
                        {
                            bTempIndexes[iIndex] = true;
                            iValueCount++;
                        }
                        dTempValues[iIndex] = paramValue;
                    }
                }

                // The last event is never followed by an ID change, so it is stored here; with no
                // rows at all, Data stays empty.
                if (trendDataDO != null)
                {
                    // prev: store the temp arrays to TrendDataDO
                    StoreTempArrayValuesToTrendDataDO(trendDataDO, dTempValues, bTempIndexes, m_TrendsFamilyDataDO.Handlers.Count, iValueCount);
                }

                //
                // recalculate
                // 
                foreach (TrendDataDO curTrendData in m_TrendsFamilyDataDO.Data)
                {
                    // Each handler's TrendValueCount grows by the number of events that hold its
                    // value: a dense event counts for every handler, and a sparse one only for its
                    // listed indexes. Example with handlers A and B, where event 1 holds both and
                    // event 2 only B: A gains 1 and B gains 2.
                    if (curTrendData.Indexes == null)
                    {
                        foreach (TrendHandlerDO curTrendHandler in m_TrendsFamilyDataDO.Handlers)
                        {
                            curTrendHandler.TrendValueCount++;
                        }
                    }
                    else
                    {
                        foreach (Int16 curIndex in curTrendData.Indexes)
                        {
                            m_TrendsFamilyDataDO.Handlers[curIndex].TrendValueCount++;
                        }
                    }
                }
            }
            finally
            {
                rdr.Close();
                rdr.Dispose();
            }
        }

        #endregion
    }
}
