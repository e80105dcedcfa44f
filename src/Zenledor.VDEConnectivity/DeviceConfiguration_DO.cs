/*
 * Holds one device configuration string that a COM client writes and reads through the explicit
 * IAstdDevConfiguration_DO methods, while .NET code reads it through the read-only
 * DeviceConfigurationData property.
 */
using System;
using System.Runtime.InteropServices;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDEConnectivity
{
    [ComVisible(true), Guid("76AEF1E9-A4BB-44F9-B148-B8A3DC2CB41F"), ClassInterface(ClassInterfaceType.None)]
    [Serializable]
    public class DeviceConfiguration_DO: IAstdDevConfiguration_DO
    {
        private string m_DeviceConfigurationData = null;

        public string DeviceConfigurationData { get { return m_DeviceConfigurationData; } }


        #region IAstdDevConfiguration_DO Members

        void IAstdDevConfiguration_DO.Clear()
        {
            // Clear sets an empty string rather than the initial null, so after Clear the property
            // returns "" instead of null.
            m_DeviceConfigurationData = "";
        }

        void IAstdDevConfiguration_DO.getData(out string bstrData)
        {
            bstrData = m_DeviceConfigurationData;
        }

        void IAstdDevConfiguration_DO.setData(string bstrData)
        {
            m_DeviceConfigurationData = bstrData;
        }

        #endregion
    }
}
