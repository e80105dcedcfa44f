using System;
using System.Collections.Generic;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDEConnectivity
{
    /// <summary>
    /// A Data Object for subentities.
    /// Status of the entity is set using the device event data sent.
    /// Possible Status Values: ALARM, INACTIVE
    /// </summary>
    [Serializable]
    public class SubEntitiesDO : BaseDO
    {
        /// <summary>
        /// The alarm state starts as Inactive, so an object without event data reads as inactive.
        /// </summary>
        private EventStatusTypes m_AlarmType = EventStatusTypes.Inactive;
        /// <summary>
        /// -1 is the unset marker. Callers should treat any negative value as "not determined".
        /// </summary>
        private int m_isData = -1;//attention!! At present,this site can't be Minus. Can be changed in the future. To reduce network flow.
        private int m_isFullData = -1;//attention!! At present,this site can't be Minus. Can be changed in the future. To reduce network flow.
        private Dictionary<Guid, EventStatusTypes> m_Point = new Dictionary<Guid, EventStatusTypes>();
        private Dictionary<Guid, bool> m_PointData = new Dictionary<Guid, bool>();
        private Dictionary<Guid, bool> m_PointFullData = new Dictionary<Guid, bool>();



        #region Public Properties
        public EventStatusTypes AlarmType
        {
            get { return m_AlarmType; }
            set { m_AlarmType = value; }
        }
        public int IsData
        {
            get { return m_isData; }
            set { m_isData = value; }
        }
        public int IsFullData
        {
            get { return m_isFullData; }
            set { m_isFullData = value; }
        }
        public Dictionary<Guid, EventStatusTypes> Point
        {
            // The setter replaces the whole map. Assigning null makes later reads return null.
            set { m_Point = value; }
            get { return m_Point; }
        }
        public Dictionary<Guid, bool> PointData
        {
            set { m_PointData = value; }
            get { return m_PointData; }
        }
        public Dictionary<Guid, bool> PointFullData
        {
            set { m_PointFullData = value; }
            get { return m_PointFullData;}
        }
        #endregion
    }
}
