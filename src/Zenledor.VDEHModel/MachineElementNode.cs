/*
 * Represents one element of a machine in the structure tree and combines the element's stored data
 * with the machine-model element it was built from. The constructor attaches itself to that model
 * element and keeps whatever node the attach call returns. The tree text comes from the model
 * element's name, while the identifier comes from the stored element data. ElementProperties hands
 * out copies and writes changes through the controller.
 */
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDEHModel
{
    public class MachineElementNode : StructNode
    {
        private const string m_IconName = "MachineElement";

        public class NodeFactoryArgs
        {
            public MachineModelElementNode ModelElement;
            public MachineNode ParentMachine;
            public ElementDO MachineElementDO;
        }

        private ElementDO m_ElementProperties;
        private readonly MachineModelElementNode m_ModelElement;
        private readonly MachineNode m_ParentMachine;

        internal static MachineElementNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            return new MachineElementNode(fstruct, args);
        }

        internal MachineElementNode(FactoryStruct fstruct, NodeFactoryArgs args) : base(fstruct)
        {
            m_ElementProperties = args.MachineElementDO;
            m_ModelElement = MachineModelElementNode.AttachToMachineElement(this, args.ModelElement);
            m_ParentMachine = args.ParentMachine;
        }

        #region StructNode
        public override System.Guid Identifier
        {
            get
            {
                return m_ElementProperties.Properties.Identifier;
            }
        }

        public override StructNode ParentNode
        {
            get
            {
                return m_ParentMachine;
            }
        }

        public override string NodeName
        {
            get
            {
                return m_ModelElement.MMEProperties.Name;
            }
        }

        public override object NodeIcon
        {
            get
            {
                return ResourceLoaderGra.GetGraphics(m_IconName);
            }
        }

        public override string IconName
        {
            get
            {
                return m_IconName;
            }
        }

        public override string FullPath
        {
            get
            {
                // Example: a parent path Plant\Line1 and an element name Motor give
                // Plant\Line1\Motor.
                return string.Format("{0}\\{1}", m_ParentMachine.FullPath, m_ModelElement.MMEProperties.Name);
            }
        }
        #endregion

        public MachineElement ElementProperties
        {
            get
            {
                if (m_ElementProperties != null)
                {
                    // Returns a clone rather than the cached object, or null when no element data
                    // is held.
                    return m_ElementProperties.Properties.Clone() as MachineElement;
                }
                return null;
            }
			set
			{
				// Identifier and Name are copied onto the caller's object, so neither can be
				// changed through this setter. A null value or absent cached data fails here with
				// NullReferenceException.
				value.Identifier = m_ElementProperties.Properties.Identifier;
				value.Name = m_ElementProperties.Properties.Name;

				ElementDO ElementDO = new ElementDO();
				ElementDO.Properties = (MachineElement)value.Clone();
				ElementDO.ElementModelId = m_ElementProperties.ElementModelId;

				// The cache is replaced only after the controller call returns, so a failing
				// update leaves the old data in place.
				m_FStruct.Controller.UpdateMachineElement(ElementDO);
				m_ElementProperties = ElementDO;
			}
        }

        public MachineModelElementNode ModelElement
        {
            get
            {
                return m_ModelElement;
            }
        }

        public MachineNode ParentMachine
        {
            get
            {
                return m_ParentMachine;
            }
        }
    }
}
