/*
 * Holds one region of a parameter as a ParamRegionProperties object and is the element type of
 * PEParameterDO.ParamRegions. Clone() creates an empty instance and fills it through
 * Clone(PEParamRegionDO), which copies only Properties through Cloner.Clone.
 */
using System;

namespace Zenledor.PointEditors
{    //Structures
        //DomainObjects
        [System.Serializable()]
        public class PEParamRegionDO : ICloneable
        {
            #region Defines

            private Zenledor.DomainObjects.ParamRegionProperties m_Properties = null;
            
            #endregion Defines

            #region Methods

            public void Clone(PEParamRegionDO destination)
            {                
                destination.Properties = Cloner.Clone(this.Properties);
            }

            /// <summary>
            /// Virtual, so a subclass can override it to return an instance of its own type.
            /// </summary>
            public virtual object Clone()
            {
                PEParamRegionDO clone = new PEParamRegionDO();
                this.Clone(clone);

                return clone;
            }
            
            #endregion Methods

            #region Properties

            public Zenledor.DomainObjects.ParamRegionProperties Properties
            {
                set { m_Properties = value; }
                get { return m_Properties; }
            }

            #endregion Properties
        } //PEParamRegionDO
}
