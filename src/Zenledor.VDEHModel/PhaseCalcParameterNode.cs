/*
 * Represents the phase parameter of a band as a calculation-parameter node. The constructor lets
 * the base class take the incoming CalcParameterDO. For an element-model or machine-points
 * dispatcher, it then replaces that object with the one SetPhase returns under the parent band's
 * guid, and records its DOIdentifier. Reinitialize and NodeDataLoaded work through the
 * element-model dispatcher: one rebinds with SetPhase, the other fetches again with GetPhase by
 * the stored identifier.
 */
using System;
using System.Text;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;


namespace Zenledor.VDEHModel
{
    using HierarchicalModel = VDEHModel;

    public class PhaseCalcParameterNode : CalcParameterNode
    {
        public class NodeFactoryArgs
        {
            public System.Guid ParentRelBandODGuid = Guid.Empty;
            public ModelPointNode ParentPoint;
            public CalcParameterDO CalcParameterDO;
            /// <summary>
            /// For Vibrochannel
            /// </summary>
            public ChannelNode ParentChannel;
            /// <summary>
            /// For RelBand
            /// </summary>
            public RelBandNode ParentBand;
        }

        internal static PhaseCalcParameterNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            return new PhaseCalcParameterNode(fstruct, args);
        }


        /// <summary>
        /// Parent guid passed to SetPhase; it is replaced on each Reinitialize.
        /// </summary>
        System.Guid m_ParentRelBandODGuid = Guid.Empty;
        readonly RelBandNode m_ParentBand;
        PhaseCalcParameterNode(FactoryStruct fstruct, NodeFactoryArgs args)
            : base(fstruct, args.ParentPoint, args.CalcParameterDO)
        {
            m_ParentRelBandODGuid = args.ParentRelBandODGuid;
            if (fstruct.CurrentNodeDispatcher is ElementModelDispatcher)
            {
                ElementModelDispatcher ENodeDispatcher = fstruct.CurrentNodeDispatcher as ElementModelDispatcher;
                // With any other dispatcher type, the object given to the base constructor stays
                // in m_CalcParameterDO.
                m_CalcParameterDO = ENodeDispatcher.SetPhase(m_ParentRelBandODGuid, m_CalcParameterDO);
            }
            else if (fstruct.CurrentNodeDispatcher is MachinePointsDispatcher)
            {
                MachinePointsDispatcher MPNodeDispatcher = fstruct.CurrentNodeDispatcher as MachinePointsDispatcher;
                m_CalcParameterDO = MPNodeDispatcher.SetPhase(m_ParentRelBandODGuid, m_CalcParameterDO);
            }
            

            m_DOIdentifier = m_CalcParameterDO.DOIdentifier;
            // The name is overwritten with the localized "Phase" string on every construction,
            // whatever the data object held.
            m_CalcParameterDO.Properties.Name = ResourceLoaderStr.GetString("Phase");
            m_ParentChannel = args.ParentChannel;
            m_ParentBand = args.ParentBand;
        }

        #region Public Members
        public override object NodeIcon
        {
            get
            {
                return ResourceLoaderGra.GetGraphics("Phase");
            }
        }
        public override string IconName
        {
            get
            {
                return "Phase";
            }
        }

        public RelBandNode ParentBand
        {
            get { return m_ParentBand; }
        }
        #endregion

        internal override void Reinitialize(Guid parentRelBandODGuid, object dataObject)
        {
            m_ParentRelBandODGuid = parentRelBandODGuid;
            CalcParameterDO curCalcParameterDO = dataObject as CalcParameterDO;
            ElementModelDispatcher ENodeDispatcher = m_FStruct.CurrentNodeDispatcher as ElementModelDispatcher;
            m_CalcParameterDO = ENodeDispatcher.SetPhase(m_ParentRelBandODGuid, curCalcParameterDO);
            // Passes the phase object's own identifier and its ParamRegion on to the base class
            // before the local identifier is updated.
            base.Reinitialize(m_CalcParameterDO.DOIdentifier, m_CalcParameterDO.ParamRegion);
            m_DOIdentifier = m_CalcParameterDO.DOIdentifier;
        }

        internal override void NodeDataLoaded(object sender, NodeDispatcher.DataLoadedEventArgs e)
        {
            ElementModelDispatcher ENodeDispatcher = m_FStruct.CurrentNodeDispatcher as ElementModelDispatcher;
            m_CalcParameterDO = ENodeDispatcher.GetPhase(m_DOIdentifier);
            // No phase under the stored identifier means it was removed, so the node disposes
            // itself.
            if (m_CalcParameterDO == null)
            {
                Dispose();
            }
        }

    }
}
