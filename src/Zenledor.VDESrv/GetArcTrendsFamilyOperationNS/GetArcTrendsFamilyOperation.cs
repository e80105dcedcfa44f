/*
 * Builds an archive trend dataset for one machine and one parameter family from SQL Server.
 * DoExecute prepares four commands, then CreateTrendsFamilyDO runs them in a fixed order: it
 * resolves the machine model, loads phase display names, and turns parameter rows into one
 * TrendHandlerDO per order number. It then groups value rows by machine event into TrendDataDO
 * entries. The prepared commands and m_TrendsFamilyDataDO are the state shared across these steps.
 * A handler's position in the Handlers list is the index that value rows are mapped to through
 * ParamKey and that TrendDataDO.Indexes stores.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;

using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv.GetArcTrendsFamilyOperationNS {
	/// <summary>
	/// Sort key for the SortedDictionary that maps a measurement's (point, channel, parameter)
	/// triple to a handler position. Two keys are equal only when all three Guids match. Missing
	/// point or channel IDs are represented as Guid.Empty by both the handler side and the value
	/// side.
	/// </summary>
	internal struct ParamKey : IComparable<ParamKey> {
		// Fields
		private Guid PointID;
		private Guid ChannelSettingID;
		private Guid ParameterSettingID;

		// Methods
		public ParamKey(Guid pointID, Guid channelSettingID, Guid parameterSettingID) {
			PointID = pointID;
			ChannelSettingID = channelSettingID;
			ParameterSettingID = parameterSettingID;
		}
		/// <summary>
		/// Orders keys field by field: PointID decides first, ChannelSettingID only breaks a
		/// PointID tie, and ParameterSettingID only breaks a tie on both. For example, keys with
		/// equal PointID and different ChannelSettingID return the channel comparison result.
		/// </summary>
		public int CompareTo(ParamKey key) {
			int v;
			v = PointID.CompareTo(key.PointID);
			if(v == 0) {
				v = ChannelSettingID.CompareTo(key.ChannelSettingID);
				if(v == 0) {
					v = ParameterSettingID.CompareTo(key.ParameterSettingID);
				}
			}
			return v;
		}
	}
}

namespace Zenledor.VDESrv {

	using Zenledor.VDESrv.GetArcTrendsFamilyOperationNS;
	using System.Collections.Generic;

	internal class GetArcTrendsFamilyOperation : BaseOperation { 
		#region Support Types

		/// <summary>
		/// Column ordinals of the m_sqlSelectParameters SELECT list, which must stay in the same
		/// order as that query's columns. The _e group comes from PS2/RS, joined through
		/// TPARAMS_IN_EM_LINKS. The _m group comes from PS3/RS1, joined through
		/// TPARAMS_IN_MM_LINKS.
		/// </summary>
		private enum ParameterIndexes {
			OrderID					= 0,
			PointNumber				= 1,
			DirectionTypeSymbol		= 2,
			Suffix					= 3,
			PointID					= 4,
			ChannelSettingID		= 5,
			ParameterSettingID		= 6,
			ParamName				= 7,
			PointName				= 8,
			ValueTypeID				= 9,
			SignalTypeID			= 10,
			UnitTypeID				= 11,
			DataTypeID				= 12,
			DataSizeID				= 13,
			IsCalculated			= 14,
			Comment					= 15,
			ChildParameterSettingID_e = 16,
			ChildValueTypeID_e		= 17,
			HighAlarmLevel_e		= 18,
			HaveHighAlarmLevel_e	= 19,
			HighWarningLevel_e		= 20,
			HaveHighWarningLevel_e	= 21,
			LowAlarmLevel_e			= 22,
			HaveLowAlarmLevel_e		= 23,
			LowWarningLevel_e		= 24,
			HaveLowWarningLevel_e	= 25,
			ParamRegionTypeID_e	= 26,
			ChildParameterSettingID_m	= 27,
			ChildValueTypeID_m		= 28,
			HighAlarmLevel_m		= 29,
			HaveHighAlarmLevel_m	= 30,
			HighWarningLevel_m		= 31,
			HaveHighWarningLevel_m	= 32,
			LowAlarmLevel_m			= 33,
			HaveLowAlarmLevel_m		= 34,
			LowWarningLevel_m		= 35,
			HaveLowWarningLevel_m	= 36,
			ParamRegionTypeID_m	= 37,
		}

		/// <summary>
		/// Column ordinals of the m_sqlSelectValues SELECT list, which must stay in the same order
		/// as that query's columns.
		/// </summary>
		private enum ValueIndexes {
			EventTime					= 0,
			EventID						= 1,
			PointID						= 2,
			ChannelSettingID			= 3,
			ParameterSettingID			= 4,
			Value						= 5,
			ParamValueID				= 6,
		}

		/// <summary>
		/// Column ordinals of the m_sqlSelectPhaseNames SELECT list: the parameter ID and the
		/// concatenated display name.
		/// </summary>
		private enum PhaseNameIndexes {
			ParameterSettingID			= 0,
			Name						= 1,
		}

		#endregion Support Types

		#region Fields

		private Guid m_MachineID;
		private Guid m_FamilyID;
		/// <summary>
		/// DateTime.MinValue for the begin time and DateTime.MaxValue for the end time mean no
		/// bound on that side. In those cases neither the SQL clause nor its parameter is added.
		/// </summary>
		private DateTime m_BeginDateTime;
		private DateTime m_EndDateTime;

		/// <summary>
		/// Result object, created in the constructor and filled by CreateTrendsFamilyDO. GetResult
		/// hands back this same instance.
		/// </summary>
		private TrendsFamilyDataDO m_TrendsFamilyDataDO;

		/// <summary>
		/// Display option passed to CommonRoutines.MakeParamNameAccordingToOptions when handler
		/// names are built.
		/// </summary>
		private readonly NamesPointsShowModes m_ShowModeNamePoint;

		/// <summary>
		/// Commands created in CreateSQLs on m_SQLConnection and released in DisposeSQLs. Each
		/// stays null until it is created.
		/// </summary>
		private SqlCommand m_sqlSelectMachineModelID;
		private SqlCommand m_sqlSelectPhaseNames;
		private SqlCommand m_sqlSelectParameters;
		private SqlCommand m_sqlSelectValues; 
		#endregion Fields

		#region Constructs And Destructs
			/// <summary>
			/// Declares a read-only operation needing a read block and R rights, and stores the
			/// query bounds. It also creates the result object with machine and family set and
			/// SubFamilyId set to Guid.Empty.
			/// </summary>
			public GetArcTrendsFamilyOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineID, Guid familyID,
				DateTime beginDateTime, DateTime endDateTime, NamesPointsShowModes smNamePoint) :
				base(parentOperation, contextObject) {
				m_OperationName = ResourceLoaderStr.GetString("GetArcTrendsFamilyOperation");

				m_OperationAction = OperationActionType.DataRead;

				m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
				m_CurrentHandler.Rights = ReqRights.R;
				m_UseSQL = true;

				m_MachineID = machineID;
				m_FamilyID = familyID;

				m_BeginDateTime = beginDateTime;
				m_EndDateTime = endDateTime;

				m_ShowModeNamePoint = smNamePoint;

				m_TrendsFamilyDataDO = new TrendsFamilyDataDO();
				m_TrendsFamilyDataDO.MachineId = machineID;
				m_TrendsFamilyDataDO.FamilyId = familyID;
				m_TrendsFamilyDataDO.SubFamilyId = Guid.Empty;
			}
		#endregion Constructs And Destructs

		#region QA Methods
			/// <summary>
			/// CreateSQLs must run before CreateTrendsFamilyDO, which uses every command. The
			/// finally block disposes whatever was created, even if CreateSQLs fails partway;
			/// DisposeSQLs tolerates the nulls left behind.
			/// </summary>
			public override void DoExecute() {
				try {
					CreateSQLs();
					CreateTrendsFamilyDO();
				} finally {
					DisposeSQLs();
				}
			}
		#endregion QA Methods

		#region Get Results methods

		/// <summary>
		/// Always reports success and returns the shared result instance, so it is only meaningful
		/// after DoExecute has filled it.
		/// </summary>
		public override bool GetResult(out object Result) {
			Result = m_TrendsFamilyDataDO;

			return true;
		}

		#endregion Get Results methods

		#region Private Methods

			/// <summary>
			/// Builds and prepares all four commands with typed parameters. CommandTimeout 0
			/// removes the SqlClient time limit, so long archive reads are not cut off.
			/// </summary>
			private void CreateSQLs() {
				string sql;

				//** m_sqlSelectMachineModelID ********************************************************
				sql = @"
					    SELECT 
						    MACHINE_MODEL_SETTING_ID 
					    FROM 
						    TMACHINES 
					    WHERE 
						    MACHINE_ID=@MachineID";

				m_sqlSelectMachineModelID = new SqlCommand(sql, m_SQLConnection);
				m_sqlSelectMachineModelID.CommandTimeout = 0;

				m_sqlSelectMachineModelID.Parameters.Add(new SqlParameter("MachineID", System.Data.SqlDbType.UniqueIdentifier));

				m_sqlSelectMachineModelID.Prepare();

				//** m_sqlSelectPhaseNames ********************************************************
				sql = @"

                SELECT DISTINCT
                    PS.PARAMETER_SETTING_ID, PS.NAME + ' ' + PS1.NAME
                FROM 
                    TFAMILY F
                        JOIN TPARAMETERS_FAMILY_LINKS PFL ON F.FAMILY_ID=PFL.FAMILY_ID
		                JOIN TPARAMETER_SETTINGS PS ON PFL.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
		                JOIN TPARAMS_IN_EM_LINKS PIEL ON PS.PARAMETER_SETTING_ID=PIEL.DST_PARAMETER_SETTING_ID
		                JOIN TPARAMETER_SETTINGS PS1 ON PIEL.SRC_PARAMETER_SETTING_ID=PS1.PARAMETER_SETTING_ID
                WHERE
                    F.FAMILY_ID=@FamilyID AND
                    F.MACHINE_MODEL_SETTING_ID=@MachineModelSettingID AND
                    PS.VALUE_TYPE_ID=@ValueTypePhase
                ORDER BY
	                PS.PARAMETER_SETTING_ID";

				// The phase query returns one display name per phase-type parameter of the family,
				// made from the parameter's own name plus the name of its source parameter linked
				// through TPARAMS_IN_EM_LINKS.
				m_sqlSelectPhaseNames = new SqlCommand(sql, m_SQLConnection);
				m_sqlSelectPhaseNames.CommandTimeout = 0;

				m_sqlSelectPhaseNames.Parameters.Add(new SqlParameter("FamilyID", System.Data.SqlDbType.UniqueIdentifier));
				m_sqlSelectPhaseNames.Parameters.Add(new SqlParameter("MachineModelSettingID", System.Data.SqlDbType.UniqueIdentifier));
				m_sqlSelectPhaseNames.Parameters.Add(new SqlParameter("ValueTypePhase", System.Data.SqlDbType.Int));

				m_sqlSelectPhaseNames.Prepare();


				//** m_sqlSelectParameters ********************************************************
				sql = @"

                SELECT
                    PFL.ORDER_NUMBER AS ORDERID, P.POINT_NUMBER, DT.DIRECTION_TYPE_SYMBOL, PNTS.SUFFIX,
	                PFL.POINT_ID, PFL.CHANNEL_SETTING_ID, PFL.PARAMETER_SETTING_ID,
                    PS.NAME AS NAME1, PNTS.NAME AS NAME2, PS.VALUE_TYPE_ID, PS.SIGNAL_TYPE_ID, PS.UNIT_TYPE_ID, 
                    PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, PS.IS_CALCULATED, PS.COMMENT,
	                PS2.PARAMETER_SETTING_ID AS CHILD_PARAMETER_SETTING_ID, PS2.VALUE_TYPE_ID AS CHILD_VALUE_TYPE_ID,
                    RS.HIGH_ALARM_LEVEL, RS.HAVE_HIGH_ALARM_LEVEL, RS.HIGH_WARNING_LEVEL, 
                    RS.HAVE_HIGH_WARNING_LEVEL, RS.LOW_ALARM_LEVEL, RS.HAVE_LOW_ALARM_LEVEL, 
                    RS.LOW_WARNING_LEVEL, RS.HAVE_LOW_WARNING_LEVEL, RS.PARAM_REGION_TYPE_ID,
	                PS3.PARAMETER_SETTING_ID AS CHILD_PARAMETER_SETTING_ID1, PS3.VALUE_TYPE_ID AS CHILD_VALUE_TYPE_ID1,
                    RS1.HIGH_ALARM_LEVEL, RS1.HAVE_HIGH_ALARM_LEVEL, RS1.HIGH_WARNING_LEVEL, 
                    RS1.HAVE_HIGH_WARNING_LEVEL, RS1.LOW_ALARM_LEVEL, RS1.HAVE_LOW_ALARM_LEVEL, 
                    RS1.LOW_WARNING_LEVEL, RS1.HAVE_LOW_WARNING_LEVEL, RS1.PARAM_REGION_TYPE_ID
                FROM 
                    TFAMILY F
                        JOIN TPARAMETERS_FAMILY_LINKS PFL ON F.FAMILY_ID=PFL.FAMILY_ID
		                JOIN TPARAMETER_SETTINGS PS ON PFL.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
		                LEFT OUTER JOIN TPOINT P ON PFL.POINT_ID=P.POINT_ID
		                LEFT OUTER JOIN TPOINT_SETTINGS PNTS ON P.POINT_SETTING_ID=PNTS.POINT_SETTING_ID
                        LEFT OUTER JOIN TPARAMS_IN_EM_LINKS PIEL ON PS.PARAMETER_SETTING_ID=PIEL.SRC_PARAMETER_SETTING_ID
                        LEFT OUTER JOIN TPARAMETER_SETTINGS PS2 ON PIEL.DST_PARAMETER_SETTING_ID=PS2.PARAMETER_SETTING_ID
                        LEFT OUTER JOIN TREGION_SETTINGS RS ON PS2.PARAMETER_SETTING_ID=RS.PARAMETER_SETTING_ID
                        LEFT OUTER JOIN TPARAMS_IN_MM_LINKS PIML ON PS.PARAMETER_SETTING_ID=PIML.SRC_PARAMETER_SETTING_ID
                        LEFT OUTER JOIN TPARAMETER_SETTINGS PS3 ON PIML.DST_PARAMETER_SETTING_ID=PS3.PARAMETER_SETTING_ID
                        LEFT OUTER JOIN TREGION_SETTINGS RS1 ON PS3.PARAMETER_SETTING_ID=RS1.PARAMETER_SETTING_ID
		                LEFT OUTER JOIN TCHANNEL_SETTINGS CS ON PFL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID
		                LEFT OUTER JOIN TDIRECTION_TYPES DT ON CS.DIRECTION_TYPE_ID=DT.DIRECTION_TYPE_ID
                WHERE
                    F.FAMILY_ID=@FamilyID AND
	                F.MACHINE_MODEL_SETTING_ID=@MachineModelSettingID
                ORDER BY
	                PFL.ORDER_NUMBER";

				// The outer joins to EM and MM child links can return several rows for the same
				// family link. All of them share one ORDER_NUMBER, and CreateTrendsFamilyDO relies
				// on that ordering to merge them into a single handler.
				m_sqlSelectParameters = new SqlCommand(sql, m_SQLConnection);
				m_sqlSelectParameters.CommandTimeout = 0;

				m_sqlSelectParameters.Parameters.Add(new SqlParameter("FamilyID", System.Data.SqlDbType.UniqueIdentifier));
				m_sqlSelectParameters.Parameters.Add(new SqlParameter("MachineModelSettingID", System.Data.SqlDbType.UniqueIdentifier));

				m_sqlSelectParameters.Prepare();



				//** m_sqlSelectValues ***************************************************************
				sql = @"

                SELECT
                    ME.EVENT_TIME, ME.MACHINE_EVENT_ID, M.POINT_ID, M.CHANNEL_SETTING_ID, M.PARAMETER_SETTING_ID, 
	                PV.VALUE, PV.PARAM_VALUE_ID
                FROM
                    TPARAM_VALUES PV
                        JOIN TMEASUREMENTS M ON PV.MEASUREMENT_ID=M.MEASUREMENT_ID
                        JOIN TMACHINE_EVENTS ME ON M.MACHINE_EVENT_ID=ME.MACHINE_EVENT_ID
		                JOIN TPARAMETERS_FAMILY_LINKS PFL ON (M.POINT_ID=PFL.POINT_ID OR (M.POINT_ID IS NULL AND PFL.POINT_ID=@EmptyGuid))AND
							                                 (M.CHANNEL_SETTING_ID=PFL.CHANNEL_SETTING_ID OR (M.CHANNEL_SETTING_ID IS NULL AND PFL.CHANNEL_SETTING_ID=@EmptyGuid))AND
							                                 M.PARAMETER_SETTING_ID=PFL.PARAMETER_SETTING_ID
                WHERE
                    ME.TYPE_EVENT_ID=@TypeEventID AND
                    ME.MACHINE_ID=@MachineID AND
	                PFL.FAMILY_ID=@FamilyID";

				// Whether each bound is used is decided by the same comparisons three times: here
				// for the SQL text, when parameters are added, and when values are assigned in
				// CreateTrendsFamilyDO. All three must stay in agreement.
				if(m_BeginDateTime != DateTime.MinValue) {
					sql = sql +
						" AND ME.EVENT_TIME>=@BeginDateTime";
				}

				if(m_EndDateTime != DateTime.MaxValue) {
					sql = sql +
						" AND ME.EVENT_TIME<=@EndDateTime";
				}

				// Appends a regime filter taken from the user's settings. The fragment refers to
				// the event table by the alias ME, so that alias must not change.
				sql = sql + " AND " + GetOperationBase.GetSQLFilterForRegime("ME", m_CurrentHandler.CurrentClientHandler.UserSettings.ShowModeForTrendsAndParameters);

				// Rows of one event must be contiguous, because the grouping loop starts a new
				// TrendDataDO whenever the event ID changes; ordering by time and then event ID
				// guarantees this.
				sql = sql +
					@" 

                ORDER BY 
                    ME.EVENT_TIME, ME.MACHINE_EVENT_ID, M.POINT_ID, M.CHANNEL_SETTING_ID, M.PARAMETER_SETTING_ID";

				m_sqlSelectValues = new SqlCommand(sql, m_SQLConnection);

				m_sqlSelectValues.CommandTimeout = 0;
				// EmptyGuid lets a measurement with a NULL point or channel match a family link
				// that stores Guid.Empty in that column.
				m_sqlSelectValues.Parameters.Add(new SqlParameter("EmptyGuid", System.Data.SqlDbType.UniqueIdentifier));
				m_sqlSelectValues.Parameters.Add(new SqlParameter("TypeEventID", System.Data.SqlDbType.Int));
				m_sqlSelectValues.Parameters.Add(new SqlParameter("MachineID", System.Data.SqlDbType.UniqueIdentifier));
				m_sqlSelectValues.Parameters.Add(new SqlParameter("FamilyID", System.Data.SqlDbType.UniqueIdentifier));

				if(m_BeginDateTime != DateTime.MinValue) {
					m_sqlSelectValues.Parameters.Add(new SqlParameter("BeginDateTime", System.Data.SqlDbType.DateTime));
				}

				if(m_EndDateTime != DateTime.MaxValue) {
					m_sqlSelectValues.Parameters.Add(new SqlParameter("EndDateTime", System.Data.SqlDbType.DateTime));
				}

				m_sqlSelectValues.Prepare();
			}

			/// <summary>
			/// Null checks let this run after a partial CreateSQLs failure.
			/// </summary>
			private void DisposeSQLs() {
				if(m_sqlSelectMachineModelID != null) {
					m_sqlSelectMachineModelID.Dispose();
				}
				if(m_sqlSelectPhaseNames != null) {
					m_sqlSelectPhaseNames.Dispose();
				}
				if(m_sqlSelectParameters != null) {
					m_sqlSelectParameters.Dispose();
				}
				if(m_sqlSelectValues != null) {
					m_sqlSelectValues.Dispose();
				}
			}

			/// <summary>
			/// Copies one event's scratch arrays into trendDataDO. When every handler has a value,
			/// Values is stored densely in handler order and Indexes is null. Otherwise only
			/// flagged positions are stored, with Indexes giving each value's handler position.
			/// Example: with 3 handlers and values only at 0 and 2, the count is 2, not 3, so
			/// Values becomes [v0, v2] and Indexes becomes [0, 2].
			/// </summary>
			private void StoreTempArrayValuesToTrendDataDO(TrendDataDO trendDataDO, float[] aValues, bool[] aIndexes,
				int nHandlerCount, int nParamCount) {

				// Clearing first makes the outcome depend only on the arrays passed in.
				trendDataDO.Values.Clear();
				if(trendDataDO.Indexes != null) {
					trendDataDO.Indexes.Clear();
				}

				if(nParamCount == nHandlerCount) {
					foreach(float d in aValues) {
						trendDataDO.Values.Add(d);
					}

					trendDataDO.Indexes = null;
					return;
				}

				// Indexes is created on demand because the dense case leaves it null.
				if(trendDataDO.Indexes == null) {
					trendDataDO.Indexes = new List<short>();
				}

				short index;

				// The index is a short because Indexes is a List<short>.
				for(index = 0; index < nHandlerCount; index++) {
					if(aIndexes[index] == true) {
						trendDataDO.Values.Add(aValues[index]);
						trendDataDO.Indexes.Add(index);
					}
				}
			}

			/// <summary>
			/// Runs the prepared commands in dependency order. The machine model ID feeds the phase
			/// and parameter queries. The phase names feed handler naming. The handlers define the
			/// key map and array sizes used while reading values.
			/// </summary>
			private void CreateTrendsFamilyDO() {
				SqlDataReader dr = null;

				SortedDictionary<ParamKey, int> aParamKeys = new SortedDictionary<ParamKey, int>();
				SortedDictionary<Guid, string> aPhaseNames = new SortedDictionary<Guid, string>();

				m_sqlSelectMachineModelID.Parameters["MachineID"].Value = m_MachineID;
				// For a machine with no row, ExecuteScalar returns null and the unboxing cast
				// throws, so the operation fails before any handler is built.
				Guid machineModelSettingID = (Guid)m_sqlSelectMachineModelID.ExecuteScalar();

				m_sqlSelectPhaseNames.Parameters["FamilyID"].Value = m_FamilyID;
				m_sqlSelectPhaseNames.Parameters["MachineModelSettingID"].Value = machineModelSettingID;
				m_sqlSelectPhaseNames.Parameters["ValueTypePhase"].Value = (int)ValueTypes.Phase;

				dr = m_sqlSelectPhaseNames.ExecuteReader();
				try {
					while(dr.Read()) {
						Guid parameterSettingID = dr.GetGuid((int)PhaseNameIndexes.ParameterSettingID);
						string name = dr.GetString((int)PhaseNameIndexes.Name);

						// SortedDictionary.Add throws on a repeated key, so each parameter ID must
						// come back with a single name.
						aPhaseNames.Add(parameterSettingID, name);
					}
				} finally {
					dr.Close();
					dr.Dispose();
				}

				m_sqlSelectParameters.Parameters["FamilyID"].Value = m_FamilyID;
				m_sqlSelectParameters.Parameters["MachineModelSettingID"].Value = machineModelSettingID;

				dr = m_sqlSelectParameters.ExecuteReader();
				try {
					// A row whose order number differs from the previous row starts a new handler.
					// The -1 start makes the first row do so. Further rows with the same order
					// number only contribute thresholds.
					int curOrderID = -1;
					TrendHandlerDO trendHandlerDO = null;

					int orderID;
					int pointNumber;
					string directionTypeSymbol;
					string suffix;

					Guid pointID;
					Guid channelSettingID;
					Guid parameterSettingID;

					string name2;

					string parameterName;
					ValueTypes valueTypeID;
					SignalTypes signalTypeID;
					UnitTypes unitTypeID;
					DataTypes dataTypeID;
					DataSizes dataSizeID;
					bool isCalculated;
					string comment;

					m_TrendsFamilyDataDO.Handlers.Clear();
					while(dr.Read()) {
						Guid childParameterID_e;
						// Threshold locals are reset on every row, so a row without an envelope
						// child keeps the defaults and does not reach the ParamRegion assignments
						// below.
						ValueTypes childValueTypeID_e = ValueTypes.Undefined;
						float highAlarmLevel_e = 0.0f;
						bool haveHighAlarmLevel_e = false;
						float highWarningLevel_e = 0.0f;
						bool haveHighWarningLevel_e = false;
						float lowAlarmLevel_e = 0.0f;
						bool haveLowAlarmLevel_e = false;
						float lowWarningLevel_e = 0.0f;
						bool haveLowWarningLevel_e = false;
						ParamRegionTypes paramRegionTypeID_e = ParamRegionTypes.None;


						Guid childParameterID_m;
						ValueTypes childValueTypeID_m = ValueTypes.Undefined;
						float highAlarmLevel_m = 0.0f;
						bool haveHighAlarmLevel_m = false;
						float highWarningLevel_m = 0.0f;
						bool haveHighWarningLevel_m = false;
						float lowAlarmLevel_m = 0.0f;
						bool haveLowAlarmLevel_m = false;
						float lowWarningLevel_m = 0.0f;
						bool haveLowWarningLevel_m = false;
						ParamRegionTypes paramRegionTypeID_m = ParamRegionTypes.None;

						orderID = dr.GetInt32((int)ParameterIndexes.OrderID);
						// Nullable point data falls back to -1 for the point number and to empty
						// strings for text.
						pointNumber = (dr.IsDBNull((int)ParameterIndexes.PointNumber) == false)?dr.GetInt32((int)ParameterIndexes.PointNumber):-1;
						directionTypeSymbol = (dr.IsDBNull((int)ParameterIndexes.DirectionTypeSymbol) == false)?dr.GetString((int)ParameterIndexes.DirectionTypeSymbol):"";
						suffix = (dr.IsDBNull((int)ParameterIndexes.Suffix) == false)?dr.GetString((int)ParameterIndexes.Suffix):"";
						pointID = dr.GetGuid((int)ParameterIndexes.PointID);
						channelSettingID = dr.GetGuid((int)ParameterIndexes.ChannelSettingID);
						parameterSettingID = dr.GetGuid((int)ParameterIndexes.ParameterSettingID);
						parameterName = dr.GetString((int)ParameterIndexes.ParamName);
						name2 = (dr.IsDBNull((int)ParameterIndexes.PointName) == false)?dr.GetString((int)ParameterIndexes.PointName):"";
						valueTypeID = (ValueTypes)dr.GetInt32((int)ParameterIndexes.ValueTypeID);
						signalTypeID = (SignalTypes)dr.GetInt32((int)ParameterIndexes.SignalTypeID);
						unitTypeID = (UnitTypes)dr.GetInt32((int)ParameterIndexes.UnitTypeID);
						dataTypeID = (DataTypes)dr.GetInt32((int)ParameterIndexes.DataTypeID);
						dataSizeID = (DataSizes)dr.GetInt32((int)ParameterIndexes.DataSizeID);
						// IS_CALCULATED is read as Int16; any nonzero value means true.
						isCalculated = (dr.GetInt16((int)ParameterIndexes.IsCalculated)==0)?false:true;
						comment = (dr.IsDBNull((int)ParameterIndexes.Comment) == false)?dr.GetString((int)ParameterIndexes.Comment):"";

						// The EM child's region values are read only when a child exists and is of
						// Envelope type; the MM block below follows the same rule.
						if(dr.IsDBNull((int)ParameterIndexes.ChildParameterSettingID_e) == false) {
							childParameterID_e = dr.GetGuid((int)ParameterIndexes.ChildParameterSettingID_e);
							childValueTypeID_e = (ValueTypes)dr.GetInt32((int)ParameterIndexes.ChildValueTypeID_e);

							if(childValueTypeID_e == ValueTypes.Envelope) {
								highAlarmLevel_e = dr.GetFloat((int)ParameterIndexes.HighAlarmLevel_e);
								haveHighAlarmLevel_e = (dr.GetInt16((int)ParameterIndexes.HaveHighAlarmLevel_e)==0)?false:true;
								highWarningLevel_e = dr.GetFloat((int)ParameterIndexes.HighWarningLevel_e);
								haveHighWarningLevel_e = (dr.GetInt16((int)ParameterIndexes.HaveHighWarningLevel_e)==0)?false:true;
								lowAlarmLevel_e = dr.GetFloat((int)ParameterIndexes.LowAlarmLevel_e);
								haveLowAlarmLevel_e = (dr.GetInt16((int)ParameterIndexes.HaveLowAlarmLevel_e)==0)?false:true;
								lowWarningLevel_e = dr.GetFloat((int)ParameterIndexes.LowWarningLevel_e);
								haveLowWarningLevel_e = (dr.GetInt16((int)ParameterIndexes.HaveLowWarningLevel_e)==0)?false:true;
								paramRegionTypeID_e = (ParamRegionTypes)dr.GetInt32((int)ParameterIndexes.ParamRegionTypeID_e);
							}
						}

						if(dr.IsDBNull((int)ParameterIndexes.ChildParameterSettingID_m) == false) {
							childParameterID_m = dr.GetGuid((int)ParameterIndexes.ChildParameterSettingID_m);
							childValueTypeID_m = (ValueTypes)dr.GetInt32((int)ParameterIndexes.ChildValueTypeID_m);

							if(childValueTypeID_m == ValueTypes.Envelope) {
								highAlarmLevel_m = dr.GetFloat((int)ParameterIndexes.HighAlarmLevel_m);
								haveHighAlarmLevel_m = (dr.GetInt16((int)ParameterIndexes.HaveHighAlarmLevel_m)==0)?false:true;
								highWarningLevel_m = dr.GetFloat((int)ParameterIndexes.HighWarningLevel_m);
								haveHighWarningLevel_m = (dr.GetInt16((int)ParameterIndexes.HaveHighWarningLevel_m)==0)?false:true;
								lowAlarmLevel_m = dr.GetFloat((int)ParameterIndexes.LowAlarmLevel_m);
								haveLowAlarmLevel_m = (dr.GetInt16((int)ParameterIndexes.HaveLowAlarmLevel_m)==0)?false:true;
								lowWarningLevel_m = dr.GetFloat((int)ParameterIndexes.LowWarningLevel_m);
								haveLowWarningLevel_m = (dr.GetInt16((int)ParameterIndexes.HaveLowWarningLevel_m)==0)?false:true;
								paramRegionTypeID_m = (ParamRegionTypes)dr.GetInt32((int)ParameterIndexes.ParamRegionTypeID_m);
							}
						}


						// Name choice: Direction and Suffix signals use the point name. Parameters
						// found in the phase map use the phase name. Others use their own name.
						// The result is then formatted according to m_ShowModeNamePoint.
						if(curOrderID != orderID) {
							string name;

							if(signalTypeID == SignalTypes.Direction || signalTypeID == SignalTypes.Suffix) {
								name = name2;
							} else if(aPhaseNames.ContainsKey(parameterSettingID)) {
								name = aPhaseNames[parameterSettingID];
							} else {
								name = parameterName;
							}

							trendHandlerDO = new TrendHandlerDO();
							m_TrendsFamilyDataDO.Handlers.Add(trendHandlerDO);

							trendHandlerDO.Parameter = new ParameterProperties();
							trendHandlerDO.Parameter.Comments = comment;
							trendHandlerDO.Parameter.DataSize = dataSizeID;
							trendHandlerDO.Parameter.DataType = dataTypeID;
							trendHandlerDO.Parameter.Identifier = parameterSettingID;
							trendHandlerDO.Parameter.IsCalculated = isCalculated;
							trendHandlerDO.Parameter.Name = CommonRoutines.MakeParamNameAccordingToOptions(name, valueTypeID, signalTypeID, pointNumber, directionTypeSymbol, 
								name2, suffix, m_ShowModeNamePoint);
							trendHandlerDO.Parameter.OrderNumer = orderID;


							trendHandlerDO.Parameter.ParameterValueType = valueTypeID;
							trendHandlerDO.Parameter.UnitType = unitTypeID;

							trendHandlerDO.SignalType = signalTypeID;

							// DIdentifier holds the triple later turned into the ParamKey for this
							// handler.
							trendHandlerDO.DIdentifier = new Zenledor.VDEFacade.DataIdentifierDO();
							trendHandlerDO.DIdentifier.MachineId = m_MachineID;
							trendHandlerDO.DIdentifier.PointId = pointID;
							trendHandlerDO.DIdentifier.ChannelId = channelSettingID;
							trendHandlerDO.DIdentifier.ParameterId = parameterSettingID;

							// Each handler starts with a fresh ParamRegionProperties, so
							// thresholds never carry over between handlers.
							trendHandlerDO.ParamRegion = new ParamRegionProperties();

							curOrderID = orderID;
						}

						// An EM-linked envelope with a Scalar region takes precedence over an
						// MM-linked one. Among several rows with the same order number, the last
						// qualifying row's thresholds win.
						if(childValueTypeID_e == ValueTypes.Envelope && paramRegionTypeID_e == ParamRegionTypes.Scalar) {
							trendHandlerDO.ParamRegion.HighAlarmLevel = highAlarmLevel_e;
							trendHandlerDO.ParamRegion.HaveHighAlarmLevel = haveHighAlarmLevel_e;
							trendHandlerDO.ParamRegion.HighWarningLevel = highWarningLevel_e;
							trendHandlerDO.ParamRegion.HaveHighWarningLevel = haveHighWarningLevel_e;
							trendHandlerDO.ParamRegion.LowAlarmLevel = lowAlarmLevel_e;
							trendHandlerDO.ParamRegion.HaveLowAlarmLevel = haveLowAlarmLevel_e;
							trendHandlerDO.ParamRegion.LowWarningLevel = lowWarningLevel_e;
							trendHandlerDO.ParamRegion.HaveLowWarningLevel = haveLowWarningLevel_e;
						} else if(childValueTypeID_m == ValueTypes.Envelope && paramRegionTypeID_m == ParamRegionTypes.Scalar) {
							trendHandlerDO.ParamRegion.HighAlarmLevel = highAlarmLevel_m;
							trendHandlerDO.ParamRegion.HaveHighAlarmLevel = haveHighAlarmLevel_m;
							trendHandlerDO.ParamRegion.HighWarningLevel = highWarningLevel_m;
							trendHandlerDO.ParamRegion.HaveHighWarningLevel = haveHighWarningLevel_m;
							trendHandlerDO.ParamRegion.LowAlarmLevel = lowAlarmLevel_m;
							trendHandlerDO.ParamRegion.HaveLowAlarmLevel = haveLowAlarmLevel_m;
							trendHandlerDO.ParamRegion.LowWarningLevel = lowWarningLevel_m;
							trendHandlerDO.ParamRegion.HaveLowWarningLevel = haveLowWarningLevel_m;
						}
					}
				} finally {
					dr.Close();
					dr.Dispose();
				}

				//-------------------------------------------

				int iIndex;

				// Maps each handler's triple to its position in Handlers. Add throws if two
				// handlers share the same triple.
				for(iIndex = 0; iIndex < m_TrendsFamilyDataDO.Handlers.Count; iIndex++) {
					Zenledor.VDEFacade.DataIdentifierDO dataIdentifier = m_TrendsFamilyDataDO.Handlers[iIndex].DIdentifier;

					aParamKeys.Add(new ParamKey(dataIdentifier.PointId, dataIdentifier.ChannelId, dataIdentifier.ParameterId), iIndex);
				}

				m_sqlSelectValues.Parameters["EmptyGuid"].Value = Guid.Empty;
				// Only events of the ArchiveImport type are read.
				m_sqlSelectValues.Parameters["TypeEventID"].Value = (int)TypeEventIdentifiers.ArchiveImport;
				m_sqlSelectValues.Parameters["MachineID"].Value = m_MachineID;
				m_sqlSelectValues.Parameters["FamilyID"].Value = m_FamilyID;

				if(m_BeginDateTime != DateTime.MinValue) {
					m_sqlSelectValues.Parameters["BeginDateTime"].Value = m_BeginDateTime;
				}

				if(m_EndDateTime != DateTime.MaxValue) {
					m_sqlSelectValues.Parameters["EndDateTime"].Value = m_EndDateTime;
				}

				dr = m_sqlSelectValues.ExecuteReader();
				try {
					// Holds the ID of the event being accumulated. Starting at Guid.Empty makes
					// the first row open a group.
					Guid eventID_1 = Guid.Empty;

					// Scratch arrays are sized to the handler count and reused for every event;
					// they are cleared when a new event begins.
					float[] aValues = new float[m_TrendsFamilyDataDO.Handlers.Count];
					bool[] aIndexes = new bool[m_TrendsFamilyDataDO.Handlers.Count];
					int paramsCount = 0;

					DateTime eventTime;
					Guid eventID;
					Guid pointID;
					Guid channelSettingID;
					Guid parameterSettingID;
					float value;

					TrendDataDO trendDataDO = null;

					m_TrendsFamilyDataDO.Data.Clear();
					while(dr.Read()) {
						eventTime = dr.GetDateTime((int)ValueIndexes.EventTime);
						eventID = dr.GetGuid((int)ValueIndexes.EventID);
						// NULL point or channel IDs become Guid.Empty so they match keys built
						// from handlers that store Guid.Empty.
						pointID = (dr.IsDBNull((int)ValueIndexes.PointID) == false)?dr.GetGuid((int)ValueIndexes.PointID):Guid.Empty;
						channelSettingID = (dr.IsDBNull((int)ValueIndexes.ChannelSettingID) == false)?dr.GetGuid((int)ValueIndexes.ChannelSettingID):Guid.Empty;
						parameterSettingID = dr.GetGuid((int)ValueIndexes.ParameterSettingID);
						value = dr.GetFloat((int)ValueIndexes.Value);
						dr.GetGuid((int)ValueIndexes.ParamValueID);

						// On an event change, the previous group is flushed into its TrendDataDO,
						// and a new entry stamped with this event's time is added and the scratch
						// state reset.
						if(eventID_1 != eventID) {
							if(trendDataDO != null) {
								StoreTempArrayValuesToTrendDataDO(trendDataDO, aValues, aIndexes, m_TrendsFamilyDataDO.Handlers.Count, paramsCount);
							}

							trendDataDO = new TrendDataDO();
							trendDataDO.TimeStamp = eventTime;

							m_TrendsFamilyDataDO.Data.Add(trendDataDO);

							Array.Clear(aValues, 0, aValues.Length);
							Array.Clear(aIndexes, 0, aIndexes.Length);
							paramsCount = 0;

							eventID_1 = eventID;
						}

						int index;
						ParamKey paramKey = new ParamKey(pointID, channelSettingID, parameterSettingID);

						// Rows whose triple matches no handler are ignored. A repeated triple
						// within one event is counted once, and its later value overwrites the
						// earlier one.
						if(aParamKeys.TryGetValue(paramKey, out index)) {
							if(aIndexes[index] == false) {
								aIndexes[index] = true;
								paramsCount++;
							}

							aValues[index] = value;
						}
					}

					// Flushes the last event; when no rows came back, Data stays empty.
					if(trendDataDO != null) {
						StoreTempArrayValuesToTrendDataDO(trendDataDO, aValues, aIndexes, m_TrendsFamilyDataDO.Handlers.Count, paramsCount);
					}

					// TrendValueCount becomes the number of events in which each handler has a
					// value. Dense entries count for every handler. Example: with 2 handlers and
					// events {dense, sparse [1]}, the counts are 1 and 2.
					foreach(TrendDataDO to in m_TrendsFamilyDataDO.Data) {
						if(to.Indexes == null) {
							foreach(TrendHandlerDO th in m_TrendsFamilyDataDO.Handlers) {
								th.TrendValueCount++;
							}
						} else {
							foreach(short iHandlerIndex in to.Indexes) {
								m_TrendsFamilyDataDO.Handlers[iHandlerIndex].TrendValueCount++;
							}
						}
					}
				} finally {
					dr.Close();
					dr.Dispose();
				}
			}

		#endregion Private Methods

	}
}
