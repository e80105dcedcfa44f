/*
 * Represents one online measuring device in the real-time layer and keeps its connection state,
 * regime state, channel configuration and cached orbit and trend data. The constructor builds a
 * vibro and a tacho channel node for each channel of the server model. OnConnected, OnDisconnected
 * and OnParamsEDChanged drive the ConnectionState and RegimeState properties, and those properties
 * raise their events only when the value actually changes. Entering Connected registers a periodic
 * metadata command with the dispatcher, whose results go into the orbit cache. Leaving Connected
 * removes that command. Orbit data is kept per measurement point and capped by the cache size, and
 * trend data holds a single entry that can be written to and read back from a temporary cache
 * file.
 */
namespace Zenledor.VDERealtime
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Runtime.CompilerServices;
    using Zenledor.VDEAppControllers;
    using Zenledor.VDECommon;
    using Zenledor.VDEConnectivity;
    using Zenledor.VDEFacade;
    using Zenledor.VDEHModel;
    using Zenledor.DomainObjects;

    // Внутреннее представление стационарного прибора.
    public class RTOnlineDeviceNode
    {
        // Размер кэша данных тренда для прибора - 1 запись.
        // Хранить старые данные не имеет смысла, так как
        // с прибора берется срез действующей информации о тренде.
        private const int m_TrendDataCacheSize = 1;

        /// <summary>
        /// Raised from OnConnectionStateChanged only after the periodic metadata command has been
        /// created or destroyed, so handlers see the dispatcher already updated.
        /// </summary>
        public event EventHandler<RTDeviceConnectionStateArgs> ConnectionStateChanged;

        //
        // Событие изменения состояния блока
        //
        public event EventHandler<RTDeviceRegimeStateArgs> RegimeStateChanged;


        /// <summary>
        /// Инициализирует экземпляр класса <see cref="RTOnlineDeviceNode"/>.
        /// </summary>
        /// <param name="deviceNode">Узел модели на сервере.</param>
        /// <param name="parentMachine">Родительская машина.</param>
        public RTOnlineDeviceNode(OnlineDeviceNode deviceNode, RTMachineNode parentMachine, int DataCacheSize, RealTimeDataController rtController, RefTableUnits refTableUnits)
        {
            // The constructor takes the cache size used to trim each point's orbit list in
            // UpdateOrbitData.
            m_DeviceNode = deviceNode;
            m_ParentMachine = parentMachine;
            m_DataCacheSize = DataCacheSize;
            m_RTController = rtController;
            // The orbit storage gets a reference to this node and is created before any state
            // change can call its Clear method.
            m_OrbitsFromDeviceStorage = new Cashe_OrbitDataFromDevice(this);

            // The array is sized to the model's channel count so that CreateVibrochannels can fill
            // position i from the i-th model channel; the same holds for the tacho array below.
            m_VibroChannels = new RTVibroChannelNode[m_DeviceNode.ModelDevice.VibroChannels.Length];
            CreateVibrochannels(refTableUnits);

            m_TachoChannels = new RTTachoChannelNode[m_DeviceNode.ModelDevice.TachoChannels.Length];
            CreateTachochannels(refTableUnits);
        }

        /// <summary>
        /// Рашрушает экземпляр класса <see cref="RTOnlineDeviceNode"/>.
        /// </summary>
        ~RTOnlineDeviceNode()
        {
            // The finalizer removes the trend cache file that SaveTrendData may have created.
            // File.Exists returns false for a null path, so nothing is deleted if the trend data
            // was never saved.
            m_ParentMachine = null;

            if (File.Exists(m_TrendFamilyDataCacheFileName))
            {
                File.Delete(m_TrendFamilyDataCacheFileName);
            }

            m_TrendFamilyDataCacheFileName = null;
        }

        /// <summary>
        /// Возвращает узел модели на сервере.
        /// </summary>
        public OnlineDeviceNode DeviceNode
        {
            get
            {
                return m_DeviceNode;
            }
        }

        /// <summary>
        /// Возвращает каналы виброизмерений.
        /// </summary>
        public RTVibroChannelNode[] VibroChannels
        {
            get
            {
                return m_VibroChannels;
            }
        }

        /// <summary>
        /// Возвращает каналы тахо.
        /// </summary>
        public RTTachoChannelNode[] TachoChannels
        {
            get
            {
                return m_TachoChannels;
            }
        }

        /// <summary>
        /// Зaпись информации о соединении устройства
        /// </summary>
        public string ConnectionInfo
        {
            // Reading this property also sets m_ConnectionConfigurationIsOK, which is how
            // ConnectionConfigurationIsOK gets its value. The flag starts as true and only the
            // last two branches can lower it.
            get
            {
                // Предположим что все структуры соединения блоков корректны.
                // И будем проверять при постатовке информации.
                m_ConnectionConfigurationIsOK = true;
                // The address string is used by the first and the last branch.
                string devAddress = m_DeviceNode.DeviceProperties.Address.ToString();

                // The plain STAT device type returns here, so its configuration always counts as
                // valid and only the address is formatted.
                if (m_DeviceNode.ModelDevice.DevModelProperties.DeviceType == DataSourceTypes.ONLINE_DEV_STAT)
                {
                    return string.Format(ResourceLoaderStr.GetString("RTConnectionInfoSTAT"), devAddress);
                }

                if (m_DeviceNode.DeviceGroup.Equals(DeviceGroups.Stationary))
                {
                    // Stationary devices are read through their extended properties, which carry a
                    // DNS name and separate TCP and FTP ports.
                    ExtendedOnlineDevice extendedDevice = m_DeviceNode.DeviceProperties as ExtendedOnlineDevice;

                    // A port of 0 passes this check and an empty DNS name fails it. For example,
                    // name "dev1" with TCP 0 and FTP 21 is valid, while an empty name with valid
                    // ports is not.
                    m_ConnectionConfigurationIsOK = !string.IsNullOrEmpty(extendedDevice.DNS_Name)
                        && extendedDevice.TCP_Port >= 0
                        && extendedDevice.FTP_Port >= 0;

                    return string.Format(ResourceLoaderStr.GetString("RTConnectionInfoIP"), extendedDevice.DNS_Name, extendedDevice.TCP_Port, extendedDevice.FTP_Port);
                }
                
                OnlineDevice device = m_DeviceNode.DeviceProperties as OnlineDevice;

                // For the remaining devices the port may be 0 but the baud rate must be strictly
                // positive. For example, Port 3 with BaudRate 0 yields false.
                m_ConnectionConfigurationIsOK = !string.IsNullOrEmpty(devAddress)
                    && device.Port >= 0
                    && device.BaudRate > 0;

                return string.Format(ResourceLoaderStr.GetString("RTConnectionInfo"),
                    device.Port, devAddress, Convert.ToInt32(device.BaudRate));
            }
           
        }

        /// <summary>
        /// Возвращает состояние соединения с блоком.
        /// </summary>
        public RTOnlineDeviceConnectionStates ConnectionState
        {
            get
            {
                return m_ConnectionState;
            }

            set
            {
                // Assigning the current value again does nothing, so no trace line is written, no
                // event is raised and the metadata command is not recreated.
                if (m_ConnectionState != value)
                {
                    m_ConnectionState = value;

                    RTTraceHelper.WriteLine(String.Format("Device '{0}' connection state changed: {1}",
                        this.DeviceNode.ModelDevice.DevModelProperties.Name,
                        this.m_ConnectionState));
                    // The field is updated before the handler runs, so code that reacts to the
                    // change reads the new state.
                    OnConnectionStateChanged(value);
                }
            }
        }

        /// <summary>
        /// Возвращает состояние блока.
        /// </summary>
        public RTOnlineDeviceRegimeStates RegimeState
        {
            get
            {
                return m_RegimeState;
            }

            set
            {
                // Like ConnectionState, only a real change is traced and passed on.
                if (m_RegimeState != value)
                {
                    m_RegimeState = value;

                    RTTraceHelper.WriteLine(String.Format("Device '{0}' regime state changed: {1}",
                        this.DeviceNode.ModelDevice.DevModelProperties.Name,
                        this.m_RegimeState));
                    // Stopped, Running and Error clear the orbit cache in OnRegimeStateChanged
                    // before RegimeStateChanged is raised.
                    OnRegimeStateChanged(value);
                }
            }
        }

        /// <summary>
        /// Возвращает конфигурацию соединения и модель устройства.
        /// </summary>
        public RTOnlineDevice_DO DeviceConfig
        {
            get
            {
                return m_DeviceConfig;
            }
        }

        /// <summary>
        /// Возвращает ошибки при подключении к устройству.
        /// </summary>
        public Exception ConnectionError
        {
            get
            {
                return m_ConnectionError;
            }
        }

        /// <summary>
        /// Возвращает дополнительные параметры состояния прибора.
        /// </summary>
        public ParamsED_DO ParamsED
        {
            get
            {
                return m_ParamsED;
            }
        }

        /// <summary>
        /// Возвращает значение, характеризующее актуальность модели прибора и его конфигурации в БД на сервере.
        /// </summary>
        public bool ConfigCompleate
        {
            get
            {
                return m_ConfigCompleate;
            }
        }

        /// <summary>
        /// Возвращает признак правильности данных соединения: name ip-address порт ftp порт и тд.
        /// </summary>
        public bool ConnectionConfigurationIsOK
        {
            get
            {
                // The flag is null until ConnectionInfo is first read. After that the cached
                // result is returned, and it is refreshed only when ConnectionInfo is read again.
                if (m_ConnectionConfigurationIsOK.HasValue)
                {
                    return m_ConnectionConfigurationIsOK.Value;
                }

                // Если данные не проверованы, то проверим.
                string buff = ConnectionInfo;

                // И после этого вернем оценку.
                return (bool)m_ConnectionConfigurationIsOK;
            }
        }

        public event EventHandler<RTParamsEDArgs> ParamsEDChanged;

        /// <summary>
        /// Сохраняет данные для тренда в кэш.
        /// </summary>
        public void SaveTrendData()
        {
            // On the first save the file name is still null, so File.Exists returns false and a
            // new temporary name is taken from the client-side file cache. A name whose file has
            // since been deleted is replaced in the same way.
            if (!File.Exists(m_TrendFamilyDataCacheFileName))
            {
                FileCache cache = new FileCache(CacheMode.Client);

                m_TrendFamilyDataCacheFileName = cache.GetTempFileNameInCache;
            }

            // FileMode.Create truncates an existing file, so each save replaces the previous
            // snapshot.
            using (Stream cacheStream = new FileStream(m_TrendFamilyDataCacheFileName, FileMode.Create, FileAccess.Write))
            {
                SerializeTrendData(cacheStream);
                // After serialization the in-memory list is emptied, so the trend data lives in
                // the file until LoadTrendData reads it back.
                ClearTrendData();
            }
        }

        /// <summary>
        /// Загружает данные для тренда из кэша.
        /// </summary>
        public void LoadTrendData() 
        {
            // If no cache file exists, the in-memory list is left as it is.
            if (!File.Exists(m_TrendFamilyDataCacheFileName))
            {
                return;
            }

            using (Stream cacheStream = new FileStream(m_TrendFamilyDataCacheFileName, FileMode.Open, FileAccess.Read))
            {
                // Deserialization replaces the whole list object rather than merging into the
                // current one.
                DeserializeTrendData(cacheStream);
            }
        }

        public void ClearTrendData()
        {
            // Only the in-memory list is emptied; the cache file, if any, stays on disk.
            m_TrendFamilyDataStorage.Clear();
        }

        // Контроль облости применения приборов
        public static bool CheckDeviceTypesCompatibility(DataSourceTypes comparedType, DataSourceTypes compareTo, RefTableDeviceTypes deviceTypes)
        {
            // получить все приборы в группе "стационарные"
            RefTableDeviceTypeBase[] statDevTypes = deviceTypes.GetDevicesByGroup(DeviceGroups.Stationary);

            // compareIsStat becomes true when comparedType matches any device type of the
            // stationary group; the loop keeps scanning after a match, which does not change the
            // result.
            bool compareIsStat = false;

            foreach (RefTableDeviceTypeBase statType in statDevTypes)
            {
                if ((int)statType.DeviceTypeID == (int)comparedType)
                {
                    compareIsStat = true;
                }
            }

            // A non-stationary type is compatible only with exactly the same type.
            if (!compareIsStat)
            {
                return (comparedType == compareTo);
            }

            // A stationary type also matches the generic ONLINE_DEV_STAT. For example, a
            // stationary type X is compatible with ONLINE_DEV_STAT and with X, but not with
            // another stationary type Y.
            return (compareTo == DataSourceTypes.ONLINE_DEV_STAT) || (comparedType == compareTo);
        }

        public DeviceMemoryInfoDO GetDeviceMemoryInfo()
        {
            // The request is made through the controller and uses the device identifier from the
            // server model.
            return m_RTController.GetDeviceMemoryInfoOperation(DeviceNode.DeviceProperties.Identifier);
        }

        public SeanceDescriptionDO GetCurrentSeanceDescription()
        {
            // The session is identified by this device together with the system id taken from the
            // parent machine. OnRegimeStateChanged calls this when the device starts running.
            return m_RTController.GetExecutingSeance(DeviceNode.DeviceProperties.Identifier, ParentMachine.GetSystemIdForSeance());
        }

        public Cashe_OrbitDataFromDevice OrbitsFromDeviceStorage
        {
            get
            {
                return m_OrbitsFromDeviceStorage;
            }
        }
        public RealTimeClientDispatcher RTClientDispatcher
        {
            get
            {
                // The dispatcher comes from the controller on every read; the create and destroy
                // methods return early when it is null.
                return m_RTController.RTClientDispather;
            }
        }

        /// <summary>
        /// The controller fills orbitData through an out parameter. Callers treat a null result as
        /// a failed request.
        /// </summary>
        internal OrbitDO GetOrbit(List<UInt16> channels)
        {
            OrbitDO orbitData; 

            m_RTController.GetOrbit(
                m_DeviceNode.DeviceProperties.Identifier,
                channels,
                out orbitData);
            return orbitData;
        }

       
        /// <summary>
        /// Unlike GetOrbit, this request is described by the file metadata as well as the channel
        /// list.
        /// </summary>
        private OrbitDO GetInspectionFromCurrentSeance(DeviceFileMetaDataDO dfMetaData, List<UInt16> channels)
        {
            OrbitDO orbitData;

            m_RTController.GetInspectionFromCurrentSeance(dfMetaData,channels,out orbitData);
            return orbitData;
        }

        /// <summary>
        /// The event is raised with null arguments here, while AddTrendDataToStorage passes the new
        /// item, so handlers must accept both.
        /// </summary>
        internal void UpdateTrendFamily()
        {
            if (TrendFamilyDataChanged != null)
            {
                TrendFamilyDataChanged(this, null);
            }
        }

        /// <summary>
        /// An empty list is created on the first request for a key, so the result is never null.
        /// The returned list is the one stored in the dictionary, so changes to it affect the
        /// cache.
        /// </summary>
        internal LinkedList<OrbitDataItem> GetOrbitDataStorage(Guid Key)
        {
            if (!m_MachineOrbitDataStorage.ContainsKey(Key))
            {
                m_MachineOrbitDataStorage.Add(Key, new LinkedList<OrbitDataItem>());
            }
               
            return m_MachineOrbitDataStorage[Key];
        }

        /// <summary>
        /// This iterator runs lazily and yields matches point by point, newest first within each
        /// list because UpdateOrbitData adds at the front. Adding a key to the dictionary while the
        /// sequence is being enumerated makes Dictionary enumeration throw
        /// InvalidOperationException.
        /// </summary>
        internal IEnumerable<OrbitDataItem> GetOrbitDataItemsWhere(Predicate<OrbitDataItem> Match)
        {
            foreach (LinkedList<OrbitDataItem> ld in m_MachineOrbitDataStorage.Values)
            {
                for (LinkedListNode<OrbitDataItem> node = ld.First; node != null; node = node.Next)
                {
                    if (Match(node.Value))
                    {
                        yield return node.Value;
                    }
                }
            }
        }

        /// <summary>
        /// A null list empties the existing entry but keeps its key. A non-null list is stored by
        /// reference, replacing any list already stored under that key.
        /// </summary>
        internal void SetOrbitDataStorage(Guid Key, LinkedList<OrbitDataItem> OrbitDataStorage)
        {
            if (OrbitDataStorage == null)
            {
                if (m_MachineOrbitDataStorage.ContainsKey(Key))
                {
                    m_MachineOrbitDataStorage[Key].Clear();
                }
                return;
            }

            if (!m_MachineOrbitDataStorage.ContainsKey(Key))
            {
                m_MachineOrbitDataStorage.Add(Key, OrbitDataStorage);
            }
            else
            {
                m_MachineOrbitDataStorage[Key] = OrbitDataStorage;
            }
        }


        /// <summary>
        /// Returns the 1-based numbers of channels that can request data, along with the points
        /// those channels belong to. A mobile device uses only the given point. A stationary device
        /// uses every point of the parent machine wired to the same device as RTPoint. For example,
        /// point A with channel indexes 0 and 2 and point B with index 2 yield [1, 3], and rtpoints
        /// holds both A and B.
        /// </summary>
        private List<UInt16> CreateChannelList(RTPointNode RTPoint, out List<RTPointNode> rtpoints)
        {
            List<UInt16>    ChannelList = new List<UInt16>();

            switch(this.m_DeviceNode.DeviceGroup)
            {
                case DeviceGroups.Mobile:
                    rtpoints = new List<RTPointNode>(1);
                    rtpoints.Add(RTPoint);
                    break;
                case DeviceGroups.Stationary:
                    // The list capacity is set to the machine's point count, which is an upper
                    // bound on the matches.
                    rtpoints = new List<RTPointNode>(m_ParentMachine.MachinePoints.Count);
                    foreach (KeyValuePair<Guid, RTPointNode> machinePoint in m_ParentMachine.MachinePoints)
                    {
                        // Points with no device attached are skipped before their device
                        // identifiers are compared.
                        if (machinePoint.Value.Device != null)
                        {
                            if (RTPoint.Device.DeviceNode.Identifier.Equals(machinePoint.Value.Device.DeviceNode.Identifier))
                            {
                                rtpoints.Add(machinePoint.Value);
                            }
                        }
                    }
                    break;
                default:
                    // Any device group other than mobile or stationary is rejected.
                    throw new ArgumentException("RTOnlineDeviceNode: неизвестный тип стационарного прибора.");
            }

            foreach (RTPointNode rtpoint in rtpoints)
            {
                foreach (RTVibroChannelNode channel in rtpoint.Channels)
                {
                    if (channel.CanRequestData)
                    {
                        // Contains is a linear check that drops a channel shared by several
                        // points. Channels keep the order in which they were first met.
                        if (!ChannelList.Contains((UInt16)(channel.ChannelNdx + 1)))
                        {
                            ChannelList.Add((UInt16)(channel.ChannelNdx + 1));
                        }
                    }
                }
            }

            return ChannelList;
        }

        /// <summary>
        /// One orbit is requested for all channels collected by CreateChannelList and then stored
        /// once for each point. It fails without any request when the point is null or the device
        /// is not Connected.
        /// </summary>
        internal bool UpdateOrbitData(RTPointNode RTPoint)
        {
            if ((RTPoint == null) || !this.ConnectionState.Equals(RTOnlineDeviceConnectionStates.Connected))
            {
                return false;
            }

            List<RTPointNode> rtpoints = null;

            List<UInt16>    ChannelList = CreateChannelList(RTPoint, out rtpoints);
            OrbitDO         orbit       = GetOrbit(ChannelList);
            OrbitDataItem   data;


            // A null reply leaves every point's list unchanged.
            if (orbit == null)
            {
                return false;
            }
            foreach (RTPointNode rtpoint in rtpoints)
            {
                // Every point gets its own item built from the same orbit together with that
                // point's own Orbits.
                data = new OrbitDataItem(orbit, rtpoint.Orbits);
                if (!m_MachineOrbitDataStorage.ContainsKey(rtpoint.PointNode.LocalGuid))
                {
                    m_MachineOrbitDataStorage.Add(rtpoint.PointNode.LocalGuid, new LinkedList<OrbitDataItem>());
                }
                // Old items are removed from the tail until there is room, then the new item goes
                // to the head. With m_DataCacheSize 3 and three items stored, the oldest is
                // dropped and three remain, newest first.
                while (m_MachineOrbitDataStorage[rtpoint.PointNode.LocalGuid].Count >= m_DataCacheSize)
                {
                    m_MachineOrbitDataStorage[rtpoint.PointNode.LocalGuid].RemoveLast();
                }
                m_MachineOrbitDataStorage[rtpoint.PointNode.LocalGuid].AddFirst(data);
            }
            
            return true;
        }

        /// <summary>
        /// This method works only for a connected stationary device, so CreateChannelList always
        /// takes the stationary branch here. The result goes to the device orbit storage, keyed
        /// with the file metadata, rather than to the per-point lists.
        /// </summary>
        internal bool UpdateInspectionDataCurrentSeance(RTPointNode RTPoint, DeviceFileMetaDataDO dfMetaData)
        {
            if ((RTPoint == null) 
                || !this.ConnectionState.Equals(RTOnlineDeviceConnectionStates.Connected)
                || m_DeviceNode.DeviceGroup != DeviceGroups.Stationary)
            {
                return false;
            }

            List<RTPointNode> rtpoints = null;
            List<UInt16> ChannelList = CreateChannelList(RTPoint, out rtpoints);
            OrbitDO orbit = GetInspectionFromCurrentSeance(dfMetaData, ChannelList);
            if (orbit == null)
            {
                return false;
            }
            this.m_OrbitsFromDeviceStorage.AddInspection(dfMetaData, orbit);
            return true;
        }

        internal LinkedList<TrendFamilyDataItem> TrendFamilyDataStorage
        {
            get
            {
                // The returned reference is the live list. LoadTrendData swaps in a new list
                // object, so a reference taken earlier no longer sees later changes.
                return m_TrendFamilyDataStorage;
            }
        }

        //
        // Событие подключения прибора. На вход функции в config
        // передается экземпляр Exception, в случае неудачи, либо 
        // экземпляр DeviceConfiguration_DO в случае успешного получения
        // конфигурации - модель и параметры соединения.
        //
        internal void OnConnected(object config)
        {
            // Per-connection state is reset first, so a failed attempt or an unrecognised argument
            // still clears the previous configuration, error and cached orbits.
            m_ParamsED = DefaultParamsED;
            m_DeviceConfig = null;
            m_ConfigCompleate = true;
            m_ConnectionError = null;
            m_OrbitsFromDeviceStorage.Clear();

            // On success the configuration is parsed and compared with the channels before the
            // state becomes Connected. Handlers of ConnectionStateChanged therefore already see
            // m_DeviceConfig and m_ConfigCompleate.
            if (config is DeviceConfiguration_DO)
            {
                DeviceConfiguration_DO configuration = config as DeviceConfiguration_DO;
                DeviceConfigParser parser = new DeviceConfigParser(m_DeviceNode.DeviceProperties.Identifier, configuration.DeviceConfigurationData);

                m_DeviceConfig = parser.DeviceConfig;
                // LoadAndCompareConfig reads m_DeviceConfig, so it must run after the assignment
                // above.
                m_ConfigCompleate = LoadAndCompareConfig();
                this.ConnectionState = RTOnlineDeviceConnectionStates.Connected;
            }
            else if (config is Exception)
            {
                // The error is stored before the state changes, so ConnectionError is available to
                // handlers of the Inoperable transition.
                m_ConnectionError = config as Exception;
                this.ConnectionState = RTOnlineDeviceConnectionStates.Inoperable;
            }
        }

        //
        // Событие отключения прибора
        //
        internal void OnDisconnected()
        {
            // Setting the state first destroys the periodic metadata command and raises
            // ConnectionStateChanged before the fields below are reset.
            this.ConnectionState = RTOnlineDeviceConnectionStates.Disconnected;
            OnParamsEDChanged(DefaultParamsED);
            // The device model stored in each channel node is removed; OnConnected later reloads
            // it through LoadAndCompareConfig.
            ClearChannelsDeviceConfig();
            m_DeviceConfig = null;
            m_ConfigCompleate = true;
            m_ConnectionError = null;
            // The regime is reset on the field directly, so no RegimeStateChanged event is raised
            // and no trace line is written.
            m_RegimeState = RTOnlineDeviceRegimeStates.Undefined;
            m_OrbitsFromDeviceStorage.Clear();
     }

        //
        // Событие изменения дополнительных параметров блока
        //
        internal void OnParamsEDChanged(ParamsED_DO paramsED)
        {
            // Parameter updates are ignored while Disconnected, so a late update cannot bring a
            // disconnected device back to Connected.
            if (this.ConnectionState == RTOnlineDeviceConnectionStates.Disconnected)
            {
                return;
            }

            m_ParamsED = paramsED;

            // A non-null update means the device answered, so it is marked Connected. A null
            // update marks it Inoperable and falls back to the shared default, so the DeviceRegime
            // read below has an object to read from.
            if (m_ParamsED != null)
            {
                this.ConnectionState = RTOnlineDeviceConnectionStates.Connected;
            }
            else
            {
                this.ConnectionState = RTOnlineDeviceConnectionStates.Inoperable;
                m_ParamsED = DefaultParamsED;
            }

            // Going through the property means regime changes are traced, clear the orbit cache
            // and raise RegimeStateChanged.
            this.RegimeState = m_ParamsED.DeviceRegime;

            if (ParamsEDChanged != null)
            {
                ParamsEDChanged(this, new RTParamsEDArgs(m_ParamsED));
            }
        }

        // Событие обновления данных на тренде
        internal event EventHandler<RTTrendFamilyDataArgs> TrendFamilyDataChanged;

        //
        // Сохраняет данные тренда в поток
        //
        private void SerializeTrendData(Stream stream)
        {
            // BinaryFormatter writes the whole linked list, so TrendFamilyDataItem and everything
            // it references must be serializable.
            IFormatter serial = new BinaryFormatter();
            serial.Serialize(stream, m_TrendFamilyDataStorage);
        }

        //
        // Загружает данные тренда из потока
        //
        private void DeserializeTrendData(Stream stream)
        {
            IFormatter serial = new BinaryFormatter();
            // The stream must hold a LinkedList of TrendFamilyDataItem; otherwise the cast throws.
            m_TrendFamilyDataStorage = (LinkedList<TrendFamilyDataItem>)serial.Deserialize(stream);
        }

        //
        // Создает виброканалы блока
        //
        private void CreateVibrochannels(RefTableUnits refTableUnits)
        {
            ChannelNode[] vibroChannels = m_DeviceNode.ModelDevice.VibroChannels;

            for (int i = 0; i < vibroChannels.Length; ++i)
            {
                // The position i is passed as the channel's index; LoadAndCompareVibroConfig later
                // looks up the received configuration by ChannelNdx.
                m_VibroChannels[i] = new RTVibroChannelNode(i, vibroChannels[i], refTableUnits);
            }
        }

        //
        // Создает тахоканалы блока
        //
        private void CreateTachochannels(RefTableUnits refTableUnits)
        {
            TachoChannelNode[] tachoChannels = m_DeviceNode.ModelDevice.TachoChannels;

            for (int i = 0; i < tachoChannels.Length; ++i)
            {
                // Tacho channels are built in the same way, with the position passed as the index.
                m_TachoChannels[i] = new RTTachoChannelNode(i, tachoChannels[i], refTableUnits);
            }
        }

        public void CreateCommandForGetDeviceFileMetaData()
        {
            // Nothing happens without a dispatcher, or while a command is already registered, so
            // repeated Connected transitions do not create duplicate operations.
            if (this.RTClientDispatcher == null)
            {
                return;
            }
            if (m_GetDeviceFileMetaDataCommand != null)
            {
                return;
            }
            m_GetDeviceFileMetaDataCommand = FactoryCommand();
            this.RTClientDispatcher.CreateOrModifyOperation(m_GetDeviceFileMetaDataCommand);
            // Removing the handler before adding it keeps at most one OnPeriodicResult
            // subscription for this node on the dispatcher.
            this.RTClientDispatcher.OnResultsReceived-= new EventHandler<RealTimeClientDispatcher.ValidResultKeysEventArgs>(OnPeriodicResult);
            this.RTClientDispatcher.OnResultsReceived += new EventHandler<RealTimeClientDispatcher.ValidResultKeysEventArgs>(OnPeriodicResult);
        }
        public void DestroyCommandForGetDeviceFileMetaData()
        {
            if (this.RTClientDispatcher == null)
            {
                return;
            }
            if (m_GetDeviceFileMetaDataCommand == null)
            {
                return;
            }
            // The handler is detached before the destroy request is sent, so no result is
            // processed for a command that is being removed.
            this.RTClientDispatcher.OnResultsReceived -= new EventHandler<RealTimeClientDispatcher.ValidResultKeysEventArgs>(OnPeriodicResult);
            // A copy of the command is marked DestroyOperation and sent to the dispatcher, which
            // removes the running operation.
            PeriodicCommandDO c = PeriodicCommandDO.CreateNewCommandFrom(m_GetDeviceFileMetaDataCommand);
            c.OperationStatus = PeriodicCommandDO.OperationStatuses.DestroyOperation;
            this.RTClientDispatcher.CreateOrModifyOperation(c);
            // Clearing the field lets a later CreateCommandForGetDeviceFileMetaData register a
            // fresh command.
            m_GetDeviceFileMetaDataCommand = null;
        }

        /// Регулярная команда на получение списка МД-файлов. (периодическая проверка)
        void OnPeriodicResult(object sender, RealTimeClientDispatcher.ValidResultKeysEventArgs e)
        {
            
            // Each early return leaves the orbit storage untouched. This covers a missing key set,
            // a key set without this node's operation, a sender that is not a dispatcher, a
            // missing result, and a result that is not a sequence of file metadata.
            if (e.KeysOFCommandWithResult == null)
            {
                return;
            }

            // The event carries a set of operation keys, and handling goes on only when this
            // node's operation is among them.
            if (!e.KeysOFCommandWithResult.Contains(m_GetDeviceFileMetaDataCommand.OperationID))
            {
                return;
            }
            RealTimeClientDispatcher rtClient = sender as RealTimeClientDispatcher;
            if (rtClient == null)
            {
                return;
            }


            PeriodicCommandDO.PeriodicResultDO rslt = rtClient.GetResultFor(m_GetDeviceFileMetaDataCommand.OperationID);
            if (rslt == null)
            {
                return;
            }
            IEnumerable<DeviceFileMetaDataDO> deviceFileMetaDataItemListSource = rslt.Result as IEnumerable<DeviceFileMetaDataDO>;

            if (deviceFileMetaDataItemListSource == null)
            {
                return;
            }
            // The metadata list is passed to the orbit storage, which is cleared again on regime
            // and connection changes.
            m_OrbitsFromDeviceStorage.AddRegionDeviceFileMetaData(deviceFileMetaDataItemListSource);
        }
        // Фабрика регулярной команды
        PeriodicCommandDO FactoryCommand()
        {
            // The command starts with the CreateOperation status;
            // DestroyCommandForGetDeviceFileMetaData later sends a copy marked DestroyOperation
            // under the same command identity.
            PeriodicCommandDO ret = new PeriodicCommandDO(PeriodicCommandDO.OperationTypes.GetDeviceFileMetaData);
            ret.OperationStatus = PeriodicCommandDO.OperationStatuses.CreateOperation;
            ret.IterationCount = -1;
            ret.ExecutingPeriod = 3000;
            List<SeanceDescriptionDO.InspectionDataTypes> types = new List<SeanceDescriptionDO.InspectionDataTypes>();
            types.Add(SeanceDescriptionDO.InspectionDataTypes.Inspection);
            // The query asks only for inspection (wave buffer) files of the session that belongs to this device
            // and the parent machine's system.
            DeviceFileMetaDataQueryDO data = new DeviceFileMetaDataQueryDO(types, this.DeviceNode.DeviceProperties.Identifier, m_ParentMachine.GetSystemIdForSeance());
            ret.OperationData = data;
            return ret;
        }
        /// <summary>
        /// The default is created once and shared by every node, so m_ParamsED in many nodes can
        /// refer to the same object.
        /// </summary>
        private static ParamsED_DO DefaultParamsED
        {
            get 
            {
                if (s_DefaultParamsED == null)
                {
                    s_DefaultParamsED = new ParamsED_DO();
                }
                return s_DefaultParamsED; 
            }
        }
        public RTMachineNode ParentMachine
        {
            // The parent machine supplies the system id for session queries and the point list
            // used by CreateChannelList.
            get { return m_ParentMachine; }
        }

        //
        // Загружает и сравнивает конфигурацию прибора
        //
        private bool LoadAndCompareConfig()
        {
            // Both comparisons are run before the results are combined, so tacho channels receive
            // their configuration even when the vibro comparison fails.
            bool configurationOk = LoadAndCompareVibroConfig();
            bool tachoConfigurationOk = LoadAndCompareTachoConfig();

            return (configurationOk && tachoConfigurationOk);
        }

        //
        // Загружает и сравнивает виброканалы
        //
        private bool LoadAndCompareVibroConfig()
        {
            // Each channel receives its configuration, or null when the index is missing, because
            // TryGetValue sets the default. The loop does not stop at the first mismatch. For
            // example, with channels 0 to 2 and a mismatch on channel 1, the result is false but
            // channel 2 is still assigned.
            bool configurationOk = true;

            foreach (RTVibroChannelNode channel in m_VibroChannels)
            {
                VibroChannelDO receivedConfig;
                // Received channels are keyed by an unsigned index, so the node's ChannelNdx is
                // cast to uint for the lookup.
                m_DeviceConfig.Model.VibroChannels.TryGetValue((uint)channel.ChannelNdx, out receivedConfig);

                channel.DeviceNode = receivedConfig;

                if (configurationOk)
                {
                    configurationOk = channel.ConfigDiffs == RTConfigDiffs.Compleate;
                }
            }
            return configurationOk;
        }

        // 
        // Загружает и сравнивает тахоканалы
        //
        private bool LoadAndCompareTachoConfig()
        {
            // Same rule as for vibro channels: every tacho channel is assigned, and only the first
            // mismatch decides the result.
            bool configurationOk = true;

            foreach (RTTachoChannelNode channel in m_TachoChannels)
            {
                TachoChannelDO receivedConfig;
                m_DeviceConfig.Model.TachoChannels.TryGetValue((uint)channel.ChannelNdx, out receivedConfig);

                channel.DeviceNode = receivedConfig;

                if (configurationOk)
                {
                    configurationOk = channel.ConfigDiffs == RTConfigDiffs.Compleate;
                }
            }
            return configurationOk;
        }

        /// <summary>
        /// Стирает модель блока в каналах на точках.
        /// </summary>
        private void ClearChannelsDeviceConfig()
        {
            // Each vibro and tacho channel drops the model received from the device.
            foreach (RTVibroChannelNode vibroChannel in m_VibroChannels)
            {
                vibroChannel.RemoveDeviceConfig();
            }

            foreach (RTTachoChannelNode tachoChannel in m_TachoChannels)
            {
                tachoChannel.RemoveDeviceConfig();
            }
        }

        private void OnConnectionStateChanged(RTOnlineDeviceConnectionStates state)
        {
            // Only Connected keeps the periodic metadata command running; every other state
            // removes it. This is done before external handlers run.
            switch (state)
            {
                case RTOnlineDeviceConnectionStates.Connected:
                    CreateCommandForGetDeviceFileMetaData();
                    break;
                case RTOnlineDeviceConnectionStates.Disconnected:
                case RTOnlineDeviceConnectionStates.Inoperable:
                default:
                    DestroyCommandForGetDeviceFileMetaData();
                    break;
            }

            if (ConnectionStateChanged != null)
            {
                ConnectionStateChanged(this, new RTDeviceConnectionStateArgs(state));
            }
        }

        private void OnRegimeStateChanged(RTOnlineDeviceRegimeStates state)
        {
            // Running clears the orbit cache and stores the key of the session now executing,
            // fetched from the controller. Stopped and Error only clear the cache, and any other
            // value leaves it as it is.
            switch (state)
            {
                case RTOnlineDeviceRegimeStates.Stopped:
                    this.m_OrbitsFromDeviceStorage.Clear();
                    break;
                case RTOnlineDeviceRegimeStates.Running:
                    this.m_OrbitsFromDeviceStorage.Clear();
                    this.m_OrbitsFromDeviceStorage.StoreCurrentSeanceKey(this.GetCurrentSeanceDescription().SeanceKey);
                    break;
                
                case RTOnlineDeviceRegimeStates.Error:
                    this.m_OrbitsFromDeviceStorage.Clear();
                    break;
            }
            if (RegimeStateChanged != null)
            {
                RegimeStateChanged(this, new RTDeviceRegimeStateArgs(state));
            }
        }


        /// <summary>
        /// A null input is ignored. Since m_TrendDataCacheSize is 1, the list is emptied before the
        /// new item is added, so it holds only the latest entry, and the event carries that item.
        /// </summary>
        private void AddTrendDataToStorage(DeviceTrendFamilyDO data)
        {
            if (data == null)
            {
                return;
            }

            TrendFamilyDataItem item = new TrendFamilyDataItem(data);

            while (m_TrendFamilyDataStorage.Count >= m_TrendDataCacheSize)
            {
                m_TrendFamilyDataStorage.RemoveLast();
            }

            m_TrendFamilyDataStorage.AddFirst(item);

            if (TrendFamilyDataChanged != null)
            {
                TrendFamilyDataChanged(this, new RTTrendFamilyDataArgs(item));
            }
        }

        //
        // Внутренний класс - парсер конфигурации соединения устройства
        //
        sealed private class DeviceConfigParser
        {
            // Конфигурация устройства
            private RTOnlineDevice_DO m_DeviceConfig;

            //
            // Конструктор
            //
            public DeviceConfigParser(Guid deviceId, string deviceConfig)
            {
                // Parsing runs in the constructor, so DeviceConfig is ready as soon as the object
                // exists.
                LoadConfig(deviceId, deviceConfig);
            }

            //
            // Возвращает конфигурацию устройства 
            //
            public RTOnlineDevice_DO DeviceConfig
            {
                get
                {
                    return m_DeviceConfig;
                }
            }

            // 
            // Загружает конфигурацию устройства
            //
            private void LoadConfig(Guid deviceId, string deviceConfig)
            {
                // Properties are loaded under the identifier of the node on the server, then the
                // model is loaded, and both are combined into one configuration object.
                RTOnlineDevice_DO onlineDevice = new RTOnlineDevice_DO();
                DeviceConfigXMLParser parser = new DeviceConfigXMLParser(deviceConfig);

                onlineDevice.Properties = parser.LoadDeviceProperties(deviceId);
                onlineDevice.Model = parser.LoadDeviceModel();

                m_DeviceConfig = onlineDevice;
            }
        }

        private readonly OnlineDeviceNode m_DeviceNode;
        /// <summary>
        /// Not readonly because the finalizer clears it.
        /// </summary>
        private RTMachineNode m_ParentMachine;
        private readonly RealTimeDataController m_RTController;

        private readonly RTVibroChannelNode[] m_VibroChannels;
        private readonly RTTachoChannelNode[] m_TachoChannels;

        private RTOnlineDeviceConnectionStates m_ConnectionState;
        private RTOnlineDevice_DO m_DeviceConfig;

        private Exception m_ConnectionError;

        // Дополнительные параметры состояния прибора
        private ParamsED_DO m_ParamsED = DefaultParamsED;
        private static ParamsED_DO s_DefaultParamsED;

        // Состояние блока
        private RTOnlineDeviceRegimeStates m_RegimeState = RTOnlineDeviceRegimeStates.Undefined;

        // Значение, характеризующее актуальность модели прибора и его конфигурации в БД на сервере
        private bool m_ConfigCompleate;

        // Признак правильности данных соединения: name ip-address порт ftp порт и тд.
        private bool? m_ConnectionConfigurationIsOK = null;

        // Данные для тренда
        private LinkedList<TrendFamilyDataItem> m_TrendFamilyDataStorage = new LinkedList<TrendFamilyDataItem>();
        /// <summary>
        /// Keyed by the point's LocalGuid. UpdateOrbitData caps each list at m_DataCacheSize, but
        /// SetOrbitDataStorage stores whatever list it is given.
        /// </summary>
        private readonly Dictionary<Guid, LinkedList<OrbitDataItem>> m_MachineOrbitDataStorage = new Dictionary<Guid, LinkedList<OrbitDataItem>>();

        // Файл кэша тренда от прибора
        private string m_TrendFamilyDataCacheFileName;

        // Кэшированные данные о орбитах полученные от прибора.
        private readonly Cashe_OrbitDataFromDevice m_OrbitsFromDeviceStorage;

        /// <summary>
        /// Set once in the constructor and used only to trim the per-point orbit lists.
        /// </summary>
        private readonly int m_DataCacheSize;

        /// <summary>
        /// Non-null exactly while this node has a periodic metadata command registered with the
        /// dispatcher.
        /// </summary>
        private PeriodicCommandDO m_GetDeviceFileMetaDataCommand = null;
    }

    //
    // Аргументы события изменения состояния устройства
    //
    public sealed class RTDeviceConnectionStateArgs : EventArgs
    {
        // Состояние
        private readonly RTOnlineDeviceConnectionStates m_State;

        //
        // Конструктор
        //
        public RTDeviceConnectionStateArgs(RTOnlineDeviceConnectionStates state)
        {
            // The state is captured when the event is raised, so handlers see the value that
            // caused it even if the node changes again.
            m_State = state;     
        }

        //
        // Возвращает состояние
        //
        public RTOnlineDeviceConnectionStates ConnectionState
        {
            get 
            {
                return m_State; 
            }
        }
    }

    //
    // Аргументы события изменения состояния блока
    //
    public sealed class RTDeviceRegimeStateArgs : EventArgs
    {
        // Состояние
        private readonly RTOnlineDeviceRegimeStates m_state;

        //
        // Конструктор
        //
        public RTDeviceRegimeStateArgs(RTOnlineDeviceRegimeStates state)
        {
            // Holds the regime that triggered the event, independent of later changes to the node.
            m_state = state;     
        }

        //
        // Возвращает состояние блока
        //
        public RTOnlineDeviceRegimeStates regimeState
        {
            get
            {
                return m_state;
            }
        }
    }
}
