using System;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;
using Zenledor.VDEFacade;

namespace Zenledor.VDEConnectivity
{
    /// <summary>
    /// Definition of methods for connections to the Server (AnalysisMode)
    /// </summary>
    public interface IAnalysisMode
    {

        #region Measurement data

        /// <summary>
        /// Get the trends form the NO2 table
        /// </summary>
        /// <param name="machineID">Machine ID</param>
        /// <param name="pointID">Point ID</param>
        /// <param name="directionType">Forward or reverse</param>
        /// <param name="beginDateTime">Start datetime</param>
        /// <param name="endDateTime">End datetime</param>
        /// <param name="smNamePoint">Number or name of the bearings</param>
        /// <returns>The trends and all parameters</returns>
        TrendsFamilyDataDO GetPointParameterTrends(Guid machineID, Guid pointID,
            DirectionTypes directionType, DateTime beginDateTime, DateTime endDateTime, NamesPointsShowModes smNamePoint);

        /// <summary>
        /// Same result shape as GetPointParameterTrends, but the point is picked by channel setting
        /// rather than by direction and bearing naming mode.
        /// </summary>
        TrendsFamilyDataDO GetORTPointParameterTrends(Guid machineID, Guid pointID,
            Guid channelSettingID, DateTime beginDateTime, DateTime endDateTime);

        /// <summary>
        /// Returns the regime parameter trend of one point in the given time range.
        /// </summary>
        TrendsFamilyDataDO GetSingleRegimeParameterTrend(Guid machineID, Guid pointID,
            DateTime beginDateTime, DateTime endDateTime);

        /// <summary>
        /// Returns every regime parameter trend of the machine in the range; the per-point form is
        /// GetSingleRegimeParameterTrend.
        /// </summary>
        TrendsFamilyDataDO GetRegimeParameterTrends(Guid machineID,
            DateTime beginDateTime, DateTime endDateTime);

        /// <summary>
        /// Returns one machine formula trend, picked by parameterID, in the range.
        /// </summary>
        TrendsFamilyDataDO GetSingleMachineFormulaTrend(Guid machineID, Guid parameterID,
            DateTime beginDateTime, DateTime endDateTime);

        /// <summary>
        /// Returns all formula trends of the machine in the range.
        /// </summary>
        TrendsFamilyDataDO GetMachineFormulaTrends(Guid machineID,
            DateTime beginDateTime, DateTime endDateTime);

        /// <summary>
        /// Returns the arc trends of one family in the range; smNamePoint sets how points are
        /// named, as in GetPointParameterTrends.
        /// </summary>
        TrendsFamilyDataDO GetArcTrends(Guid machineID, Guid familyID,
            DateTime beginDateTime, DateTime endDateTime, NamesPointsShowModes smNamePoint);

        /// <summary>
        /// Get a list of data, measurement, delta rp, rot, rrot with optional fields
        /// </summary>
        /// <param name="machineID">ID of the machine</param>
        /// <param name="pointID">ID of the point</param>
        /// <returns>All the data</returns>
        TrendsFamilyAPFDataDO GetAPFDataTrends(Guid machineID, Guid pointID, Guid channelSettingID);

        /// <summary>
        /// Get all data for DOs
        /// </summary>
        /// <param name="dataIdentifiers">The DOs</param>
        /// <param name="beginDateTime">Start datetime</param>
        /// <param name="endDateTime">End datetime</param>
        /// <returns>Parameters and data</returns>
        DataIdentifierTrendsFamilyDataDO GetDataIdentifierTrends(DataIdentifierDO[] dataIdentifiers, DateTime beginDateTime, DateTime endDateTime);

        /// <summary>
        /// Get the data for the inspections
        /// </summary>
        /// <param name="machineID">ID of the machine</param>
        /// <param name="pointID">ID of the point</param>
        /// <returns>List with the IDs and dates of the inspections and stop/ways events</returns>
        SignalPointInspectionListDO GetSignalPointInspectionList(Guid machineID, Guid pointID, SignalTypes signalType);
        /// <summary>
        /// ORT and long-signal variants of the inspection list take no signal type. Only the
        /// machine-point form takes a time range.
        /// </summary>
        SignalPointInspectionListDO GetSignalORTPointInspectionList(Guid machineID, Guid pointID);
        SignalPointInspectionListDO GetLongSignalElementPointInspectionList(Guid machineID, Guid pointID);
        SignalPointInspectionListDO GetLongSignalMachinePointInspectionList(Guid machineID, Guid pointID,
            DateTime beginDateTime, DateTime endDateTime);

        /// <summary>
        /// Get the data for the inspections
        /// </summary>
        /// <param name="machineID">ID of the machine</param>
        /// <param name="pointID">ID of the point</param>
        /// <returns>List with the IDs and dates of the inspections, stop/ways events and orbits</returns>
        OrbitPointInspectionListDO GetOrbitPointInspectionList(Guid machineID, Guid pointID);
        /// <summary>
        /// ORT variant of GetOrbitPointInspectionList.
        /// </summary>
        OrbitPointInspectionListDO GetOrbitORTPointInspectionList(Guid machineID, Guid pointID);

        /// <summary>
        /// Get rotation data
        /// </summary>
        /// <param name="machineID">ID of the machine</param>
        /// <param name="pointNumber">The number of the point</param>
        /// <param name="eventID">ID of the event</param>
        /// <returns>Rotation</returns>
        Single GetRotationData(Guid machineID, Int32 pointNumber, Guid eventID);

        /// <summary>
        /// Get signal datas for a point
        /// </summary>
        /// <param name="dataIds">The dataIds for the channels</param>
        /// <param name="signalType">The signal type</param>
        /// <returns>The signal datas</returns>
        SignalChannelDataDO[] GetSignalChannelDatas(Guid[] dataIds, SignalTypes signalType);
        /// <summary>
        /// Variants of GetSignalChannelDatas for ORT and long signals; they take no signal type.
        /// </summary>
        SignalChannelDataDO[] GetSignalORTChannelDatas(Guid[] dataIds);
        SignalChannelDataDO[] GetLongSignalChannelDatas(Guid[] dataIds);

        /// <summary>
        /// Set a comment for measurement data
        /// </summary>
        /// <param name="dataId">The ID of the measurement data</param>
        /// <param name="comments">The comments for the given measurement data</param>
        void SetMeasurementCommens(Guid dataId, string comments);

        /// <summary>
        /// Delete datas
        /// </summary>
        /// <param name="datasId">IDs of the event with the measurement data</param>
        void DeleteDatas(Guid[] datasId);

        /// <summary>
        /// Deletes the node data.
        /// </summary>
        /// <param name="nodeFullPath">The node full path.</param>
        /// <param name="machineID">The machine ID.</param>
        /// <param name="nodeID">The node ID.</param>
        /// <param name="nodeType">Type of the node.</param>
        /// <param name="timeFrom">From time.</param>
        /// <param name="timeTo">To time.</param>
        /// <param name="deleteDataMode">The delete data mode.</param>
        /// <returns>Empty string or error message if any</returns>
        string DeleteNodeData(string nodeFullPath, Guid machineID, Guid nodeID, DeleteDataNodeType nodeType, DateTime timeFrom, DateTime timeTo, DeleteDataModes deleteDataMode);

        #endregion

        #region Fast arc trends

        // fast trends

        /// <summary>
        /// Gets families of the machine. This procedure gets all families even machine state dependant. Data from this families for different machine's modes are stored in different rows of trend tables.
        /// </summary>
        /// <param name="machineID">Machine ID.</param>
        /// <param name="sliceID">ID of the slice.</param>
        /// <param name="getExtended">if set to <c>true</c> if get additional information on families (for arc trends - date min and date max).</param>
        /// <returns>List of families.</returns>
        System.Collections.Generic.List<FamilyInfoCacheItem> GetFamiliesForFastTrends(Guid machineID, Guid sliceID, bool getExtended);
        /// <summary>
        /// Gets the machine trends dates.
        /// </summary>
        /// <param name="machineID">The machine ID.</param>
        /// <returns>Dictionary (Key - trend ID/Value - inspection info).</returns>
        System.Collections.Generic.Dictionary<Guid, FastTrendInspectionInfoDO> GetMachineTrendsDates(Guid machineID);
        /// <summary>
        /// Gets the point trends dates.
        /// </summary>
        /// <param name="machineID">The machine ID.</param>
        /// <param name="pointID">The point ID.</param>
        /// <returns>Dictionary (Key - channel id/Value - inspection info).</returns>
        System.Collections.Generic.Dictionary<Guid, FastTrendInspectionInfoDO> GetPointTrendsDates(Guid machineID, Guid pointID);
        /// <summary>
        /// Deletes the trend slice.
        /// </summary>
        /// <param name="sliceID">ID of the slice.</param>
        void DeleteTrendSlice(Guid sliceID);

        #endregion

        #region Stop/ways

        /// <summary>
        /// Maps an ID to the date of each stop/ways record of the point.
        /// </summary>
        System.Collections.Generic.Dictionary<Guid, DateTime> GetPointStopWaysDates(Guid machineID, Guid pointID);

        /// <summary>
        /// Returns the stop/ways trends of one channel of the point within one slice.
        /// </summary>
        RTTrends GetPointStopWays(Guid machineID, Guid pointID, Guid channelSettingID, Guid sliceID);

        #endregion

        #region Orbits

        /// <summary>
        /// Generates file with signal data path list.
        /// </summary>
        /// <param name="datasId">Datas id.</param>
        /// <returns>List of signal data path.</returns>
        DataPathDO[] GetSignalDataPath(Guid[] datasId);
        /// <summary>
        /// Gets the orbit data.
        /// </summary>
        /// <param name="inspectionId">Inspection ids.</param>
        /// <param name="pointID">Point id.</param>
        /// <returns>List of orbit point data</returns>
        System.Collections.Generic.List<OrbitPointDataDO> GetOrbitPointData(System.Collections.Generic.List<Guid> inspectionId, Guid pointID);
        /// <summary>
        /// Gets the ORT point orbit data.
        /// </summary>
        /// <param name="inspectionId">Inspection ids.</param>
        /// <param name="pointID">Point id.</param>
        /// <returns>List of orbit point data</returns>
        System.Collections.Generic.List<OrbitPointDataDO> GetOrbitORTPointData(System.Collections.Generic.List<Guid> inspectionId, Guid pointID);

        #endregion

        #region Recalculation

        /// <summary>
        /// Begins the calculation of the inspection data.
        /// </summary>
        /// <param name="machineIDs">The list of machine IDs.</param>
        void BeginCalculateInspectionData(System.Collections.Generic.List<Guid> machineIDs);
        /// <summary>
        /// Starts the fast-trend recalculation for one slice of one machine; the Begin prefix marks
        /// an asynchronous operation, as with BeginCalculateInspectionData.
        /// </summary>
        void BeginCalculateFastTrendData(Guid machineID, Guid SliceID);

        #endregion

        #region Alarms

        /// <summary>
        /// Returns all alarms in current database
        /// </summary>
        /// <returns>Key - id of alarm; Value - information on alarm</returns>
        System.Collections.Generic.Dictionary<Guid, SubEntitiesDO> GetDatabaseAlarms();

        /// <summary>
        /// Gets the point alarms for alarms view.
        /// </summary>
        /// <param name="machineID">The machine ID.</param>
        /// <param name="pointID">The point ID.</param>
        /// <param name="timeFrom">From time.</param>
        /// <param name="TimeTo">To time.</param>
        /// <returns>Point alarm info object with count of alarm, shortpointId and point type</returns>
        PointAlarmsDO GetPointAlarms(Guid machineID, Guid pointID, DateTime timeFrom, DateTime TimeTo);

        /// <summary>
        /// Maps an ID to the event status of each orbit alarm of the point in the time range.
        /// </summary>
        System.Collections.Generic.Dictionary<Guid, EventStatusTypes> GetOrbitAlarms(Guid machineID, Guid pointID, DateTime timeFrom, DateTime TimeTo);

        #endregion

        #region data selection

        /// <summary>
        /// Gets the minimum and maximum dates for measurement data.
        /// </summary>
        /// <param name="machineIDs">The list of the machine IDs.</param>
        /// <param name="eventTypes">The list of the event types.</param>
        /// <returns>Min and max date in array of two dates.</returns>
        DateTime[] GetMinMaxDatesForMeasurementData(Guid[] machineIDs, MachineEventTypes[] eventTypes);

        #endregion

        #region Inspections

        /// <summary>
        /// Gets the inspections list.
        /// </summary>
        /// <param name="machineID">Machine id.</param>
        InspectionsListDO GetInspectionsList(Guid machineID);



        #region InspectionEvent

        /// <summary>
        /// Deletes the inspection.
        /// </summary>
        /// <param name="eventID">The event ID.</param>
        void DeleteInspection(Guid eventID);

        /// <summary>
        /// Sets the inspection basic settings.
        /// </summary>
        /// <param name="eventID">The event ID.</param>
        void SetInspectionBasic(Guid eventID);

        /// <summary>
        /// Sets the inspection comment.
        /// </summary>
        /// <param name="eventID">The event ID.</param>
        /// <param name="comment">The comment.</param>
        void SetInspectionComment(Guid eventID, string comment);

        /// <summary>
        /// Sets the inspection recommendation.
        /// </summary>
        /// <param name="eventID">The event ID.</param>
        /// <param name="recomendation">The recomendation.</param>
        void SetInspectionRecommendation(Guid eventID, InspectionRecommendationDO recomendation);

        /// <summary>
        /// Deletes the inspection recommendation.
        /// </summary>
        /// <param name="eventRecomendationID">The event recomendation ID.</param>
        void DeleteInspectionRecommendation(Guid eventRecomendationID);

        /// <summary>
        /// Gets the inspection missing data.
        /// </summary>
        /// <param name="eventID">The event ID.</param>
        InspectionMissingDataDO GetInspectionMissingData(Guid eventID);

        #endregion

        #region FormulaParameters

        /// <summary>
        /// Gets the current machine parameter data (params)
        /// </summary>
        /// <param name="machineID">The machine ID.</param>
        System.Collections.Generic.Dictionary<Guid, MachineEventParametersValuesDO> GetMachineParamValues(Guid machineID);
        /// <summary>
        /// Sets the current machine parameter data (params)
        /// </summary>
        /// <param name="values">The values.</param>
        void SetMachineParamValues(System.Collections.Generic.Dictionary<Guid, MachineEventParametersValuesDO> values);

        #endregion

        #endregion

        #region ALF

        /// <summary>
        /// Получает информацию о точках в БД
        /// </summary>
        /// <returns>Словарь информаций о точках
        /// Key = id of Machine
        /// Value = {key = id of Point, value = id of Element (00000000-0000-0000-0000-000000000000 if point)}
        /// </returns>
        System.Collections.Generic.Dictionary<Guid, System.Collections.Generic.Dictionary<Guid, Guid[]>> GetLongSignalPointsForGUI();
        /// <summary>
        /// Same shape as GetLongSignalPointsForGUI, for run-up and coast-down APF points.
        /// </summary>
        System.Collections.Generic.Dictionary<Guid, System.Collections.Generic.Dictionary<Guid, Guid[]>> GetAPFRunUpCoastDownPointsForGUI();

        #endregion

        #region Other

        /// <summary>
        /// Получает список ORT точек сгруппированных по машинам
        /// </summary>
        /// <param name="timeFrom">The time from.</param>
        /// <param name="timeTo">The time to.</param>
        /// <returns>
        /// Словарь информаций о точках
        /// Key = id of Machine
        /// Value = list id of Point
        /// </returns>
        System.Collections.Generic.Dictionary<Guid, System.Collections.Generic.List<Guid>> GetORTPointsToDisplay(DateTime timeFrom, DateTime timeTo);
        /// <summary>
        /// Получает список Elements() сгруппированных по машинам
        /// </summary>
        /// <returns>
        /// Словарь информаций о машинах
        /// Key = id of Machine
        /// Value = list id of Elements
        /// </returns>
        System.Collections.Generic.Dictionary<Guid, System.Collections.Generic.List<Guid>> GetLongSignalsToDisplay(DateTime timeFrom, DateTime timeTo);

        /// <summary>
        /// Записывает пользовательские настройки в базу данных.
        /// </summary>
        /// <param name="userSettings">The user settings.</param>
        void SetUserSettings(UserSettingsDO userSettings);

        /// <summary>
        /// Sets the machine regime.
        /// </summary>
        /// <param name="eventsToRunning">List of event identificator for machine state to be succeeded by running.</param>
        /// <param name="eventsToStop">List of event identificator for mahine state to be succeeded by stopped</param>
        void SetMachineRegime(System.Collections.Generic.List<Guid> eventsToRunning, System.Collections.Generic.List<Guid> eventsToStop);

        /// <summary>
        /// Удаляет информацию о синхронных событиях
        /// </summary>
        /// <param name="machineID">ID of machine for which to delete events.</param>
        /// <param name="tachoPointID">ID of tacho point for which to delete events (for single tacho).</param>
        void DeleteSynchroData(Guid machineID, Guid tachoPointID);

        #endregion

        #region GetMinMaxEventTime

        /// <summary>
        /// Both bounds come back through out parameters, so the caller gets them from one call.
        /// </summary>
        void GetMinMaxEventTime(out DateTime minEventTime, out DateTime maxEventTime);

        #endregion

        #region rel bearings

        /// <summary>
        /// The result is keyed by direction, so one call gives the APF data of both directions for
        /// the event.
        /// </summary>
        System.Collections.Generic.Dictionary<DirectionTypes, TrendsAPFDataDO> GetAPFDataForStartStopWays(Guid machineID, Guid pointID, Guid eventID);
        /// <summary>
        /// Maps an event ID to its event for the point's APF start and coast-down events.
        /// </summary>
        System.Collections.Generic.Dictionary<Guid, MachineEventDO> GetEventDatesForAPFStartCoastDown(Guid machineID, Guid pointID);

        #endregion

        #region delete one event data

        /// <summary>
        /// Deletes the data of a single machine event, unlike DeleteDatas, which takes an array of
        /// IDs.
        /// </summary>
        void DeleteMachineEventData(Guid eventID);

        #endregion

        #region BumpTest

        /// <summary>
        /// Получает данные Bump-теста
        /// </summary>
        /// <param name="machineID">The machine ID.</param>
        /// <param name="pointID">The point ID.</param>
        /// <returns>данные события теста</returns>
        BumpTestDataDO GetBumpTestEvent(Guid machineID, Guid pointID);

        #endregion

        #region rotation

        /// <summary>
        /// Write counterpart of GetRotationData. It also needs the vibro point and channel IDs.
        /// </summary>
        void SetRotationData(Guid machineID, Int32 pointNumber, Guid eventID, float value, Guid vibroPointID, Guid channelID);

        #endregion

        #region RestoreDiscreteTrendValues

        /// <summary>
        /// Returns discrete trend items for all cahed ref tables
        /// </summary>
        /// <returns>Returns Dictionary with keys the RefTable ids and values the IDictionary of keys the discrete trend value and values their resource keys</returns>
        System.Collections.Generic.IDictionary<DiscreteTrendRefTableIDs, System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<int, string>>> GetDiscreteTrendValues();

        #endregion
    }

    /// <summary>
    /// Extends IAnalysisMode, so an implementer must also provide every base member.
    /// </summary>
    public interface IAnalysisMode2 : IAnalysisMode
    {
        /// <summary>
        /// Same as GetAPFDataForStartStopWays, with an extra outer dictionary keyed by an int band
        /// index.
        /// </summary>
        System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<DirectionTypes, TrendsAPFDataDO>> GetRelBandAPFDataForStartStopWays(Guid machineID, Guid pointID, Guid eventID);

        /// <summary>
        /// Rel-band counterpart of GetEventDatesForAPFStartCoastDown; it returns MachineEventDO2
        /// values.
        /// </summary>
        System.Collections.Generic.Dictionary<Guid, MachineEventDO2> GetEventDatesForRelBandAPFStartCoastDown(Guid machineID, Guid pointID);
    }
}
