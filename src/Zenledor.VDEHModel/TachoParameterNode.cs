/*
 * Tree node for a tachometer RPM parameter that always reports the SPEED signal type. Its
 * RPMParamDO is registered through the MachineModelDispatcher that is current in the factory
 * structure, both on construction and on reinitialization. Only its DOIdentifier survives data
 * reloads: NodeDataLoaded fetches the object again by that id and disposes the node if it is gone,
 * and NodeDataUnloaded drops the reference. The property getters call LoadData before reading
 * m_ParamDO.
 */
using System;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;
using Zenledor.VDEFacade;

namespace Zenledor.VDEHModel
{
    public class TachoParameterNode : ScalarParameterNode, ISignalParameterNode
    {
        public SignalTypes SignalType {
            get { return SignalTypes.SPEED; }
        }
        #region ISignalParameterNode Members
        private const Boolean m_IsChanged = false;
        #endregion
        #region Fields
        RPMParamDO m_ParamDO = null;
        protected Guid m_DOIdentifier;
        private Guid m_ParentModelPointODGuid;
        #endregion
        #region NodeFactory

        internal static TachoParameterNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            return new TachoParameterNode(fstruct, args);
        }

        public class NodeFactoryArgs
        {
            public ModelPointNode ParentPoint;
            public Guid ParentModelPointODGuid;
            public RPMParamDO ParamDO;
            public ChannelNode ParentChannel;
        }

        #endregion
        /// <summary>
        /// The base constructor builds the regions node from args.ParamDO's own id and regions;
        /// m_ParamDO and m_DOIdentifier then come from the result of SetRPMParameter.
        /// </summary>
        internal TachoParameterNode(FactoryStruct fstruct, NodeFactoryArgs args)
            : base(fstruct, args.ParentPoint, args.ParamDO.DOIdentifier, args.ParamDO.ParamRegion)
        {
            this.m_ParentChannel = args.ParentChannel;
            this.m_ParentPoint = args.ParentPoint;
            this.m_ParentModelPointODGuid = args.ParentModelPointODGuid;
            MachineModelDispatcher msd = m_FStruct.CurrentNodeDispatcher as MachineModelDispatcher;
            m_ParamDO = msd.SetRPMParameter(m_ParentModelPointODGuid, args.ParamDO);
            m_DOIdentifier = m_ParamDO.DOIdentifier;
        }

        /// <summary>
        /// LoadData is called first so that, after NodeDataUnloaded has cleared m_ParamDO, the
        /// getter reads a reloaded object.
        /// </summary>
        public override bool IsChanged {
            get {
                LoadData();
                return m_ParamDO.Properties.IsChanged;
            }
        }
        #region IParameterNodeProperties Members

        public override ParameterProperties ParamProperties {
            get {
                LoadData();
                return m_ParamDO.Properties;
            }
        }
        #endregion
        #region Reinitialize method
        /// <summary>
        /// The new parameter is registered under parentModelPointODGuid, which is kept for later
        /// use. The regions are then rebuilt from paramDO's own id and region list.
        /// </summary>
        internal override void Reinitialize(Guid parentModelPointODGuid, Object dataObject)
        {
            m_ParentModelPointODGuid = parentModelPointODGuid;
            RPMParamDO paramDO = dataObject as RPMParamDO;
            MachineModelDispatcher msd = m_FStruct.CurrentNodeDispatcher as MachineModelDispatcher;
            m_ParamDO = msd.SetRPMParameter(m_ParentModelPointODGuid, paramDO);
            m_DOIdentifier = m_ParamDO.DOIdentifier;
            base.Reinitialize(paramDO.DOIdentifier, paramDO.ParamRegion);
        }
        #endregion
        #region Events/Handlers
        internal override void NodeDataLoaded(Object sender, NodeDispatcher.DataLoadedEventArgs e)
        {
            MachineModelDispatcher msd = m_FStruct.CurrentNodeDispatcher as MachineModelDispatcher;
            m_ParamDO = msd.GetRPMParameter(m_DOIdentifier);
            // A parameter that is no longer known to the dispatcher after a reload disposes this
            // node, along with its regions node.
            if(m_ParamDO == null) Dispose();
        }

        internal override void NodeDataUnloaded(Object sender, NodeDispatcher.DataUnloadedEventArgs e)
        {
            m_ParamDO = null;
        }
        #endregion
    }
}
