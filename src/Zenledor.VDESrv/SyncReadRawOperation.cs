/*
 * Reads raw history for a list of requested nodes, each keyed by four Guids and a region flag,
 * over per-node FILETIME ranges taken from parallel arrays. DoExecute creates a temporary SQL
 * table and inserts one row per node with its index and date range. It then runs a UNION ALL query
 * that joins that table to event and measurement data, and walks the rows ordered by node index
 * and event time. Each group of rows is turned into an OpcHDAItem stored at the node's index,
 * along with per-node result bounds and a status code. GetResult returns those arrays and gives
 * meaningful data only after DoExecute has run; the temporary table is dropped in DoExecute's
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEDataArrayFilesManager;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
	/// <summary>
	/// A read operation that opens read rights and a read block, then fills m_ItemValues, m_Errors
	/// and the result bounds, all indexed in parallel with m_NodeIDs.
	/// </summary>
	internal sealed class SyncReadRawOperation : BaseOperation
	{
        //Запрошенные границы запроса
        private readonly long[] m_StartTime;
        /// <summary>
        /// Both arrays are indexed by node position, so each must hold at least as many entries as
        /// m_NodeIDs; a zero entry means that side of the range is open (see FillTempTable).
        /// </summary>
        private readonly long[] m_EndTime;

        //Границы запроса с учетом значений
        private readonly long[] m_StartTimeResult;
        /// <summary>
        /// Start at sentinel values set in the constructor and are narrowed in SaveOpcHDAItem to
        /// the timestamps actually returned; a node with no stored values keeps its sentinels.
        /// </summary>
        private readonly long[] m_EndTimeResult;

        /// <summary>
        /// Caps the number of values stored per node; zero means no cap.
        /// </summary>
        private readonly int m_NumValues;
        private readonly int m_StartBounds;
        /// <summary>
        /// When zero, SaveOpcHDAItem may drop values at or beyond each node's end time.
        /// </summary>
        private readonly int m_EndBounds;

        /// <summary>
        /// Position in this array is the ORDER_ID written to the temporary table and the index used
        /// for every result array.
        /// </summary>
        private readonly StructNodeID[] m_NodeIDs;

        //Результаты
        private OpcHDAItem[] m_ItemValues;
        /// <summary>
        /// One status per node, preset in DoExecute and overwritten when a group of rows is saved
        /// for that node.
        /// </summary>
        private uint[] m_Errors;

        /// <summary>
        /// Name of the temporary table, built once per DoExecute and substituted into every SQL
        /// text in this class.
        /// </summary>
        private string m_TmpIdentifier;

        /// <summary>
        /// Stores the request and seeds the result bounds; no database work happens until
        /// DoExecute.
        /// </summary>
        public SyncReadRawOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject,
            long[] startTime, long[] endTime, Int32 numValues, Int32 startBound, Int32 endBound, StructNodeID[] nodeIDs)
            : base(parentOperation, contextObject)
        {
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;

            m_UseSQL = true;
            m_OperationName = ResourceLoaderStr.GetString("SyncReadRaw");

            m_StartTime = startTime;
            m_EndTime = endTime;

            m_NumValues = numValues;
            m_StartBounds = startBound;
            m_EndBounds = endBound;
            m_NodeIDs = nodeIDs;

            //Предварительная подготовка границ
            m_StartTimeResult = new long[m_StartTime.Length];
            m_EndTimeResult = new long[m_EndTime.Length];
            // Seeds the bounds so that the first real timestamp always replaces both. For example,
            // with start 100 and end 200, result start is MaxValue and result end is MinValue, so
            // min/max comparisons narrow them. Equal start and end take the reversed branch.
            for (int i = 0; i < m_StartTime.Length; i++)
            {
                //Если запрос на прямую выборку, граница ставится "наоборот"
                //чтобы была возможность сравнением найти границы
                if (m_StartTime[i] < m_EndTime[i])
                {
                    m_StartTimeResult[i] = Int64.MaxValue;
                    m_EndTimeResult[i] = Int64.MinValue;
                }
                //Если запрос на обратную выборку, границы ставятся так же правильно
                else
                {
                    m_StartTimeResult[i] = Int64.MinValue;
                    m_EndTimeResult[i] = Int64.MaxValue;
                }
            }
        }

        /// <summary>
        /// Runs the whole read in a fixed order: preset errors, create the temporary table,
        /// allocate items, fill the table, then query and unpack. Any failure is reported, wrapped
        /// in VDSrvException and rethrown.
        /// </summary>
        public override void DoExecute()
        {
            try
            {
                //Инициализация ошибок и элементов выборки
                m_Errors = new uint[m_NodeIDs.Length];
                // Every node starts with this code, so nodes that get no rows keep it and have a
                // null entry in m_ItemValues.
                for (int i = 0; i < m_Errors.Length; i++)
                    m_Errors[i] = 0x40041002u;

                // Dashes are replaced so the Guid text can be used inside an identifier that is
                // pasted unquoted into SQL.
                m_TmpIdentifier = Guid.NewGuid().ToString().Replace("-", "_");
                m_TmpIdentifier = GetOperationBase.GenerateTempTableName(m_CurrentHandler, m_TmpIdentifier, "Datas");

                // Must run before FillTempTable, and m_ItemValues must exist before
                // GetParameterValues, because SaveOpcHDAItem writes into it.
                CreateTemporaryGuidTable(m_SQLConnection, m_TmpIdentifier);
                m_ItemValues = new OpcHDAItem[m_NodeIDs.Length];

                FillTempTable();

                GetParameterValues();
            }
            catch (Exception e)
            {
                // Reports the original exception with the client and database names before it is
                // wrapped.
                Zenledor.VDEFacade.VDException.Report(e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);

                throw (new VDSrvException(e));
            }
            finally
            {
                // Runs on success and failure alike, so the per-operation table does not outlive
                // the call.
                DropTemporaryGuidTable(m_SQLConnection, m_TmpIdentifier);
            }
        }

        /// <summary>
        /// Packs the four result arrays in a fixed order for the caller and always returns true.
        /// </summary>
        public override bool GetResult(out Object Result)
		{
            Result = new Object[] { m_StartTimeResult, m_EndTimeResult, m_ItemValues, m_Errors };
			return true;
		}

        /// <summary>
        /// Builds the query against the temporary table, loads every row into a DataTable, and
        /// hands it to ReadParameterValuesFromTable. The command, adapter and table are disposed in
        /// finally.
        /// </summary>
        private void GetParameterValues()
        {
            SqlCommand cmd = null;
            SqlDataAdapter adapter = null;
            DataTable table = null;

            try
            {
                // Direction comes from the first node only and applies to all rows. Start 100, end
                // 200 gives ASC; start 100, end 0 gives ASC; start 0, end 200 fails the first
                // clause and, with a non-zero end, gives DESC.
                String order = (m_StartTime[0] < m_EndTime[0] && m_StartTime[0] != 0) || m_EndTime[0] == 0 ? "ASC" : "DESC";

                                // Each UNION ALL branch joins the temporary table T to machine
                                // events by machine and keeps events inside DATE_FROM/DATE_TO,
                                // where ISNULL turns a null bound into no bound. The branches
                                // cover machine-only keys, measurements matching the full key,
                                // region keys with IS_REGION 1 via linked parameter settings, and
                                // keys carrying fixed parameter identifiers that expand to
                                // channels under a point or machine. REAL_* columns carry the
                                // measurement's own key. ORDER BY ORDER_ID keeps each node's rows
                                // together.
                                string query =
                @"
SELECT * FROM
(
	-- СОБЫТИЯ НА АГРЕГАТЕ
    SELECT
        T.ORDER_ID,
        T.MACHINE_ID,
        T.POINT_ID, T.CHANNEL_ID AS CHANNEL_SETTING_ID, T.PARAMETER_ID AS PARAMETER_SETTING_ID, 0 AS IS_REGION,
        '00000000-0000-0000-0000-000000000000' AS REAL_POINT_ID,
		'00000000-0000-0000-0000-000000000000' AS REAL_CHANNEL_SETTING_ID,
		'00000000-0000-0000-0000-000000000000' AS REAL_PARAMETER_SETTING_ID,
        ME.EVENT_TIME, ME.MACHINE_EVENT_ID,
        '00000000-0000-0000-0000-000000000000' AS  MEASUREMENT_ID,
        -1 AS SIGNAL_TYPE_ID, -1 AS VALUE_TYPE_ID,
        NULL AS VALUE1, ME.TYPE_EVENT_ID AS VALUE2, NULL AS WAVE_DATA_ID
    FROM {0} T
    INNER JOIN TMACHINE_EVENTS ME ON ME.MACHINE_ID = T.MACHINE_ID
    WHERE
		ME.EVENT_TIME >= ISNULL(T.DATE_FROM, ME.EVENT_TIME) AND
		ME.EVENT_TIME <= ISNULL(T.DATE_TO, ME.EVENT_TIME) AND
		T.IS_REGION = 0 AND
        T.POINT_ID = '00000000-0000-0000-0000-000000000000' AND
        T.CHANNEL_ID = '00000000-0000-0000-0000-000000000000' AND
		T.PARAMETER_ID = '00000000-0000-0000-0000-000000000000'

    UNION ALL

    -- ВОЛНЫ, ОГИБАЮЩИЕ, СКАЛЯРНЫЕ ПАРАМЕТРЫ И УСТАВКИ ПОД НИМИ
    SELECT
        T.ORDER_ID,
        T.MACHINE_ID,
        T.POINT_ID, T.CHANNEL_ID AS CHANNEL_SETTING_ID, T.PARAMETER_ID AS PARAMETER_SETTING_ID, 0 AS IS_REGION,
        M.POINT_ID AS REAL_POINT_ID, M.CHANNEL_SETTING_ID AS REAL_CHANNEL_SETTING_ID, M.PARAMETER_SETTING_ID AS REAL_PARAMETER_SETTING_ID,
        ME.EVENT_TIME, ME.MACHINE_EVENT_ID,
        M.MEASUREMENT_ID,
        PS.SIGNAL_TYPE_ID, PS.VALUE_TYPE_ID,
        PV.VALUE AS VALUE1, PRV.ALARM_ID AS VALUE2, WD.WAVE_DATA_ID
    FROM {0} T
    INNER JOIN TMACHINE_EVENTS ME ON ME.MACHINE_ID = T.MACHINE_ID
    INNER JOIN TMEASUREMENTS M ON
        ME.MACHINE_EVENT_ID = M.MACHINE_EVENT_ID AND
        ISNULL(M.POINT_ID, '00000000-0000-0000-0000-000000000000') = T.POINT_ID AND
        ISNULL(M.CHANNEL_SETTING_ID, '00000000-0000-0000-0000-000000000000') = T.CHANNEL_ID AND
        M.PARAMETER_SETTING_ID = T.PARAMETER_ID
    INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = T.PARAMETER_ID 
    LEFT JOIN TPARAM_VALUES PV ON PV.MEASUREMENT_ID = M.MEASUREMENT_ID
    LEFT JOIN TPARAM_REGION_VALUES PRV ON PRV.MEASUREMENT_ID = M.MEASUREMENT_ID
    LEFT JOIN TWAVE_DATA WD ON WD.MEASUREMENT_ID = M.MEASUREMENT_ID
    WHERE
		ME.EVENT_TIME >= ISNULL(T.DATE_FROM, ME.EVENT_TIME) AND
		ME.EVENT_TIME <= ISNULL(T.DATE_TO, ME.EVENT_TIME) AND
		T.IS_REGION = 0
    
	UNION ALL

	-- УСТАВКИ
    SELECT
        T.ORDER_ID,
        T.MACHINE_ID,
        T.POINT_ID, T.CHANNEL_ID AS CHANNEL_SETTING_ID, T.PARAMETER_ID AS PARAMETER_SETTING_ID, 1 AS IS_REGION,
        M.POINT_ID AS REAL_POINT_ID, M.CHANNEL_SETTING_ID AS REAL_CHANNEL_SETTING_ID, M.PARAMETER_SETTING_ID AS REAL_PARAMETER_SETTING_ID,
        ME.EVENT_TIME, ME.MACHINE_EVENT_ID,
        NULL,
		PS2.SIGNAL_TYPE_ID, PS2.VALUE_TYPE_ID,
		NULL, MAX(PRV.ALARM_ID), NULL AS WAVE_DATA_ID
    FROM {0} T
    INNER JOIN TMACHINE_EVENTS ME ON ME.MACHINE_ID = T.MACHINE_ID
		INNER JOIN TMEASUREMENTS M ON
			ME.MACHINE_EVENT_ID = M.MACHINE_EVENT_ID AND
			ISNULL(M.POINT_ID, '00000000-0000-0000-0000-000000000000') = T.POINT_ID AND
			ISNULL(M.CHANNEL_SETTING_ID, '00000000-0000-0000-0000-000000000000') = T.CHANNEL_ID
		INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = T.PARAMETER_ID 
		LEFT JOIN TPARAMS_IN_EM_LINKS PEML ON PEML.SRC_PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
		LEFT JOIN TPARAMETER_SETTINGS PS2 ON PS2.PARAMETER_SETTING_ID = PEML.DST_PARAMETER_SETTING_ID

		LEFT JOIN TPARAMS_IN_MM_LINKS PMML ON PMML.SRC_PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
		LEFT JOIN TPARAMETER_SETTINGS PS3 ON PS3.PARAMETER_SETTING_ID = PMML.DST_PARAMETER_SETTING_ID

		LEFT JOIN TPARAM_VALUES PV ON PV.MEASUREMENT_ID = M.MEASUREMENT_ID
		LEFT JOIN TPARAM_REGION_VALUES PRV ON PRV.MEASUREMENT_ID = M.MEASUREMENT_ID
    WHERE
		ME.EVENT_TIME >= ISNULL(T.DATE_FROM, ME.EVENT_TIME) AND
		ME.EVENT_TIME <= ISNULL(T.DATE_TO, ME.EVENT_TIME) AND
		T.IS_REGION = 1 AND
		M.PARAMETER_SETTING_ID = PS2.PARAMETER_SETTING_ID
	GROUP BY 
        T.ORDER_ID,
		T.MACHINE_ID,
		T.POINT_ID,
		T.CHANNEL_ID,
		T.PARAMETER_ID,
		M.POINT_ID, M.CHANNEL_SETTING_ID , M.PARAMETER_SETTING_ID,
		ME.EVENT_TIME,
		ME.MACHINE_EVENT_ID,
		PS2.SIGNAL_TYPE_ID, PS2.VALUE_TYPE_ID,
		PRV.ALARM_ID

	UNION ALL

    --ДЛИННЫЕ СИГНАЛЫ ПОД ВИБРОТОЧКАМИ
    SELECT
        T.ORDER_ID,
        T.MACHINE_ID,
        T.POINT_ID, T.CHANNEL_ID AS CHANNEL_SETTING_ID, T.PARAMETER_ID AS PARAMETER_SETTING_ID, 0 AS IS_REGION,
        P.POINT_ID AS REAL_POINT_ID, CS.CHANNEL_SETTING_ID AS REAL_CHANNEL_SETTING_ID, PS.PARAMETER_SETTING_ID AS REAL_PARAMETER_SETTING_ID,
        ME.EVENT_TIME, ME.MACHINE_EVENT_ID,
        M.MEASUREMENT_ID,
        PS.SIGNAL_TYPE_ID, PS.VALUE_TYPE_ID,
        NULL AS VALUE1, NULL AS VALUE2, WD.WAVE_DATA_ID
    FROM {0} T
    INNER JOIN TPOINT P ON P.POINT_ID = T.POINT_ID
    INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = P.POINT_SETTING_ID
    INNER JOIN TCHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
    INNER JOIN TPARAMETER_SETTINGS PS ON
        PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID AND
        PS.SIGNAL_TYPE_ID = 7 AND
        T.PARAMETER_ID = 'CD5A1C20-ECC7-42F4-8083-7BC3DCEE2C46'
    INNER JOIN TMACHINE_EVENTS ME ON ME.MACHINE_ID = T.MACHINE_ID
    INNER JOIN TMEASUREMENTS M ON
        ME.MACHINE_EVENT_ID = M.MACHINE_EVENT_ID AND
        M.POINT_ID = T.POINT_ID AND
        M.CHANNEL_SETTING_ID = T.CHANNEL_ID AND
        M.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
    LEFT JOIN TWAVE_DATA WD ON WD.MEASUREMENT_ID = M.MEASUREMENT_ID
    WHERE
		ME.EVENT_TIME >= ISNULL(T.DATE_FROM, ME.EVENT_TIME) AND
		ME.EVENT_TIME <= ISNULL(T.DATE_TO, ME.EVENT_TIME) AND
		T.IS_REGION = 0

    UNION ALL

    --ДЛИННЫЕ СИГНАЛЫ ПОД АГРЕГАТАМИ
    SELECT
        T.ORDER_ID,
        T.MACHINE_ID,
        T.POINT_ID, T.CHANNEL_ID AS CHANNEL_SETTING_ID, T.PARAMETER_ID AS PARAMETER_SETTING_ID,  0 AS IS_REGION,
        P.POINT_ID AS REAL_POINT_ID, CS.CHANNEL_SETTING_ID AS REAL_CHANNEL_SETTING_ID, PS.PARAMETER_SETTING_ID AS REAL_PARAMETER_SETTING_ID,
        ME.EVENT_TIME, ME.MACHINE_EVENT_ID,
        M.MEASUREMENT_ID,
        PS.SIGNAL_TYPE_ID, PS.VALUE_TYPE_ID,
        NULL AS VALUE1, NULL AS VALUE2, WD.WAVE_DATA_ID
    FROM {0} T
    INNER JOIN TLSPOINT_MACHINE_LINKS LPML ON LPML.MACHINE_ID = T.MACHINE_ID
    INNER JOIN TPOINT P ON P.POINT_ID = LPML.POINT_ID
    INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = P.POINT_SETTING_ID
    INNER JOIN TCHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
    INNER JOIN TPARAMETER_SETTINGS PS ON
        PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID AND
        PS.SIGNAL_TYPE_ID = 7
    INNER JOIN TMACHINE_EVENTS ME ON ME.MACHINE_ID = T.MACHINE_ID
    INNER JOIN TMEASUREMENTS M ON
        ME.MACHINE_EVENT_ID = M.MACHINE_EVENT_ID AND
        M.POINT_ID = P.POINT_ID AND
        M.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID AND
        M.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
    LEFT JOIN TWAVE_DATA WD ON WD.MEASUREMENT_ID = M.MEASUREMENT_ID
    WHERE
		ME.EVENT_TIME >= ISNULL(T.DATE_FROM, ME.EVENT_TIME) AND
		ME.EVENT_TIME <= ISNULL(T.DATE_TO, ME.EVENT_TIME) AND
        T.POINT_ID = '00000000-0000-0000-0000-000000000000' AND
        T.CHANNEL_ID = '00000000-0000-0000-0000-000000000000' AND
        T.PARAMETER_ID = 'CD5A1C20-ECC7-42F4-8083-7BC3DCEE2C46' AND
		T.IS_REGION = 0

    UNION ALL

    --ТОЧКИ ВНЕ МАРШРУТА
    SELECT
        T.ORDER_ID,
        T.MACHINE_ID,
        T.POINT_ID, T.CHANNEL_ID AS CHANNEL_SETTING_ID, T.PARAMETER_ID AS PARAMETER_SETTING_ID,  0 AS IS_REGION,
        P.POINT_ID AS REAL_POINT_ID, CS.CHANNEL_SETTING_ID AS REAL_CHANNEL_SETTING_ID, PS.PARAMETER_SETTING_ID AS REAL_PARAMETER_SETTING_ID,
        ME.EVENT_TIME, ME.MACHINE_EVENT_ID,
        M.MEASUREMENT_ID,
        PS.SIGNAL_TYPE_ID, PS.VALUE_TYPE_ID,
        NULL AS VALUE1, NULL AS VALUE2, WD.WAVE_DATA_ID
    FROM {0} T
    INNER JOIN TORTPOINT_MACHINE_LINKS OPML ON OPML.MACHINE_ID = T.MACHINE_ID
    INNER JOIN TPOINT P ON P.POINT_ID = OPML.POINT_ID
    INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = P.POINT_SETTING_ID
    INNER JOIN TCHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
    INNER JOIN TPARAMETER_SETTINGS PS ON
        PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID AND
        PS.SIGNAL_TYPE_ID = 1
    INNER JOIN TMACHINE_EVENTS ME ON ME.MACHINE_ID = T.MACHINE_ID
    INNER JOIN TMEASUREMENTS M ON
        ME.MACHINE_EVENT_ID = M.MACHINE_EVENT_ID AND
        M.POINT_ID = P.POINT_ID AND
        M.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID AND
        M.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
    LEFT JOIN TWAVE_DATA WD ON WD.MEASUREMENT_ID = M.MEASUREMENT_ID
    WHERE
		ME.EVENT_TIME >= ISNULL(T.DATE_FROM, ME.EVENT_TIME) AND
		ME.EVENT_TIME <= ISNULL(T.DATE_TO, ME.EVENT_TIME) AND
        T.POINT_ID = '00000000-0000-0000-0000-000000000000' AND
        T.CHANNEL_ID = '00000000-0000-0000-0000-000000000000' AND
        T.PARAMETER_ID = '5C57FBA3-307C-4227-860C-957F2106815A' AND
		T.IS_REGION = 0
) AS T_ALL
ORDER BY ORDER_ID, EVENT_TIME {1}
"
;

                // {0} becomes the temporary table name and {1} the sort direction for EVENT_TIME
                // within each ORDER_ID.
                String formattedQuery = String.Format(query, m_TmpIdentifier, order);

                cmd = new SqlCommand(formattedQuery, m_SQLConnection);
                // A timeout of zero lets the command wait without limit.
                cmd.CommandTimeout = 0;
                cmd.Parameters.AddWithValue("@START_BOUND", m_StartBounds);
                cmd.Parameters.AddWithValue("@END_BOUND", m_EndBounds);

                adapter = new SqlDataAdapter(cmd);
                table = new DataTable();
                // Loads the whole result into memory before any row is processed.
                adapter.Fill(table);

                ReadParameterValuesFromTable(table);
            }
            finally
            {
                if (table != null) table.Dispose();
                if (adapter != null) adapter.Dispose();
                if (cmd != null) cmd.Dispose();
            }
        }

        /// <summary>
        /// Walks the rows in query order and cuts them into groups wherever the requested key
        /// changes. Each group is matched to its m_NodeIDs index, its values are collected by
        /// signal type, and the group is saved when the key changes or the rows end. An empty table
        /// saves nothing.
        /// </summary>
        private void ReadParameterValuesFromTable(DataTable table)
        {
            Guid curMachineID = Guid.Empty;
            Guid curPointID = Guid.Empty;
            Guid curChannelID = Guid.Empty;
            Guid curParameterID = Guid.Empty;

            // -1 never matches the 0 or 1 the query returns, so the first row always opens a new
            // group.
            Int32 curRegion = -1;

            Int32 iMachineID = GetColIndex(table, "MACHINE_ID");
            Int32 iPointID = GetColIndex(table, "POINT_ID");
            Int32 iChannelID = GetColIndex(table, "CHANNEL_SETTING_ID");
            Int32 iRegion = GetColIndex(table, "IS_REGION");
            Int32 iParameterID = GetColIndex(table, "PARAMETER_SETTING_ID");
            Int32 iSignalType = GetColIndex(table, "SIGNAL_TYPE_ID");

            // -1 means the current group matched no requested node; such a group is not saved at
            // the next key change.
            Int32 curItemIndex = -1;

            List<Object> values = new List<Object>();
            List<DateTime> dates = new List<DateTime>();

            for (int  i = 0; i < table.Rows.Count;  i++)
            {
                DataRow row = table.Rows[i];

                Guid machineID = (Guid)row[iMachineID];
                Guid pointID = (Guid)row[iPointID];
                Guid channelID = (Guid)row[iChannelID];
                Guid parameterID = (Guid)row[iParameterID];
                Int32 region = (Int32)row[iRegion];

                SignalTypes signalType = (SignalTypes)row[iSignalType];

                // The key is the four Guids plus the region flag, not ORDER_ID. If two requested
                // nodes share a key, their adjacent rows form one group saved under the first
                // matching index, and the later index keeps its initial error.
                if (curMachineID != machineID || curPointID != pointID || curChannelID != channelID || curParameterID != parameterID || curRegion != region)
                {
                    // Flushes the finished group before its lists are replaced.
                    if (curItemIndex != -1)
                    {
                        SaveOpcHDAItem(curItemIndex, values, dates);
                    }

                    curMachineID = machineID;
                    curPointID = pointID;
                    curChannelID = channelID;
                    curParameterID = parameterID;
                    curRegion = region;
                    curItemIndex = -1;
                    values = new List<Object>();
                    dates = new List<DateTime>();

                    //Выясняем, что требовалось и складываем по местам
                    for (int j = 0; j < m_NodeIDs.Length; j++)
                    {
                        // Region is compared as a boolean, so 0 and 1 from the query map to the
                        // node's IsRegion flag.
                        if (m_NodeIDs[j].ID1 == machineID && m_NodeIDs[j].ID2 == pointID && m_NodeIDs[j].ID3 == channelID &&
                            m_NodeIDs[j].ID4 == parameterID && m_NodeIDs[j].IsRegion == Convert.ToBoolean(region))
                        {
                            curItemIndex = j;
                            break;
                        }
                    }
                }


                // Scalar types add one number per row and signal types add one Single[] per row.
                // Every other type, including values not listed here, adds nothing, so those rows
                // only affect grouping.
                switch (signalType)
                {
                        //События агрегата, скалярные параметры и уставки
                    case SignalTypes.MACHINE_EVENT:
                    case SignalTypes.PARAMETER:
                    case SignalTypes.SETTING:
                        ReadParameterRow(table, i, values, dates);
                        break;

                    case SignalTypes.UNSPECIFIED:
                        break;

                        //Переменные сигналы
                    case SignalTypes.VARIABLE_SIGNAL:
                    case SignalTypes.ENVELOPE:
                    case SignalTypes.AVERAGE:
                        ReadSignalRow(table, i, values, dates);
                        break;

                        //Дискретные сигналы
                    case SignalTypes.DISCRETE_SIGNAL:
                        break;

                        //БД и ПР - это дискретки
                    case SignalTypes.DETECTOR_LOGIC:
                        break;

                    case SignalTypes.PR:
                        break;
                }

                // The last group has no following key change to trigger its save, so it is saved
                // after its final row.
                if (i == table.Rows.Count - 1 && table.Rows.Count != 0)
                    SaveOpcHDAItem(curItemIndex, values, dates);
            }
        }

        /// <summary>
        /// Column indexes are looked up again on every row through GetColIndex, which throws if the
        /// query shape changes.
        /// </summary>
        private void ReadParameterRow(DataTable table, Int32 rowIndex, ICollection<Object> values, ICollection<DateTime> dates)
        {
            Int32 iValue1 = GetColIndex(table, "VALUE1");
            Int32 iValue2 = GetColIndex(table, "VALUE2");
            Int32 iValueTimestamp = GetColIndex(table, "EVENT_TIME");

            // VALUE1 is a REAL read as Single and takes priority; VALUE2, an alarm id or event
            // type read as Int32, is used only when VALUE1 is null. When both are null the row is
            // skipped and no date is added, so the dates list stays aligned with the values list.
            if (table.Rows[rowIndex][iValue1] != DBNull.Value)
                values.Add((Single)table.Rows[rowIndex][iValue1]);
            else if (table.Rows[rowIndex][iValue2] != DBNull.Value)
                values.Add((Int32)table.Rows[rowIndex][iValue2]);
            else
                return;

            dates.Add((DateTime)table.Rows[rowIndex][iValueTimestamp]);
        }

        /// <summary>
        /// Loads a stored signal array for one measurement and appends it with the event time, so
        /// values and dates stay the same length.
        /// </summary>
        private void ReadSignalRow(DataTable table, Int32 rowIndex, ICollection<Object> values, ICollection<DateTime> dates)
        {
            Int32 iMachineID = GetColIndex(table, "MACHINE_ID");
            // Uses the REAL_* columns because the stored data is keyed by the measurement's own
            // point, channel and parameter, which can differ from the requested key in the
            // expanded branches.
            Int32 iPointID = GetColIndex(table, "REAL_POINT_ID");
            Int32 iChannelID = GetColIndex(table, "REAL_CHANNEL_SETTING_ID");
            Int32 iParameterID = GetColIndex(table, "REAL_PARAMETER_SETTING_ID");
            Int32 iMeasurementID = GetColIndex(table, "MEASUREMENT_ID");
            Int32 iValueTimestamp = GetColIndex(table, "EVENT_TIME");

            FileIdentifier fileKey = new FileIdentifier();
            fileKey.id1 = (Guid)table.Rows[rowIndex][iMachineID];
            fileKey.id2 = (Guid)table.Rows[rowIndex][iPointID];
            fileKey.id3 = (Guid)table.Rows[rowIndex][iChannelID];
            fileKey.id4 = (Guid)table.Rows[rowIndex][iParameterID];
            Guid measurementID = (Guid)table.Rows[rowIndex][iMeasurementID];

            // The file key and measurement id decide which data is read; WAVE_DATA_ID from the
            // query is not used here.
            Single[] data = m_ContextDataManage.WavesDataManager.GetParameterData(fileKey, measurementID);
            values.Add((Object)data);
            dates.Add((DateTime)table.Rows[rowIndex][iValueTimestamp]);
        }

        /// <summary>
        /// Turns one group into an OpcHDAItem at itemIndex. It may trim the end values, caps the
        /// count at m_NumValues, stamps each value as good quality, widens the result bounds and
        /// sets the node's status. It assumes values and dates have equal length.
        /// </summary>
        private void SaveOpcHDAItem(Int32 itemIndex, IList<Object> values, IList<DateTime> dates)
        {
            Boolean firstValueAdded = false;
            Boolean lastValueAdded = false;

            // Нужно ли удалить последнее значение
            if (m_EndBounds == 0 && m_EndTime != m_StartTime)
            {
                // Dates come from the database and are compared with FromFileTime, which gives
                // local time, matching how FillTempTable wrote the bounds. For a forward range 100
                // to 200, a last value at 200 or later is removed; for a reverse range, a last
                // value at or before the end is removed.
                if (dates.Count != 0 && ((m_EndTime[itemIndex] > m_StartTime[itemIndex] && dates[dates.Count - 1] >= DateTime.FromFileTime(m_EndTime[itemIndex])) ||
                    (m_EndTime[itemIndex] < m_StartTime[itemIndex] && dates[dates.Count - 1] <= DateTime.FromFileTime(m_EndTime[itemIndex]))))
                {
                    dates.RemoveAt(dates.Count - 1);
                    values.RemoveAt(values.Count - 1);
                }
                // Нужно ли удалить первое значение
                if (dates.Count != 0 && ((m_EndTime[itemIndex] > m_StartTime[itemIndex] && dates[0] >= DateTime.FromFileTime(m_EndTime[itemIndex])) ||
                    (m_EndTime[itemIndex] < m_StartTime[itemIndex] && dates[0] <= DateTime.FromFileTime(m_EndTime[itemIndex]))))
                {
                    // The first value is also compared with the end time, not the start. In a
                    // forward request it is dropped only when it too lies at or past the end.
                    dates.RemoveAt(0);
                    values.RemoveAt(0);
                }
            }

            // With 10 values and m_NumValues 4, only the first 4 in query order are stored; with
            // m_NumValues 0, all 10 are.
            Int32 count = values.Count;
            if (count > m_NumValues && m_NumValues != 0)
                count = m_NumValues;

            var item = new OpcHDAItem();

            item.haAggregate = 0;
            // An empty group still produces an item, with zero-length arrays.
            item.pdwQualities = new UInt32[count];
            item.pvDataValues = new Object[count];
            item.pftTimeStamps = new Int64[count];

            //Достаем значения
            for (int i = 0; i < count; i++)
            {
                item.pvDataValues[i] = values[i];
                item.pftTimeStamps[i] = dates[i].ToFileTime();
                item.pdwQualities[i] = Zenledor.VDEFacade.OPC_QualityFlags.OPC_QUALITY_GOOD;

                // Отметить, что первое/последнее найдено
                if (firstValueAdded && i == 0)
                    item.pdwQualities[i] = 0x00100000u;
                if (lastValueAdded && i == values.Count - 1)
                    item.pdwQualities[i] = 0x00100000u;

                //Расчет границ
                if (m_StartTime[itemIndex] < m_EndTime[itemIndex])
                {
                    // Forward request: result start becomes the smallest stored timestamp and
                    // result end the largest. Stored times 150 and 170 give 150 and 170.
                    if (m_StartTimeResult[itemIndex] > dates[i].ToFileTime())
                        m_StartTimeResult[itemIndex] = dates[i].ToFileTime();
                    if (m_EndTimeResult[itemIndex] < dates[i].ToFileTime())
                        m_EndTimeResult[itemIndex] = dates[i].ToFileTime();
                }
                else
                {
                    // Reverse request, including equal start and end: result start becomes the
                    // largest stored timestamp and result end the smallest.
                    if (m_StartTimeResult[itemIndex] < dates[i].ToFileTime())
                        m_StartTimeResult[itemIndex] = dates[i].ToFileTime();
                    if (m_EndTimeResult[itemIndex] > dates[i].ToFileTime())
                        m_EndTimeResult[itemIndex] = dates[i].ToFileTime();
                }
            }

            // Overwrites any item already saved at this index, which only happens when one index
            // receives more than one group.
            m_ItemValues[itemIndex] = item;

            // Uses the count before the cap, so a truncated group gets a different code than a
            // complete one; an empty group keeps the initial code, and anything else gets 0.
            if (values.Count > m_NumValues && m_NumValues != 0)
                m_Errors[itemIndex] = 0x40041003u;
            else if (values.Count == 0)
                m_Errors[itemIndex] = 0x40041002u;
            else
                m_Errors[itemIndex] = 0;
        }

        #region Старые функции

        /// <summary>
        /// Creates the per-operation table with one column per value FillTempTable inserts. The
        /// name is concatenated into the SQL text.
        /// </summary>
        public void CreateTemporaryGuidTable(SqlConnection connection, String tempIdentifier)
        {
            SqlCommand command = null;
            try
            {
                // Clears any leftover table with the same name so that CREATE TABLE does not fail.
                DropTemporaryGuidTable(connection, tempIdentifier);

                command = connection.CreateCommand();
                command.CommandText = @"
                    CREATE TABLE " + tempIdentifier + @" 
                    (
                        ORDER_ID INT,
                        MACHINE_ID UNIQUEIDENTIFIER,
                        POINT_ID UNIQUEIDENTIFIER,
                        CHANNEL_ID UNIQUEIDENTIFIER,
                        PARAMETER_ID UNIQUEIDENTIFIER,
                        IS_REGION INT,
                        DATE_FROM DATETIME,
                        DATE_TO DATETIME
                    )";
                command.ExecuteNonQuery();
            }
            finally
            {
                if (command != null)
                    command.Dispose();
            }
        }

        /// <summary>
        /// Inserts one row per requested node using a single prepared command whose parameter
        /// values are replaced on each pass. The row's ORDER is the node's index, which the query
        /// returns as ORDER_ID.
        /// </summary>
        private void FillTempTable()
        {
            String commandText = @" INSERT INTO " + m_TmpIdentifier + @"(ORDER_ID, MACHINE_ID, POINT_ID, CHANNEL_ID, PARAMETER_ID, IS_REGION, DATE_FROM, DATE_TO)
                VALUES (@ORDER, @MACHINE_ID, @POINT_ID, @CHANNEL_ID, @PARAMETER_ID, @IS_REGION, @DATE_FROM, @DATE_TO)";

            SqlCommand command = null;

            try
            {
                command = new SqlCommand(commandText, m_SQLConnection);
                command.Parameters.Add("@MACHINE_ID", SqlDbType.UniqueIdentifier);
                command.Parameters.Add("@POINT_ID", SqlDbType.UniqueIdentifier);
                command.Parameters.Add("@CHANNEL_ID", SqlDbType.UniqueIdentifier);
                command.Parameters.Add("@PARAMETER_ID", SqlDbType.UniqueIdentifier);
                command.Parameters.Add("@ORDER", SqlDbType.Int);
                command.Parameters.Add("@IS_REGION", SqlDbType.Int);
                command.Parameters.Add("@DATE_FROM", SqlDbType.DateTime);
                command.Parameters.Add("@DATE_TO", SqlDbType.DateTime);
                command.CommandTimeout = 0;
                command.Prepare();

                // FILETIME values are converted with FromFileTime, which gives local time, the
                // same interpretation SaveOpcHDAItem uses when comparing.
                for (Int32 i = 0; i < m_NodeIDs.Length; i++)
                {
                    // ORDER becomes ORDER_ID, the first sort key of the read query and the node's
                    // position in every result array.
                    command.Parameters["@ORDER"].Value = i;
                    command.Parameters["@MACHINE_ID"].Value = m_NodeIDs[i].ID1;
                    command.Parameters["@POINT_ID"].Value = m_NodeIDs[i].ID2;
                    command.Parameters["@CHANNEL_ID"].Value = m_NodeIDs[i].ID3;
                    command.Parameters["@PARAMETER_ID"].Value = m_NodeIDs[i].ID4;
                    command.Parameters["@IS_REGION"].Value = m_NodeIDs[i].IsRegion;

                    //Правда, не совсем правда, потому что одна граница может быть границей начала другой границы и границей конца
                    //Но тогда и в запрос нужно добавлять еще 2 дополнительные границы
                    if (m_StartTime[i] != 0)
                    {
                        // The lower bound is the smaller of the two times, so reversed requests
                        // work. Start 200 and end 100 give DATE_FROM 100; start 100 and end 0 give
                        // DATE_FROM 100; start 0 gives NULL.
                        if (m_EndTime[i] != 0)
                            command.Parameters["@DATE_FROM"].Value = DateTime.FromFileTime(Math.Min(m_StartTime[i], m_EndTime[i]));
                        else
                            command.Parameters["@DATE_FROM"].Value = DateTime.FromFileTime(m_StartTime[i]);
                    }
                    else
                    {
                        command.Parameters["@DATE_FROM"].Value = DBNull.Value;
                    }

                    // The upper bound is the larger of the two times whenever end is non-zero.
                    // Start 0 and end 100 give DATE_TO 100; end 0 gives NULL, which the query
                    // treats as open.
                    if (m_EndTime[i] != 0)
                        command.Parameters["@DATE_TO"].Value = DateTime.FromFileTime(Math.Max(m_StartTime[i], m_EndTime[i]));
                    else
                        command.Parameters["@DATE_TO"].Value = DBNull.Value;

                    command.ExecuteNonQuery();
                }
            }
            finally
            {
                if (command != null)
                    command.Dispose();
            }
        }

        /// <summary>
        /// Drops the table only if OBJECT_ID finds it under tempdb, so calling it for a table that
        /// does not exist does nothing. CreateTemporaryGuidTable and DoExecute's finally both rely
        /// on this.
        /// </summary>
        public static void DropTemporaryGuidTable(SqlConnection connection, String tempIdentifier)
        {
            SqlCommand command = null;
            try
            {
                // The name is concatenated into the SQL text both in the OBJECT_ID lookup and in
                // the DROP statement.
                String commandText = "IF OBJECT_ID('tempdb.." + tempIdentifier + "') IS NOT NULL DROP TABLE " + tempIdentifier;
                command = new SqlCommand(commandText, connection);
                command.CommandTimeout = 0;
                command.ExecuteNonQuery();
            }
            finally
            {
                if (command != null)
                    command.Dispose();
            }
        }

        /// <summary>
        /// Returns the ordinal of a named column. A missing column, reported by IndexOf as -1, is
        /// raised as a VDSrvException instead of surfacing later as a bad index.
        /// </summary>
        private Int32 GetColIndex(DataTable tbl, String ColName)
        {
            Int32 index = tbl.Columns.IndexOf(ColName);
            if (index == -1)
                throw (new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName, m_OperationName,
                    MessageType.ERROR, -1, "GetColIndex", ResourceLoaderStr.GetString("InvalidColumn"),
                    ReportType.LABTRACK_EXCEPTION_MAILS));

            return index;
        }

        #endregion
    }
}
