/*
 * Base for route objects that can be locked: two flags, both true on construction, decide whether
 * properties may change and whether child entities may be added, and CheckModify and
 * CheckAddNewEntity throw NotSupportedException when the matching flag is false. Derived
 * SetModifyFags overrides pass the flags on to their children.
 */
using System;

using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon;

namespace Zenledor.Astd3DataFiles
{
    internal class InspectionRouteObjectBase
    {
        protected bool m_fCanModify;
        protected bool m_fCanAddNewEntity;

        internal InspectionRouteObjectBase()
        {
            m_fCanModify = true;
            m_fCanAddNewEntity = true;
        }

        internal virtual void SetModifyFags(bool fCanModify, bool fCanAddNewEntity)
        {
            m_fCanModify = fCanModify;
            m_fCanAddNewEntity = fCanAddNewEntity;
        }

        protected void CheckModify()
        {
            if (!m_fCanModify)
                throw new NotSupportedException();
        }

        protected void CheckAddNewEntity()
        { 
            if (!m_fCanAddNewEntity)
                throw new NotSupportedException();        
        }

    }
}
