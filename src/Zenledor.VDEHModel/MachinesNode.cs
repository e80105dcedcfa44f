/*
 * Holds the machines of one workshop, indexed by identifier and by order number. It also owns the
 * name and code dictionaries that every child MachineNode shares for uniqueness checks. The
 * factory returns EditMachinesNode in editing mode, which implements adding, duplicating,
 * deleting, moving and name checks. In the base class those methods throw NotImplementedException.
 * Each edit calls the controller first and then updates the local dictionaries.
 */
using System;
using System.Collections;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;

namespace Zenledor.VDEHModel
{
    /// <summary>
    /// Summary description for MachinesNode.
    /// </summary>
    public class MachinesNode : StructNode,ICollection
    {
        protected WorkShopNode m_ParentWorkShop;

        /// <summary>
        /// Editing mode gets the editable subclass, analyse and real-time modes get the read-only
        /// base, and any other mode returns null.
        /// </summary>
        internal static MachinesNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            switch ( fstruct.CMode )
            {
                case ClientMode.EditingMode:
                {
                    return new EditMachinesNode(fstruct, args);
                }
                case ClientMode.AnalyseMode:
                case ClientMode.RTMode:
                {
                    return new MachinesNode(fstruct, args);
                }
            }
            return null;
        }

        #region Private fields
        /// <summary>
        /// The first two dictionaries key the machine nodes by identifier and by order number. The
        /// last two map names and codes back to identifiers and are handed to each child machine.
        /// </summary>
        protected System.Collections.Generic.Dictionary<Guid, MachineNode> m_NodesArray = new System.Collections.Generic.Dictionary<Guid, MachineNode>();
        protected System.Collections.Generic.Dictionary<int, MachineNode> m_OrderedNodesArray = new System.Collections.Generic.Dictionary<int, MachineNode>();

        protected System.Collections.Generic.Dictionary<String, Guid> m_NamesArray = new System.Collections.Generic.Dictionary<String, Guid>();
        public System.Collections.Generic.Dictionary<int, Guid> m_CodesArray = new System.Collections.Generic.Dictionary<int, Guid>(); // contains machines Code as keys
        #endregion Private fields

        #region Constructor
        internal MachinesNode(FactoryStruct fstruct, NodeFactoryArgs args) : base(fstruct)
        {
            m_ParentWorkShop = args.ParentWorkShop;

            // A single args object is reused for every machine; only MashDO changes per iteration.
            // Each MachineNode copies these values in its constructor.
            MachineNode.NodeFactoryArgs machineArgs = new MachineNode.NodeFactoryArgs();

            machineArgs.ParentWorkShop = m_ParentWorkShop;
            machineArgs.NamesArray = m_NamesArray;
            machineArgs.CodesArray = m_CodesArray;

            MachineDO[] m_MachDOs = args.MachDOs;
            for(int i = 0; i < m_MachDOs.Length; i++)
            {
              
                machineArgs.MashDO = m_MachDOs[i];

                MachineNode myMachine = MachineNode.NodeFactory(fstruct, machineArgs);
                // Dictionary.Add throws ArgumentException if two DOs share an identifier, order
                // number, name or code, so the input must be unique on all four.
                m_NodesArray.Add(m_MachDOs[i].Properties.Identifier, myMachine);
                m_OrderedNodesArray.Add(m_MachDOs[i].Properties.OrderNumer, myMachine);
                m_NamesArray.Add(m_MachDOs[i].Properties.Name, m_MachDOs[i].Properties.Identifier);
                m_CodesArray.Add(m_MachDOs[i].Properties.Number, m_MachDOs[i].Properties.Identifier);
            }
        }
        #endregion Constructor

        #region Indexer
        public MachineNode this[Guid identifier]
        {
            get
            {
                // Returns null for an unknown identifier instead of throwing.
                if(m_NodesArray.ContainsKey(identifier))
                    return m_NodesArray[identifier];
                return null;
            }
        }

        public MachineNode this[int orderNumber]
        {
            get
            {
                // Looks up by order number, which is not the same as the Guid indexer. An unused
                // number returns null.
                if(m_OrderedNodesArray.ContainsKey(orderNumber))
                    return m_OrderedNodesArray[orderNumber];
                return null;
            }
        }
        #endregion Indexer

        #region Public methodes
        /// <summary>
        /// The base class does not support this call; EditMachinesNode overrides all five of these
        /// methods.
        /// </summary>
        public virtual Guid AddMachine(Machine mproperties, Guid machineModelId)
        {
            throw new NotImplementedException();
        }

        public virtual Guid AddMachineAs(Guid srcMachineId)
        {
            throw new NotImplementedException();
        }

        public virtual void DeleteMachine(Guid machineId)
        {
            throw new NotImplementedException();
        }

        public virtual void MoveMachine(Guid machineId, int orderDelta)
        {
            throw new NotImplementedException();
        }

        public virtual bool ContainsMachineName(string Name, Guid Id)
        {
            throw new NotImplementedException();
        }
        #endregion Public methodes

        #region ICollection Members
        public int Count
        {
            // Counts machines by identifier.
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
        }
        #endregion ICollection Members

        #region IEnumerable Members
        public IEnumerator GetEnumerator()
        {
            // Enumerates KeyValuePair<Guid, MachineNode> entries, not bare MachineNode objects, so
            // loop variables must use the pair type.
            return (IEnumerator) m_NodesArray.GetEnumerator();
        }
        #endregion IEnumerable Members

        #region Argument Factories
        internal class NodeFactoryArgs
        {
            public WorkShopNode ParentWorkShop;
            public MachineDO[] MachDOs;
            public System.Collections.Generic.Dictionary<int, Guid> WSDevLogicalNumbers;
        }
        #endregion Argument Factories
    }
    
    // Extended class for Editing Mode
    public class EditMachinesNode : MachinesNode
    {
        internal EditMachinesNode(FactoryStruct fStruct, NodeFactoryArgs args) :base(fStruct, args)
        {
        }

        #region Public methods
        /// <summary>
        /// Clones the given properties, then replaces name, code and order with generated values
        /// before the controller creates the machine.
        /// </summary>
        public override Guid AddMachine(Machine mproperties, Guid machineModelId)
        {
            MachineDO newMach = new MachineDO();
            newMach.Properties = (Machine)mproperties.Clone();
            String newName = "";
            int newCode = 0;
            // Picks a name based on the localized "MachineName" text and a code, checked against
            // the shared dictionaries so neither clashes with an existing machine.
            InternalRoutines.FindFreeNameAndCode(ResourceLoaderStr.GetString("MachineName"), m_NamesArray, m_CodesArray, out newName, out newCode);
            newMach.Properties.Name = newName;
            newMach.Properties.Number = newCode;
            // Appends at the end. With 3 machines the new one gets order number 4.
            newMach.Properties.OrderNumer = m_NodesArray.Count + 1;
            newMach.MachineModelID = machineModelId;
            // The controller returns the new identifier, which is written back into the DO before
            // the node is built so the node reports the stored identity.
            Guid newId = m_FStruct.Controller.CreateMachine(newMach.MachineModelID, m_ParentWorkShop.WorkShopProperties.Identifier, newMach);
            newMach.Properties.Identifier = newId;
            MachineNode.NodeFactoryArgs macnsargs = new MachineNode.NodeFactoryArgs();
            macnsargs.MashDO = newMach;
            macnsargs.ParentWorkShop = m_ParentWorkShop;
            macnsargs.NamesArray = m_NamesArray;
            macnsargs.CodesArray = m_CodesArray;
            MachineNode newMachN = MachineNode.NodeFactory(m_FStruct, macnsargs);
            m_NodesArray.Add(newId, newMachN);
            m_OrderedNodesArray.Add(newMachN.MachineProperties.OrderNumer, newMachN);
            m_NamesArray.Add(newMachN.MachineProperties.Name, newId);
            m_CodesArray.Add(newMachN.MachineProperties.Number, newId);
            return newId;
        }

        public override Guid AddMachineAs(Guid srcMachineId)
        {
            // The controller creates the copy and chooses its properties. The node and dictionary
            // entries are then built from the returned DO, as in AddMachine.
            MachineDO newMach = m_FStruct.Controller.DuplicateMachine(srcMachineId, m_ParentWorkShop.WorkShopProperties.Identifier);
            MachineNode.NodeFactoryArgs macnsargs = new MachineNode.NodeFactoryArgs();
            macnsargs.MashDO = newMach;
            macnsargs.ParentWorkShop = m_ParentWorkShop;
            macnsargs.NamesArray = m_NamesArray;
            macnsargs.CodesArray = m_CodesArray;
            MachineNode newMachN = MachineNode.NodeFactory(m_FStruct, macnsargs);
            m_NodesArray.Add(newMach.Properties.Identifier, newMachN);
            m_OrderedNodesArray.Add(newMachN.MachineProperties.OrderNumer, newMachN);
            m_NamesArray.Add(newMachN.MachineProperties.Name, newMach.Properties.Identifier);
            m_CodesArray.Add(newMachN.MachineProperties.Number, newMach.Properties.Identifier);
            return newMach.Properties.Identifier;
        }

        public override void DeleteMachine(Guid machineId)
        {
            // Unknown identifiers are ignored without calling the controller.
            if (!m_NodesArray.ContainsKey(machineId))
                return;
            base.m_FStruct.Controller.DeleteMachine(machineId);
            // The properties are read before the node is removed, since its name, code and order
            // are still needed for the cleanup.
            Machine machProp = m_NodesArray[machineId].MachineProperties;
            m_NodesArray.Remove(machineId);
            m_NamesArray.Remove(machProp.Name);
            m_CodesArray.Remove(machProp.Number);
            // Passes the deleted order number so the remaining machines can be renumbered through
            // their "MachineProperties" property.
            InternalRoutines.RefreshOrderNumbersAfterDelete(m_OrderedNodesArray, "MachineProperties", machProp.OrderNumer);
            // Deleting a machine resets the parent workshop's routes to uncommitted.
            m_ParentWorkShop.Routes.UnCommit();
        }

        public override void MoveMachine(Guid machineId, int orderDelta)
        {
            if (!m_NodesArray.ContainsKey(machineId))
                return;
            int oldOrderNumber = m_NodesArray[machineId].MachineProperties.OrderNumer;
            // Example: a machine at order 3 with delta -1 targets order 2. If no machine holds the
            // target, as when moving the first machine to 0, nothing happens.
            int newOrderNumber = oldOrderNumber + orderDelta;
            if (!m_OrderedNodesArray.ContainsKey(newOrderNumber))
                    return;
            InternalRoutines.SwapNodesOrder(m_OrderedNodesArray, "MachineProperties", oldOrderNumber, newOrderNumber);
        }

        public override bool ContainsMachineName(string Name, Guid Id)
        {
            // True only when the name belongs to a different machine, so a machine keeping its own
            // name is not a clash.
            return m_NamesArray.ContainsKey(Name) && m_NamesArray[Name] != Id;
        }
        #endregion Public methods
    }

}
