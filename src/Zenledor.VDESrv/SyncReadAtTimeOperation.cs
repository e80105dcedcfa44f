/*
 * Reads stored values for a list of nodes at a list of requested times and returns them as one
 * item per node, each holding a value and a quality for every requested time. The constructor
 * sizes the result arrays from the node list. DoExecute then seeds every slot with default codes,
 * builds one prepared SQL command, and runs it once per node and time pair. It keeps only the row
 * nearest in time and hands it to the scalar reader or to the wave-data reader, depending on its
 * signal type. GetResult hands back both arrays, and the command is disposed whether or not
 * reading succeeds.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEDataArrayFilesManager;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    internal class SyncReadAtTimeOperation : BaseOperation
    {
        /// <summary>
        /// Requested times as Windows file-time ticks; DoExecute turns each one into a DateTime
        /// with DateTime.FromFileTime, which gives local time.
        /// </summary>
        private readonly long[] m_TimeStamps;
        private readonly StructNodeID[] m_NodeIDs;
        /// <summary>
        /// One item per node, in node order; each item's arrays are indexed by the position in
        /// m_TimeStamps.
        /// </summary>
        private readonly OpcHDAItem[] m_ItemValues;
        /// <summary>
        /// One code per node, not per time: a hit at any single timestamp sets the node's code to
        /// 0.
        /// </summary>
        private readonly uint[] m_Errors;
        private SqlCommand m_CommandGetResult;

        /// <summary>
        /// The result arrays take their length from nodeIDs, so a null node array throws here,
        /// while a null timeStamps array fails only later in PrepareResults.
        /// </summary>
        public SyncReadAtTimeOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject,
                                       long[] timeStamps, StructNodeID[] nodeIDs)
            : base(parentOperation, contextObject)
        {
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;
            m_OperationName = ResourceLoaderStr.GetString("ReadAtTime");

            m_TimeStamps = timeStamps;
            m_NodeIDs = nodeIDs;

            m_ItemValues = new OpcHDAItem[m_NodeIDs.Length];
            m_Errors = new uint[m_NodeIDs.Length];
        }

        /// <summary>
        /// The two arrays are handed out as they stand, so the caller sees whatever DoExecute has
        /// written into them.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = new object[] {m_ItemValues, m_Errors};

            return true;
        }

        public override void DoExecute()
        {
            // The outer finally disposes the command after a failure as well as after success,
            // while the inner catch reports the error before it propagates.
            try
            {
                try
                {
                    // PrepareResults must run before any read, because ReadParameterRow and
                    // ReadSignalRow write into the per-time arrays it allocates.
                    PrepareResults();
                    PrepareSQL();
                    // Nodes are the outer loop and times the inner one, so 2 nodes and 3
                    // timestamps run the same prepared command 6 times.
                    for (int nodeIndex = 0; nodeIndex < m_NodeIDs.Length; nodeIndex++)
                    {
                        for (int timeIndex = 0; timeIndex < m_TimeStamps.Length; timeIndex++)
                        {
                            StructNodeID nodeId = m_NodeIDs[nodeIndex];
                            DateTime dateTime = DateTime.FromFileTime(m_TimeStamps[timeIndex]);
                            ReadItemValue(nodeId, dateTime, nodeIndex, timeIndex);
                        }
                    }
                }
                catch (Exception ex)
                {
                    VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                    // The new exception keeps the original message and carries the original as its
                    // inner exception.
                    throw new Exception(ex.Message, ex);
                }
            }
            finally
            {
                // The command is still null when PrepareResults or the SqlCommand constructor
                // throws, so it is checked before Dispose.
                if (m_CommandGetResult != null)
                {
                    m_CommandGetResult.Dispose();
                }
            }
        }

        private void PrepareSQL()
        {
            m_CommandGetResult = new SqlCommand(@"
SELECT * FROM 
(
-- ВОЛНЫ, ОГИБАЮЩИЕ, СКАЛЯРНЫЕ ПАРАМЕТРЫ ПОД НИМИ
SELECT
    ME.MACHINE_ID,
    M.POINT_ID AS REAL_POINT_ID,
	M.CHANNEL_SETTING_ID AS REAL_CHANNEL_SETTING_ID,
	M.PARAMETER_SETTING_ID AS REAL_PARAMETER_SETTING_ID,
   
    ME.EVENT_TIME, ME.MACHINE_EVENT_ID,
    M.MEASUREMENT_ID,
    PS.SIGNAL_TYPE_ID, PS.VALUE_TYPE_ID,
    PV.VALUE AS VALUE1, PRV.ALARM_ID AS VALUE2, WD.WAVE_DATA_ID
FROM TMACHINE_EVENTS ME
INNER JOIN TMEASUREMENTS M ON
    ME.MACHINE_EVENT_ID = M.MACHINE_EVENT_ID AND
    ISNULL(M.POINT_ID, '00000000-0000-0000-0000-000000000000') = @POINT_ID AND
    ISNULL(M.CHANNEL_SETTING_ID, '00000000-0000-0000-0000-000000000000') = @CHANNEL_ID AND
    M.PARAMETER_SETTING_ID = @PARAMETER_ID
INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = @PARAMETER_ID 
LEFT JOIN TPARAM_VALUES PV ON PV.MEASUREMENT_ID = M.MEASUREMENT_ID
LEFT JOIN TPARAM_REGION_VALUES PRV ON PRV.MEASUREMENT_ID = M.MEASUREMENT_ID
LEFT JOIN TWAVE_DATA WD ON WD.MEASUREMENT_ID = M.MEASUREMENT_ID
WHERE
	ABS(DATEDIFF(MINUTE, ME.EVENT_TIME, @DATE)) < 2 AND
	ME.MACHINE_ID = @MACHINE_ID AND
	@IS_REGION = 0
UNION ALL

--УСТАВКИ
SELECT
    ME.MACHINE_ID,
    M.POINT_ID AS REAL_POINT_ID,
	M.CHANNEL_SETTING_ID AS REAL_CHANNEL_SETTING_ID,
	PS.PARAMETER_SETTING_ID AS REAL_PARAMETER_SETTING_ID,
   
    ME.EVENT_TIME, ME.MACHINE_EVENT_ID,
    NULL AS MEASUREMENT_ID,
    PS2.SIGNAL_TYPE_ID, PS2.VALUE_TYPE_ID,
    PV.VALUE AS VALUE1, MAX(PRV.ALARM_ID), NULL AS WAVE_DATA_ID
FROM TMACHINE_EVENTS ME
INNER JOIN TMEASUREMENTS M ON
    ME.MACHINE_EVENT_ID = M.MACHINE_EVENT_ID AND
    ISNULL(M.POINT_ID, '00000000-0000-0000-0000-000000000000') = @POINT_ID AND
    ISNULL(M.CHANNEL_SETTING_ID, '00000000-0000-0000-0000-000000000000') = @CHANNEL_ID
INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = @PARAMETER_ID 
LEFT JOIN TPARAMS_IN_EM_LINKS PEML ON PEML.SRC_PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
LEFT JOIN TPARAMETER_SETTINGS PS2 ON PS2.PARAMETER_SETTING_ID = PEML.DST_PARAMETER_SETTING_ID

LEFT JOIN TPARAMS_IN_MM_LINKS PMML ON PMML.SRC_PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
LEFT JOIN TPARAMETER_SETTINGS PS3 ON PS3.PARAMETER_SETTING_ID = PMML.DST_PARAMETER_SETTING_ID

LEFT JOIN TPARAM_VALUES PV ON PV.MEASUREMENT_ID = M.MEASUREMENT_ID
LEFT JOIN TPARAM_REGION_VALUES PRV ON PRV.MEASUREMENT_ID = M.MEASUREMENT_ID
WHERE
	M.PARAMETER_SETTING_ID = PS2.PARAMETER_SETTING_ID AND
	ABS(DATEDIFF(MINUTE, ME.EVENT_TIME, @DATE)) < 2 AND
	ME.MACHINE_ID = @MACHINE_ID AND
	@IS_REGION = 1
GROUP BY 
    ME.MACHINE_ID,
    M.POINT_ID,
	M.CHANNEL_SETTING_ID,
	PS.PARAMETER_SETTING_ID,
    ME.EVENT_TIME,
	ME.MACHINE_EVENT_ID,
    PS2.SIGNAL_TYPE_ID, PS2.VALUE_TYPE_ID,
    PV.VALUE

UNION ALL

--ДЛИННЫЕ СИГНАЛЫ ПОД ВИБРОТОЧКАМИ
SELECT
    ME.MACHINE_ID,
    M.POINT_ID AS REAL_POINT_ID,
	M.CHANNEL_SETTING_ID AS REAL_CHANNEL_SETTING_ID,
	M.PARAMETER_SETTING_ID AS REAL_PARAMETER_SETTING_ID,

    ME.EVENT_TIME, ME.MACHINE_EVENT_ID,
    M.MEASUREMENT_ID,
    PS.SIGNAL_TYPE_ID, PS.VALUE_TYPE_ID,
    NULL AS VALUE1, NULL AS VALUE2, WD.WAVE_DATA_ID
FROM TPOINT P
INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = P.POINT_SETTING_ID
INNER JOIN TCHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
INNER JOIN TPARAMETER_SETTINGS PS ON
    PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID AND
    PS.SIGNAL_TYPE_ID = 7 AND
    @PARAMETER_ID = 'CD5A1C20-ECC7-42F4-8083-7BC3DCEE2C46'
INNER JOIN TMACHINE_EVENTS ME ON ME.MACHINE_ID = @MACHINE_ID
INNER JOIN TMEASUREMENTS M ON
    ME.MACHINE_EVENT_ID = M.MACHINE_EVENT_ID AND
    M.POINT_ID = @POINT_ID AND
    M.CHANNEL_SETTING_ID = @CHANNEL_ID AND
    M.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
LEFT JOIN TWAVE_DATA WD ON WD.MEASUREMENT_ID = M.MEASUREMENT_ID
WHERE
	ABS(DATEDIFF(MINUTE, ME.EVENT_TIME, @DATE)) < 2 AND
	P.POINT_ID = @POINT_ID AND
	@IS_REGION = 0
UNION ALL

--ДЛИННЫЕ СИГНАЛЫ ПОД АГРЕГАТАМИ
SELECT
    ME.MACHINE_ID,
    M.POINT_ID AS REAL_POINT_ID,
	M.CHANNEL_SETTING_ID AS REAL_CHANNEL_SETTING_ID,
	M.PARAMETER_SETTING_ID AS REAL_PARAMETER_SETTING_ID,

    ME.EVENT_TIME, ME.MACHINE_EVENT_ID,
    M.MEASUREMENT_ID,
    PS.SIGNAL_TYPE_ID, PS.VALUE_TYPE_ID,
    NULL AS VALUE1, NULL AS VALUE2, WD.WAVE_DATA_ID
FROM TLSPOINT_MACHINE_LINKS LPML
INNER JOIN TPOINT P ON P.POINT_ID = LPML.POINT_ID
INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = P.POINT_SETTING_ID
INNER JOIN TCHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
INNER JOIN TPARAMETER_SETTINGS PS ON
    PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID AND
    PS.SIGNAL_TYPE_ID = 7
INNER JOIN TMACHINE_EVENTS ME ON ME.MACHINE_ID = @MACHINE_ID
INNER JOIN TMEASUREMENTS M ON
    ME.MACHINE_EVENT_ID = M.MACHINE_EVENT_ID AND
    M.POINT_ID = P.POINT_ID AND
    M.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID AND
    M.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
LEFT JOIN TWAVE_DATA WD ON WD.MEASUREMENT_ID = M.MEASUREMENT_ID
WHERE
	ABS(DATEDIFF(MINUTE, ME.EVENT_TIME, @DATE)) < 2 AND
    @POINT_ID = '00000000-0000-0000-0000-000000000000' AND
    @CHANNEL_ID = '00000000-0000-0000-0000-000000000000' AND
    @PARAMETER_ID = 'CD5A1C20-ECC7-42F4-8083-7BC3DCEE2C46' AND
	LPML.MACHINE_ID = @MACHINE_ID AND
	@IS_REGION = 0
UNION ALL

--ТОЧКИ ВНЕ МАРШРУТА
SELECT
    ME.MACHINE_ID,
    M.POINT_ID AS REAL_POINT_ID,
	M.CHANNEL_SETTING_ID AS REAL_CHANNEL_SETTING_ID,
	M.PARAMETER_SETTING_ID AS REAL_PARAMETER_SETTING_ID,

    ME.EVENT_TIME, ME.MACHINE_EVENT_ID,
    M.MEASUREMENT_ID,
    PS.SIGNAL_TYPE_ID, PS.VALUE_TYPE_ID,
    NULL AS VALUE1, NULL AS VALUE2, WD.WAVE_DATA_ID
FROM TORTPOINT_MACHINE_LINKS OPML
INNER JOIN TPOINT P ON P.POINT_ID = OPML.POINT_ID
INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = P.POINT_SETTING_ID
INNER JOIN TCHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
INNER JOIN TPARAMETER_SETTINGS PS ON
    PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID AND
    PS.SIGNAL_TYPE_ID = 1
INNER JOIN TMACHINE_EVENTS ME ON ME.MACHINE_ID = @MACHINE_ID
INNER JOIN TMEASUREMENTS M ON
    ME.MACHINE_EVENT_ID = M.MACHINE_EVENT_ID AND
    M.POINT_ID = P.POINT_ID AND
    M.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID AND
    M.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
LEFT JOIN TWAVE_DATA WD ON WD.MEASUREMENT_ID = M.MEASUREMENT_ID
WHERE
	ABS(DATEDIFF(MINUTE, ME.EVENT_TIME, @DATE)) < 2 AND
    @POINT_ID = '00000000-0000-0000-0000-000000000000' AND
    @CHANNEL_ID = '00000000-0000-0000-0000-000000000000' AND
    @PARAMETER_ID = '5C57FBA3-307C-4227-860C-957F2106815A' AND
	OPML.MACHINE_ID = @MACHINE_ID AND
	@IS_REGION = 0
) AS RES
ORDER BY ABS(DATEDIFF(SECOND, EVENT_TIME, @DATE))
                ", m_SQLConnection);
            // A timeout of zero lets each query run without a time limit.
            m_CommandGetResult.CommandTimeout = 0;
            m_CommandGetResult.Parameters.Add("@MACHINE_ID", SqlDbType.UniqueIdentifier);
            m_CommandGetResult.Parameters.Add("@POINT_ID", SqlDbType.UniqueIdentifier);
            m_CommandGetResult.Parameters.Add("@CHANNEL_ID", SqlDbType.UniqueIdentifier);
            m_CommandGetResult.Parameters.Add("@PARAMETER_ID", SqlDbType.UniqueIdentifier);
            m_CommandGetResult.Parameters.Add("@IS_REGION", SqlDbType.Int);
            m_CommandGetResult.Parameters.Add("@DATE", SqlDbType.DateTime);
            // Preparing the command needs m_SQLConnection to be open already, and the prepared
            // plan is reused for every ReadItemValue call.
            m_CommandGetResult.Prepare();
        }

        /// <summary>
        /// ID1 to ID4 bind to machine, point, channel and parameter, in that order. The first two
        /// branches compare against ISNULL(..., empty GUID), so a node with empty point or channel
        /// IDs matches measurements whose point or channel is null. Only the first returned row is
        /// used, which is the closest in time because of the query's ordering. With no rows, or a
        /// signal type not listed in the switch, the slot keeps the defaults from PrepareResults.
        /// </summary>
        private void ReadItemValue(StructNodeID nodeId, DateTime dateTime, int itemIndex, int timeIndex)
        {
            m_CommandGetResult.Parameters["@MACHINE_ID"].Value = nodeId.ID1;
            m_CommandGetResult.Parameters["@POINT_ID"].Value = nodeId.ID2;
            m_CommandGetResult.Parameters["@CHANNEL_ID"].Value = nodeId.ID3;
            m_CommandGetResult.Parameters["@PARAMETER_ID"].Value = nodeId.ID4;
            m_CommandGetResult.Parameters["@IS_REGION"].Value = nodeId.IsRegion;
            m_CommandGetResult.Parameters["@DATE"].Value = dateTime;
            // A new adapter and table are made for each node and time pair, so no rows from an
            // earlier pair carry into this one.
            SqlDataAdapter adapter = new SqlDataAdapter(m_CommandGetResult);
            DataTable resTable = new DataTable();
            adapter.Fill(resTable);
            if (resTable.Rows.Count > 0)
            {
                DataRow row = resTable.Rows[0];
                SignalTypes signalType = (SignalTypes) row["SIGNAL_TYPE_ID"];
                switch (signalType)
                {
                    case SignalTypes.SIGNAL_TYPE_SCALAR:
                    case SignalTypes.SIGNAL_TYPE_LIMIT:
                    case SignalTypes.SIGNAL_TYPE_ENVELOPE_VALUE:
                        ReadParameterRow(row, itemIndex, timeIndex);
                        break;
                    case SignalTypes.SIGNAL_TYPE_WAVE:
                    case SignalTypes.SIGNAL_TYPE_LONG_SIGNAL:
                    case SignalTypes.SIGNAL_TYPE_WAVE_FREQ:
                        ReadSignalRow(row, itemIndex, timeIndex);
                        break;
                }
            }
        }

        /// <summary>
        /// VALUE1 wins when both columns are filled, and VALUE2 is used only when VALUE1 is null.
        /// When both are null, the slot and the node's error code stay as PrepareResults set them.
        /// The stored object is a boxed float in one case and a boxed int in the other.
        /// </summary>
        private void ReadParameterRow(DataRow row, int itemIndex, int timeIndex)
        {
            if (row["VALUE1"] != DBNull.Value)
            {
                m_ItemValues[itemIndex].pvDataValues[timeIndex] = (float) row["VALUE1"];
                m_ItemValues[itemIndex].pdwQualities[timeIndex] = 192; // Q0=1, Q1=1 valid data
                m_Errors[itemIndex] = 0;
            }
            else if (row["VALUE2"] != DBNull.Value)
            {
                m_ItemValues[itemIndex].pvDataValues[timeIndex] = (int) row["VALUE2"];
                m_ItemValues[itemIndex].pdwQualities[timeIndex] = 192; // Q0=1, Q1=1 valid data
                m_Errors[itemIndex] = 0;
            }
        }

        /// <summary>
        /// The file is located by the row's REAL_* IDs rather than the requested node's IDs. This
        /// matters for the aggregate branches, where the node carries empty point and channel IDs
        /// and only the row knows which point and channel hold the data.
        /// </summary>
        private void ReadSignalRow(DataRow row, int itemIndex, int timeIndex)
        {
            FileIdentifier fileIdentifier = new FileIdentifier();
            fileIdentifier.id1 = (Guid) row["MACHINE_ID"];
            fileIdentifier.id2 = (Guid) row["REAL_POINT_ID"];
            fileIdentifier.id3 = (Guid) row["REAL_CHANNEL_SETTING_ID"];
            fileIdentifier.id4 = (Guid) row["REAL_PARAMETER_SETTING_ID"];

            Guid measurementId = (Guid) row["MEASUREMENT_ID"];

            float[] parameterData = m_ContextDataManage.WavesDataManager.GetParameterData(fileIdentifier, measurementId);
            // The whole float array is stored as the single value for this timestamp.
            m_ItemValues[itemIndex].pvDataValues[timeIndex] = parameterData;
            m_ItemValues[itemIndex].pdwQualities[timeIndex] = 192; // Q0=1, Q1=1 valid data
            m_Errors[itemIndex] = 0;
        }

        /// <summary>
        /// Resets every node's error code and every quality to the same default code, so a slot
        /// that no query fills keeps that code. Each timestamp slot gets the requested time, not
        /// the matched event time, and the value slots are left null until a read fills them.
        /// </summary>
        private void PrepareResults()
        {
            for (int index = 0; index < m_Errors.Length; index++)
            {
                m_Errors[index] = 0x40041002u;
            }

            for (int itemIndex = 0; itemIndex < m_ItemValues.Length; itemIndex++)
            {
                OpcHDAItem result = new OpcHDAItem();
                result.pdwQualities = new uint[m_TimeStamps.Length];
                result.pftTimeStamps = new long[m_TimeStamps.Length];
                result.pvDataValues = new object[m_TimeStamps.Length];
                for (int timeIndex = 0; timeIndex < m_TimeStamps.Length; timeIndex++)
                {
                    result.pdwQualities[timeIndex] = 0x40041002u;
                    result.pftTimeStamps[timeIndex] = m_TimeStamps[timeIndex];
                }
                m_ItemValues[itemIndex] = result;
            }
        }
    }
}
