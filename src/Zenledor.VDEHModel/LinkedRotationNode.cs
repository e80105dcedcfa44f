/*
 * Pairs one model rotation with the tacho channel it is linked to, if any, for use by the
 * linked-rotations collection. Instances are made only through NodeFactory, and the constructor
 * copies the three argument fields once.
 */
using Zenledor.DomainObjects;

namespace Zenledor.VDEHModel
{
    public class LinkedRotationNode : StructNode
    {
        private TachoChannelNode m_LinkedChannel;
        private RotationNode m_ModelRotation;
        private MachineModelElementNode m_ParentMachineElement;

        public class NodeFactoryArgs
        {
            public RotationNode ModelRotation;
            public TachoChannelNode LinkedChannel;
            public MachineModelElementNode ParentMachineElement;
        }


        internal static LinkedRotationNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            return new LinkedRotationNode(fstruct, args);
        }

        private LinkedRotationNode(FactoryStruct fstruct, NodeFactoryArgs args):base(fstruct)
        {
            m_LinkedChannel = args.LinkedChannel;
            m_ModelRotation = args.ModelRotation;
            m_ParentMachineElement = args.ParentMachineElement;
        }

        public RotationNode ModelRotation
        {
            get
            {
                return m_ModelRotation;
            }
        }

        /// <summary>
        /// Null means the rotation is unlinked. The setter lets an editor change or clear the link,
        /// and the editing collection's Commit then reads it.
        /// </summary>
        public TachoChannelNode LinkedChannel
        {
            get
            {
                return m_LinkedChannel;
            }
            set
            {
                m_LinkedChannel = value;
            }
        }

    }
}
