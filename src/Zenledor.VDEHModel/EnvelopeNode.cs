/*
 * Wraps an envelope signal's data object as a model node and keeps its crest-factor node and
 * modulation-band node in step with that object. The constructor and NodeDataLoaded fetch the
 * envelope from whichever dispatcher the factory struct carries. After an unload clears it, the
 * node re-reads it by m_DOIdentifier. CreateControlParameters rebuilds the bands node and the
 * single crest node and registers the crest in collections shared with the parent point and
 * channel. Reinitialize rebinds the node to a new parent point and data object, reusing child
 * nodes that already exist.
 */
using System;
using System.Collections.Generic;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDEHModel
{
    [Serializable]
    public class EnvelopeNode : ParameterNode, ISignalParameterNode
    {
        /// <summary>
        /// Parameter nodes keyed by identifier, shared with the caller that built the factory args
        /// and handed on to the bands node. It may be null, which is why writes to it are guarded.
        /// </summary>
        private readonly Dictionary<Guid, ScalarParameterNode> m_ParametersArray;
        private EnvelopeDO m_EnvelopeDO;
        /// <summary>
        /// Kept so NodeDataLoaded can fetch the envelope again after NodeDataUnloaded sets
        /// m_EnvelopeDO to null.
        /// </summary>
        protected Guid m_DOIdentifier;
        private BandsNode m_ModulationFactors;
        /// <summary>
        /// Null while the envelope has no crest entry or no node has been built for it yet.
        /// </summary>
        private UniqueCalcParameterNode m_Crest;
        private readonly ModelPointNode m_ParentPoint;
        /// <summary>
        /// Shared registry keyed by order number. This class adds to it only when a number is free,
        /// so the first node filed under a number keeps it.
        /// </summary>
        private readonly SortedDictionary<int, ScalarParameterNode> m_OrderedList;
        private Guid m_ParentModelPointODGuid;

        internal static EnvelopeNode NodeFactory(FactoryStruct fstruct, 
                                           NodeFactoryArgs args)
        {
            return new EnvelopeNode(fstruct, args);
        }

        private EnvelopeNode(FactoryStruct fstruct,
                             NodeFactoryArgs args)
                                : base(fstruct)
        {
            // The dispatcher receives the channel's signal object, and the object it returns, not
            // the argument, becomes this node's data.
            if (fstruct.CurrentNodeDispatcher is ElementModelDispatcher)
            {
                var dispatcher = fstruct.CurrentNodeDispatcher as ElementModelDispatcher;
                m_EnvelopeDO = dispatcher.SetEnvelope(args.ParentModelPointODGuid, args.ChannelDO.SignalDO as EnvelopeDO);
            }
            else if (fstruct.CurrentNodeDispatcher is MachinePointsDispatcher)
            {
                var dispatcher = fstruct.CurrentNodeDispatcher as MachinePointsDispatcher;
                m_EnvelopeDO = dispatcher.SetEnvelope(args.ParentModelPointODGuid, args.ChannelDO.SignalDO as EnvelopeDO);
            }
            m_DOIdentifier = m_EnvelopeDO.DOIdentifier;
            m_ParentChannel = args.ParentChannel;
            m_ParametersArray = args.ParametersArray;

            m_ParentModelPointODGuid = args.ParentModelPointODGuid;
            m_OrderedList = args.OrderedList;
            m_ParentPoint = args.ParentPoint;
        }

        /// <summary>
        /// Keeps the node itself while switching it to new data. The bands node is reinitialized
        /// only if it was already built. The crest node is reused when present, created when the
        /// new data has a crest entry, and dropped when it has none. Entries already in the shared
        /// collections are left in place, so a crest whose order number or identifier is taken
        /// keeps the earlier entry.
        /// </summary>
        internal override void Reinitialize(Guid parentModelPointODGuid, Object dataObject)
        {
            m_ParentModelPointODGuid = parentModelPointODGuid;
            var envDO = dataObject as EnvelopeDO;

            var dispatcher = m_FStruct.CurrentNodeDispatcher as ElementModelDispatcher;
            m_EnvelopeDO = dispatcher.SetEnvelope(m_ParentModelPointODGuid, envDO);
            m_DOIdentifier = m_EnvelopeDO.DOIdentifier;
            if (m_ModulationFactors != null)
            {
                m_ModulationFactors.Reinitialize(m_ParentModelPointODGuid, m_EnvelopeDO.Bands);
            }
            CalcParameterDO parameterDO;
            parameterDO = CommonNodeDispatcher.FindCalcParameter(m_EnvelopeDO.CalcParameters, Zenledor.DomainObjects.ValueTypes.CrestFactor);
            if (parameterDO != null)
            {
                if (m_Crest == null)
                {
                    CreateCrestNode(parameterDO);
                }
                else
                {
                    m_Crest.Reinitialize(m_ParentModelPointODGuid, parameterDO);
                }
                if (!m_OrderedList.ContainsKey(m_Crest.Properties.OrderNumer))
                {
                    m_OrderedList.Add(m_Crest.Properties.OrderNumer, m_Crest);
                }
                if (m_ParametersArray != null && !m_ParametersArray.ContainsKey(m_Crest.Properties.Identifier))
                {
                    m_ParametersArray.Add(m_Crest.Properties.Identifier, m_Crest);
                }
            }
            else
            {
                m_Crest = null;
            }
        }

        /// <summary>
        /// Acts only when the envelope has no crest entry. It then builds a node from a new 4-byte
        /// floating-point crest-factor data object. Otherwise the call only loads data and
        /// initializes control parameters.
        /// </summary>
        public void CreateCrest()
        {
            LoadData();
            InitControlParameters();
            CalcParameterDO parameterDO;
            parameterDO = CommonNodeDispatcher.FindCalcParameter(m_EnvelopeDO.CalcParameters, Zenledor.DomainObjects.ValueTypes.CrestFactor);
            if (parameterDO == null)
            {
                var crest = new CalcParameterDO();
                crest.Properties.DataSize = Zenledor.DomainObjects.DataSizes.D4;
                crest.Properties.DataType = Zenledor.DomainObjects.DataTypes.FloatingPoint;
                crest.Properties.ParameterValueType = Zenledor.DomainObjects.ValueTypes.CrestFactor;
                CreateCrestNode(crest);
            }
        }

        /// <summary>
        /// Flags the existing crest entry with IsToDelete instead of removing it from the list, and
        /// leaves m_Crest as it is.
        /// </summary>
        public void DeleteCrest()
        {
            LoadData();
            InitControlParameters();
            CalcParameterDO parameterDO;
            parameterDO = CommonNodeDispatcher.FindCalcParameter(m_EnvelopeDO.CalcParameters, Zenledor.DomainObjects.ValueTypes.CrestFactor);
            if (parameterDO != null)
            {
                parameterDO.IsToDelete = true;
            }
        }

        /// <summary>
        /// LoadData comes first because NodeDataUnloaded can leave m_EnvelopeDO null; every
        /// accessor below that reads the data object keeps this order.
        /// </summary>
        public override Boolean IsChanged
        {
            get 
            {
                LoadData();
                return m_EnvelopeDO.IsGlobalChanged;
            }
        }

        /// <summary>
        /// m_ModulationFactors is assigned only in CreateControlParameters, so this returns null
        /// until the parent channel's initialization has reached that method.
        /// </summary>
        public BandsNode ModulationFactors
        {
            get
            {
                if (m_ModulationFactors == null)
                {
                    InitControlParameters();
                }
                return m_ModulationFactors;
            }
        }

        /// <summary>
        /// The getter returns a clone, so edits change nothing until assigned back. The setter
        /// stores the value only when its IsChanged flag is set.
        /// </summary>
        public override Zenledor.DomainObjects.ParameterProperties ParamProperties
        {
            get
            {
                LoadData();
                return m_EnvelopeDO.Properties.Clone() as Zenledor.DomainObjects.ParameterProperties;
            }
            set
            {
                LoadData();
                if (value.IsChanged)
                {
                    m_EnvelopeDO.Properties = value as Zenledor.DomainObjects.EnvelopeProperties;
                }
            }
        }

        public EnvelopeProperties EnvelopeProperties
        {
            get
            {
                LoadData();
                return m_EnvelopeDO.Properties.Clone() as EnvelopeProperties;
            }
            set
            {
                LoadData();
                if (value.IsChanged)
                {
                    m_EnvelopeDO.Properties = value;
                }
            }
        }

        /// <summary>
        /// Builds the node lazily, and only when a crest entry exists and no node does. If the
        /// entry has since vanished, a node built earlier is still returned.
        /// </summary>
        public CalcParameterNode Crest
        {
            get
            {
                LoadData();
                InitControlParameters();
                CalcParameterDO parameterDO;
                parameterDO = CommonNodeDispatcher.FindCalcParameter(m_EnvelopeDO.CalcParameters, Zenledor.DomainObjects.ValueTypes.CrestFactor);
                if (parameterDO != null && m_Crest == null)
                {
                    CreateCrestNode(parameterDO);
                }
                return m_Crest;
            }
        }

        /// <summary>
        /// Replaces m_Crest with a node sharing this node's ordered list, parent point, point guid
        /// and channel. This method adds nothing to m_OrderedList or m_ParametersArray itself.
        /// </summary>
        private void CreateCrestNode(CalcParameterDO crest)
        {
            var args = new UniqueCalcParameterNode.NodeFactoryArgs();
            args.OrderedList = m_OrderedList;
            args.ParentModelPointODGuid = m_ParentModelPointODGuid;
            args.ParentPoint = m_ParentPoint;
            args.ParameterDO = crest;
            args.ParentChannel = m_ParentChannel;
            m_Crest = UniqueCalcParameterNode.NodeFactory(m_FStruct, args);
        }

        /// <summary>
        /// Throws ArgumentException when the parent channel is missing or is not a
        /// VibroChannelNode.
        /// </summary>
        public void InitControlParameters()
        {
            var chn = m_ParentChannel as VibroChannelNode;
            if (chn == null)
            {
                throw new ArgumentException("Parent vibro channel of Envelope is null");
            }
            chn.InitChannelControlParameters();
        }

        /// <summary>
        /// Rebuilds the bands node on every call, then syncs the crest. An incoming crest entry
        /// replaces the current crest node. With no incoming entry, m_Crest is dropped and any
        /// crest entry is removed from the envelope's own list.
        /// </summary>
        internal void CreateControlParameters(ChannelControlParametersDO controlParameters)
        {
            var bandsArgs = new BandsNode.NodeFactoryArgs();
            bandsArgs.ParentModelPointODGuid = m_ParentModelPointODGuid;
            bandsArgs.BandsList = controlParameters.Bands;
            bandsArgs.OrderedList = m_OrderedList;
            bandsArgs.ParentPoint = m_ParentPoint;
            bandsArgs.ParametersArray = m_ParametersArray;
            bandsArgs.ParentChannel = m_ParentChannel;
            bandsArgs.ParentModelPointODGuid = m_ParentModelPointODGuid;
            m_ModulationFactors = BandsNode.NodeFactory(m_FStruct, bandsArgs);

            var cParam = CommonNodeDispatcher.FindCalcParameter(controlParameters.CalcParameters, Zenledor.DomainObjects.ValueTypes.CrestFactor);
            if (cParam != null)
            {
                // A crest entry of another data object is removed before a node is built for the
                // incoming one, so only the new one remains.
                DeleteCalcParameterFromArrays(cParam);
                if (m_Crest != null)
                {
                    // Only an ordered-list slot holding this very node is freed. For example, if
                    // order number 3 maps to a band node and m_Crest also has order 3, that slot
                    // stays.
                    ScalarParameterNode listed;
                    if (m_OrderedList.TryGetValue(m_Crest.Properties.OrderNumer, out listed) && ReferenceEquals(listed, m_Crest))
                    {
                        m_OrderedList.Remove(m_Crest.Properties.OrderNumer);
                    }
                    m_Crest.Dispose();
                }
                CreateCrestNode(cParam);
                // The order-number slot is taken only if free, whereas the identifier entry is
                // overwritten. An empty identifier is not registered.
                if (!m_OrderedList.ContainsKey(m_Crest.Properties.OrderNumer))
                {
                    m_OrderedList.Add(m_Crest.Properties.OrderNumer, m_Crest);
                }
                if (m_ParametersArray != null && m_Crest.Properties.Identifier != Guid.Empty)
                {
                    AddCalcParamToParamsArray(m_Crest);
                }
            }
            else
            {
                m_Crest = null;
                DeleteCalcParameterFromArrays(Zenledor.DomainObjects.ValueTypes.CrestFactor);
            }
        }

        /// <summary>
        /// Insert or overwrite: afterwards the identifier always maps to the given node, and any
        /// earlier node under it is replaced.
        /// </summary>
        private void AddCalcParamToParamsArray(CalcParameterNode parameter)
        {
            if (!m_ParametersArray.ContainsKey(parameter.Properties.Identifier))
            {
                m_ParametersArray.Add(parameter.Properties.Identifier, parameter);
            }
            else
            {
                m_ParametersArray[parameter.Properties.Identifier] = parameter;
            }
        }

        /// <summary>
        /// The entry of the same value type is removed only when it belongs to a different data
        /// object; the parameter's own entry is left in place.
        /// </summary>
        private void DeleteCalcParameterFromArrays(CalcParameterDO parameterDO)
        {
            if (parameterDO == null)
            {
                return;
            }
            Int32 index = CommonNodeDispatcher.FindCalcParameterIndex(m_EnvelopeDO.CalcParameters, parameterDO.Properties.ParameterValueType);
            if (index != -1
                && m_EnvelopeDO.CalcParameters[index].DOIdentifier != parameterDO.DOIdentifier)
            {
                m_EnvelopeDO.CalcParameters.RemoveAt(index);
            }
        }

        /// <summary>
        /// Removes the one entry at the index FindCalcParameterIndex returns; -1 leaves the list
        /// unchanged.
        /// </summary>
        private void DeleteCalcParameterFromArrays(Zenledor.DomainObjects.ValueTypes valueType)
        {
            Int32 index = CommonNodeDispatcher.FindCalcParameterIndex(m_EnvelopeDO.CalcParameters, valueType);
            if (index != -1)
            {
                m_EnvelopeDO.CalcParameters.RemoveAt(index);
            }
        }

        /// <summary>
        /// Prefers the element-model dispatcher and falls back to the machine-points one. When the
        /// lookup by identifier returns null, the node disposes itself and its children.
        /// </summary>
        internal override void NodeDataLoaded(object sender, NodeDispatcher.DataLoadedEventArgs e)
        {
            var dispatcher = m_FStruct.CurrentNodeDispatcher as ElementModelDispatcher;
            var pointsDispatcher = m_FStruct.CurrentNodeDispatcher as MachinePointsDispatcher;

            m_EnvelopeDO = (dispatcher != null) ? dispatcher.GetEnvelope(m_DOIdentifier) : pointsDispatcher.GetEnvelope(m_DOIdentifier);
            if (m_EnvelopeDO == null)
            {
                Dispose();
            }
        }

        internal override void NodeDataUnloaded(object sender, NodeDispatcher.DataUnloadedEventArgs e)
        {
            m_EnvelopeDO = null;
        }

        public SignalTypes SignalType
        {
            get { return SignalTypes.EnvelopeSignal; }
        }

        /// <summary>
        /// The channel's SignalDO is cast to EnvelopeDO, so any other signal type reaches the
        /// dispatcher as null. The two collections are held by reference and shared with child
        /// nodes.
        /// </summary>
        public class NodeFactoryArgs
        {
            public ModelPointNode ParentPoint;
            public Guid ParentModelPointODGuid;
            public VibroChannelDO ChannelDO;
            public SortedDictionary<Int32, ScalarParameterNode> OrderedList;
            public Dictionary<Guid, ScalarParameterNode> ParametersArray;
            public ChannelNode ParentChannel;
        }

        /// <summary>
        /// Either child may still be null if control parameters were never created.
        /// </summary>
        public override void Dispose()
        {
            if (m_ModulationFactors != null)
            {
                m_ModulationFactors.Dispose();
            }
            if (m_Crest != null)
            {
                m_Crest.Dispose();
            }
            base.Dispose();
        }
    }
}
