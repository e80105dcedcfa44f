/*
 * Builds the tree node listing machine models, creating one child node per model and keeping the
 * children indexed by identifier and by name. NodeFactory returns the editable subclass only in
 * editing mode while the machine-models structure is current. The base class throws
 * NotSupportedException for adding, duplicating, deleting and name checks. Both the constructor
 * and the editing methods fill the same three maps, fetch each model's dispatcher from the
 * controller and hand the shared name map to each child through NodeFactoryArgs.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDEHModel
{
    /// <summary>
    /// Дерево типов МО.
    /// </summary>
    public class MachineModelsNode : StructNode, ICollection
    {

        /// <summary>
        /// Example: EditingMode with MachineModelsStructure gives an EditMachineModelsNode;
        /// EditingMode with another structure, AnalyseMode or RTMode gives the read-only
        /// MachineModelsNode; any other mode returns null.
        /// </summary>
        internal static MachineModelsNode NodeFactory(FactoryStruct fstruct, MachineModelDO[] args)
        {
            if (fstruct.CMode == ClientMode.EditingMode)
            {
                if (fstruct.CurStructure != CurrentStructure.MachineModelsStructure)
                    return new MachineModelsNode(fstruct, args);
                else
                    return new EditMachineModelsNode(fstruct, args);
            }
            else if (fstruct.CMode == ClientMode.AnalyseMode ||
                fstruct.CMode == ClientMode.RTMode)
            {
                return new MachineModelsNode(fstruct, args);
            }
            else
                return null;
        }

        protected VDEStructureConfigController m_Controller;

        /// <summary>
        /// Child nodes, keyed by Properties.Identifier like m_ODArray.
        /// </summary>
        protected Dictionary<Guid, MachineModelNode> m_NodesArray = new Dictionary<Guid, MachineModelNode>();
        protected Dictionary<Guid, MachineModelDO> m_ODArray = new Dictionary<Guid, MachineModelDO>();
        /// <summary>
        /// Maps each name to its model identifier; names must be unique, since Dictionary.Add
        /// throws on a repeated name.
        /// </summary>
        protected Dictionary<String, Guid> m_NamesArray = new Dictionary<string, Guid>();

        /// <summary>
        /// One NodeFactoryArgs instance is reused for all children, with only MmDO changing per
        /// model, and NamesArray references m_NamesArray itself, so children see names added later.
        /// DataNodeID takes DOIdentifier while the maps key by Properties.Identifier. A repeated
        /// identifier or name among args makes Add throw ArgumentException, aborting construction.
        /// </summary>
        internal MachineModelsNode(FactoryStruct fstruct, MachineModelDO[] args)
            :
            base(fstruct)
        {
            m_Controller = m_FStruct.Controller;
            
            MachineModelNode.NodeFactoryArgs nodeFactoryArgs = new MachineModelNode.NodeFactoryArgs();
            nodeFactoryArgs.NamesArray = m_NamesArray;

            for (int i = 0; i < args.Length; ++i)
            {
                FactoryStruct nfstruct = new FactoryStruct();
                nfstruct.CMode = m_FStruct.CMode;
                nfstruct.DataNodeID = args[i].DOIdentifier;
                nfstruct.CurStructure = m_FStruct.CurStructure;
                nfstruct.Controller = m_FStruct.Controller;
                nfstruct.CurrentNodeDispatcher = m_FStruct.Controller.DDispatcher.GetMachineModelDispatcher(args[i]);
                
                nodeFactoryArgs.MmDO = args[i];

                MachineModelNode child = MachineModelNode.NodeFactory(nfstruct, nodeFactoryArgs);
                
                m_NodesArray.Add(args[i].Properties.Identifier, child);
                m_ODArray.Add(args[i].Properties.Identifier, args[i]);

                m_NamesArray.Add(args[i].Properties.Name, args[i].Properties.Identifier);
            }
        }

        /// <summary>
        /// Returns null rather than throwing for an unknown identifier.
        /// </summary>
        public MachineModelNode this[Guid identifier]
        {
            get
            {
                if (m_NodesArray.ContainsKey(identifier))
                    return m_NodesArray[identifier];
                return null;
            }
        }

        #region StructInterface Members

        /// <summary>
        /// A new Guid is parsed from a constant on each call, so every instance reports the same
        /// value.
        /// </summary>
        public override Guid Identifier
        {
            get { return new Guid("{D9D6B87D-0081-46c5-92B5-A77DFD492743}"); }
        }

        public override string NodeName
        {
            get { return ResourceLoaderStr.GetString("MachineModelsNodeName"); }
        }

        public override Object NodeIcon
        {
            get { return ResourceLoaderGra.GetGraphics("Machines"); }
        }

        public override string IconName
        {
            get { return "Machines"; }
        }

        #endregion

        /// <summary>
        /// These base versions throw NotSupportedException; EditMachineModelsNode overrides them.
        /// </summary>
        public virtual Guid AddMachineModel()
        {
            throw new NotSupportedException();
        }
        public virtual void AddMachineModelAs(Guid machineModelId, out Guid newMachineModelID)
        {
            throw new NotSupportedException();
        }
        public virtual void DeleteMachineModel(Guid mmId)
        {
            throw new NotSupportedException();
        }
        public virtual bool ContainsMachineModelName(string Name, Guid Id)
        {
            throw new NotSupportedException();
        }
        #region ICollection Members

        /// <summary>
        /// Counts child nodes, which are kept in step with m_ODArray and m_NamesArray.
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
            get { return null ; }
        }

        public void CopyTo(Array array, int index)
        {

        }

        /// <summary>
        /// Enumerates the node dictionary, so each item is a boxed KeyValuePair&lt;Guid,
        /// MachineModelNode&gt;, not a node.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return m_NodesArray.GetEnumerator();
        }
        /// <summary>
        /// Disposes the base first, then each child node.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            foreach (KeyValuePair<Guid, MachineModelNode> mmn in m_NodesArray)
            {
                mmn.Value.Dispose();
            }
        }
        #endregion
    }

    public class EditMachineModelsNode : MachineModelsNode
    {
        internal EditMachineModelsNode(FactoryStruct fstruct, MachineModelDO[] args) : base(fstruct, args)
        {}

        /// <summary>
        /// Picks the lowest free suffix: with N 1 and N 3 taken, N 2 is chosen, where N is the
        /// localized MachineModelName string. The controller creates the model and returns its id,
        /// which is written back into the properties before the DO and child node are built and
        /// registered in all three maps.
        /// </summary>
        public override Guid AddMachineModel()
        {
            // new rule - we cannot add more than one node with the same name!
            MachineModel machineModel = new MachineModel();
            int i = 1;
            string mmName = ResourceLoaderStr.GetString("MachineModelName") + " " + i.ToString();
            while (this.m_NamesArray.ContainsKey(mmName))
            {
                i++;
                mmName = ResourceLoaderStr.GetString("MachineModelName") + " " + i.ToString();
            }
            machineModel.Name = mmName;

            Guid machineModelId = m_Controller.CreateMachineModel(machineModel);
            machineModel.Identifier = machineModelId;

            MachineModelDO mm = new MachineModelDO();
            mm.Properties = machineModel;

            // current machine-models names
            MachineModelNode.NodeFactoryArgs nodeFactoryArgs = new MachineModelNode.NodeFactoryArgs();
            nodeFactoryArgs.MmDO = mm;
            nodeFactoryArgs.NamesArray = this.m_NamesArray;

            FactoryStruct fstruct = new FactoryStruct();

            fstruct.CMode = m_FStruct.CMode;
            fstruct.DataNodeID = mm.DOIdentifier;
            fstruct.CurStructure = m_FStruct.CurStructure;
            fstruct.Controller = m_FStruct.Controller ;
            fstruct.CurrentNodeDispatcher = m_FStruct.Controller.DDispatcher.GetMachineModelDispatcher(mm);

            MachineModelNode child = MachineModelNode.NodeFactory(fstruct, nodeFactoryArgs);

            m_NodesArray.Add(mm.Properties.Identifier, child);
            m_ODArray.Add(mm.Properties.Identifier, mm);

            m_NamesArray.Add(mm.Properties.Name, mm.Properties.Identifier);

            return machineModelId;
        }
        /// <summary>
        /// Duplicates on the controller side, loads the copy and registers it as AddMachineModel
        /// does. The copy's name goes straight into m_NamesArray, so if that name is already
        /// listed, Add throws ArgumentException.
        /// </summary>
        public override void  AddMachineModelAs(Guid machineModelId, out Guid newMachineModelID)
        {
  	        newMachineModelID = m_Controller.DuplicateMachineModel(machineModelId);

            MachineModelDO mm = m_Controller.GetMachineModel(newMachineModelID);

            // current machine-models names
            MachineModelNode.NodeFactoryArgs nodeFactoryArgs = new MachineModelNode.NodeFactoryArgs();
            nodeFactoryArgs.MmDO = mm;
            nodeFactoryArgs.NamesArray = this.m_NamesArray;

            FactoryStruct fstruct = new FactoryStruct();

            fstruct.CMode = m_FStruct.CMode;
            fstruct.DataNodeID = mm.DOIdentifier;
            fstruct.CurStructure = m_FStruct.CurStructure;
            fstruct.Controller = m_FStruct.Controller;
            fstruct.CurrentNodeDispatcher = m_FStruct.Controller.DDispatcher.GetMachineModelDispatcher(mm);

            MachineModelNode child = MachineModelNode.NodeFactory(fstruct, nodeFactoryArgs);

            m_NodesArray.Add(mm.Properties.Identifier, child);
            m_ODArray.Add(mm.Properties.Identifier, mm);

            m_NamesArray.Add(mm.Properties.Name, mm.Properties.Identifier);
            
        }

        /// <summary>
        /// Unknown ids are ignored. The controller deletion runs first; the name key is then taken
        /// from the node's MMProperties.Name, so it must still match the name under which it was
        /// stored.
        /// </summary>
        public override void DeleteMachineModel(Guid mmId)
        {
            
            if (!m_NodesArray.ContainsKey(mmId))
                return;

            m_Controller.DeleteMachineModel(mmId);

            m_NamesArray.Remove(m_NodesArray[mmId].MMProperties.Name);

            m_ODArray.Remove(mmId);
            m_NodesArray.Remove(mmId);
        }

        /// <summary>
        /// True only if the name belongs to a different model; example: checking model A's current
        /// name with A's id returns false, so keeping an unchanged name passes.
        /// </summary>
        public override bool ContainsMachineModelName(string Name, Guid Id)
        {
            return m_NamesArray.ContainsKey(Name) && m_NamesArray[Name] != Id;
        }
    }
}
