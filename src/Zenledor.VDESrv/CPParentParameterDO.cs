/*
 * Holds a domain value type paired with a facade base object. Both are set once in the constructor
 * and read back through get-only properties.
 */
using System;
using Domain_Objects = Zenledor.DomainObjects;
using Facade = Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    #region CPParentParameterDO Class Definition

    internal class CPParentParameterDO
    {
        #region Constructors and Destructors

        /// <summary>
        /// Stores both arguments as given without checks, so a null baseDO is kept and returned by
        /// BaseDO.
        /// </summary>
        public CPParentParameterDO(Domain_Objects.ValueTypes valueType, Facade.BaseDO baseDO)
        {
            m_ValueType = valueType;
            m_BaseDO = baseDO;
        }

        #endregion

        #region Public Methods

        public Domain_Objects.ValueTypes ValueType
        {
            get { return m_ValueType; }
        }

        public Facade.BaseDO BaseDO
        {
            get { return m_BaseDO; }
        }

        #endregion

        #region Class Member Declarations

        private readonly Domain_Objects.ValueTypes m_ValueType;
        private readonly Facade.BaseDO m_BaseDO;

        #endregion
    };

    #endregion
}
