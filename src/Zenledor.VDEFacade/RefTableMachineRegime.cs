/*
 * Describes one machine regime by its type and a name. The type is kept as an int and converted
 * back through EnumerationConverter when read. Clone copies both fields into a new instance.
 */
using System;

using Zenledor.DomainObjects;

namespace Zenledor.VDEFacade
{
    [Serializable]
    public class RefTableMachineRegime
    {
        int m_TypeID;

        public MachineRegimeTypes TypeID
        {
            get { return (MachineRegimeTypes)EnumerationConverter.ConvertToEnumValue(typeof(MachineRegimeTypes), m_TypeID); }
            set { m_TypeID = (int)value; }
        }
        public string Name;
        public virtual object Clone()
        {
            return new RefTableMachineRegime()
            {
                m_TypeID = m_TypeID,
                Name = Name
            };
        }
    }
}
