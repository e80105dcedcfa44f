/*
 * Holds the parameter values recorded with one machine event: the event time and ID, and a
 * dictionary of parameters keyed by Guid. It also carries an alarm status, a comment and the
 * machine regime at that time.
 */
using System;
using System.Collections.Generic;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDEConnectivity
{
    [Serializable]
    public sealed class MachineEventParametersValuesDO : BaseDO
    {
        private DateTime m_EventTime;
        public DateTime EventTime
        {
            get { return this.m_EventTime; }
            set { this.m_EventTime = value; }
        }

        private Guid m_EventID;
        public Guid EventID
        {
            get { return this.m_EventID; }
            set { this.m_EventID = value; }
        }

        /// <summary>
        /// Created at construction, so callers can add entries at once; each Guid key can map to
        /// only one parameter, and the setter may replace the whole dictionary, null included.
        /// </summary>
        private Dictionary<Guid, MachineParameterDO> m_Parameters = new Dictionary<Guid, MachineParameterDO>();
        public Dictionary<Guid, MachineParameterDO> Parameters
        {
            get { return this.m_Parameters; }
            set { this.m_Parameters = value; }
        }

        /// <summary>
        /// Starts as EventStatusTypes.Normal, so a new record reports that status until a caller
        /// sets another.
        /// </summary>
        private EventStatusTypes m_AlarmID = EventStatusTypes.Normal;
        public EventStatusTypes AlarmID
        {
            get { return this.m_AlarmID; }
            set { this.m_AlarmID = value; }
        }

        private String m_Comment;
        public String Comment
        {
            get { return this.m_Comment; }
            set { this.m_Comment = value; }
        }

        /// <summary>
        /// Not initialized, so a new record holds the enum's zero value.
        /// </summary>
        private MachineRegimeTypes m_MachineRegime;
        public MachineRegimeTypes MachineRegime
        {
            get { return this.m_MachineRegime; }
            set { this.m_MachineRegime = value; }
        }
    }
}
