/*
 * COM-visible sink that a caller fills with trend handlers, timestamped value rows and APF links,
 * with Clear to empty it.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.VDEConnectivity
{
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("D9FFA57D-EEEA-4A1D-B40A-880A70BA26CB")]
    public interface IDeviceTrendFamilyCOM_DO
    {
        void Clear();
        /// <summary>
        /// Each float level is paired with an int have-flag telling whether that level applies.
        /// </summary>
        void AddHandler(uint id, string name, uint valueTypeID, uint unitTypeID, float highAlarmLevel, int haveHighAlarmLevel, float highWarningLevel, int haveHighWarningLevel, float lowWarningLevel, int haveLowWarningLevel, float lowAlarmLevel, int haveLowAlarmLevel);
        /// <summary>
        /// One call carries a long timestamp with a float value array and a ushort index array.
        /// </summary>
        void AddData(long datetime, float[] values, ushort[] indexes);
        void AddAPFLink(uint id, uint phaseID, uint freqID);
    }
}
