/*
 * Collects signal channel data for a set of data ids. DoExecute passes m_DataIds and the
 * m_CachedData list to DataIDCache.GetCacheItem. LoadFromCache then turns each cached item into a
 * SignalChannelDataDO carrying wave data, rotation values and synchro waves. These objects are
 * kept in m_DataIdChannelData, keyed by measurement id, and then copied into the m_Result array
 * that GetResult returns. The fields and helpers are protected, so derived classes can read and
 * call them.
 */
using System;
using System.Data;
using System.Collections.Generic;

using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDEDataArrayFilesManager;

namespace Zenledor.VDESrv
{
    /// <summary> 
    /// Operation SignalChannelDataOperation.
    /// </summary>	
    internal class GetSignalChannelDatasBaseOperation : BaseOperation
    {
        #region Private enums
        
        private enum CachedSyncroWavesIndexes
        {
            SyncDataID = 0,
            SyncData = 1
        }
        
        #endregion
        
        #region Data members
        
        /// <summary>
        /// Keyed by measurement id, so a measurement that appears twice in m_CachedData is built
        /// only once.
        /// </summary>
        protected readonly Dictionary<Guid, SignalChannelDataDO> m_DataIdChannelData = new Dictionary<Guid, SignalChannelDataDO>();
        protected readonly List<DataIDCacheItem> m_CachedData = new List<DataIDCacheItem>();

        protected Guid[] m_DataIds;
        protected string m_DBName;
        /// <summary>
        /// Null until DoExecute fills it; GetResult returns it as is, even when it is null.
        /// </summary>
        protected SignalChannelDataDO[] m_Result;
        /// <summary>
        /// Taken from the context's WavesDataManager in the constructor and used to load each
        /// channel's wave samples.
        /// </summary>
        protected IFloatDataArrayFileManager m_WaveDataManager;

        #endregion

        #region Constructor

        public GetSignalChannelDatasBaseOperation(BaseOperation parentOperation, //Parent operation
            IDCObject_MainProperties contextObject,                   //Connection information
            Guid[] dataIds,
            Zenledor.DomainObjects.SignalTypes signalType
            )
            : base(parentOperation, contextObject)
        {
			m_OperationName = ResourceLoaderStr.GetString("GetSignalChannelDatasBaseOperation");

			m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_WaveDataManager = m_ContextDataManage.WavesDataManager;
            m_DataIds = dataIds;
            m_DBName = contextObject.DBName;
            m_UseSQL = true;
        }

        #endregion

        #region BaseOperation Members

        /// <summary>
        /// Основная функциональность операции (метод не должен содержать UserCall-ов)
        /// </summary>
        public override void DoExecute()
        {
            try
            {
                // The cache call receives the connection, the units tables and the m_CachedData
                // list, and LoadFromCache reads that list next.
                DataIDCache.GetCacheItem(m_DataIds, m_SQLConnection, m_ContextObject.ReferenseTable.UnitsTables, m_CachedData);
                LoadFromCache();
                // The array is sized from the dictionary, so duplicate measurements collapse to
                // one entry. Its order follows the dictionary's enumeration, which is not
                // guaranteed to match the order of m_DataIds.
                m_Result = new SignalChannelDataDO[m_DataIdChannelData.Count];
                int i = 0;
                foreach (KeyValuePair<Guid, SignalChannelDataDO> pair in m_DataIdChannelData)
                {
                    m_Result[i] = pair.Value;
                    i++;
                }
            }
            catch (Exception excp)
            {
                VDException.Report(excp, m_CurrentHandler.CurrentClientHandler.ClientName, m_DBName);
                throw;
            }
        }
        
        /// <summary>
        /// Здесь из своей ветки наследования по возможности получается Result для this (для отдачи при завершении операции Finish);
        /// </summary>
        /// <param name="Result">полученый в результате work результат</param>
        /// <returns>
        /// в случае если есть result возвращается true, иначе возвращается false
        /// это позволяет не посылать пустой результат на верхние уровни
        /// вообще эта особенность позволит делать более интелектуальную проверку целостности
        /// полученных от сервера пакетов
        /// </returns>
        public override bool GetResult(out Object Result)
        {
            Result = m_Result;
            return true;
        }

        #endregion

        #region Internal functions
        
        /// <summary>
        /// Returns the column's position, or throws a UI-reported VDSrvException with code -1 when
        /// IndexOf returns -1.
        /// </summary>
        protected int GetColIndex(DataTable tbl, string ColName)
        {
            int res = tbl.Columns.IndexOf(ColName);
            if (res == -1) throw new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName,
                                                m_DBName,
                                                m_OperationName,
                                                MessageType.Error,
                                                -1, "GetColIndex",
                                                ResourceLoaderStr.GetString("InvalidColumn"),
                                                ReportType.UIReport);
            return res;
        }
        
        /// <summary>
        /// For each cached item, builds an inspection handler from the item's machine event id and
        /// time. If the item's measurement id is new, it also builds a SignalChannelDataDO that
        /// holds that handler. Rotation and synchro entries are copied one for one into the new
        /// object. Example: two cached items with the same MeasurementID produce a single channel
        /// object, built from the first item.
        /// </summary>
        protected void LoadFromCache()
        {
            foreach (DataIDCacheItem cachedItem in m_CachedData)
            {
                Dictionary<Guid, InspectionHandlerDO> inspectionHandlers = new Dictionary<Guid, InspectionHandlerDO>();
                InspectionHandlerDO inspectionHandler;
                if (!inspectionHandlers.TryGetValue(cachedItem.MachineEvent.MachineEventID, out inspectionHandler))
                {
                    inspectionHandler = new InspectionHandlerDO();
                    inspectionHandler.InspectionId = cachedItem.MachineEvent.MachineEventID;
                    inspectionHandler.InspectionTime = cachedItem.MachineEvent.EventTime;
                }
                SignalChannelDataDO channelData;
                if (!m_DataIdChannelData.TryGetValue(cachedItem.MeasurementID, out channelData))
                {
                    channelData = new SignalChannelDataDO();
                    channelData.InspectionHandler = inspectionHandler;
                    channelData.DataId = cachedItem.MeasurementID;
                    // The machine, point, channel and parameter ids of the cached item are passed
                    // together with DataId to GetParameterData to fetch the wave samples.
                    FileIdentifier waveFileID = new FileIdentifier();
                    waveFileID.id1 = cachedItem.MachineEvent.MachineID;
                    waveFileID.id2 = cachedItem.PointID;
                    waveFileID.id3 = cachedItem.ChannelID;
                    waveFileID.id4 = cachedItem.ParameterID;
                    channelData.WaveData = m_WaveDataManager.GetParameterData(waveFileID, channelData.DataId);
                    foreach (RotationCache rotationCache in cachedItem.RotationData)
                    {
                        SignalRotationDataDO rotationData = new SignalRotationDataDO();
                        rotationData.TachoPointNumber = rotationCache.PointNumber;
                        rotationData.Value = rotationCache.Value;
                        channelData.RotationDatas.Add(rotationData);
                    }
                    foreach (SyncroCache syncroCache in cachedItem.SyncData)
                    {
                        SynchroWaveDO synchroWaveData = new SynchroWaveDO();
                        synchroWaveData.TachoPointNumber = syncroCache.TachoPointNumber;
                        synchroWaveData.SynchroWaveData.Resolution = syncroCache.Resolution;
                        synchroWaveData.SynchroWaveData.Values = syncroCache.SyncData;
                        channelData.SynchroWaves.Add(synchroWaveData);
                    }
                    m_DataIdChannelData.Add(channelData.DataId, channelData);
                }
            }
        }
        #endregion
    }
}
