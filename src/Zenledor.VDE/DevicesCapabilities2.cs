/*
 * Holds a device group and a data source type, both converted from nullable integers at
 * construction, plus an icon for a menu entry, and derives display names from the enum member name
 * of the type. Equality compares only the data source type.
 */
using System;
using System.Drawing;
using Zenledor.DomainObjects;

namespace Zenledor.VDE
{
// ReSharper disable InconsistentNaming
    public class DevicesCapabilities2 : IEquatable<DevicesCapabilities2>
// ReSharper restore InconsistentNaming
    {
        protected readonly DeviceGroups m_DeviceGroup;
        protected readonly DataSourceTypes m_DeviceType;
        protected readonly Icon m_MenuItemIcon;

        // * -----------------------------------------------
        public DeviceGroups DeviceGroup
        {
            get { return m_DeviceGroup; }
        }

        public DataSourceTypes DeviceType
        {
            get { return m_DeviceType; }
        }

        public string UniqueName // * UVS2STD
        {
            // Every occurrence of "STD" and "CTD" is removed, not only a suffix, so two types
            // whose names differ only by those parts share one UniqueName.
            get { return DeviceName.Replace("STD", "").Replace("CTD", ""); }
        }

        public Icon MenuItemIcon // * md_uvs2std.ico
        {
            get { return m_MenuItemIcon; }
        }

        /// <summary>
        /// Group value -1 marks an undefined group; IsDefined tests against it together with
        /// DataSourceTypes.cNone.
        /// </summary>
        private static readonly Int32 DeviceGroups_DefaultValue = -1;

        // * -----------------------------------------------
        public Int32 DeviceGroupId
        {
            get { return (Int32)m_DeviceGroup; }
        }

        public Int32 DeviceTypeId
        {
            get { return (Int32)m_DeviceType; }
        }

        public string DeviceName // * UVS2STD
        {
            // Strips "DataSource" from the enum member name; if DeviceType holds a value with no
            // named member, Enum.GetName returns null and the Replace call throws.
            get { return Enum.GetName(typeof(DataSourceTypes), DeviceType).Replace("DataSource", ""); }
        }

        public bool IsDefined
        {
            get
            {
                return !m_DeviceType.Equals(DataSourceTypes.cNone) &&
                        !m_DeviceGroup.Equals((DeviceGroups)DeviceGroups_DefaultValue);
            }
        }

        // * -----------------------------------------------
        internal DevicesCapabilities2(
                Int32? deviceGroup,
                Int32? dataSourceType,
                Icon menuItemIcon) // * md_uvs2std.ico
        {
            m_DeviceGroup = (DeviceGroups)EnumerationConverter.ConvertToEnumValue(typeof(DeviceGroups), deviceGroup);
            m_DeviceType = (DataSourceTypes)EnumerationConverter.ConvertToEnumValue(typeof(DataSourceTypes), dataSourceType);

            m_MenuItemIcon = menuItemIcon;
        }

        // * -----------------------------------------------
        public Boolean Equals(DevicesCapabilities2 other)
        {
            // Group and icon are ignored, so capabilities with the same type but different groups
            // compare equal.
            return (other != null) && this.DeviceType.Equals(other.DeviceType);
        }
    }
}
