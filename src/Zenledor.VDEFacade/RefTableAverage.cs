/*
 * Pairs a name with an average type, storing the type as an integer that the TypeID getter
 * converts back to the enum.
 */
using System;
using Zenledor.DomainObjects;

namespace Zenledor.VDEFacade
{
    [Serializable]
    public class RefTableAverage
    {
        private int m_TypeID;
        public string Name;

        public AverageTypes TypeID { get { return (AverageTypes)Zenledor.DomainObjects.EnumerationConverter.ConvertToEnumValue(typeof(AverageTypes), m_TypeID); } set { m_TypeID = (int)value; } }

        public virtual object Clone()
        {
            return new RefTableAverage() { m_TypeID = m_TypeID, Name = Name };
        }
    }
}
