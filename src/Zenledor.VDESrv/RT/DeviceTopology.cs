/*
 * Plain data holders that describe device topology. Each item records a device's identity, type
 * and connection settings (port, address, baud rate, logical number, DNS name, FTP and TCP ports).
 * DeviceTopology pairs a list of these items with a server address string.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv.RT
{
    internal struct DeviceTopologyItem
    {
        public Guid DeviceGuid;
        public string DeviceName;
        public DataSourceTypes DeviceType;
        public string DeviceTypeName;
        public string PortIdentifier;
        public string Address;
        public UInt32 BaudRate;
        public UInt32 LogicalNumber;
        public string DNS_Name;
        public int FTP_Port;
        public int TCP_Port;

        /// <summary>
        /// Only DNS_Name is checked; a non-empty Address alone does not make this true.
        /// </summary>
        public bool HasIpAddress
        {
            get { return !string.IsNullOrEmpty(DNS_Name); }
        }
        /// <summary>
        /// Every field is assigned because a struct constructor must set all fields before it
        /// returns.
        /// </summary>
        public DeviceTopologyItem(
            Guid guid,
            string deviceName,
            DataSourceTypes type,
            string deviceTypeName,
            string port,
            string address,
            UInt32 baudRate,
            UInt32 logicalNumber,
            string DNS_name,
            int FTP_port,
            int TCP_port)
        {
            DeviceGuid = guid;
            DeviceName = deviceName;
            DeviceType = type;
            DeviceTypeName = deviceTypeName;
            PortIdentifier = port;
            Address = address;
            BaudRate = baudRate;
            LogicalNumber = logicalNumber;
            DNS_Name = DNS_name;
            FTP_Port= FTP_port;
            TCP_Port = TCP_port;
        }
    }

    internal class DeviceTopology
    {
        public string WorkShopServerAddress;
        public List<DeviceTopologyItem> DeviceTopologyItems;

        /// <summary>
        /// Both members start non-null (an empty string and an empty list), so callers can read the
        /// address and add items straight away.
        /// </summary>
        public DeviceTopology()
        {
            WorkShopServerAddress = "";
            DeviceTopologyItems = new List<DeviceTopologyItem>();
        }
    }
}
