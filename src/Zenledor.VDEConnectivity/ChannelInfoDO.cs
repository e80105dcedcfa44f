/*
 * Serializable data object derived from BaseDO that ties a channel to its point, model point and
 * element model identifiers and to a channel type. Its properties read and write their fields with
 * no checks.
 */
using System;

using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDEConnectivity
{
    [Serializable]
    // ====================================================================
    // === ChannelInfo Data Object related to data transporting fro     ===
    // === dll to application. It is derived from base DO.              ===
    // ===
    // ====================================================================
    public class ChannelInfoDO : BaseDO
    {
        /// <summary>
        /// Every identifier starts as Guid.Empty and the channel type starts as ChannelTypes.None,
        /// and a property the caller never sets reads back as that value.
        /// </summary>
        private Guid m_ModelPointID = Guid.Empty;
        private Guid m_ElementModelID = Guid.Empty;
        private Guid m_ChannelID = Guid.Empty;
        private Guid m_PointID = Guid.Empty;
        private ChannelTypes m_ChannelType = ChannelTypes.None;

        public ChannelInfoDO()
            : base()
        {
        }

        #region Public Properties

        public Guid ChannelID
        {
            set { m_ChannelID = value; }
            get { return m_ChannelID; }
        }

        public Guid ModelPointID
        {
            set { m_ModelPointID = value; }
            get { return m_ModelPointID; }
        }

        public Guid ElementModelID
        {
            set { m_ElementModelID = value; }
            get { return m_ElementModelID; }
        }

        public Guid PointID
        {
            set { m_PointID = value; }
            get { return m_PointID; }
        }

        public ChannelTypes ChannelType
        {
            set { m_ChannelType = value; }
            get { return m_ChannelType; }
        }

        #endregion // Public Properties
    }
}
