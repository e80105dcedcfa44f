/*
 * Supplies a default body for each member the class adds to the inherited facade. Every method
 * declared here is public and virtual and throws NotImplementedException. None of them reads or
 * keeps any state, since the class declares no fields. A call through one of the fourteen listed
 * interfaces to a member declared here binds to that virtual method. It therefore reaches a
 * subclass's override when one exists and throws otherwise. The code here needs no order of calls.
 */
namespace Zenledor.VDEConnectivity
{
    using System;
    using System.Collections.Generic;
    using Zenledor.DomainObjects;
    using Zenledor.VDECommon;
    using Zenledor.VDEFacade;
    using DomainObjects = Zenledor.DomainObjects;
    using Facade = Zenledor.VDEFacade;

    /// <summary>
    /// The operation object of one client session, handed out by MainServerType.GetOperationObject.
    /// It adds the connectivity interfaces (analysis, real time, structure configuration, event log,
    /// database information, scheduled tasks, server memory) to the facade. The client holds only
    /// a remoting proxy of this type and casts it to the interface it needs; the server's session
    /// class overrides every member it serves. A member it does not serve throws.
    /// </summary>
    public class CommonConnectivityType : VDEFacadeImpl,
        IAnalysisMode2, IAnalysisModeFastTrends, IDbInfoManager, IDbSqlPropertiesManager, IEventLog,
        IGetInspectionReport, IGetServerKnowledges, IGetShaftCLData, IImportFiles, IRealTimeWorkMode,
        IScheduledTasksController, ITestOperation, IVDEServerMemoryManager, IVDEStructureConfig
    {
        #region IAnalysisMode Members
        /// <summary>
        /// Each member is an implicit interface implementation through a public virtual method, so
        /// an interface call is dispatched through the virtual slot: a subclass that uses override
        /// gets the call, while one that hides the method with new leaves interface callers on this
        /// throw.
        /// </summary>
        public virtual TrendsFamilyDataDO GetPointParameterTrends(Guid machineID, Guid pointID, DirectionTypes directionType, DateTime beginDateTime, DateTime endDateTime, NamesPointsShowModes smNamePoint)
        {
            // NotImplementedException derives from SystemException, not from
            // NotSupportedException, so a caller's handler for NotSupportedException will not
            // catch it.
            throw new NotImplementedException();
        }

        /// <summary>
        /// As in every member here, the throw comes before any parameter is read, so Guid.Empty ids
        /// or an endDateTime earlier than beginDateTime fail the same way as valid ones; range and
        /// id checks are the override's to make.
        /// </summary>
        public virtual TrendsFamilyDataDO GetORTPointParameterTrends(Guid machineID, Guid pointID, Guid channelSettingID, DateTime beginDateTime, DateTime endDateTime)
        {
            throw new NotImplementedException();
        }

        public virtual TrendsFamilyDataDO GetSingleRegimeParameterTrend(Guid machineID, Guid pointID, DateTime beginDateTime, DateTime endDateTime)
        {
            throw new NotImplementedException();
        }

        public virtual TrendsFamilyDataDO GetRegimeParameterTrends(Guid machineID, DateTime beginDateTime, DateTime endDateTime)
        {
            throw new NotImplementedException();
        }

        public virtual TrendsFamilyDataDO GetSingleMachineFormulaTrend(Guid machineID, Guid parameterID, DateTime beginDateTime, DateTime endDateTime)
        {
            throw new NotImplementedException();
        }

        public virtual TrendsFamilyDataDO GetMachineFormulaTrends(Guid machineID, DateTime beginDateTime, DateTime endDateTime)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The base never looks at smNamePoint, so even a value outside the named members of
        /// NamesPointsShowModes ends in the same exception.
        /// </summary>
        public virtual TrendsFamilyDataDO GetArcTrends(Guid machineID, Guid familyID, DateTime beginDateTime, DateTime endDateTime, NamesPointsShowModes smNamePoint)
        {
            throw new NotImplementedException();
        }

        public virtual TrendsFamilyAPFDataDO GetAPFDataTrends(Guid machineID, Guid pointID, Guid channelSettingID)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A null or empty dataIdentifiers array is never inspected here; an override that loops
        /// over it has to decide what null and zero length mean.
        /// </summary>
        public virtual DataIdentifierTrendsFamilyDataDO GetDataIdentifierTrends(DataIdentifierDO[] dataIdentifiers, DateTime beginDateTime, DateTime endDateTime)
        {
            throw new NotImplementedException();
        }

        public virtual SignalPointInspectionListDO GetSignalPointInspectionList(Guid machineID, Guid pointID, SignalTypes signalType)
        {
            throw new NotImplementedException();
        }

        public virtual SignalPointInspectionListDO GetSignalORTPointInspectionList(Guid machineID, Guid pointID)
        {
            throw new NotImplementedException();
        }

        public virtual SignalPointInspectionListDO GetLongSignalElementPointInspectionList(Guid machineID, Guid pointID)
        {
            throw new NotImplementedException();
        }

        public virtual SignalPointInspectionListDO GetLongSignalMachinePointInspectionList(Guid machineID, Guid pointID, DateTime beginDateTime, DateTime endDateTime)
        {
            throw new NotImplementedException();
        }

        public virtual OrbitPointInspectionListDO GetOrbitPointInspectionList(Guid machineID, Guid pointID)
        {
            throw new NotImplementedException();
        }

        public virtual OrbitPointInspectionListDO GetOrbitORTPointInspectionList(Guid machineID, Guid pointID)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Single and Int32 are the same types as float and int, so an override may spell them
        /// either way and still match; SetRotationData below takes the value as float.
        /// </summary>
        public virtual Single GetRotationData(Guid machineID, Int32 pointNumber, Guid eventID)
        {
            throw new NotImplementedException();
        }

        public virtual SignalChannelDataDO[] GetSignalChannelDatas(Guid[] dataIds, SignalTypes signalType)
        {
            throw new NotImplementedException();
        }

        public virtual SignalChannelDataDO[] GetSignalORTChannelDatas(Guid[] dataIds)
        {
            throw new NotImplementedException();
        }

        public virtual SignalChannelDataDO[] GetLongSignalChannelDatas(Guid[] dataIds)
        {
            throw new NotImplementedException();
        }

        public virtual void SetMeasurementCommens(Guid dataId, string comments)
        {
            throw new NotImplementedException();
        }

        public virtual void DeleteDatas(Guid[] datasId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Nothing is removed by the base: the exception leaves before any delete could start, so a
        /// call that reaches this body leaves stored data as it was.
        /// </summary>
        public virtual string DeleteNodeData(string nodeFullPath, Guid machineID, Guid nodeID, DeleteDataNodeType nodeType, DateTime timeFrom, DateTime timeTo, DeleteDataModes deleteDataMode)
        {
            throw new NotImplementedException();
        }

        public virtual System.Collections.Generic.List<FamilyInfoCacheItem> GetFamiliesForFastTrends(Guid machineID, Guid sliceID, bool getExtended)
        {
            throw new NotImplementedException();
        }

        public virtual System.Collections.Generic.Dictionary<Guid, FastTrendInspectionInfoDO> GetMachineTrendsDates(Guid machineID)
        {
            throw new NotImplementedException();
        }

        public virtual System.Collections.Generic.Dictionary<Guid, FastTrendInspectionInfoDO> GetPointTrendsDates(Guid machineID, Guid pointID)
        {
            throw new NotImplementedException();
        }

        public virtual void DeleteTrendSlice(Guid sliceID)
        {
            throw new NotImplementedException();
        }

        public virtual System.Collections.Generic.Dictionary<Guid, DateTime> GetPointStopWaysDates(Guid machineID, Guid pointID)
        {
            throw new NotImplementedException();
        }

        public virtual RTTrends GetPointStopWays(Guid machineID, Guid pointID, Guid channelSettingID, Guid sliceID)
        {
            throw new NotImplementedException();
        }

        public virtual DataPathDO[] GetSignalDataPath(Guid[] datasId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The base neither reads nor changes the inspectionId list it is given.
        /// </summary>
        public virtual System.Collections.Generic.List<OrbitPointDataDO> GetOrbitPointData(System.Collections.Generic.List<Guid> inspectionId, Guid pointID)
        {
            throw new NotImplementedException();
        }

        public virtual System.Collections.Generic.List<OrbitPointDataDO> GetOrbitORTPointData(System.Collections.Generic.List<Guid> inspectionId, Guid pointID)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The Begin members return void; in the base the exception reaches the caller on the
        /// calling thread, before any work is started.
        /// </summary>
        public virtual void BeginCalculateInspectionData(System.Collections.Generic.List<Guid> machineIDs)
        {
            throw new NotImplementedException();
        }

        public virtual void BeginCalculateFastTrendData(Guid machineID, Guid SliceID)
        {
            throw new NotImplementedException();
        }

        public virtual System.Collections.Generic.Dictionary<Guid, SubEntitiesDO> GetDatabaseAlarms()
        {
            throw new NotImplementedException();
        }

        public virtual PointAlarmsDO GetPointAlarms(Guid machineID, Guid pointID, DateTime timeFrom, DateTime TimeTo)
        {
            throw new NotImplementedException();
        }

        public virtual System.Collections.Generic.Dictionary<Guid, EventStatusTypes> GetOrbitAlarms(Guid machineID, Guid pointID, DateTime timeFrom, DateTime TimeTo)
        {
            throw new NotImplementedException();
        }

        public virtual DateTime[] GetMinMaxDatesForMeasurementData(Guid[] machineIDs, MachineEventTypes[] eventTypes)
        {
            throw new NotImplementedException();
        }

        public virtual InspectionsListDO GetInspectionsList(Guid machineID)
        {
            throw new NotImplementedException();
        }

        public virtual void DeleteInspection(Guid eventID)
        {
            throw new NotImplementedException();
        }

        public virtual void SetInspectionBasic(Guid eventID)
        {
            throw new NotImplementedException();
        }

        public virtual void SetInspectionComment(Guid eventID, string comment)
        {
            throw new NotImplementedException();
        }

        public virtual void SetInspectionRecommendation(Guid eventID, InspectionRecommendationDO recomendation)
        {
            throw new NotImplementedException();
        }

        public virtual void DeleteInspectionRecommendation(Guid eventRecomendationID)
        {
            throw new NotImplementedException();
        }

        public virtual InspectionMissingDataDO GetInspectionMissingData(Guid eventID)
        {
            throw new NotImplementedException();
        }

        public virtual System.Collections.Generic.Dictionary<Guid, MachineEventParametersValuesDO> GetMachineParamValues(Guid machineID)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The values dictionary is neither enumerated nor modified by the base.
        /// </summary>
        public virtual void SetMachineParamValues(System.Collections.Generic.Dictionary<Guid, MachineEventParametersValuesDO> values)
        {
            throw new NotImplementedException();
        }

        public virtual System.Collections.Generic.Dictionary<Guid, System.Collections.Generic.Dictionary<Guid, Guid[]>> GetLongSignalPointsForGUI()
        {
            throw new NotImplementedException();
        }

        public virtual System.Collections.Generic.Dictionary<Guid, System.Collections.Generic.Dictionary<Guid, Guid[]>> GetAPFRunUpCoastDownPointsForGUI()
        {
            throw new NotImplementedException();
        }

        public virtual System.Collections.Generic.Dictionary<Guid, System.Collections.Generic.List<Guid>> GetORTPointsToDisplay(DateTime timeFrom, DateTime timeTo)
        {
            throw new NotImplementedException();
        }

        public virtual System.Collections.Generic.Dictionary<Guid, System.Collections.Generic.List<Guid>> GetLongSignalsToDisplay(DateTime timeFrom, DateTime timeTo)
        {
            throw new NotImplementedException();
        }

        public virtual void SetUserSettings(UserSettingsDO userSettings)
        {
            throw new NotImplementedException();
        }

        public virtual void SetMachineRegime(System.Collections.Generic.List<Guid> eventsToRunning, System.Collections.Generic.List<Guid> eventsToStop)
        {
            throw new NotImplementedException();
        }

        public virtual void DeleteSynchroData(Guid machineID, Guid tachoPointID)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The throw leaves minEventTime and maxEventTime unassigned, which C# allows only because
        /// the method does not return normally; an override must assign both on every path that
        /// returns.
        /// </summary>
        public virtual void GetMinMaxEventTime(out DateTime minEventTime, out DateTime maxEventTime)
        {
            throw new NotImplementedException();
        }

        public virtual System.Collections.Generic.Dictionary<DirectionTypes, TrendsAPFDataDO> GetAPFDataForStartStopWays(Guid machineID, Guid pointID, Guid eventID)
        {
            throw new NotImplementedException();
        }

        public virtual System.Collections.Generic.Dictionary<Guid, MachineEventDO> GetEventDatesForAPFStartCoastDown(Guid machineID, Guid pointID)
        {
            throw new NotImplementedException();
        }

        public virtual void DeleteMachineEventData(Guid eventID)
        {
            throw new NotImplementedException();
        }

        public virtual BumpTestDataDO GetBumpTestEvent(Guid machineID, Guid pointID)
        {
            throw new NotImplementedException();
        }

        public virtual void SetRotationData(Guid machineID, Int32 pointNumber, Guid eventID, float value, Guid vibroPointID, Guid channelID)
        {
            throw new NotImplementedException();
        }

        public virtual System.Collections.Generic.IDictionary<DiscreteTrendRefTableIDs, System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<int, string>>> GetDiscreteTrendValues()
        {
            throw new NotImplementedException();
        }
        #endregion

        #region IAnalysisMode2 Members
        public virtual System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<DirectionTypes, TrendsAPFDataDO>> GetRelBandAPFDataForStartStopWays(Guid machineID, Guid pointID, Guid eventID)
        {
            throw new NotImplementedException();
        }

        public virtual System.Collections.Generic.Dictionary<Guid, MachineEventDO2> GetEventDatesForRelBandAPFStartCoastDown(Guid machineID, Guid pointID)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region IAnalysisModeFastTrends Members
        /// <summary>
        /// The family argument is never dereferenced here, so a null family gives
        /// NotImplementedException rather than NullReferenceException.
        /// </summary>
        public virtual FastTrendsFamilyDO GetFastTrendsFamily(Guid machineID, Guid sliceID, FamilyInfoCacheItem family)
        {
            throw new NotImplementedException();
        }

        public virtual FastTrendsFamilyDO GetFastTrendsChannel(Guid machineID, Guid pointID, Guid channelSettingID, Guid sliceID)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region IDbInfoManager Members
        /// <summary>
        /// The result is a bool plus messageType through out; as the throw leaves before either is
        /// set, a caller gets neither, and an override must assign messageType on every returning
        /// path, including one that returns false.
        /// </summary>
        public virtual bool GetEventLogState(out MessageType messageType, DateTime timeFrom)
        {
            throw new NotImplementedException();
        }

        public virtual void DisposeRtCache()
        {
            throw new NotImplementedException();
        }

        public virtual void SetDatabaseSettings(DbSettingsDO mDO)
        {
            throw new NotImplementedException();
        }

        public virtual DbSettingsDO GetDatabaseSettings()
        {
            throw new NotImplementedException();
        }

        public virtual DBPropertiesDO GetDBProperties()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// lowerVersion is accepted as any int, zero or negative included; the base throws before
        /// comparing it with anything.
        /// </summary>
        public virtual void DecreaseDBVersion(int lowerVersion)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region IDbSqlPropertiesManager Members
        public virtual bool CheckCurrentDbSqlProperties()
        {
            throw new NotImplementedException();
        }

        public virtual void RepairCurrentDbSqlProperties()
        {
            throw new NotImplementedException();
        }
        #endregion

        #region IEventLog Members
        public virtual void WriteEvent(VDEventLogRecord evRecord)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The SortedDictionary keeps its entries ordered by the int key, so whatever an override
        /// fills in comes back in key order; an iRecodsCount of zero or less gets the same
        /// exception here.
        /// </summary>
        public virtual SortedDictionary<int, VDEventLogRecord> ReadEvents(int iRecodsCount)
        {
            throw new NotImplementedException();
        }

        public virtual void ClearEventLog()
        {
            throw new NotImplementedException();
        }

        public virtual byte[] GetEventLogInFile()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// GetCount has no parameters and the class has no fields, so the count is wholly the
        /// override's.
        /// </summary>
        public virtual int GetCount()
        {
            throw new NotImplementedException();
        }
        #endregion

        #region IGetInspectionReport Members
        public virtual void BeginGetInspectionReport(InspRep_FilterDO filter)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region IGetServerKnowledges Members
        public virtual string[] GetParameterTypeFullNamesForMethod(string methodName, int parametersCount)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region IGetShaftCLData Members
        /// <summary>
        /// The three members returning ShaftCentralLineDO[] take arrays of filters; neither a null
        /// array nor a null element inside one is reached by the base.
        /// </summary>
        public virtual ShaftCentralLineDO[] GetArcTrendsShaftCL(ShaftCLFilterDO[] filter)
        {
            throw new NotImplementedException();
        }

        public virtual ShaftCentralLineDO[] GetFastTrendsShaftCL(ShaftCLFilterDO[] filter)
        {
            throw new NotImplementedException();
        }

        public virtual ShaftCentralLineDO[] GetStopWaysShaftCL(ShaftCLFilterDO[] filter)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region IImportFiles Members
        /// <summary>
        /// filesCount and the three flags are not checked: a zero or negative filesCount, or all
        /// flags false, throws like any other call.
        /// </summary>
        public virtual void ImportFiles(int filesCount, bool importInspections, bool importFastTrends, bool importDiagReports)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region IRealTimeWorkMode Members
        /// <summary>
        /// A subclass serving the real time members must override each one it serves: overriding
        /// BeginRTConnect alone leaves BeginRTDisconnect and the rest throwing.
        /// </summary>
        public virtual void BeginRTConnect(Guid machineGuid)
        {
            throw new NotImplementedException();
        }

        public virtual void BeginRTDisconnect()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// programId has a type nested in SeanceDescriptionDO and reached through the outer type's
        /// name; an override must use the same type to match.
        /// </summary>
        public virtual void BeginRTGetSeanceList(Guid deviceGuid, SeanceDescriptionDO.SystemID_ForSeance programId)
        {
            throw new NotImplementedException();
        }

        public virtual SeanceDescriptionDO GetExecutingSeance(Guid deviceGuid, SeanceDescriptionDO.SystemID_ForSeance programId)
        {
            throw new NotImplementedException();
        }

        public virtual RTWelnozaTrendsDO GetWelnozaTrendsOperaton(Guid deviceGuid, SeanceDescriptionDO.SystemID_ForSeance programId, DateTime startTime)
        {
            throw new NotImplementedException();
        }

        public virtual DeviceStateDO GetDeviceState(Guid deviceGuid)
        {
            throw new NotImplementedException();
        }

        public virtual DeviceMemoryInfoDO GetDeviceMemoryInfo(Guid deviceGuid)
        {
            throw new NotImplementedException();
        }

        public virtual void BeginRTLoadSeanceData(Guid deviceGuid, String seanceID)
        {
            throw new NotImplementedException();
        }

        public virtual void BeginRTDeleteSeance(Guid deviceGuid, String seanceID)
        {
            throw new NotImplementedException();
        }

        public virtual void BeginRTTimeSync()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// vibroChannels is not read, so a null or empty list, or repeated channel numbers, are not
        /// rejected here.
        /// </summary>
        public virtual void BeginRTGetOrbit(Guid deviceGuid, List<UInt16> vibroChannels)
        {
            throw new NotImplementedException();
        }

        public virtual void BeginRTGetInspectionFromCurrentSeance(DeviceFileMetaDataDO deviceFileMetaData, List<UInt16> vibroChannels)
        {
            throw new NotImplementedException();
        }

        public virtual void BeginRTGetInspection(InspectionsSource inspectionsSource)
        {
            throw new NotImplementedException();
        }

        public virtual void BeginRTSaveSelectedOrbits(List<OrbitDO> orbitsToSave, Guid machineID)
        {
            throw new NotImplementedException();
        }

        public virtual void BeginRTGetTrend(List<Guid> deviceGuid, Guid nodeID, bool isNodeMachine, List<Guid> wrongPoints)
        {
            throw new NotImplementedException();
        }

        public virtual RTTrends GetTrendsForChannel(Guid machineID, Guid elementID, Guid pointID, int channelIndex)
        {
            throw new NotImplementedException();
        }

        public virtual RTTrends GetTrendsForFamily(Guid machineID, FamilyInfoCacheItem familyInfo)
        {
            throw new NotImplementedException();
        }

        public virtual List<FamilyInfoCacheItem> GetFamilies(Guid machineID)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// An override returning this IEnumerable through an iterator with yield return runs its
        /// body only when the caller enumerates the result, not when the call returns.
        /// </summary>
        public virtual IEnumerable<TrendsFamilyDO> GetFamilyMetaDataFor(Guid machineId)
        {
            throw new NotImplementedException();
        }

        public virtual bool GetAllowSaveTrendsForMachine(Guid machineID)
        {
            throw new NotImplementedException();
        }

        public virtual bool GetExistsTrendsForMachine(Guid machineID)
        {
            throw new NotImplementedException();
        }

        public virtual bool GetExistsFullTrendsForMachine(Guid machineID)
        {
            throw new NotImplementedException();
        }

        public virtual void SaveTrendToFile(Guid machineID, Guid elementID, DateTime fromTime, DateTime toTime)
        {
            throw new NotImplementedException();
        }

        public virtual SortedDictionary<Guid, ParamsED_DO> RTGetParamsEDData()
        {
            throw new NotImplementedException();
        }

        public virtual void AddShaftCLFilterEDForPoint(Guid deviceGuid, List<ShaftCLChannelIndexes> indexes)
        {
            throw new NotImplementedException();
        }

        public virtual void ClearShaftCLFilterED()
        {
            throw new NotImplementedException();
        }

        public virtual void BeginRTStartSeance()
        {
            throw new NotImplementedException();
        }

        public virtual void BeginRTStopSeance()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Neither argument is read, and no List&lt;Int32&gt; is produced, so a caller never gets a
        /// partial list from the base.
        /// </summary>
        public virtual List<Int32> TryInitializeRTCommands(List<QueryParameterShellDO> dataForCommands, bool canInitializeSeparatly)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// These two report through a bool, yet the base never returns false; it throws, so a
        /// caller that only tests the result must also expect the exception.
        /// </summary>
        public virtual bool ActivateServerDispatcher()
        {
            throw new NotImplementedException();
        }

        public virtual bool DeActivateServerDispatcher()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The base never enumerates operationKeysToTest, so a lazily built sequence passed in is
        /// never run here and a null argument goes unnoticed.
        /// </summary>
        public virtual System.Collections.Generic.IEnumerable<Guid> GetMissingOperationKeysFor(System.Collections.Generic.IEnumerable<Guid> operationKeysToTest)
        {
            throw new NotImplementedException();
        }

        public virtual PeriodicCommandDO.PeriodicResultDO GetResultForPeriodicOperation(Guid operationID)
        {
            throw new NotImplementedException();
        }

        public virtual System.Collections.Generic.Dictionary<Guid, PeriodicCommandDO.PeriodicResultDO> GetResultsForPeriodicOperations(System.Collections.Generic.IEnumerable<Guid> operationIDs)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Boolean is the same type as bool, so an override may declare either.
        /// </summary>
        public virtual Boolean InsertPeriodicCommandDO(PeriodicCommandDO command)
        {
            throw new NotImplementedException();
        }

        public virtual void ResetServerDispatcher()
        {
            throw new NotImplementedException();
        }
        #endregion

        #region IScheduledTasksController Members
        public virtual void SaveScheduledTasks(List<TimeSpan> taskTimes, bool tasksEnabled)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// taskTimes and tasksEnabled stay unassigned when the base throws; an override must assign
        /// both before returning, even when it has nothing to report.
        /// </summary>
        public virtual void LoadScheduledTasks(out List<TimeSpan> taskTimes, out bool tasksEnabled)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region ITestOperation Members
        public virtual void BeginOperation()
        {
            throw new NotImplementedException();
        }
        #endregion

        #region IVDEServerMemoryManager Members
        /// <summary>
        /// All four out UInt64 values are left unassigned by the throw; an override must set each
        /// one on every path that returns.
        /// </summary>
        public virtual void GetServerMemory(out UInt64 sqlServerMaxMemory, out UInt64 sqlServerUsedMemory, out UInt64 systemTotalMemory, out UInt64 systemFreeMemory)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// maxMemory is UInt32 while GetServerMemory reports UInt64, so a value read there and
        /// passed back here needs an explicit cast; in an unchecked context 4294967296 (2^32) would
        /// arrive as 0.
        /// </summary>
        public virtual void SetSqlServerMaxMemory(UInt32 maxMemory)
        {
            throw new NotImplementedException();
        }

        public virtual String GetSQLServerVersion()
        {
            throw new NotImplementedException();
        }
        #endregion

        #region IVDEStructureConfig Members
        /// <summary>
        /// DomainObjects.PortableDevice goes through the alias declared with the usings, which pins
        /// the type to Zenledor.DomainObjects whatever the other imported namespaces declare.
        /// </summary>
        public virtual DomainObjects.PortableDevice[] GetPortableDevicesList()
        {
            throw new NotImplementedException();
        }

        public virtual DomainObjects.PortableDevice CreatePortableDevice(DomainObjects.PortableDevice devInfo)
        {
            throw new NotImplementedException();
        }

        public virtual void DeletePortableDevice(Guid guidDevice)
        {
            throw new NotImplementedException();
        }

        public virtual void SetPortableDeviceInfo(DomainObjects.PortableDevice devInfo)
        {
            throw new NotImplementedException();
        }

        public virtual Guid AddElementModel(DomainObjects.ElementModel arrElementModels)
        {
            throw new NotImplementedException();
        }

        public virtual void DeleteElementModel(Guid arrElementModelsIDs)
        {
            throw new NotImplementedException();
        }

        public virtual void UpdateElementModel(DomainObjects.ElementModel ElementModel)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// pointsdo stays unassigned when the base throws; its type is named through the Facade
        /// alias, and an override has to use that same type for its signature to match.
        /// </summary>
        public virtual void GetFullElementModelPoints(Guid EntityId, out Facade.ModelPointsDO pointsdo)
        {
            throw new NotImplementedException();
        }

        public virtual void GetFullMachineElementModelPoints(Guid EntityId, bool bIsMachine, out MachinePointsDO machinePointsDO)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The base neither reads pointSettingID nor creates the dictionary, so an override must
        /// assign modelPoint on every returning path, an empty list included.
        /// </summary>
        public virtual void GetElementModelPoint(List<Guid> pointSettingID, out Dictionary<Guid, ExtendedModelPointDO> modelPoint)
        {
            throw new NotImplementedException();
        }

        public virtual void AddElementModelPoint(Guid ElementModelId, out Facade.ModelPointDO modelPoint)
        {
            throw new NotImplementedException();
        }

        public virtual void DeleteElementModelPoint(Guid pointID)
        {
            throw new NotImplementedException();
        }

        public virtual void SetPointSignals(Guid elementModelID, Facade.ModelPointDO modelPoint)
        {
            throw new NotImplementedException();
        }

        public virtual void SetPointControlParameters(Guid elementModelID, Facade.ModelPointControlParametersDO controlParameters)
        {
            throw new NotImplementedException();
        }

        public virtual void BeginSetElementModelPoints(Guid ElementModelId, Facade.ModelPointsDO arrModelPoints, bool allCreateNew)
        {
            throw new NotImplementedException();
        }

        public virtual void SetORTPoints(Facade.PointDO orPointProperties)
        {
            throw new NotImplementedException();
        }

        public virtual void DeleteORTPoint(Guid MachineId, Guid PointId)
        {
            throw new NotImplementedException();
        }

        public virtual void DeleteLSPoint(Guid MachineId, Guid PointId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// GetRotationList and SetRotationList are separate virtual members; overriding one gives
        /// no round trip, since the other still throws.
        /// </summary>
        public virtual RotationDO[] GetRotationList(Guid ElementModelId)
        {
            throw new NotImplementedException();
        }

        public virtual void SetRotationList(Guid ElementModelId, RotationDO[] rotationDOs)
        {
            throw new NotImplementedException();
        }

        public virtual bool GetRotationDependencies(Guid RotationId)
        {
            throw new NotImplementedException();
        }

        public virtual Guid AddMachineModel(DomainObjects.MachineModel machineModel)
        {
            throw new NotImplementedException();
        }

        public virtual Facade.MachineModelElementDO AddMachineModelElement(Guid machineModelId, Guid elementModelId, DomainObjects.MachineModelElement properties)
        {
            throw new NotImplementedException();
        }

        public virtual Guid AddOnLineDeviceModel(Guid machineModelId, OnLineDeviceModelDO deviceModel)
        {
            throw new NotImplementedException();
        }

        public virtual void DeleteMachineModel(Guid machineId)
        {
            throw new NotImplementedException();
        }

        public virtual void DeleteMachineElementModel(Guid elementId)
        {
            throw new NotImplementedException();
        }

        public virtual void DeleteOnLineDeviceModel(Guid deviceId)
        {
            throw new NotImplementedException();
        }

        public virtual Facade.MachineModelDO GetMachineModel(Guid machineModelID)
        {
            throw new NotImplementedException();
        }

        public virtual OnLineDeviceModelDO[] GetOnLineDeviceModelsList(Guid machineModelId)
        {
            throw new NotImplementedException();
        }

        public virtual OnLineDeviceModelDO GetOnLineDeviceModel(Guid onlineDevModelId)
        {
            throw new NotImplementedException();
        }

        public virtual void UpdateMachineModel(Facade.MachineModelDO machineModel)
        {
            throw new NotImplementedException();
        }

        public virtual Guid DuplicateMachineModel(Guid machineModelID)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// numberOfPoints has no range check here; zero or a negative count throws the same
        /// exception as a valid one.
        /// </summary>
        public virtual Guid[] DuplicatePointModel(Guid modelPointID, int numberOfPoints)
        {
            throw new NotImplementedException();
        }

        public virtual Guid DuplicateElementModel(Guid elementModelID)
        {
            throw new NotImplementedException();
        }

        public virtual Dictionary<Guid, KeyValuePair<SlideBearingDO, SlideBearingDO>> GetMachineSlideBearings(Guid machineID, Guid machineElementID)
        {
            throw new NotImplementedException();
        }

        public virtual void SetMachineSlideBearings(Guid machineID, Guid machineElementID, Guid pointSettingID, DomainObjects.SlideBearingProperties slideBearingProperties)
        {
            throw new NotImplementedException();
        }

        public virtual Dictionary<Guid, SlideBearingDO> GetElementSlideBearings(Guid elelemtID)
        {
            throw new NotImplementedException();
        }

        public virtual void UpdateMachineModelElement(DomainObjects.MachineModelElement machineModelElement)
        {
            throw new NotImplementedException();
        }

        public virtual void UpdateOnLineDeviceModel(DomainObjects.OnlineDeviceProperties deviceModel)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The three channel lists are separate parameters of different element types; none is read
        /// by the base, so a null in any position is not reported as such.
        /// </summary>
        public virtual void SetOnLineDeviceModelChannels(Guid deviceId, List<ChannelConfigDO> arrVibro, List<ChannelConfigDO> arrTacho, List<SauChannelConfigDO> arrSau)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The bool result is no default false: the base throws, so a thrown call must not be read
        /// as a number that is not available.
        /// </summary>
        public virtual bool IsOnlineDeviceLogicalNumberAvailable(Guid machineID, Guid deviceID, int number)
        {
            throw new NotImplementedException();
        }

        public virtual void BeginSetMachineModelPoints(Guid machineModelId, Facade.PointsDO arrPoints, bool allCreateNew)
        {
            throw new NotImplementedException();
        }

        public virtual void BeginSetMachineModelMonitoringFormulas(Guid MachineModelId, Facade.MonitoringFormulaDO[] formulasDO, bool allCreateNew)
        {
            throw new NotImplementedException();
        }

        public virtual RotationFreqDO[] GetMachineModelRotations(Guid MachineModelElementId)
        {
            throw new NotImplementedException();
        }

        public virtual void SetMachineModelRotation(Guid MachineModelElementId, RotationFreqDO[] rotationsDO, bool deleteMeasurements)
        {
            throw new NotImplementedException();
        }

        public virtual FamilyDO[] GetMachineModelFamilies(Guid MachineModelId)
        {
            throw new NotImplementedException();
        }

        public virtual void SetMachineModelFamilies(Guid MachineModelId, FamilyDO[] familiesDO)
        {
            throw new NotImplementedException();
        }

        public virtual void SetDBProperties(DomainObjects.Database dbProps)
        {
            throw new NotImplementedException();
        }

        public virtual Guid AddOrganization(Facade.OrganizationDO organization)
        {
            throw new NotImplementedException();
        }

        public virtual Facade.OrganizationDO DuplicateOrganization(Guid fromOrganization)
        {
            throw new NotImplementedException();
        }

        public virtual Facade.PlantDO DuplicatePlant(Guid fromPlant, Guid toOrganization)
        {
            throw new NotImplementedException();
        }

        public virtual Facade.DivisionDO DuplicateDivision(Guid fromDivision, Guid toPlant, Guid toDivision)
        {
            throw new NotImplementedException();
        }

        public virtual Facade.WorkShopDO DuplicateWorkShop(Guid fromWorkShop, Guid toPlant, Guid toDivision)
        {
            throw new NotImplementedException();
        }

        public virtual Facade.MachineDO DuplicateMachine(Guid fromMachine, Guid toWorkShop)
        {
            throw new NotImplementedException();
        }

        public virtual void DeleteOrganization(Guid organizationId)
        {
            throw new NotImplementedException();
        }

        public virtual void UpdateOrganization(Facade.OrganizationDO organization)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// AddRecomendation returns an int, and DeleteRecomendation and UpdateRecomendation take an
        /// int, unlike the Guid ids of most other members here.
        /// </summary>
        public virtual int AddRecomendation(RecomendationDO recomendation)
        {
            throw new NotImplementedException();
        }

        public virtual void DeleteRecomendation(int recomendationId)
        {
            throw new NotImplementedException();
        }

        public virtual void UpdateRecomendation(int curCode, RecomendationDO recomendation)
        {
            throw new NotImplementedException();
        }

        public virtual RecomendationDO[] GetRecomendations()
        {
            throw new NotImplementedException();
        }

        public virtual Guid AddPlant(Guid organizationId, Facade.PlantDO plant)
        {
            throw new NotImplementedException();
        }

        public virtual void DeletePlant(Guid plantId)
        {
            throw new NotImplementedException();
        }

        public virtual void UpdatePlant(Facade.PlantDO plant)
        {
            throw new NotImplementedException();
        }

        public virtual Guid AddWorkshop(Guid plantId, Guid divisionId, Facade.WorkShopDO workshop)
        {
            throw new NotImplementedException();
        }

        public virtual void DeleteWorkshop(Guid workshopId)
        {
            throw new NotImplementedException();
        }

        public virtual void UpdateWorkshop(Facade.WorkShopDO workshop)
        {
            throw new NotImplementedException();
        }

        public virtual Guid AddWorkshopServer(Guid workshopID, WorkShopServerDO workshopServer)
        {
            throw new NotImplementedException();
        }

        public virtual WorkShopServerDO GetWorkshopServer(Guid workshopID)
        {
            throw new NotImplementedException();
        }

        public virtual void DeleteWorkshopServer(Guid workshopServerId)
        {
            throw new NotImplementedException();
        }

        public virtual void UpdateWorkshopServer(WorkShopServerDO workshop)
        {
            throw new NotImplementedException();
        }

        public virtual Guid AddDivision(Guid PlantId, Guid SubDivisionId, Facade.DivisionDO division)
        {
            throw new NotImplementedException();
        }

        public virtual void DeleteDivision(Guid divisionId)
        {
            throw new NotImplementedException();
        }

        public virtual void UpdateDivision(Facade.DivisionDO division)
        {
            throw new NotImplementedException();
        }

        public virtual Guid AddMachine(Guid MachineModelId, Guid ShopId, Facade.MachineDO machine)
        {
            throw new NotImplementedException();
        }

        public virtual void DeleteMachine(Guid machineId)
        {
            throw new NotImplementedException();
        }

        public virtual void UpdateMachine(Facade.MachineDO machine)
        {
            throw new NotImplementedException();
        }

        public virtual void UpdateMachineElement(Facade.ElementDO element)
        {
            throw new NotImplementedException();
        }

        public virtual OnLineDeviceDO[] GetOnLineDevices(Guid MachineId)
        {
            throw new NotImplementedException();
        }

        public virtual void SetOnLineDevice(OnLineDeviceDO onLineDevice)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// GetRoutes is overloaded: each overload is its own virtual method, so a subclass that
        /// overrides only one leaves the other throwing, and the compiler picks the overload from
        /// the arguments at each call.
        /// </summary>
        public virtual RouteDO[] GetRoutes(Guid shopId)
        {
            throw new NotImplementedException();
        }

        public virtual RouteDO[] GetRoutes(Guid organisationId, Guid plantId, Guid shopId, Facade.RefTableDataObjects deviceParams)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// For any deviceType value, known or not, the base returns no uint and throws instead.
        /// </summary>
        public virtual uint GetLastProgramVersionFor(DomainObjects.DataSourceTypes deviceType)
        {
            throw new NotImplementedException();
        }

        public virtual void SetRoutes(Guid shopId, RouteDO[] arrRoutes)
        {
            throw new NotImplementedException();
        }

        public virtual ModelTransducerDO[] GetModelTransducersList()
        {
            throw new NotImplementedException();
        }

        public virtual Guid AddModelTransducer(ModelTransducerDO modelTransducer)
        {
            throw new NotImplementedException();
        }

        public virtual void DeleteModelTransducer(Guid mtrsId)
        {
            throw new NotImplementedException();
        }

        public virtual void UpdateModelTransducer(ModelTransducerDO modelTransducer)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The pointID array's length is not compared with anything; a null or empty array throws
        /// the same exception.
        /// </summary>
        public virtual PointInfoDO[] GetPointInfo(Guid machineID, Guid[] pointID)
        {
            throw new NotImplementedException();
        }

        public virtual ChannelInfoDO[] GetChannelInfo(Guid machineModelID, Guid elementInMMID, Guid[] channelID)
        {
            throw new NotImplementedException();
        }

        public virtual ParameterInfoDO[] GetMMParameterInfo(ParameterInfoDO[] parameterID)
        {
            throw new NotImplementedException();
        }

        public virtual void DeleteDeviceAPFPoint(Guid MachineId, Guid PointId)
        {
            throw new NotImplementedException();
        }

        public virtual void DeleteBumpTestPoint(Guid MachineId, Guid PointId)
        {
            throw new NotImplementedException();
        }

        public virtual PointExistingAdditionalDataTypes GetPointExistingAdditionalData(Guid machineID, Guid pointID)
        {
            throw new NotImplementedException();
        }

        public virtual void SetPointProperties(DomainObjects.ModelPointProperties pointProperties, SlideBearingDO slideBearingDo, List<RollingBearingDO> rollingBearings, List<GearingDO> gearings)
        {
            throw new NotImplementedException();
        }

        public virtual Dictionary<Guid, KeyValuePair<List<RollingBearingDO>, List<RollingBearingDO>>> GetMachineRollingBearings(Guid machineID, Guid machineElementID)
        {
            throw new NotImplementedException();
        }

        public virtual Dictionary<Guid, KeyValuePair<List<GearingDO>, List<GearingDO>>> GetMachineGearings(Guid machineID, Guid machineElementID)
        {
            throw new NotImplementedException();
        }

        public virtual Dictionary<Guid, List<RollingBearingDO>> GetElementRollingBearings(Guid elelemtID)
        {
            throw new NotImplementedException();
        }

        public virtual Dictionary<Guid, List<GearingDO>> GetElementGearings(Guid elelemtID)
        {
            throw new NotImplementedException();
        }

        public virtual void SetMachineRollingBearings(Guid machineID, Guid machineElementID, Guid pointSettingID, List<RollingBearingDO> rollingBearings)
        {
            throw new NotImplementedException();
        }

        public virtual void SetMachineGearings(Guid machineID, Guid machineElementID, Guid pointSettingID, List<GearingDO> gearings)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The result type is written with its full namespace; formulaText, empty or null, is never
        /// parsed by the base.
        /// </summary>
        public virtual Zenledor.VDECommon.ScriptResultInfo CheckFormulaSynax(string formulaText)
        {
            throw new NotImplementedException();
        }

        public virtual void BeginCalcMachineFormulaTest(Guid machineModelID, string formulaText)
        {
            throw new NotImplementedException();
        }

        public virtual void BeginCalcPointFormulaTest(Guid pointSettingsID, DomainObjects.SignalTypes signalType, string formulaText)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// No bytes are produced here: a caller gets the exception, not an empty array.
        /// </summary>
        public virtual byte[] GetFormulaEditorConfiguration()
        {
            throw new NotImplementedException();
        }
        #endregion

        #region Trend families (the server part of IAnalysisModeArcTrends)
        /// <summary>
        /// IAnalysisModeArcTrends, named in this region's title, is not in the class's own
        /// interface list; the members below are public virtual all the same and throw until a
        /// subclass overrides them.
        /// </summary>
        public virtual TrendsFamilyDO GetPointParameters(Guid machineID, Guid pointID, DirectionTypes directionType, NamesPointsShowModes smNamePoint)
        {
            throw new NotImplementedException();
        }

        public virtual TrendsFamilyDO GetORTPointParameter(Guid machineID, Guid pointID, Guid channelSettingID)
        {
            throw new NotImplementedException();
        }

        public virtual TrendsFamilyDO GetParameter(Guid machineID, Guid pointID)
        {
            throw new NotImplementedException();
        }

        public virtual TrendsFamilyDO GetRegimeParameters(Guid machineID)
        {
            throw new NotImplementedException();
        }

        public virtual TrendsFamilyDO GetMachineFormula(Guid machineID, Guid parameterID)
        {
            throw new NotImplementedException();
        }

        public virtual TrendsFamilyDO GetMachineFormulas(Guid machineID)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// smPointName has the same enum type as smNamePoint elsewhere in the class; only the
        /// parameter name differs, and C# does not use parameter names when matching an override.
        /// </summary>
        public virtual TrendsFamilyDO GetFamilyParameters(Guid machineID, Guid familyID, NamesPointsShowModes smPointName)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
