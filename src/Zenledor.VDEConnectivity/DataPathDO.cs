/*
 * Serializable data object derived from BaseDO that holds a chain of identifiers for one piece of
 * data. The chain runs from data and channel up through point, element, machine, workshop and
 * plant to organization. Each property reads and writes its own field with no checks, and nothing
 * makes the levels agree with one another.
 */
using System;

using Zenledor.VDEFacade;

namespace Zenledor.VDEConnectivity
{
    [Serializable]
    // ====================================================================
    // === DataPath Data Object related to data transporting fro        ===
    // === dll to application. It is derived from base DO.              ===
    // ===
    // ====================================================================
    public class DataPathDO : BaseDO
    {
        #region Public Properties

        public Guid DataId
        {
            set { m_DataId = value; }
            get { return m_DataId; }
        }

        public Guid ChannelId
        {
            set { m_ChannelId = value; }
            get { return m_ChannelId; }
        }

        public Guid PointId
        {
            set { m_PointId = value; }
            get { return m_PointId; }
        }

        public Guid ElementId
        {
            set { m_ElementId = value; }
            get { return m_ElementId; }
        }

        public Guid MachineId
        {
            set { m_MachineId = value; }
            get { return m_MachineId; }
        }

        public Guid WorkShopId
        {
            set { m_WorkShopId = value; }
            get { return m_WorkShopId; }
        }

        public Guid PlantId
        {
            set { m_PlantId = value; }
            get { return m_PlantId; }
        }

        public Guid OrganizationId
        {
            set { m_OrganizationId = value; }
            get { return m_OrganizationId; }
        }
        
        #endregion // Public Properties


        #region Protected Data Members

        /// <summary>
        /// All eight identifiers default to Guid.Empty, so a level that is never set reads back as
        /// the empty Guid. Guid is a value type, so these properties can never return null.
        /// </summary>
        private Guid m_ChannelId = Guid.Empty;
        private Guid m_PointId = Guid.Empty;
        private Guid m_ElementId = Guid.Empty;
        private Guid m_MachineId = Guid.Empty;
        private Guid m_WorkShopId = Guid.Empty;
        private Guid m_PlantId = Guid.Empty;
        private Guid m_OrganizationId = Guid.Empty;
        private Guid m_DataId = Guid.Empty;
        
        #endregion // Protected Data Members
    }
}
