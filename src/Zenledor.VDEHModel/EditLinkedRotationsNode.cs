/*
 * Saves a machine element's links between rotations and tacho channels through the controller in
 * editing mode. Commit sends the current links for this node's own element. CommitAs re-targets
 * each link to the matching tacho point of another element's machine model before sending. Both
 * walk the per-rotation nodes built by the base constructor and skip rotations with no linked
 * channel, so the controller receives only linked pairs.
 */
namespace Zenledor.VDEHModel
{
    using System;
    using System.Collections.Generic;
    using Zenledor.DomainObjects;
    using Zenledor.VDEConnectivity;
    
    public class EditLinkedRotationsNode : LinkedRotationsNode
    {
        internal EditLinkedRotationsNode(FactoryStruct fstruct, NodeFactoryArgs args) : 
            base(fstruct, args)
        {
        }

        /// <summary>
        /// Rotations whose LinkedChannel is null are left out of the array, so clearing a link in
        /// the tree drops that rotation from what is saved. deleteMeasurements is passed through
        /// unchanged.
        /// </summary>
        public override void Commit(bool deleteMeasurements)
        {
            List<RotationFreqDO> RotFreqDOs = new List<RotationFreqDO>();
            foreach (KeyValuePair<System.Guid, LinkedRotationNode> entry in m_NodesArray)
            {
                if (entry.Value.LinkedChannel != null)
                {
                    RotationFreqDO rot = new RotationFreqDO();
                    rot.RotationId = entry.Value.ModelRotation.RtoProperties.Identifier;
                    rot.ChannelId = entry.Value.LinkedChannel.ChProperties.Identifier;
                    RotFreqDOs.Add(rot);
                }
            }

            m_FStruct.Controller.SetLinkedRotations(m_ParentMachineElement.MMEProperties.Identifier, RotFreqDOs.ToArray(),deleteMeasurements);
        }

        /// <summary>
        /// A link is carried over by point number, not by channel id. For example, if a rotation is
        /// tied to a channel on tacho point number 3, the first channel of TachoPoints[3] in the
        /// target element's machine model becomes its channel. A missing point, or a point with no
        /// channels, drops that rotation.
        /// </summary>
        public override void CommitAs(MachineModelElementNode parendMachineModelElementNode)
        {
            List<RotationFreqDO> RotFreqDOs = new List<RotationFreqDO>();
            foreach (KeyValuePair<System.Guid, LinkedRotationNode> entry in m_NodesArray)
            {
                if (entry.Value.LinkedChannel != null)
                {
                    RotationFreqDO rot = new RotationFreqDO();
                    rot.RotationId = entry.Value.ModelRotation.RtoProperties.Identifier;

                    MachineModelNode pMachineModelNode = parendMachineModelElementNode.ParentMachineModel;
                    int pMachineModelPointNumber = entry.Value.LinkedChannel.ParentModelPoint.ParentPoint.Properties.Number;
                    PointNode pTachoPoint = pMachineModelNode.TachoPoints[pMachineModelPointNumber];
                    if (pTachoPoint != null)
                    {
                        ChannelsNode pTachoChannels = pTachoPoint.ModelPoint.Channels;
                        ChannelNode pTachoChannel = null;
                        // Only the first enumerated channel is taken, because the loop exits after
                        // one entry.
                        foreach (KeyValuePair<System.Guid, ChannelNode> e1 in pTachoChannels)
                        {
                            pTachoChannel = e1.Value;
                            break;
                        }
                        if (pTachoChannel != null)
                        {
                            rot.ChannelId = pTachoChannel.ChProperties.Identifier;
                            RotFreqDOs.Add(rot);
                        }
                    }
                }
            }            

            // The links are saved against the target element's identifier, always with
            // deleteMeasurements false.
            m_FStruct.Controller.SetLinkedRotations(parendMachineModelElementNode.MMEProperties.Identifier, RotFreqDOs.ToArray(), false);
        }

    }
}
