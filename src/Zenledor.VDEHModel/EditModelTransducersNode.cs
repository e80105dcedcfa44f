/*
 * Editable transducer collection: adding and deleting go through the controller first and only
 * then update the inherited maps by id, order number and name, so a controller failure leaves the
 * local maps unchanged.
 */
using System;
using System.Collections.Generic;
using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;

namespace Zenledor.VDEHModel
{
	public class EditModelTransducersNode : ModelTransducersNode
	{
		internal EditModelTransducersNode(FactoryStruct fstruct, ModelTransducersNode.NodeFactoryArgs args) : base(fstruct, args)
		{
		}

		public override System.Guid AddMTransducer(TransducerModel properties)
		{
			ModelTransducerDO		mtrDO=new ModelTransducerDO();

			mtrDO.Properties=properties.Clone() as TransducerModel;
			// The identifier is cleared on the clone, so the name check below rejects any name
			// already mapped to a different id.
			mtrDO.Properties.Identifier=Guid.Empty;

			if  (m_NamesArray.ContainsKey(properties.Name) && m_NamesArray[properties.Name]!=mtrDO.Properties.Identifier)
				throw new ArgumentException(ResourceLoaderStr.GetString("ErrorNodeExistsSuchName"));

			// New transducers go last: with three nodes present, the new one gets order number 4.
			mtrDO.Properties.OrderNumer=m_NodesArray.Count + 1;

			Guid	mtrId=m_FStruct.Controller.CreateModelTransducer(mtrDO);
			
			mtrDO.Properties.Identifier=mtrId;

			
			ModelTransducerNode.NodeFactoryArgs	trArgs=new ModelTransducerNode.NodeFactoryArgs();
			trArgs.MTrsDO=mtrDO;
			trArgs.NamesArray=m_NamesArray;
			// The shared short-id counter only grows, so ids freed by deletes are not reused.
			m_TrsShortCurrentId++;
			trArgs.TrsShortCurrentId=m_TrsShortCurrentId;

			ModelTransducerNode				 trNode=ModelTransducerNode.NodeFactory(m_FStruct, trArgs);

			m_NodesArray.Add(mtrId, trNode);
			m_OrderedNodesArray.Add(trNode.TMProperties.OrderNumer, trNode);
			m_NamesArray.Add(trNode.TMProperties.Name, mtrId);

			return mtrId;
		}

		public override void DeleteMTransducer(System.Guid mtrsId)
		{
			if(!m_NodesArray.ContainsKey(mtrsId))
				return;
			
			m_FStruct.Controller.DeleteModelTransducer(mtrsId);

			TransducerModel			mModelProp=m_NodesArray[mtrsId].TMProperties;

			m_NodesArray.Remove(mtrsId);
			m_NamesArray.Remove(mModelProp.Name);

			// The ordered map is not touched above; this helper receives it together with the
			// deleted node's order number, read before the node was removed.
			InternalRoutines.RefreshOrderNumbersAfterDelete<ModelTransducerNode>(m_OrderedNodesArray, "TMProperties", mModelProp.OrderNumer);
		}

		public override bool ContainsMTransducerName(string Name, System.Guid Id)
		{
			// Passing a node's own id excludes it, so checking a node's current name against its
			// own id returns false.
			return (m_NamesArray.ContainsKey(Name) && m_NamesArray[Name]!=Id);
		}
	}
}
