/*
 * Node wrapping one model transducer record; reads return clones, and the only change it writes
 * back is the order number.
 */
using System;
using System.Collections.Generic;
using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;

namespace Zenledor.VDEHModel
{
	public class ModelTransducerNode : StructNode
	{
		internal class NodeFactoryArgs
		{
			public Dictionary<string, System.Guid>	NamesArray;
			public ModelTransducerDO				MTrsDO;
			public int								TrsShortCurrentId;
		}

		internal static ModelTransducerNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
		{
			return new ModelTransducerNode(fstruct, args);
		}

		private ModelTransducerDO		m_MTrsDO=null;
		private int						m_TrsShortCurrentId=0;

		internal ModelTransducerNode(FactoryStruct fstruct, NodeFactoryArgs		args) : base(fstruct)
		{
			m_MTrsDO=args.MTrsDO;
			// The short id is fixed at construction from the collection's counter.
			m_TrsShortCurrentId=args.TrsShortCurrentId;

		}

		/// <summary>
		/// Returns copy of  Model transducer properties 
		/// </summary>
		public TransducerModel TMProperties
		{
			get
			{
				return m_MTrsDO.Properties.Clone() as TransducerModel;
			}
			// Only OrderNumer is taken from the value: a clone of the current properties with the
			// new order number goes to the controller, then the local record is updated, so other
			// fields of the value are ignored.
			set
			{
				ModelTransducerDO		mtrDO=new ModelTransducerDO();
				
				mtrDO.Properties=m_MTrsDO.Properties.Clone() as TransducerModel;
				mtrDO.Properties.OrderNumer=value.OrderNumer;
				m_FStruct.Controller.UpdateModelTransducer(mtrDO);
				m_MTrsDO.Properties.OrderNumer=value.OrderNumer;
			}
		}

		public int ShortCurrentId {get {return m_TrsShortCurrentId;}}
	}
}
