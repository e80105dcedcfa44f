/*
 * Editing behaviour for the element list of one machine model: adding an element under a numbered
 * or given name, deleting it, checking name clashes and swapping its place with a neighbour. Each
 * change goes to the controller first. The code then updates the maps inherited from
 * MachineModelElementsNode (by identifier, by order number, by name, and data objects) so they
 * stay in step. Delete and move then reload the parent machine model's data object, reinitialize
 * the parent node and raise PointsChangedEvent on the current MachineModelDispatcher.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zenledor.VDEFacade;
using Zenledor.VDECommon;
using Zenledor.DomainObjects;

namespace Zenledor.VDEHModel
{
    internal class EditMachineModelElementsNode : MachineModelElementsNode
    {                     
        public EditMachineModelElementsNode(FactoryStruct fstruct, NodeFactoryArgs args) : base(fstruct, args)
        {}



        /// <summary>
        /// Builds the name from the element model's name plus a counter that starts at 1, and takes
        /// the first one not yet in m_NamesArray. For a model named "Pump" with "Pump 1" and "Pump
        /// 2" taken, the loop stops at "Pump 3".
        /// </summary>
        public override Guid AddMachineModelElement(Guid modelElmentId)
        {
            //найти уникальное имя для этого элемента (добавить к имени цифру)
            int i = 1;
            string name = m_ElementModels[modelElmentId].ElementModelPropertes.Name + " " + i.ToString();
            while (m_NamesArray.ContainsKey(name))
            {
                i++;
                name = m_ElementModels[modelElmentId].ElementModelPropertes.Name + " " + i.ToString();
            }
            return MakeMachineModelElement(modelElmentId, name);
        }

        /// <summary>
        /// Passes Name through unchanged. It must not already be a key of m_NamesArray, because
        /// MakeMachineModelElement adds it with Dictionary.Add after the controller has created the
        /// element.
        /// </summary>
        public override Guid AddMachineModelElementWithName(Guid modelElmentId, string Name)
        {
             //терь осталось дать то имя которое нужно только
            return MakeMachineModelElement(modelElmentId, Name);
        }



        private Guid MakeMachineModelElement(Guid modelElmentId, string name)
        {

            MachineModelElement mmeProperties = new MachineModelElement();
            mmeProperties.Name = name;
            // New elements go to the end: with three elements present, the order number is 4.
            mmeProperties.OrderNumer = m_NodesArray.Count + 1;

            MachineModelElementDO mmelDO = m_Controller.CreateMachineModelElement(m_ParentId,
                modelElmentId, mmeProperties);

            


            // The identifier, and below it the order number and name, are taken from the returned
            // data object, not from mmeProperties.
            Guid newGuid = mmelDO.Properties.Identifier;



            //создаём ноду для нового MMElement
            MachineModelElementNode.NodeFactoryArgs mmenfArgs = new MachineModelElementNode.NodeFactoryArgs();
            mmenfArgs.Model = m_ElementModels[modelElmentId];
            mmenfArgs.ElDO = mmelDO;
            mmenfArgs.NamesArray = m_NamesArray;
            mmenfArgs.ParentMachineModel = m_ParentMachineModel;
            mmenfArgs.ParentList = this;


            m_NodesArray.Add(newGuid,
                MachineModelElementNode.NodeFactory(m_FStruct, mmenfArgs));
            // The ordered map holds the same node instance that was just stored in m_NodesArray.
            m_OrderedNodesArray.Add(mmelDO.Properties.OrderNumer, m_NodesArray[newGuid]);

            m_NamesArray.Add(mmelDO.Properties.Name, newGuid);

            m_ElDOs.Add(mmelDO);
            m_ODArray.Add(newGuid, mmelDO);                                    
            return newGuid;
        }

        public override void DeleteMachineModelElement(Guid mmeId)
        {
            if (!m_NodesArray.ContainsKey(mmeId))
                return;

            m_Controller.DeleteMachineModelElement(mmeId);

            // Name and order number are read from the node before it leaves m_NodesArray, because
            // after that it can no longer be looked up.
            m_NamesArray.Remove(m_NodesArray[mmeId].MMEProperties.Name);
            m_ODArray.Remove(mmeId);
            int nodeOrderNumber = m_NodesArray[mmeId].MMEProperties.OrderNumer;
            m_NodesArray.Remove(mmeId);

            // Gets the ordered map, the name of the property that carries OrderNumer, and the
            // number that was just freed.
            InternalRoutines.RefreshOrderNumbersAfterDelete<MachineModelElementNode>(m_OrderedNodesArray,
                "MMEProperties", nodeOrderNumber);

            //Требуется обновить ДО родителя потому что кол-во элементов изменилось            
            MachineModelDO mmDO = m_Controller.GetMachineModel(m_ParentId);
            m_ParentMachineModel.Reinitialize(Guid.Empty, mmDO);

            MachineModelDispatcher dispatch = m_FStruct.CurrentNodeDispatcher as MachineModelDispatcher;
            dispatch.PointsChangedEvent();
        }
      

        public override bool ContainsMachineModeElementName(string Name, Guid Id)
        {
            // Only a clash with a different element counts, so an element that keeps its own name
            // gets false.
            return m_NamesArray.ContainsKey(Name) && m_NamesArray[Name] != Id;            
        }


        public override void MoveMachineModelElement(Guid mmeId, int orderDelta)
        {
            if (!m_NodesArray.ContainsKey(mmeId))
                return;

            // Example: an element at order 2 with orderDelta -1 targets 1. With orderDelta +1 at
            // the last position, the target is missing and nothing changes.
            int currentOrderNumber = m_NodesArray[mmeId].MMEProperties.OrderNumer;
            int targetOrderNumber = currentOrderNumber + orderDelta;
            if (!m_OrderedNodesArray.ContainsKey(targetOrderNumber))
				return;
			            
			InternalRoutines.SwapNodesOrder<MachineModelElementNode>(m_OrderedNodesArray,
				"MMEProperties", currentOrderNumber, targetOrderNumber);                        			                                                           

			// As in DeleteMachineModelElement, the parent node is refreshed from a freshly loaded
			// data object.
			MachineModelDO machineModelDO = m_Controller.GetMachineModel(m_ParentId);
                        
			m_ParentMachineModel.Reinitialize(Guid.Empty, machineModelDO);

            MachineModelDispatcher dispacher = m_FStruct.CurrentNodeDispatcher as MachineModelDispatcher;
            dispacher.PointsChangedEvent();
        }
    }
}
