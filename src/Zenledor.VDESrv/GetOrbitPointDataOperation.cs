/*
 * Loads synchronised waveform channel data for one measurement point over a list of inspections,
 * and returns one OrbitPointDataDO per inspection in the order of the given IDs. For each
 * inspection, DoExecute first queries the qualifying measurement IDs and passes them with
 * m_CachedData to DataIDCache.GetCacheItem. It then checks that the cached items belong to that
 * inspection and builds per-channel data from the cache and the wave file manager. Measurement IDs
 * already loaded are tracked across inspections in m_DataIdChannelData, so each one is built at
 * most once per run.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEDataArrayFilesManager;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
// ReSharper disable once InconsistentNaming
    sealed class GetOrbitPointDataOperation : BaseOperation
    {
        enum CachedSyncroWavesIndexes
        {
            SyncDataID = 0,
            SyncData = 1,
        }

        private readonly Guid m_PointId;
        /// <summary>
        /// Inspection IDs; index i here matches index i in m_InspectionHandler and m_Result.
        /// </summary>
        private readonly List<Guid> m_EventID;
        private readonly IFloatDataArrayFileManager m_WaveDataManager;

        private readonly List<OrbitPointDataDO> m_Result = new List<OrbitPointDataDO>();
        /// <summary>
        /// Keyed by measurement ID and never cleared during DoExecute, so it spans all inspections
        /// of one run.
        /// </summary>
        private readonly Dictionary<Guid, SignalChannelDataDO> m_DataIdChannelData = new Dictionary<Guid, SignalChannelDataDO>();
        /// <summary>
        /// Refilled by CheckIds for each inspection.
        /// </summary>
        private readonly List<Guid> m_DataIDs = new List<Guid>();
        /// <summary>
        /// Refilled for each inspection through DataIDCache; the event of its first item is checked
        /// against the current inspection.
        /// </summary>
        private readonly List<DataIDCacheItem> m_CachedData = new List<DataIDCacheItem>();

        private readonly List<InspectionHandlerDO> m_InspectionHandler = new List<InspectionHandlerDO>();

        /// <summary>
        /// Creates one inspection handler and one empty result entry per inspection ID, keeping the
        /// three lists aligned by index; no database access happens here.
        /// </summary>
        public GetOrbitPointDataOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, List<Guid> inspectionId,
                                          Guid pointID)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetOrbitPointDataOperation");
            m_WaveDataManager = m_ContextDataManage.WavesDataManager;

            m_EventID = inspectionId;
            for (int i = 0; i < m_EventID.Count; i++)
            {
                InspectionHandlerDO inspectionHandlerDo = new InspectionHandlerDO();
                inspectionHandlerDo.InspectionId = m_EventID[i];
                m_InspectionHandler.Add(inspectionHandlerDo);
                m_Result.Add(new OrbitPointDataDO());
            }
            m_PointId = pointID;
            // Set the Operation specific properties
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            try
            {
                // m_DataIDs and m_CachedData are cleared for each inspection, so the check below
                // looks at the first cached item of the current inspection.
                for (int inspectionIndex = 0; inspectionIndex < m_EventID.Count; inspectionIndex++)
                {
                    m_DataIDs.Clear();
                    m_CachedData.Clear();
                    CheckIds(inspectionIndex);
                    DataIDCache.GetCacheItem(m_DataIDs, m_SQLConnection, m_ContextObject.ReferenseTable.UnitsTables, m_CachedData);
                    // A cache result that is empty, or whose first item comes from another event,
                    // aborts the whole run with an invalid-point error.
                    if (m_CachedData.Count <= 0 || m_CachedData[0].MachineEvent.MachineEventID != m_EventID[inspectionIndex])
                    {
                        throw new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName, m_OperationName,
                                                 MessageType.Error, -1, m_OperationName,
                                                 ResourceLoaderStr.GetString("GetOrbitPointDataOperation_InvalidPoint"),
                                                 ReportType.SystemError);
                    }
                    m_InspectionHandler[inspectionIndex].InspectionTime = m_CachedData[0].MachineEvent.EventTime;
                    LoadFromCache(inspectionIndex);
                }

            }
            catch (Exception ex)
            {
                // Every failure is reported once through VDException.Report and then rethrown as a
                // plain Exception with the original as its inner exception, so callers no longer
                // see the VDSrvException type.
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Returns the per-inspection list, which is complete only after DoExecute has finished
        /// without throwing.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Result;
            return true;
        }

        /// <summary>
        /// Turns each cached measurement of the current inspection into a SignalChannelDataDO. Wave
        /// samples are read from the wave file manager by machine, point, channel and parameter ID
        /// plus the measurement ID, and rotation and synchro entries are copied over. The channel
        /// is then stored under its channel ID in this inspection's result.
        /// </summary>
        private void LoadFromCache(int inspectionIndex)
        {
            foreach (DataIDCacheItem dataIDCacheItem in m_CachedData)
            {
                InspectionHandlerDO inspectionHandlerDO = m_InspectionHandler[inspectionIndex];
                SignalChannelDataDO signalChannelData;
                // A measurement ID already handled, in this or an earlier inspection, is skipped
                // and is not added to this inspection's result again.
                if (!m_DataIdChannelData.TryGetValue(dataIDCacheItem.MeasurementID, out signalChannelData))
                {
                    signalChannelData = new SignalChannelDataDO();
                    signalChannelData.InspectionHandler = inspectionHandlerDO;
                    signalChannelData.DataId = dataIDCacheItem.MeasurementID;
                    FileIdentifier fileIdentifier = new FileIdentifier();
                    fileIdentifier.id1 = dataIDCacheItem.MachineEvent.MachineID;
                    fileIdentifier.id2 = dataIDCacheItem.PointID;
                    fileIdentifier.id3 = dataIDCacheItem.ChannelID;
                    fileIdentifier.id4 = dataIDCacheItem.ParameterID;
                    signalChannelData.WaveData = m_WaveDataManager.GetParameterData(fileIdentifier, signalChannelData.DataId);
                    foreach (RotationCache rotationCache in dataIDCacheItem.RotationData)
                    {
                        SignalRotationDataDO signalRotationDataDO = new SignalRotationDataDO();
                        signalRotationDataDO.TachoPointNumber = rotationCache.PointNumber;
                        signalRotationDataDO.Value = rotationCache.Value;
                        signalChannelData.RotationDatas.Add(signalRotationDataDO);
                    }
                    foreach (SyncroCache syncroCache in dataIDCacheItem.SyncData)
                    {
                        SynchroWaveDO synchroWaveDo = new SynchroWaveDO();
                        synchroWaveDo.TachoPointNumber = syncroCache.TachoPointNumber;
                        synchroWaveDo.SynchroWaveData.Resolution = syncroCache.Resolution;
                        synchroWaveDo.SynchroWaveData.Values = syncroCache.SyncData;
                        signalChannelData.SynchroWaves.Add(synchroWaveDo);
                    }
                    signalChannelData.InspectionHandler = m_InspectionHandler[inspectionIndex];

                    m_Result[inspectionIndex].OrbitData.Add(dataIDCacheItem.ChannelID, signalChannelData);
                    m_DataIdChannelData.Add(signalChannelData.DataId, signalChannelData);
                }
            }
        }

        /// <summary>
        /// Collects into m_DataIDs the measurement IDs of the current inspection at this point
        /// whose channel and parameter settings match the fixed filters, and requires at least two
        /// of them.
        /// </summary>
        private void CheckIds(int inspectionIndex)
        {
            SqlCommand sqlGetMeasurementsIds = null;
            SqlDataReader dataReader = null;
            try
            {
                // The NOLOCK hints read without shared locks, so rows not yet committed may be
                // returned.
                const string selectMeasurementsIds =
                    @"
            SELECT 
                ms.MEASUREMENT_ID
            FROM 
                TMEASUREMENTS(NOLOCK) ms,
                TMACHINE_EVENTS(NOLOCK) me,
                TCHANNEL_SETTINGS(NOLOCK) chs,
                TPARAMETER_SETTINGS(NOLOCK) ps
            WHERE
                me.MACHINE_EVENT_ID = @InspectionId AND
                ms.POINT_ID = @PointId AND
                chs.DIRECTION_TYPE_ID IN (9, 10, 15, 16 ) AND
                chs.SYNCRO_GROUP_ID = 1 AND
                ps.SIGNAL_TYPE_ID = 1 AND
                me.MACHINE_EVENT_ID = ms.MACHINE_EVENT_ID AND
                chs.CHANNEL_SETTING_ID = ms.CHANNEL_SETTING_ID AND
                ps.PARAMETER_SETTING_ID = ms.PARAMETER_SETTING_ID";

                sqlGetMeasurementsIds = new SqlCommand(selectMeasurementsIds, m_SQLConnection);
                // A timeout of zero lets the query run without a time limit.
                sqlGetMeasurementsIds.CommandTimeout = 0;
                sqlGetMeasurementsIds.Parameters.AddWithValue("InspectionId", m_EventID[inspectionIndex]);
                sqlGetMeasurementsIds.Parameters.AddWithValue("PointId", m_PointId);
                dataReader = sqlGetMeasurementsIds.ExecuteReader();

                while (dataReader.Read())
                {
                    m_DataIDs.Add(dataReader.GetGuid(0));
                }
                // The count covers the IDs gathered for the current inspection.
                if(m_DataIDs.Count < 2)
                {
                    throw new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName,
                                             m_OperationName, MessageType.Error, -1, "CheckIds",
                                             ResourceLoaderStr.GetString("GetOrbitPointDataOperation_InvalidData"),
                                             ReportType.SystemError);
                }
            }
            finally
            {
                // The null checks cover a failure before the reader or command was created; the
                // reader is closed before its command is disposed.
                if (dataReader != null)
                {
                    dataReader.Close();
                    dataReader.Dispose();
                }
                if (sqlGetMeasurementsIds != null)
                {
                    sqlGetMeasurementsIds.Dispose();
                }

            }
        }
    }
}
