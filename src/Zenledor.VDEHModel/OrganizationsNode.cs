/*
 * Holds the organizations of one database, building a node for each record and indexing them by
 * identifier, order number, name and code. The factory returns the editable subclass only in
 * editing mode on the plant structure. Other editing structures and the analyse and real-time
 * modes get this class, whose edit methods throw NotSupportedException, and any other mode gets
 * null. The name and code dictionaries are handed by reference to every child node, so renames and
 * code changes made on a child update the lookups here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDEHModel
{
	public class OrganizationsNode : StructNode, ICollection
	{
		internal static OrganizationsNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
		{
			switch(fstruct.CMode)
			{
				case ClientMode.EditingMode:
                    if (fstruct.CurStructure == CurrentStructure.PlantStructure)
                        return new EditOrganizationsNode(fstruct, args);
                    else
                        return new OrganizationsNode(fstruct,args);
                case ClientMode.AnalyseMode:
                case ClientMode.RTMode:
                    return new OrganizationsNode(fstruct, args);
                default:
					return null;
            }
		}
#region args_class
        internal class NodeFactoryArgs
        {
            public DatabaseNode ParentNode;
            public OrganizationDO[] OrgDOs;
        }
#endregion
#region members

        /// <summary>
        /// Keys are organization identifiers; Count and enumeration both read this dictionary.
        /// </summary>
        protected Dictionary<Guid, OrganizationNode> m_NodesArray = new Dictionary<Guid, OrganizationNode>();
        /// <summary>
        /// Keys are the one-based order numbers stored on each organization, not list positions.
        /// </summary>
        protected Dictionary<int, OrganizationNode> m_OrderedNodesArray = new Dictionary<int, OrganizationNode>();
        /// <summary>
        /// The default string comparer makes name lookups case-sensitive, so names that differ only
        /// in case count as different.
        /// </summary>
        protected Dictionary<string, Guid> m_NamesArray = new Dictionary<string, Guid>();
        public Dictionary<int, Guid> m_CodesArray = new Dictionary<int, Guid>();

	    protected DatabaseNode m_ParentNode;
#endregion

#region constructor

        internal OrganizationsNode(FactoryStruct fstruct, NodeFactoryArgs args)
            : base(fstruct)
            {
            // A null OrgDOs array makes the loop below throw.
            this.m_ParentNode = args.ParentNode; 

            OrganizationNode.NodeFactoryArgs nodeFactoryArgs = new OrganizationNode.NodeFactoryArgs();
            nodeFactoryArgs.ParentNode = this.m_ParentNode;
            nodeFactoryArgs.NamesArray = this.m_NamesArray;
            nodeFactoryArgs.CodesArray = this.m_CodesArray;

            // A duplicate identifier, order number, name or code among the records makes the
            // matching Add throw, which aborts construction.
            foreach (OrganizationDO orgDO in args.OrgDOs)
            {
                // Reusing one arguments object is possible because each OrganizationNode copies
                // the references into its own fields.
                nodeFactoryArgs.OrgDO = orgDO;
                OrganizationNode orgNode = OrganizationNode.NodeFactory(this.m_FStruct, nodeFactoryArgs);
                this.m_NodesArray.Add(orgDO.Properties.Identifier, orgNode);
                this.m_OrderedNodesArray.Add(orgDO.Properties.OrderNumer, orgNode);
                this.m_NamesArray.Add(orgDO.Properties.Name, orgDO.Properties.Identifier);
                this.m_CodesArray.Add(orgDO.Properties.Code, orgDO.Properties.Identifier);
            }
        }

#endregion
        /// <summary>
        /// Returns null rather than throwing when the identifier is unknown.
        /// </summary>
        public OrganizationNode this[Guid identifier]
        {
            get
            {
                if (this.m_NodesArray.ContainsKey(identifier))
                    return this.m_NodesArray[identifier];
                else
                    return null;
            }

        }
        /// <summary>
        /// Looks up by stored order number: this[1] is the organization numbered 1, and an unused
        /// number gives null.
        /// </summary>
        public OrganizationNode this[int orderNumber]
        {
            get
            {
                if (this.m_OrderedNodesArray.ContainsKey(orderNumber))
                    return this.m_OrderedNodesArray[orderNumber];
                else
                    return null;
            }
        }
        /// <summary>
        /// These edit operations throw here and are overridden by EditOrganizationsNode, so callers
        /// must expect NotSupportedException outside plant-structure editing.
        /// </summary>
        public virtual Guid AddOrganization(Organization orgProperties)
        {
            throw new NotSupportedException();
        }
        public virtual Guid AddOrganizationAs(Guid srcOrganizationId)
        {
            throw new NotSupportedException();
        }
        public virtual void DeleteOrganization(Guid organizationId)
        {
            throw new NotSupportedException();
        }
        public virtual bool ContainsOrganizationName(string Name, Guid Id)
        {
            throw new NotSupportedException();
        }
        public virtual void MoveOrganization(Guid orgId, int orderDelta)
        {
            throw new NotSupportedException();
        }

        #region ICollection Members

        public int Count
        {
            get
            {
                return this.m_NodesArray.Count;
            }		
}

        public bool IsSynchronized
        {
            get
            {
                // No locking is done, so concurrent access needs outside synchronization.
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

        #region IEnumerable Members

        /// <summary>
        /// Yields KeyValuePair&lt;Guid, OrganizationNode&gt; entries in dictionary order, not bare
        /// nodes, and not ordered by order number.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return this.m_NodesArray.GetEnumerator();
        }

        #endregion
    }
}
