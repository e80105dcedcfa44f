/*
 * Holds the elements of one machine model as a collection of MachineModelElementNode. The factory
 * picks the editing subclass only in editing mode on the machine models structure; otherwise this
 * class is used, and its edit methods throw NotSupportedException. The constructor builds a node
 * for each data object and records it in four dictionaries: by identifier, by order number, data
 * object by identifier, and name to identifier. Subclasses must keep these four consistent. The
 * names dictionary is handed to every child node, so renames made there update it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using Zenledor.VDEFacade;
using Zenledor.VDECommon;
using Zenledor.DomainObjects;

namespace Zenledor.VDEHModel
{
    public class MachineModelElementsNode : StructNode, ICollection
    {
        
        public class NodeFactoryArgs
        {
            public Guid ParentId = Guid.Empty;

            public MachineModelNode ParentMachineModel;
            //List of MachineModelElementDO's
            public List<MachineModelElementDO> ElDOs; 
        }

        /// <summary>
        /// Returns null for any client mode other than editing, analysis or real-time.
        /// </summary>
        internal static MachineModelElementsNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {            
                        
            if (fstruct.CMode == ClientMode.EditingMode)
            {
                if (fstruct.CurStructure != CurrentStructure.MachineModelsStructure)
                    return new MachineModelElementsNode(fstruct, args);
                else
                    return new EditMachineModelElementsNode(fstruct, args);
            }
            else if (fstruct.CMode == ClientMode.AnalyseMode || fstruct.CMode == ClientMode.RTMode)
                return new MachineModelElementsNode(fstruct, args);
            else
                return null;
        }



        /// <summary>
        /// Keyed by element identifier. This is the main map, used by Count and by enumeration.
        /// </summary>
        protected Dictionary<Guid, MachineModelElementNode> m_NodesArray = new Dictionary<Guid, MachineModelElementNode>();
        /// <summary>
        /// Keyed by OrderNumer; positions are looked up here when moving an element.
        /// </summary>
        protected Dictionary<int, MachineModelElementNode> m_OrderedNodesArray = new Dictionary<int, MachineModelElementNode>();
        protected Dictionary<Guid, MachineModelElementDO> m_ODArray = new Dictionary<Guid, MachineModelElementDO>();
        /// <summary>
        /// Shared with each child node, which keeps element names unique within this list.
        /// </summary>
        protected Dictionary<string, Guid> m_NamesArray = new Dictionary<string, Guid>();
        protected MachineModelNode m_ParentMachineModel = null;
        
        protected List<MachineModelElementDO> m_ElDOs;
        protected VDEStructureConfigController m_Controller;

        protected Guid m_ParentId;

        protected ElementModelsNode m_ElementModels = null;                            
        
        internal MachineModelElementsNode(FactoryStruct fstruct, NodeFactoryArgs args) : base(fstruct)
        {
            m_ParentMachineModel = args.ParentMachineModel;
            m_ElDOs = args.ElDOs;

            m_Controller = m_FStruct.Controller;
                        
            m_ParentId = args.ParentId;

            // Element models are looked up here by the model identifier of each data object, and
            // later when adding elements.
            m_ElementModels = m_Controller.GetElementModelsList(Guid.Empty);

            // One args object is reused for every element, and only ElDO and Model change per
            // pass. This works because the node constructor copies the fields.
            MachineModelElementNode.NodeFactoryArgs mmenfArgs = new MachineModelElementNode.NodeFactoryArgs();
            mmenfArgs.NamesArray = m_NamesArray;            
            mmenfArgs.ParentMachineModel = m_ParentMachineModel;
            mmenfArgs.ParentList = this;

            for (int i = 0; i < m_ElDOs.Count; i++)
            {
                mmenfArgs.ElDO = m_ElDOs[i];
                mmenfArgs.Model = m_ElementModels[m_ElDOs[i].Model.Properties.Identifier];

                MachineModelElementNode mmeNode = MachineModelElementNode.NodeFactory(m_FStruct, mmenfArgs);

                // Dictionary.Add throws on a repeated key, so two data objects with the same
                // identifier, name or order number stop construction.
                m_NodesArray.Add(m_ElDOs[i].Properties.Identifier, mmeNode);
                m_ODArray.Add(m_ElDOs[i].Properties.Identifier, m_ElDOs[i]);
                m_NamesArray.Add(m_ElDOs[i].Properties.Name, m_ElDOs[i].Properties.Identifier);
                m_OrderedNodesArray.Add(m_ElDOs[i].Properties.OrderNumer, mmeNode);
            }            
        }


        /// <summary>
        /// Returns null instead of throwing for an unknown identifier.
        /// </summary>
        public MachineModelElementNode this[Guid identifier]
        {
            get 
            {
                if (m_NodesArray.ContainsKey(identifier))
                    return m_NodesArray[identifier];
                else
                    return null;
            }
        }

        /// <summary>
        /// Uses order numbers as stored in the data objects; returns null when no element holds
        /// that number.
        /// </summary>
        public MachineModelElementNode this[int orderNumber]
        {
            get
            {
                if (m_OrderedNodesArray.ContainsKey(orderNumber))
                    return m_OrderedNodesArray[orderNumber];
                else
                    return null;
            }
        }

        /// <summary>
        /// Edit operations; of the classes shown, only EditMachineModelElementsNode overrides them.
        /// </summary>
        public virtual Guid AddMachineModelElement(Guid modelElmentId)
        {
            throw new NotSupportedException();
        }

        public virtual Guid AddMachineModelElementWithName(Guid modelElmentId, string Name)
        {
            throw new NotSupportedException();
        }

        public virtual void DeleteMachineModelElement(Guid mmeId)
        {
            throw new NotSupportedException();
        }

        public virtual bool ContainsMachineModeElementName(string Name, Guid Id)
        {
            throw new NotSupportedException();
        }

        public virtual void MoveMachineModelElement(Guid mmeId, int orderDelta)
        {
            throw new NotSupportedException();
        }







        //ICollection implementation
        public int Count
        { 
            get { return m_NodesArray.Count; }
        } 


        public bool IsSynchronized
        {
            get { return false; }
        }

        public Object SyncRoot
        {
            get { return null; }
        }

        public void CopyTo(System.Array array, int index)
        {
            
        }


        /// <summary>
        /// Items are KeyValuePair&lt;Guid, MachineModelElementNode&gt; from m_NodesArray, in
        /// dictionary order rather than by OrderNumer.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return m_NodesArray.GetEnumerator();
        }
    }    
}
