/*
 * Keeps the editable list of plants under one organization node in step with the controller. It
 * uses four maps from PlantsNode: by id, by order number, by name and by code. Adding, duplicating
 * and deleting call the controller first and then update those maps. Adding takes a free name and
 * code from InternalRoutines, puts the plant at the end of the order and creates its PlantNode
 * with the same name and code maps. MovePlant only reorders locally through
 * InternalRoutines.SwapNodesOrder.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDEHModel
{
	// EditPlantsNode class
	public class EditPlantsNode : PlantsNode
	{
		//constructor
		internal EditPlantsNode(FactoryStruct fstruct, PlantsNode.NodeFactoryArgs args)
			: base(fstruct, args)
		{
		}

		#region public methods and properties

		// method to add plant
		public override Guid AddPlant(Zenledor.DomainObjects.Plant plantProperties)
		{
			PlantDO plDO = new PlantDO();
			// The plant is built on a clone of the given properties; its name, code, order number
			// and identifier are then overwritten on that clone.
			plDO.Properties = (Plant)plantProperties.Clone();
			string newName;
			int newCode;
			// Whatever name and code the caller passed are replaced by ones absent from the name
			// and code maps, based on the localized plant name.
			InternalRoutines.FindFreeNameAndCode(ResourceLoaderStr.GetString("PlantName"),
				this.m_NamesArray, this.m_CodesArray, out newName, out newCode);
			((Description)plDO.Properties).Name = newName;
			plDO.Properties.Code = newCode;
			((Description)plDO.Properties).OrderNumer = m_NodesArray.Count + 1;
			// The order number set just above is Count + 1, so with three plants the new one gets
			// order 4. The controller creates the plant under the organization and returns the id
			// that becomes the map key.
			Guid newId = m_FStruct.Controller.CreatePlant(((Description)m_ParentNode.OrganizationProperties).Identifier, plDO);
			((Description)plDO.Properties).Identifier = newId;
			// create node
			PlantNode.NodeFactoryArgs args = new PlantNode.NodeFactoryArgs();
			args.PlDO = plDO;
			args.ParentNode = m_ParentNode;
			// The new node gets references to this list's own name and code maps, not copies.
			args.NamesArray = this.m_NamesArray;
			args.CodesArray = this.m_CodesArray;
			PlantNode newNode = PlantNode.NodeFactory(m_FStruct, args);
			// add node
			m_NodesArray.Add(newId, newNode);
			// Each Add throws ArgumentException on a key already present, so the order number,
			// name and code must be unused.
			m_OrderedNodesArray.Add(((Description)plDO.Properties).OrderNumer, newNode);
			m_NamesArray.Add(((Description)plDO.Properties).Name, newId);
			m_CodesArray.Add(plDO.Properties.Code, newId);
			return newId;
		}

		// method to add plant as existing
		public override Guid AddPlantAs(Guid srcPlantId)
		{
			// Unlike AddPlant, the identifier, name, code and order number all come from the
			// duplicate returned by the controller; nothing is chosen locally.
			PlantDO plDO = m_FStruct.Controller.DuplicatePlant(srcPlantId, ((Description)m_ParentNode.OrganizationProperties).Identifier);
			// create node
			PlantNode.NodeFactoryArgs args = new PlantNode.NodeFactoryArgs();
			args.PlDO = plDO;
			args.ParentNode = m_ParentNode;
			args.NamesArray = this.m_NamesArray;
			args.CodesArray = this.m_CodesArray;
			PlantNode newNode = PlantNode.NodeFactory(m_FStruct, args);
			// add node
			m_NodesArray.Add(((Description)plDO.Properties).Identifier, newNode);
			m_OrderedNodesArray.Add(((Description)plDO.Properties).OrderNumer, newNode);
			m_NamesArray.Add(((Description)plDO.Properties).Name, ((Description)plDO.Properties).Identifier);
			m_CodesArray.Add(plDO.Properties.Code, ((Description)plDO.Properties).Identifier);
			return ((Description)plDO.Properties).Identifier;
		}

		// method to delete plant
		public override void DeletePlant(Guid plantId)
		{
			if (!this.m_NodesArray.ContainsKey(plantId))
			{
				// Unknown ids return without contacting the controller.
				return;
			}
			// The controller delete runs first, so if it throws the local maps remain unchanged.
			this.m_FStruct.Controller.DeletePlant(plantId);
			// get node
			Plant plantProperties = this.m_NodesArray[plantId].PlantProperties;
			// delete node
			this.m_NodesArray.Remove(plantId);
			// The properties were read before the id entry was removed because the name and code
			// keys come from them.
			this.m_NamesArray.Remove(((Description)plantProperties).Name);
			this.m_CodesArray.Remove(plantProperties.Code);
			// The order map is not edited here; the helper receives it along with the property
			// name and the removed order number.
			InternalRoutines.RefreshOrderNumbersAfterDelete<PlantNode>(this.m_OrderedNodesArray, "PlantProperties", ((Description)plantProperties).OrderNumer);
		}

		// method to check if plant name is present, except the specified one
		public override bool ContainsPlantName(string Name, Guid Id)
		{
			// True only when a different plant owns the name, e.g. checking a plant's current name
			// with its own id gives false.
			return this.m_NamesArray.ContainsKey(Name) && this.m_NamesArray[Name] != Id;
		}

		// method to move plant
		public override void MovePlant(Guid plantId, int orderDelta)
		{
			if (!m_NodesArray.ContainsKey(plantId))
				return;
			int o = ((Description)m_NodesArray[plantId].PlantProperties).OrderNumer;
			// The target is the current order plus the delta, e.g. order 3 with delta -1 targets
			// 2.
			int dest = o + orderDelta;
			// With no plant at the target, such as moving the first plant to order 0, nothing
			// moves; no controller call is made in this method.
			if (!m_OrderedNodesArray.ContainsKey(dest))
				return;
			InternalRoutines.SwapNodesOrder<PlantNode>(m_OrderedNodesArray, "PlantProperties", o, dest);
		}

		#endregion
	} // class
} // namespace
