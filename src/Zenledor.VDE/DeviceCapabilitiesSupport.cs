/*
 * Keeps a static, process-wide catalogue of which device types the application offers and in what
 * order. GetRefTable loads capability records from a reference table, or defaults, into
 * DevicesCapabilitiesAll. It then rebuilds a list restricted to the ten types ranked by the static
 * constructor. DataBaseReconnected turns the reference table's devices of those types into menu
 * items. The query methods filter either list by predicate, and the two ordered ones return menu
 * items by rank. Calls must follow that order, since each step reads the list built by the one
 * before it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;
using Zenledor.VDEFacade;

namespace Zenledor.VDE
{
    public static class DeviceCapabilitiesSupport
    {
        /// <summary>
        /// Capabilities of offered devices, rebuilt by GetRefTable; holds only types that have an
        /// entry in s_SortOrder, with no repeats by List.Contains equality.
        /// </summary>
        private static readonly List<DevicesCapabilities2> s_DevicesCapabilities2_List;
        /// <summary>
        /// Menu rank per device type; only the ten types named in _FillSortOrder get an entry, so
        /// it also decides which types can be offered at all.
        /// </summary>
        private static readonly SortedList<DataSourceTypes, int> s_SortOrder;
        /// <summary>
        /// Menu items for reference-table devices whose type appears in
        /// s_DevicesCapabilities2_List; only _Fill_AllowedMenuItemList refills it.
        /// </summary>
        private static readonly List<IToolStripMenuForDevicesCompatible> s_AllowedMenuItemList;

        /// <summary>
        /// Immutable holder for one menu entry's group and type ids, names and icon.
        /// </summary>
        private class ToolStripMenuForDevicesCompatible: IToolStripMenuForDevicesCompatible
        {
            private readonly String m_UniqueName;
            private readonly Icon m_MenuItemIcon;
            private readonly int m_DeviceGroupId;
            private readonly int m_DeviceTypeId;
            private readonly String m_DeviceName;
            private readonly String m_LocalizedDeviceName;
            private readonly String m_LocalizedDeviceShortName;

            public int DeviceGroupId
            {
                get { return m_DeviceGroupId; }
            }

            public int DeviceTypeId
            {
                get { return m_DeviceTypeId; }
            }

            public String UniqueName
            {
                get { return m_UniqueName; }
            }

            public Icon MenuItemIcon
            {
                get { return m_MenuItemIcon; }
            }

            public String DeviceName
            {
                get { return m_DeviceName; }
            }
            public String LocalizedDeviceName
            {
                get { return m_LocalizedDeviceName; }
            }

            public String LocalizedDeviceShortName
            {
                get { return m_LocalizedDeviceShortName; }
            }
            public ToolStripMenuForDevicesCompatible(int deviceGroupId, int deviceTypeId, String uniqueName, System.Drawing.Icon menuItemIcon,
                String deviceName, String localizedDeviceName, String localizedDeviceShortName)
            {
                m_DeviceGroupId = deviceGroupId;
                m_DeviceTypeId = deviceTypeId;
                m_UniqueName = uniqueName;
                m_MenuItemIcon = menuItemIcon == null ? null : menuItemIcon;
                m_DeviceName = deviceName;
                m_LocalizedDeviceName = localizedDeviceName;
                m_LocalizedDeviceShortName = localizedDeviceShortName;
            }
        }

        /// <summary>
        /// Builds the sort order once with capacity for every enum value; both lists start empty
        /// until GetRefTable and DataBaseReconnected fill them.
        /// </summary>
        static DeviceCapabilitiesSupport()
        {
            s_SortOrder = new SortedList<DataSourceTypes, int>(Enum.GetValues(typeof(DataSourceTypes)).Length);
            _FillSortOrder();

            s_AllowedMenuItemList = new List<IToolStripMenuForDevicesCompatible>();
            s_DevicesCapabilities2_List = new List<DevicesCapabilities2>();
        }

        private static void _FillSortOrder()
        {
            // The ten listed types get ranks 4 to 13; every other type falls to the default of -1
            // and is left out by the check below.
            int sortOrder_6000_level = -1;
            foreach (DataSourceTypes dataSourceType in Enum.GetValues(typeof(DataSourceTypes)))
            {
                switch (dataSourceType)
                {
                    case DataSourceTypes.CommonAccelerometerSTD:
                    {
                        sortOrder_6000_level = 4;
                        break;
                    }

                    case DataSourceTypes.CommonAccelerometerCTD:
                    {
                        sortOrder_6000_level = 5;
                        break;
                    }

                    case DataSourceTypes.CommonVelocitySensorSTD:
                    {
                        sortOrder_6000_level = 6;
                        break;
                    }

                    case DataSourceTypes.ExtendedTachoTrigger:
                    {
                        sortOrder_6000_level = 7;
                        break;
                    }

                    case DataSourceTypes.KMXSatelliteModuleBC:
                    {
                        sortOrder_6000_level = 8;
                        break;
                    }

                    case DataSourceTypes.DataSourceUniTrend:
                    {
                        sortOrder_6000_level = 9;
                        break;
                    }

                    case DataSourceTypes.ExtendedAccelerometerSTD:
                    {
                        sortOrder_6000_level = 10;
                        break;
                    }

                    case DataSourceTypes.ExtendedDisplacementSensor:
                    {
                        sortOrder_6000_level = 11;
                        break;
                    }

                    case DataSourceTypes.ExtendedAccelerometerCTD:
                    {
                        sortOrder_6000_level = 12;
                        break;
                    }

                    case DataSourceTypes.ExtendedVelocitySensorSTD:
                    {
                        sortOrder_6000_level = 13;
                        break;
                    }
                    default:
                    {
                        sortOrder_6000_level = -1;
                        break;
                    }
                }

                if (sortOrder_6000_level > 0)
                {
                    s_SortOrder.Add(dataSourceType, sortOrder_6000_level);
                }
            }
        }

        /// <summary>
        /// Returns null for a null source. uniqueName is the enum name with every "DataSource"
        /// removed, and choiceName also drops "STD" and "CTD". For example, DataSourceUniTrend
        /// gives UniTrend for both, while CommonAccelerometerSTD gives CommonAccelerometerSTD and
        /// CommonAccelerometer.
        /// </summary>
        private static ToolStripMenuForDevicesCompatible _GetMenuItem(RefTableDeviceTypeBase source)
        {
            if (source == null)
            {
                return null;
            }

            string uniqueName = Enum.GetName(typeof (DataSourceTypes), source.DeviceTypeID).Replace("DataSource", "");
            string choiceName = uniqueName.Replace("STD", "").Replace("CTD", "");
            ToolStripMenuForDevicesCompatible menuPiece = new ToolStripMenuForDevicesCompatible(
                (int)source.DeviceGroupID, (int)source.DeviceTypeID, uniqueName,
                source.Icon,
                choiceName, source.DeviceTypeName, source.DeviceTypeShortName);
            return menuPiece;
        }

        /// <summary>
        /// Walks every device of every group in the current database's reference table and keeps,
        /// in group order, each device whose DeviceTypeID equals the DeviceType of some capability
        /// entry. The inner search stops at the first hit, so a device is added once even if
        /// several entries match.
        /// </summary>
        private static void _Fill_AllowedMenuItemList()
        {
            s_AllowedMenuItemList.Clear();
            RefTableDeviceTypes deviceTypes = ModeWindow1DB.RefTable.DeviceTypes;
            bool isAllowedType = false;
            foreach (RefTableDeviceGroup group in deviceTypes.GetGroups())
            {
                foreach(RefTableDeviceTypeBase device in deviceTypes.GetDevicesByGroup(group.GroupID))
                {
                    isAllowedType = false;
                    foreach(DevicesCapabilities2 cap2 in s_DevicesCapabilities2_List)
                    {
                        if (cap2.DeviceType == device.DeviceTypeID)
                        {
                            isAllowedType = true;
                            break;
                        }
                    }
                    if (isAllowedType)
                    {
                        s_AllowedMenuItemList.Add(_GetMenuItem(device));
                    }
                }
            }
        }

        /// <exception cref="ArgumentNullException">DeviceCapabilitiesSupport: deviceCapabilitiesType is null.</exception>
        private static bool _Fill_DevicesCapabilitisAll_By(Type deviceCapabilitiesType, RefTable thisReftable)
        {
            if (deviceCapabilitiesType == null)
            {
                throw new ArgumentNullException("DeviceCapabilitiesSupport: deviceCapabilitiesType is null.");
            }

            // Returns false without touching DevicesCapabilitiesAll when the table holds no data
            // for the type, which lets GetRefTable fall back to defaults.
            if (!thisReftable.DataObjects.ContainsDataFor(deviceCapabilitiesType))
            {
                return false;
            }

            DeviceCapabilitiesFactory deviceCapabilitiesFactory = new DeviceCapabilitiesFactory();

            IEnumerable<object> deviceCapabilitiesCollection = thisReftable.DataObjects.CreateInstancesFor(
                    deviceCapabilitiesType, deviceCapabilitiesFactory);

            // The foreach casts each created object to DeviceCapabilities, so an instance of
            // another type throws InvalidCastException; ExtendedSpeedSensorEnhanced entries are
            // skipped and never reach DevicesCapabilitiesAll.
            foreach (DeviceCapabilities device in deviceCapabilitiesCollection)
            {
                if (device.DeviceType.Equals(DataSourceTypes.ExtendedSpeedSensorEnhanced))
                {
                    continue;
                }

                DevicesCapabilitiesAll.AddDeviceCapabilities(device);
            }

            return true;
        }

        /// <summary>
        /// Empty handler: it gives InstanceNotCreated a listener while GetRefTable loads data, and
        /// any instance it reports is passed over.
        /// </summary>
        private static void _OnInstanceNotCreated(object sender, RefTableDataObjects.InstanceNotCreatedEventArgs e)
        {
        }

        public static int DevicesCapabilities2_Count
        {
            get
            {
                return s_DevicesCapabilities2_List.Count;
            }
        }

        /// <summary>
        /// Rebuilds the menu items from the current database reference table; call it after
        /// GetRefTable so the capability list it filters against is current.
        /// </summary>
        public static void DataBaseReconnected()
        {
            _Fill_AllowedMenuItemList();
        }

        /// <summary>
        /// Null input throws ArgumentNullException and any non-RefTable object throws
        /// NotImplementedException; otherwise capabilities are reloaded and the same object is
        /// returned.
        /// </summary>
        public static RefTable GetRefTable(object refTable)
        {
            if (refTable == null)
            {
                throw new ArgumentNullException("refTable", "DeviceCapabilitiesSupport: reftable is null!");
            }

            if (!(refTable is RefTable))
            {
                throw new NotImplementedException("DeviceCapabilitiesSupport: refTable not supported!");
            }

            RefTable thisReftable = refTable as RefTable;
            thisReftable.DataObjects.ResetQueue();
            // Removing before adding leaves exactly one subscription, even if an earlier call left
            // the handler attached.
            thisReftable.DataObjects.OnInstanceNotCreated -= new EventHandler<RefTableDataObjects.InstanceNotCreatedEventArgs>(_OnInstanceNotCreated);
            thisReftable.DataObjects.OnInstanceNotCreated += new EventHandler<RefTableDataObjects.InstanceNotCreatedEventArgs>(_OnInstanceNotCreated);

            DevicesCapabilitiesAll.ClearDevicesCapabilitiesList();
            bool isAllTrendDevicesFilled = false;

            // Starting from false, the |= leaves just the fill result; when the table has no
            // DeviceCapabilities data, the defaults fill DevicesCapabilitiesAll instead.
            isAllTrendDevicesFilled |= _Fill_DevicesCapabilitisAll_By(typeof(DeviceCapabilities), thisReftable);

            if (!isAllTrendDevicesFilled)
            {
                DevicesCapabilitiesAll.FillByDefault();
            }

            thisReftable.DataObjects.OnInstanceNotCreated -= new EventHandler<RefTableDataObjects.InstanceNotCreatedEventArgs>(_OnInstanceNotCreated);

            // Rebuilt from scratch, with each capability routed through AddDeviceCapabilities2, so
            // types without a sort order are dropped here; GetDeviceType supplies each entry's
            // icon.
            s_DevicesCapabilities2_List.Clear();
                foreach (DeviceCapabilities device in DevicesCapabilitiesAll.DevicesCapabilities)
                {
                    DeviceCapabilitiesSupport.AddDeviceCapabilities2(
                        new DevicesCapabilities2((int)device.DeviceGroup, (int)device.DeviceType,
                                thisReftable.DeviceTypes.GetDeviceType(device.DeviceType).Icon));
                }

            return refTable as RefTable;
        }

        /// <summary>
        /// Ignores an entry already in the list by List.Contains equality and any device type
        /// absent from s_SortOrder.
        /// </summary>
        public static void AddDeviceCapabilities2(DevicesCapabilities2 newDeviceCapabilities2)
        {
            if (s_DevicesCapabilities2_List.Contains(newDeviceCapabilities2))
            {
                return;
            }
            if (!s_SortOrder.Keys.Contains(newDeviceCapabilities2.DeviceType))
            {
                return;
            }
            s_DevicesCapabilities2_List.Add(newDeviceCapabilities2);
        }

        /// <summary>
        /// -1 is rejected up front; any other id is supported exactly when it equals a defined
        /// DataSourceTypes value, whatever the sort order or loaded capabilities.
        /// </summary>
        public static bool IsDeviceSupported(int deviceTypeId)
        {
            if (deviceTypeId.Equals(-1))
            {
                return false;
            }

            foreach (int dataSourceTypeId in Enum.GetValues(typeof(DataSourceTypes)))
            {
                if (dataSourceTypeId.Equals(deviceTypeId))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A null match returns null rather than throwing; otherwise returns the first entry that
        /// matches, or null if none does.
        /// </summary>
        public static DevicesCapabilities2 GetFirstDevicesCapabilities2For(Predicate<DevicesCapabilities2> match)
        {
            if (match == null)
            {
                return null;
            }
            return s_DevicesCapabilities2_List.Find(match);
        }

        /// <summary>
        /// Lazy filter over the live list: a null match yields nothing, since the loop stops at its
        /// first entry, and changing the list during enumeration makes the List enumerator throw.
        /// </summary>
        public static IEnumerable<DevicesCapabilities2> GetDevicesCapabilities2Where(Predicate<DevicesCapabilities2> match)
        {
            foreach (DevicesCapabilities2 dev2 in s_DevicesCapabilities2_List)
            {
                if (match == null)
                {
                    yield break;
                }

                if (!match(dev2))
                {
                    continue;
                }
                yield return dev2;
            }

            yield break;
        }

        public static IToolStripMenuForDevicesCompatible GetFirstToolStripPieceFor(Predicate<IToolStripMenuForDevicesCompatible> match)
        {
            if (match == null)
            {
                return null;
            }
            return s_AllowedMenuItemList.Find(match);
        }

        /// <summary>
        /// Returns matching menu items keyed by their s_SortOrder rank, so the result is in menu
        /// order; a null match takes every item. Rank lookup succeeds because each item's type
        /// passed the s_SortOrder check in AddDeviceCapabilities2. Two items of one type share a
        /// rank, and the second Add then throws ArgumentException.
        /// </summary>
        public static SortedList<int, IToolStripMenuForDevicesCompatible> GetToolStripPieces(Predicate<IToolStripMenuForDevicesCompatible> match)
        {
            SortedList<int, IToolStripMenuForDevicesCompatible> result =
                new SortedList<int, IToolStripMenuForDevicesCompatible>(DeviceCapabilitiesSupport.s_DevicesCapabilities2_List.Count);

            foreach (ToolStripMenuForDevicesCompatible menuPiece in s_AllowedMenuItemList)
            {
                if (match != null)
                {
                    if (match(menuPiece))
                    {
                        result.Add(s_SortOrder[(DataSourceTypes)menuPiece.DeviceTypeId], menuPiece);
                    }
                }
                else
                {
                    result.Add(s_SortOrder[(DataSourceTypes)menuPiece.DeviceTypeId], menuPiece);
                }
            }
            
            return result;
        }
 
        /// <summary>
        /// Yields matching menu items in rank order. s_SortOrder iterates by enum key, so keys and
        /// ranks are copied to parallel arrays and Array.Sort orders the types by rank: ranks 4 to
        /// 13 put CommonAccelerometerSTD first and ExtendedVelocitySensorSTD last.
        /// </summary>
        public static IEnumerable<IToolStripMenuForDevicesCompatible> GetSortedParametersWhere(Predicate<IToolStripMenuForDevicesCompatible> match)
        {
            DataSourceTypes[] devices = new DataSourceTypes[s_SortOrder.Count];
            int[] orders = new int[s_SortOrder.Count];
            int i = 0;
            foreach (KeyValuePair<DataSourceTypes, int> orderPiece in s_SortOrder)
            {
                devices[i] = orderPiece.Key;
                orders[i] = orderPiece.Value;
                i++;
            }

            Array.Sort(orders, devices);

            IToolStripMenuForDevicesCompatible menuPiece;
            foreach(DataSourceTypes dataSourceType in devices)
            {
                // Only the first allowed item of each type is taken, and types with none are
                // skipped; a null match ends the sequence at the first type that has an item, so
                // it yields nothing.
                menuPiece = s_AllowedMenuItemList.Find(delegate(IToolStripMenuForDevicesCompatible x)
                    {
                        return x.DeviceTypeId.Equals((int)dataSourceType);
                    });
                if (menuPiece == null)
                {
                    continue;
                }
                if (match == null)
                {
                    yield break;
                }
                if (!match(menuPiece))
                {
                    continue;
                }
                yield return menuPiece;
            }

            yield break;
        }
    }
}
