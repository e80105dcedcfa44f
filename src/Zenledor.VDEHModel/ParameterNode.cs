/*
 * Base tree node for parameters: it holds the parent channel node and builds a parameter's display
 * label from the parent channel's signal type. Subclasses supply ParamProperties; the base getter
 * yields null and drops assignments, so ParameterName depends on a subclass overriding it.
 */
using System.Text;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDEHModel
{
    /// <summary>
    /// Узел дерева параметров. От класса ParameterNode унаследованы узлы: ScalarParameter, WaveParameter, EnvelopeParameter, MFormula.
    /// Parameters tree node. 
    /// </summary>
    public class ParameterNode : StructNode
    {
        #region Fields
        /// <summary>
        /// Set by subclasses; while it is null, ParameterName returns the bare parameter name.
        /// </summary>
        protected ChannelNode m_ParentChannel = null;
        #endregion
        internal ParameterNode(FactoryStruct fstruct) : base(fstruct) { }
        #region StructRecord members
        /// <summary>
        /// Starndard parameter properties [Name, UOM, ScalarParamType, etc.]
        /// </summary>
        public virtual ParameterProperties ParamProperties {
            get { return null; }
            set { }
        }
        public virtual string ParameterName
        {
            get
            {
                if (m_ParentChannel == null) return ParamProperties.Name;
                // Wave and envelope parameters get the channel code as a prefix, for example "CH1
                // : Peak". A wave phase whose band is known reads code, the localized word "Phase"
                // and the band name. RPM and speed parameters use the model point's name, and any
                // other signal type yields "###".
                switch (m_ParentChannel.Signal.SignalType)
                {
                    case SignalTypes.WAVE: {
                            if (this.ParamProperties.ParameterValueType == ValueTypes.NUMBER_PHASE) {
                                PhaseCalcParameterNode pcpn = this as PhaseCalcParameterNode;
                                if (pcpn.ParentBand != null)
                                    return m_ParentChannel.ChannelCode + " : " + ResourceLoaderStr.GetString("Phase") + " " + pcpn.ParentBand.BProperties.Name;
                            }
                            return m_ParentChannel.ChannelCode + " : " + this.ParamProperties.Name;
                        }
                    case SignalTypes.ENVELOPE: return m_ParentChannel.ChannelCode + " : " + this.ParamProperties.Name;

                    case SignalTypes.RPM: return m_ParentChannel.ParentModelPoint.MPointProperties.Name;
                    case SignalTypes.SPEED: return m_ParentChannel.ParentModelPoint.MPointProperties.Name;
                    default: return "###";
                }
            }
        }
        #endregion

        public virtual ChannelNode ParentChannel
        {
            get { return m_ParentChannel; }
        }
    }
}
