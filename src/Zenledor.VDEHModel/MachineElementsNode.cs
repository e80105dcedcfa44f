/*
 * Builds the element nodes of one machine from its stored element records and pairs each record
 * with the machine-model element named by its ElementModelId. Nodes are then found by element
 * identifier or by order number, with null for unknown keys, and are enumerated as identifier/node
 * pairs.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDEHModel
{
    /// <summary>
    /// Представляет собой параметры любого объекта-изделия в виде элемента испытаний.
    /// Являетя материализованной моделью любого объекта-изделия (реального объекта).
    /// Полностью соответстует модели объекта-изделия.
    /// </summary>
    public class MachineElementsNode : StructNode, ICollection, IEnumerable
    {
        /// <summary>
        /// Keyed by element identifier; Count and enumeration both use this map.
        /// </summary>
        private Dictionary<Guid, MachineElementNode> m_NodesArray = new Dictionary<Guid, MachineElementNode>();
        /// <summary>
        /// Keyed by OrderNumer. Two records with the same order number, or with the same identifier
        /// in the map above, throw on Add.
        /// </summary>
        private Dictionary<int, MachineElementNode> m_OrderedNodesArray = new Dictionary<int, MachineElementNode>();
        
        public class NodeFactoryArgs
        {
            public MachineModelElementsNode ModelElements;
            public MachineNode ParentMachine;
            public ElementDO[] MachineElementDOs;
        }

        internal static MachineElementsNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            return new MachineElementsNode(fstruct, args);
        }

        internal MachineElementsNode(FactoryStruct fstruct, NodeFactoryArgs args)
            : base(fstruct)
        {
            // One args object is reused for every record. This works because the
            // MachineElementNode constructor copies its fields before the next iteration
            // overwrites them.
            MachineElementNode.NodeFactoryArgs nargs = new MachineElementNode.NodeFactoryArgs();
            for (int i = 0; i < args.MachineElementDOs.Length; i++)
            {
                nargs.ModelElement = args.ModelElements[args.MachineElementDOs[i].ElementModelId];
                nargs.MachineElementDO = args.MachineElementDOs[i];
                nargs.ParentMachine = args.ParentMachine;
                MachineElementNode node = MachineElementNode.NodeFactory(m_FStruct, nargs);

                m_NodesArray.Add(args.MachineElementDOs[i].Properties.Identifier, node);
                m_OrderedNodesArray.Add(args.MachineElementDOs[i].Properties.OrderNumer, node);
            }
        }

        public MachineElementNode this[System.Guid identifier]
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

        /// <summary>
        /// Order numbers come from the records, so they need not be contiguous, and a gap returns
        /// null.
        /// </summary>
        public MachineElementNode this[int orderNo]
        {
            get
            {
                if (m_OrderedNodesArray.ContainsKey(orderNo))
                {
                    return this.m_OrderedNodesArray[orderNo];
                }

                return null;
            }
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
