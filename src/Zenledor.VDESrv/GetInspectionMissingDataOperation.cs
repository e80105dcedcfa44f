/*
 * Finds, for one machine event, which configured measurement slots have no recorded measurement,
 * and packs them into an InspectionMissingDataDO for the caller. The constructor stores the event
 * id and the direction reference table. DoExecute runs one SQL batch that returns four result
 * sets. It passes the first three to FillData with a fixed SignalTypes value each and reads the
 * event time from the fourth. FillData turns every row into an InspectionParameter, with a display
 * name either built by CommonRoutines.MakeParamName or taken straight from the row. GetResult
 * hands out the filled object, so its content reflects the event only after DoExecute has
 * completed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// The batch in m_GetMissingData resolves the event to its machine and that machine's
    /// MACHINE_MODEL_SETTING_ID. It then fills three temp tables with expected (point, channel
    /// setting, parameter setting) triples: vibro ones through element-model links with
    /// SIGNAL_TYPE_ID 1 or 8, tacho ones through point links with 5, and regime ones through parent
    /// channel links with 6. A fourth temp table holds the triples measured for the event, and the
    /// first three result sets keep only expected triples with no measured match. If the event id
    /// is unknown, the variables stay NULL, nothing matches and those sets come back empty.
    /// </summary>
    class GetInspectionMissingDataOperation : BaseOperation
    {
        //Здесь EVENT_TIME нужен, т. к. на клиенте необходимо выводить список измерений в таблице, которые записанны только в это время
        private const string m_GetMissingData =
            @"DECLARE @MACHINE_ID UNIQUEIDENTIFIER
            --DECLARE @EVENT_ID UNIQUEIDENTIFIER
            --SET @EVENT_ID = '5E807B65-C110-4A56-A52E-0003BA6DD05A'
            SELECT @MACHINE_ID = MACHINE_ID FROM TMACHINE_EVENTS WHERE MACHINE_EVENT_ID = @EVENT_ID
            
            DECLARE @MACHINE_MODEL_SETTING_ID UNIQUEIDENTIFIER
            SELECT @MACHINE_MODEL_SETTING_ID = MACHINE_MODEL_SETTING_ID FROM TMACHINES WHERE MACHINE_ID = @MACHINE_ID
            --select @MACHINE_MODEL_SETTING_ID
            
            DECLARE @VIBRO_CHANNELS INT
            DECLARE @TACHO_CHANNELS INT
            DECLARE @REGIME_PARAMETERS INT
            
            --СПИСОК ВЫБРОКАНАЛОВ, ТАХОКАНАЛОВ И РЕЖИМНЫХ ПАРАМЕТРОВ СДЕЛАН ЧЕРЕЗ ВРЕМЕННЫЕ ТАБЛИЦЫ ЧТОБЫ НЕ СТРОИТЬ
            --ОДИН И ТОТ-ЖЕ КОРТЕЖ ДЛЯ КАЖДОГО СОБЫТИЯ !!!! ПО ОДНОМУ И ТОМУ ЖЕ АГРЕГАТУ !!!!
            
            CREATE TABLE #TEMPTABLE_VIBRO_CHANNELS
            (
                POINT_ID UNIQUEIDENTIFIER,
            	CHANNEL_SETTING_ID UNIQUEIDENTIFIER,
	            PARAMETER_SETTING_ID UNIQUEIDENTIFIER,
            )

            CREATE TABLE #TEMPTABLE_TACHO_CHANNELS
            (
            	POINT_ID UNIQUEIDENTIFIER,
            	CHANNEL_SETTING_ID UNIQUEIDENTIFIER,
            	PARAMETER_SETTING_ID UNIQUEIDENTIFIER,
            )
            
            CREATE TABLE #TEMPTABLE_REGIME_PARAMETERS
            (
            	POINT_ID UNIQUEIDENTIFIER,
            	CHANNEL_SETTING_ID UNIQUEIDENTIFIER,
            	PARAMETER_SETTING_ID UNIQUEIDENTIFIER,
            )
            
            CREATE TABLE #TEMPTABLE_MEASUREMENTS
            (
            	POINT_ID UNIQUEIDENTIFIER,
            	CHANNEL_SETTING_ID UNIQUEIDENTIFIER,
            	PARAMETER_SETTING_ID UNIQUEIDENTIFIER,
	        )
            INSERT INTO #TEMPTABLE_MEASUREMENTS
            SELECT POINT_ID, CHANNEL_SETTING_ID, PARAMETER_SETTING_ID
            FROM TMEASUREMENTS
            WHERE MACHINE_EVENT_ID = @EVENT_ID
            
            INSERT INTO #TEMPTABLE_VIBRO_CHANNELS
            SELECT P.POINT_ID, CS.CHANNEL_SETTING_ID, PS.PARAMETER_SETTING_ID
            FROM TMACHINE_MODEL_SETTINGS MMS
            	INNER JOIN TELEMENT_MODEL_IN_MM_SETTINGS EMMS ON EMMS.MACHINE_MODEL_SETTING_ID = MMS.MACHINE_MODEL_SETTING_ID
            	INNER JOIN TPOINT_ELEMENT_MM_LINKS PEMML ON PEMML.ELEMENT_MODEL_IN_MM_SETTING_ID = EMMS.ELEMENT_MODEL_IN_MM_SETTING_ID
            	INNER JOIN TPOINT P ON P.POINT_ID = PEMML.POINT_ID
            	INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = P.POINT_SETTING_ID
            	INNER JOIN TCHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
            	INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID AND PS.SIGNAL_TYPE_ID in (1, 8)
            WHERE EMMS.MACHINE_MODEL_SETTING_ID = @MACHINE_MODEL_SETTING_ID
            
            INSERT INTO #TEMPTABLE_TACHO_CHANNELS
            SELECT P.POINT_ID, CS.CHANNEL_SETTING_ID, PS.PARAMETER_SETTING_ID
            FROM TMACHINE_MODEL_SETTINGS MMS
            	INNER JOIN TPOINT_MM_SETTINGS_LINKS PMMS ON PMMS.MACHINE_MODEL_SETTING_ID = MMS.MACHINE_MODEL_SETTING_ID
	        	INNER JOIN TPOINT P ON P.POINT_ID = PMMS.POINT_ID
            	INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = P.POINT_SETTING_ID
            	INNER JOIN TCHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
            	INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID AND PS.SIGNAL_TYPE_ID = 5
            WHERE MMS.MACHINE_MODEL_SETTING_ID = @MACHINE_MODEL_SETTING_ID
            
            INSERT INTO #TEMPTABLE_REGIME_PARAMETERS
            SELECT P.POINT_ID, CS.CHANNEL_SETTING_ID, PS.PARAMETER_SETTING_ID
            FROM TMACHINE_MODEL_SETTINGS(NOLOCK) MS
            	INNER JOIN TPOINT_MM_SETTINGS_LINKS(NOLOCK) PMMS ON PMMS.MACHINE_MODEL_SETTING_ID = MS.MACHINE_MODEL_SETTING_ID
            	INNER JOIN TPOINT(NOLOCK) P ON P.POINT_ID = PMMS.POINT_ID
            	INNER JOIN TCHANNEL_SETTINGS(NOLOCK) CS ON CS.POINT_SETTING_ID = P.POINT_SETTING_ID
            	INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS(NOLOCK) CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
            	INNER JOIN TPARAMETER_SETTINGS(NOLOCK) PS ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID AND PS.SIGNAL_TYPE_ID = 6
            WHERE
            	MS.MACHINE_MODEL_SETTING_ID = @MACHINE_MODEL_SETTING_ID
            
            ------ВЫБОР ПРОПУЩЕННЫХ ПАРАМЕТРОВ
            SELECT
                PNTS.NAME, CS.DIRECTION_TYPE_ID, P.POINT_NUMBER, PNTS.SUFFIX,
                P.POINT_ID, CS.CHANNEL_SETTING_ID, PS.PARAMETER_SETTING_ID, PS.SIGNAL_TYPE_ID
            FROM #TEMPTABLE_VIBRO_CHANNELS TCH
            INNER JOIN TPOINT P ON P.POINT_ID = TCH.POINT_ID
            INNER JOIN TPOINT_SETTINGS PNTS ON PNTS.POINT_SETTING_ID = P.POINT_SETTING_ID
            INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = P.POINT_SETTING_ID AND CS.CHANNEL_SETTING_ID = TCH.CHANNEL_SETTING_ID
            INNER JOIN TCHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
            INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID AND PS.SIGNAL_TYPE_ID IN (1, 8) AND PS.PARAMETER_SETTING_ID = TCH.PARAMETER_SETTING_ID
            LEFT JOIN #TEMPTABLE_MEASUREMENTS T ON
                T.POINT_ID = P.POINT_ID AND
                CS.CHANNEL_SETTING_ID = T.CHANNEL_SETTING_ID AND
                T.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
            WHERE T.CHANNEL_SETTING_ID IS NULL AND T.PARAMETER_SETTING_ID IS NULL AND T.POINT_ID IS NULL
            GROUP BY PNTS.NAME, CS.DIRECTION_TYPE_ID, P.POINT_NUMBER, PNTS.SUFFIX,
            P.POINT_ID, CS.CHANNEL_SETTING_ID, PS.PARAMETER_SETTING_ID, PS.SIGNAL_TYPE_ID
            ORDER BY P.POINT_NUMBER
            
            SELECT
            PNTS.NAME, CS.DIRECTION_TYPE_ID, P.POINT_NUMBER, PNTS.SUFFIX,
            T.POINT_ID, T.CHANNEL_SETTING_ID, T.PARAMETER_SETTING_ID, PS.SIGNAL_TYPE_ID
            FROM #TEMPTABLE_TACHO_CHANNELS T
            INNER JOIN TPOINT P ON P.POINT_ID = T.POINT_ID 
            INNER JOIN TPOINT_SETTINGS PNTS ON PNTS.POINT_SETTING_ID = P.POINT_SETTING_ID
            INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = P.POINT_SETTING_ID AND CS.CHANNEL_SETTING_ID = T.CHANNEL_SETTING_ID
	        INNER JOIN TCHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = T.CHANNEL_SETTING_ID AND CPL.PARAMETER_SETTING_ID = T.PARAMETER_SETTING_ID
            INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = T.PARAMETER_SETTING_ID
            WHERE NOT EXISTS
            (
            	SELECT * FROM #TEMPTABLE_MEASUREMENTS M
            	WHERE 
            	M.POINT_ID = T.POINT_ID
            	AND M.CHANNEL_SETTING_ID = T.CHANNEL_SETTING_ID
            	AND M.PARAMETER_SETTING_ID = T.PARAMETER_SETTING_ID
            )
            ORDER BY P.POINT_NUMBER, PNTS.ORDER_ID, PS.ORDER_ID
            
            SELECT
            PNTS.NAME, CS.DIRECTION_TYPE_ID, P.POINT_NUMBER, PNTS.SUFFIX,
            T.POINT_ID, T.CHANNEL_SETTING_ID, T.PARAMETER_SETTING_ID, PS.SIGNAL_TYPE_ID
            FROM #TEMPTABLE_REGIME_PARAMETERS T
            INNER JOIN TPOINT P ON P.POINT_ID = T.POINT_ID 
            INNER JOIN TPOINT_SETTINGS PNTS ON PNTS.POINT_SETTING_ID = P.POINT_SETTING_ID
            INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = P.POINT_SETTING_ID AND CS.CHANNEL_SETTING_ID = T.CHANNEL_SETTING_ID
            INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = T.CHANNEL_SETTING_ID AND CPL.PARAMETER_SETTING_ID = T.PARAMETER_SETTING_ID
            INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = T.PARAMETER_SETTING_ID
            WHERE NOT EXISTS
	        (
            	SELECT * FROM #TEMPTABLE_MEASUREMENTS M
        	    WHERE 
            	M.POINT_ID = T.POINT_ID
            	AND M.CHANNEL_SETTING_ID = T.CHANNEL_SETTING_ID
            	AND M.PARAMETER_SETTING_ID = T.PARAMETER_SETTING_ID
            )
            ORDER BY P.POINT_NUMBER, PNTS.ORDER_ID, PS.ORDER_ID

            SELECT EVENT_TIME FROM TMACHINE_EVENTS WHERE MACHINE_EVENT_ID = @EVENT_ID

            DROP TABLE #TEMPTABLE_VIBRO_CHANNELS
            DROP TABLE #TEMPTABLE_TACHO_CHANNELS
            DROP TABLE #TEMPTABLE_REGIME_PARAMETERS
            DROP TABLE #TEMPTABLE_MEASUREMENTS";

        private readonly Guid m_EventID;
        /// <summary>
        /// Used by FillData to turn each row's DIRECTION_TYPE_ID into the symbol passed to
        /// MakeParamName.
        /// </summary>
        private readonly RefTableDirections m_RefTableDirections;
        /// <summary>
        /// Created once per operation and filled in place by DoExecute; GetResult returns this same
        /// instance.
        /// </summary>
        private readonly InspectionMissingDataDO m_Result = new InspectionMissingDataDO();

        public GetInspectionMissingDataOperation(
            BaseOperation parentOperation,
            IDCObject_MainProperties contextObject,
            Guid eventID)
            : base(parentOperation, contextObject)
        {
            // Taken from the context object at construction; FillData only reads it afterwards.
            m_RefTableDirections = contextObject.ReferenseTable.DirectionTypes;
            m_EventID = eventID;

            m_OperationName = ResourceLoaderStr.GetString("OpGetInspectionsListOperation");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;

            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            SqlCommand command = null;
            try
            {
                // ADO.NET treats a CommandTimeout of zero as waiting indefinitely, so the
                // multi-step batch is never cut off on the client side.
                command = new SqlCommand(m_GetMissingData, m_SQLConnection)
                {
                    CommandTimeout = 0
                };
                // Every other variable inside the batch, such as the machine and its model
                // setting, is derived from this one id.
                command.Parameters.AddWithValue("@EVENT_ID", m_EventID);

                SqlDataAdapter da = new SqlDataAdapter(command);
                DataSet res = new DataSet();
                // Fill adds one DataTable per SELECT in batch order, so Tables[0] to Tables[3] are
                // the vibro, tacho, regime and event-time sets. The INSERTs and temp-table DROPs
                // return no rows and add no tables. Reordering or adding SELECTs in the SQL would
                // shift these indexes.
                da.Fill(res);

                // Each set is paired with a fixed SignalTypes value that picks the naming branch
                // in FillData, rather than the row's own SIGNAL_TYPE_ID.
                FillData(res.Tables[0], m_Result.VibroChannels, SignalTypes.Displacement);
                FillData(res.Tables[1], m_Result.TachoChannels, SignalTypes.Phase);
                FillData(res.Tables[2], m_Result.RegimeParameters, SignalTypes.PhysicalValue);

                // Rows[0] requires the event to exist in TMACHINE_EVENTS; with no row this line
                // throws, and the catch below reports and rethrows it.
                m_Result.Date = Convert.ToDateTime(res.Tables[3].Rows[0]["EVENT_TIME"]);
            }
            catch (Exception ex)
            {
                // Reports the error with the client name and database name first; the bare throw
                // then keeps the original stack trace for the caller.
                VDException.Report(
                    ex,
                    m_CurrentHandler.CurrentClientHandler.ClientName,
                    m_ContextObject.DBName);

                throw;
            }
            finally
            {
                // command stays null if the SqlCommand constructor itself threw, so the check
                // keeps finally from failing on a null reference.
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }

        /// <summary>
        /// Rebuilds parametersList from table. The list is cleared first, so running DoExecute
        /// again replaces earlier entries instead of appending to them. signalType selects the
        /// naming rule for the whole table, while the row's own SIGNAL_TYPE_ID only matters inside
        /// the Displacement branch.
        /// </summary>
        protected void FillData(DataTable table, List<InspectionParameter> parametersList, SignalTypes signalType)
        {
            parametersList.Clear();

            string name;
            DirectionTypes direction;
            SignalTypes parameterType;
            int pointNumber;
            string suffix;
            string currentDirection;
            string paramName;

            foreach (DataRow row in table.Rows)
            {
                name = row["NAME"].ToString();
                // Unboxing straight to the enum works only when the column's CLR type matches the
                // enum's underlying type; a DBNull value would throw here.
                direction = (DirectionTypes)row["DIRECTION_TYPE_ID"];
                parameterType = (SignalTypes)row["SIGNAL_TYPE_ID"];
                pointNumber = Convert.ToInt32(row["POINT_NUMBER"]);
                suffix = row["SUFFIX"].ToString();

                // The direction symbol feeds only the Displacement and default branches; the Phase
                // branch passes an empty string instead.
                currentDirection = m_RefTableDirections.GetDirection(direction).NameSymbol;

                switch (signalType)
                {
                    // Regime parameters keep the raw NAME from TPOINT_SETTINGS, with no point
                    // number, direction or suffix added.
                    case SignalTypes.PhysicalValue:
                        paramName = name;
                        break;
                    // Tacho names get the point number and suffix, but string.Empty in place of
                    // the direction.
                    case SignalTypes.Phase:
                        paramName = CommonRoutines.MakeParamName(
                            name, ValueTypes.Undefined, signalType, pointNumber, string.Empty, suffix);
                        break;
                    // Vibro names replace NAME with a localized wave or envelope label chosen by
                    // the row's own signal type. For example, a row whose SIGNAL_TYPE_ID casts to
                    // Envelope is named from the StoreInspection2DBOperation_Envelope resource
                    // plus its point number, direction symbol and suffix.
                    case SignalTypes.Displacement:
                        // Stays empty when the row's type is neither Displacement nor Envelope, so
                        // MakeParamName then receives an empty base name.
                        string waveName = string.Empty;
                        switch (parameterType)
                        {
                            case SignalTypes.Displacement:
                                waveName = ResourceLoaderStr.GetString("StoreInspection2DBOperation_Wave");
                                break;
                            case SignalTypes.Envelope:
                                waveName = ResourceLoaderStr.GetString("StoreInspection2DBOperation_Envelope");
                                break;
                        }

                        paramName = CommonRoutines.MakeParamName(
                            waveName, ValueTypes.Undefined, signalType, pointNumber, currentDirection, suffix);
                        break;
                    // Reached only for signalType values other than the three that DoExecute
                    // passes.
                    default:
                        paramName = CommonRoutines.MakeParamName(
                            name, ValueTypes.Undefined, signalType, pointNumber, currentDirection, suffix);
                        break;
                }

                // The ids arrive from SQL as uniqueidentifier values; passing them through
                // ToString and the Guid string constructor rebuilds the same values.
                InspectionParameter param = new InspectionParameter
                {
                    Name = paramName,
                    PointID = new Guid(row["POINT_ID"].ToString()),
                    ChannelSettingsID = new Guid(row["CHANNEL_SETTING_ID"].ToString()),
                    ParameterSettingsID = new Guid(row["PARAMETER_SETTING_ID"].ToString())
                };
                parametersList.Add(param);
            }
        }

        /// <summary>
        /// Always returns true and hands over m_Result itself; before DoExecute runs, it holds no
        /// data from this operation.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Result;
            return true;
        }
    }
}
