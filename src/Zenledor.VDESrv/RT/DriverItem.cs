/*
 * Value-type record that binds a device's id, name, type and logical number to its driver
 * instance, together with a working flag.
 */
using System;
using Zenledor.DomainObjects;
using Zenledor.OnlineDevices;

namespace Zenledor.VDESrv.RT
{
    internal struct DriverItem
    {
        public Guid DeviceGuid;
        public string DeviceName;
        public DataSourceTypes DeviceType;
        public uint LogicalNumber;
        public IAstdDevDriver Driver;
        public bool IsWorking;

        /// <summary>
        /// IsWorking always starts false. Because this is a struct, changing IsWorking on a copy
        /// read from a collection does not change the stored item.
        /// </summary>
        public DriverItem(
            Guid guid,
            string deviceName,
            DataSourceTypes type,
            uint logicalNumber,
            IAstdDevDriver driver)
        {
            DeviceGuid = guid;
            DeviceName = deviceName;
            DeviceType = type;
            LogicalNumber = logicalNumber;
            Driver = driver;
            IsWorking = false;
        }
    }
}
