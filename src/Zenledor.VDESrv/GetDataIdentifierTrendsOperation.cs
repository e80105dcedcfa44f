/*
 * Reads trend data for a list of data identifiers, each made of a machine, point, channel and
 * parameter, within an optional time window, and returns it as one
 * DataIdentifierTrendsFamilyDataDO. DoExecute first builds six SQL commands whose WHERE clauses OR
 * together one term per identifier. CreateTrendsFamilyDO then runs them one after another on the
 * shared m_SQLConnection: machine paths first, then formula, regime, vibration and ORT vibration
 * settings, each of which becomes TrendHandlerDO entries. The handlers are sorted against the
 * requested identifiers, and each handler's list position becomes the slot its values take;
 * measured values are then read event by event into TrendDataDO rows, stored densely or sparsely,
 * and counted per handler. The commands exist only during DoExecute, while GetResult hands back
 * the result object created in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;

using Zenledor.DomainObjects;

using Zenledor.VDECommon;
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;
using Zenledor.VDESrv.GetDataIdentifierTrendsOperationNS;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// A read operation built on BaseOperation. The constructor records the request and creates the
    /// empty result, DoExecute fills that result, and GetResult hands it out. Fields set in the
    /// constructor are readonly, while the six command fields are assigned anew each time
    /// CreateSQLs runs.
    /// </summary>
    class GetDataIdentifierTrendsOperation : BaseOperation
    {
        /// <summary>
        /// The requested identifiers. Each element adds one OR term to all six queries, and the
        /// same array is handed to TrendHandlerComparer to order the handlers after all settings
        /// are read.
        /// </summary>
        private readonly DataIdentifierDO[] m_DataIdentifiers;

        /// <summary>
        /// Inclusive lower bound on ME.EVENT_TIME in the values query only; the settings queries
        /// ignore the window, so handlers are built even when no value falls inside it.
        /// </summary>
        private readonly DateTime m_BeginDateTime;
        /// <summary>
        /// Inclusive upper bound, applied with &lt;=, so an event stamped exactly at this time is
        /// still read.
        /// </summary>
        private readonly DateTime m_EndDateTime;

        /// <summary>
        /// Created once in the constructor, so GetResult has an object to return even when
        /// CreateTrendsFamilyDO returns early on an empty identifier list; CreateTrendsFamilyDO
        /// fills its MachinePathes, Handlers and Data.
        /// </summary>
        private readonly DataIdentifierTrendsFamilyDataDO m_TrendsFamilyDataDO;

        /// <summary>
        /// Each command field is assigned by CreateSQLs and disposed by DisposeSQLs; it stays null
        /// until CreateSQLs assigns it, which is why DisposeSQLs tests each field first.
        /// </summary>
        private SqlCommand m_sqlSelectMachinePathes;
        /// <summary>
        /// Formula settings per machine and parameter; its rows become handlers whose point and
        /// channel are empty.
        /// </summary>
        private SqlCommand m_sqlSelectMachineFormulas;
        /// <summary>
        /// Regime settings, chosen by signal type RPM or regime parameter, both bound as
        /// SqlParameters.
        /// </summary>
        private SqlCommand m_sqlSelectRegimeParameters;
        /// <summary>
        /// Vibration settings from three UNION parts reached through element model links; all three
        /// parts share one filter text.
        /// </summary>
        private SqlCommand m_sqlSelectVibroParameters;
        /// <summary>
        /// Vibration settings for points tied to machines through ORT point links rather than
        /// through element models.
        /// </summary>
        private SqlCommand m_sqlSelectORTVibroParameters;
        /// <summary>
        /// Measured values of inspection and out-of-route events; the only command whose text
        /// depends on the time window.
        /// </summary>
        private SqlCommand m_sqlSelectValues;

        /// <summary>
        /// Column positions of the machine path query; they must follow its SELECT order.
        /// </summary>
        private enum MachinePathesIndexes
        {
            /// <summary>
            /// Ordinals start at zero to match SqlDataReader's zero-based column indexing, and each
            /// later member is one greater, so inserting a member shifts every following column.
            /// </summary>
            MachineID = 0,
            ShopID,
            PlantID,
            /// <summary>
            /// All four path columns are read with GetGuid, so each must come back as a non-NULL
            /// uniqueidentifier.
            /// </summary>
            OrganizationID
        }

        /// <summary>
        /// Column positions of the values query; they must follow its SELECT order.
        /// </summary>
        private enum ValueIndexes
        {
            /// <summary>
            /// EventTime and EventID come from the machine event row, so they are equal on every
            /// row of one event, which the grouping loop in CreateTrendsFamilyDO relies on.
            /// </summary>
            EventTime = 0,
            EventID,
            MachineID,
            /// <summary>
            /// PointID and ChannelSettingID may be NULL for machine-level measurements; the reader
            /// checks IsDBNull on both.
            /// </summary>
            PointID,
            ChannelSettingID,
            ParameterSettingID,
            /// <summary>
            /// Read with GetFloat, which does no conversion, so PV.VALUE must come back as a
            /// single-precision real column.
            /// </summary>
            Value,
            ParamValueID
        }

        /// <summary>
        /// Column positions of the formula query; they must follow its SELECT order.
        /// </summary>
        private enum MachineFormulaParameterIndexes
        {
            /// <summary>
            /// Formula rows carry no point or channel columns, unlike the regime and point layouts
            /// below.
            /// </summary>
            MachineID = 0,
            ParameterSettingID,
            /// <summary>
            /// PS.ORDER_ID, stored as the handler's order number.
            /// </summary>
            OrderID,
            Name,
            ValueTypeID,
            SignalTypeID,
            UnitTypeID,
            DataTypeID,
            DataSizeID,
            /// <summary>
            /// Read with GetInt16; any nonzero value means the parameter is calculated.
            /// </summary>
            IsCalculated,
            /// <summary>
            /// May be NULL, in which case the reader substitutes an empty string.
            /// </summary>
            Comment,
            /// <summary>
            /// First of the child columns from the outer joins; NULL here means no linked
            /// parameter, and the columns after it are then not read at all.
            /// </summary>
            ChildParameterSettingID,
            ChildValueTypeID,
            /// <summary>
            /// The level and flag columns from here on are read with GetFloat and GetInt16 only
            /// when the child is RMS, so they may be NULL for other children.
            /// </summary>
            HighAlarmLevel,
            HaveHighAlarmLevel,
            HighWarningLevel,
            HaveHighWarningLevel,
            LowAlarmLevel,
            HaveLowAlarmLevel,
            LowWarningLevel,
            HaveLowWarningLevel,
            /// <summary>
            /// Read only for an RMS child; limits are copied only when this is the model region
            /// type.
            /// </summary>
            ParamRegionTypeID
        }

        /// <summary>
        /// Column positions of the regime query; they must follow its SELECT order.
        /// </summary>
        private enum RegimeParameterIndexes
        {
            /// <summary>
            /// Same order as the regime SELECT list, where P.POINT_NUMBER is aliased as ORDER_ID
            /// and so lands in OrderID below.
            /// </summary>
            MachineID = 0,
            PointID,
            ChannelSettingID,
            ParameterSettingID,
            /// <summary>
            /// Holds the point number, not PS.ORDER_ID, because of the alias in the regime query.
            /// </summary>
            OrderID,
            Name,
            /// <summary>
            /// PNTS.SUFFIX, read with GetString and no NULL check, so the query must return a value
            /// in this column.
            /// </summary>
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

        /// <summary>
        /// Column positions shared by both vibration queries and all their UNION parts, which
        /// therefore must select the same columns in the same order.
        /// </summary>
        private enum PointParameterIndexes
        {
            /// <summary>
            /// Both vibration queries select the machine id in this first position, from M or from
            /// OPML, so one layout serves both readers.
            /// </summary>
            MachineID = 0,
            PointID,
            ChannelSettingID,
            ParameterSettingID,
            /// <summary>
            /// P.POINT_NUMBER, passed to MakeParamName as the number part of the name.
            /// </summary>
            PointNumber,
            /// <summary>
            /// DT.DIRECTION_TYPE_SYMBOL from the direction type join, also passed to MakeParamName.
            /// </summary>
            DirectionTypeSymbol,
            Suffix,
            /// <summary>
            /// PS.ORDER_ID, kept separate from the point number in this layout.
            /// </summary>
            OrderID,
            /// <summary>
            /// In the phase part of the UNION this column is the parameter name and the linked
            /// parameter's name joined by a space.
            /// </summary>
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
        }

		/// <summary>
		/// Only records the request and sets base fields; no SQL is built or run until DoExecute is
		/// called.
		/// </summary>
		public GetDataIdentifierTrendsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, DataIdentifierDO[] dataIdentifiers, DateTime beginDateTime, DateTime endDateTime)
			:base(parentOperation, contextObject)
		{
			// The operation name is looked up by resource key.
			m_OperationName = ResourceLoaderStr.GetString("GetDataIdentifierTrendsOperation");
			// Marks this operation as a data read for the base class.
			m_OperationAction = OperationActionType.DataRead;

			// These two settings on m_CurrentHandler give the block state and right requested for
			// this read; they are set here, before DoExecute runs.
			m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;

			// Marks the operation as using SQL; every command built later is created on
			// m_SQLConnection.
			m_UseSQL = true;
            // Only the array reference is kept, so changes the caller makes to its elements before
            // DoExecute are seen by the queries and by the comparer.
            m_DataIdentifiers = dataIdentifiers;
            m_BeginDateTime = beginDateTime;
            m_EndDateTime = endDateTime;

            m_TrendsFamilyDataDO = new DataIdentifierTrendsFamilyDataDO();

            // The result has no single machine or family; identifiers stay empty and only
            // handlers, paths and data are filled.
            m_TrendsFamilyDataDO.MachineId = Guid.Empty;
            m_TrendsFamilyDataDO.FamilyId = Guid.Empty;
            m_TrendsFamilyDataDO.SubFamilyId = Guid.Empty;
		}

        /// <summary>
        /// Builds the commands and fills the result; an exception from either step reaches the
        /// caller after the commands are disposed, possibly leaving the result partly filled.
        /// </summary>
        public override void DoExecute()
        {
            try
            {
                // Commands are built from the requested identifiers and disposed in finally, so a
                // failure while reading still releases every command created so far.
                CreateSQLs();
                // Needs all six commands from CreateSQLs; it runs them one at a time and closes
                // each reader before the next, so at most one reader is open on the shared
                // connection.
                CreateTrendsFamilyDO();
            }
            finally
            {
                // Disposes only the commands; readers are closed in CreateTrendsFamilyDO's own
                // finally blocks, and the connection is not closed here.
                DisposeSQLs();
            }
        }

        /// <summary>
        /// Always returns true with the same object; called before DoExecute it yields the empty
        /// result whose machine and family ids are Guid.Empty.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_TrendsFamilyDataDO;
            return true;
        }

        /// <summary>
        /// Builds one OR filter per query from the requested identifiers, each wrapped in
        /// parentheses so it combines correctly with the fixed AND conditions of the query text.
        /// </summary>
        private void CreateSQLs()
        {
            // One builder per query; sbVibroParameters and sbORTVibroParameters are each inserted
            // into every UNION part of their query, so one text filters all parts.
            StringBuilder sbMachines = new StringBuilder();
            StringBuilder sbFormulas = new StringBuilder();
            StringBuilder sbRegimesParameters = new StringBuilder();
            StringBuilder sbVibroParameters = new StringBuilder();
            StringBuilder sbORTVibroParameters = new StringBuilder();
            StringBuilder sbValues = new StringBuilder();

            sbMachines.Append("(");
            sbFormulas.Append("(");
            sbRegimesParameters.Append("(");
            sbVibroParameters.Append("(");
            sbORTVibroParameters.Append("(");
            sbValues.Append("(");

            // With two identifiers A and B, sbMachines ends as (M.MACHINE_ID=('A') OR
            // M.MACHINE_ID=('B')), and each other builder follows the same pattern with its own
            // term shape.
            for (int i = 0; i < m_DataIdentifiers.Length; i++)
            {
                DataIdentifierDO dataIdentifier = m_DataIdentifiers[i];

                // The separator goes before each term except the first, so no OR is left dangling
                // at either end of the list.
                if (i != 0)
                {
                    sbMachines.Append(" OR ");
                    sbFormulas.Append(" OR ");
                    sbRegimesParameters.Append(" OR ");
                    sbVibroParameters.Append(" OR ");
                    sbORTVibroParameters.Append(" OR ");
                    sbValues.Append(" OR ");
                }
                
                // Guids are written into the text in their default hyphenated form inside quotes.
                // A machine named by several identifiers only repeats its OR term, which does not
                // by itself repeat rows.
                sbMachines.Append(string.Format("M.MACHINE_ID=('{0}')", dataIdentifier.MachineId));
                // Formula filtering tests only machine and parameter; the identifier's point and
                // channel are ignored for this query.
                sbFormulas.Append(string.Format(@"(M.MACHINE_ID=('{0}') AND 
                                                                    PS.PARAMETER_SETTING_ID=('{1}'))", dataIdentifier.MachineId, dataIdentifier.ParameterId));
                // The regime, vibration and ORT terms test all four parts of the identifier.
                sbRegimesParameters.Append(string.Format(@"(M.MACHINE_ID=('{0}') AND 
                                                                     P.POINT_ID=('{1}') AND 
                                                                     CS.CHANNEL_SETTING_ID=('{2}') AND 
                                                                     PS.PARAMETER_SETTING_ID=('{3}'))",
                                                         dataIdentifier.MachineId, dataIdentifier.PointId, dataIdentifier.ChannelId, dataIdentifier.ParameterId));
                sbVibroParameters.Append(string.Format(@"(M.MACHINE_ID=('{0}') AND 
                                                                P.POINT_ID=('{1}') AND 
                                                                CS.CHANNEL_SETTING_ID=('{2}') AND
                                                                PS.PARAMETER_SETTING_ID=('{3}'))",
                                                        dataIdentifier.MachineId, dataIdentifier.PointId, dataIdentifier.ChannelId, dataIdentifier.ParameterId));
                // Takes the same four values as the vibration term; only the alias of the machine
                // column differs.
                sbORTVibroParameters.Append(string.Format(@"(OPML.MACHINE_ID=('{0}') AND
                                                                   P.POINT_ID=('{1}') AND 
                                                                   CS.CHANNEL_SETTING_ID=('{2}') AND
                                                                   PS.PARAMETER_SETTING_ID=('{3}'))",
                                                        dataIdentifier.MachineId, dataIdentifier.PointId, dataIdentifier.ChannelId, dataIdentifier.ParameterId));
                // Missing point or channel is compared as an all-zero GUID so machine-level
                // values, which carry no point or channel, match identifiers whose point and
                // channel are Guid.Empty.
                sbValues.Append(string.Format(@"(ME.MACHINE_ID = '{0}' AND
                                                           ISNULL(M.POINT_ID, '00000000-0000-0000-0000-000000000000')= '{1}' AND 
                                                           ISNULL(M.CHANNEL_SETTING_ID, '00000000-0000-0000-0000-000000000000') = '{2}' AND
                                                           M.PARAMETER_SETTING_ID = '{3}')",
                                              dataIdentifier.MachineId, dataIdentifier.PointId, dataIdentifier.ChannelId, dataIdentifier.ParameterId));
            }

            sbMachines.Append(")");
            sbFormulas.Append(")");
            sbRegimesParameters.Append(")");
            sbVibroParameters.Append(")");
            sbORTVibroParameters.Append(")");
            sbValues.Append(")");

			// Inner joins to shop, plant and organization mean a machine missing any of these
			// links returns no path row and gets no entry in MachinePathes.
			string selectMachinePathesSQL = string.Format("{0}{1}{2}",
@"
            SELECT
	                M.MACHINE_ID, S.SHOP_ID, P.PLANT_ID, O.ORGANIZATION_ID
                FROM 
                    TMACHINES M 
                        JOIN TSHOPS S ON M.SHOP_ID=S.SHOP_ID
                        JOIN TPLANTS P ON S.PLANT_ID=P.PLANT_ID
                        JOIN TORGANIZATIONS O ON P.ORGANIZATION_ID=O.ORGANIZATION_ID
                WHERE
                    ", sbMachines,
@"

                ORDER BY
	                M.MACHINE_ID");

			// Built on the base class connection; the command is only created here and executed
			// later in CreateTrendsFamilyDO.
			m_sqlSelectMachinePathes = new SqlCommand(selectMachinePathesSQL, m_SQLConnection);
			// A timeout of 0 lets the query run with no time limit.
			m_sqlSelectMachinePathes.CommandTimeout = 0;

			// The WHERE clause is the fixed formula value type test, then AND and the
			// parenthesized identifier filter; the outer joins keep formulas with no linked child,
			// whose child and limit columns are NULL.
			string selectMachineFormulasSQL = string.Format("{0}{1}{2}", 
@"
            SELECT
	                M.MACHINE_ID, PS.PARAMETER_SETTING_ID, 
                    PS.ORDER_ID, PS.NAME, PS.VALUE_TYPE_ID, PS.SIGNAL_TYPE_ID, PS.UNIT_TYPE_ID, 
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
                    PS.VALUE_TYPE_ID = 12       -- ValueTypeFormula
                    AND ", sbFormulas,
@"
            
                ORDER BY
	                M.MACHINE_ID, PS.PARAMETER_SETTING_ID");

			m_sqlSelectMachineFormulas = new SqlCommand(selectMachineFormulasSQL, m_SQLConnection);
			m_sqlSelectMachineFormulas.CommandTimeout = 0;

			// Regime rows are picked by signal type rather than value type and reach machines
			// through point to machine model links.
			string selectRegimeParametersSQL = string.Format("{0}{1}{2}", 
@"
            SELECT
	                M.MACHINE_ID, P.POINT_ID, CS.CHANNEL_SETTING_ID, PS.PARAMETER_SETTING_ID, 
                    P.POINT_NUMBER AS ORDER_ID, PNTS.NAME, PNTS.SUFFIX, PS.VALUE_TYPE_ID, PS.SIGNAL_TYPE_ID, PS.UNIT_TYPE_ID, 
	                PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, PS.IS_CALCULATED, PS.COMMENT,
	                PS1.PARAMETER_SETTING_ID AS CHILD_PARAMETER_SETTING_ID, PS1.VALUE_TYPE_ID AS CHILD_VALUE_TYPE_ID,
	                RS.HIGH_ALARM_LEVEL, RS.HAVE_HIGH_ALARM_LEVEL, RS.HIGH_WARNING_LEVEL, 
                    RS.HAVE_HIGH_WARNING_LEVEL, RS.LOW_ALARM_LEVEL, RS.HAVE_LOW_ALARM_LEVEL, 
                    RS.LOW_WARNING_LEVEL, RS.HAVE_LOW_WARNING_LEVEL, RS.PARAM_REGION_TYPE_ID
                FROM 
	                TPARAMETER_SETTINGS PS	
		                JOIN TCHANNEL_PARAMETER_LINKS CPL ON PS.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
		                JOIN TCHANNEL_SETTINGS CS ON CPL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID
		                JOIN TPOINT_SETTINGS PNTS ON CS.POINT_SETTING_ID=PNTS.POINT_SETTING_ID
		                JOIN TPOINT P ON P.POINT_SETTING_ID=PNTS.POINT_SETTING_ID
		                JOIN TPOINT_MM_SETTINGS_LINKS PMSL ON P.POINT_ID=PMSL.POINT_ID
		                JOIN TMACHINES M ON M.MACHINE_MODEL_SETTING_ID=PMSL.MACHINE_MODEL_SETTING_ID
		                LEFT OUTER JOIN TPARAMS_IN_MM_LINKS PIML ON PS.PARAMETER_SETTING_ID=PIML.SRC_PARAMETER_SETTING_ID
		                LEFT OUTER JOIN TPARAMETER_SETTINGS PS1 ON PIML.DST_PARAMETER_SETTING_ID=PS1.PARAMETER_SETTING_ID
		                LEFT OUTER JOIN TREGION_SETTINGS RS ON PS1.PARAMETER_SETTING_ID=RS.PARAMETER_SETTING_ID
                WHERE
                    (PS.SIGNAL_TYPE_ID=@SignalTypeRPM OR 
                     PS.SIGNAL_TYPE_ID=@SignalTypeRegimeParameter) AND ", sbRegimesParameters,
@"

                ORDER BY
	                M.MACHINE_ID, P.POINT_ID, CS.CHANNEL_SETTING_ID, PS.PARAMETER_SETTING_ID");

			m_sqlSelectRegimeParameters = new SqlCommand(selectRegimeParametersSQL, m_SQLConnection);
			m_sqlSelectRegimeParameters.CommandTimeout = 0;

			// The signal type enum values are cast to int and bound as parameters instead of being
			// written into the text.
			m_sqlSelectRegimeParameters.Parameters.Add(new SqlParameter("SignalTypeRPM", (int)SignalTypes.SignalTypeRPM));
			m_sqlSelectRegimeParameters.Parameters.Add(new SqlParameter("SignalTypeRegimeParameter", (int)SignalTypes.SignalTypeRegimeParameter));

			// The three parts select directly measured values, phase values reached through two
			// links with the linked name appended, and formulas; all share one filter and one
			// ordering.
			string selectVibroParametersSQL = string.Format("{0}{1}{2}{3}{4}{5}{6}", 
@"
            SELECT 
                M.MACHINE_ID, P.POINT_ID, CS.CHANNEL_SETTING_ID, PS.PARAMETER_SETTING_ID, 
                P.POINT_NUMBER, DT.DIRECTION_TYPE_SYMBOL, PNTS.SUFFIX, PS.ORDER_ID, PS.NAME,
                PS.VALUE_TYPE_ID, PS.SIGNAL_TYPE_ID, PS.UNIT_TYPE_ID, PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, 
                PS.IS_CALCULATED, PS.COMMENT,
                PS2.PARAMETER_SETTING_ID AS CHILD_PARAMETER_SETTING_ID, PS2.VALUE_TYPE_ID AS CHILD_VALUE_TYPE_ID,
                RS.HIGH_ALARM_LEVEL, RS.HAVE_HIGH_ALARM_LEVEL, RS.HIGH_WARNING_LEVEL, 
                RS.HAVE_HIGH_WARNING_LEVEL, RS.LOW_ALARM_LEVEL, RS.HAVE_LOW_ALARM_LEVEL, 
                RS.LOW_WARNING_LEVEL, RS.HAVE_LOW_WARNING_LEVEL, RS.PARAM_REGION_TYPE_ID
            FROM 
                TPARAMETER_SETTINGS PS	
                    JOIN TPARAMS_IN_EM_LINKS PIEL1 ON PS.PARAMETER_SETTING_ID=PIEL1.DST_PARAMETER_SETTING_ID
                    JOIN TPARAMETER_SETTINGS PS1 ON PIEL1.SRC_PARAMETER_SETTING_ID=PS1.PARAMETER_SETTING_ID		
                    JOIN TCHANNEL_PARAMETER_LINKS CPL ON PS1.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
                    JOIN TCHANNEL_SETTINGS CS ON CPL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID
                    JOIN TDIRECTION_TYPES DT ON CS.DIRECTION_TYPE_ID=DT.DIRECTION_TYPE_ID
                    JOIN TPOINT_SETTINGS PNTS ON CS.POINT_SETTING_ID=PNTS.POINT_SETTING_ID
                    JOIN TPOINT P ON PNTS.POINT_SETTING_ID=P.POINT_SETTING_ID
		            JOIN TPOINT_ELEMENT_MM_LINKS PEML ON P.POINT_ID=PEML.POINT_ID
		            JOIN TELEMENT_MODEL_IN_MM_SETTINGS EMIMS ON PEML.ELEMENT_MODEL_IN_MM_SETTING_ID=EMIMS.ELEMENT_MODEL_IN_MM_SETTING_ID
		            JOIN TMACHINES M ON EMIMS.MACHINE_MODEL_SETTING_ID=M.MACHINE_MODEL_SETTING_ID
                    LEFT OUTER JOIN TPARAMS_IN_EM_LINKS PIEL2 ON PS.PARAMETER_SETTING_ID=PIEL2.SRC_PARAMETER_SETTING_ID
                    LEFT OUTER JOIN TPARAMETER_SETTINGS PS2 ON PIEL2.DST_PARAMETER_SETTING_ID=PS2.PARAMETER_SETTING_ID
                    LEFT OUTER JOIN TREGION_SETTINGS RS ON PS2.PARAMETER_SETTING_ID=RS.PARAMETER_SETTING_ID
            WHERE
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
                AND ", sbVibroParameters,
@"

            UNION

            SELECT 
                M.MACHINE_ID, P.POINT_ID, CS.CHANNEL_SETTING_ID, PS.PARAMETER_SETTING_ID, 
                P.POINT_NUMBER, DT.DIRECTION_TYPE_SYMBOL, PNTS.SUFFIX, PS.ORDER_ID, PS.NAME + ' ' + PS1.NAME,
                PS.VALUE_TYPE_ID, PS.SIGNAL_TYPE_ID, PS.UNIT_TYPE_ID, PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, 
	            PS.IS_CALCULATED, PS.COMMENT,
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
                    JOIN TCHANNEL_SETTINGS CS ON CPL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID
                    JOIN TDIRECTION_TYPES DT ON CS.DIRECTION_TYPE_ID=DT.DIRECTION_TYPE_ID
                    JOIN TPOINT_SETTINGS PNTS ON CS.POINT_SETTING_ID=PNTS.POINT_SETTING_ID
                    JOIN TPOINT P ON PNTS.POINT_SETTING_ID=P.POINT_SETTING_ID
		            JOIN TPOINT_ELEMENT_MM_LINKS PEML ON P.POINT_ID=PEML.POINT_ID
		            JOIN TELEMENT_MODEL_IN_MM_SETTINGS EMIMS ON PEML.ELEMENT_MODEL_IN_MM_SETTING_ID=EMIMS.ELEMENT_MODEL_IN_MM_SETTING_ID
		            JOIN TMACHINES M ON EMIMS.MACHINE_MODEL_SETTING_ID=M.MACHINE_MODEL_SETTING_ID
                    LEFT OUTER JOIN TPARAMS_IN_EM_LINKS PIEL3 ON PS.PARAMETER_SETTING_ID=PIEL3.SRC_PARAMETER_SETTING_ID
                    LEFT OUTER JOIN TPARAMETER_SETTINGS PS3 ON PIEL3.DST_PARAMETER_SETTING_ID=PS3.PARAMETER_SETTING_ID
                    LEFT OUTER JOIN TREGION_SETTINGS RS ON PS3.PARAMETER_SETTING_ID=RS.PARAMETER_SETTING_ID
            WHERE
	            PS.VALUE_TYPE_ID = 5        -- ValueTypePhase 
                AND ", sbVibroParameters,
@"

            UNION

            SELECT
                M.MACHINE_ID, P.POINT_ID, CS.CHANNEL_SETTING_ID, PS.PARAMETER_SETTING_ID, 
                P.POINT_NUMBER, DT.DIRECTION_TYPE_SYMBOL, PNTS.SUFFIX, PS.ORDER_ID, PS.NAME,
                PS.VALUE_TYPE_ID, PS.SIGNAL_TYPE_ID, PS.UNIT_TYPE_ID, PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, 
                PS.IS_CALCULATED, PS.COMMENT,
                PS1.PARAMETER_SETTING_ID AS CHILD_PARAMETER_SETTING_ID, PS1.VALUE_TYPE_ID AS CHILD_VALUE_TYPE_ID,
                RS.HIGH_ALARM_LEVEL, RS.HAVE_HIGH_ALARM_LEVEL, RS.HIGH_WARNING_LEVEL, 
                RS.HAVE_HIGH_WARNING_LEVEL, RS.LOW_ALARM_LEVEL, RS.HAVE_LOW_ALARM_LEVEL, 
                RS.LOW_WARNING_LEVEL, RS.HAVE_LOW_WARNING_LEVEL, RS.PARAM_REGION_TYPE_ID
            FROM 
                TPARAMETER_SETTINGS PS	
                    JOIN TCHANNEL_PARAMETER_LINKS CPL ON PS.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
                    JOIN TCHANNEL_SETTINGS CS ON CPL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID
                    JOIN TDIRECTION_TYPES DT ON CS.DIRECTION_TYPE_ID=DT.DIRECTION_TYPE_ID
                    JOIN TPOINT_SETTINGS PNTS ON CS.POINT_SETTING_ID=PNTS.POINT_SETTING_ID
                    JOIN TPOINT P ON PNTS.POINT_SETTING_ID=P.POINT_SETTING_ID
		            JOIN TPOINT_ELEMENT_MM_LINKS PEML ON P.POINT_ID=PEML.POINT_ID
		            JOIN TELEMENT_MODEL_IN_MM_SETTINGS EMIMS ON PEML.ELEMENT_MODEL_IN_MM_SETTING_ID=EMIMS.ELEMENT_MODEL_IN_MM_SETTING_ID
		            JOIN TMACHINES M ON EMIMS.MACHINE_MODEL_SETTING_ID=M.MACHINE_MODEL_SETTING_ID
                    LEFT OUTER JOIN TPARAMS_IN_EM_LINKS PIEL ON PS.PARAMETER_SETTING_ID=PIEL.SRC_PARAMETER_SETTING_ID
                    LEFT OUTER JOIN TPARAMETER_SETTINGS PS1 ON PIEL.DST_PARAMETER_SETTING_ID=PS1.PARAMETER_SETTING_ID
                    LEFT OUTER JOIN TREGION_SETTINGS RS ON PS1.PARAMETER_SETTING_ID=RS.PARAMETER_SETTING_ID
            WHERE
                PS.VALUE_TYPE_ID = 12       -- ValueTypeFormula
                AND ", sbVibroParameters,
@"

            ORDER BY
	            M.MACHINE_ID, P.POINT_ID, CS.CHANNEL_SETTING_ID, PS.PARAMETER_SETTING_ID");

			m_sqlSelectVibroParameters = new SqlCommand(selectVibroParametersSQL, m_SQLConnection);
			m_sqlSelectVibroParameters.CommandTimeout = 0;

			// Same shape as the vibration query, but machines are found through ORT point links,
			// so the filter tests OPML.MACHINE_ID rather than M.MACHINE_ID.
			string selectORTVibroParametersSQL = string.Format("{0}{1}{2}{3}{4}", 
@"
            SELECT 
                OPML.MACHINE_ID, P.POINT_ID, CS.CHANNEL_SETTING_ID, PS.PARAMETER_SETTING_ID, 
                P.POINT_NUMBER, DT.DIRECTION_TYPE_SYMBOL, PNTS.SUFFIX, PS.ORDER_ID, PS.NAME,
                PS.VALUE_TYPE_ID, PS.SIGNAL_TYPE_ID, PS.UNIT_TYPE_ID, PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, 
                PS.IS_CALCULATED, PS.COMMENT,
                PS2.PARAMETER_SETTING_ID AS CHILD_PARAMETER_SETTING_ID, PS2.VALUE_TYPE_ID AS CHILD_VALUE_TYPE_ID,
                RS.HIGH_ALARM_LEVEL, RS.HAVE_HIGH_ALARM_LEVEL, RS.HIGH_WARNING_LEVEL, 
                RS.HAVE_HIGH_WARNING_LEVEL, RS.LOW_ALARM_LEVEL, RS.HAVE_LOW_ALARM_LEVEL, 
                RS.LOW_WARNING_LEVEL, RS.HAVE_LOW_WARNING_LEVEL, RS.PARAM_REGION_TYPE_ID
            FROM 
                TPARAMETER_SETTINGS PS	
                    JOIN TPARAMS_IN_MACHINE_LINKS PIML1 ON PS.PARAMETER_SETTING_ID=PIML1.DST_PARAMETER_SETTING_ID
                    JOIN TPARAMETER_SETTINGS PS1 ON PIML1.SRC_PARAMETER_SETTING_ID=PS1.PARAMETER_SETTING_ID		
                    JOIN TCHANNEL_PARAMETER_LINKS CPL ON PS1.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
                    JOIN TCHANNEL_SETTINGS CS ON CPL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID
                    JOIN TDIRECTION_TYPES DT ON CS.DIRECTION_TYPE_ID=DT.DIRECTION_TYPE_ID
                    JOIN TPOINT_SETTINGS PNTS ON CS.POINT_SETTING_ID=PNTS.POINT_SETTING_ID
                    JOIN TPOINT P ON PNTS.POINT_SETTING_ID=P.POINT_SETTING_ID
		            JOIN TORTPOINT_MACHINE_LINKS OPML ON P.POINT_ID=OPML.POINT_ID
                    LEFT OUTER JOIN TPARAMS_IN_MACHINE_LINKS PIML2 ON PS.PARAMETER_SETTING_ID=PIML2.SRC_PARAMETER_SETTING_ID
                    LEFT OUTER JOIN TPARAMETER_SETTINGS PS2 ON PIML2.DST_PARAMETER_SETTING_ID=PS2.PARAMETER_SETTING_ID
                    LEFT OUTER JOIN TREGION_SETTINGS RS ON PS2.PARAMETER_SETTING_ID=RS.PARAMETER_SETTING_ID
            WHERE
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
                AND ", sbORTVibroParameters,
@"

            UNION

            SELECT
                OPML.MACHINE_ID, P.POINT_ID, CS.CHANNEL_SETTING_ID, PS.PARAMETER_SETTING_ID, 
                P.POINT_NUMBER, DT.DIRECTION_TYPE_SYMBOL, PNTS.SUFFIX, PS.ORDER_ID, PS.NAME,
                PS.VALUE_TYPE_ID, PS.SIGNAL_TYPE_ID, PS.UNIT_TYPE_ID, PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, 
                PS.IS_CALCULATED, PS.COMMENT,
                PS1.PARAMETER_SETTING_ID AS CHILD_PARAMETER_SETTING_ID, PS1.VALUE_TYPE_ID AS CHILD_VALUE_TYPE_ID,
                RS.HIGH_ALARM_LEVEL, RS.HAVE_HIGH_ALARM_LEVEL, RS.HIGH_WARNING_LEVEL, 
                RS.HAVE_HIGH_WARNING_LEVEL, RS.LOW_ALARM_LEVEL, RS.HAVE_LOW_ALARM_LEVEL, 
                RS.LOW_WARNING_LEVEL, RS.HAVE_LOW_WARNING_LEVEL, RS.PARAM_REGION_TYPE_ID
            FROM 
                TPARAMETER_SETTINGS PS	
                    JOIN TCHANNEL_PARAMETER_LINKS CPL ON PS.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
                    JOIN TCHANNEL_SETTINGS CS ON CPL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID
                    JOIN TDIRECTION_TYPES DT ON CS.DIRECTION_TYPE_ID=DT.DIRECTION_TYPE_ID
                    JOIN TPOINT_SETTINGS PNTS ON CS.POINT_SETTING_ID=PNTS.POINT_SETTING_ID
                    JOIN TPOINT P ON PNTS.POINT_SETTING_ID=P.POINT_SETTING_ID
		            JOIN TORTPOINT_MACHINE_LINKS OPML ON P.POINT_ID=OPML.POINT_ID
                    LEFT OUTER JOIN TPARAMS_IN_MACHINE_LINKS PIML ON PS.PARAMETER_SETTING_ID=PIML.SRC_PARAMETER_SETTING_ID
                    LEFT OUTER JOIN TPARAMETER_SETTINGS PS1 ON PIML.DST_PARAMETER_SETTING_ID=PS1.PARAMETER_SETTING_ID
                    LEFT OUTER JOIN TREGION_SETTINGS RS ON PS1.PARAMETER_SETTING_ID=RS.PARAMETER_SETTING_ID
            WHERE
                PS.VALUE_TYPE_ID = 12       -- ValueTypeFormula
                AND ", sbORTVibroParameters,
@"

            ORDER BY
	            OPML.MACHINE_ID, P.POINT_ID, CS.CHANNEL_SETTING_ID, PS.PARAMETER_SETTING_ID");


			m_sqlSelectORTVibroParameters = new SqlCommand(selectORTVibroParametersSQL, m_SQLConnection);
			m_sqlSelectORTVibroParameters.CommandTimeout = 0;

            // Values join to measurements and machine events; only the two event types bound below
            // are read, and the identifier filter is the last AND term of the base text.
            string selectValuesSQL = string.Format(@"
            SELECT
                ME.EVENT_TIME, ME.MACHINE_EVENT_ID, 
                ME.MACHINE_ID, M.POINT_ID, M.CHANNEL_SETTING_ID, M.PARAMETER_SETTING_ID, 
	            PV.VALUE, PV.PARAM_VALUE_ID
            FROM
                TPARAM_VALUES PV
                    JOIN TMEASUREMENTS M ON PV.MEASUREMENT_ID=M.MEASUREMENT_ID
                    JOIN TMACHINE_EVENTS ME ON M.MACHINE_EVENT_ID=ME.MACHINE_EVENT_ID
                WHERE
                    (ME.TYPE_EVENT_ID=@MachineEventTypesInspection OR 
                     ME.TYPE_EVENT_ID=@MachineEventTypesOutOfRoute) AND
                    {0}",
                    sbValues.ToString());
            // MinValue and MaxValue mean an open bound; the date condition and its parameter are
            // only added for bounds that were set, so the SQL text and parameter list stay in
            // step.
            if (m_BeginDateTime != DateTime.MinValue) selectValuesSQL = selectValuesSQL + " AND ME.EVENT_TIME>=@BeginDateTime";
            if (m_EndDateTime != DateTime.MaxValue) selectValuesSQL = selectValuesSQL + " AND ME.EVENT_TIME<=@EndDateTime";
            // ORDER BY is appended after the optional date conditions so they stay inside the
            // WHERE clause; the event time then event id order is what the grouping loop needs.
            selectValuesSQL = selectValuesSQL + @" 

                ORDER BY 
                    ME.EVENT_TIME, ME.MACHINE_EVENT_ID";

			m_sqlSelectValues = new SqlCommand(selectValuesSQL, m_SQLConnection);
			m_sqlSelectValues.CommandTimeout = 0;

			// The two event type parameters are bound unconditionally because the base text always
			// names them.
			m_sqlSelectValues.Parameters.Add(new SqlParameter("MachineEventTypesInspection", (int)MachineEventTypes.Inspection));
			m_sqlSelectValues.Parameters.Add(new SqlParameter("MachineEventTypesOutOfRoute", (int)MachineEventTypes.OutOfRoute));
			if (m_BeginDateTime != DateTime.MinValue) m_sqlSelectValues.Parameters.Add(new SqlParameter("BeginDateTime", m_BeginDateTime));
			if (m_EndDateTime != DateTime.MaxValue) m_sqlSelectValues.Parameters.Add(new SqlParameter("EndDateTime", m_EndDateTime));
		}

        /// <summary>
        /// Disposes each command that was created; a failure inside CreateSQLs leaves later fields
        /// null, and the checks let disposal continue past them.
        /// </summary>
        private void DisposeSQLs()
        {
            if (m_sqlSelectMachinePathes != null)
                m_sqlSelectMachinePathes.Dispose();
            if (m_sqlSelectMachineFormulas != null)
                m_sqlSelectMachineFormulas.Dispose();
            if (m_sqlSelectRegimeParameters != null)
                m_sqlSelectRegimeParameters.Dispose();
            if (m_sqlSelectVibroParameters != null)
                m_sqlSelectVibroParameters.Dispose();
            if (m_sqlSelectORTVibroParameters != null)
                m_sqlSelectORTVibroParameters.Dispose();
            if (m_sqlSelectValues != null)
                m_sqlSelectValues.Dispose();
        }

        /// <summary>
        /// Copies one event's scratch values into trendDataDO; nParamCount is the number of filled
        /// slots and nHandlerCount the array length.
        /// </summary>
        private static void StoreTempArrayValuesToTrendDataDO(TrendDataDO trendDataDO, float[] aValues, bool[] aIndexes, int nHandlerCount, int nParamCount)
        {
            // Any content already in the object is discarded first, so the stored event holds only
            // what the scratch arrays passed in contain.
            trendDataDO.Values.Clear();
            if (trendDataDO.Indexes != null) trendDataDO.Indexes.Clear();

            // When every handler has a value the event is stored densely, one value per handler in
            // handler order, and Indexes is null. Otherwise only present values are stored and
            // Indexes holds their handler positions, e.g. 5 handlers with values at 0 and 3 give
            // Values [v0, v3] and Indexes [0, 3].
            if (nParamCount == nHandlerCount)
            {
                // The array length equals nHandlerCount, so the dense case adds exactly one value
                // per handler in handler order.
                foreach (float floatValue in aValues)
                {
                    trendDataDO.Values.Add(floatValue);
                }
                // A null Indexes marks a dense event; the count loop at the end relies on this.
                trendDataDO.Indexes = null;
            }
            else
            {
                // Indexes is created only for sparse events. An event whose rows matched no
                // handler lands here when handlers exist and ends with empty Values and Indexes;
                // with zero handlers both counts are zero and the dense branch stores nothing.
                if (trendDataDO.Indexes == null) trendDataDO.Indexes = new List<short>();
                // The loop counter is a short, so handler positions are stored as short values in
                // Indexes.
                for (short i = 0; i < nHandlerCount; i++)
                {
                    // The flag, not the value, decides presence, so a measured value of 0 is still
                    // stored.
                    if (aIndexes[i])
                    {
                        trendDataDO.Values.Add(aValues[i]);
                        trendDataDO.Indexes.Add(i);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the six commands in a fixed order: paths, formula, regime, vibration and ORT
        /// settings, then values. The handler list must be complete and sorted before values are
        /// read, because each value's slot is its handler's index.
        /// </summary>
        private void CreateTrendsFamilyDO()
        {
            // With no requested identifiers nothing is read and the result stays empty; the
            // queries would otherwise hold an empty "()" condition.
            if (m_DataIdentifiers == null || m_DataIdentifiers.Length == 0) return;

            // Lookups later use newly built DataIdentifierDO keys, so DataIdentifierDO must
            // compare by its field values under SortedDictionary's default comparer for
            // TryGetValue to find handlers.
            SortedDictionary<DataIdentifierDO, int> dataIdentifierToHandlerIndexes = new SortedDictionary<DataIdentifierDO, int>();

            // Handlers is emptied before the four settings queries append to it.
            m_TrendsFamilyDataDO.Handlers.Clear();

            // Machine paths are keyed by machine id; Add throws on a repeated id, so each machine
            // must appear once in this result.
            SqlDataReader reader = m_sqlSelectMachinePathes.ExecuteReader();
            try
            {
                while (reader.Read())
                {
                    DataPathDO dataPathDO = new DataPathDO();
                    
                    // Each path holds the machine with its shop, plant and organization ids, read
                    // by the enum ordinals.
                    dataPathDO.MachineId = reader.GetGuid((int)MachinePathesIndexes.MachineID);
                    dataPathDO.WorkShopId = reader.GetGuid((int)MachinePathesIndexes.ShopID);
                    dataPathDO.PlantId = reader.GetGuid((int)MachinePathesIndexes.PlantID);
                    dataPathDO.OrganizationId = reader.GetGuid((int)MachinePathesIndexes.OrganizationID);
                   
                    m_TrendsFamilyDataDO.MachinePathes.Add(dataPathDO.MachineId, dataPathDO);
                }
            }
            finally
            {
                // The path reader is closed before the next command runs, also when reading fails.
                reader.Close();
                reader.Dispose();
            }

            // Formula settings; rows are grouped by machine and parameter in query order.
            reader = m_sqlSelectMachineFormulas.ExecuteReader();
            try
            {
                // The previous key pair starts empty, so the first row with non-empty ids opens a
                // group.
                Guid idMachinePrev = Guid.Empty;
                Guid idPrev = Guid.Empty;
                // Holds the handler of the current group, so rows after the first in a group can
                // update its limits.
                TrendHandlerDO trendHandlerDO = null;

                while (reader.Read())
                {
                    Guid childParameterSettingId;
                    ValueTypes childValueType;
                    
                    float highAlarmLevel;
                    float highWarningLevel;
                    float lowAlarmLevel;
                    float lowWarningLevel;
                    bool haveHighAlarmLevel;
                    bool haveHighWarningLevel;
                    bool haveLowAlarmLevel;
                    bool haveLowWarningLevel;
                    ParamRegionTypes paramRegionTypeID;

                    // Machine and parameter ids form the group key for this loop.
                    Guid machineId = reader.GetGuid((int)MachineFormulaParameterIndexes.MachineID);
                    Guid parameterSettingId = reader.GetGuid((int)MachineFormulaParameterIndexes.ParameterSettingID);
                    int orderID = reader.GetInt32((int)MachineFormulaParameterIndexes.OrderID);
                    string name = reader.GetString((int)MachineFormulaParameterIndexes.Name);
                    ValueTypes valueTypeId = (ValueTypes)reader.GetInt32((int)MachineFormulaParameterIndexes.ValueTypeID);
                    SignalTypes signalTypeId = (SignalTypes)reader.GetInt32((int)MachineFormulaParameterIndexes.SignalTypeID);
                    UnitTypes unitTypeId = (UnitTypes)reader.GetInt32((int)MachineFormulaParameterIndexes.UnitTypeID);
                    DataTypes dataTypeId = (DataTypes)reader.GetInt32((int)MachineFormulaParameterIndexes.DataTypeID);
                    DataSizes dataSizeId = (DataSizes)reader.GetInt32((int)MachineFormulaParameterIndexes.DataSizeID);
                    // IS_CALCULATED is read as a 16-bit value; any nonzero value counts as true.
                    bool isCalculated = (reader.GetInt16((int)MachineFormulaParameterIndexes.IsCalculated) != 0);
                    string comment = (!reader.IsDBNull((int)MachineFormulaParameterIndexes.Comment)) ? reader.GetString((int)MachineFormulaParameterIndexes.Comment) : "";

                    // Every per-row value is reset before reading, so limits from a previous row
                    // never carry into a row without an RMS child.
                    childParameterSettingId = Guid.Empty;
                    childValueType = ValueTypes.Undefined;
                    highAlarmLevel = 0;
                    haveHighAlarmLevel = false;
                    highWarningLevel = 0;
                    haveHighWarningLevel = false;
                    lowAlarmLevel = 0;
                    haveLowAlarmLevel = false;
                    lowWarningLevel = 0;
                    haveLowWarningLevel = false;
                    paramRegionTypeID = ParamRegionTypes.ParamRegionModel;
                    // The child columns come from outer joins and are NULL when no linked
                    // parameter exists; the defaults above then stay, with child type -1, so no
                    // limits are applied.
                    if (!reader.IsDBNull((int)MachineFormulaParameterIndexes.ChildParameterSettingID))
                    {
                        childParameterSettingId = reader.GetGuid((int)MachineFormulaParameterIndexes.ChildParameterSettingID);
                        childValueType = (ValueTypes)reader.GetInt32((int)MachineFormulaParameterIndexes.ChildValueTypeID);
                        // Alarm limit columns are read only for an RMS child; for other child
                        // types they may be NULL and are left at their zero defaults.
                        if (childValueType == ValueTypes.ValueTypeRms)
                        {
                            highAlarmLevel = reader.GetFloat((int)MachineFormulaParameterIndexes.HighAlarmLevel);
                            // Each have flag is a 16-bit value mapped to false for zero and true
                            // for anything else.
                            haveHighAlarmLevel = (reader.GetInt16((int)MachineFormulaParameterIndexes.HaveHighAlarmLevel) == 0) ? false : true;
                            highWarningLevel = reader.GetFloat((int)MachineFormulaParameterIndexes.HighWarningLevel);
                            haveHighWarningLevel = (reader.GetInt16((int)MachineFormulaParameterIndexes.HaveHighWarningLevel) == 0) ? false : true;
                            lowAlarmLevel = reader.GetFloat((int)MachineFormulaParameterIndexes.LowAlarmLevel);
                            haveLowAlarmLevel = (reader.GetInt16((int)MachineFormulaParameterIndexes.HaveLowAlarmLevel) == 0) ? false : true;
                            lowWarningLevel = reader.GetFloat((int)MachineFormulaParameterIndexes.LowWarningLevel);
                            haveLowWarningLevel = (reader.GetInt16((int)MachineFormulaParameterIndexes.HaveLowWarningLevel) == 0) ? false : true;
                            // The region type is read only with the limits; other rows keep the
                            // model default, but they fail the RMS test before any copy.
                            paramRegionTypeID = (ParamRegionTypes)reader.GetInt32((int)MachineFormulaParameterIndexes.ParamRegionTypeID);
                        }
                    }

                    // The query is ordered by machine and parameter, so rows for the same pair are
                    // adjacent; only the first row of a group creates a handler, and later rows of
                    // the group can only update its alarm limits.
                    if (machineId != idMachinePrev || parameterSettingId != idPrev)
                    {
                        // Handlers are appended in query order; their final order comes from the
                        // sort after all four queries.
                        trendHandlerDO = new TrendHandlerDO();
                        m_TrendsFamilyDataDO.Handlers.Add(trendHandlerDO);

                        trendHandlerDO.Parameter = new ParameterProperties();
                        trendHandlerDO.Parameter.Comments = comment;
                        trendHandlerDO.Parameter.DataSize = dataSizeId;
                        trendHandlerDO.Parameter.DataType = dataTypeId;
                        trendHandlerDO.Parameter.Identifier = parameterSettingId;
                        trendHandlerDO.Parameter.IsCalculated = isCalculated;
                        // Formula parameters have no point, so the name is built with number -1
                        // and empty direction and suffix.
                        trendHandlerDO.Parameter.Name = CommonRoutines.MakeParamName(name, valueTypeId, signalTypeId, -1, "", "");
                        // For formulas, OrderNumer takes PS.ORDER_ID.
                        trendHandlerDO.Parameter.OrderNumer = orderID;
                        trendHandlerDO.Parameter.ParameterValueType = valueTypeId;
                        trendHandlerDO.Parameter.UnitType = unitTypeId;
                        trendHandlerDO.SignalType = signalTypeId;

                        // This identifier is the key later used to place values; formula handlers
                        // get empty point and channel.
                        trendHandlerDO.DIdentifier = new DataIdentifierDO();
                        trendHandlerDO.DIdentifier.MachineId = machineId;
                        trendHandlerDO.DIdentifier.PointId = Guid.Empty;
                        trendHandlerDO.DIdentifier.ChannelId = Guid.Empty;
                        trendHandlerDO.DIdentifier.ParameterId = parameterSettingId;

                        // A fresh region per handler keeps its default limits when no qualifying
                        // child row is read for the group.
                        trendHandlerDO.ParamRegion = new ParamRegionProperties();

                        // The group key changes only here, so rows repeating the pair fall through
                        // to the limit step alone.
                        idMachinePrev = machineId;
                        idPrev = parameterSettingId;
                    }

                    // Limits are copied only from an RMS child whose region type is the model
                    // region; when several rows of a group qualify, the last one read wins.
                    if (childValueType == ValueTypes.ValueTypeRms && paramRegionTypeID == ParamRegionTypes.ParamRegionModel)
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
                reader.Close();
                reader.Dispose();
            }

            // Regime settings; from this query on, handlers carry full point and channel ids.
            reader = m_sqlSelectRegimeParameters.ExecuteReader();
            try
            {
                Guid idMachinePrev = Guid.Empty;
                Guid idPointPrev = Guid.Empty;
                Guid idChannelPrev = Guid.Empty;
                Guid idParameterPrev = Guid.Empty;
                TrendHandlerDO trendHandlerDO = null;

                while (reader.Read())
                {
                    Guid childParameterSettingId;
                    ValueTypes childValueType;

                    float highAlarmLevel;
                    float highWarningLevel;
                    float lowAlarmLevel;
                    float lowWarningLevel;
                    bool haveHighAlarmLevel;
                    bool haveHighWarningLevel;
                    bool haveLowAlarmLevel;
                    bool haveLowWarningLevel;
                    ParamRegionTypes paramRegionTypeID;

                    // Point and channel are read without NULL checks; they come through the
                    // query's inner joins.
                    Guid machineId = reader.GetGuid((int)RegimeParameterIndexes.MachineID);
                    Guid pointId = reader.GetGuid((int)RegimeParameterIndexes.PointID);
                    Guid channelId = reader.GetGuid((int)RegimeParameterIndexes.ChannelSettingID);
                    Guid parameterSettingId = reader.GetGuid((int)RegimeParameterIndexes.ParameterSettingID);
                    int orderID = reader.GetInt32((int)RegimeParameterIndexes.OrderID);
                    string name = reader.GetString((int)RegimeParameterIndexes.Name);
                    // The suffix is passed to MakeParamName; regime names get no direction symbol.
                    string suffix = reader.GetString((int)RegimeParameterIndexes.Suffix);
                    ValueTypes valueTypeId = (ValueTypes)reader.GetInt32((int)RegimeParameterIndexes.ValueTypeID);
                    SignalTypes signalTypeId = (SignalTypes)reader.GetInt32((int)RegimeParameterIndexes.SignalTypeID);
                    UnitTypes unitTypeId = (UnitTypes)reader.GetInt32((int)RegimeParameterIndexes.UnitTypeID);
                    DataTypes dataTypeId = (DataTypes)reader.GetInt32((int)RegimeParameterIndexes.DataTypeID);
                    DataSizes dataSizeId = (DataSizes)reader.GetInt32((int)RegimeParameterIndexes.DataSizeID);
                    bool isCalculated = (reader.GetInt16((int)RegimeParameterIndexes.IsCalculated) != 0);
                    string comment = (!reader.IsDBNull((int)RegimeParameterIndexes.Comment)) ? reader.GetString((int)RegimeParameterIndexes.Comment) : "";

                    // Reset per row for the same reason as in the formula loop.
                    childParameterSettingId = Guid.Empty;
                    childValueType = ValueTypes.Undefined;
                    highAlarmLevel = 0;
                    haveHighAlarmLevel = false;
                    highWarningLevel = 0;
                    haveHighWarningLevel = false;
                    lowAlarmLevel = 0;
                    haveLowAlarmLevel = false;
                    lowWarningLevel = 0;
                    haveLowWarningLevel = false;
                    paramRegionTypeID = ParamRegionTypes.ParamRegionModel;
                    if (!reader.IsDBNull((int)RegimeParameterIndexes.ChildParameterSettingID))
                    {
                        childParameterSettingId = reader.GetGuid((int)RegimeParameterIndexes.ChildParameterSettingID);
                        childValueType = (ValueTypes)reader.GetInt32((int)RegimeParameterIndexes.ChildValueTypeID);
                        if (childValueType == ValueTypes.ValueTypeRms)
                        {
                            highAlarmLevel = reader.GetFloat((int)RegimeParameterIndexes.HighAlarmLevel);
                            haveHighAlarmLevel = (reader.GetInt16((int)RegimeParameterIndexes.HaveHighAlarmLevel) == 0) ? false : true;
                            highWarningLevel = reader.GetFloat((int)RegimeParameterIndexes.HighWarningLevel);
                            haveHighWarningLevel = (reader.GetInt16((int)RegimeParameterIndexes.HaveHighWarningLevel) == 0) ? false : true;
                            lowAlarmLevel = reader.GetFloat((int)RegimeParameterIndexes.LowAlarmLevel);
                            haveLowAlarmLevel = (reader.GetInt16((int)RegimeParameterIndexes.HaveLowAlarmLevel) == 0) ? false : true;
                            lowWarningLevel = reader.GetFloat((int)RegimeParameterIndexes.LowWarningLevel);
                            haveLowWarningLevel = (reader.GetInt16((int)RegimeParameterIndexes.HaveLowWarningLevel) == 0) ? false : true;
                            paramRegionTypeID = (ParamRegionTypes)reader.GetInt32((int)RegimeParameterIndexes.ParamRegionTypeID);
                        }
                    }

                    // Grouping follows the query's ORDER BY on machine, point, channel and
                    // parameter; if that order changed, one identifier could yield several
                    // handlers.
                    if (machineId != idMachinePrev || pointId != idPointPrev || channelId != idChannelPrev || parameterSettingId != idParameterPrev)
                    {
                        // Opens a handler for a new machine, point, channel and parameter group.
                        trendHandlerDO = new TrendHandlerDO(); ;
                        m_TrendsFamilyDataDO.Handlers.Add(trendHandlerDO);

                        trendHandlerDO.Parameter = new ParameterProperties();
                        trendHandlerDO.Parameter.Comments = comment;
                        trendHandlerDO.Parameter.DataSize = dataSizeId;
                        trendHandlerDO.Parameter.DataType = dataTypeId;
                        trendHandlerDO.Parameter.Identifier = parameterSettingId;
                        trendHandlerDO.Parameter.IsCalculated = isCalculated;
                        // For regime parameters the point number is selected as ORDER_ID, so the
                        // same value is passed as the number for the name and stored as the order
                        // number.
                        trendHandlerDO.Parameter.Name = CommonRoutines.MakeParamName(name, valueTypeId, signalTypeId, orderID, "", suffix);
                        trendHandlerDO.Parameter.OrderNumer = orderID;
                        trendHandlerDO.Parameter.ParameterValueType = valueTypeId;
                        trendHandlerDO.Parameter.UnitType = unitTypeId;
                        trendHandlerDO.SignalType = signalTypeId;

                        // The full four-part identifier is the key matched against measurements
                        // that carry a point and channel.
                        trendHandlerDO.DIdentifier = new DataIdentifierDO();
                        trendHandlerDO.DIdentifier.MachineId = machineId;
                        trendHandlerDO.DIdentifier.PointId = pointId;
                        trendHandlerDO.DIdentifier.ChannelId = channelId;
                        trendHandlerDO.DIdentifier.ParameterId = parameterSettingId;

                        trendHandlerDO.ParamRegion = new ParamRegionProperties();

                        idMachinePrev = machineId;
                        idPointPrev = pointId;
                        idChannelPrev = channelId;
                        idParameterPrev = parameterSettingId;
                    }

                    // Same limit rule as the formula loop: only an RMS child in the model region
                    // updates the current handler.
                    if (childValueType == ValueTypes.ValueTypeRms && paramRegionTypeID == ParamRegionTypes.ParamRegionModel)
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
                reader.Close();
                reader.Dispose();
            }

            // Vibration settings from the three-part UNION; the final ORDER BY sorts the combined
            // rows, so a group stays contiguous across parts.
            reader = m_sqlSelectVibroParameters.ExecuteReader();
            try
            {
                Guid idMachinePrev = Guid.Empty;
                Guid idPointPrev = Guid.Empty;
                Guid idChannelPrev = Guid.Empty;
                Guid idParameterPrev = Guid.Empty;
                TrendHandlerDO trendHandlerDO = null;

                while (reader.Read())
                {
                    Guid childParameterSettingId;
                    ValueTypes childValueType;

                    float highAlarmLevel;
                    float highWarningLevel;
                    float lowAlarmLevel;
                    float lowWarningLevel;
                    bool haveHighAlarmLevel;
                    bool haveHighWarningLevel;
                    bool haveLowAlarmLevel;
                    bool haveLowWarningLevel;
                    ParamRegionTypes paramRegionTypeID;

                    // The four ids form the group key and are read without NULL checks.
                    Guid machineId = reader.GetGuid((int)PointParameterIndexes.MachineID);
                    Guid pointId = reader.GetGuid((int)PointParameterIndexes.PointID);
                    Guid channelId = reader.GetGuid((int)PointParameterIndexes.ChannelSettingID);
                    Guid parameterSettingId = reader.GetGuid((int)PointParameterIndexes.ParameterSettingID);
                    // The point number feeds only the name; the order number comes from
                    // PS.ORDER_ID below.
                    int number = reader.GetInt32((int)PointParameterIndexes.PointNumber);
                    // Direction symbol and suffix are both read without NULL checks and passed to
                    // MakeParamName.
                    string directionTypeSymbol = reader.GetString((int)PointParameterIndexes.DirectionTypeSymbol);
                    string suffix = reader.GetString((int)PointParameterIndexes.Suffix);
                    int orderID = reader.GetInt32((int)PointParameterIndexes.OrderID);
                    string name = reader.GetString((int)PointParameterIndexes.Name);
                    ValueTypes valueTypeId = (ValueTypes)reader.GetInt32((int)PointParameterIndexes.ValueTypeID);
                    SignalTypes signalTypeId = (SignalTypes)reader.GetInt32((int)PointParameterIndexes.SignalTypeID);
                    UnitTypes unitTypeId = (UnitTypes)reader.GetInt32((int)PointParameterIndexes.UnitTypeID);
                    DataTypes dataTypeId = (DataTypes)reader.GetInt32((int)PointParameterIndexes.DataTypeID);
                    DataSizes dataSizeId = (DataSizes)reader.GetInt32((int)PointParameterIndexes.DataSizeID);
                    bool isCalculated = (reader.GetInt16((int)PointParameterIndexes.IsCalculated) != 0);
                    string comment = (!reader.IsDBNull((int)PointParameterIndexes.Comment)) ? reader.GetString((int)PointParameterIndexes.Comment) : "";

                    childParameterSettingId = Guid.Empty;
                    childValueType = ValueTypes.Undefined;
                    highAlarmLevel = 0;
                    haveHighAlarmLevel = false;
                    highWarningLevel = 0;
                    haveHighWarningLevel = false;
                    lowAlarmLevel = 0;
                    haveLowAlarmLevel = false;
                    lowWarningLevel = 0;
                    haveLowWarningLevel = false;
                    paramRegionTypeID = ParamRegionTypes.ParamRegionModel;
                    // For phase rows the child comes from links on the phase parameter itself, as
                    // in the other parts.
                    if (!reader.IsDBNull((int)PointParameterIndexes.ChildParameterSettingID))
                    {
                        childParameterSettingId = reader.GetGuid((int)PointParameterIndexes.ChildParameterSettingID);
                        childValueType = (ValueTypes)reader.GetInt32((int)PointParameterIndexes.ChildValueTypeID);
                        if (childValueType == ValueTypes.ValueTypeRms)
                        {
                            highAlarmLevel = reader.GetFloat((int)PointParameterIndexes.HighAlarmLevel);
                            haveHighAlarmLevel = (reader.GetInt16((int)PointParameterIndexes.HaveHighAlarmLevel) == 0) ? false : true;
                            highWarningLevel = reader.GetFloat((int)PointParameterIndexes.HighWarningLevel);
                            haveHighWarningLevel = (reader.GetInt16((int)PointParameterIndexes.HaveHighWarningLevel) == 0) ? false : true;
                            lowAlarmLevel = reader.GetFloat((int)PointParameterIndexes.LowAlarmLevel);
                            haveLowAlarmLevel = (reader.GetInt16((int)PointParameterIndexes.HaveLowAlarmLevel) == 0) ? false : true;
                            lowWarningLevel = reader.GetFloat((int)PointParameterIndexes.LowWarningLevel);
                            haveLowWarningLevel = (reader.GetInt16((int)PointParameterIndexes.HaveLowWarningLevel) == 0) ? false : true;
                            paramRegionTypeID = (ParamRegionTypes)reader.GetInt32((int)PointParameterIndexes.ParamRegionTypeID);
                        }
                    }

                    // The UNION removes fully identical rows only, so a parameter can still come
                    // back in several rows differing in child or limits; these collapse into one
                    // handler here.
                    if (machineId != idMachinePrev || pointId != idPointPrev || channelId != idChannelPrev || parameterSettingId != idParameterPrev)
                    {
                        trendHandlerDO = new TrendHandlerDO();
                        m_TrendsFamilyDataDO.Handlers.Add(trendHandlerDO);

                        trendHandlerDO.Parameter = new ParameterProperties();
                        trendHandlerDO.Parameter.Comments = comment;
                        trendHandlerDO.Parameter.DataSize = dataSizeId;
                        trendHandlerDO.Parameter.DataType = dataTypeId;
                        trendHandlerDO.Parameter.Identifier = parameterSettingId;
                        trendHandlerDO.Parameter.IsCalculated = isCalculated;
                        // The name is built from the name column, value and signal type, point
                        // number, direction symbol and suffix.
                        trendHandlerDO.Parameter.Name = CommonRoutines.MakeParamName(name, valueTypeId, signalTypeId, number, directionTypeSymbol, suffix);
                        // Unlike regime handlers, the order number here is PS.ORDER_ID, not the
                        // point number.
                        trendHandlerDO.Parameter.OrderNumer = orderID;
                        trendHandlerDO.Parameter.ParameterValueType = valueTypeId;
                        trendHandlerDO.Parameter.UnitType = unitTypeId;
                        trendHandlerDO.SignalType = signalTypeId;

                        trendHandlerDO.DIdentifier = new DataIdentifierDO();
                        trendHandlerDO.DIdentifier.MachineId = machineId;
                        trendHandlerDO.DIdentifier.PointId = pointId;
                        trendHandlerDO.DIdentifier.ChannelId = channelId;
                        trendHandlerDO.DIdentifier.ParameterId = parameterSettingId;

                        trendHandlerDO.ParamRegion = new ParamRegionProperties();

                        idMachinePrev = machineId;
                        idPointPrev = pointId;
                        idChannelPrev = channelId;
                        idParameterPrev = parameterSettingId;
                    }

                    if (childValueType == ValueTypes.ValueTypeRms && paramRegionTypeID == ParamRegionTypes.ParamRegionModel)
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
                reader.Close();
                reader.Dispose();
            }

            // ORT vibration settings, read with the same PointParameterIndexes layout; these
            // handlers are appended after the vibration ones.
            reader = m_sqlSelectORTVibroParameters.ExecuteReader();
            try
            {
                Guid idMachinePrev = Guid.Empty;
                Guid idPointPrev = Guid.Empty;
                Guid idChannelPrev = Guid.Empty;
                Guid idParameterPrev = Guid.Empty;
                TrendHandlerDO trendHandlerDO = null;

                while (reader.Read())
                {
                    Guid childParameterSettingId;
                    ValueTypes childValueType;

                    float highAlarmLevel;
                    float highWarningLevel;
                    float lowAlarmLevel;
                    float lowWarningLevel;
                    bool haveHighAlarmLevel;
                    bool haveHighWarningLevel;
                    bool haveLowAlarmLevel;
                    bool haveLowWarningLevel;
                    ParamRegionTypes paramRegionTypeID;

                    // The machine id here is OPML.MACHINE_ID, the machine linked to the ORT point.
                    Guid machineId = reader.GetGuid((int)PointParameterIndexes.MachineID);
                    Guid pointId = reader.GetGuid((int)PointParameterIndexes.PointID);
                    Guid channelId = reader.GetGuid((int)PointParameterIndexes.ChannelSettingID);
                    Guid parameterSettingId = reader.GetGuid((int)PointParameterIndexes.ParameterSettingID);
                    int number = reader.GetInt32((int)PointParameterIndexes.PointNumber);
                    string directionTypeSymbol = reader.GetString((int)PointParameterIndexes.DirectionTypeSymbol);
                    string suffix = reader.GetString((int)PointParameterIndexes.Suffix);
                    int orderID = reader.GetInt32((int)PointParameterIndexes.OrderID);
                    // Neither ORT part joins names, so this is PS.NAME as stored.
                    string name = reader.GetString((int)PointParameterIndexes.Name);
                    ValueTypes valueTypeId = (ValueTypes)reader.GetInt32((int)PointParameterIndexes.ValueTypeID);
                    SignalTypes signalTypeId = (SignalTypes)reader.GetInt32((int)PointParameterIndexes.SignalTypeID);
                    UnitTypes unitTypeId = (UnitTypes)reader.GetInt32((int)PointParameterIndexes.UnitTypeID);
                    DataTypes dataTypeId = (DataTypes)reader.GetInt32((int)PointParameterIndexes.DataTypeID);
                    DataSizes dataSizeId = (DataSizes)reader.GetInt32((int)PointParameterIndexes.DataSizeID);
                    bool isCalculated = (reader.GetInt16((int)PointParameterIndexes.IsCalculated) != 0);
                    string comment = (!reader.IsDBNull((int)PointParameterIndexes.Comment)) ? reader.GetString((int)PointParameterIndexes.Comment) : "";

                    childParameterSettingId = Guid.Empty;
                    childValueType = ValueTypes.Undefined;
                    highAlarmLevel = 0;
                    haveHighAlarmLevel = false;
                    highWarningLevel = 0;
                    haveHighWarningLevel = false;
                    lowAlarmLevel = 0;
                    haveLowAlarmLevel = false;
                    lowWarningLevel = 0;
                    haveLowWarningLevel = false;
                    paramRegionTypeID = ParamRegionTypes.ParamRegionModel;
                    if (!reader.IsDBNull((int)PointParameterIndexes.ChildParameterSettingID))
                    {
                        childParameterSettingId = reader.GetGuid((int)PointParameterIndexes.ChildParameterSettingID);
                        childValueType = (ValueTypes)reader.GetInt32((int)PointParameterIndexes.ChildValueTypeID);
                        if (childValueType == ValueTypes.ValueTypeRms)
                        {
                            highAlarmLevel = reader.GetFloat((int)PointParameterIndexes.HighAlarmLevel);
                            haveHighAlarmLevel = (reader.GetInt16((int)PointParameterIndexes.HaveHighAlarmLevel) == 0) ? false : true;
                            highWarningLevel = reader.GetFloat((int)PointParameterIndexes.HighWarningLevel);
                            haveHighWarningLevel = (reader.GetInt16((int)PointParameterIndexes.HaveHighWarningLevel) == 0) ? false : true;
                            lowAlarmLevel = reader.GetFloat((int)PointParameterIndexes.LowAlarmLevel);
                            haveLowAlarmLevel = (reader.GetInt16((int)PointParameterIndexes.HaveLowAlarmLevel) == 0) ? false : true;
                            lowWarningLevel = reader.GetFloat((int)PointParameterIndexes.LowWarningLevel);
                            haveLowWarningLevel = (reader.GetInt16((int)PointParameterIndexes.HaveLowWarningLevel) == 0) ? false : true;
                            paramRegionTypeID = (ParamRegionTypes)reader.GetInt32((int)PointParameterIndexes.ParamRegionTypeID);
                        }
                    }

                    // ORT parameters are grouped the same way, with the machine taken from the ORT
                    // point link instead of the element model.
                    if (machineId != idMachinePrev || pointId != idPointPrev || channelId != idChannelPrev || parameterSettingId != idParameterPrev)
                    {
                        trendHandlerDO = new TrendHandlerDO();
                        m_TrendsFamilyDataDO.Handlers.Add(trendHandlerDO);

                        trendHandlerDO.Parameter = new ParameterProperties();
                        trendHandlerDO.Parameter.Comments = comment;
                        trendHandlerDO.Parameter.DataSize = dataSizeId;
                        trendHandlerDO.Parameter.DataType = dataTypeId;
                        trendHandlerDO.Parameter.Identifier = parameterSettingId;
                        trendHandlerDO.Parameter.IsCalculated = isCalculated;
                        // Names are built as for the element model vibration handlers.
                        trendHandlerDO.Parameter.Name = CommonRoutines.MakeParamName(name, valueTypeId, signalTypeId, number, directionTypeSymbol, suffix);
                        trendHandlerDO.Parameter.OrderNumer = orderID;
                        trendHandlerDO.Parameter.ParameterValueType = valueTypeId;
                        trendHandlerDO.Parameter.UnitType = unitTypeId;
                        trendHandlerDO.SignalType = signalTypeId;

                        trendHandlerDO.DIdentifier = new DataIdentifierDO();
                        trendHandlerDO.DIdentifier.MachineId = machineId;
                        trendHandlerDO.DIdentifier.PointId = pointId;
                        trendHandlerDO.DIdentifier.ChannelId = channelId;
                        trendHandlerDO.DIdentifier.ParameterId = parameterSettingId;

                        trendHandlerDO.ParamRegion = new ParamRegionProperties();

                        idMachinePrev = machineId;
                        idPointPrev = pointId;
                        idChannelPrev = channelId;
                        idParameterPrev = parameterSettingId;
                    }

                    if (childValueType == ValueTypes.ValueTypeRms && paramRegionTypeID == ParamRegionTypes.ParamRegionModel)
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
                reader.Close();
                reader.Dispose();
            }

            // Handlers are sorted before the index map is built, so each handler's position in the
            // list is the slot used for its values in every TrendDataDO.
            TrendHandlerComparer trendHandlerComparer = new TrendHandlerComparer(m_DataIdentifiers);
            // TrendHandlerComparer is given the requested identifiers; the order it produces fixes
            // the slot numbers used by every stored value.
            m_TrendsFamilyDataDO.Handlers.Sort(trendHandlerComparer);

            // Maps each handler's identifier to its position in the sorted list.
            for (int i = 0; i < m_TrendsFamilyDataDO.Handlers.Count; i++)
            {
                // Add throws if two handlers share the same identifier, for example when two of
                // the settings queries both return the same machine, point, channel and parameter.
                dataIdentifierToHandlerIndexes.Add(m_TrendsFamilyDataDO.Handlers[i].DIdentifier, i);
            }

            // Values are read only after the map exists, so each row can be placed by handler
            // index.
            reader = m_sqlSelectValues.ExecuteReader();
            try 
            {
                // Starts empty so the first row opens the first event, unless that row's event id
                // is itself the empty Guid.
                Guid machineEventIdPrev = Guid.Empty;
                // Stays null until the first row; the flush after the loop tests this.
                TrendDataDO trendDataDO = null;

                // Scratch arrays sized to the handler count hold one event's values by handler
                // index; they are reused for every event and cleared at each event boundary.
                float[] valuesTemp = new float[m_TrendsFamilyDataDO.Handlers.Count];
                bool[] valueIndexesTemp = new bool[m_TrendsFamilyDataDO.Handlers.Count];
                int valuesCountTemp = 0;

                // Data is emptied before events are added.
                m_TrendsFamilyDataDO.Data.Clear();

                while (reader.Read())
                {
                    // Event time and id are equal on every row of one event, since both come from
                    // the machine event row.
                    DateTime eventTime = reader.GetDateTime((int)ValueIndexes.EventTime);
                    Guid machineEventID = reader.GetGuid((int)ValueIndexes.EventID);
                    // The machine id comes from the event, not from the measurement.
                    Guid machineID = reader.GetGuid((int)ValueIndexes.MachineID);
                    // A NULL point or channel becomes Guid.Empty so the key can match handlers
                    // built with empty ids.
                    Guid pointID = (!reader.IsDBNull((int)ValueIndexes.PointID)) ? reader.GetGuid((int)ValueIndexes.PointID) : Guid.Empty;
                    Guid channelID = (!reader.IsDBNull((int)ValueIndexes.ChannelSettingID)) ? reader.GetGuid((int)ValueIndexes.ChannelSettingID) : Guid.Empty;
                    // The parameter id is read without a NULL check.
                    Guid parameterID = reader.GetGuid((int)ValueIndexes.ParameterSettingID);
                    // Values are read as single-precision floats into the scratch array.
                    float value = reader.GetFloat((int)ValueIndexes.Value);
                    Guid paramValueID = reader.GetGuid((int)ValueIndexes.ParamValueID);

                    // Rows arrive ordered by event time then event id, so all rows of one event
                    // are contiguous; a change of event id closes the previous event and starts a
                    // new TrendDataDO.
                    if (machineEventIdPrev != machineEventID)
                    {
                        // The previous event is flushed from the scratch arrays before they are
                        // cleared, otherwise its values would be lost or mixed with the next
                        // event.
                        if (trendDataDO != null)
                            StoreTempArrayValuesToTrendDataDO(trendDataDO, valuesTemp, valueIndexesTemp, m_TrendsFamilyDataDO.Handlers.Count, valuesCountTemp);

                        // The new event is added to Data at once, and its values are filled in by
                        // the flush at the next event change or after the loop. Example with three
                        // handlers: rows for slots 2 then 0 give flags [T, F, T] and count 2, so
                        // the event is stored as Values [v0, v2] and Indexes [0, 2].
                        trendDataDO = new TrendDataDO();
                        trendDataDO.TimeStamp = eventTime;
                        m_TrendsFamilyDataDO.Data.Add(trendDataDO);

                        // The scratch arrays are cleared only here, at the start of each event.
                        Array.Clear(valuesTemp, 0, valuesTemp.Length);
                        Array.Clear(valueIndexesTemp, 0, valueIndexesTemp.Length);
                        valuesCountTemp = 0;

                        // Remembering the id keeps later rows of this event in the same
                        // TrendDataDO.
                        machineEventIdPrev = machineEventID;
                    }

                    int dataIdentifierIndex;
                    // The lookup key mirrors the handler key: point and channel are Guid.Empty
                    // when the measurement has none, matching formula handlers, which are built
                    // with empty point and channel.
                    DataIdentifierDO dataIdentifierDO = new DataIdentifierDO();
                    dataIdentifierDO.MachineId = machineID;
                    dataIdentifierDO.PointId = pointID;
                    dataIdentifierDO.ChannelId = channelID;
                    dataIdentifierDO.ParameterId = parameterID;
                    // Rows whose identifier matches no handler are skipped, so values for
                    // parameters not returned by the settings queries never reach the result.
                    if (dataIdentifierToHandlerIndexes.TryGetValue(dataIdentifierDO, out dataIdentifierIndex))
                    {
                        // A slot is counted once per event even if several rows map to it; a later
                        // row for the same identifier overwrites the earlier value, so the count
                        // stays equal to the number of distinct handlers filled.
                        if (!valueIndexesTemp[dataIdentifierIndex])
                        {
                            // Marks the slot as filled and counts it; at flush the count decides
                            // between dense and sparse storage.
                            valueIndexesTemp[dataIdentifierIndex] = true;
                            valuesCountTemp++;
                        }

                        // Written whether or not the slot was already set in this event.
                        valuesTemp[dataIdentifierIndex] = value;
                    }
                }

                // The last event has no following id change to trigger its flush, so it is stored
                // here; when no rows were read trendDataDO is still null and Data stays empty.
                if (trendDataDO != null)
                    StoreTempArrayValuesToTrendDataDO(trendDataDO, valuesTemp, valueIndexesTemp, m_TrendsFamilyDataDO.Handlers.Count, valuesCountTemp);

                // Each handler's TrendValueCount ends as the number of events holding a value for
                // it: a dense event counts for every handler, a sparse one only for the listed
                // positions.
                foreach (TrendDataDO trendDataD in m_TrendsFamilyDataDO.Data)
                {
                    // Example: over three handlers, a dense event plus a sparse one with Indexes
                    // [0, 2] add 2, 1 and 2 to the handlers' counts.
                    if (trendDataD.Indexes == null)
                    {
                        foreach (TrendHandlerDO trendHandlerD in m_TrendsFamilyDataDO.Handlers)
                            trendHandlerD.TrendValueCount++;
                    }
                    else
                    {
                        // Each listed position is a valid index into Handlers because it was
                        // produced from the same sorted list.
                        foreach (short indexH in trendDataD.Indexes)
                            m_TrendsFamilyDataDO.Handlers[indexH].TrendValueCount++;
                    }
                }
            }
            finally
            {
                // Closes the values reader, also when reading or storing fails.
                reader.Close();
                reader.Dispose();
            }
        }
    }
}
