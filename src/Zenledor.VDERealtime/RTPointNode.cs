/*
 * Wraps one measurement point of a machine for real-time work. It pairs the point's model channels
 * with runtime channel objects and, when an online device is attached, with that device's orbit
 * and trend data. The device-aware constructor links existing runtime channels, groups
 * synchronised channels into orbits and indexes the device's tachometer channels by channel
 * number. Orbit and trend requests go through the device and the real-time controller, and device
 * trend notifications are re-raised from this object. Shaft centre-line support checks for a slide
 * bearing with a linked rotation, registers a filter with the controller, then caches and
 * re-raises matching records until EndShaftCLParamsEDPolling unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;

using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;
using Zenledor.DomainObjects;

namespace Zenledor.VDERealtime
{
    public class RTPointNode
    {
        /// <summary>
        /// Occurs when channel signal data changed
        /// </summary>
        public event System.EventHandler<RTSignalsDataArgs> OrbitDataChanged;

        /// <summary>
        /// Occurs when trend data changed
        /// </summary>
        public event System.EventHandler<RTTrendFamilyDataArgs> TrendFamilyDataChanged;

        // ======================================================= Data

        private readonly Zenledor.VDEHModel.PointNode m_PointNode;
        /// <summary>
        /// Display text built once in the constructor from the point number, the trimmed suffix and
        /// the trimmed name, e.g. number 3, suffix " A " and name "Inlet" give "3 A (Inlet)";
        /// ToString returns it.
        /// </summary>
        private readonly string m_PointName;

        /// <summary>
        /// Runtime channels that report Mapped, keyed by the model channel's identifier; only
        /// LinkChannels fills it, so it stays empty for a point built without a device.
        /// </summary>
        private readonly Dictionary<Guid, RTVibroChannelNode> m_MappedChannels = new Dictionary<Guid, RTVibroChannelNode>();

        private readonly RTMachineNode m_ParentMachine;

        /// <summary>
        /// Null when the point is built with the constructor that takes no device; Mapped,
        /// CanRequestData and most data accessors test it before use.
        /// </summary>
        private readonly RTOnlineDeviceNode m_Device;

        /// <summary>
        /// One slot per model channel in model order: slot 0 holds model channel 1, because the
        /// model collection is read from index 1 upward.
        /// </summary>
        private readonly RTVibroChannelNode[] m_Channels;

        /// <summary>
        /// Orbits built by LinkChannels from channels that share a SyncroId; the Orbits property
        /// hands out a copy as an array.
        /// </summary>
        private readonly List<RTOrbitNode> m_Orbits = new List<RTOrbitNode>();

        /// <summary>
        /// Maps a device tachometer channel index to the point that owns that channel's program
        /// node; MapTachoPoints rebuilds it and GetTachoChannelIndexForShaftCL searches it.
        /// </summary>
        private readonly Dictionary<UInt16, Zenledor.VDEHModel.PointNode> m_TachoMapping = new Dictionary<UInt16, Zenledor.VDEHModel.PointNode>();

        /// <summary>
        /// signals not being checked by unchecking tree-item in tree control.
        /// </summary>
        private List<int> m_UncheckedTrendHashes = new List<int>();

        /// <summary>
        /// Every trend request and every shaft centre-line filter request goes through this
        /// controller.
        /// </summary>
        private Zenledor.VDEAppControllers.RealTimeDataController m_rtController = null;

        // ShaftCL

        private bool m_IsValidShaftCLData = true;
        /// <summary>
        /// Raised from OnDevicesParamsEDChanged with the controller as sender, at most once per
        /// notification.
        /// </summary>
        public event EventHandler<ParamsEDShaftCLArgs> ParamsEDShaftCLChanged;
        /// <summary>
        /// Created lazily by BeginShaftCLParamsEDPolling or ResetShaftCLCache and not replaced
        /// afterwards; GetShaftCLDOfromCache needs it to exist.
        /// </summary>
        private ShaftCLCache m_ShaftCLCache = null;

        // ======================================================= Properties
        public Zenledor.VDEHModel.PointNode PointNode
        {
            get
            {
                return m_PointNode;
            }
        }

        public RTVibroChannelNode[] Channels
        {
            get
            {
                return m_Channels;
            }
        }

        public Dictionary<Guid, RTVibroChannelNode> MappedChannels
        {
            get
            {
                return m_MappedChannels;
            }
        }

        /// <summary>
        /// Returns a new array on each read, so callers cannot change the internal orbit list
        /// through it.
        /// </summary>
        public RTOrbitNode[] Orbits
        {
            get
            {
                return m_Orbits.ToArray();
            }
        }

        public RTOnlineDeviceNode Device
        {
            get
            {
                return m_Device;
            }
        }

        /// <summary>
        /// Индикатор маппинга точки в онлайн-устройство
        /// </summary>
        public bool Mapped
        {
            get
            {
                return m_Device != null;
            }
        }

        /// <summary>
        /// Parent machine node
        /// </summary>
        public RTMachineNode ParentMachine
        {
            get
            {
                return m_ParentMachine;
            }
        }

        public Dictionary<UInt16, Zenledor.VDEHModel.PointNode> TachoMapping
        {
            get
            {
                return m_TachoMapping;
            }
        }

        public bool CanRequestData
        {
            get
            {
                if (!Mapped)
                    return false;

                // A device that is attached but not in the Connected state gives false.
                return m_Device.ConnectionState == RTOnlineDeviceConnectionStates.Connected;
            }
        }

        public bool Configured
        {
            get
            {
                // True only when every channel slot is mapped, e.g. 2 model channels with 2
                // entries in MappedChannels; a point built without a device has 0 mapped entries
                // and is unconfigured unless it has no channels.
                return MappedChannels.Count == Channels.Length;
            }
        }
        
        /// <summary>
        /// Определяет - находится ли точка в состоянии диагностики.
        /// </summary>
        /// <remarks>
        /// Под диагностикой понимаем состояние при котором хотя бы один канал
        /// сконфигурирован неправильно.
        /// </remarks>
        public bool WarningState
        {
            get
            {
                // A point that cannot request data never reports a warning, even when a channel's
                // configuration is wrong.
                if (!this.CanRequestData)
                    return false;

                foreach (KeyValuePair<Guid, RTVibroChannelNode> item in this.MappedChannels)
                    if (item.Value.WrongConfig)
                        return true;

                return false;
            }
        }

        /// <summary>
        /// Gets or sets selection
        /// </summary>
        public List<int> UncheckedTrendHashes
        {
            get
            {
                return m_UncheckedTrendHashes;
            }
            set
            {
                m_UncheckedTrendHashes = value;
            }
        }

        public bool Updatable
        {
            get
            {
                // Stays true unless some mapped channel cannot request data; with no mapped
                // channels the loop never runs and the result is true.
                bool result = true;

                foreach (KeyValuePair<Guid, RTVibroChannelNode> pair in this.MappedChannels)
                {
                    if (!pair.Value.CanRequestData)
                    {
                        result = false;
                        break;
                    }
                }

                return result;
            }
        }

        public System.Collections.Generic.LinkedList<OrbitDataItem> OrbitDataStorage
        {
            get
            {
                // An unmapped point gets a fresh empty list rather than null, while
                // TrendFamilyDataStorage returns null in the same case.
                if (!this.Mapped)
                    return new LinkedList<OrbitDataItem>();

                // The device keeps orbit data per point, keyed by the point's LocalGuid read
                // through its StructNode base.
                return this.m_Device.GetOrbitDataStorage(((Zenledor.VDEHModel.StructNode)this.m_PointNode).LocalGuid);
            }
        }

        public LinkedList<TrendFamilyDataItem> TrendFamilyDataStorage
        {
            get
            {
                // This is the device's own list, shared by every point on the same device, not a
                // per-point list.
                if (this.Mapped)
                    return m_Device.TrendFamilyDataStorage;
                else
                    return null;
            }
        }

        // ======================================================= Methods
        #region Constructors

        /// <summary>
        /// Создание однонодового дерева.
        /// </summary>
        /// <param name="pointNode">Контрольная точка, для которой будет создана модель (начало поддерева).</param>
        public RTPointNode(Zenledor.VDEHModel.PointNode pointNode, RTMachineNode parentMachine,
            Zenledor.VDEFacade.RefTableUnits refTableUnits,
            Zenledor.VDEAppControllers.RealTimeDataController rtController)
        {
            this.m_PointNode = pointNode;
            this.m_ParentMachine = parentMachine;
            m_PointName = String.Format("{0} {1} ({2})",
                    m_PointNode.Properties.Number,
                    m_PointNode.ModelPoint.MPointProperties.Suffix.Trim(),
                    m_PointNode.ModelPoint.MPointProperties.Name.Trim());

            // The array is sized before CreateChannels runs, because CreateChannels writes into it
            // by index and does not allocate it.
            this.m_Channels = new RTVibroChannelNode[m_PointNode.ModelPoint.Channels.Count];
            this.CreateChannels(refTableUnits);

            this.m_rtController = rtController;
        }

        public RTPointNode(Zenledor.VDEHModel.PointNode pointNode, RTMachineNode parentMachine,
            RTOnlineDeviceNode device, Dictionary<Guid, RTVibroChannelNode> linkedChannels,
            Zenledor.VDEFacade.RefTableUnits refTableUnits,
            Zenledor.VDEAppControllers.RealTimeDataController rtController)
            : this(pointNode, parentMachine, refTableUnits, rtController)
        {
            // The device must be set before MapTachoPoints runs, since that method leaves the
            // mapping empty when m_Device is null.
            m_Device = device;
            // Replaces the unlinked channels made by the chained constructor with linked ones
            // where available, and fills MappedChannels and the orbit list.
            this.LinkChannels(linkedChannels, refTableUnits);
            this.MapTachoPoints();
            // Device trend notifications are forwarded through OnTrendFamilyDataChanged; the
            // finalizer removes this subscription.
            this.m_Device.TrendFamilyDataChanged += OnTrendFamilyDataChanged;
        }

        /// <summary>
        /// Detaches from the device event; only the device-aware constructor subscribes, and
        /// m_Device stays null for the other constructor.
        /// </summary>
        ~RTPointNode()
        {
            if (m_Device != null)
                m_Device.TrendFamilyDataChanged -= OnTrendFamilyDataChanged;
        }
        #endregion

        public override string ToString()
        {
            return this.m_PointName;
        }

        /// <summary>
        /// Asks the device to refresh orbit data for this point and raises OrbitDataChanged only
        /// when the device reports a change, passing the first item of this point's orbit storage.
        /// </summary>
        public void UpdateOrbitData()
        {
            if (!Mapped)
                return;

            if (!m_Device.UpdateOrbitData(this))
                return;

            System.EventHandler<RTSignalsDataArgs> evt =
               this.OrbitDataChanged;
            if (evt != null)
            {
                evt(this, new RTSignalsDataArgs(this.OrbitDataStorage.First.Value));
            }
        }

        /// <summary>
        /// For every point of this point's machine element, collects the distinct devices the
        /// runtime points use and the points that are not updatable. It then requests trends from
        /// the controller and has this point's device rebuild its trend family.
        /// </summary>
        public void UpdateTrendData()
        {
            if (!CanRequestData)
                return;

            List<Guid> devicesList = new List<Guid>();

            MachineModelElementNode mmeNode = this.m_PointNode.ParentMachineElement;
            List<Guid> notUpdatablePoints = new List<Guid>();

            foreach (PointNode node in mmeNode.Points.PointNodes)
            {
                foreach (RTPointNode idxPoint in m_ParentMachine.MachinePoints.Values)
                {
                    // Model points are matched to runtime points by identifier, and the break
                    // stops at the first match.
                    if (idxPoint.m_PointNode.Identifier == node.Identifier)
                    {
                        //if device not null and not already registered in device list
                        if (idxPoint.Device != null && !devicesList.Contains(idxPoint.Device.DeviceNode.Identifier))
                        {
                            devicesList.Add(idxPoint.Device.DeviceNode.Identifier);
                        }

                        // A point with a mapped channel that cannot request data is passed to the
                        // controller as not updatable.
                        if (!idxPoint.Updatable)
                        {
                            notUpdatablePoints.Add(idxPoint.PointNode.Identifier);
                        }
                        break;
                    }
                }
            }//foreach (PointNode node in mmeNode.Points.PointNodes)

            // Example: the machine has 2 online devices and the element's points use only 1 of
            // them, so 2 == 1 is false and the request below uses the grandparent element's
            // identifier instead of the machine's.
            bool allEdsUpdatable = m_ParentMachine.MachineNode.OnlineDevices.Count == devicesList.Count;


            if (allEdsUpdatable)
            {//получить от своего ED-шника все тренды для данного типа измерения

                m_rtController.GetTrend(devicesList,
                                        m_ParentMachine.MachineNode.Identifier,
                                        allEdsUpdatable,
                                        notUpdatablePoints);
            }
            else
            {//получить от чужих ED-шников тренды для данного типа измерения

                m_rtController.GetTrend(devicesList,
                                        m_PointNode.ParentMachineElement.ParentMachineElement.Identifier,
                                        allEdsUpdatable,
                                        notUpdatablePoints);
            }

            // Runs after the controller request whichever branch was taken.
            m_Device.UpdateTrendFamily();
        }

        /// <summary>
        /// Setting the storage to null drops this point's orbit data from the device; an unmapped
        /// point has nothing to clear.
        /// </summary>
        public void ClearOrbitData()
        {
            if (Mapped)
                m_Device.SetOrbitDataStorage(((Zenledor.VDEHModel.StructNode)m_PointNode).LocalGuid, null);
        }

        /// <summary>
        /// Writes the device's orbit list for this point with BinaryFormatter; DeserializeOrbitData
        /// reads the same shape back, so the stream must hold a LinkedList of OrbitDataItem.
        /// </summary>
        internal void SerializeOrbitData(System.IO.Stream stream)
        {
            if (!Mapped)
                return;

            System.Runtime.Serialization.IFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, m_Device.GetOrbitDataStorage(((Zenledor.VDEHModel.StructNode)m_PointNode).LocalGuid));
        }

        /// <summary>
        /// Replaces this point's orbit storage on the device with the list read from the stream;
        /// the cast throws InvalidCastException if the stream held another type.
        /// </summary>
        internal void DeserializeOrbitData(System.IO.Stream stream)
        {
            if (!Mapped)
                return;

            System.Runtime.Serialization.IFormatter formatter = new BinaryFormatter();
            m_Device.SetOrbitDataStorage(((Zenledor.VDEHModel.StructNode)m_PointNode).LocalGuid,
                            (System.Collections.Generic.LinkedList<OrbitDataItem>)formatter.Deserialize(stream));
        }

        /// <summary>
        /// Re-raises the device's event with the device as sender, copying the delegate first so an
        /// unsubscribe on another thread cannot null it between the check and the call.
        /// </summary>
        void OnTrendFamilyDataChanged(object sender, RTTrendFamilyDataArgs e)
        {
            System.EventHandler<RTTrendFamilyDataArgs> temporary =
                this.TrendFamilyDataChanged;
            if (temporary != null)
            {
                temporary(sender, e);
            }
        }

        /// <summary>
        /// Creates an unlinked runtime channel for each model channel; the model collection is read
        /// with indexes 1 to Count, so model channel i lands in slot i - 1.
        /// </summary>
        private void CreateChannels(Zenledor.VDEFacade.RefTableUnits refTableUnits)
        {
            Zenledor.VDEHModel.ChannelsNode channels = this.m_PointNode.ModelPoint.Channels;

            for (int i = 1; i <= channels.Count; i++)
            {
                VibroChannelNode vChannelNode = channels[i] as VibroChannelNode;
                RTVibroChannelNode chnl = new RTVibroChannelNode(vChannelNode, refTableUnits);
                chnl.ParentPoint = this;
                //add to channel list
                m_Channels[i - 1] = chnl;
            }
        }

        /// <summary>
        /// Rebuilds the channel slots, MappedChannels and the orbit list from the model channels. A
        /// runtime channel is reused from linkedChannels when one is keyed by the model channel's
        /// identifier, and created fresh otherwise.
        /// </summary>
        private void LinkChannels(Dictionary<Guid, RTVibroChannelNode> linkedChannels,
            Zenledor.VDEFacade.RefTableUnits refTableUnits)
        {
            //create mapping for programm channels
            Dictionary<int, List<RTVibroChannelNode>> programmMapping = new Dictionary<int,List<RTVibroChannelNode>>();

            this.m_MappedChannels.Clear();
            Zenledor.VDEHModel.ChannelsNode channels = this.m_PointNode.ModelPoint.Channels;

            for (int i = 1; i <= channels.Count; i++)
            {
                VibroChannelNode vChannelNode = channels[i] as VibroChannelNode;
                DomainObjects.ChannelProperties props = vChannelNode.ChProperties;
                //create and add to linked channel list
                RTVibroChannelNode vChannel;
                if (!(linkedChannels.TryGetValue(props.Identifier, out vChannel)))
                {
                    vChannel = new RTVibroChannelNode(vChannelNode, refTableUnits);
                }
                //set parentpoint
                vChannel.ParentPoint = this;
                //add to channel list
                m_Channels[i - 1] = vChannel;
                //register linked channel
                if (vChannel.Mapped)
                    m_MappedChannels.Add(props.Identifier, vChannel);

                //register programm channel
                if (vChannel.ProgrammNode != null)
                {
                    ChannelProperties VChProps = vChannel.ProgrammNode.ChProperties;
                    // Only channels with a program node can join an orbit, and a SyncroId of -1
                    // keeps a channel out of every group.
                    if (VChProps.SyncroId != -1)
                    {
                        List<RTVibroChannelNode> tmpList;
                        if (!(programmMapping.TryGetValue(VChProps.SyncroId, out tmpList)))
                        {
                            tmpList = new List<RTVibroChannelNode>();
                            programmMapping.Add(VChProps.SyncroId, tmpList);
                        }

                        tmpList.Add(vChannel);
                    }
                }
            }

            // Orbits from an earlier linking are dropped before the groups are turned into orbits.
            this.m_Orbits.Clear();

            foreach (System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.List<RTVibroChannelNode>> pair in programmMapping)
            {
                // Example: SyncroId 3 holding two channels yields one orbit keyed 3 with both
                // channels, while SyncroId 5 holding a single channel yields none.
                if (pair.Value.Count > 1)
                {
                    //add to the orbit list
                    RTOrbitNode orbit = new RTOrbitNode(pair.Key, pair.Value.ToArray());
                    // Orbits get this point as parent, as the channels do above.
                    orbit.ParentPoint = this;
                    m_Orbits.Add(orbit);
                }
            }
        }

        /// <summary>
        /// Indexes the device's tachometer channels that have a program node by channel index,
        /// pointing at the point that owns that node's model point; Dictionary.Add throws
        /// ArgumentException if two such channels share an index.
        /// </summary>
        private void MapTachoPoints()
        {
            m_TachoMapping.Clear();

            if (m_Device == null)
                return;

            foreach (RTTachoChannelNode node in m_Device.TachoChannels)
            {
                if (node.ProgrammNode != null)
                {
                    m_TachoMapping.Add((UInt16)node.ChannelNdx, node.ProgrammNode.ParentModelPoint.ParentPoint);
                }
            }
        }

        /// <summary>
        /// A shaft centre-line can be shown only if model channel 1 carries a wave signal in
        /// micrometres or millimetres and the channels form an orbit. The point must also have an
        /// element slide bearing, and the parent element must have a linked rotation for that
        /// bearing's rotation number.
        /// </summary>
        public bool CanShowShaftCLForPoint()
        {
            if (PointNode == null)
                return false;

            //check: are the points on the bearings?
            WaveNode vibroChannelWaveNode = null;
            if (PointNode.ModelPoint.Channels[1] != null)
            {
                //get wave node from vibro channel
                vibroChannelWaveNode = PointNode.ModelPoint.Channels[1].Signal as WaveNode;
            }

            if (vibroChannelWaveNode == null)
                return false;

            if (!PointNode.ModelPoint.Channels.HasOrbit)
                return false;

            //check physical units of point
            UnitTypes pointPhysicalUnits = vibroChannelWaveNode.WProperties.UnitType;

            switch (pointPhysicalUnits)
            {
                case UnitTypes.Micrometer:
                case UnitTypes.Millimeter:
                    SlideBearingDO bearing = PointNode.ElementPointSlideBearing;
                    if (bearing == null)
                        return false;
                    // A machine-level bearing takes precedence over the element bearing, but it is
                    // consulted only after an element bearing has been found.
                    if (PointNode.MachinePointSlideBearing != null)
                    {
                        bearing = PointNode.MachinePointSlideBearing;
                    }
                    MachineModelElementNode parentMME = PointNode.ParentMachineElement;
                    LinkedRotationNode linkedRotationNode = parentMME.LinkedRotations[bearing.RotationNumber];
                    if (linkedRotationNode == null)
                    {
                        return false;
                    }
                    return true;
            }
            // Any unit other than the two above gives false.
            return false;
        }

        /// <summary>
        /// Does nothing unless the device is connected, all channels are mapped, the centre-line
        /// check passes and no mapped channel has a wrong configuration.
        /// </summary>
        public void BeginShaftCLParamsEDPolling(TimeSpan cacheTimeSpan)
        {
            if (!CanRequestData)
                return;

            // На данной точке находится УГС или подозрение точки на УГС и конфигурация правильная
            if (Configured && CanShowShaftCLForPoint() && !WarningState)
            {
                // An existing cache is kept, so a cacheTimeSpan passed on a later call has no
                // effect.
                if (m_ShaftCLCache == null)
                {
                    //element bearings
                    m_ShaftCLCache = new ShaftCLCache(cacheTimeSpan,
                                            GetFrequencyUnitTypes(),
                                            GetAverageUnitTypes());
                }
                // Each call that passes the checks adds another subscription, and
                // EndShaftCLParamsEDPolling removes one.
                m_rtController.DevicesParamsEDChanged += OnDevicesParamsEDChanged;
                List<ShaftCLChannelIndexes> shaftInd = new List<ShaftCLChannelIndexes>();
                // The filter uses channel slots 0 and 1, the same pair IsVibroChannelIndexOk
                // compares, plus the tachometer index. That lookup throws VDException when no
                // index is found, which happens after the subscription above.
                shaftInd.Add(new ShaftCLChannelIndexes(
                            Channels[0].ChannelNdx,
                            Channels[1].ChannelNdx,
                            GetTachoChannelIndexForShaftCL()));
                m_rtController.AddShaftCLFilterEDForPoint(Device.DeviceNode.Identifier, shaftInd);
            }
        }

        /// <summary>
        /// Finds the device tachometer channel index for the rotation linked to this point's
        /// bearing: the linked rotation's channel gives a model point, and TachoMapping is searched
        /// for a point with the same model point identifier.
        /// </summary>
        private UInt16 GetTachoChannelIndexForShaftCL()
        {
            if (PointNode == null)
            {
                throw new VDException("BeginShaftCLParamsEDPolling",
                        MessageType.Error, 0, "GetTachoChannelIndexForShaftCL",
                        "null == PointNode", ReportType.Controller);
            }
            SlideBearingDO bearing = PointNode.ElementPointSlideBearing;
            if (bearing == null)
            {
                throw new VDException("BeginShaftCLParamsEDPolling",
                        MessageType.Error, 0, "GetTachoChannelIndexForShaftCL",
                        "null == Bearing", ReportType.Controller);
            }
            if (PointNode.MachinePointSlideBearing != null)
            {
                bearing = PointNode.MachinePointSlideBearing;
            }
            MachineModelElementNode parentMME = PointNode.ParentMachineElement;
            LinkedRotationNode linkedRotationNode =
                parentMME.LinkedRotations[bearing.RotationNumber];
            if (linkedRotationNode == null)
            {
                throw new VDException("BeginShaftCLParamsEDPolling",
                        MessageType.Error, 0, "GetTachoChannelIndexForShaftCL",
                        "null == LRNode", ReportType.Controller);
            }
            Zenledor.VDEHModel.ModelPointNode tachoMPoint = linkedRotationNode.LinkedChannel.ParentModelPoint;

            foreach (KeyValuePair<ushort, Zenledor.VDEHModel.PointNode> item in TachoMapping)
            {
                if (item.Value.ModelPoint.Identifier == tachoMPoint.Identifier)
                    return item.Key;
            }
            // Reached when no mapped tachometer channel belongs to that model point, which
            // includes a point without a device, whose TachoMapping is empty.
            throw new VDException("BeginShaftCLParamsEDPolling",
                    MessageType.Error, 0, "GetTachoChannelIndexForShaftCL",
                    "Not found index for tachochannel!", ReportType.Controller);
        }

        /// <summary>
        /// Clears the controller's shaft centre-line filter and detaches the handler; the cache is
        /// left in place.
        /// </summary>
        public void EndShaftCLParamsEDPolling()
        {
            m_rtController.ClearShaftCLFilterED();
            m_rtController.DevicesParamsEDChanged -= OnDevicesParamsEDChanged;
        }

        public DomainObjects.UnitTypes GetAverageUnitTypes()
        {
            if (PointNode == null)
                throw new VDException("GetAverageUnitTypes",
                        MessageType.Error, 0, "GetAverageUnitTypes", "PointNode == null", ReportType.Controller);
            // The unit comes from the wave signal of model channel 1, the same signal
            // CanShowShaftCLForPoint checks.
            WaveNode wave = PointNode.ModelPoint.Channels[1].Signal as WaveNode;
            if (wave == null)
                throw new ArgumentException("null", "wave");

            return wave.WProperties.UnitType;
        }

        public DomainObjects.UnitTypes GetFrequencyUnitTypes()
        {
            if (this.PointNode == null)
                throw new VDException("GetFrequencyUnitTypes",
                        MessageType.Error, 0, "GetFrequencyUnitTypes", "this.PointNode == null", ReportType.Controller);

            // Follows the same bearing and linked-rotation lookup as
            // GetTachoChannelIndexForShaftCL, then takes the unit of the tachometer parameter on
            // the linked channel; each missing link throws VDException.
            SlideBearingDO bearing = PointNode.ElementPointSlideBearing;
            if (bearing == null)
            {
                throw new VDException("LoadDataFrom",
                        MessageType.Error, 0, "GetFrequencyUnitTypes",
                        "null == Bearing", ReportType.Controller);
            }
            if (PointNode.MachinePointSlideBearing != null)
            {
                bearing = PointNode.MachinePointSlideBearing;
            }
            MachineModelElementNode parentMME = PointNode.ParentMachineElement;
            LinkedRotationNode linkedRotationNode =
                parentMME.LinkedRotations[bearing.RotationNumber];
            if (linkedRotationNode == null)
            {
                throw new VDException("LoadDataFrom",
                        MessageType.Error, 0, "GetFrequencyUnitTypes",
                        "null == LRNode", ReportType.Controller);
            }
            TachoParameterNode TachoParamNode = linkedRotationNode.LinkedChannel.Signal as TachoParameterNode;
            if (TachoParamNode == null)
            {
                throw new VDException("LoadDataFrom",
                        MessageType.Error, 0, "GetFrequencyUnitTypes",
                        "TachoParamNode == null", ReportType.Controller);
            }
            return TachoParamNode.ParamProperties.UnitType;
        }

        /// <summary>
        /// Requests trends for the whole machine from this point's own device only and returns
        /// whether the controller reports received data; m_Device is read without a check, so the
        /// point must be mapped.
        /// </summary>
        public bool LoadTrend(Zenledor.VDEFacade.RefTableDeviceTypes refTableDeviceTypes)
        {
            List<Guid> devicesList = new List<Guid>();
            devicesList.Add(m_Device.DeviceNode.Identifier);

            List<Guid> notUpdatablePoints = GetWrongPoints(refTableDeviceTypes);

            bool IsRtDataReceived = m_rtController.GetTrend(devicesList,
                                   m_ParentMachine.MachineNode.Identifier,
                                   true,
                                   notUpdatablePoints);
            return IsRtDataReceived;
        }

        /// <summary>
        /// Builds a shaft centre-line from the controller's stored trends: channel slot 0 gives the
        /// X trends and slot 1 the Y trends. Each is reduced to its Average-type series, and the
        /// dates come from the shared timeline.
        /// </summary>
        public ShaftCentralLineDO GetRefShaftCL()
        {
            RTTrends xRtData = m_rtController.GetTrendsForChannel(
                    ParentMachine.MachineNode.Identifier,
                    PointNode.ParentMachineElement.Identifier,
                    PointNode.Identifier,
                    this.Channels[0].ChannelNdx);

            // Null times mean the controller holds no trend data yet for that channel.
            if (xRtData.Times == null)
                return null;

            RTTrends yRtData = m_rtController.GetTrendsForChannel(
                ParentMachine.MachineNode.Identifier,
                PointNode.ParentMachineElement.Identifier,
                PointNode.Identifier,
                this.Channels[1].ChannelNdx);

            if (yRtData == null || yRtData.Times == null)
                return null;

            ShaftCentralLineDO centralLine = new ShaftCentralLineDO();

            // Dates are stored as OLE Automation doubles: whole days from the OLE base date, plus
            // the fraction of the day.
            if (IsIdenticalTimeline(xRtData.Times, yRtData.Times))
            {
                //assign date
                double[] dates = new double[xRtData.Times.Length];
                for (int i = 0; i < xRtData.Times.Length; i++)
                    dates[i] = xRtData.Times[i].ToOADate();
                centralLine.Date = dates;
            }
            else
                throw new VDException("GetAverageRtTrends",
                       MessageType.Error, 0, "GetAverageRtTrends",
                       "Not identical timeline for X and Y channel!", ReportType.Controller);

            int xIndexMarker = GetIndexValueTypeAverageFor(xRtData);
            int yIndexMarker = GetIndexValueTypeAverageFor(yRtData);

            centralLine.Channel1Average = xRtData.Data[xIndexMarker].Data;
            centralLine.Channel2Average = yRtData.Data[yIndexMarker].Data;

            // The average unit comes from the X handler; the frequency unit set here is a
            // fallback, kept only if no handler matches the tachometer index below.
            centralLine.AverageUnitType = xRtData.Handlers[xIndexMarker].Parameter.UnitType;
            centralLine.FrequencyUnitType = this.GetFrequencyUnitTypes();

            UInt16 indexForSelectedPoint = this.GetTachoChannelIndexForShaftCL();

            for (int i = 0; i < xRtData.Handlers.Count; i++)
            {
                RTTrendHandler handler = xRtData.Handlers[i];
                // A handler matches when OrderNumer modulo 1000 minus 205 equals the tachometer
                // index, e.g. 1207 gives 207 - 205 = 2 and matches index 2. The first match
                // supplies the frequency series and its unit.
                if ((handler.Parameter.OrderNumer % 1000) - 205 == indexForSelectedPoint)
                {
                    centralLine.Frequency = xRtData.Data[i].Data;
                    centralLine.FrequencyUnitType = xRtData.Handlers[i].Parameter.UnitType;
                    break;
                }
            }

            return centralLine;
        }

        /// <summary>
        /// Collects every point of the parent machine that is not updatable and whose element model
        /// device type is compatible with the type of the machine's online device at index 1.
        /// Points on incompatible types are left out even when they are not updatable.
        /// </summary>
        private List<Guid> GetWrongPoints(Zenledor.VDEFacade.RefTableDeviceTypes refTableDeviceTypes)
        {
            List<Guid> notUpdatablePoints = new List<Guid>();
            Zenledor.DomainObjects.DataSourceTypes targetDeviceType =
                            m_ParentMachine.MachineNode.OnlineDevices[1].
                            ModelDevice.DevModelProperties.DeviceType;
            foreach (RTPointNode point in m_ParentMachine.MachinePoints.Values)
            {
                Zenledor.DomainObjects.DataSourceTypes modelDeviceType =
                        point.PointNode.ParentMachineElement.Model.ElementModelPropertes.DeviceType;
                if (RTOnlineDeviceNode.CheckDeviceTypesCompatibility(
                        modelDeviceType, targetDeviceType,
                        refTableDeviceTypes) &&
                        !point.Updatable)
                {
                    notUpdatablePoints.Add(point.PointNode.Identifier);
                }
            }
            return notUpdatablePoints;
        }

        /// <summary>
        /// ID of value type average correspond type NOT hardware measurements!!! in model
        /// </summary>
        private int GetIndexValueTypeAverageFor(RTTrends trends)
        {
            // Returns the first handler position whose parameter value type is Average; Data and
            // Handlers share positions, so the same index selects the series.
            for (int i = 0; i < trends.Handlers.Count; i++)
            {
                if (trends.Handlers[i].Parameter.ParameterValueType ==
                    ValueTypes.Average)
                {
                    return i;
                }
            }
            throw new VDException("GetAverageRtTrends",
                    MessageType.Error, 0, "GetIndexValueTypeAverageFor",
                    "Not found ValueTypeAverage in trends handlers!", ReportType.Controller);
        }

        /// <summary>
        /// Compares only the lengths and the first and last times, so equal counts with equal end
        /// times pass even if the middle samples differ; both arrays must be non-empty, or reading
        /// element 0 throws.
        /// </summary>
        private bool IsIdenticalTimeline(DateTime[] xTimeline, DateTime[] yTimeline)
        {
            if (xTimeline.Length != yTimeline.Length)
                return false;
            if (xTimeline[0] != yTimeline[0])
                return false;
            if (xTimeline[xTimeline.Length - 1] != yTimeline[yTimeline.Length - 1])
                return false;

            return true;
        }

        /// <summary>
        /// Only the entry for this point's device is examined. Within it, the first centre-line
        /// record whose channel indexes match this point is cached and re-raised with the
        /// controller as sender, and later records in the same notification are skipped. The cache
        /// is created before the subscription in BeginShaftCLParamsEDPolling.
        /// </summary>
        private void OnDevicesParamsEDChanged(object sender,
                Zenledor.VDEAppControllers.RealTimeDataController.DevicesParamsEDArgs e)
        {
            foreach (KeyValuePair<Guid, ParamsED_DO> pair in e.DevicesParamsED)
            {
                if (pair.Key == this.Device.DeviceNode.Identifier)
                {
                    List<ShaftCLED_DO> shaftCLED = pair.Value.DataOfCenterLines;
                    foreach (IShaftCLED_DO obj in shaftCLED)
                    {
                        if (IsVibroChannelIndexOk(obj))
                        {
                            m_ShaftCLCache.Add(pair.Value, obj);
                            EventHandler<ParamsEDShaftCLArgs> evt = ParamsEDShaftCLChanged;
                            if (evt != null)
                                evt(sender, new ParamsEDShaftCLArgs(pair.Value, obj));
                            return;
                        }
                    }//foreach (IShaftCLED_DO obj in shaftCLED)
                }
            }
        }

        /// <summary>
        /// Reads both indexes through out parameters and requires them to equal channel slots 0 and
        /// 1 in that order, so a swapped pair does not match.
        /// </summary>
        private bool IsVibroChannelIndexOk(IShaftCLED_DO shaftCLED_DO)
        {
            Int32 index1;
            shaftCLED_DO.getVibroChannel1Index(out index1);
            Int32 index2;
            shaftCLED_DO.getVibroChannel2Index(out index2);

            return index1 == this.Channels[0].ChannelNdx && index2 == this.Channels[1].ChannelNdx;
        }

        public ShaftCentralLineDO GetShaftCLDOfromCache()
        {
            // Needs the cache created by BeginShaftCLParamsEDPolling or ResetShaftCLCache.
            return m_ShaftCLCache.GetShaftCLDO();
        }

        public void ResetShaftCLCache(TimeSpan cacheTimeSpan)
        {
            // Creates the cache only when none exists; an existing cache and its time span are
            // left unchanged.
            if (m_ShaftCLCache == null)
            {
                m_ShaftCLCache = new ShaftCLCache(cacheTimeSpan,
                    GetFrequencyUnitTypes(), GetAverageUnitTypes());
            }
        }

        /// <summary>
        /// Carries the device's parameter record together with the one centre-line record that
        /// matched this point.
        /// </summary>
        public class ParamsEDShaftCLArgs : EventArgs
        {
            private readonly ParamsED_DO m_ParamsED;
            public ParamsED_DO ParamsED
            {
                get
                {
                    return m_ParamsED;
                }
            }
            private readonly IShaftCLED_DO m_ShaftCLED;
            public IShaftCLED_DO ShaftCLED
            {
                get
                {
                    return m_ShaftCLED;
                }
            }
            public ParamsEDShaftCLArgs(ParamsED_DO paramsED, IShaftCLED_DO shaftCLED)
            {
                m_ParamsED = paramsED;
                m_ShaftCLED = shaftCLED;
            }
        }

        public bool IsValidShaftCLData
        {
            get
            {
                return true;
            }
            set
            {
                m_IsValidShaftCLData = value;
            }
        }
    }//public class RTPointNode
}
