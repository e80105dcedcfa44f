/*
 * Adds, copies, loads and deletes element models for the editable element-model collection. Each
 * change goes to the structure controller first and is then mirrored in the inherited node map and
 * name map. New and loaded models are wrapped in an ElementModelNode built from a fresh
 * FactoryStruct, which copies mode, structure and controller from this collection and takes its
 * own per-model dispatcher. The name map is handed to every child node, so a rename made on a
 * child is visible to ContainsElementModelName here.
 */
using System;


using Zenledor.VDECommon;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;


namespace Zenledor.VDEHModel
{
    public class EditElementModelsNode : ElementModelsNode
    {
        /// <summary>
        /// Created by ElementModelsNode.NodeFactory only when editing the element-models structure.
        /// </summary>
        internal EditElementModelsNode(FactoryStruct fstruct, ElementModelDO[] elementmodels)
            : base(fstruct, elementmodels)
        {
        }

        public override Guid AddElementModel(DataSourceTypes deviceType,bool IsSameBands, bool IsSameMeasures)
        {
            ElementModel emProps = new ElementModel(deviceType,IsSameMeasures,IsSameBands);
            // Picks the first free default name. If the prefix followed by 1 and by 2 are both
            // taken, the loop stops with counter 3.
            int counter = 1;
            string Name = ResourceLoaderStr.GetString("ElementModelName") + " " + counter.ToString();
            while (this.m_NamesArray.ContainsKey(Name))
            {
                counter++;
                Name = ResourceLoaderStr.GetString("ElementModelName") + " " + counter.ToString();
            }
            emProps.Name = Name;
            // The controller creates the record and returns its identifier. That identifier is
            // written into emProps before the node is keyed by it below.
            Guid newId = m_StructureController.CreateElementModel(emProps);
            ElementModelNode.NodeFactoryArgs ENArgs = new ElementModelNode.NodeFactoryArgs();
            ElementModelDO emDO=new ElementModelDO();
            emDO.Properties = emProps;
            emProps.Identifier=newId;
            ENArgs.ElmentModel = emDO;
            ENArgs.NamesArray = m_NamesArray;
            FactoryStruct FStr = new FactoryStruct();
            FStr.CMode = m_FStruct.CMode;
            FStr.CurStructure = m_FStruct.CurStructure;
            FStr.Controller = m_FStruct.Controller;
            FStr.DataNodeID = emDO.DOIdentifier;
            FStr.CurrentNodeDispatcher = m_FStruct.Controller.DDispatcher.GetElementModelDispatcher(emDO);
 
            // Both maps are filled last. The name was already checked free by the loop above, so
            // the name Add does not collide.
            ElementModelNode ENode = ElementModelNode.NodeFactory(FStr, ENArgs);
            m_NodesArray.Add(emProps.Identifier, ENode);
            m_NamesArray.Add(emProps.Name, emProps.Identifier);
            return 	newId;
	
        }
        public override Guid AddElementModelAs(Guid srcModelId)
        {          
            // The controller makes the copy. LoadElementModel then reads it back and registers it
            // like any other loaded model.
            Guid newId=m_FStruct.Controller.DuplicateElementModel(srcModelId);            
            LoadElementModel(newId);
            return newId;
        }
        /// <summary>
        /// Fetches the model from the controller and registers its node. Dictionary.Add throws
        /// ArgumentException if the identifier or the name is already present, so loading the same
        /// model twice fails.
        /// </summary>
        public override void LoadElementModel(Guid elementModelID)
        {
            ElementModelDO dataObject = m_FStruct.Controller.GetElementModel(elementModelID);
            ElementModelNode.NodeFactoryArgs ENArgs = new ElementModelNode.NodeFactoryArgs();
            ENArgs.ElmentModel = dataObject;
            ENArgs.NamesArray = m_NamesArray;
            FactoryStruct FStr = new FactoryStruct();
            FStr.CMode = m_FStruct.CMode;
            FStr.CurStructure = m_FStruct.CurStructure;
            FStr.Controller = m_FStruct.Controller;
            FStr.DataNodeID = dataObject.DOIdentifier;
            FStr.CurrentNodeDispatcher = m_FStruct.Controller.DDispatcher.GetElementModelDispatcher(dataObject);
            ElementModelNode nodem = ElementModelNode.NodeFactory(FStr, ENArgs);
            m_NodesArray.Add(nodem.Identifier,nodem);
            m_NamesArray.Add(nodem.ElementModelPropertes.Name, nodem.ElementModelPropertes.Identifier);
        }

        public override void DeleteElementModel(Guid emId)
        {
            // An unknown identifier returns without calling the controller.
            if (!m_NodesArray.ContainsKey(emId)) { return; }

            // Deleted in the controller before the local maps. The name is read from the node
            // before the controller delete, while it is still present in the node map.
            string name = m_NodesArray[emId].ElementModelPropertes.Name;
            m_StructureController.DeleteElementModel(emId);
            m_NamesArray.Remove(name);
            m_NodesArray.Remove(emId);
        }
        /// <summary>
        /// True only when the name is held by a different model. With "Pump" mapped to X, asking
        /// for ("Pump", X) gives false, so a model keeping its own name is not reported as a clash.
        /// </summary>
        public override bool ContainsElementModelName(string Name, Guid Id)
        {
            return (m_NamesArray.ContainsKey(Name))&&(m_NamesArray[Name]!=Id);
        }
        public override object NodeIcon
        {
            get
            {
                return ResourceLoaderGra.GetGraphics(this.IconName);
            }
        }
        
        public override string IconName
        {
            get
            {
                return "MachineElements";
            }
        }
    }  
}
