/*
 * Holds the divisions and workshops directly under a plant or a division, indexed by identifier,
 * by order number and by name. The factory picks an editable subclass when editing plant structure
 * and this base form otherwise. The constructor builds a child node for each supplied data object
 * and passes down this node's name and workshop-code dictionaries, so nested nodes receive the
 * same instances. Lookups by identifier or order number return null instead of throwing when
 * nothing matches.
 */
using System;
using SD = System.Drawing;
using SC = System.ComponentModel;
using System.Collections.Generic;
using System.Collections;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDEHModel
{
    /// <summary>
    /// Узел коллекций объектов типа отделение
    /// </summary>
	
    public class DivisionsAndWorkShopsNode : StructNode, ICollection
    {
        /// <summary>
        /// Yields nodes in the dictionary's enumeration order, not by order number; use the integer
        /// indexer for positional access.
        /// </summary>
        public IEnumerable<DivisionOrWorkShopNode> Nodes
        {
            get 
            { 
                foreach ( KeyValuePair<Guid, DivisionOrWorkShopNode> KVP in m_NodesArray ) 
                    yield return KVP.Value; 
            }
        }
        // вспомогательные объекты для класса узла
        protected Dictionary<Guid, DivisionOrWorkShopNode> m_NodesArray = new Dictionary<Guid, DivisionOrWorkShopNode>();
        /// <summary>
        /// Keyed by OrderNumer. Divisions and workshops share this key space, so a division and a
        /// workshop with the same order number cannot both be added.
        /// </summary>
        protected Dictionary<Int32, DivisionOrWorkShopNode> m_OrderedNodesArray = new Dictionary<Int32, DivisionOrWorkShopNode>();
        /// <summary>
        /// Maps names to identifiers. Names must be unique across divisions and workshops alike,
        /// because Add rejects a second entry with an equal name.
        /// </summary>
        protected Dictionary<String, Guid> m_NamesArray = new Dictionary<String, Guid>();
        /// <summary>
        /// Maps workshop codes to identifiers: a fresh dictionary for a plant parent, or the
        /// caller's own dictionary for a division parent, so codes are checked against whatever the
        /// caller already registered there.
        /// </summary>
        protected Dictionary<Int32, Guid> m_WSCodesArray;
        protected Guid m_ParentPlantID = Guid.Empty;
        protected Guid m_ParentDivisionID = Guid.Empty;
        // указатели на родительские объекты (то есть уже загруженные объекты)
        // и, собственно, на структурированные данные, относящиеся к данному узлу
        protected PlantNode m_ParentPlant;
        protected DivisionNode m_ParentDivision;

        // два варианта конструирования объекта класса, 
        internal class NodeFactoryArgs
        {
            public DivisionDO[] DivDOs;
            public WorkShopDO[] WshDOs;
            public PlantNode ParentPlant;
            public DivisionNode ParentDivision;
            public Dictionary<Int32, Guid> WSCodesArray;
        }
        /// <summary>
        /// Returns EditDivisionsAndWorkShopsNode only in EditingMode with PlantStructure. Analysis
        /// and real-time modes, and editing of other structures, get the base class; any other mode
        /// yields null.
        /// </summary>
        internal static DivisionsAndWorkShopsNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            switch (fstruct.CMode)
            {
                case ClientMode.EditingMode:
                    if (fstruct.CurStructure == CurrentStructure.PlantStructure) return new EditDivisionsAndWorkShopsNode(fstruct, args);
                    else return new DivisionsAndWorkShopsNode(fstruct, args);
                case ClientMode.AnalyseMode:
                case ClientMode.RTMode:
                    return new DivisionsAndWorkShopsNode(fstruct, args);
                default: return null;
            }
        }
        // непосредственно конструктор
        internal DivisionsAndWorkShopsNode(FactoryStruct fstruct, NodeFactoryArgs args) : base(fstruct)
        {
            // When both parents are given, the division branch runs second and its WSCodesArray
            // replaces the fresh dictionary. With neither parent, m_WSCodesArray remains null.
            m_ParentPlant = args.ParentPlant;
            if (m_ParentPlant != null)
            {
                m_ParentPlantID = m_ParentPlant.PlantProperties.Identifier;
                m_WSCodesArray = new Dictionary<Int32, Guid>();
            }
            m_ParentDivision = args.ParentDivision;
            if (m_ParentDivision != null)
            {
                m_ParentDivisionID = m_ParentDivision.DivisionProperties.Identifier;
                m_WSCodesArray = args.WSCodesArray;
            }

            // One args object is reused for every division, with only DivDO replaced on each pass.
            // The name and code dictionaries handed over are this node's own instances.
            DivisionDO[] dDOs = args.DivDOs;
            DivisionNode.NodeFactoryArgs dDOFargs = new DivisionNode.NodeFactoryArgs();
            dDOFargs.NamesArray = m_NamesArray;
            dDOFargs.WSCodesArray = m_WSCodesArray;
            dDOFargs.ParentDivision = m_ParentDivision;
            dDOFargs.ParentPlant = m_ParentPlant;
            for (int i = 0; i < dDOs.Length; i++)
            {
                dDOFargs.DivDO = dDOs[i];
                DivisionNode dn = DivisionNode.NodeFactory(m_FStruct, dDOFargs);
                // Each Add throws ArgumentException on a repeated key. For example, two entries
                // with OrderNumer 3 fail on the second, after its identifier has already been
                // added to m_NodesArray.
                m_NodesArray.Add(dDOs[i].Properties.Identifier, dn);
                m_OrderedNodesArray.Add(dDOs[i].Properties.OrderNumer, dn);
                m_NamesArray.Add(dDOs[i].Properties.Name, dDOs[i].Properties.Identifier);
            }
            // Workshops follow the same pattern and also register their Code, so a code already
            // present in the code map throws as well.
            WorkShopDO[] wDOs = args.WshDOs;
            WorkShopNode.NodeFactoryArgs wDOFargs = new WorkShopNode.NodeFactoryArgs();
            wDOFargs.NamesArray = m_NamesArray;
            wDOFargs.CodesArray = m_WSCodesArray;
            wDOFargs.ParentDivision = m_ParentDivision;
            wDOFargs.ParentPlant = m_ParentPlant;
            for (int i = 0; i < wDOs.Length; i++)
            {
                wDOFargs.WshDO = wDOs[i];
                WorkShopNode wsn = WorkShopNode.NodeFactory(m_FStruct, wDOFargs);

                m_NodesArray.Add(wDOs[i].Properties.Identifier, wsn);
                m_OrderedNodesArray.Add(wDOs[i].Properties.OrderNumer, wsn);
                m_NamesArray.Add(wDOs[i].Properties.Name, wDOs[i].Properties.Identifier);
                m_WSCodesArray.Add(wDOs[i].Properties.Code, wDOs[i].Properties.Identifier);
            }

            foreach (DivisionOrWorkShopNode child in m_NodesArray.Values)
            {
                DivisionNode dn = child as DivisionNode;
                if (dn != null)
                {
                    DivisionsAndWorkShopsNode dns = dn.DivisionsAndWorkShops;
                }
            }
        }
        // набор вспомогательных функций для управления коллекцией, причем
        // объекты коллекции доступны по двум разным ключам
        public DivisionOrWorkShopNode this[Guid identifier]
        {
            // Returns null for an unknown identifier instead of throwing KeyNotFoundException.
            get { if (m_NodesArray.ContainsKey(identifier)) return m_NodesArray[identifier];
                return null;
            }
        }
        /// <summary>
        /// Looks up by OrderNumer and returns null when no child has that number, so gaps in the
        /// numbering read as null.
        /// </summary>
        public DivisionOrWorkShopNode this[int orderNumber]
        {
            get
            {
                if (m_OrderedNodesArray.ContainsKey(orderNumber)) return m_OrderedNodesArray[orderNumber];
                return null;
            }
        }

        // функции конструирования новых объектов
        public virtual Guid AddDivision(Division divisionProp)
        {
            throw new NotImplementedException();
        }

        public virtual Guid AddDivisionAs(Guid srcDivisionId)
        {
            throw new NotImplementedException();
        }
        
        public virtual Guid AddWorkShop(WorkShop workShopProp)
        {
            throw new NotImplementedException();
        }

        public virtual Guid AddWorkShopAs(Guid srcWorkShopId)
        {
            throw new NotImplementedException();
        }

        public virtual void DeleteNode(Guid id)
        {
            throw new NotImplementedException();
        }
        
        public virtual void MoveNode(Guid id, int orderDelta)
        {
            throw new NotImplementedException();
        }

        // проверка имени на неуникальность в текущей коллекции, при добавлении нового имени
        public virtual bool ContainsName(String Name, Guid Id)
        {
            throw new NotImplementedException();
        }
        #region ICollection Members

        /// <summary>
        /// Counts divisions and workshops together.
        /// </summary>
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
            //without impl
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Enumerates KeyValuePair&lt;Guid, DivisionOrWorkShopNode&gt; entries rather than the
        /// nodes themselves, unlike the Nodes property.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return m_NodesArray.GetEnumerator();
        }
        #endregion
    }
}
