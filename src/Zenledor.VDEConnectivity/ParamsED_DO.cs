/*
 * A COM-visible snapshot of online device parameters. A COM client sets the device time, regime,
 * vibro protection state and bad-channel mask through the explicit IAstdDevParamsED_DO methods.
 * .NET code reads them back as typed properties and works with the center-line list and the vibro,
 * tacho and regime channel dictionaries. Clone builds a deep copy that leaves out channel entries
 * with no data.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;

namespace Zenledor.VDEConnectivity
{
    [ComVisible(true), Guid("ACCFDE1A-F1D6-49b0-9D66-EC299043766B"), ClassInterface(ClassInterfaceType.None)]
    [Serializable]
    public class ParamsED_DO: IAstdDevParamsED_DO, ICloneable
    {
        private uint m_BadChannelMask = 0;
        /// <summary>
        /// Ticks 0 with Kind Utc; DeviceTime converts it to local time on every read.
        /// </summary>
        private DateTime m_DeviceTime = new DateTime(0, DateTimeKind.Utc);
        /// <summary>
        /// Regime, state and device regime are stored as int, so the COM setters accept any int.
        /// The typed properties cast it back without a range check, so a number with no enum member
        /// comes through as that raw value.
        /// </summary>
        private int m_Regime = (int)MachineRegimeTypes.Unknown;
        private int m_State = (int)MachineStateTypes.Unknown;
        private List<ShaftCLED_DO> m_DataOfCenterLines = new List<ShaftCLED_DO>();
        private int m_DeviceRegime = (int)RTOnlineDeviceRegimeStates.Undefined;
        private Dictionary<ushort, OnlineDeviceEDVibroChannelDO> m_VibroChannels = new Dictionary<ushort, OnlineDeviceEDVibroChannelDO>();
        private Dictionary<ushort, OnlineDeviceParamDO> m_TachoChannels = new Dictionary<ushort, OnlineDeviceParamDO>();
        private Dictionary<ushort, OnlineDeviceParamDO> m_RegimeParams = new Dictionary<ushort, OnlineDeviceParamDO>();

        public DateTime DeviceTime { get { return m_DeviceTime.ToLocalTime(); } }
        public MachineRegimeTypes Regime { get { return (MachineRegimeTypes)m_Regime; } }
        public MachineStateTypes State { get { return (MachineStateTypes)m_State; } }

        public uint BadChannelMask { get { return m_BadChannelMask; } }
        public RTOnlineDeviceRegimeStates DeviceRegime { get { return (RTOnlineDeviceRegimeStates)m_DeviceRegime; } set { m_DeviceRegime = (int)value; } }
        public List<ShaftCLED_DO> DataOfCenterLines { get { return m_DataOfCenterLines; } }

        public Dictionary<ushort, OnlineDeviceEDVibroChannelDO> VibroChannels { get { return m_VibroChannels; } set { m_VibroChannels = value; } }
        public Dictionary<ushort, OnlineDeviceParamDO> TachoChannels { get { return m_TachoChannels; } set { m_TachoChannels = value; } }
        public Dictionary<ushort, OnlineDeviceParamDO> RegimeParams { get { return m_RegimeParams; } set { m_RegimeParams = value; } }

        #region IAstdDevParamsED_DO Members
        /// <summary>
        /// Device time, regime, state, mask and device regime go back to their initial values, and
        /// the three channel dictionaries are replaced with new empty ones. DataOfCenterLines is
        /// not cleared. MinValue has the same 0 ticks as the initial value but an Unspecified kind.
        /// </summary>
        void IAstdDevParamsED_DO.Clear()
        {
            m_DeviceTime = DateTime.MinValue;
            m_Regime = (int)MachineRegimeTypes.Unknown;
            m_State = (int)MachineStateTypes.Unknown;
            m_BadChannelMask = 0;
            m_DeviceRegime = (int)RTOnlineDeviceRegimeStates.Undefined;
            m_VibroChannels = new Dictionary<ushort, OnlineDeviceEDVibroChannelDO>();
            m_TachoChannels = new Dictionary<ushort, OnlineDeviceParamDO>();
            m_RegimeParams = new Dictionary<ushort, OnlineDeviceParamDO>();
        }

        /// <summary>
        /// The time crosses COM as a FILETIME in 100 ns ticks since 1601 UTC. A time before 1601,
        /// such as the tick-0 initial value or the one Clear sets, gives 0.
        /// </summary>
        void IAstdDevParamsED_DO.getTime(out long ftValue)
        {
            ftValue = m_DeviceTime.Ticks < DateTime.FromFileTimeUtc(0).Ticks ? 0 : m_DeviceTime.ToFileTimeUtc();
        }
        void IAstdDevParamsED_DO.setTime(long ftValue)
        {
            // The FILETIME is converted to a UTC-kind DateTime; FromFileTimeUtc throws on a
            // negative value.
            m_DeviceTime = DateTime.FromFileTimeUtc(ftValue);
        }
        void IAstdDevParamsED_DO.getRegime(out int regime)
        {
            regime = Convert.ToInt32(m_Regime);
        }
        void IAstdDevParamsED_DO.setRegime(int regime)
        {
            m_Regime = regime;
        }
        void IAstdDevParamsED_DO.getVibroProtection(out int state)
        {
            state = Convert.ToInt32(m_State);
        }
        void IAstdDevParamsED_DO.setVibroProtection(int state)
        {
            m_State = state;
        }
        void IAstdDevParamsED_DO.getBadChannelMask(out uint badChannelMask)
        {
            badChannelMask = m_BadChannelMask;
        }
        void IAstdDevParamsED_DO.setBadChannelMask(uint badChannelMask)
        {
            m_BadChannelMask = badChannelMask;
        }
        #endregion

        #region ICloneable Members
        /// <summary>
        /// Builds a deep copy in which the clone owns its own center-line, parameter and key
        /// objects. The null checks on the dictionaries are needed because the public setters can
        /// assign null.
        /// </summary>
        public object Clone()
        {
            // The new object starts with empty collections from the field initializers, so the
            // loops below add into those.
            var clone = new ParamsED_DO();
            clone.m_DeviceTime = m_DeviceTime;
            clone.m_Regime = m_Regime;
            clone.m_State = m_State;
            clone.m_BadChannelMask = m_BadChannelMask;
            clone.m_DeviceRegime = m_DeviceRegime;
            foreach (ShaftCLED_DO sled in DataOfCenterLines)
                clone.DataOfCenterLines.Add((ShaftCLED_DO)sled.Clone());

            // OnlineDeviceEDVibroChannelDO is a struct and so is never null; a channel is left out
            // instead when its Params is null, because its Clone would fail on Params.Count.
            if (m_VibroChannels != null)
                foreach (var vc in m_VibroChannels)
                    if (vc.Value.Params != null)
                        clone.m_VibroChannels.Add(vc.Key, (OnlineDeviceEDVibroChannelDO)vc.Value.Clone());

            if (m_TachoChannels != null)
                foreach (var tc in m_TachoChannels)
                    if (tc.Value != null)
                        clone.m_TachoChannels.Add(tc.Key, (OnlineDeviceParamDO)tc.Value.Clone());

            // As in the tacho loop, null values are left out of the clone.
            if (m_RegimeParams != null)
                foreach (var rp in m_RegimeParams)
                    if (rp.Value != null)
                        clone.m_RegimeParams.Add(rp.Key, (OnlineDeviceParamDO)rp.Value.Clone());

            return clone;
        }
        #endregion
    }
}
