/*
 * Holds a fixed pairing of a ValueTypes value and a BaseDO, both set once in the constructor and
 * exposed read-only; the BaseDO reference is stored as given.
 */
using System;

using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDEDatabaseStructXml.Exporter
{
    internal class ParentParameterDO
    {
        private readonly ValueTypes m_ValueType;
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
