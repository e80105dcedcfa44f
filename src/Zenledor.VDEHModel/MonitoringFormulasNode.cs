/*
 * Holds the monitoring formula nodes of one machine model or point as a collection node, indexed
 * by formula identifier and by order number. The factory picks a plain, editable or committing
 * variant from the client mode and the current structure. Construction and Reinitialize create
 * child nodes through MonitoringFormulaNode.NodeFactory. They also write those nodes into an
 * ordered list and a parameter dictionary that the caller owns, so the owner's views follow this
 * list. The committing variant sends pending formulas to the controller, reads the stored set back
 * and reconciles the children against it.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDEHModel
{
	public class MonitoringFormulasNode : StructNode, ICollection
	{
		public class NodeFactoryArgs
		{
            public Guid ParentGuid = Guid.Empty;
            public MachineModelNode ParentMachineModel;
            public ModelPointNode ParentPoint;
			public ChannelNode ParentChannel;
            public SortedDictionary<int, ScalarParameterNode> OrderedList;
            public List<MonitoringFormulaDO> FormulaList;
            public Dictionary<Guid, ScalarParameterNode> ParametersArray;
		}


		/// <summary>
		/// In edit mode, element models get the editable variant. Machine models get the committing
		/// variant when a parent machine model is set, and the editable one otherwise; any other
		/// structure gets the plain list. Analyse and real-time modes get the plain list, and any
		/// other mode returns null.
		/// </summary>
		private static MonitoringFormulasNode MakeObject(FactoryStruct fstruct, MonitoringFormulasNode.NodeFactoryArgs args)
		{
			if (fstruct.CMode == ClientMode.EditingMode)
			{
				if (fstruct.CurStructure == CurrentStructure.ElementModelsStructure)
					return new EditMonitoringFormulasNode(fstruct, args);

                if (fstruct.CurStructure == CurrentStructure.MachineModelsStructure)
                    if (args.ParentMachineModel == null)
                        return new EditMonitoringFormulasNode(fstruct, args);
                    else
                        return new CommitMonitoringFormulasNode(fstruct, args);

                return new MonitoringFormulasNode(fstruct, args);
			}
            if (fstruct.CMode == ClientMode.AnalyseMode || fstruct.CMode == ClientMode.RTMode)
                return new MonitoringFormulasNode(fstruct, args);

			return null;
		}

		internal static MonitoringFormulasNode NodeFactory(FactoryStruct fstruct, MonitoringFormulasNode.NodeFactoryArgs args)
		{
			return MakeObject(fstruct, args);
            
		}

        /// <summary>
        /// Children keyed by formula identifier; Count, enumeration, IsChanged and Dispose all go
        /// through this dictionary.
        /// </summary>
        protected Dictionary<Guid, MonitoringFormulaNode> m_NodesArray = new Dictionary<Guid, MonitoringFormulaNode>();
        protected Dictionary<string, Guid> m_NamesArray = new Dictionary<string, Guid>();
        /// <summary>
        /// Children of this list only, keyed by OrderNumer. Order -1 is never stored, and when two
        /// formulas share a number the first one added keeps the slot.
        /// </summary>
        protected SortedDictionary<int, MonitoringFormulaNode> m_FormulasOrderedList = new SortedDictionary<int,MonitoringFormulaNode>();
        protected Guid m_ParentGuid = Guid.Empty;

        protected ChannelNode m_ParentChannel;

        /// <summary>
        /// The caller's dictionary from NodeFactoryArgs, so additions and removals here are seen by
        /// the owner. It may be null, and each use below checks for that.
        /// </summary>
        protected Dictionary<Guid, ScalarParameterNode> m_ParametersArray;

        protected ModelPointNode m_ParentPoint;

        /// <summary>
        /// Caller-owned ordered list that other parameter nodes may also occupy; may be null.
        /// </summary>
        protected SortedDictionary <int, ScalarParameterNode> m_OrderedList;
        protected MachineModelNode m_ParentMachineModel;

        internal MonitoringFormulasNode(FactoryStruct fstruct, NodeFactoryArgs args)
            : base(fstruct)
        {
            if (m_ParametersArray != null)
                m_ParametersArray.Clear();

            m_ParentGuid = args.ParentGuid;
            m_ParentChannel = args.ParentChannel;
            m_ParametersArray = args.ParametersArray;
            m_ParentMachineModel = args.ParentMachineModel;
            m_ParentPoint = args.ParentPoint;
            m_OrderedList = args.OrderedList;

            List<MonitoringFormulaDO> mfdoArray = args.FormulaList;
            // One args object serves every child; only MFormulaDO changes per formula.
            MonitoringFormulaNode.NodeFactoryArgs innerNodeArgs = new MonitoringFormulaNode.NodeFactoryArgs();

            innerNodeArgs.ParentList = this;
            innerNodeArgs.ParentPoint = m_ParentPoint;
            innerNodeArgs.ParentChannel = m_ParentChannel;
            innerNodeArgs.ParentGuid = m_ParentGuid;
            innerNodeArgs.ParentMachineModel = m_ParentMachineModel;

            MonitoringFormulaNode mfNode;
            foreach (MonitoringFormulaDO mfdo in mfdoArray)
            {
                // Formulas with an empty identifier get no node.
                if (mfdo.Properties.Identifier == Guid.Empty)
                    continue;

                innerNodeArgs.MFormulaDO = mfdo;

                mfNode = MonitoringFormulaNode.NodeFactory(m_FStruct, innerNodeArgs);

                // Indexer assignment, so a repeated identifier replaces the earlier node instead
                // of throwing.
                m_NodesArray[mfdo.Properties.Identifier] = mfNode;
                // For example, formulas with OrderNumer 2, 2 and -1 leave only the first one in
                // both ordered lists, and the -1 formula is in neither.
                if (m_OrderedList != null && !m_OrderedList.ContainsKey(mfNode.ParamProperties.OrderNumer) && mfNode.ParamProperties.OrderNumer != -1)
                    m_OrderedList.Add(mfNode.ParamProperties.OrderNumer, mfNode);
                if (!m_FormulasOrderedList.ContainsKey(mfNode.ParamProperties.OrderNumer) && mfNode.ParamProperties.OrderNumer != -1)
                    m_FormulasOrderedList.Add(mfNode.ParamProperties.OrderNumer, mfNode);
                if (m_ParametersArray != null)
                {
                    // Remove followed by Add lets this node replace an existing entry with the
                    // same identifier in the shared dictionary.
                    if (m_ParametersArray.ContainsKey(mfNode.ParamProperties.Identifier))
                        m_ParametersArray.Remove(mfNode.ParamProperties.Identifier);
                    m_ParametersArray.Add(mfNode.ParamProperties.Identifier, mfNode);
                }
            }
        }

        /// <summary>
        /// Returns null for an unknown identifier instead of throwing.
        /// </summary>
        public MonitoringFormulaNode this[Guid identifier]
        {
            get
            {
                if (m_NodesArray.ContainsKey(identifier))
                    return m_NodesArray[identifier];
                else 
                    return null;
            }
        }

        /// <summary>
        /// Looks up this list's own ordered dictionary; unknown numbers, and formulas with order
        /// -1, return null.
        /// </summary>
        public MonitoringFormulaNode this[int orderNumber]
        {
            get
            {
                if (m_FormulasOrderedList.ContainsKey(orderNumber))
                    return m_FormulasOrderedList[orderNumber];
                else
                    return null;
            }
        }

        /// <summary>
        /// Reconciles the children with a new list. Known formulas are reinitialized in place, so
        /// existing node objects survive; unknown ones get new nodes; nodes missing from the list
        /// are dropped. A null dataObject, or one that is not a List&lt;MonitoringFormulaDO&gt;,
        /// leaves the check set empty and so removes every child.
        /// </summary>
        internal override void Reinitialize(Guid parentDOIdentifier, Object dataObject)
        {
            m_ParentGuid = parentDOIdentifier;
            
            List<MonitoringFormulaDO> mfdoArray = dataObject as List<MonitoringFormulaDO>;
            
            MonitoringFormulaNode.NodeFactoryArgs innerNodeArgs = new MonitoringFormulaNode.NodeFactoryArgs();

            innerNodeArgs.ParentList = this;
            innerNodeArgs.ParentPoint = m_ParentPoint;
            innerNodeArgs.ParentChannel = m_ParentChannel; 
            innerNodeArgs.ParentGuid = m_ParentGuid;
            innerNodeArgs.ParentMachineModel = m_ParentMachineModel;
            
            // This list's ordering is rebuilt from scratch after the removals below, while the
            // shared m_OrderedList is edited entry by entry.
            m_FormulasOrderedList.Clear();
            Dictionary<Guid, MonitoringFormulaDO> mfdoArrayToCheck = new Dictionary<Guid, MonitoringFormulaDO>();

            if (mfdoArray != null)
                for (int i = 0; i < mfdoArray.Count; i++)
                {
                    // Dictionary.Add throws if the incoming list holds the same identifier twice.
                    mfdoArrayToCheck.Add(mfdoArray[i].Properties.Identifier, mfdoArray[i]);
                    if (!m_NodesArray.ContainsKey(mfdoArray[i].Properties.Identifier))
                    {
                        innerNodeArgs.MFormulaDO = mfdoArray[i];
                        MonitoringFormulaNode mfNode = MonitoringFormulaNode.NodeFactory(m_FStruct, innerNodeArgs);
                        m_NodesArray.Add(mfdoArray[i].Properties.Identifier, mfNode);
                        // Add throws if the shared dictionary already has an entry with this
                        // identifier.
                        if (m_ParametersArray != null)
                            m_ParametersArray.Add(mfNode.ParamProperties.Identifier, mfNode);
                    }
                    else
                    {
                        MonitoringFormulaNode it = m_NodesArray[mfdoArray[i].Properties.Identifier];
                        it.Reinitialize(m_ParentGuid, mfdoArray[i]);
                    }
                }

            // Identifiers are collected first and removed afterwards, since m_NodesArray cannot be
            // changed while it is being enumerated.
            List<Guid> toRemove = new List<Guid>();

            foreach (KeyValuePair<Guid, MonitoringFormulaNode> it in m_NodesArray)
                if (!mfdoArrayToCheck.ContainsKey(it.Key))
                    toRemove.Add(it.Key);

            {
                for (int i = 0; i < toRemove.Count; i++)
                {
                    if (m_ParametersArray != null)
                        m_ParametersArray.Remove(toRemove[i]);
                    MonitoringFormulaNode removedNode = m_NodesArray[toRemove[i]];
                    int removedOrder = removedNode.ParamProperties.OrderNumer;
                    // The shared entry is removed only if it still holds this exact node, so
                    // another parameter owning the same order number keeps its slot.
                    if (m_OrderedList != null && m_OrderedList.ContainsKey(removedOrder) && object.ReferenceEquals(m_OrderedList[removedOrder], removedNode))
                        m_OrderedList.Remove(removedOrder);
                    m_NodesArray.Remove(toRemove[i]);
                }
                // Every remaining node, old or new, goes back into the ordered lists under the
                // same first-wins and -1 rules as the constructor.
                foreach (KeyValuePair<Guid, MonitoringFormulaNode> node in m_NodesArray)
                {
                    MonitoringFormulaNode mfnode = node.Value;

                    if (m_OrderedList != null && !m_OrderedList.ContainsKey(mfnode.ParamProperties.OrderNumer) && mfnode.ParamProperties.OrderNumer != -1)
                        m_OrderedList.Add(mfnode.ParamProperties.OrderNumer, mfnode);
                    if (!m_FormulasOrderedList.ContainsKey(mfnode.ParamProperties.OrderNumer) && mfnode.ParamProperties.OrderNumer != -1)
                        m_FormulasOrderedList.Add(mfnode.ParamProperties.OrderNumer, mfnode);
                }
            }

          
          
        }

        public virtual MonitoringFormulaNode AddMonitoringFormula(MonitoringFormulaProperties mfproperties)
        {
            throw new NotImplementedException();
        }

        public virtual void DeleteMonitoringFormula(Guid formulaid)
        {
            throw new NotImplementedException();
        }

        public virtual bool ContainsName(string Name, Guid Id)
        {
            throw new NotImplementedException();
        }

        public virtual void CommitAs (Guid machineId)
        {
            throw new NotImplementedException();
        }

        public virtual void Commit()
        {
            throw new NotImplementedException();
        }
		
        
        /// <summary>
        /// The parent machine model's identifier, but only when that model has a parent machine;
        /// Guid.Empty otherwise.
        /// </summary>
        public override Guid Identifier
        {
            get
            {
                if (m_ParentMachineModel != null && m_ParentMachineModel.ParentMachine != null)
                    return m_ParentMachineModel.MMProperties.Identifier;

                return Guid.Empty;
            }
        }

        public override StructNode ParentNode
        {
            get
            {
                return m_ParentMachineModel;
            }
        }

        public override string NodeName
        {
            get
            {
                return ResourceLoaderStr.GetString("MonitoringFormulasNodeName");
            }
        }

        public override object NodeIcon
        {
            get
            {
                return ResourceLoaderGra.GetGraphics(IconName);
            }
        }

        public override string IconName
        {
            get
            {
                return "MonitoringFormulas";
            }
        }

        /// <summary>
        /// True as soon as any child reports a change; an empty list counts as unchanged.
        /// </summary>
        public override bool IsChanged
        {
            get
            {
                foreach (KeyValuePair<Guid, MonitoringFormulaNode> node in m_NodesArray)
                {
                    if (node.Value.IsChanged)
                        return true;
                }

                return false;
            }
        }

        public override string FullPath
        {
            get
            {
                if (m_ParentMachineModel != null && m_ParentMachineModel.ParentMachine != null)
                    return string.Format("{0}\\{1}", m_ParentMachineModel.ParentMachine.FullPath, NodeName);

                return "";
            }
        }

        public MachineModelNode ParentMachineModel
        {
            get
            {
                return m_ParentMachineModel;
            }
        }

        public MachineNode ParentMachine
        {
            get
            {
                if (m_ParentMachineModel == null)
                    return null;

                return m_ParentMachineModel.ParentMachine;
            }
        }

        #region IList Members
       
        /// <summary>
        /// Counts every child, including ones that are only flagged through IsDeleted.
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
            get { return null; }
        }

        public void CopyTo(Array array, int index)
        {
        }

        /// <summary>
        /// Enumerates KeyValuePair&lt;Guid, MonitoringFormulaNode&gt; entries, not the nodes
        /// themselves.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return m_NodesArray.GetEnumerator();
        }

        #endregion

		/// <summary>
		/// Disposes the base node first, then each child node.
		/// </summary>
		public override void Dispose()
        {
			base.Dispose();
            foreach (KeyValuePair<Guid, MonitoringFormulaNode> node in m_NodesArray)
            {
                node.Value.Dispose();
            }
        }
	}

	public class EditMonitoringFormulasNode : MonitoringFormulasNode
	{
        /// <summary>
        /// Overwrites the identifier, data size, data type, value type and calculated flag on the
        /// caller's properties object before cloning it into a new data object, so the caller sees
        /// those values too. The node is built through NodeFactory and returned without being put
        /// into m_NodesArray or the ordered lists. The out parameter gives subclasses the data
        /// object created here.
        /// </summary>
        protected MonitoringFormulaNode BaseAddMonitoringFormula(MonitoringFormulaProperties mfproperties, out MonitoringFormulaDO mfdo)
        {
            mfdo = new MonitoringFormulaDO();
            
            mfproperties.Identifier = Guid.Empty;
            mfproperties.DataSize = DataSizes.EightBits;
            mfproperties.DataType =  DataTypes.Double;
            mfproperties.ParameterValueType = ValueTypes.Vector;
            mfproperties.IsCalculated = true;

            mfdo.Properties = (MonitoringFormulaProperties)mfproperties.Clone();

            MonitoringFormulaNode.NodeFactoryArgs args = new MonitoringFormulaNode.NodeFactoryArgs();
            args.MFormulaDO = mfdo;
            args.ParentList = this;
            args.ParentPoint = m_ParentPoint;
            args.ParentChannel = m_ParentChannel;
            args.ParentGuid = m_ParentGuid;
            args.ParentMachineModel = m_ParentMachineModel ;

            return MonitoringFormulaNode.NodeFactory(m_FStruct, args);
        }

        internal EditMonitoringFormulasNode(FactoryStruct fstruct, NodeFactoryArgs args) : base(fstruct, args)
		{
		}

        public override MonitoringFormulaNode AddMonitoringFormula(MonitoringFormulaProperties mfproperties)
        {
            MonitoringFormulaDO mfdo;

            return BaseAddMonitoringFormula(mfproperties, out mfdo);
        }

        /// <summary>
        /// Only flags the node as deleted; an unknown identifier is ignored, and the node stays in
        /// every collection.
        /// </summary>
        public override void DeleteMonitoringFormula(Guid formulaid)
        {
            if (m_NodesArray.ContainsKey(formulaid))
                m_NodesArray[formulaid].IsDeleted = true;
        }

        /// <summary>
        /// A name clashes only when it is registered to a different identifier. For example, a
        /// formula keeping its own name passes its own Id and gets false.
        /// </summary>
        public override bool  ContainsName(string Name, Guid Id)
        {
            return m_NamesArray.ContainsKey(Name) && m_NamesArray[Name] != Id;
        }
	}

    public class CommitMonitoringFormulasNode : EditMonitoringFormulasNode
    {
        protected Dictionary<Guid, MonitoringFormulaDO> m_ToCommitArray = new Dictionary<Guid, MonitoringFormulaDO>();

        /// <summary>
        /// Data objects of formulas added through AddMonitoringFormula, in the order they were
        /// added.
        /// </summary>
        protected List<MonitoringFormulaDO> m_NewToCommitArray = new List<MonitoringFormulaDO>();

        internal CommitMonitoringFormulasNode(FactoryStruct fstruct, NodeFactoryArgs args)
            : base(fstruct, args)
        {
        }

        public override MonitoringFormulaNode AddMonitoringFormula(MonitoringFormulaProperties mfproperties)
        {
            MonitoringFormulaDO mfdo;

            MonitoringFormulaNode node = BaseAddMonitoringFormula(mfproperties, out mfdo);

            m_NewToCommitArray.Add(mfdo);

            return node;
        }

        /// <summary>
        /// Sends every formula the dispatcher holds to the controller under the given machine
        /// identifier, passing true as the last argument where Commit passes false. Requires the
        /// current dispatcher to be a MachineModelDispatcher.
        /// </summary>
        public override void CommitAs(Guid machineId)
        {
            MachineModelDispatcher dispatcher = m_FStruct.CurrentNodeDispatcher as MachineModelDispatcher;
            m_FStruct.Controller.SetMonitoringFormulas(machineId, dispatcher.GetAllFormulas(), true);
        }

        /// <summary>
        /// Pushes pending formulas for the parent machine model, then reads the stored set back and
        /// makes the children match it. For example, children A and B with a stored set of B and C
        /// end with A removed, B reinitialized from the stored copy and C created.
        /// </summary>
        public override void Commit()
        {
            MachineModelDispatcher dispatcher = m_FStruct.CurrentNodeDispatcher as MachineModelDispatcher;

            MonitoringFormulaDO[] mfdoArray = dispatcher.GetFormulasToCommit();

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            m_FStruct.Controller.SetMonitoringFormulas(m_ParentMachineModel.MMProperties.Identifier, mfdoArray, false);
            // The read-back array, not the one just sent, is what the children are rebuilt from.
            MonitoringFormulaDO[] mfdoArray1 = m_FStruct.Controller.GetMonitoringFormulas(m_ParentMachineModel.MMProperties.Identifier);

            Dictionary<Guid, MonitoringFormulaDO> mfdoArrayToCheck = new Dictionary<Guid, MonitoringFormulaDO>();
            for (int i = 0; i < mfdoArray1.Length; i++)
                mfdoArrayToCheck.Add(mfdoArray1[i].Properties.Identifier, mfdoArray1[i]);


            // The dispatcher's formula store is emptied before rebuilding; each Reinitialize and
            // NodeFactory call below then passes the stored objects through SetFormula again.
            dispatcher.ClearMonitoringFormulas();

            List<Guid> toRemove = new List<Guid>();
            List<int> indexToRemove = new List<int>();
            foreach (KeyValuePair<Guid, MonitoringFormulaNode> it in m_NodesArray)
            {
                if (!mfdoArrayToCheck.ContainsKey(it.Key))
                {
                    toRemove.Add(it.Key);
                    // Order numbers are captured here, while each node is still reachable through
                    // m_NodesArray, because the removal loop needs them after the node is gone.
                    indexToRemove.Add(it.Value.ParamProperties.OrderNumer);
                }
            }

            {
                for (int i = 0; i < toRemove.Count; i++)
                {
                    m_NodesArray.Remove(toRemove[i]);
                    // Removal here goes by order number alone, whatever node the shared entry
                    // holds.
                    if (m_OrderedList != null)
                        m_OrderedList.Remove(indexToRemove[i]);
                    m_FormulasOrderedList.Remove(indexToRemove[i]);
                    if (m_ParametersArray != null)
                    {
                        m_ParametersArray.Remove(toRemove[i]);
                    }
                }
                {
                    MonitoringFormulaNode.NodeFactoryArgs args = new MonitoringFormulaNode.NodeFactoryArgs();
                    args.ParentList = this;
                    args.ParentPoint = m_ParentPoint;
                    args.ParentChannel = m_ParentChannel;
                    args.ParentGuid = m_ParentGuid;
                    args.ParentMachineModel = m_ParentMachineModel;
                    {
                        {
                            // Stored formulas that already have a node are reinitialized in place;
                            // the rest get new nodes under the constructor's ordering rules.
                            for (int i = 0; i < mfdoArray1.Length; i++)
                                if (m_NodesArray.ContainsKey(mfdoArray1[i].Properties.Identifier))
                                    m_NodesArray[mfdoArray1[i].Properties.Identifier].Reinitialize(m_ParentGuid, mfdoArray1[i]);
                                else
                                {
                                    args.MFormulaDO = mfdoArray1[i];
                                    MonitoringFormulaNode mfNode = MonitoringFormulaNode.NodeFactory(m_FStruct, args);
                                    m_NodesArray.Add(mfdoArray1[i].Properties.Identifier, mfNode);
                                    if (m_OrderedList != null && !m_OrderedList.ContainsKey(mfNode.ParamProperties.OrderNumer) && mfNode.ParamProperties.OrderNumer != -1)
                                        m_OrderedList.Add(mfNode.ParamProperties.OrderNumer, mfNode);
                                    if (!m_FormulasOrderedList.ContainsKey(mfNode.ParamProperties.OrderNumer) && mfNode.ParamProperties.OrderNumer != -1)
                                        m_FormulasOrderedList.Add(mfNode.ParamProperties.OrderNumer, mfNode);                                    
                                    if (m_ParametersArray != null)
                                        m_ParametersArray.Add(mfNode.ParamProperties.Identifier, mfNode);
                                }

                            // Raised once, after all children have been rebuilt.
                            dispatcher.PointsChangedEvent();
                        }
                    }
                }
            }
        }
    }


}
