/*
 * Keeps at most one ParamRegionNode per ParamRegionTypes value for a model point and exposes them
 * as a keyed, enumerable collection. NodeFactory picks the class from the client mode and the
 * current structure. The EditParamRegionsNode subclass, which supports adding, flagging and name
 * checks, is used only when editing element-model or machine-model structures. The constructor and
 * Reinitialize build child nodes from lists of ParamRegionDO through ParamRegionNode.NodeFactory,
 * reusing one argument object whose ParamRegionDO is swapped for each entry. IsChanged and Dispose
 * fan out to every child.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;


namespace Zenledor.VDEHModel
{
    using HierarchicalModel = VDEHModel;

    public class ParamRegionsNode : StructNode, ICollection, IEnumerable
    {
        
        public class NodeFactoryArgs
        {
            public List<ParamRegionDO> ParamRegionsDO;
            public Guid ParentGuid;
            public ModelPointNode ParentPoint;
        }

        protected ModelPointNode m_ParentPoint;

        /// <summary>
        /// Example: EditingMode with PlantStructure gives a plain ParamRegionsNode, AnalyseMode or
        /// RTMode always gives a plain one, and any other mode gives null.
        /// </summary>
        internal static ParamRegionsNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            if (fstruct.CMode == ClientMode.EditingMode)
            {
                if ((fstruct.CurStructure == CurrentStructure.ElementModelsStructure) ||
                    (fstruct.CurStructure == CurrentStructure.MachineModelsStructure))
                {
                    return new EditParamRegionsNode(fstruct, args);
                }
                else
                {
                    return new ParamRegionsNode(fstruct, args);
                }
            }

            if ((fstruct.CMode == ClientMode.AnalyseMode) || (fstruct.CMode == ClientMode.RTMode))
            {
                return new ParamRegionsNode(fstruct, args);
            }

            return null;
        }

        protected Dictionary<ParamRegionTypes, ParamRegionNode> m_NodesArray = new Dictionary<ParamRegionTypes, ParamRegionNode>();
        protected Dictionary<string, Guid> m_NamesArray = new Dictionary<string, Guid>();
        public Guid m_ParentGuid = Guid.Empty;
        internal ParamRegionsNode(FactoryStruct fstruct, NodeFactoryArgs args)
            : base (fstruct)
        {
            List<ParamRegionDO> paramRegionsDO = args.ParamRegionsDO;
            m_ParentPoint = args.ParentPoint;
            m_ParentGuid = args.ParentGuid;

           // One args object serves every child; only ParamRegionDO changes per iteration, and
           // each child copies the fields it needs in its constructor.
           ParamRegionNode.NodeFactoryArgs factoryArgs = new ParamRegionNode.NodeFactoryArgs();
            factoryArgs.ParentList = this;
            factoryArgs.ParentPoint = m_ParentPoint;
            factoryArgs.ParentGuid = m_ParentGuid;

            for (int i = 0; i < paramRegionsDO.Count; i++)
            {
                ParamRegionTypes prtype = paramRegionsDO[i].Properties.ParamRegionType;
                factoryArgs.ParamRegionDO = paramRegionsDO[i];
                // The node is created, and so passed through SetRegion, before the type check; for
                // a repeated type only the first node is stored.
                ParamRegionNode node = ParamRegionNode.NodeFactory(m_FStruct, factoryArgs);
                if (!m_NodesArray.ContainsKey(prtype))
                {
                    m_NodesArray.Add(prtype, node);
                }
            }
        }

        /// <summary>
        /// Returns null rather than throwing when no node of that type is held.
        /// </summary>
        public ParamRegionNode this[ParamRegionTypes paramregiontype]
        {
            get
            {
                if (m_NodesArray.ContainsKey(paramregiontype))
                {
                    return m_NodesArray[paramregiontype];
                }
                else
                {
                    return null;
                }
            }
        }



        /// <summary>
        /// Syncs the nodes with the new list: existing types are reinitialized, new types are
        /// created, and types absent from the list are dropped. Only the first entry per type in
        /// the list is used.
        /// </summary>
        internal override void Reinitialize(Guid parentDOIdentifier, object dataObject)
        {
            m_ParentGuid = parentDOIdentifier;
            List<ParamRegionDO> curParamRegionDO = dataObject as List<ParamRegionDO>;
            ParamRegionNode.NodeFactoryArgs factoryArgs = new ParamRegionNode.NodeFactoryArgs();
            factoryArgs.ParentList = this;
            factoryArgs.ParentPoint = m_ParentPoint;
            factoryArgs.ParentGuid = m_ParentGuid;

            // Serves both to skip later duplicates of a type and to record which types the new
            // list keeps.
            Dictionary<ParamRegionTypes, ParamRegionDO> modified = new Dictionary<ParamRegionTypes, ParamRegionDO>();
            for (int i = 0; i < curParamRegionDO.Count; i++)
            {
                if (modified.ContainsKey(curParamRegionDO[i].Properties.ParamRegionType))
                {
                    continue;
                }
                modified.Add(curParamRegionDO[i].Properties.ParamRegionType, curParamRegionDO[i]);
                
                // New types get a fresh node, while existing ones are rebound in place, so callers
                // holding that node keep the same object.
                if (!m_NodesArray.ContainsKey(curParamRegionDO[i].Properties.ParamRegionType))
                {
                    factoryArgs.ParamRegionDO = curParamRegionDO[i];
                    ParamRegionNode node = ParamRegionNode.NodeFactory(m_FStruct, factoryArgs);
                    m_NodesArray.Add(curParamRegionDO[i].Properties.ParamRegionType, node);
                }
                else
                {
                    m_NodesArray[curParamRegionDO[i].Properties.ParamRegionType].Reinitialize(m_ParentGuid, curParamRegionDO[i]);
                }
            }

            // Keys are collected first because removing from a Dictionary while enumerating it
            // throws InvalidOperationException. Example: nodes {A, B} and list [A, C, A] give A
            // rebound, C created, the second A skipped and B removed, leaving {A, C}.
            List<ParamRegionTypes> deleted = new List<ParamRegionTypes>();
            foreach (KeyValuePair<ParamRegionTypes, ParamRegionNode> kvp in m_NodesArray)
            {
                if (!modified.ContainsKey(kvp.Key))
                {
                    deleted.Add(kvp.Key);
                }
            }
            for (int i = 0; i < deleted.Count; i++)
            {
                m_NodesArray.Remove(deleted[i]);
            }
        }


        /// <summary>
        /// On this class the three editing members throw NotImplementedException;
        /// EditParamRegionsNode overrides them.
        /// </summary>
        public virtual ParamRegionNode AddParamRegion(ParamRegionProperties regproperties)
        {
            throw new NotImplementedException();
        }

        public virtual void DeleteParamRegion(ParamRegionTypes ParamRegionType)
        {
            throw new NotImplementedException();
        }

        public virtual bool ContainsName(string Name, System.Guid Id)
        {
            throw new NotImplementedException();
        }

        #region Overriden Properties

        /// <summary>
        /// True as soon as one child reports a change; an empty collection reports false.
        /// </summary>
        public override bool IsChanged
        {
            get
            {
                foreach (KeyValuePair<ParamRegionTypes, ParamRegionNode> kvp in m_NodesArray)
                {
                    if (kvp.Value.IsChanged)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        #endregion

        #region Public Members
        /// <summary>
        /// Counts every stored node, including ones only flagged through DeleteParamRegion.
        /// </summary>
        public int Count
        {
            get
            {
                return m_NodesArray.Count;
            }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { return null; }
        }

        public void CopyTo(Array array, Int32 index)
        {
        }

        /// <summary>
        /// Yields KeyValuePair&lt;ParamRegionTypes, ParamRegionNode&gt; entries, not the nodes
        /// themselves, so callers read Value.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return m_NodesArray.GetEnumerator();
        }
        #endregion

        /// <summary>
        /// Disposes this node first, then every child node.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            foreach (KeyValuePair<ParamRegionTypes, ParamRegionNode> kvp in m_NodesArray)
            {
                kvp.Value.Dispose();
            }
        }
    }

    /// <summary>
    /// Editing variant that NodeFactory creates for element-model and machine-model structures.
    /// </summary>
    public class EditParamRegionsNode : ParamRegionsNode
    {
        internal EditParamRegionsNode(FactoryStruct fstruct, ParamRegionsNode.NodeFactoryArgs args)
            : base (fstruct, args)
        {
        }

        /// <summary>
        /// Returns null when a node of that type already exists. Otherwise it writes an empty
        /// identifier and fixed defaults (single-size float, no unit, calculated) into the caller's
        /// regproperties object itself. It then gives the new data object a clone, so later edits
        /// to regproperties do not reach the node.
        /// </summary>
        public override ParamRegionNode AddParamRegion(ParamRegionProperties regproperties)
        {
            if (m_NodesArray.ContainsKey(regproperties.ParamRegionType))
            {
                return null;
            }
            else
            {
                ParamRegionDO newParamRegionDO = new ParamRegionDO();
                regproperties.Identifier = Guid.Empty;
                regproperties.DataSize = DataSizes.Single;
                regproperties.DataType = DataTypes.Float;
                regproperties.UnitType = UnitTypes.NoUnitType;
                regproperties.IsCalculated = true;
                newParamRegionDO.Properties = ((ParamRegionProperties)regproperties.Clone() as ParamRegionProperties);

                ParamRegionNode.NodeFactoryArgs args = new ParamRegionNode.NodeFactoryArgs();
                args.ParentList = this;
                args.ParentPoint = m_ParentPoint;
                args.ParamRegionDO = newParamRegionDO;
                args.ParentGuid = m_ParentGuid;
                // The new node is registered with the dispatcher and put in m_NodesArray.
                ParamRegionNode node = ParamRegionNode.NodeFactory(m_FStruct, args);
                m_NodesArray.Add(regproperties.ParamRegionType, node);
                return node;
            }
        }

        /// <summary>
        /// Flags the node with IsDeleted instead of removing it, so it stays reachable through the
        /// indexer and counted; an unknown type is ignored.
        /// </summary>
        public override void DeleteParamRegion(ParamRegionTypes ParamRegionType)
        {
            if (m_NodesArray.ContainsKey(ParamRegionType))
            {
                m_NodesArray[ParamRegionType].IsDeleted = true;
            }
        }

        /// <summary>
        /// True only when the name is recorded for a different identifier. Example: with "X" mapped
        /// to id1, ContainsName("X", id2) is true and ContainsName("X", id1) is false.
        /// </summary>
        public override bool ContainsName(string Name, System.Guid Id)
        {
            return (m_NamesArray.ContainsKey(Name) && (m_NamesArray[Name] != Id));
        }

    }
}
