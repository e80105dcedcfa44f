/*
 * Holds the element-model nodes of a structure in a map keyed by model identifier, plus a
 * name-to-identifier map shared with every child node. NodeFactory picks the class by client mode.
 * Editing the element-models structure gives the editable EditElementModelsNode; editing any other
 * structure, or analyse or real-time mode, gives this read-only class; any other mode gives null.
 * In this class the add, copy, load and delete methods do nothing and return Guid.Empty or false,
 * so they have effect only on the editable subclass.
 */
using System;
using System.Collections;
using System.Collections.Generic;


using Zenledor.VDECommon;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;


namespace Zenledor.VDEHModel
{
    public class ElementModelsNode : StructNode,ICollection
    {
        protected VDEStructureConfigController m_StructureController;

        internal static ElementModelsNode NodeFactory(FactoryStruct fstruct, ElementModelDO[] args)
        {
            if (fstruct.CMode == ClientMode.EditingMode)
            {
                if (fstruct.CurStructure != CurrentStructure.ElementModelsStructure)
                {
                    return new ElementModelsNode(fstruct, args);
                }
                else
                {
                    return new EditElementModelsNode(fstruct, args);
                }
            }
            else if (fstruct.CMode == ClientMode.AnalyseMode || fstruct.CMode == ClientMode.RTMode)
            {
                return new ElementModelsNode(fstruct, args);
            }
            else 
            {
                return null;
            }       
        }
        protected Dictionary<Guid, ElementModelNode> m_NodesArray = new Dictionary<Guid, ElementModelNode>();
        protected Dictionary<string, Guid> m_NamesArray = new Dictionary<string, Guid>();

        /// <summary>
        /// Gives each child its own FactoryStruct with its own dispatcher and DataNodeID. ENArgs is
        /// reused across the loop because the child constructor copies its fields out. Duplicate
        /// identifiers or names in elementModels make Dictionary.Add throw ArgumentException.
        /// </summary>
        internal ElementModelsNode(FactoryStruct fstruct, ElementModelDO[] elementModels):base(fstruct)
        {
            m_StructureController = m_FStruct.Controller;
            m_NodesArray.Clear();
            m_NamesArray.Clear();
            ElementModelNode.NodeFactoryArgs ENArgs = new ElementModelNode.NodeFactoryArgs();
            // Every child receives this same dictionary, so renames made on a child are seen here.
            ENArgs.NamesArray = m_NamesArray;
            for (int i = 0; i < elementModels.Length;i++ )
            {
                FactoryStruct FStr = new FactoryStruct();
                FStr.CMode = m_FStruct.CMode;
                FStr.CurStructure = m_FStruct.CurStructure;
                FStr.Controller = m_FStruct.Controller;
                FStr.DataNodeID = elementModels[i].DOIdentifier;
                FStr.CurrentNodeDispatcher = m_FStruct.Controller.DDispatcher.GetElementModelDispatcher(elementModels[i]);
                ENArgs.ElmentModel = elementModels[i];
                ElementModelNode ENode = ElementModelNode.NodeFactory(FStr, ENArgs);
                m_NodesArray.Add(elementModels[i].Properties.Identifier, ENode);
                m_NamesArray.Add(elementModels[i].Properties.Name, elementModels[i].Properties.Identifier);
            }        
        }

       
        /// <summary>
        /// Returns null instead of throwing for an unknown identifier.
        /// </summary>
        public ElementModelNode this[ Guid identifier]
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

        public override Guid Identifier
        {
            get 
            {
                // A fixed identifier, the same for every instance of this node.
                return new Guid("13ef0e9c-303f-4f79-aeba-deae5b752178");
            }   
        }

        public override string NodeName
        {
            get
            {
                return ResourceLoaderStr.GetString("ElementModelsNodeName");
            }
        }

        public virtual Guid AddElementModel(DataSourceTypes deviceType, bool IsSameBands, bool IsSameMeasures)
        {
            return Guid.Empty;
        }

        public virtual void LoadElementModel(Guid elementModelID)
        {
        }

        public virtual Guid AddElementModelAs(Guid srcModelId)
        {
            return Guid.Empty;
        }

        public virtual void DeleteElementModel(Guid emId)
        {
        }

        public virtual bool ContainsElementModelName(string Name, Guid Id)
        {
            return false;
        }
        #region ICollection Members
        public int Count
        {
            get
            {
                // Counts entries in the node map.
                return this.m_NodesArray.Count;
            }
        }
        
        public bool IsSynchronized
        {
            get
            {
                // Reports the collection as not thread-safe. SyncRoot is null, so callers cannot
                // lock on it.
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

        #region IEnumerable implementation
        public IEnumerator GetEnumerator()
        {
                // Enumerates the dictionary, so each item is a KeyValuePair of identifier and
                // ElementModelNode, not the node itself.
                return ((IEnumerable)this.m_NodesArray).GetEnumerator();
        }
        #endregion

    }
   
}
