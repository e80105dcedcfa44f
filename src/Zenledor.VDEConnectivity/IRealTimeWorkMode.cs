using System;
using System.Collections.Generic;
using Zenledor.VDEFacade;

namespace Zenledor.VDEConnectivity
{
    /// <summary>
    /// Most members are Begin* calls that start server-side operations; Get* members return data
    /// directly.
    /// </summary>
    public interface IRealTimeWorkMode
    {
        #region SeanceList

        /// <summary>
        /// Begins operation to connect realtime server.
        /// </summary>
        /// <param name="machineGuid">Machine's id associated with required device.</param>
        void BeginRTConnect(Guid machineGuid);

        /// <summary>
        /// Begins operation to disconnect realtime server.
        /// </summary>
        void BeginRTDisconnect();

        /// <summary>
        /// Begins realtime operation to GetSeanceList.
        /// </summary>
        /// <param name="deviceGuid">Device's to get logs from id</param>
        /// <param name="programId">Type of requesting logs (ortSeance, RTTrendSeance...)</param>
        void BeginRTGetSeanceList(Guid deviceGuid, SeanceDescriptionDO.SystemID_ForSeance programId);

        /// <summary>
        /// Gets the executing seance.
        /// </summary>
        /// <param name="deviceGuid">The device GUID.</param>
        /// <param name="programId">The program id.</param>
        /// <returns></returns>
        SeanceDescriptionDO GetExecutingSeance(Guid deviceGuid, SeanceDescriptionDO.SystemID_ForSeance programId);

        /// <summary>
        /// Returns the welnoza trends of the seance from startTime onward.
        /// </summary>
        RTWelnozaTrendsDO GetWelnozaTrendsOperaton(Guid deviceGuid, SeanceDescriptionDO.SystemID_ForSeance programId, DateTime startTime);

        DeviceStateDO GetDeviceState(Guid deviceGuid);

        /// <summary>
        /// Gets the device memory info.
        /// </summary>
        /// <param name="deviceGuid">The device GUID.</param>
        /// <returns></returns>
        DeviceMemoryInfoDO GetDeviceMemoryInfo(Guid deviceGuid);

        /// <summary>
        /// Begins load seance.
        /// </summary>
        /// <param name="deviceGuid">The device GUID.</param>
        /// <param name="seanceID">The seance ID.</param>
        void BeginRTLoadSeanceData(Guid deviceGuid, String seanceID);

        /// <summary>
        /// Begins to delete seance.
        /// </summary>
        /// <param name="deviceGuid">The device GUID.</param>
        /// <param name="seanceID">The seance ID.</param>
        void BeginRTDeleteSeance(Guid deviceGuid, String seanceID);

        #endregion

        #region TimeSync

        /// <summary>
        /// Synchronises timeon device with time on server.
        /// </summary>
        void BeginRTTimeSync();

        #endregion

        #region GetORTOrbitRT

        /// <summary>
        /// Gets the ORT orbit RT.
        /// </summary>
        /// <param name="deviceGuid">The device GUID.</param>
        /// <param name="vibroChannels">The vibro channels.</param>
        void BeginRTGetOrbit(Guid deviceGuid, List<UInt16> vibroChannels);

        #endregion

        #region GetMeasurementEventRT

        /// <summary>
        /// Gets the inspection from remote device.
        /// </summary>
        /// <param name="deviceFileMetaData">Device file's meta data</param>
        /// <param name="vibroChannels">vibro channels for orbit building.</param>
        void BeginRTGetInspectionFromCurrentSeance(DeviceFileMetaDataDO deviceFileMetaData,
                                                                 List<UInt16> vibroChannels);

        /// <summary>
        /// Gets Inspection from remote device
        /// </summary>
        /// <param name="inspectionsSource">The inspections source.</param>
        void BeginRTGetInspection(InspectionsSource inspectionsSource);

        /// <summary>
        /// Saves the selected orbits.
        /// </summary>
        /// <param name="orbitsToSave">The orbit DOs to save.</param>
        /// <param name="machineID">The machine GUID.</param>
        void BeginRTSaveSelectedOrbits(List<OrbitDO> orbitsToSave, Guid machineID);

        #endregion

        #region GetTrendFamilies

        /// <summary>
        /// Takes a list of device GUIDs. Points listed in wrongPoints are passed along with the
        /// request.
        /// </summary>
        void BeginRTGetTrend(List<Guid> deviceGuid, Guid nodeID, bool isNodeMachine, List<Guid> wrongPoints);

        RTTrends GetTrendsForChannel(Guid machineID, Guid elementID, Guid pointID, int channelIndex);
        RTTrends GetTrendsForFamily(Guid machineID, FamilyInfoCacheItem familyInfo);
        List<FamilyInfoCacheItem> GetFamilies(Guid machineID);

        /// <summary>
        /// Returns information about all families presented for the machine
        /// </summary>
        /// <param name="machineId">The machine ID.</param>
        /// <returns>each item in the collection represents on family</returns>
        IEnumerable<TrendsFamilyDO> GetFamilyMetaDataFor(Guid machineId);

        /// <summary>
        /// Gets the allow save trends for machine.
        /// </summary>
        /// <param name="machineID">The machine ID.</param>
        /// <returns></returns>
        bool GetAllowSaveTrendsForMachine(Guid machineID);

        /// <summary>
        /// Gets the exists trends for machine.
        /// </summary>
        /// <param name="machineID">The machine ID.</param>
        /// <returns></returns>
        bool GetExistsTrendsForMachine(Guid machineID);

        /// <summary>
        /// Gets the exists full trends for machine.
        /// </summary>
        /// <param name="machineID">The machine ID.</param>
        /// <returns></returns>
        bool GetExistsFullTrendsForMachine(Guid machineID);

        /// <summary>
        /// Saves the trend to file.
        /// </summary>
        /// <param name="machineID">The machine ID.</param>
        /// <param name="elementID">The element ID.</param>
        /// <param name="fromTime">From time.</param>
        /// <param name="toTime">To time.</param>
        void SaveTrendToFile(Guid machineID, Guid elementID, DateTime fromTime, DateTime toTime);

        #endregion

        #region Shaft CL

        SortedDictionary<Guid, ParamsED_DO> RTGetParamsEDData();
        void AddShaftCLFilterEDForPoint(Guid deviceGuid, List<ShaftCLChannelIndexes> indexes);
        void ClearShaftCLFilterED();

        #endregion

        void BeginRTStartSeance();
        void BeginRTStopSeance();

        #region BeginRTRecoding

        /// <summary>
        /// Returns a list of ints for the commands built from dataForCommands.
        /// </summary>
        List<Int32> TryInitializeRTCommands(List<QueryParameterShellDO> dataForCommands, bool canInitializeSeparatly);

        #endregion

        #region ServerDispatcher

        bool ActivateServerDispatcher();

        bool DeActivateServerDispatcher();

        /// <summary>
        /// Returns those of the given keys the dispatcher does not hold.
        /// </summary>
        System.Collections.Generic.IEnumerable<Guid> GetMissingOperationKeysFor(System.Collections.Generic.IEnumerable<Guid> operationKeysToTest);

        PeriodicCommandDO.PeriodicResultDO GetResultForPeriodicOperation(Guid operationID);

        System.Collections.Generic.Dictionary<Guid, PeriodicCommandDO.PeriodicResultDO> GetResultsForPeriodicOperations(System.Collections.Generic.IEnumerable<Guid> operationIDs);

        /// <summary>
        /// The bool reports whether the command was inserted.
        /// </summary>
        Boolean InsertPeriodicCommandDO(PeriodicCommandDO command);

        void ResetServerDispatcher();

        #endregion
    }
}
