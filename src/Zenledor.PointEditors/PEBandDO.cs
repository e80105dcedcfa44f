/*
 * Holds one band parameter: band properties, a rotation number, an optional phase sub-parameter
 * and a list of relative order numbers, on top of the regions kept by PEParameterDO. Clone()
 * creates an empty PEBandDO and fills it through Clone(PEBandDO). That method first lets the base
 * copy the regions, then copies each own field.
 */
using System;
using System.Collections.Generic;

namespace Zenledor.PointEditors
{    //Structures
        //DomainObjects
        [System.Serializable()]
        public class PEBandDO : PEParameterDO
        {
            #region Structs

            private Zenledor.DomainObjects.BandProperties m_Properties = null;
            private int m_RotationNumber;
            /// <summary>
            /// Starts null, so a band need not carry a phase.
            /// </summary>
            private PECalcParameterDO m_Phase;  //=null

            private List<int> m_RelBandOrderNumbers = null;

            #endregion Structs

            #region Methods

            public void Clone(PEBandDO destination)
            {
                // Base fields go first; without this call the copy's ParamRegions would keep
                // whatever the destination already held.
                base.Clone(destination);
                
                destination.Properties = Cloner.Clone(this.Properties);
                destination.RotationNumber = RotationNumber;
                destination.Phase = Cloner.Clone(Phase);
                // The int list goes through Cloner.Copy, while the object fields above use
                // Cloner.Clone.
                destination.RelBandOrderNumbers = Cloner.Copy(RelBandOrderNumbers);
            }

            public override object Clone()
            {
                PEBandDO clone = new PEBandDO();
                this.Clone(clone);

                return clone;
            }

            #endregion Methods
            
            #region PropertiesABSTRACT

            /// <summary>
            /// Returns the BandProperties through the base ParameterProperties type, so generic
            /// code reads the same object that Properties sets.
            /// </summary>
            public override Zenledor.DomainObjects.ParameterProperties ParamProps
            {
                get { return m_Properties; }
            }

            #endregion PropertiesABSTRACT            

            #region Properties

            public Zenledor.DomainObjects.BandProperties Properties
            {
                set { m_Properties = value; }
                get { return m_Properties; }
            }

            public int RotationNumber
            {
                set { m_RotationNumber = value; }
                get { return m_RotationNumber; }
            }

            public PECalcParameterDO Phase
            {
                set { m_Phase = value; }
                get { return m_Phase; }
            }

            public List<int> RelBandOrderNumbers
            {
                set { m_RelBandOrderNumbers = value; }
                get { return m_RelBandOrderNumbers; }
            }
            
            #endregion Properties
        } //PEBandDO
}
