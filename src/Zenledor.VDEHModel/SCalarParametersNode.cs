/*
 * Tree node listing scalar parameter nodes sorted by order number. It keeps the SortedDictionary
 * passed in NodeFactoryArgs as the same object, so later changes made to it by the caller show up
 * here. Enumeration yields KeyValuePair entries in ascending key order, not the nodes on their
 * own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDEHModel
{
    /// <summary>
    /// Отсортированный список параметров
    /// </summary>
    public class ScalarParametersNode : StructNode, ICollection, IEnumerable
    {
        #region Fields
        readonly SortedDictionary<Int32, ScalarParameterNode> m_OrderedList;
        #endregion
        #region NodeFactory
        internal static ScalarParametersNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            return new ScalarParametersNode(fstruct, args);
        }
        #region Args for NodeFactory
        /// <summary>
        /// Carries the ordered dictionary into the constructor; the node keeps a reference to it
        /// instead of copying it.
        /// </summary>
        public class NodeFactoryArgs {
            public SortedDictionary<Int32, ScalarParameterNode> Orderedlist;
        }
        #endregion
        #endregion
        internal ScalarParametersNode(FactoryStruct fstruct, NodeFactoryArgs args) : base(fstruct) {
            m_OrderedList = args.Orderedlist;
        }
        
        /// <summary>
        /// Returns null instead of throwing for an order number that has no entry.
        /// </summary>
        public ScalarParameterNode this[int orderNumber] {
            get {
                if (!m_OrderedList.ContainsKey(orderNumber)) return null;
                return m_OrderedList[orderNumber];
            }
        }
        #region Reinitializing method
        /// <summary>
        /// Clears the shared dictionary, so the object passed in as args.Orderedlist is emptied
        /// too.
        /// </summary>
        internal override void Reinitialize(Guid ParentDOIdentifier, Object dataObject)
        {
            m_OrderedList.Clear();
        }
        #endregion
        #region ICollection Members

        public Int32 Count {
            get {
                return m_OrderedList.Count;
            }
        }

        public Boolean IsSynchronized {
            get {
                return false;
            }
        }

        public Object SyncRoot {
            get {
                return null;
            }
        }

        public void CopyTo(Array array, Int32 index) {
        }
        #endregion
        #region IEnumerable Members

        public IEnumerator GetEnumerator() {
            return m_OrderedList.GetEnumerator();
        }
        #endregion
    }
}
