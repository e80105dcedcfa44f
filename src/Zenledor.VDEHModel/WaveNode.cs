/*
 * Wraps a wave signal's data object as a model node, with one calculated-parameter node per value
 * type plus a bands node, kept in step with that object. CreateControlParameters and Reinitialize
 * walk the incoming parameters, build or reuse nodes, and register them in the ordered list and
 * parameter dictionary shared with the parent. Both then dispose nodes for known types absent from
 * the input. CalcParamNode builds missing nodes on demand. After an unload, the data object is
 * re-fetched by m_DOIdentifier.
 */
using System;
using System.Collections.Generic;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDEHModel
{
    [Serializable]
    public class WaveNode : ParameterNode, ISignalParameterNode
    {
        /// <summary>
        /// Parameter nodes keyed by identifier, shared with the factory caller and handed to the
        /// bands node.
        /// </summary>
        private readonly Dictionary<Guid, ScalarParameterNode> m_ParametersArray;
        private WaveDO m_WaveDO;
        /// <summary>
        /// Kept so NodeDataLoaded can look the wave up again after NodeDataUnloaded clears
        /// m_WaveDO.
        /// </summary>
        protected Guid m_DOIdentifier;
        private readonly ModelPointNode m_ParentPoint;
        private readonly SortedDictionary<int, ScalarParameterNode> m_OrderedList;
        private Guid m_ParentModelPointODGuid;
        private BandsNode m_Bands;

        internal static WaveNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            return new WaveNode(fstruct, args);
        }

        /// <summary>
        /// Holds at most one node per value type. CreateUniqueParameterNode uses Dictionary.Add, so
        /// every caller first checks or removes the type.
        /// </summary>
        private readonly Dictionary<Zenledor.DomainObjects.ValueTypes, UniqueCalcParameterNode> m_UniqueParamDict 
            = new Dictionary<Zenledor.DomainObjects.ValueTypes, UniqueCalcParameterNode>();

        /// <summary>
        /// Value types checked for absence when a parameter set arrives. A node of a type outside
        /// these nine is still built but never removed for being absent.
        /// </summary>
        private readonly IEnumerable<Zenledor.DomainObjects.ValueTypes> m_KnownUniqueParamTypes 
            = new Zenledor.DomainObjects.ValueTypes[] {
            Zenledor.DomainObjects.ValueTypes.Skewness,
            Zenledor.DomainObjects.ValueTypes.Root_mean_square,
            Zenledor.DomainObjects.ValueTypes.Dispersion,
            Zenledor.DomainObjects.ValueTypes.CrestFactor,
            Zenledor.DomainObjects.ValueTypes.Kurtosis,
            Zenledor.DomainObjects.ValueTypes.DynamicRangeValueType,
            Zenledor.DomainObjects.ValueTypes.Peak_Peak,
            Zenledor.DomainObjects.ValueTypes.MinValueType,
            Zenledor.DomainObjects.ValueTypes.MaxValueType
            };

        /// <summary>
        /// Registers the channel's wave for the parent point and keeps the object the dispatcher
        /// returns; the collections from the args are stored by reference.
        /// </summary>
        private WaveNode(FactoryStruct fstruct, NodeFactoryArgs args)
            : base(fstruct)
        {
            if (fstruct.CurrentNodeDispatcher is ElementModelDispatcher)
            {
                var dispatcher = fstruct.CurrentNodeDispatcher as ElementModelDispatcher;
                m_WaveDO = dispatcher.SetWave(args.ParentModelPointODGuid, args.ChannelDO.SignalDO as WaveDO);
            }
            else if (fstruct.CurrentNodeDispatcher is MachinePointsDispatcher)
            {
                var dispatcher = fstruct.CurrentNodeDispatcher as MachinePointsDispatcher;
                m_WaveDO = dispatcher.SetWave(args.ParentModelPointODGuid, args.ChannelDO.SignalDO as WaveDO);
            }
            m_DOIdentifier = m_WaveDO.DOIdentifier;
            m_ParentChannel = args.ParentChannel;
            m_ParametersArray = args.ParametersArray;
            m_ParentModelPointODGuid = args.ParentModelPointODGuid;
            m_OrderedList = args.OrderedList;
            m_ParentPoint = args.ParentPoint;
        }

        /// <summary>
        /// LoadData precedes each read of m_WaveDO because NodeDataUnloaded can leave it null.
        /// </summary>
        public override Boolean IsChanged
        {
            get 
            {
                LoadData();
                return m_WaveDO.IsGlobalChanged;
            }
        }

        /// <summary>
        /// m_Bands is assigned only in CreateControlParameters, so this returns null until the
        /// parent channel's initialization has reached that method.
        /// </summary>
        public BandsNode Bands
        {
            get
            {
                if (m_Bands == null)
                {
                    InitControlParameters();
                }
                return m_Bands;
            }
        }


        /// <summary>
        /// Clone on read, so callers edit a copy. The setter stores a value only when its IsChanged
        /// flag is set.
        /// </summary>
        public override Zenledor.DomainObjects.ParameterProperties ParamProperties
        {
            get
            {
                LoadData();
                return m_WaveDO.Properties.Clone() as Zenledor.DomainObjects.ParameterProperties;
            }
            set
            {
                LoadData();
                if (value.IsChanged)
                {
                    m_WaveDO.Properties = value as Zenledor.DomainObjects.WaveProperties;
                }
            }
        }

        public WaveProperties WProperties
        {
            get
            {
                LoadData();
                return m_WaveDO.Properties.Clone() as WaveProperties;
            }
            set
            {
                LoadData();
                if (value.IsChanged)
                {
                    m_WaveDO.Properties = value;
                }
            }
        }

        /// <summary>
        /// Creates the node on first request if the wave has an entry of that type. A node built
        /// earlier is returned even after its entry vanished, and null is returned when neither
        /// exists.
        /// </summary>
        public UniqueCalcParameterNode CalcParamNode(Zenledor.DomainObjects.ValueTypes valueType)
        {
            InitControlParameters();
            var parameterDO = CommonNodeDispatcher.FindCalcParameter(m_WaveDO.CalcParameters, valueType);
            if (parameterDO != null && !m_UniqueParamDict.ContainsKey(valueType))
            {
                CreateUniqueParameterNode(parameterDO);
            }
            if(m_UniqueParamDict.ContainsKey(valueType))
            {
                return m_UniqueParamDict[valueType];
            }
            return null;
        }

        /// <summary>
        /// Live view of the dictionary's values: it holds only nodes built so far. Enumerating it
        /// while the dictionary changes throws InvalidOperationException.
        /// </summary>
        public IEnumerable<UniqueCalcParameterNode> CalcParamNodes
        {
            get { return m_UniqueParamDict.Values; }
        }

        /// <summary>
        /// Throws ArgumentException from Dictionary.Add if the value type already has a node.
        /// </summary>
        private void CreateUniqueParameterNode(CalcParameterDO calcParameter)
        {
            var args = new UniqueCalcParameterNode.NodeFactoryArgs();
            args.OrderedList = m_OrderedList;
            args.ParentModelPointODGuid = m_ParentModelPointODGuid;
            args.ParentPoint = m_ParentPoint;
            args.ParameterDO = calcParameter;
            args.ParentChannel = m_ParentChannel;
            m_UniqueParamDict.Add(calcParameter.Properties.ParameterValueType, UniqueCalcParameterNode.NodeFactory(m_FStruct, args));
        }

        /// <summary>
        /// Any missing or non-VibroChannelNode parent throws ArgumentException.
        /// </summary>
        private void InitControlParameters()
        {
            LoadData();
            var chn = m_ParentChannel as VibroChannelNode;
            if (chn == null)
            {
                throw new ArgumentException("Parent vibro channel of wave is null");
            }
            chn.InitChannelControlParameters();
        }

        /// <summary>
        /// Rebuilds the bands node, then replaces the node of each incoming entry. A differing data
        /// object of the same type is removed from the wave's list, the old node is disposed, and a
        /// fresh one is built and registered. Known types without an incoming entry lose both their
        /// list entry and their node. For example, incoming Kurtosis and Peak_Peak leave nodes for
        /// only those two of the nine known types.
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
            bandsArgs.ParentModelPointODGuid =  m_ParentModelPointODGuid;
            m_Bands = BandsNode.NodeFactory(m_FStruct, bandsArgs);
            
            // Each type met in the input is struck off this copy; what remains is treated as
            // absent.
            var keys = new List<Zenledor.DomainObjects.ValueTypes>(m_KnownUniqueParamTypes);
            foreach (CalcParameterDO itemDO in controlParameters.CalcParameters)
            {
                Zenledor.DomainObjects.ValueTypes valueType = itemDO.Properties.ParameterValueType;
                DeleteCalcParameterFromArrays(itemDO);
                if (m_UniqueParamDict.ContainsKey(valueType))
                {
                    m_UniqueParamDict[valueType].Dispose();
                    m_UniqueParamDict.Remove(valueType);
                }
                CreateUniqueParameterNode(itemDO);
                var cpNode = m_UniqueParamDict[valueType];
                // The ordered list takes the node only if its number is free. m_ParametersArray
                // gets it by overwrite, except under an empty identifier.
                if (!m_OrderedList.ContainsKey(cpNode.Properties.OrderNumer))
                {
                    m_OrderedList.Add(cpNode.Properties.OrderNumer, cpNode);
                }

                if (cpNode.Properties.Identifier != Guid.Empty)
                {
                    AddCalcParamToParamsArray(cpNode);
                }
                keys.Remove(valueType);
            }
            foreach (Zenledor.DomainObjects.ValueTypes key in keys)
            {
                DeleteCalcParameterFromArrays(key);
                if (m_UniqueParamDict.ContainsKey(key))
                {
                    m_UniqueParamDict[key].Dispose();
                    m_UniqueParamDict.Remove(key);
                }
            }
        }

        /// <summary>
        /// Reuses nodes for value types already present and creates the rest. Unlike
        /// CreateControlParameters, it removes nothing from the wave's list and adds to the shared
        /// collections only when the key is free. If the new wave has no CalcParameters list, all
        /// existing nodes are kept.
        /// </summary>
        internal override void Reinitialize(Guid parentModelPointODGuid, Object dataObject)
        {
            m_ParentModelPointODGuid = parentModelPointODGuid;
            var waveDO = dataObject as WaveDO;

            var dispatcher = m_FStruct.CurrentNodeDispatcher as ElementModelDispatcher;
            m_WaveDO = dispatcher.SetWave(m_ParentModelPointODGuid, waveDO);
            m_DOIdentifier = m_WaveDO.DOIdentifier;
            if (m_Bands != null)
            {
                m_Bands.Reinitialize(m_ParentModelPointODGuid, m_WaveDO.Bands);
            }
            if (m_WaveDO.CalcParameters != null)
            {
                var keys = new List<Zenledor.DomainObjects.ValueTypes>(m_KnownUniqueParamTypes);
                foreach (CalcParameterDO itemDO in m_WaveDO.CalcParameters)
                {
                    Zenledor.DomainObjects.ValueTypes valueType = itemDO.Properties.ParameterValueType;
                    if (m_UniqueParamDict.ContainsKey(valueType))
                    {
                        m_UniqueParamDict[valueType].Reinitialize(m_ParentModelPointODGuid, itemDO);
                    }
                    else
                    {
                        CreateUniqueParameterNode(itemDO);
                    }
                    var cpNode = m_UniqueParamDict[valueType];
                    if (!m_OrderedList.ContainsKey(cpNode.Properties.OrderNumer))
                    {
                        m_OrderedList.Add(cpNode.Properties.OrderNumer, cpNode);
                    }
                    if (!m_ParametersArray.ContainsKey(cpNode.Properties.Identifier))
                    {
                        m_ParametersArray.Add(cpNode.Properties.Identifier, cpNode);
                    }
                    keys.Remove(valueType);
                }
                foreach (Zenledor.DomainObjects.ValueTypes key in keys)
                {
                    if (m_UniqueParamDict.ContainsKey(key))
                    {
                        m_UniqueParamDict[key].Dispose();
                        m_UniqueParamDict.Remove(key);
                    }
                }
            }
        }

        /// <summary>
        /// Insert or overwrite: afterwards the identifier maps to this node.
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
        /// Removes the same-typed entry only when it is another data object. For example, incoming
        /// Skewness A removes a listed Skewness B, but leaves a listed A in place.
        /// </summary>
        private void DeleteCalcParameterFromArrays(CalcParameterDO parameterDO)
        {
            if (parameterDO == null)
            {
                return;
            }
            Int32 index = CommonNodeDispatcher.FindCalcParameterIndex(m_WaveDO.CalcParameters, parameterDO.Properties.ParameterValueType);
            if (index != -1
                && m_WaveDO.CalcParameters[index].DOIdentifier != parameterDO.DOIdentifier)
            {
                m_WaveDO.CalcParameters.RemoveAt(index);
            }
        }

        /// <summary>
        /// Removes the single entry at the index FindCalcParameterIndex returns; -1 leaves the list
        /// unchanged.
        /// </summary>
        private void DeleteCalcParameterFromArrays(Zenledor.DomainObjects.ValueTypes valueType)
        {
            Int32 index = CommonNodeDispatcher.FindCalcParameterIndex(m_WaveDO.CalcParameters, valueType);
            if (index != -1)
            {
                m_WaveDO.CalcParameters.RemoveAt(index);
            }
        }

        /// <summary>
        /// Prefers the element-model dispatcher, falls back to the machine-points one, and disposes
        /// the node and its children when the lookup returns null.
        /// </summary>
        internal override void NodeDataLoaded(object sender, NodeDispatcher.DataLoadedEventArgs e)
        {
            var dispatcher = m_FStruct.CurrentNodeDispatcher as ElementModelDispatcher;
            var pointsDispatcher = m_FStruct.CurrentNodeDispatcher as MachinePointsDispatcher;

            m_WaveDO = (dispatcher != null) ? dispatcher.GetWave(m_DOIdentifier) : pointsDispatcher.GetWave(m_DOIdentifier);
            if (m_WaveDO == null)
            {
                Dispose();
            }
        }

        internal override void NodeDataUnloaded(object sender, NodeDispatcher.DataUnloadedEventArgs e)
        {
            m_WaveDO = null;
        }

        public SignalTypes SignalType
        {
            get { return SignalTypes.Wave; }
        }

        /// <summary>
        /// SignalDO is cast to WaveDO, so another signal type reaches the dispatcher as null.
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
        /// Clearing after disposal keeps disposed nodes out of CalcParamNode and CalcParamNodes.
        /// </summary>
        public override void Dispose()
        {
            if (m_Bands != null)
            {
                m_Bands.Dispose();
            }
            foreach (Zenledor.DomainObjects.ValueTypes itemKey in m_UniqueParamDict.Keys)
            {
                m_UniqueParamDict[itemKey].Dispose();
            }
            m_UniqueParamDict.Clear();
            base.Dispose();
        }
    }
}
