/*
 * Holds a calculated parameter whose only own data is a ParameterProperties object, beside the
 * regions kept in PEParameterDO. Clone() makes a fresh instance and fills it through
 * Clone(PECalcParameterDO), copying the base regions first and then the properties.
 */
using System;

namespace Zenledor.PointEditors
{    //Structures
        //DomainObjects
        [System.Serializable()]
        public class PECalcParameterDO : PEParameterDO
        {
            #region Defines

            private Zenledor.DomainObjects.ParameterProperties m_Properties = null;

            #endregion Defines

            #region Methods

            public void Clone(PECalcParameterDO destination)
            {
                // Copies ParamRegions before the own field; without it the copy would keep its own
                // region list.
                base.Clone(destination);

                destination.Properties = Cloner.Clone(this.Properties);
            }

            public override object Clone()
            {
                PECalcParameterDO clone = new PECalcParameterDO();
                this.Clone(clone);

                return clone;
            }

            #endregion Methods
            
            #region PropertiesABSTRACT

            /// <summary>
            /// Returns the same object Properties holds, so ParamProps and Properties always agree
            /// here.
            /// </summary>
            public override Zenledor.DomainObjects.ParameterProperties ParamProps
            {
                get { return m_Properties; }
            }

            #endregion PropertiesABSTRACT

            #region Properties

            public Zenledor.DomainObjects.ParameterProperties Properties
            {
                set { m_Properties = value; }
                get { return m_Properties; }
            }
            
            #endregion Properties
        } //PECalcParameterDO
}
