/*
 * Holds the plant nodes of one organization, indexed by identifier and by order number, and owns
 * the name and code maps that its PlantNode children share. NodeFactory returns an EditPlantsNode
 * only when editing the plant structure. It returns a plain PlantsNode when editing other
 * structures or in analysis or real-time mode, and null for any other mode. The constructor builds
 * a node for each plant data object and records it in all four dictionaries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;


namespace Zenledor.VDEHModel
{
    using HierarchicalModel = VDEHModel;

    public class PlantsNode : StructNode, ICollection, IEnumerable
    {
        internal class NodeFactoryArgs
        {
            public PlantDO[] PlDOs;
            public OrganizationNode ParentNode;
        }

        protected OrganizationNode m_ParentNode;
        internal static PlantsNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            switch (fstruct.CMode)
            {
                case ClientMode.EditingMode:
                    {
                        if ((fstruct.CurStructure == CurrentStructure.PlantStructure))
                        {
                            return new EditPlantsNode(fstruct, args);
                        }
                        return new PlantsNode(fstruct, args);
                    }
                case ClientMode.AnalyseMode:
                case ClientMode.RTMode:
                    {
                    return new PlantsNode(fstruct, args);
                    }
                default :
                    {
                    return null;
                    }
            }
        }

        protected Dictionary<Guid, PlantNode> m_NodesArray = new Dictionary<Guid, PlantNode>();
        /// <summary>
        /// Keyed by OrderNumer, giving the lookup used by the int indexer.
        /// </summary>
        protected Dictionary<int, PlantNode> m_OrderedNodesArray = new Dictionary<int, PlantNode>();
        protected Dictionary<string, Guid> m_NamesArray = new Dictionary<string, Guid>();
        public Dictionary<int, Guid> m_CodesArray = new Dictionary<int, Guid>();

        internal PlantsNode(FactoryStruct fstruct, NodeFactoryArgs args)
            : base(fstruct)
        {
            m_ParentNode = args.ParentNode;
            // One args object is reused, and its name and code maps are this collection's own, so
            // each child sees entries added for later siblings.
            PlantNode.NodeFactoryArgs factoryArgs = new PlantNode.NodeFactoryArgs();
            factoryArgs.ParentNode = m_ParentNode;
            factoryArgs.NamesArray = m_NamesArray;
            factoryArgs.CodesArray = m_CodesArray;

            PlantDO[] plantDOs = args.PlDOs;
            // Dictionary.Add throws ArgumentException on a repeat, so identifiers, order numbers,
            // names and codes must each be unique across PlDOs.
            for (int i = 0; i < plantDOs.Length; i++)
            {
                factoryArgs.PlDO = plantDOs[i];
                PlantNode node = PlantNode.NodeFactory(m_FStruct, factoryArgs);
                m_NodesArray.Add(plantDOs[i].Properties.Identifier, node);
                m_OrderedNodesArray.Add(plantDOs[i].Properties.OrderNumer, node);
                m_NamesArray.Add(plantDOs[i].Properties.Name, plantDOs[i].Properties.Identifier);
                m_CodesArray.Add(plantDOs[i].Properties.Code, plantDOs[i].Properties.Identifier);
            }
        }

        /// <summary>
        /// Both indexers return null for an unknown key.
        /// </summary>
        public PlantNode this[Guid identifier]
        {
            get
            {
                if (m_NodesArray.ContainsKey(identifier))
                {
                    return m_NodesArray[identifier];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The key is the plant's order number, not a zero-based position in the collection.
        /// </summary>
        public PlantNode this[int orderNumber]
        {
            get
            {
                if (m_OrderedNodesArray.ContainsKey(orderNumber))
                {
                    return m_OrderedNodesArray[orderNumber];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// On this class every editing member throws NotImplementedException.
        /// </summary>
        public virtual Guid AddPlant(Plant plantProperties)
        {
            throw new NotImplementedException();
        }

        public virtual Guid AddPlantAs(Guid srcPlantId)
        {
            throw new NotImplementedException();
        }

        public virtual void DeletePlant(Guid plantId)
        {
            throw new NotImplementedException();
        }

        public virtual bool ContainsPlantName(string Name, System.Guid Id)
        {
            throw new NotImplementedException();
        }

        public virtual void MovePlant(Guid plantId, Int32 orderDelta)
        {
            throw new NotImplementedException();
        }

        #region Public Members
        /// <summary>
        /// Counts entries by identifier.
        /// </summary>
        public int Count
        {
            get
            {
                return m_NodesArray.Count;
            }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { return null; }
        }

        public void CopyTo(Array array, Int32 index)
        {
        }

        /// <summary>
        /// Yields KeyValuePair&lt;Guid, PlantNode&gt; entries in dictionary order, not sorted by
        /// order number.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return m_NodesArray.GetEnumerator();
        }
        #endregion
    }
}
