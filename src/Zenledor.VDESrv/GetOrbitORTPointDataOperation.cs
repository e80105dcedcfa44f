/*
 * Builds orbit data for one measuring point of one inspection and collects it into a single
 * OrbitPointDataDO. DoExecute clears the result and then runs CheckInputData, FillWaveData and
 * FillSynchroWaveData, in that order. CheckInputData validates the point and creates one OrbitData
 * entry per matching channel setting. It also builds m_WaveIDsWhereString and m_Wave2Channels,
 * which the other two methods need. FillWaveData attaches wave samples loaded through the wave
 * data file manager, and FillSynchroWaveData attaches the binary sync samples stored in
 * TSYNC_DATA. Any exception is reported and rethrown, and GetResult returns the one-element list
 * with true.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;

using Zenledor.VDEDataArrayFilesManager;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    class GetOrbitORTPointDataOperation : BaseOperation
    {
        /// <summary>
        /// Only the first element is ever read; an empty list makes CheckInputData throw
        /// ArgumentOutOfRangeException from the indexer.
        /// </summary>
        private List<Guid> m_InspectionID;
        private Guid m_PointID;
        /// <summary>
        /// Holds exactly one OrbitPointDataDO, created in the constructor; every fill step writes
        /// into element 0.
        /// </summary>
        private List<OrbitPointDataDO> m_Result;
        /// <summary>
        /// A parenthesised OR chain of wave-data-id comparisons built by CheckInputData and spliced
        /// into the WHERE clause of both later queries. It holds nothing until CheckInputData has
        /// run.
        /// </summary>
        private StringBuilder m_WaveIDsWhereString;
        /// <summary>
        /// Maps wave data id to channel setting id, because TSYNC_DATA rows carry only the wave id
        /// and FillSynchroWaveData must find the matching OrbitData entry.
        /// </summary>
        private Dictionary<Guid, Guid> m_Wave2Channels;
        /// <summary>
        /// Taken from the context data manager at construction and used by FillWaveData to load the
        /// wave samples.
        /// </summary>
        private readonly IFloatDataArrayFileManager m_WaveDataManager;

        public GetOrbitORTPointDataOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, List<Guid> inspectionID, Guid pointID)
            : base(parentOperation, contextObject)
        {
            m_InspectionID = inspectionID;
            m_PointID = pointID;
            m_Result = new List<OrbitPointDataDO>();
            m_Result.Add(new OrbitPointDataDO());
            m_WaveDataManager = m_ContextDataManage.WavesDataManager;

            m_OperationName = ResourceLoaderStr.GetString("GetOrbitORTPointDataOperation");
            m_OperationAction = OperationActionType.DataRead;

            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;

            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            try
            {
                // Cleared first so entries from an earlier run do not remain alongside the ones
                // CheckInputData adds.
                m_Result[0].OrbitData.Clear();                  

                CheckInputData();
                FillWaveData();
                FillSynchroWaveData();
            }
            catch (Exception e)
            {
                VDException.Report(e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
        }

        /// <summary>
        /// Always returns true; after a failed DoExecute the list may hold partial or empty data.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Result;
            return true;
        }

        /// <summary>
        /// Column ordinals of FillWaveData's SELECT list; their order must match that list exactly.
        /// </summary>
        private enum WaveDataIndexes
        {
            MeasurementID = 0, PointID, ChannesSettingID, ParameterSettingID, MachineID
        }

        /// <summary>
        /// Reads the bytes as consecutive UInt32 values in the machine's byte order. For example, 8
        /// bytes yield 2 values and an empty array yields an empty result, while a length that is
        /// not a multiple of 4 throws ArgumentException.
        /// </summary>
        private static UInt32[] ConvertToUInt32Array(byte[] src)
        {
            if (src.Length % 4 != 0)
                throw new ArgumentException();

            int resultCount = src.Length / 4;

            UInt32[] result = new UInt32[resultCount];

            for (int i = 0; i < resultCount; i++)
            {
                result[i] = BitConverter.ToUInt32(src, i * 4);
            }
            return result;
        }

        private void CheckInputData()
        {
            int count;
            SqlCommand sqlcmd = null;

            // First validation: counts this point's channel settings that match the four
            // direction-type parameters and the synchro-group parameter.
            string sql = @"
                SELECT
                    COUNT(*)
                FROM 
	                TPOINT P
		                JOIN TCHANNEL_SETTINGS CS ON P.POINT_SETTING_ID = CS.POINT_SETTING_ID
                WHERE	 
	                P.POINT_ID=@PointID AND
                    CS.DIRECTION_TYPE_ID IN (@DirectionTypeHor, @DirectionTypeVert, @DirectionTypeRadX, @DirectionTypeRadY) AND
                    CS.SYNCRO_GROUP_ID = @SynchroGroup";
            try
            {
                sqlcmd = new SqlCommand(sql, m_SQLConnection);
                // A CommandTimeout of 0 removes the time limit, so long queries wait indefinitely;
                // the same holds for every command in this class.
                sqlcmd.CommandTimeout = 0;

                sqlcmd.Parameters.Add(new SqlParameter("PointID", m_PointID));
                sqlcmd.Parameters.Add(new SqlParameter("DirectionTypeHor", 9));
                sqlcmd.Parameters.Add(new SqlParameter("DirectionTypeVert", 10));
                sqlcmd.Parameters.Add(new SqlParameter("DirectionTypeRadX", 15));
                sqlcmd.Parameters.Add(new SqlParameter("DirectionTypeRadY", 16));
                sqlcmd.Parameters.Add(new SqlParameter("SynchroGroup", 1));

                count = (int)sqlcmd.ExecuteScalar();
            }
            finally
            {
                if (sqlcmd != null)
                    sqlcmd.Dispose();
            }

            // Fewer than two matching channel settings aborts with the InvalidPoint message; for
            // example, a point with one such channel throws.
            if (count < 2)
            {
                throw new VDSrvException(
                    m_CurrentHandler.CurrentClientHandler.ClientName, 
                    m_ContextObject.DBName, 
                    m_OperationName, 
                    MessageType.MT_ERROR, 
                    -1, 
                    "CheckInputData", 
                    ResourceLoaderStr.GetString("GetOrbitORTPointDataOperation_InvalidPoint"),
                    ReportType.SrvMessage);
            }

            // Second validation: lists the wave data rows of the first inspection for this point,
            // with the same channel filters plus the event-type parameter.
            sql = @"
                SELECT
                    WD.WAVE_DATA_ID, CS.CHANNEL_SETTING_ID, ME.MACHINE_EVENT_ID, ME.EVENT_TIME
                FROM 
	                TWAVE_DATA WD
		                JOIN TMEASUREMENTS M ON WD.MEASUREMENT_ID=M.MEASUREMENT_ID
		                JOIN TMACHINE_EVENTS ME ON M.MACHINE_EVENT_ID=ME.MACHINE_EVENT_ID
		                JOIN TCHANNEL_SETTINGS CS ON M.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID
                WHERE	 
	                M.MACHINE_EVENT_ID=@MachineEventID AND
	                M.POINT_ID=@PointID AND
                    CS.DIRECTION_TYPE_ID IN (@DirectionTypeHor, @DirectionTypeVert, @DirectionTypeRadX, @DirectionTypeRadY) AND
                    CS.SYNCRO_GROUP_ID=@SynchroGroup AND
                    ME.TYPE_EVENT_ID=@MachineEventTypeOutOfRoute";

            sqlcmd = new SqlCommand(sql, m_SQLConnection);
            sqlcmd.CommandTimeout = 0;

            sqlcmd.Parameters.Add(new SqlParameter("MachineEventID", m_InspectionID[0]));
            sqlcmd.Parameters.Add(new SqlParameter("PointID", m_PointID));
            sqlcmd.Parameters.Add(new SqlParameter("DirectionTypeHor", 9));
            sqlcmd.Parameters.Add(new SqlParameter("DirectionTypeVert", 10));
            sqlcmd.Parameters.Add(new SqlParameter("DirectionTypeRadX", 15));
            sqlcmd.Parameters.Add(new SqlParameter("DirectionTypeRadY", 16));
            sqlcmd.Parameters.Add(new SqlParameter("SynchroGroup", 1));
            sqlcmd.Parameters.Add(new SqlParameter("MachineEventTypeOutOfRoute", 8));

            try
            {
                // Recreated on each call, so a repeated run does not append to the filter or map
                // from a previous one.
                m_WaveIDsWhereString = new StringBuilder();
                m_Wave2Channels = new Dictionary<Guid, Guid>();
                SqlDataReader dataReader = sqlcmd.ExecuteReader();
                try
                {
                    count = 0;
                    m_WaveIDsWhereString.Append("(");
                    while (dataReader.Read())
                    {
                        Guid waveDataId = dataReader.GetGuid(0);
                        Guid channelSettingId = dataReader.GetGuid(1);
                        Guid machineEventId = dataReader.GetGuid(2);
                        DateTime eventTime = dataReader.GetDateTime(3);

                        SignalChannelDataDO wd = new SignalChannelDataDO();
                        wd.InspectionHandler = new InspectionHandlerDO();
                        wd.InspectionHandler.InspectionId = machineEventId;
                        wd.InspectionHandler.InspectionTime = eventTime;
                        m_Result[0].OrbitData.Add(channelSettingId, wd);
                        // For example, two rows produce "(wd.WAVE_DATA_ID=('a') OR
                        // wd.WAVE_DATA_ID=('b'))"; " OR " goes only between terms.
                        if (count != 0)
                            m_WaveIDsWhereString.Append(" OR ");
                        m_WaveIDsWhereString.Append(string.Format("wd.WAVE_DATA_ID=('{0}')", waveDataId));
                        // Dictionary.Add throws ArgumentException if the same wave data id appears
                        // twice.
                        m_Wave2Channels.Add(waveDataId, channelSettingId);
                        count++;
                    }
                    m_WaveIDsWhereString.Append(")");

                    // Fewer than two wave rows throws InvalidData. With zero rows the filter is
                    // just "()", but this throw stops it from ever being used.
                    if (count < 2)
                    {
                        throw new VDSrvException(
                            m_CurrentHandler.CurrentClientHandler.ClientName,
                            m_ContextObject.DBName,
                            m_OperationName,
                            MessageType.MT_ERROR,
                            -1,
                            "CheckInputData",
                            ResourceLoaderStr.GetString("GetOrbitORTPointDataOperation_InvalidData"),
                            ReportType.SrvMessage);
                    }
                }
                finally
                {
                    // The reader is closed even when the exception above is thrown; an open reader
                    // would block further commands on this connection unless it allows multiple
                    // active result sets.
                    dataReader.Close();
                    dataReader.Dispose();
                }
            }
            finally
            {
                sqlcmd.Dispose();
            }
        }

        private void FillWaveData()
        {
            // The wave data table is aliased wd because the shared filter text refers to
            // wd.WAVE_DATA_ID.
            string sql = @"

                SELECT
                    ms.MEASUREMENT_ID, ms.POINT_ID, ms.CHANNEL_SETTING_ID,
                    ms.PARAMETER_SETTING_ID, me.MACHINE_ID
                FROM 
	                TWAVE_DATA wd
                    INNER JOIN TMEASUREMENTS ms ON ms.MEASUREMENT_ID = wd.MEASUREMENT_ID
                    INNER JOIN TMACHINE_EVENTS me ON me.MACHINE_EVENT_ID = ms.MACHINE_EVENT_ID
                WHERE " + m_WaveIDsWhereString;

            SqlCommand sqlcmd = new SqlCommand(sql, m_SQLConnection);
            sqlcmd.CommandTimeout = 0;

            try
            {
                SqlDataReader dataReader = sqlcmd.ExecuteReader();
                try
                {
                    while (dataReader.Read())
                    {
                        Guid waveDataId = dataReader.GetGuid((int)WaveDataIndexes.MeasurementID);
                        Guid machineID = dataReader.GetGuid((int)WaveDataIndexes.MachineID);
                        Guid pointID = dataReader.GetGuid((int)WaveDataIndexes.PointID);
                        Guid channelSettingID = dataReader.GetGuid((int)WaveDataIndexes.ChannesSettingID);
                        Guid parameterSettingsID = dataReader.GetGuid((int)WaveDataIndexes.ParameterSettingID);

                        // Each row updates the entry CheckInputData created for its channel
                        // setting, keyed by the CHANNEL_SETTING_ID column.
                        m_Result[0].OrbitData[channelSettingID].DataId = waveDataId;

                        // The file key combines the machine, point, channel setting and parameter
                        // setting ids; together with the row's id it selects the samples the
                        // manager returns as WaveData.
                        FileIdentifier fileIdentifier = new FileIdentifier();
                        fileIdentifier.id1 = machineID;
                        fileIdentifier.id2 = pointID;
                        fileIdentifier.id3 = channelSettingID;
                        fileIdentifier.id4 = parameterSettingsID;

                        m_Result[0].OrbitData[channelSettingID].WaveData =
                            m_WaveDataManager.GetParameterData(fileIdentifier, waveDataId);
                    }
                }
                finally
                {
                    dataReader.Close();
                    dataReader.Dispose();
                }
            }
            finally
            {
                sqlcmd.Dispose();
            }
        }

        private void FillSynchroWaveData()
        {
            // TSYNC_DATA is aliased wd so the same filter text applies. The ORDER BY delivers all
            // rows for one wave id together, and the join adds the tacho point number.
            string sql = @"

                SELECT
                    wd.WAVE_DATA_ID, wd.TIME_PRECISION, p.POINT_NUMBER, wd.SYNC_DATA
                FROM 
	                TSYNC_DATA wd
                        JOIN TPOINT p ON wd.TACHO_POINT_ID = p.POINT_ID
                WHERE	 
	                " + m_WaveIDsWhereString + @"
                ORDER BY
	                wd.WAVE_DATA_ID" ;

            SqlCommand sqlcmd = new SqlCommand(sql, m_SQLConnection);
            sqlcmd.CommandTimeout = 0;

            try
            {
                SqlDataReader dataReader = sqlcmd.ExecuteReader();
                try
                {
                    while (dataReader.Read())
                    {
                        Guid waveDataId = dataReader.GetGuid(0);
                        // A NULL precision or point number becomes 0 and a NULL blob becomes an
                        // empty array, which converts to zero sync values.
                        int timePrecision = dataReader.IsDBNull(1) ? 0 : dataReader.GetInt32(1);
                        int tachoPointNumber = dataReader.IsDBNull(2) ? 0 : dataReader.GetInt32(2);
                        byte[] syncData = dataReader.IsDBNull(3) ? new byte[] { } : dataReader.GetSqlBinary(3).Value;

                        // Every id here passed the filter built from m_Wave2Channels, so the
                        // lookup matches an entry CheckInputData created.
                        Guid channelSettingID = m_Wave2Channels[waveDataId];

                        SynchroWaveDO synchroWaveDO = new SynchroWaveDO();
                        // A blob whose length is not a multiple of 4 throws here and aborts the
                        // whole operation through DoExecute's catch.
                        synchroWaveDO.SynchroWaveData.Values = ConvertToUInt32Array(syncData);
                        synchroWaveDO.SynchroWaveData.Resolution = (uint)timePrecision;
                        synchroWaveDO.TachoPointNumber = tachoPointNumber;

                        // A channel can collect several synchro waves, one for each TSYNC_DATA row
                        // with its wave id.
                        m_Result[0].OrbitData[channelSettingID].SynchroWaves.Add(synchroWaveDO);
                    }
                }
                finally
                {
                    dataReader.Close();
                    dataReader.Dispose();
                }
            }
            finally
            {
                sqlcmd.Dispose();
            }
        }
    }
}
