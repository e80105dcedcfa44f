/*
 * Abstract base of the parameter domain objects, holding the list of regions they share.
 * Subclasses implement Clone() and ParamProps. Their typed Clone overloads call
 * Clone(PEParameterDO) first, so the regions are copied before their own fields.
 */
using System;
using System.Collections.Generic;

namespace Zenledor.PointEditors
{    //Structures
        //DomainObjects
        [System.Serializable()]
        public abstract class PEParameterDO : ICloneable
        {
            #region Defines

            /// <summary>
            /// Starts null, so an instance without regions holds null rather than an empty list.
            /// </summary>
            private List<PEParamRegionDO> m_ParamRegions = null;//<= PERA
            
            #endregion Defines

            #region Methods

            public abstract object Clone();
            
            public void Clone(PEParameterDO destination)
            {
                destination.ParamRegions = Cloner.Clone(ParamRegions);
            }

            #endregion Methods
            
            #region PropertiesABSTRACT

            /// <summary>
            /// Lets callers read the properties of any subclass through the common
            /// ParameterProperties type.
            /// </summary>
            public abstract Zenledor.DomainObjects.ParameterProperties ParamProps
            {
                get;
            }

            #endregion PropertiesABSTRACT

            #region Properties

            public List<PEParamRegionDO> ParamRegions
            {
                set { m_ParamRegions = value; }
                get { return m_ParamRegions; }
            }

            #endregion Properties
        } //PEParameterDO
}
