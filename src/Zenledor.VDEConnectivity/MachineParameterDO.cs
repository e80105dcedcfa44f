/*
 * Describes one measured parameter. It links to its point, channel settings and parameter settings
 * by Guid, and holds a name, an optional value, a unit type, an alarm status and a signal type.
 * Only the Value setter marks the object as changed, through the inherited m_IsChanged flag.
 */
using System;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDEConnectivity
{
    [Serializable]
    public sealed class MachineParameterDO : BaseDO
    {
        private Guid m_PointID;
        public Guid PointID
        {
            get { return m_PointID; }
            set { m_PointID = value; }
        }

        private Guid m_ChannelSettingsID;
        public Guid ChannelSettingsID
        {
            get { return this.m_ChannelSettingsID; }
            set { this.m_ChannelSettingsID = value; }
        }

        private Guid m_ParameterSettingsID;
        public Guid ParameterSettingsID
        {
            get { return this.m_ParameterSettingsID; }
            set { this.m_ParameterSettingsID = value; }
        }

        private String m_Name;
        public String Name
        {
            get { return this.m_Name; }
            set { this.m_Name = value; }
        }

        /// <summary>
        /// Nullable, so null can stand for a parameter with no reading; the default on a new object
        /// is null.
        /// </summary>
        private Nullable<Single> m_Value;
        public Nullable<Single> Value
        {
            get { return this.m_Value; }
            // Any assignment, even null or the same value, sets m_IsChanged to true; nothing here
            // clears it, and the other setters leave it untouched.
            set { m_IsChanged = true; m_Value = value; }
        }

        private Int32 m_UnitTypeID;
        public Int32 UnitTypeID
        {
            get { return this.m_UnitTypeID; }
            set { this.m_UnitTypeID = value; }
        }

        private EventStatusTypes m_AlarmID;
        public EventStatusTypes AlarmID
        {
            get { return this.m_AlarmID; }
            set { this.m_AlarmID = value; }
        }

        private SignalTypes m_SignalType;
        public SignalTypes SignalType
        {
            get { return this.m_SignalType; }
            set { this.m_SignalType = value; }
        }
    }
}
