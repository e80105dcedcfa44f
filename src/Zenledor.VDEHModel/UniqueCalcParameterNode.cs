/*
 * Node for a single calculated value of a model point, such as average, peak or kurtosis, held as
 * a CalcParameterDO. SetCalcParameter runs before the base constructor, since its result is the
 * base argument, and registers the data object with whichever dispatcher is current. The
 * constructor then fills an empty name with a localized label chosen by value type. Reinitialize
 * rebinds through the element-model dispatcher. NodeDataLoaded fetches the object again by
 * identifier from either dispatcher and disposes the node if it is gone.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;


namespace Zenledor.VDEHModel
{
    using HierarchicalModel = VDEHModel;

    public class UniqueCalcParameterNode : CalcParameterNode
    {
        public class NodeFactoryArgs
        {
            public CalcParameterDO ParameterDO;
            public System.Guid ParentModelPointODGuid = Guid.Empty;
            public ModelPointNode ParentPoint;
            public SortedDictionary<int, ScalarParameterNode> OrderedList;
            /// <summary>
            /// For Vibrochannel
            /// </summary>
            public ChannelNode ParentChannel;
        }

        /// <summary>
        /// For an element-model dispatcher, the parent channel is read as a VibroChannelNode so its
        /// signal type can be passed to SetCalcParameter; the machine-points call takes no signal
        /// type. Any other dispatcher gives null.
        /// </summary>
        private static CalcParameterDO SetCalcParameter(FactoryStruct fstruct, NodeFactoryArgs args)
        {
             if (fstruct.CurrentNodeDispatcher is ElementModelDispatcher)
             {
                ElementModelDispatcher ENodeDispatcher = fstruct.CurrentNodeDispatcher as ElementModelDispatcher;
                SignalTypes channelType = (args.ParentChannel as VibroChannelNode).Signal.SignalType;
                return ENodeDispatcher.SetCalcParameter(args.ParentModelPointODGuid, args.ParameterDO, channelType);
             }
             else if (fstruct.CurrentNodeDispatcher is MachinePointsDispatcher)
             {
                 MachinePointsDispatcher MPNodeDispatcher = fstruct.CurrentNodeDispatcher as MachinePointsDispatcher;
                 return MPNodeDispatcher.SetCalcParameter(args.ParentModelPointODGuid, args.ParameterDO);
             }

            return null;
        }

        internal static UniqueCalcParameterNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            return new UniqueCalcParameterNode(fstruct, args);
        }


        /// <summary>
        /// Parent model point guid used when registering the data object.
        /// </summary>
        System.Guid m_ParentModelPointODGuid = Guid.Empty;
        UniqueCalcParameterNode(FactoryStruct fstruct, NodeFactoryArgs args)
            : base(fstruct, args.ParentPoint, SetCalcParameter(fstruct, args))
        {
            m_ParentModelPointODGuid = args.ParentModelPointODGuid;
            // A name already set is kept; only empty or null names get a default.
            if (String.IsNullOrEmpty(m_CalcParameterDO.Properties.Name))
            {
                // Resource keys do not always match the value type: Amplitude uses "Peak",
                // EqAmplitude uses "EqPeak" and RMS uses "WaveRms".
                switch (m_CalcParameterDO.Properties.ParameterValueType)
                {
                    case ValueTypes.Average :
                        m_CalcParameterDO.Properties.Name = ResourceLoaderStr.GetString ("Average");
                        break;
                    case ValueTypes.Amplitude :
                        m_CalcParameterDO.Properties.Name = ResourceLoaderStr.GetString("Peak");
                        break;
                    case ValueTypes.PeakPeak :
                        m_CalcParameterDO.Properties.Name = ResourceLoaderStr.GetString("PeakPeak");
                        break;
                    case ValueTypes.Crest :
                        m_CalcParameterDO.Properties.Name = ResourceLoaderStr.GetString("Crest");
                        break;
                    case ValueTypes.Kurtosis :
                        m_CalcParameterDO.Properties.Name = ResourceLoaderStr.GetString("Kurtosis");
                        break;
                    case ValueTypes.Skewness :
                        m_CalcParameterDO.Properties.Name = ResourceLoaderStr.GetString("Skewness");
                        break;
                    case ValueTypes.EqAmplitude :
                        m_CalcParameterDO.Properties.Name = ResourceLoaderStr.GetString("EqPeak");
                        break;
                    case ValueTypes.EqPeakPeak :
                        m_CalcParameterDO.Properties.Name = ResourceLoaderStr.GetString("EqPeakPeak");
                        break;
                    case ValueTypes.RMS :
                        m_CalcParameterDO.Properties.Name = ResourceLoaderStr.GetString("WaveRms");
                        break;
                    // Any other value type stops construction with NotImplementedException.
                    default :
						throw new NotImplementedException("CreateUniqueCalcParameterNode - unknown ParameterValueType");
                }
            }
            // Assigned after the name step, since SetCalcParameter read the channel straight from
            // args.
            m_ParentChannel = args.ParentChannel;
        }

        #region Public Members
        public override object NodeIcon
        {
            get
            {
                return ResourceLoaderGra.GetGraphics("Band");
            }
        }
        public override string IconName
        {
            get
            {
                return "Band";
            }
        }
        #endregion

        /// <summary>
        /// Unlike construction, this path uses only the element-model dispatcher and reads the
        /// signal type from the stored parent channel.
        /// </summary>
        internal override void Reinitialize(System.Guid parentModelPointODGuid, object dataObject)
        {
            CalcParameterDO curCalcParameterDO = dataObject as CalcParameterDO;
            m_ParentModelPointODGuid = parentModelPointODGuid;
            ElementModelDispatcher ENodeDispatcher = m_FStruct.CurrentNodeDispatcher as ElementModelDispatcher;
            SignalTypes channelType = (m_ParentChannel as VibroChannelNode).Signal.SignalType;
            m_CalcParameterDO = ENodeDispatcher.SetCalcParameter(m_ParentModelPointODGuid, curCalcParameterDO, channelType);
            // The base class gets the new object's identifier and ParamRegion before the local
            // identifier is updated.
            base.Reinitialize(m_CalcParameterDO.DOIdentifier, m_CalcParameterDO.ParamRegion);
            m_DOIdentifier = m_CalcParameterDO.DOIdentifier;
        }

        internal override void NodeDataLoaded(object sender, NodeDispatcher.DataLoadedEventArgs e)
        {
            ElementModelDispatcher ENodeDispatcher = m_FStruct.CurrentNodeDispatcher as ElementModelDispatcher;
            MachinePointsDispatcher MPNodeDispatcher = m_FStruct.CurrentNodeDispatcher as MachinePointsDispatcher;
            // The machine-points dispatcher is used whenever the element-model cast gives null.
            m_CalcParameterDO = (ENodeDispatcher != null) ? ENodeDispatcher.GetCalcParameter(m_DOIdentifier) : MPNodeDispatcher.GetCalcParameter(m_DOIdentifier);
            if (m_CalcParameterDO == null)
            {
                // No data object under the stored identifier means it was removed, so the node
                // disposes itself.
                Dispose();
            }
        }

    }
}
