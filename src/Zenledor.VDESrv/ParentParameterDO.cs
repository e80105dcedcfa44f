/*
 * Pairs a ValueTypes value with a BaseDO reference. Both are set once by the constructor and are
 * exposed only through read-only properties.
 */
using System;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Holds and returns the properties of a DataObject
    /// </summary>
    internal class ParentParameterDO
    {
        private readonly ValueTypes m_ValueType;
        /// <summary>
        /// Stored as given, so later changes to that BaseDO object show through the property.
        /// </summary>
        private readonly BaseDO m_BaseDO;
        public ParentParameterDO(ValueTypes valueType, BaseDO baseDO)
        {
            m_ValueType = valueType;
            m_BaseDO = baseDO;
        }
        public ValueTypes ValueType
        {
            get { return m_ValueType; }
        }
        public BaseDO BaseDO
        {
            get { return m_BaseDO; }
        }
    }
}
