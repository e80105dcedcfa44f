/*
 * Builds and holds the links between rotations and tacho channels for one element model. The
 * constructor reads the saved rotation/channel pairs and asks the controller for the channels'
 * point ids. It then resolves each channel through the parent machine model's tacho points and
 * creates one LinkedRotationNode per model rotation, linked or not. Nodes are reached by rotation
 * identifier, by rotation number or by enumeration, and saving is left to the editing subclass
 * that the factory can return.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDEHModel
{
    public class LinkedRotationsNode : StructNode, ICollection, IEnumerable
    {
        /// <summary>
        /// Keyed by rotation identifier; enumeration yields these KeyValuePair entries, which is
        /// what the editing subclass iterates.
        /// </summary>
        protected Dictionary<Guid, LinkedRotationNode> m_NodesArray = new Dictionary<Guid, LinkedRotationNode>();
        /// <summary>
        /// Keyed by the rotation's Number, so two rotations with the same Number make the
        /// constructor throw on Add.
        /// </summary>
        protected Dictionary<int, LinkedRotationNode> m_OrderedNodesArray = new Dictionary<int, LinkedRotationNode>();

        protected MachineModelNode m_ParentMachineModel;
        protected MachineModelElementNode m_ParentMachineElement;
        protected ElementModelNode m_Model;
        protected RotationsNode m_ModelRotations;

        /// <summary>
        /// Holds the saved pairs from the factory arguments, keyed by RotationId.
        /// </summary>
        protected Dictionary<Guid, RotationFreqDO> m_ODArray = new Dictionary<Guid, RotationFreqDO>();

        /// <summary>
        /// Editing the machine-models structure gets the subclass that can commit. Other editing
        /// structures, and the analyse and RT modes, get this base form, and any other mode gets
        /// null.
        /// </summary>
        internal static LinkedRotationsNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            if (fstruct.CMode == ClientMode.EditingMode)
            {
                if (fstruct.CurStructure == CurrentStructure.MachineModelsStructure)
                {
                    return new EditLinkedRotationsNode(fstruct, args);
                }
                return new LinkedRotationsNode(fstruct, args);
            }

            if (fstruct.CMode == ClientMode.AnalyseMode ||
                fstruct.CMode == ClientMode.RTMode)
            {
                return new LinkedRotationsNode(fstruct, args);
            }

            return null;
        }

        internal LinkedRotationsNode(FactoryStruct fstruct, NodeFactoryArgs args) : base(fstruct)
        {
            m_FStruct = fstruct;
            m_ParentMachineElement = args.ParentMachineElement;
            m_ParentMachineModel = args.ParentMachineModel;
            m_Model = args.ElementModel;
            m_ModelRotations = m_Model.Rotations;
            // A RotationId that appears twice in RotFreqDOs throws here, since Dictionary.Add
            // rejects duplicate keys.
            for (int i = 0; i < args.RotFreqDOs.Length; i++)
            {
                m_ODArray.Add(args.RotFreqDOs[i].RotationId, args.RotFreqDOs[i]);
            }
            Guid[] channelIDs = new Guid[args.RotFreqDOs.Length];
            for (int i = 0; i < args.RotFreqDOs.Length; i++)
            {
                channelIDs[i] = args.RotFreqDOs[i].ChannelId;
            }
            // One batch call fetches the info for all saved channels, so each channel's PointID is
            // known before the tacho point lookup.
            ChannelInfoDO[] channelInfo = m_FStruct.Controller.GetChannelInfo(m_ParentMachineModel.Identifier, Guid.Empty, channelIDs);
            Dictionary<Guid, ChannelInfoDO> channelInfoMap = new Dictionary<Guid, ChannelInfoDO>();
            for (int i=0; i<channelInfo.Length;i++)
            {
                // A channel id that repeats in the reply is kept once, and the first entry wins.
                if (!channelInfoMap.ContainsKey(channelInfo[i].ChannelID))
                {
                    channelInfoMap.Add(channelInfo[i].ChannelID, channelInfo[i]);
                }
            }

            foreach (KeyValuePair<System.Guid, RotationNode> entry in m_ModelRotations)
            {
                ChannelNode pChannel = null;
                // A rotation is linked only when it has a saved pair and the controller returned
                // info for that pair's channel. Otherwise pChannel stays null and the node is
                // created unlinked.
                if (m_ODArray.ContainsKey((entry.Key)) && 
                    channelInfoMap.ContainsKey(m_ODArray[entry.Key].ChannelId))
                {
                    PointNode pPointNode = m_ParentMachineModel.TachoPoints[channelInfoMap[m_ODArray[entry.Key].ChannelId].PointID] as PointNode;
                    if (pPointNode != null)
                    {
                        pChannel = pPointNode.ModelPoint.Channels[m_ODArray[entry.Key].ChannelId] as ChannelNode;
                    }
                }

                LinkedRotationNode.NodeFactoryArgs nargs = new LinkedRotationNode.NodeFactoryArgs();
                if (pChannel != null)
                {
                    // A resolved channel that is not a TachoChannelNode also ends up as a null
                    // link.
                    nargs.LinkedChannel = pChannel as TachoChannelNode;
                }
                nargs.ModelRotation = entry.Value;
                LinkedRotationNode pNode = LinkedRotationNode.NodeFactory(m_FStruct, nargs);

                m_NodesArray.Add(entry.Value.RtoProperties.Identifier, pNode);
                m_OrderedNodesArray.Add(entry.Value.RtoProperties.Number, pNode);
            }
        }

        public class NodeFactoryArgs
        {
            public ElementModelNode ElementModel;
            public MachineModelNode ParentMachineModel;
            public RotationFreqDO[] RotFreqDOs;
            public MachineModelElementNode ParentMachineElement;
        }

        /// <summary>
        /// Both indexers return null for an unknown key instead of throwing.
        /// </summary>
        public LinkedRotationNode this[System.Guid identifier]
        {
            get
            {
                if (m_NodesArray.ContainsKey(identifier))
                {
                    return this.m_NodesArray[identifier];
                }

                return null;
            }
        }

        public LinkedRotationNode this[int number]
        {
            get
            {
                if (m_OrderedNodesArray.ContainsKey(number))
                {
                    return this.m_OrderedNodesArray[number];
                }

                return null;
            }
        }

        /// <summary>
        /// The base form rejects saving; EditLinkedRotationsNode overrides both methods to send
        /// links to the controller.
        /// </summary>
        public virtual void Commit(bool deleteMeasurements)
        {
            throw new System.NotSupportedException();
        }

        public virtual void CommitAs(MachineModelElementNode parendMachineModelElementNode)
        {
            throw new System.NotSupportedException();
        }

        #region ICollection Members
        public int Count
        {
            get { return this.m_NodesArray.Count; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { return null; }
        }

        public void CopyTo(System.Array array, int index)
        {
        }

        public IEnumerator GetEnumerator()
        {
            return m_NodesArray.GetEnumerator();
        }
        #endregion
    }
}
