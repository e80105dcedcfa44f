/*
 * Serializable data object wrapping an Organization, with change tracking that also counts changes
 * made inside it.
 */
using System;
using Zenledor.DomainObjects;
using Zenledor.ASTDCommonInterfaces;

namespace Zenledor.VDEFacade
{
    [Serializable]
    public class OrganizationDO : BaseDO
    {
        private Organization m_Properties = new Organization();

        public override bool IsChanged
        {
            get
            {
                // True when the wrapped Organization reports a change or this object was itself
                // marked changed.
                return this.Properties.IsChanged || this.m_IsChanged;
            }
        }
        public override bool IsGlobalChanged
        {
            get
            {
                // Uses Properties.IsChanged as well, so any edit inside the Organization also
                // counts as a global change.
                return this.Properties.IsChanged || this.m_IsGlobalChanged;
            }
        }

        public Organization Properties
        {
            get
            {
                return m_Properties;
            }
            set
            {
                m_Properties = value;
                // Replacing the whole Organization marks both flags.
                this.m_IsChanged = true;
                this.m_IsGlobalChanged = true;
            }
        }
    }
}
