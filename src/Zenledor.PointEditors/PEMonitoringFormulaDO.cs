/*
 * Holds a monitoring formula parameter as a MonitoringFormulaProperties object, beside the regions
 * kept in PEParameterDO. Clone() makes a fresh instance and fills it through
 * Clone(PEMonitoringFormulaDO), which copies the base regions first and then the properties.
 */
using System;

namespace Zenledor.PointEditors
{    //Structures
        //DomainObjects
        [System.Serializable()]
        public class PEMonitoringFormulaDO : PEParameterDO
        {
            #region Defines

            private Zenledor.DomainObjects.MonitoringFormulaProperties m_Properties = null;

            #endregion Defines

            #region Methods

            public void Clone(PEMonitoringFormulaDO destination)
            {
                base.Clone(destination);

                destination.Properties = Cloner.Clone(this.Properties);
            }

            public override object Clone()
            {
                PEMonitoringFormulaDO clone = new PEMonitoringFormulaDO();
                this.Clone(clone);

                return clone;
            }

            #endregion Methods
            
            #region PropertiesABSTRACT

            /// <summary>
            /// Returns the MonitoringFormulaProperties through the base ParameterProperties type,
            /// so ParamProps and Properties name one object.
            /// </summary>
            public override Zenledor.DomainObjects.ParameterProperties ParamProps
            {
                get { return m_Properties; }
            }

            #endregion PropertiesABSTRACT

            #region Properties

            public Zenledor.DomainObjects.MonitoringFormulaProperties Properties
            {
                set { m_Properties = value; }
                get { return m_Properties; }
            }

            #endregion Properties
        } //PEMonitoringFormulaDO
}
