/*
 * Holds the channels of one model point, indexed by identifier, by order number and by
 * synchronization group. It also reports whether the set includes wave channels, envelope
 * channels, and direction pairs that allow an orbit. NodeFactory picks the editable subclass only
 * in editing mode on the element-models structure. The constructor builds one child node per
 * channel data object through ChannelNode.NodeFactory. Reinitialize reconciles the children with a
 * new data list: it keeps and reloads nodes whose identifier is still present, creates the new
 * ones, drops the rest and rebuilds the order and group indexes. The editable subclass adds
 * channel creation, deletion marking and a name check.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;

namespace Zenledor.VDEHModel
{
    #region ChannelsNode

    public partial class ChannelsNode : StructNode, ICollection
    {
        /// <summary>
        /// Аргументы конструктора
        /// </summary>
        /// 
        public class NodeFactoryArgs
        {
            public ModelPointNode ParentPoint;
            public List<ChannelDO> Chlist;
            public SortedDictionary<int, ScalarParameterNode> OrderedList;
            public Guid ParentModelPointODGuid;
        }

        /// <summary>
        /// Фабрика узлов
        /// </summary>
        /// <param name="fstruct">структура</param>
        /// 
        static internal ChannelsNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            // In editing mode the structure type decides between the read-only and the editable
            // list. Analyse and RT modes always get the read-only list, and any other mode gets
            // null.
            if (fstruct.CMode == ClientMode.EditingMode)
            {
                if (fstruct.CurStructure != CurrentStructure.ElementModelsStructure)
                    return new ChannelsNode(fstruct, args);
                else
                    return new EditChannelsNode(fstruct, args);
            }
            if ((fstruct.CMode == ClientMode.AnalyseMode) || (fstruct.CMode == ClientMode.RTMode))
                return new ChannelsNode(fstruct, args);
            return null;
        }

        /// <summary>
        /// Child nodes keyed by channel identifier. This is the set that Count, IsChanged,
        /// enumeration and Dispose use, and that Reinitialize rebuilds the other indexes from.
        /// </summary>
        protected Dictionary<Guid, ChannelNode> m_NodesArray = new Dictionary<Guid, ChannelNode>();
        /// <summary>
        /// Child nodes keyed by their properties' OrderNumer; filled in the constructor and rebuilt
        /// in Reinitialize.
        /// </summary>
        protected Dictionary<int, ChannelNode> m_OrderedNodesArray = new Dictionary<int, ChannelNode>();
        /// <summary>
        /// Maps a channel name to its identifier; ContainsName reads it.
        /// </summary>
        protected Dictionary<string, Guid> m_NamesArray = new Dictionary<string, Guid>();
        protected Guid m_ParentModelPointODGuid = Guid.Empty;

        protected ModelPointNode m_ParentPoint;
        protected SortedDictionary<int, ScalarParameterNode> m_OrderedList;

        /// <summary>
        /// Maps a SyncroId to the identifiers of the channels in that group. Channels with SyncroId
        /// -1 belong to no group and are left out.
        /// </summary>
        protected Dictionary<int, List<Guid>> m_SyncroGroupsArray = new Dictionary<int, List<Guid>>();

        protected bool m_HasWave;
        protected bool m_HasEnvelope;
        protected bool m_HasOrbit;

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// 
        internal ChannelsNode(FactoryStruct fstruct, NodeFactoryArgs args)
            : base(fstruct)
        {
            m_OrderedList = args.OrderedList;
            m_ParentModelPointODGuid = args.ParentModelPointODGuid;
            m_ParentPoint = args.ParentPoint;
            List<ChannelDO> chlist = args.Chlist;

            // A single argument object is reused for every channel, and only ChannlDo changes per
            // iteration. The vibration and tachometer constructors take what they need while they
            // run and keep no reference to it.
            ChannelNode.NodeFactoryArgs cargs = new ChannelNode.NodeFactoryArgs();
            cargs.OrderedList = m_OrderedList;
            cargs.ParentModelPointODGuid = m_ParentModelPointODGuid;
            cargs.ParentList = this;
            cargs.ParentPoint = m_ParentPoint;

            m_HasWave = false;
            m_HasEnvelope = false;
            m_HasOrbit = false;
            List<DirectionTypes> existDirections = new List<DirectionTypes>();

            foreach (ChannelDO chdo in chlist)
            {
                // Every channel in a sync group adds its direction here, whatever its signal type;
                // Reinitialize counts only wave and envelope channels.
                if (chdo.Properties.SyncroId != -1)
                    existDirections.Add(chdo.Properties.Direction);

                // The type check is skipped once both flags are already set.
                if (!m_HasEnvelope || !m_HasWave)
                {
                    VibroChannelDO vchdo = chdo as VibroChannelDO;
                    if (vchdo != null)
                    {
                        switch (vchdo.SignalType)
                        {
                            case SignalTypes.Wave:
                                m_HasWave = true;
                                break;
                            case SignalTypes.Envelope:
                                m_HasEnvelope = true;
                                break;
                        }
                    }
                }

                cargs.ChannlDo = chdo;
                ChannelNode cnode = ChannelNode.NodeFactory(m_FStruct, cargs);

                // Add throws ArgumentException if two channels share an identifier or an order
                // number.
                m_NodesArray.Add(chdo.Properties.Identifier, cnode);
                m_OrderedNodesArray.Add(chdo.Properties.OrderNumer, cnode);

                // This is the same object as chdo.Properties, cast to ChannelProperties.
                ChannelProperties cprops = cargs.ChannlDo.Properties as ChannelProperties;
                if (cprops.SyncroId != -1)
                {
                    List<Guid> syncroGroup;
                    if (!m_SyncroGroupsArray.TryGetValue(cprops.SyncroId, out syncroGroup))
                    {
                        syncroGroup = new List<Guid>();
                        m_SyncroGroupsArray.Add(cprops.SyncroId, syncroGroup);
                    }
                    syncroGroup.Add(cprops.Identifier);
                }
            }

            // Directions are pooled across all sync groups. For example, synchronized X and
            // Xphasis channels give an orbit, while X together with YPhasis does not.
            if ((existDirections.Contains(DirectionTypes.X) && existDirections.Contains(DirectionTypes.Xphasis)) ||
                (existDirections.Contains(DirectionTypes.Y) && existDirections.Contains(DirectionTypes.YPhasis)))
                m_HasOrbit = true;
        }

        public ChannelNode this[Guid identifier]
        {
            // Returns null for an unknown identifier instead of throwing.
            get { return (m_NodesArray.ContainsKey(identifier)) ? m_NodesArray[identifier] : null; }
        }

        public ChannelNode this[int orderNumber]
        {
            // Returns null for an unknown order number.
            get { return ((m_OrderedNodesArray.ContainsKey(orderNumber))) ? m_OrderedNodesArray[orderNumber] : null; }
        }

        public override bool IsChanged
        {
            get 
            {
                // Stops at the first changed child; an empty list reports no change.
                foreach (KeyValuePair<Guid, ChannelNode> ch in m_NodesArray)
                {
                    if (ch.Value.IsChanged)
                        return true;
                }
                return false;
            }
        }

        public int[] SyncroGroups
        {
            get
            {
                // The keys are copied into a new array, so changes to it do not touch the groups.
                // The order follows the dictionary's enumeration.
                int[] result = new int[m_SyncroGroupsArray.Count];
                m_SyncroGroupsArray.Keys.CopyTo(result, 0);
                return result;
            }
        }

        public bool HasWave
        {
            get { return m_HasWave; }
        }

        public bool HasEnvelope
        {
            get { return m_HasEnvelope; }
        }

        public bool HasOrbit
        {
            get { return m_HasOrbit; }
        }

        /// <summary>
        /// Reconciles the children with the new list: identifiers already known are reinitialized
        /// in place, unknown ones get a new node, and nodes missing from the list are removed. The
        /// flags and indexes are then rebuilt.
        /// </summary>
        internal override void Reinitialize(Guid parentModelPointODGuid, object dataObject)
        {
            m_ParentModelPointODGuid = parentModelPointODGuid;
            List<ChannelDO> chlist = dataObject as List<ChannelDO>;
            ChannelNode.NodeFactoryArgs cargs = new ChannelNode.NodeFactoryArgs();
            cargs.OrderedList = m_OrderedList;
            cargs.ParentModelPointODGuid = m_ParentModelPointODGuid;
            cargs.ParentList = this;
            cargs.ParentPoint = m_ParentPoint;

            // Collects the identifiers in the new list so that stale nodes can be found
            // afterwards. A duplicate identifier makes Add throw.
            Dictionary<Guid, ChannelDO> chDOs = new Dictionary<Guid, ChannelDO>();
            m_HasWave = false;
            m_HasEnvelope = false;
            m_HasOrbit = false;
            List<DirectionTypes> existDirections = new List<DirectionTypes>();

            foreach (ChannelDO chdo in chlist)
            {
                chDOs.Add(chdo.Properties.Identifier, chdo);
                if (!m_NodesArray.ContainsKey(chdo.Properties.Identifier))
                {
                    cargs.ChannlDo = chdo;
                    // For Undefined, MainChannelType keeps whatever value the shared argument
                    // object held from an earlier channel.
                    switch (chdo.SignalType)
                    {
                        case SignalTypes.RegimeSignal:
                            cargs.MainChannelType = ChannelTypes.Regime;
                            break;
                        case SignalTypes.TachoSignal:
                            cargs.MainChannelType = ChannelTypes.Tacho;
                            break;
                        case SignalTypes.Wave:
                        case SignalTypes.Envelope:
                            cargs.MainChannelType = ChannelTypes.Vibro;
                            break;
                        case SignalTypes.Undefined:
                            break;
                    }

                    ChannelNode cnode = ChannelNode.NodeFactory(m_FStruct, cargs);

                    m_NodesArray.Add(chdo.Properties.Identifier, cnode);
                }
                else
                    m_NodesArray[chdo.Properties.Identifier].Reinitialize(m_ParentModelPointODGuid, chdo);

                // Wave, envelope and orbit flags are set from every channel in the list, new or
                // already present.
                if (chdo.SignalType == SignalTypes.Wave)
                    m_HasWave = true;
                else if (chdo.SignalType == SignalTypes.Envelope)
                    m_HasEnvelope = true;
                // Only synchronized wave and envelope channels take part in the orbit check.
                if ((chdo.SignalType == SignalTypes.Wave || chdo.SignalType == SignalTypes.Envelope) && chdo.Properties.SyncroId != -1)
                    existDirections.Add(chdo.Properties.Direction);
            }

            if ((existDirections.Contains(DirectionTypes.X) && existDirections.Contains(DirectionTypes.Xphasis)) ||
                (existDirections.Contains(DirectionTypes.Y) && existDirections.Contains(DirectionTypes.YPhasis)))
                m_HasOrbit = true;


            // Removals are collected first because removing from a Dictionary while enumerating it
            // throws InvalidOperationException.
            List<Guid> removeList = new List<Guid>();
            foreach (KeyValuePair<Guid, ChannelNode> ch in m_NodesArray)
            {
                if (!chDOs.ContainsKey(ch.Key))
                    removeList.Add(ch.Key);
            }
            for (int i = 0; i < removeList.Count; i++)
                m_NodesArray.Remove(removeList[i]);

            // Both indexes are rebuilt from the surviving nodes' current properties, so channels
            // that were renumbered or regrouped land under their new keys. Two nodes with the same
            // order number make Add throw.
            m_OrderedNodesArray.Clear();
            m_SyncroGroupsArray.Clear();
            foreach (KeyValuePair<Guid, ChannelNode> ch in m_NodesArray)
            {
                // Each ChProperties read runs LoadData and a Clone.
                m_OrderedNodesArray.Add(ch.Value.ChProperties.OrderNumer, ch.Value);

                ChannelProperties cprops = ch.Value.ChProperties;
                if (cprops.SyncroId != -1)
                {
                    List<Guid> syncroGroup;
                    if (!m_SyncroGroupsArray.TryGetValue(cprops.SyncroId, out syncroGroup))
                    {
                        syncroGroup = new List<Guid>();
                        m_SyncroGroupsArray.Add(cprops.SyncroId, syncroGroup);
                    }
                    syncroGroup.Add(cprops.Identifier);
                }
            }
        }

        public virtual ChannelNode AddChannel(ChannelProperties channelProperties, SignalProperties signalProperties, SignalDO signal)
        {
            // The base node is read-only; the editable subclass overrides the change methods.
            throw new NotSupportedException();
        }

        public virtual void DeleteChannel(Guid ChannelID)
        {
            throw new NotSupportedException();
        }

        public virtual bool ContainsName(string Name, Guid Id)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns null for an unknown group. Otherwise it returns the stored list itself, so a
        /// caller's changes to that list alter the group.
        /// </summary>
        public virtual List<Guid> GetSyncroGroup(int SyncroId)
        {
            List<Guid> syncroGroup;
            m_SyncroGroupsArray.TryGetValue(SyncroId, out syncroGroup);
            return syncroGroup;
        }

        #region ICollection Members

        public int Count
        {
            get { return m_NodesArray.Count; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { return null; }
        }

        public void CopyTo(Array array, int index)
        {
        }

        /// <summary>
        /// Enumerates KeyValuePair&lt;Guid, ChannelNode&gt; entries, not the nodes themselves, so a
        /// foreach over this collection has to use that pair type.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return m_NodesArray.GetEnumerator();
        }

        #endregion

        #region IDisposable Members

        public override void Dispose()
        {
            // Detaches this node from the dispatcher, then disposes every child held in
            // m_NodesArray.
            base.Dispose();

            foreach (KeyValuePair<Guid, ChannelNode> ch in m_NodesArray)
            {
                ch.Value.Dispose();
            }
        }

        #endregion
    }

    #endregion

    #region EditInference

    /// <summary>
    /// Editable channel list used in editing mode on the element-models structure.
    /// </summary>
    public class EditChannelsNode : ChannelsNode
    {
        internal EditChannelsNode(FactoryStruct fstruct, NodeFactoryArgs args)
            : base(fstruct, args)
        {
        }

        public override ChannelNode AddChannel(ChannelProperties channelProperties, SignalProperties signalProperties, SignalDO signal)
        {
            // Clears the identifier on the caller's own properties object before that object is
            // cloned into the new data object.
            channelProperties.Identifier = Guid.Empty;

            ChannelNode.NodeFactoryArgs cargs = new ChannelNode.NodeFactoryArgs();

            // Every signal type other than regime and tachometer is treated as a vibration channel
            // here.
            switch (signalProperties.SignalType)
            {
                case SignalTypes.RegimeSignal:
                    cargs.MainChannelType = ChannelTypes.Regime;
                    break;
                case SignalTypes.TachoSignal:
                    cargs.MainChannelType = ChannelTypes.Tacho;
                    break;
                default:
                    cargs.MainChannelType = ChannelTypes.Vibro;
                    break;
            }
            cargs.OrderedList = m_OrderedList;
            cargs.ParentModelPointODGuid = m_ParentModelPointODGuid;
            cargs.ParentList = this;
            cargs.ParentPoint = m_ParentPoint;

            // Each branch builds a new data object of the matching kind with a clone of the
            // properties. Tachometer and regime channels get new parameter objects, while
            // vibration channels carry the given signal. Other signal types return null before any
            // node is made.
            switch (signalProperties.SignalType)
            {
                case SignalTypes.Wave:
                case SignalTypes.Envelope:
                    VibroChannelDO vibroChannel = new VibroChannelDO();
                    vibroChannel.SignalDO = signal;
                    vibroChannel.Properties = channelProperties.Clone() as ChannelProperties;
                    cargs.ChannlDo = vibroChannel;
                    break;
                case SignalTypes.TachoSignal:
                    TachoChannelDO tachoChannel = new TachoChannelDO();
                    tachoChannel.TachoParameter = new RPMParamDO();
                    tachoChannel.Properties = channelProperties.Clone() as ChannelProperties;
                    cargs.ChannlDo = tachoChannel;
                    break;
                case SignalTypes.RegimeSignal:
                    RegimeChannelDO regimeChannel = new RegimeChannelDO();
                    regimeChannel.RegimeParameter = new RegimeParamDO();
                    regimeChannel.Properties = channelProperties.Clone() as ChannelProperties;
                    cargs.ChannlDo = regimeChannel;
                    break;
                default:
                    return null;
            }

            // This method itself does not put the returned node into m_NodesArray or the other
            // indexes.
            return ChannelNode.NodeFactory(m_FStruct, cargs);
        }

        public override void DeleteChannel(Guid ChannelID)
        {
            // Only the data object's deletion flag is set: the node stays in every index and still
            // counts in Count. Unknown identifiers are ignored.
            if (m_NodesArray.ContainsKey(ChannelID))
                m_NodesArray[ChannelID].IsDeleted = true;
        }

        public override bool ContainsName(string Name, Guid Id)
        {
            // A name counts as taken only when it belongs to a different identifier. For example,
            // renaming a channel to its own current name returns false.
            return m_NamesArray.ContainsKey(Name) && (m_NamesArray[Name] != Id);
        }
    }

    #endregion
}
