/*
 * Keeps one process-wide list of device capabilities that callers clear, add to and query by
 * device type. Additions skip any entry whose device type is already listed, because List.Contains
 * uses DeviceCapabilities.Equals.
 */
namespace Zenledor.VDECommon
{
    using System;
using System.Collections.Generic;
using System.Linq;

using Zenledor.DomainObjects;

    public class DevicesCapabilitiesAll
    {
        #region Static Objects

        private static readonly List<DeviceCapabilities> s_DevicesCapabilities;

        #endregion

        #region Static Properties

        /// <summary>
        /// Yields items from the live list, so adding or clearing while a caller enumerates makes
        /// the enumerator throw.
        /// </summary>
        public static IEnumerable<DeviceCapabilities> DevicesCapabilities
        {
            get
            {
                foreach(DeviceCapabilities DevCap in s_DevicesCapabilities)
                {
                    yield return DevCap;
                }
            }
        }

        #endregion
        
        static DevicesCapabilitiesAll()
        {
            s_DevicesCapabilities = new List<DeviceCapabilities>();
        }

        #region Static Methods

        #region ClearDevicesCapabilitiesList

        public static void ClearDevicesCapabilitiesList()
        {
            s_DevicesCapabilities.Clear();
        }
        #endregion

        #region AddDeviceCapabilities

        public static void AddDeviceCapabilities(DeviceCapabilities newDeviceCapabilities)
        {
            if (newDeviceCapabilities == null)
            {
                throw new ArgumentNullException("newDeviceCapabilities", "DevicesCapabilitiesAll: newDeviceCapabilities is Null!");
            }

            // A second instance with the same device type is silently ignored, even if its other
            // capabilities differ.
            if (!s_DevicesCapabilities.Contains(newDeviceCapabilities))
            {
                s_DevicesCapabilities.Add(newDeviceCapabilities);
            }
        }
        #endregion

        #region FillByDefault

        /// <summary>
        /// Загрузка данных о приборах на клиенте запрещена, т.к. используется VDE_Server.
        /// Метод очищает список и выдает Exception.
        /// </summary>
        public static void FillByDefault()
        {
            s_DevicesCapabilities.Clear();


            throw new Exception("Запрещено чтение данных из VDE_Client!\n\nВСЕ ПАРАМЕТРЫ ПРИБОРОВ ЗАГРУЖАЮТСЯ ИЗ VDE_Server !");
        }
        #endregion

        #region Get
        /// <summary>
        /// Получение параметров прибора по типу прибора
        /// </summary>
        public static DeviceCapabilities Get(DataSourceTypes devType)
        {
            // Returns the first entry whose type matches, or null if none does.
            return s_DevicesCapabilities.Find(
                delegate(DeviceCapabilities x)
                {
                    return x.DeviceType.Equals(devType);
                }
                );
        }
        #endregion 

        #endregion
    }
}
