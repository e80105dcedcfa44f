/*
 * Holds envelope signal settings as an EnvelopeProperties object on top of PESignalParametersDO.
 * The parameterless constructor passes SignalTypes.Envelope to the base, so every instance, clones
 * included, starts with that signal type. Clone() builds a fresh instance and fills it through
 * Clone(PEEnvelopeParametersDO), copying the base part before Properties.
 */
using System;

namespace Zenledor.PointEditors
{    //Structures
        //DomainObjects
        [System.Serializable()]
        public class PEEnvelopeParametersDO : PESignalParametersDO
        {
            #region Defines

            private Zenledor.DomainObjects.EnvelopeProperties m_Properties = null;

            #endregion Defines

            #region Methods

            public PEEnvelopeParametersDO()
                : base(Zenledor.DomainObjects.SignalTypes.Envelope)
            {
            }

            public void Clone(PEEnvelopeParametersDO destination)
            {
                base.Clone(destination);
                
                destination.Properties = Cloner.Clone(this.Properties);
            }

            public override object Clone()
            {
                PEEnvelopeParametersDO clone = new PEEnvelopeParametersDO();
                this.Clone(clone);

                return clone;
            }

            #endregion Methods

            #region Properties

            public Zenledor.DomainObjects.EnvelopeProperties Properties
            {
                set { m_Properties = value; }
                get { return m_Properties; }
            }
            
            #endregion Properties
        } //PEEnvelopeParametersDO
}
