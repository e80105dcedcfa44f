/*
 * Defines family data objects with change tracking. FamilyLinkDO ties a parameter, point and
 * channel together at an order number, and FamilyDO groups a Family record with a list of such
 * links. Each link setter raises both the local and the global change flag inherited from BaseDO.
 * FamilyDO works out its own flags from its Family record and its links, so a change to any link
 * is reported as a global change of the family.
 */
using System;
using System.Collections.Generic;

using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDEConnectivity
{
    [Serializable]
    // ================================================================
    // === FamilyLink Data Object related to data transporting fro  ===
    // === dll to application. It is derived from base DO.          ===
    // ===
    // ================================================================
    public class FamilyLinkDO : BaseDO, ICloneable
    {
        private Guid m_ParameterId = Guid.Empty;
        private Guid m_PointId = Guid.Empty;
        private Guid m_ChannelId = Guid.Empty;
        private int m_OrderNumber;

        #region Public Properties

        public int OrderNumber
        {
            set { m_OrderNumber = value; m_IsChanged = true; m_IsGlobalChanged = true; }
            get { return m_OrderNumber; }
        }

        public Guid ParameterId
        {
            set { m_ParameterId = value; m_IsChanged = true; m_IsGlobalChanged = true; }
            get { return m_ParameterId; }
        }

        public Guid PointId
        {
            set { m_PointId = value; m_IsChanged = true; m_IsGlobalChanged = true; }
            get { return m_PointId; }
        }

        public Guid ChannelId
        {
            set { m_ChannelId = value; m_IsChanged = true; m_IsGlobalChanged = true; }
            get { return m_ChannelId; }
        }

        #endregion // Public Properties

        #region ICloneable Members

        /// <summary>
        /// The fields are copied directly rather than through the setters, so the copy does not
        /// raise the clone's change flags.
        /// </summary>
        public object Clone()
        {
            FamilyLinkDO clone = new FamilyLinkDO();

            clone.m_ChannelId = this.m_ChannelId;
            clone.m_ParameterId = this.m_ParameterId;
            clone.m_PointId = this.m_PointId;
            clone.m_OrderNumber = this.m_OrderNumber;

            return clone;
        }

        #endregion
    }

    [Serializable]
    // =============================================================
    // === Family Data Object related to data transporting fro   ===
    // === dll to application. It is derived from base DO. It     ===
    // === contains all family properties and list of family      ===
    // === links.                                                 ===
    // ===
    // =============================================================
    public class FamilyDO : BaseDO
    {
        private Family m_Properties = new Family();
        private List<FamilyLinkDO> m_Links = new List<FamilyLinkDO>();

        #region Public Properties
        
        /// <summary>
        /// Only the Family record and this object's own flag count here; a changed link on its own
        /// leaves IsChanged false.
        /// </summary>
        public override bool IsChanged
        {
            get { return m_Properties.IsChanged || m_IsChanged; }
        }

        public override bool IsGlobalChanged
        {
            get 
            {
                // The links are checked first. For example, setting PointId on any link makes this
                // return true even when the Family record is unchanged.
                for (int i = 0; i < m_Links.Count; i++)
                {
                    if (m_Links[i].IsGlobalChanged)
                    {
                        return true;
                    }
                }

                return m_Properties.IsChanged || m_IsGlobalChanged;
            }
        }

        public Family Properties
        {
            set { m_Properties = value; m_IsChanged = true; m_IsGlobalChanged = true; }
            get { return m_Properties; }
        }

        public List<FamilyLinkDO> Links
        {
            // Replacing the whole list raises only the global flag. Adding to or removing from the
            // existing list through the getter raises neither flag.
            set { m_Links = value; m_IsGlobalChanged = true; }
            get { return m_Links; }
        }

        #endregion // Public Properties
    }
}
