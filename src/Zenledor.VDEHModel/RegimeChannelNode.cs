/*
 * A channel node whose single signal is a regime parameter node built from the channel's data
 * object. The signal is created in the constructor and registered in the inherited parameter map.
 * It then follows the channel through change tracking, reinitialization and disposal, with the
 * base handled first each time.
 */
using System;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using SC = System.ComponentModel;
using SD = System.Drawing;

namespace Zenledor.VDEHModel
{
    /// <summary>
    /// Режимный канал
    /// </summary>
    public class RegimeChannelNode : ChannelNode
    {
        private readonly RegimeParameterNode m_Signal;

        internal RegimeChannelNode(FactoryStruct fstruct, NodeFactoryArgs args)
            : base(fstruct, args)
        {
            // Expects the channel data object to be a RegimeChannelDO. The signal node receives
            // this channel plus the base's parent point and model point identifier, so base
            // construction must already have set those.
            RegimeChannelDO regimeChannel = args.ChannlDo as RegimeChannelDO;
            RegimeParameterNode.NodeFactoryArgs regPrmArgs = new RegimeParameterNode.NodeFactoryArgs();
            regPrmArgs.ParamDO = regimeChannel.RegimeParameter;
            regPrmArgs.ParentPoint = m_ParentPoint;
            regPrmArgs.ParentChannel = this;
            regPrmArgs.ParentModelPointODGuid = m_ParentModelPointDOGuid;
            m_Signal = RegimeParameterNode.NodeFactory(m_FStruct, regPrmArgs);
            // Registered in the inherited map under the parameter's own identifier.
            m_ParametersArray.Add(m_Signal.ParamProperties.Identifier, m_Signal);
        }

        public override bool IsChanged
        {
            get
            {
                // Reports a change if either the channel's own data or its signal has changed.
                return base.IsChanged || m_Signal.IsChanged;
            }
        }

        // signal
        public override ISignalParameterNode Signal { get { return m_Signal; } }

        public override object NodeIcon { get { return ResourceLoaderGra.GetGraphics("ParameterChannel"); } }
        public override string IconName { get { return "ParameterChannel"; } }

        /// <summary>
        /// The base is reinitialized before the signal, which receives the same model point
        /// identifier and the new RegimeParameter.
        /// </summary>
        internal override void Reinitialize(Guid parentModelPointODGuid, object dataObject)
        {
            base.Reinitialize(parentModelPointODGuid, dataObject);
            RegimeChannelDO regimeChannel = dataObject as RegimeChannelDO;
            m_Signal.Reinitialize(parentModelPointODGuid, regimeChannel.RegimeParameter);
        }

        public override void Dispose()
        {
            base.Dispose();
            m_Signal.Dispose();
        }
    }
}
