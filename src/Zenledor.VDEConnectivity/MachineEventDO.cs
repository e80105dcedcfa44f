/*
 * Defines serializable records of one machine event: its Guid, time and comment, and three Boolean
 * flags for horizontal, vertical and axial directions. The fields are protected, so subclasses can
 * use them directly. MachineEventDO2 adds the name of the tacho channel the event came from.
 */
using System;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDEConnectivity
{
    #region MachineEventDO
    [Serializable]
    public class MachineEventDO : BaseDO
    {
        protected Guid m_EventId;
        public Guid EventId
        {
            get { return this.m_EventId; }
            set { m_EventId = value; }
        }

        /// <summary>
        /// Non-nullable, so an event built without setting it reads DateTime.MinValue.
        /// </summary>
        protected DateTime m_EventTime;
        public DateTime EventTime
        {
            get { return this.m_EventTime; }
            set { this.m_EventTime = value; }
        }

        protected String m_Comment;
        public String Comment
        {
            get { return this.m_Comment; }
            set { this.m_Comment = value; }
        }

        /// <summary>
        /// The three direction flags are independent, so any combination, including none or all
        /// three, can be set.
        /// </summary>
        protected Boolean m_ContainsDirectionHor;
        public Boolean ContainsDirectionHor
        {
            get { return this.m_ContainsDirectionHor; }
            set { this.m_ContainsDirectionHor = value; }
        }

        protected Boolean m_ContainsDirectionVert;
        public Boolean ContainsDirectionVert
        {
            get { return this.m_ContainsDirectionVert; }
            set { this.m_ContainsDirectionVert = value; }
        }

        protected Boolean m_ContainsDirectionAxial;
        public Boolean ContainsDirectionAxial
        {
            get { return this.m_ContainsDirectionAxial; }
            set { this.m_ContainsDirectionAxial = value; }
        }
    }
    #endregion

    #region MachineEventDO2
    /// <summary>
    /// Adds one auto-property that stays null until set; all base fields and properties are
    /// inherited unchanged.
    /// </summary>
    [Serializable]
    public class MachineEventDO2: MachineEventDO
    {
        /// <summary>
        /// Имя канала, с которого пришло событие
        /// </summary>
        public string TachoChannelName { get; set; }
    }
    #endregion 

}
