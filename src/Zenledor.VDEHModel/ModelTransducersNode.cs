/*
 * Collection node for model transducers, built from an array of records and indexed three ways: by
 * id, by order number, and by name to id. The factory picks an editable subclass in editing mode,
 * this read-only class in analyse or real-time mode, and returns null otherwise. Here the add,
 * delete and name-check methods throw NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;

namespace Zenledor.VDEHModel
{
	public class ModelTransducersNode : StructNode, System.Collections.ICollection
	{
		internal class NodeFactoryArgs
		{
			public ModelTransducerDO[]	MTrsDOs;
		}

		internal static ModelTransducersNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs	args)
		{
			switch(fstruct.CMode)
			{
				case ClientMode.EditingMode:
					return 	new EditModelTransducersNode(fstruct, args);

				case ClientMode.AnalyseMode:
				case ClientMode.RTMode:
					return new ModelTransducersNode(fstruct, args);

				default:
					return null;
			}
		}

		protected Dictionary<Guid, ModelTransducerNode> m_NodesArray=new Dictionary<Guid, ModelTransducerNode>();
		protected Dictionary<string, System.Guid>	m_NamesArray=new Dictionary<string, System.Guid>();
		protected Dictionary<int, ModelTransducerNode>	m_OrderedNodesArray=new Dictionary<int, ModelTransducerNode>();
		/// <summary>
		/// Counter for short ids; it is incremented before each use, so the first node built gets
		/// 2.
		/// </summary>
		protected int							m_TrsShortCurrentId=1;
		
		internal ModelTransducersNode(FactoryStruct fstruct, NodeFactoryArgs args) : base(fstruct)
		{
			ModelTransducerNode.NodeFactoryArgs	trArgs=new ModelTransducerNode.NodeFactoryArgs();
			
			trArgs.NamesArray=m_NamesArray;
			// One args object is reused for every record, which works because each node copies its
			// fields in its constructor; a duplicate id, order number or name among the records
			// makes Dictionary.Add throw.
			foreach(ModelTransducerDO	m_TrDO in args.MTrsDOs)
			{
				trArgs.MTrsDO=m_TrDO;
				m_TrsShortCurrentId++;
				trArgs.TrsShortCurrentId=m_TrsShortCurrentId;

				ModelTransducerNode	trn=ModelTransducerNode.NodeFactory(fstruct, trArgs);
				m_NodesArray.Add(m_TrDO.Properties.Identifier, trn);
				m_OrderedNodesArray.Add(m_TrDO.Properties.OrderNumer, trn);
				m_NamesArray.Add(m_TrDO.Properties.Name, m_TrDO.Properties.Identifier);
			}
		}

		public ModelTransducerNode this[System.Guid identifier]
		{
			get 
			{
				// A missing id returns null instead of throwing; the order-number indexer below
				// does the same.
				if (m_NodesArray.ContainsKey(identifier))
					return m_NodesArray[identifier];
				
				return null;
			}
		}

		public ModelTransducerNode this[System.Int32 orderNumber]
		{
			get 
			{
				if (m_OrderedNodesArray.ContainsKey(orderNumber))
					return m_OrderedNodesArray[orderNumber];
				
				return null;
			}
		}

		public virtual System.Guid AddMTransducer(TransducerModel properties)
		{
			throw new NotSupportedException();
		}

		public virtual void DeleteMTransducer(System.Guid mtrsId)
		{
			throw new NotSupportedException();
		}

		public virtual bool ContainsMTransducerName(string Name, System.Guid Id)
		{
			throw new NotSupportedException();
		}
		#region ICollection Members

		public int Count
		{
			get
			{
				return m_NodesArray.Count;
			}
		}

		public bool IsSynchronized
		{
			get
			{
				return false;
			}
		}

		public object SyncRoot
		{
			get
			{
				return null;
			}
		}

		public void CopyTo(Array array, int index)
		{
			
		}

		#endregion

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			// Enumerating the dictionary yields KeyValuePair<Guid, ModelTransducerNode> entries,
			// not the nodes themselves.
			return (m_NodesArray as System.Collections.IEnumerable).GetEnumerator();
		}

		#endregion
	}
}
