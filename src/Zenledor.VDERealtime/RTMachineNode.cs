/*
 * Wraps one machine node for real-time work. It builds a real-time node for each of the machine's
 * online devices, keyed both by Guid and by order number. It also builds point nodes on first use,
 * grouping each device's mapped vibro channels by point. Connect subscribes to the controller's
 * data event and applies each device's configuration; every later data batch then passes through
 * OnDevicesParamsEDChanged, which derives machine regime, machine state, real-time regime, seance
 * support and connection state, and hands each device its data. Seance, inspection and trend
 * requests go to the controller through the first non-null device, and confirmed orbit saves are
 * remembered per device as DateTimes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Zenledor.VDEHModel;
using Zenledor.VDEAppControllers;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using System.IO;

namespace Zenledor.VDERealtime
{
    /// <summary>
    /// Представляет тип данных "машинный отсек" на реврмени
    /// </summary>
    public class RTMachineNode : IEnumerable<KeyValuePair<Guid, RTOnlineDeviceNode>>
    {
        #region Fields

        //----------------------------
        // Фоновое событие обновлений
        private EventHandler<RTMachineConnectionStateArgs> onConnectionStateChangedHandler;
        private EventHandler<RTMachineRegimeStateArgs> onRTRegimeStateChangedHandler;
        private EventHandler<RTMachineRegimeArgs> onRegimeChangedHandler;
        private EventHandler<RTMachineStateArgs> onStateChangedHandler;
        private EventHandler<EventArgs> onDataChangedHandler;
        private EventHandler<EventArgs> onSeanceStartedHandler;
        //----------------------------

        private readonly MachineNode m_MachineNode;
        /// <summary>
        /// Controller through which every connection, seance, trend, inspection and save request of
        /// this machine is sent; its DevicesParamsEDChanged event feeds the per-batch update path
        /// that starts in OnDevicesParamsEDChanged.
        /// </summary>
        private readonly RealTimeDataController m_rtController;
        //--------
        private readonly int m_DataCacheSize;
        /// <summary>
        /// Path of the temporary file holding serialized orbit data; it stays null until
        /// SaveOrbitData first obtains a name, and the destructor deletes the file.
        /// </summary>
        private string m_DataCacheFileName;
        //--------
        private Dictionary<Guid, RTOnlineDeviceNode> m_OnlineDevices = new Dictionary<Guid, RTOnlineDeviceNode>();//Кеш базы данных виброустройства
        private Dictionary<int, RTOnlineDeviceNode> m_OnlineDevicesIDs = new Dictionary<int, RTOnlineDeviceNode>();//регламентный номер виброустройства, необходим для перехвата сообщений
        /// <summary>
        /// Point nodes, null until MachinePoints is first read; SaveOrbitData and LoadOrbitData
        /// check this field directly, so they do nothing rather than build the points.
        /// </summary>
        private Dictionary<Guid, RTPointNode> m_MachinePoints;
        private RTMachineConnectionStates m_ConnectionState;
        /// <summary>
        /// Starts Undefined; any value other than Running, when set through RTRegimeState, resets
        /// the real-time data caches and marks the seance duration unknown.
        /// </summary>
        private RTMachineRegimeStates m_RTRegimeState = RTMachineRegimeStates.Undefined;
        private MachineRegimeTypes m_Regime = MachineRegimeTypes.IdlingProcessRegime;
        private MachineStateTypes m_State = MachineStateTypes.ActiveMachineState;
        private readonly RefTableUnits m_RefTableUnits;
        
        //Контроллер обновления сохраненных данных
        private readonly Dictionary<Guid, List<DateTime>> m_SavedInspections;
        //Кэши данных реального времени
        private readonly RealTimeDataCaches m_RealTimeDataCaches;
        //--------
        private TimeSpan m_SeanceConfigDurationTime;
        /// <summary>
        /// Set once the executing seance has been checked on the device while it runs; cleared when
        /// the regime leaves Running, when a device is missing from a data batch, and on
        /// disconnect.
        /// </summary>
        private bool m_IsSeanceTested;
        /// <summary>
        /// Fixed at construction from the first non-null device's type capabilities; it gates the
        /// online seance test in UpdateDevicesParamsED.
        /// </summary>
        private readonly bool m_SeanceSupportedByDefault;
        /// <summary>
        /// Result of the online seance check; ExecutingSeanceSupported reads it only after
        /// m_IsSeanceTested has been set.
        /// </summary>
        private bool m_SeanceSupportedByOnlineTest;
        #endregion Fields

        #region Constructors

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="machineNode"></param>
        /// <param name="rtController"></param>
        /// <param name="dataCacheSize"></param>
        /// <param name="refTableUnits"></param>
        public RTMachineNode(MachineNode machineNode, RealTimeDataController rtController, int dataCacheSize, RefTableUnits refTableUnits)
        {
            this.m_MachineNode = machineNode;
            this.m_rtController = rtController;
            this.m_DataCacheSize = dataCacheSize;
            this.m_RefTableUnits = refTableUnits;
            m_SavedInspections = new Dictionary<Guid, List<DateTime>>();

            m_IsSeanceTested = false;
            m_SeanceSupportedByDefault = false;
            m_SeanceSupportedByOnlineTest = false;

            // Devices must exist before the caches are built and before the default seance support
            // is read from them below.
            CreateOnlineDevices();

            //инициализация контроллера кэшей данных реального времени
            m_RealTimeDataCaches = new RealTimeDataCaches(this);

            //SeanceSupported
            foreach (var x in m_OnlineDevices.Values)
            {
                if (x != null)
                {
                    // Only the first non-null device is examined: if it is not a vibro control
                    // device the default support stays false, otherwise the capabilities of its
                    // device type decide, and a type with no capabilities entry also gives false.
                    if (!x.DeviceNode.DeviceGroup.Equals(DeviceGroups.VibroControl))
                        break;

                    DeviceCapabilities deviceCapabilities = DevicesCapabilitiesAll.Get(x.DeviceNode.ModelDevice.DevModelProperties.DeviceType);
                    m_SeanceSupportedByDefault = deviceCapabilities != null && deviceCapabilities.SeanceSupported;
                    break;
                }
            }

            // MinValue marks the duration as unknown, so the first GetWelnozaTrendsAfter call asks
            // the device for it.
            m_SeanceConfigDurationTime = TimeSpan.MinValue;
        }

        /// <summary>
        /// Деструктор
        /// </summary>
        ~RTMachineNode()
        {
            // File.Exists returns false for a null path, so nothing is deleted when orbit data was
            // never saved.
            if (File.Exists(m_DataCacheFileName))
                File.Delete(m_DataCacheFileName);
            m_DataCacheFileName = null;

            // Detaches the cache handler that UpdateDevicesParamsED or IsSeanceMatched may have
            // attached to each device node.
            foreach (var x in m_OnlineDevices.Values)
            {
                if (x != null)
                {
                    x.ParamsEDChanged -= m_RealTimeDataCaches.ParamsEDChanged;
                }
            }
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Модель представления справочника машинный отсек
        /// </summary>
        public MachineNode MachineNode
        {
            get { return m_MachineNode; }
        }

        /// <summary>
        /// Количество подключенных виброустройств к машинному отсеку
        /// </summary>
        public int OnlineDeviceCount
        {
            get { return m_OnlineDevices.Count; }
        }

        /// <summary>
        /// Максимальная длительность конфигурации режима Seance
        /// </summary>
        public TimeSpan SeanceConfigDurationTime
        {
            get { return m_SeanceConfigDurationTime; }
        }
        #endregion Properties

        public Dictionary<Guid, List<DateTime>> GetSavedInspections()
        {
            // Returns the live dictionary rather than a copy, so callers see, and can change, the
            // record that SaveSelectedInspections keeps.
            return m_SavedInspections;
        }

        public List<OrbitDataItem> GetSavedOrbits()
        {
            List<OrbitDataItem> orbits = new List<OrbitDataItem>();
            // Uses the same filter as ContainsNotSavedInspections and SaveSelectedInspections: an
            // item counts when its orbit or its signal is checked and its data converts as an
            // OrbitCOM_DO.
            foreach (var value in this.m_OnlineDevices.Values)
                foreach (var item in value.GetOrbitDataItemsWhere(x => (x.OrbitChecked || x.SignalChecked) && x.OrbitsData.SuccessorType.Equals(OrbitDO.ConversionTypes.AsOrbitCOM_DO)))
                    orbits.Add(item);
            return orbits;
        }

        public bool ContainsNotSavedInspections()
        {
            // Returns true at the first matching item whose device has no saved record yet or
            // whose DateTime is missing from that record. For example, saved times {10:00} and a
            // checked item at 10:05 give true; with no devices or no checked items the result is
            // false.
            foreach (var value in this.m_OnlineDevices.Values)
                foreach (var item in value.GetOrbitDataItemsWhere(x => (x.OrbitChecked || x.SignalChecked) && x.OrbitsData.SuccessorType.Equals(OrbitDO.ConversionTypes.AsOrbitCOM_DO)))
                {
                    if (!m_SavedInspections.ContainsKey(value.DeviceNode.Identifier))
                        return true;
                    if (!m_SavedInspections[value.DeviceNode.Identifier].Contains(item.OrbitsData.DateTime))
                        return true;
                }
            return false;
        }

        public void SaveSelectedInspections()
        {
            // Maps each device identifier to its orbit items with a saved flag that starts false;
            // SaveSelectedOrbits sets a flag to true for each orbit the server confirms, and only
            // those DateTimes are recorded at the end, so items of a failed save stay pending.
            Dictionary<Guid, Dictionary<OrbitDataItem, bool>> orbitDataItemsToSave = new Dictionary<Guid, Dictionary<OrbitDataItem, bool>>();
            foreach (var value in this.m_OnlineDevices.Values)
            {
                foreach (var item in value.GetOrbitDataItemsWhere(x => (x.OrbitChecked || x.SignalChecked) && x.OrbitsData.SuccessorType.Equals(OrbitDO.ConversionTypes.AsOrbitCOM_DO)))
                {
                    // Ensures the device has a record so the Contains lookup that follows does not
                    // throw on a missing key.
                    if (!this.m_SavedInspections.ContainsKey(value.DeviceNode.Identifier))
                        this.m_SavedInspections.Add(value.DeviceNode.Identifier, new List<DateTime>());
                    
                    if (!this.m_SavedInspections[value.DeviceNode.Identifier].Contains(item.OrbitsData.DateTime))
                    {
                        if (!orbitDataItemsToSave.ContainsKey(value.DeviceNode.Identifier))
                            orbitDataItemsToSave.Add(value.DeviceNode.Identifier, new Dictionary<OrbitDataItem, bool>());

                        // Skips an item whose DataId and DateTime both match one already queued
                        // for this device, so the same inspection is sent only once per call.
                        bool contains = false;
                        foreach (var savedItem in orbitDataItemsToSave[value.DeviceNode.Identifier].Keys)
                            if (savedItem.DataId.Equals(item.DataId))
                                if (savedItem.OrbitsData.DateTime.Equals(item.OrbitsData.DateTime))
                                {
                                    contains = true;
                                    break;
                                }
                        if (!contains)    
                            orbitDataItemsToSave[value.DeviceNode.Identifier].Add(item, false);
                    }
                }

                // обработка орбит на устройстве
                if (value.OrbitsFromDeviceStorage != null)
                {
                    // Orbits held in the device's own storage are queued whenever their check flag
                    // is set, without consulting m_SavedInspections, so they are sent again on
                    // each call while still checked.
                    foreach (var dateTimeItem in value.OrbitsFromDeviceStorage.Datas.Keys)
                    {
                        if (value.OrbitsFromDeviceStorage.DataChecks[dateTimeItem])
                        {
                            OrbitCOM_DO tmpOrbitDO = (OrbitCOM_DO)value.OrbitsFromDeviceStorage.Datas[dateTimeItem];
                            // A null entry in the device storage is skipped.
                            if (tmpOrbitDO == null)
                                continue;

                            OrbitDO orbitDO = new OrbitDO();
                            orbitDO = tmpOrbitDO;
                            // The storage key becomes the orbit's DateTime, which is the value
                            // added to m_SavedInspections once the save is confirmed.
                            orbitDO.DateTime = dateTimeItem;
                            RTOrbitNode[] orbitNodes = new RTOrbitNode[] { };
                            OrbitDataItem orbitDataItem = new OrbitDataItem(orbitDO, orbitNodes);
                            if (orbitDataItem == null)
                                continue;

                            if (!this.m_SavedInspections.ContainsKey(value.DeviceNode.Identifier))
                                this.m_SavedInspections.Add(value.DeviceNode.Identifier, new List<DateTime>());

                            if (!orbitDataItemsToSave.ContainsKey(value.DeviceNode.Identifier))
                                orbitDataItemsToSave.Add(value.DeviceNode.Identifier, new Dictionary<OrbitDataItem, bool>());

                            orbitDataItemsToSave[value.DeviceNode.Identifier].Add(orbitDataItem, false);
                        }
                    }
                }
            }

            // Sets the saved flags in orbitDataItemsToSave in place; the loop below reads them.
            SaveSelectedOrbits(orbitDataItemsToSave);

            // Records the DateTime of each confirmed item, which turns it from pending to saved
            // for ContainsNotSavedInspections.
            foreach (var item in orbitDataItemsToSave)
            {
                foreach (var dataItem in item.Value)
                {
                    if (dataItem.Value)
                    {
                        m_SavedInspections[m_OnlineDevices[item.Key].DeviceNode.Identifier].Add(dataItem.Key.OrbitsData.DateTime);
                    }
                }
            }
        }

        public RTOnlineDeviceNode this[Guid deviceId]
        {
            get
            {
                RTOnlineDeviceNode rtOnlineNode;
                // TryGetValue leaves the out value at its default, so an unknown identifier
                // returns null rather than throwing.
                m_OnlineDevices.TryGetValue(deviceId, out rtOnlineNode);
                return rtOnlineNode;
            }
        }

        public RTOnlineDeviceNode this[int deviceOrderNumber]
        {
            get
            {
                RTOnlineDeviceNode rtOnlineNode;
                // Looks a device up by its model order number, the second key built in
                // CreateOnlineDevices; null when absent.
                m_OnlineDevicesIDs.TryGetValue(deviceOrderNumber, out rtOnlineNode);
                return rtOnlineNode;
            }
        }

        #region Methods

        /// <summary>
        /// Запуск подключения и интерпретации данных оборудования
        /// </summary>
        /// <returns>Получилось или нет запустить подключение</returns>
        public bool Connect()
        {
            SortedDictionary<Guid, object> devicesConfiguration;
            // When the controller refuses the connection nothing is subscribed and no state
            // changes.
            if (!this.m_rtController.Connect(this.m_MachineNode.MachineProperties.Identifier, out devicesConfiguration))
                return false;

            // Removing before adding keeps a repeated Connect from attaching the handler twice,
            // which would process every data batch twice.
            this.m_rtController.DevicesParamsEDChanged -= OnDevicesParamsEDChanged;
            this.m_rtController.DevicesParamsEDChanged += OnDevicesParamsEDChanged;

            Thread.Sleep(400);
            // Applies the per-device configuration returned by the controller and sets the initial
            // connection state.
            this.OnMachineConnect(devicesConfiguration);
            return true;
        }
        
        /// <summary>
        /// Остановка подключения и интерпретации данных оборудования
        /// </summary>
        public void Disconnect()
        {
            // Unsubscribing first stops new data batches from re-deriving regime, state and
            // connection after OnMachineDisconnect has reset them.
            this.m_rtController.DevicesParamsEDChanged -= OnDevicesParamsEDChanged;
            
            this.m_rtController.Disconnect();
            //-------
            this.OnMachineDisconnect();
        }

        /// <summary>
        /// Запуск выполнения сеанса
        /// </summary>
        public void StartSeance()
        {
            this.m_rtController.StartSeance();
            if (this.onSeanceStartedHandler != null)
            {
                // SeanceStarted is raised only after the controller call returns, and with null
                // event args.
                this.onSeanceStartedHandler(this, null);
            }
        }

        /// <summary>
        /// Остановка выполнения сеанса
        /// </summary>
        public void StopSeance()
        {
            this.m_rtController.StopSeance();
        }

        /// <summary>
        /// Получить с устройства список сеансов
        /// </summary>
        /// <param name="seanceList"></param>
        /// <returns></returns>
        public bool GetSeanceList(out SeanceDescriptionDO[] seanceList)
        {
            seanceList = null;
            RTOnlineDeviceNode node = null;
            // The request goes to the first non-null device; with none, false is returned and
            // seanceList stays null.
            foreach (var dev in m_OnlineDevices.Values)
            {
                if (dev != null)
                {
                    node = dev;
                    break;
                }
            }

            if (node == null)
                return false;

            // The organization, plant, workshop and machine codes tell the device which seances
            // belong to this machine.
            SeanceDescriptionDO.SystemID_ForSeance requestingSystemIdForSeance = GetSystemIdForSeance();

            return this.m_rtController.GetSeanceList(node.DeviceNode.DeviceProperties.Identifier, requestingSystemIdForSeance, out seanceList);
        }

        /// <summary>
        /// Получить системный идентификатор для выбора сеанса
        /// </summary>
        /// <returns>Информация о местоположении виброустройства</returns>
        public SeanceDescriptionDO.SystemID_ForSeance GetSystemIdForSeance()
        {
            // Returns null without a machine node; otherwise walks up from the machine through
            // workshop and plant to organization and casts each code, plus the machine number, to
            // uint.
            if (m_MachineNode == null)
                return null;

            SeanceDescriptionDO.SystemID_ForSeance result = new SeanceDescriptionDO.SystemID_ForSeance();
            result.OrganizationCode = (uint)m_MachineNode.ParentWorkShop.ParentPlant.ParentOrganization.OrganizationProperties.Code;
            result.PlantCode = (uint)m_MachineNode.ParentWorkShop.ParentPlant.PlantProperties.Code;
            result.WorkShopCode = (uint)m_MachineNode.ParentWorkShop.WorkShopProperties.Code;
            result.MachineCode = (uint)m_MachineNode.MachineProperties.Number;
            return result;
        }

        /// <summary>
        /// Получить метаданные о временных тенденциях по машинному агрегату
        /// </summary>
        /// <param name="machineId">идентификатор машинного агрегата</param>
        public IEnumerable<TrendsFamilyDO> GetFamilyMetaDataFor(Guid machineId)
        {
            return this.m_rtController.GetFamilyMetaDataFor(machineId);
        }

        /// <summary>
        /// Получить все сохраненные тенденции
        /// </summary>
        /// <returns>Список всех сохраненных тенденций для устроиства</returns>
        public RTWelnozaTrendsDO GetWelnozaTrendsAfter(DateTime cutoffDateTime)
        {
            // Zero, negative or MinValue all mean the duration is unknown, so it is read from the
            // device before trends are requested.
            if (m_SeanceConfigDurationTime <= TimeSpan.Zero)
                GetSeanceConfigDurationTime();

            RTWelnozaTrendsDO result = null;
            foreach (var dev in m_OnlineDevices.Values)
            {
                if (dev != null)
                {
                    // Only the first non-null device is queried, by its configuration identifier;
                    // with no device the result stays null.
                    result = this.m_rtController.GetRTWelnozaTrends(dev.DeviceConfig.Properties.Identifier, GetSystemIdForSeance(), cutoffDateTime);
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Получение из устройства файла с данными, сохраненными в прошлых сеансах
        /// </summary>
        /// <param name="seanceID">ID сеанса для загрузки</param>
        /// <param name="operationResult"></param>
        /// <returns></returns>
        public bool LoadSeanceData(string seanceID, out bool operationResult)
        {
            // operationResult starts false so it has a value on every early return.
            operationResult = false;

            RTOnlineDeviceNode node = null;
            foreach (var dev in m_OnlineDevices.Values)
            {
                if (dev != null)
                {
                    node = dev;
                    break;
                }
            }

            if (node == null)
                return false;

            return this.m_rtController.LoadSeanceData(node.DeviceNode.DeviceProperties.Identifier, seanceID, out operationResult);
        }

        /// <summary>
        /// Удаление из устройства сохраненного сеанса
        /// </summary>
        /// <param name="seanceID">ID сеанса для удаления</param>
        /// <param name="operationResult"></param>
        /// <returns></returns>
        public bool DeleteSeance(string seanceID, out bool operationResult)
        {
            operationResult = false;

            RTOnlineDeviceNode node = null;
            foreach (var dev in m_OnlineDevices.Values)
            {
                if (dev != null)
                {
                    node = dev;
                    break;
                }
            }

            if (node == null)
                return false;

            bool result = this.m_rtController.DeleteSeance(node.DeviceNode.DeviceProperties.Identifier, seanceID, out operationResult);
            // The local record of device-stored orbits drops the seance key only when the device
            // reports the delete succeeded; the method's return value alone does not trigger it.
            if (operationResult)
                node.OrbitsFromDeviceStorage.RemoveDeletedSeanceKey(seanceID);
            return result;
        }

        /// <summary>
        /// Синхронизация времени на виброустройстве
        /// </summary>
        public bool SyncTime(out SortedDictionary<Guid, VDSrvException> syncInfo)
        {
            return this.m_rtController.SyncTime(out syncInfo);
        }

        /// <summary>
        /// Получение из устройства файла с данными, сохраненными в прошлых сеансах
        /// </summary>
        /// <param name="operationResult"></param>
        /// <returns></returns>
        public bool GetInspection(out bool operationResult)
        {
            operationResult = false;

            RTOnlineDeviceNode node = null;
            foreach (var dev in m_OnlineDevices.Values)
            {
                if (dev != null)
                {
                    node = dev;
                    break;
                }
            }
            if (node == null)
                return false;

            // A Virt_ASTD device collects inspections itself; any other device type takes them
            // from the machine points.
            InspectionsSource inspectionsSource = node.DeviceNode.ModelDevice.DevModelProperties.DeviceType == DataSourceTypes.Virt_ASTD
                ? InspectionsSource.CollectorDevice : InspectionsSource.MachinePoints;

            return m_rtController.GetInspection(out operationResult, inspectionsSource);
        }

        #region SetPropertiesMethods

        /// <summary>
        /// Сохранить статус соединения с машинным отсеком
        /// </summary>
        /// <param name="state"></param>
        public RTMachineConnectionStates ConnectionState
        {
            set
            {
                // Tracing and the ConnectionStateChanged event happen only on an actual change, so
                // setting the same value in each data batch raises nothing.
                if (this.m_ConnectionState != value)
                {
                    m_ConnectionState = value;
                    RTTraceHelper.WriteLine(string.Format("Machine '{0}' connection state changed: {1}", this.MachineNode.MachineProperties.Name, this.m_ConnectionState));

                    this.OnConnectionStateChanged(value);
                }
            }
            get
            {
                return m_ConnectionState;
            }
        }

        /// <summary>
        /// Сохранить состояние режима работы машинного отсека
        /// </summary>
        /// <param name="состояние режима машинного отсека"></param>
        public RTMachineRegimeStates RTRegimeState
        {
            set
            {
                if (this.m_RTRegimeState != value)
                {
                    m_RTRegimeState = value;
                    RTTraceHelper.WriteLine(string.Format("Machine '{0}' RT Regime state changed: {1}", this.MachineNode.MachineProperties.Name, this.m_RTRegimeState));

                    this.OnRTRegimeStateChanged(value);

                    // Leaving Running drops cached real-time data and marks the seance duration
                    // unknown, so the next trend request re-reads it from the device.
                    if (!value.Equals(RTMachineRegimeStates.Running))
                    {
                        m_RealTimeDataCaches.ResetRepositories();
                        m_SeanceConfigDurationTime = TimeSpan.MinValue;
                    }
                }
            }
            get
            {
                return m_RTRegimeState;
            }
        }

        public bool ExecutingSeanceSupported
        {
            get
            {
                // Until the online test has run, the answer comes from the device type's
                // capability; afterwards it comes from the test result.
                if (!m_IsSeanceTested)
                    return m_SeanceSupportedByDefault;
                return m_SeanceSupportedByOnlineTest;
            }
        }
        #endregion SetPropertiesMethods

        #region SetEventsMethods

        /// <summary>
        /// Произошло событие изменения статуса соединения с машинным отсеком
        /// </summary>
        public event EventHandler<RTMachineConnectionStateArgs> ConnectionStateChanged
        {
            add
            {
                // Handler lists are changed under a lock on this instance, as in every event
                // accessor here, so concurrent subscribe and unsubscribe calls do not lose
                // handlers.
                lock (this)
                {
                    this.onConnectionStateChangedHandler += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.onConnectionStateChangedHandler -= value;
                }
            }
        }

        /// <summary>
        /// Произошло событие изменения состояния режима работы машинного отсека
        /// </summary>
        public event EventHandler<RTMachineRegimeStateArgs> RTRegimeStateChanged
        {
            add
            {
                lock (this)
                {
                    this.onRTRegimeStateChangedHandler += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.onRTRegimeStateChangedHandler -= value;
                }
            }
        }

        /// <summary>
        /// Произошла ошибка опроса данных виброустройств
        /// </summary>
        public event EventHandler<RealTimeDataController.ParamsEDErrorArgs> PollParamsEDErrorOccured
        {
            add
            {
                // This event keeps no handler field of its own; handlers are added to and removed
                // from the controller's event directly, and nothing happens without a controller.
                if (this.m_rtController != null)
                    this.m_rtController.PollParamsEDErrorOccured += value;
            }
            remove
            {
                if (this.m_rtController != null)
                    this.m_rtController.PollParamsEDErrorOccured -= value;
            }
        }

        /// <summary>
        /// Режим работы машинного агрегата
        /// </summary>
        public MachineRegimeTypes MachineRegime
        {
            set
            {
                // MachineRegimeChanged is raised only on a real change, even though
                // UpdateMachineRegime sets this after every data batch.
                if (m_Regime != value)
                {
                    m_Regime = value;
                    this.OnRegimeChanged(value);
                }
            }
            get
            {
                return m_Regime;
            }
        }

        /// <summary>
        /// Произошло событие изменения режима работы машинного агрегата
        /// </summary>
        public event EventHandler<RTMachineRegimeArgs> MachineRegimeChanged
        {
            add
            {
                lock (this)
                {
                    this.onRegimeChangedHandler += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.onRegimeChangedHandler -= value;
                }
            }
        }

        /// <summary>
        /// Состояние машинного агрегата
        /// </summary>
        public MachineStateTypes MachineState
        {
            set
            {
                // MachineStateChanged is raised only on a real change, even though
                // UpdateMachineState sets this after every data batch.
                if (m_State != value)
                {
                    m_State = value;
                    this.OnStateChanged(value);
                }
            }
            get
            {
                return m_State;
            }
        }

        /// <summary>
        /// Существуют ли привязанные каналы
        /// </summary>
        public bool HasLinkedChannels
        {
            get
            {
                // Reads the MachinePoints property, so the first check builds the point nodes if
                // needed; true as soon as any point has a mapped channel, false when none have
                // any.
                foreach (var item in this.MachinePoints)
                    if (item.Value.MappedChannels.Count != 0)
                        return true;
                return false;
            }
        }

        /// <summary>
        /// Произошло событие изменения режима работы машинного агрегата
        /// </summary>
        public event EventHandler<RTMachineStateArgs> MachineStateChanged
        {
            add
            {
                lock (this)
                {
                    this.onStateChangedHandler += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.onStateChangedHandler -= value;
                }
            }
        }

        #endregion SetEventsMethods

        /// <summary>
        /// Точки представления машинного отсека
        /// </summary>
        public Dictionary<Guid, RTPointNode> MachinePoints
        {
            get
            {
                // Built once on first read; later reads return the same dictionary, which keeps
                // the write and read order of SaveOrbitData and LoadOrbitData the same.
                if (m_MachinePoints == null)
                {
                    this.CreateMachinePoints();
                }
                return m_MachinePoints;
            }
        }

        /// <summary>
        /// Кэши данных реального времени
        /// </summary>
        public RealTimeDataCaches RealTimeDataCaches
        {
            get
            {
                return m_RealTimeDataCaches;
            }
        }

        /// <summary>
        /// Обновление данных по машинному отсеку
        /// </summary>
        /// <param name="refTableDeviceTypes"></param>
        public void UpdateData(RefTableDeviceTypes refTableDeviceTypes)
        {
            //список всех устройств
            List<Guid> deviceIdList = new List<Guid>(); 
            // Every device's identifier goes into the trend request.
            foreach (RTOnlineDeviceNode rtDevNode in m_OnlineDevices.Values)
            {
                deviceIdList.Add(rtDevNode.DeviceNode.Identifier);
            }

            //список всех каналов
            List<Guid> pointIdList = new List<Guid>();
            // The device type is taken from the machine node's online device at index 1 and
            // compared with each point's element type below.
            DataSourceTypes onlineDeviceType = this.m_MachineNode.OnlineDevices[1].ModelDevice.DevModelProperties.DeviceType;
            foreach (RTPointNode point in MachinePoints.Values)
            {
                DataSourceTypes dataSourceType = point.PointNode.ParentMachineElement.Model.ElementModelPropertes.DeviceType;
                // Only points whose element type is compatible with that device type and which are
                // not Updatable are requested.
                if (RTOnlineDeviceNode.CheckDeviceTypesCompatibility(dataSourceType, onlineDeviceType, refTableDeviceTypes) && !point.Updatable)
                {
                    pointIdList.Add(point.PointNode.Identifier);
                }
            }

            // DataChanged is raised after GetTrend returns, with null event args.
            m_rtController.GetTrend(deviceIdList, this.m_MachineNode.Identifier, true, pointIdList);

            if (this.onDataChangedHandler != null)
            {
                this.onDataChangedHandler(this, null);
            }
        }

        /// <summary>
        /// Событие, генерируемое после обновления данных по субъекту
        /// </summary>
        public event EventHandler<EventArgs> DataChanged
        {
            add
            {
                lock (this)
                {
                    this.onDataChangedHandler += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.onDataChangedHandler -= value;
                }
            }
        }

        /// <summary>
        /// Событие, генерируемое при запуске выполнения сеанса
        /// </summary>
        public event EventHandler<EventArgs> SeanceStarted
        {
            add
            {
                lock (this)
                {
                    onSeanceStartedHandler += value;
                }
            }
            remove
            {
                lock (this)
                {
                    onSeanceStartedHandler -= value;
                }
            }
        }

        //---------

        /// <summary>
        /// Сохранить данные орбит на диск
        /// </summary>
        public void SaveOrbitData()
        {
            if (m_MachinePoints == null)
                return;

            // A temporary file name is obtained from the client file cache only when no file
            // exists yet; otherwise the same file is reused.
            if (!File.Exists(m_DataCacheFileName))
            {
                FileCache dataCache = new FileCache(CacheMode.Client);
                m_DataCacheFileName = dataCache.GetTempFileNameInCache;
            }

            // FileMode.Create truncates an existing file, so each save replaces the previous one
            // rather than appending.
            using (Stream stream = new FileStream(m_DataCacheFileName, FileMode.Create, FileAccess.Write)) //перезаписть
            {
                foreach (var node in m_MachinePoints)
                {
                    node.Value.SerializeOrbitData(stream);
                    // Each point's orbit data is cleared from memory once written, so
                    // LoadOrbitData is the way to get it back.
                    node.Value.ClearOrbitData();
                }
            }
        }

        /// <summary>
        /// Загрузить данные орбит с диска
        /// </summary>
        public void LoadOrbitData()
        {
            if (m_MachinePoints == null)
                return;

            // With no saved file this does nothing, leaving the points' orbit data as it is.
            if (!File.Exists(m_DataCacheFileName))
                return;

            // Points are read back in the same dictionary order used for writing; since
            // m_MachinePoints is built once, the order matches for the same instance. The file is
            // kept, so it can be loaded again.
            using (Stream stream = new FileStream(m_DataCacheFileName, FileMode.Open, FileAccess.Read))
            {
                foreach (var node in m_MachinePoints)
                {
                    node.Value.DeserializeOrbitData(stream);
                }
            }
        }
        #endregion Methods
        //---
        IEnumerator<KeyValuePair<Guid, RTOnlineDeviceNode>> IEnumerable<KeyValuePair<Guid, RTOnlineDeviceNode>>.GetEnumerator()
        {
            // Enumeration yields pairs of device identifier and real-time device node from the
            // Guid-keyed dictionary.
            return m_OnlineDevices.GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_OnlineDevices.GetEnumerator();
        }
        //---

        #region Private methods

        /// <summary>
        /// Создание реального времени для виброустройтсв
        /// </summary>
        private void CreateOnlineDevices()
        {
            // Both maps are cleared first so they describe exactly the machine node's current
            // devices.
            m_OnlineDevices.Clear();
            m_OnlineDevicesIDs.Clear();

            foreach (KeyValuePair<Guid, OnlineDeviceNode> device in m_MachineNode.OnlineDevices)
            {
                RTOnlineDeviceNode rtDevice = new RTOnlineDeviceNode(device.Value, this, this.m_DataCacheSize, this.m_rtController, m_RefTableUnits);
                m_OnlineDevices.Add(device.Key, rtDevice);
                // Dictionary.Add throws on a duplicate key, so two devices with the same order
                // number make construction fail.
                m_OnlineDevicesIDs.Add(device.Value.ModelDevice.DevModelProperties.OrderNumer, rtDevice);
            }
        }

        private void SaveSelectedOrbits(Dictionary<Guid, Dictionary<OrbitDataItem, bool>> OrbitDataItemsToSave)
        {
            List<OrbitDO> analyzerOrbits = new List<OrbitDO>();
            foreach (var OrbitDataItemsFromDevice in OrbitDataItemsToSave)
            {
                foreach (var itemToSavePair in OrbitDataItemsFromDevice.Value)
                {
                    // Each orbit is sent once per DOIdentifier, even when several devices or items
                    // share it.
                    if (analyzerOrbits.Find(x => x.DOIdentifier.Equals(itemToSavePair.Key.OrbitsData.DOIdentifier)) == null)
                        analyzerOrbits.Add(itemToSavePair.Key.OrbitsData);
                }
            }
            
            List<Guid> savedOrbits;
            m_rtController.SaveSelectedOrbits(analyzerOrbits, this.m_MachineNode.Identifier, out savedOrbits);

            // сработает при исключениях со стороны сервера
            if (savedOrbits == null)
                return;
            
            // Matching items are collected first and flagged afterwards, so the dictionary being
            // enumerated is not changed inside its own loop.
            List<OrbitDataItem> itemsForSaving = new List<OrbitDataItem>();

            foreach (var item in savedOrbits)
            {
                foreach (var deviceItem in OrbitDataItemsToSave)
                {
                    itemsForSaving.Clear();
                    // Every item, in every device, whose DOIdentifier equals a saved id gets its
                    // flag set to true; an item matching no saved id keeps false.
                    foreach (var itemPair in deviceItem.Value)
                        if (itemPair.Key.OrbitsData.DOIdentifier.Equals(item) && !itemsForSaving.Contains(itemPair.Key))
                            itemsForSaving.Add(itemPair.Key);

                    foreach (var itemForSaving in itemsForSaving)
                        OrbitDataItemsToSave[deviceItem.Key][itemForSaving] = true;
                }
            }
        }

        /// <summary>
        /// Создание точек представления для машинного отсека
        /// </summary>
        private void CreateMachinePoints()
        {
            m_MachinePoints = new Dictionary<Guid, RTPointNode>();

            // Groups channels by the LocalGuid of the point their program node belongs to,
            // remembering which device owns each point.
            Dictionary<Guid, KeyValuePair<RTOnlineDeviceNode, Dictionary<Guid, RTVibroChannelNode>>> dictionary = new Dictionary<Guid, KeyValuePair<RTOnlineDeviceNode, Dictionary<Guid, RTVibroChannelNode>>>();
            foreach (var devPair in this.m_OnlineDevices)
            {
                RTOnlineDeviceNode rtOnlineDeviceNode = devPair.Value;
                foreach (RTVibroChannelNode rtChNode in rtOnlineDeviceNode.VibroChannels)
                {
                    // Channels without a program node or without a parent model point are left out
                    // of every point.
                    if (rtChNode.ProgrammNode != null && rtChNode.ProgrammNode.ParentModelPoint != null)
                    {
                        Guid pointGuid = rtChNode.ProgrammNode.ParentModelPoint.ParentPoint.LocalGuid;
                        KeyValuePair<RTOnlineDeviceNode, Dictionary<Guid, RTVibroChannelNode>> pair;
                        if (dictionary.TryGetValue(pointGuid, out pair))
                        {
                            // A point belongs to the first device that maps a channel to it;
                            // channels of any other device for the same point are ignored.
                            if (pair.Key.DeviceNode.DeviceProperties.Identifier == rtOnlineDeviceNode.DeviceNode.DeviceProperties.Identifier)
                            {
                                pair.Value.Add(rtChNode.ProgrammNode.ChProperties.Identifier, rtChNode);
                            }
                        }
                        else
                        {
                            Dictionary<Guid, RTVibroChannelNode> dict = new Dictionary<Guid, RTVibroChannelNode>();
                            dict.Add(rtChNode.ProgrammNode.ChProperties.Identifier, rtChNode);
                            dictionary.Add(pointGuid, new KeyValuePair<RTOnlineDeviceNode, Dictionary<Guid, RTVibroChannelNode>>(rtOnlineDeviceNode, dict));
                        }
                    }
                }
            }

            MachineModelNode modelMachine = m_MachineNode.ModelMachine;
            // Model elements are indexed from 1 through Count.
            for (int elementIndex = 1; elementIndex <= modelMachine.Elements.Count; elementIndex++)
            {
                MachineModelElementNode element = modelMachine.Elements[elementIndex];
                foreach (PointNode point in element.Points.PointNodes)
                {
                    Guid pointId = point.LocalGuid;

                    KeyValuePair<RTOnlineDeviceNode, Dictionary<Guid, RTVibroChannelNode>> pair;
                    if (dictionary.TryGetValue(pointId, out pair))
                    {
                        // Points with grouped channels get the owning device and its channels;
                        // every other model point still gets a node, built without them.
                        m_MachinePoints.Add(pointId, new RTPointNode(point, this, pair.Key, pair.Value, m_RefTableUnits, m_rtController));
                    }
                    else
                    {
                        m_MachinePoints.Add(pointId, new RTPointNode(point, this, m_RefTableUnits, m_rtController));
                    }
                }
            }
        }

        #region SetStatesMethods

        /// <summary>
        /// Нажступление состояний обработки событий
        /// </summary>
        /// <param name="state"></param>
        private void OnConnectionStateChanged(RTMachineConnectionStates state)
        {
            // Each raise method checks for subscribers and passes this instance as sender with the
            // new value in the args.
            if (this.onConnectionStateChangedHandler != null)
            {
                this.onConnectionStateChangedHandler(this, new RTMachineConnectionStateArgs(state));
            }
        }

        /// <summary>
        /// Нажступление состояний обработки событий
        /// </summary>
        /// <param name="state"></param>
        private void OnRTRegimeStateChanged(RTMachineRegimeStates state)
        {
            if (this.onRTRegimeStateChangedHandler != null)
            {
                this.onRTRegimeStateChangedHandler(this, new RTMachineRegimeStateArgs(state));
            }
        }

        /// <summary>
        /// Нажступление состояний обработки событий
        /// </summary>
        /// <param name="state"></param>
        private void OnRegimeChanged(MachineRegimeTypes regime)
        {
            if (this.onRegimeChangedHandler != null)
            {
                this.onRegimeChangedHandler(this, new RTMachineRegimeArgs(regime));
            }
        }

        /// <summary>
        /// Нажступление состояний обработки событий
        /// </summary>
        /// <param name="state"></param>
        private void OnStateChanged(MachineStateTypes state)
        {
            if (this.onStateChangedHandler != null)
            {
                this.onStateChangedHandler(this, new RTMachineStateArgs(state));
            }
        }
        #endregion SetStatesMethods

        #region ServiceDataReceivedEvents

        /// <summary>
        /// Событие подключения к машинному отсеку
        /// </summary>
        private void OnMachineConnect(SortedDictionary<Guid, object> devicesConfiguration)
        {
            // connectionResult stays true while no device reports Connected, so true means no
            // device is connected.
            bool connectionResult = true;

            // Devices are configured only when the controller returned a non-empty configuration;
            // otherwise connectionResult stays true and the machine ends Inoperable.
            if (this.m_MachineNode.OnlineDevices != null && devicesConfiguration != null && devicesConfiguration.Count != 0)
            {
                bool configResult = true;

                foreach (var device in m_OnlineDevices)
                {
                    RTOnlineDeviceNode rtDeviceNode = device.Value;
                    OnlineDevice onlineDevice = rtDeviceNode.DeviceNode.DeviceProperties;
                    // A device without an entry in the configuration is not configured and does
                    // not count toward either result.
                    if (devicesConfiguration.ContainsKey(onlineDevice.Identifier))
                    {
                        //вызов события подключения к виброустройству
                        rtDeviceNode.OnConnected(devicesConfiguration[onlineDevice.Identifier]);

                        //расчет состояния подключения машинного отсека
                        if (!rtDeviceNode.ConfigCompleate)
                        {
                            if (configResult)
                                configResult = false;
                        }
                        //--
                        if (rtDeviceNode.ConnectionState == RTOnlineDeviceConnectionStates.Connected)
                        {
                            if (connectionResult)
                                connectionResult = false;
                        }
                    }
                }

                // For example, two configured devices where one has not completed configuration
                // give WrongConfig, even when both are connected.
                this.ConnectionState = configResult ? RTMachineConnectionStates.Connected : RTMachineConnectionStates.WrongConfig;
            }

            // This overrides the Connected or WrongConfig value set above.
            if (connectionResult)//нет не одного подключенного устройства
                this.ConnectionState = RTMachineConnectionStates.Inoperable;
        }

        /// <summary>
        /// Событие разъединения от машинного отсека
        /// </summary>
        private void OnMachineDisconnect()
        {
            // Regime and state go to Undefined through their setters, so subscribers are told of
            // the change.
            MachineRegime = MachineRegimeTypes.UndefinedMachineRegime;
            MachineState = MachineStateTypes.UndefinedMachineState;

            foreach (var device in m_OnlineDevices)
                device.Value.OnDisconnected();

            this.ConnectionState = RTMachineConnectionStates.Disconnected;
            // Clearing the test flag makes the next connection repeat the online seance check;
            // caches and duration are reset as when the regime leaves Running.
            m_IsSeanceTested = false;
            m_RealTimeDataCaches.ResetRepositories();
            m_SeanceConfigDurationTime = TimeSpan.MinValue;
        }

        /// <summary>
        /// Событие изменения данных по машинному отсеку
        /// </summary>
        /// <param name="paramsED">список данных по виброустройствам</param>
        private void OnDevicesParamsEDChanged(object sender, RealTimeDataController.DevicesParamsEDArgs e)
        {
            RTTraceHelper.WriteLine(string.Format("Machine '{0}' ParamsED changed, data count: {1})",
                this.MachineNode.MachineProperties.Name, e.DevicesParamsED.Count));

            // Machine regime and state events are raised before device nodes receive their data
            // and before the connection state is recomputed.
            if (this.m_MachineNode.OnlineDevices != null)
            {
                UpdateMachineRegime(e.DevicesParamsED);
                //-------
                UpdateMachineState(e.DevicesParamsED);
                //-------
                this.UpdateDevicesParamsED(e.DevicesParamsED);
            }
        }

        /// <summary>
        /// Обновление состояния режима машинного агрегата
        /// </summary>
        private void UpdateMachineRegime(SortedDictionary<Guid, ParamsED_DO> paramsED)
        {
            // Rating outranks Running, which outranks Idling; a device without data counts as
            // Idling, and Idling or any other value leaves the result unchanged. For example,
            // devices Running then Idling give Running, and any Rating ends the loop with Rating.
            MachineRegimeTypes state = MachineRegimeTypes.IdlingProcessRegime;
            foreach (var device in m_OnlineDevices)
            {
                OnlineDevice deviceProperties = device.Value.DeviceNode.DeviceProperties;
                MachineRegimeTypes deviceRegimeState = MachineRegimeTypes.IdlingProcessRegime;
                if (paramsED.ContainsKey(deviceProperties.Identifier))
                {
                    deviceRegimeState = paramsED[deviceProperties.Identifier].Regime;
                }

                switch (deviceRegimeState)
                {
                    case MachineRegimeTypes.RatingProcessRegime:
                        state = deviceRegimeState;
                        break;
                    case MachineRegimeTypes.RunningProcessRegime:
                        state = deviceRegimeState;
                        break;
                }

                if (state == MachineRegimeTypes.RatingProcessRegime)
                    break;
            }
            this.MachineRegime = state;
        }

        /// <summary>
        /// Обновление состояния машинного агрегата
        /// </summary>
        private void UpdateMachineState(SortedDictionary<Guid, ParamsED_DO> paramsED)
        {
            // The result starts Active; Protection and ProtectionReady replace it, Warning
            // replaces anything but Protection, and ProtectionReady ends the loop. Devices
            // Warning, Protection, Warning give Protection; Protection then ProtectionReady give
            // ProtectionReady; a device without data counts as Active.
            MachineStateTypes state = MachineStateTypes.ActiveMachineState;
            foreach (var device in m_OnlineDevices)
            {
                OnlineDevice deviceProperties = device.Value.DeviceNode.DeviceProperties;
                MachineStateTypes deviceState = MachineStateTypes.ActiveMachineState;
                if (paramsED.ContainsKey(deviceProperties.Identifier))
                {
                    deviceState = paramsED[deviceProperties.Identifier].State;
                }

                switch (deviceState)
                {
                    case MachineStateTypes.ProtectionMachineState:
                        state = deviceState;
                        break;
                    case MachineStateTypes.ProtectionReadyMachineState:
                        state = deviceState;
                        break;
                    case MachineStateTypes.WarningMachineState:
                        if (state != MachineStateTypes.ProtectionMachineState)
                            state = deviceState;
                        break;
                }

                if (state == MachineStateTypes.ProtectionReadyMachineState)
                    break;
            }
            this.MachineState = state;
        }

        /// <summary>
        /// Обновить информацию о режиме работы виброустройств
        /// </summary>
        /// <param name="paramsED"></param>
        private void UpdateDevicesParamsED(SortedDictionary<Guid, ParamsED_DO> paramsED)
        {
            // As in OnMachineConnect, connectionResult true means no device is connected so far,
            // and configResult true means every configuration check has passed so far.
            bool connectionResult = true;
            bool configResult = true;

            foreach (var device in m_OnlineDevices)
            {
                OnlineDevice deviceProperties = device.Value.DeviceNode.DeviceProperties;
                RTOnlineDeviceNode rtDeviceNode = device.Value;

                if (paramsED.ContainsKey(deviceProperties.Identifier))
                {
                    //состояние работы виброустройства
                    this.RTRegimeState = (RTMachineRegimeStates)paramsED[deviceProperties.Identifier].DeviceRegime;

                    // The executing seance is checked once per Running period, and only for device
                    // types that support seances by default.
                    if (!m_IsSeanceTested && m_SeanceSupportedByDefault)
                    {
                        if (this.RTRegimeState.Equals(RTMachineRegimeStates.Running))
                        {
                            SeanceDescriptionDO executingSeance = m_rtController.GetExecutingSeance(deviceProperties.Identifier,
                                GetSystemIdForSeance());
                            // A MinValue duration means the device has no matching seance;
                            // otherwise the device's match flag decides.
                            if (executingSeance.SeanceConfigDurationTime.Equals(TimeSpan.MinValue))
                            {
                                m_SeanceSupportedByOnlineTest = false;
                            }
                            else
                            {
                                m_SeanceSupportedByOnlineTest = executingSeance.Device_SeanceID_IsMatched;
                            }
                            m_IsSeanceTested = true;

                            // On a match the data cache listens to this device's data; removing
                            // before adding avoids a double subscription.
                            if (m_SeanceSupportedByOnlineTest)
                            {
                                rtDeviceNode.ParamsEDChanged -= m_RealTimeDataCaches.ParamsEDChanged;
                                rtDeviceNode.ParamsEDChanged += m_RealTimeDataCaches.ParamsEDChanged;
                            }
                            else
                            {
                                rtDeviceNode.ParamsEDChanged -= m_RealTimeDataCaches.ParamsEDChanged;
                            }
                        }
                    }

                    // Leaving Running clears the test, so the check repeats the next time the
                    // device runs.
                    if (!this.RTRegimeState.Equals(RTMachineRegimeStates.Running))
                    {
                        m_IsSeanceTested = false;
                    }


                    // When the type supports seances but the online test did not confirm one while
                    // running, vibro protection in the data item is set to -1 before the device
                    // node receives it.
                    var paramsEDItem = paramsED[deviceProperties.Identifier];
                    //-----------
                    if (paramsEDItem != null
                        && m_SeanceSupportedByDefault
                        && !m_SeanceSupportedByOnlineTest
                        && this.RTRegimeState.Equals(RTMachineRegimeStates.Running))
                        ((IAstdDevParamsED_DO)paramsEDItem).setVibroProtection(-1);
                    //-----------
                    //данные по работе виброустройства
                    rtDeviceNode.OnParamsEDChanged(paramsEDItem);
                }
                else
                {
                    // A device missing from the batch gets null data and also clears the regime
                    // and the seance test results.
                    rtDeviceNode.OnParamsEDChanged(null);

                    RTRegimeState = RTMachineRegimeStates.Undefined;
                    m_IsSeanceTested = false;
                    m_SeanceSupportedByOnlineTest = false;
                }

                if (!rtDeviceNode.ConfigCompleate)
                {
                    if (configResult)
                        configResult = false;
                }
                else
                {
                    // A type that supports seances by default still counts as misconfigured when
                    // ExecutingSeanceSupported is false, so a failed online test yields
                    // WrongConfig even with a completed configuration.
                    if (configResult && m_SeanceSupportedByDefault)
                    {
                        configResult = ExecutingSeanceSupported;
                    }
                }
                if (rtDeviceNode.ConnectionState == RTOnlineDeviceConnectionStates.Connected)
                {
                    if (connectionResult)
                        connectionResult = false;
                }
            }

            if (connectionResult)//нет не одного подключенного устройства
                this.ConnectionState = RTMachineConnectionStates.Inoperable;
            else if (configResult)
                this.ConnectionState = RTMachineConnectionStates.Connected;
            else
                this.ConnectionState = RTMachineConnectionStates.WrongConfig;
        }

        /// <summary>
        /// Sets the duration to TimeSpan.Zero first, so GetWelnozaTrendsAfter does not call this again
        /// while it runs. It stays at Zero when no device is present or the device type has no
        /// seance support. It ends as TimeSpan.MinValue when the device is not running or reports
        /// no positive duration.
        /// </summary>
        public void GetSeanceConfigDurationTime()
        {
            m_SeanceConfigDurationTime = TimeSpan.Zero;

            DataSourceTypes deviceType = DataSourceTypes.Unknown;
            OnlineDeviceNode node = null;
            // Only the first non-null device is used, as in the other seance methods.
            foreach (var dev in m_OnlineDevices.Values)
            {
                if (dev != null)
                {
                    node = dev.DeviceNode;
                    deviceType = node.ModelDevice.DevModelProperties.DeviceType;
                    break;
                }
            }

            if (deviceType.Equals(DataSourceTypes.Unknown))
                return;

            DeviceCapabilities capabilities = DevicesCapabilitiesAll.Get(deviceType);
            bool seanceSupported = capabilities != null && capabilities.SeanceSupported;
            if (!seanceSupported)
                return;

            DeviceStateDO deviceState = this.m_rtController.GetDeviceState(node.Identifier);
            if (deviceState.DeviceMode == RTOnlineDeviceRegimeStates.Running)
            {
                SeanceDescriptionDO executingSeance = this.m_rtController.GetExecutingSeance(node.Identifier, GetSystemIdForSeance());
                // Only a strictly positive duration is kept; Zero or a negative value reported by
                // the device is stored as MinValue, so GetWelnozaTrendsAfter will query the device
                // again on its next call.
                m_SeanceConfigDurationTime = executingSeance.SeanceConfigDurationTime > TimeSpan.Zero ? executingSeance.SeanceConfigDurationTime : TimeSpan.MinValue;
            }
            else
                m_SeanceConfigDurationTime = TimeSpan.MinValue;
        }

        /// <summary>
        /// Checks whether the seance running on the first non-null device matches this machine, and
        /// keeps the data cache handler in step: attached on a match, detached when the type lacks
        /// seance support or the seance does not match.
        /// </summary>
        public bool IsSeanceMatched()
        {
            DataSourceTypes deviceType = DataSourceTypes.Unknown;
            OnlineDeviceNode node = null;
            RTOnlineDeviceNode rtNode = null;
            foreach (var dev in m_OnlineDevices.Values)
            {
                if (dev != null)
                {
                    node = dev.DeviceNode;
                    rtNode = dev;
                    deviceType = node.ModelDevice.DevModelProperties.DeviceType;
                    break;
                }
            }

            if (deviceType.Equals(DataSourceTypes.Unknown))
                return false;

            DeviceCapabilities capabilities = DevicesCapabilitiesAll.Get(deviceType);
            bool seanceSupported = capabilities != null && capabilities.SeanceSupported;
            if (!seanceSupported)
            {
                rtNode.ParamsEDChanged -= m_RealTimeDataCaches.ParamsEDChanged;
                return false;
            }

            DeviceStateDO deviceState = this.m_rtController.GetDeviceState(node.Identifier);
            if (deviceState.DeviceMode == RTOnlineDeviceRegimeStates.Running)
            {
                SeanceDescriptionDO executingSeance = this.m_rtController.GetExecutingSeance(node.Identifier, GetSystemIdForSeance());

                // A MinValue duration returns false without changing the current subscription.
                if (executingSeance.SeanceConfigDurationTime.Equals(TimeSpan.MinValue))
                {
                    return false;
                }

                if (executingSeance.Device_SeanceID_IsMatched)
                {
                    rtNode.ParamsEDChanged -= m_RealTimeDataCaches.ParamsEDChanged;
                    rtNode.ParamsEDChanged += m_RealTimeDataCaches.ParamsEDChanged;
                }
                else
                {
                    rtNode.ParamsEDChanged -= m_RealTimeDataCaches.ParamsEDChanged;
                }

                return executingSeance.Device_SeanceID_IsMatched;
            }
            // A device that is not Running gives false and leaves the subscription as it is.
            return false;
        }

        #endregion

        #endregion Private methods
    }
}
