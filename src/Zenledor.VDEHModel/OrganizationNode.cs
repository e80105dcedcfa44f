/*
 * Wraps one organization record and exposes its identifier, name, icon, path, parent database and
 * plants. The properties getter returns a clone, so callers edit a copy and must assign it back
 * through the setter for the change to take effect. The setter validates the name and code against
 * the name and code dictionaries shared with the parent collection. It then saves through the
 * controller, stores its own clone and re-keys those dictionaries. Plants are fetched from the
 * controller on first access and then cached.
 */
using System;
using System.Collections.Generic;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDEHModel
{
    /// <summary>
    /// Public class encapsulates the organization information and operations 
    /// </summary>
    public class OrganizationNode : StructNode
    {
        internal static OrganizationNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            return new OrganizationNode(fstruct, args);
        }

        internal class NodeFactoryArgs
        {
            /// <summary>
            /// NamesArray and CodesArray are the parent collection's own dictionaries, passed by
            /// reference so that every sibling checks against the same sets.
            /// </summary>
            public OrganizationDO OrgDO;
            public DatabaseNode ParentNode;
            public Dictionary<string, Guid> NamesArray;
            public Dictionary<int, Guid> CodesArray;
        }

        public  Organization OrganizationProperties 
        {
            get
            {
                return (Organization)this.m_OrgDO.Properties.Clone();
            }
			
            set
            {
                // The caller's object is changed here: its identifier is forced to this node's,
                // whatever it held before.
                value.Identifier =this.m_OrgDO.Properties.Identifier; 
                // A name is rejected only when it maps to another organization; keeping the
                // current name passes.
                if (this.m_NamesArray.ContainsKey(value.Name) && this.m_NamesArray[value.Name] != this.m_OrgDO.Properties.Identifier)
                    throw new ArgumentException(ResourceLoaderStr.GetString("ErrorNodeExistsSuchName"));
                if (!this.CanHaveCode(value.Code))
                    throw new ArgumentException(ResourceLoaderStr.GetString("ErrorNodeExistsSuchCode"));

                string oldName = this.m_OrgDO.Properties.Name;
                int oldCode = this.m_OrgDO.Properties.Code;

                OrganizationDO newOrgDO = new OrganizationDO();
                newOrgDO.Properties = (Organization)value.Clone();
                // The controller is called before any local state changes, so if it throws, the
                // stored record and both dictionaries are left as they were.
                this.m_FStruct.Controller.SetOrganizationInfo(newOrgDO);

                // A second clone is stored, so later changes to the caller's value cannot reach
                // this node.
                this.m_OrgDO.Properties = (Organization)value.Clone();

                // The dictionaries are re-keyed only when the value actually changed; the old key
                // is removed before the new one is added so the organization keeps exactly one
                // entry.
                if (oldName != this.m_OrgDO.Properties.Name)
                {
                    this.m_NamesArray.Remove(oldName);
                    this.m_NamesArray.Add(this.m_OrgDO.Properties.Name, this.m_OrgDO.Properties.Identifier);
                }
                if (oldCode != this.m_OrgDO.Properties.Code)
                {
                    this.m_CodesArray.Remove(oldCode);
                    this.m_CodesArray.Add(this.m_OrgDO.Properties.Code, this.m_OrgDO.Properties.Identifier);
                }
            }
        }
        private readonly OrganizationDO m_OrgDO; 
        private readonly DatabaseNode m_ParentNode;
        private readonly Dictionary<string, Guid> m_NamesArray;
        private readonly Dictionary<int, Guid> m_CodesArray;
        private PlantsNode m_Plants;
		private const string m_IconName  = "Company";
		
		/// <summary>
		/// Only references are copied, so a caller can reuse one arguments object for several
		/// nodes.
		/// </summary>
		internal OrganizationNode(FactoryStruct fstruct, NodeFactoryArgs args)
			:base(fstruct)
		{
            this.m_OrgDO = args.OrgDO;
            this.m_ParentNode = args.ParentNode;
            this.m_NamesArray = args.NamesArray;
            this.m_CodesArray = args.CodesArray;
		}
		
		/// <summary>
		/// Returns Identifier of this OrganizationNode.
		/// </summary>
		public override Guid Identifier
		{
			get
			{  
				return this.m_OrgDO.Properties.Identifier;
			}
		}
		
		/// <summary>
		/// Returns Parent of this OrganizationNode, which is Database Node.
		/// </summary>
		public override StructNode ParentNode
		{
			get
			{ 
				return this.m_ParentNode;
			}
		}
		
		/// <summary>
		/// Returns Name of this OrganizationNode.
		/// </summary>
		public override string NodeName
		{
			get
			{
                return this.m_OrgDO.Properties.Name;
			}
		}
		
		/// <summary>
		/// Returns the organization icon.
		/// </summary>
		public override Object NodeIcon
		{
			get
			{
				return ResourceLoaderGra.GetGraphics(m_IconName);
			}
		}
		
		public override string IconName
		{
			get
			{
				return m_IconName;
			}
		}
		
		public override string FullPath
		{
			get
			{
				// An organization named North gives the path \North.
				return string.Format(@"\{0}",this.m_OrgDO.Properties.Name);
			}
		}
		
		public DatabaseNode ParentDataBase
		{
			get
			{
				return m_ParentNode; 
			}
		}

        public PlantsNode Plants
        {
            get
            {
                // The plant list is loaded once per node; later changes made through the
                // controller elsewhere are not fetched again.
                if (this.m_Plants == null)
                {
                    PlantDO[] plantDOs = this.m_FStruct.Controller.GetPlants(this.m_OrgDO.Properties.Identifier);
                    PlantsNode.NodeFactoryArgs plantsArgs = new PlantsNode.NodeFactoryArgs();
                    plantsArgs.ParentNode = this;
                    plantsArgs.PlDOs = plantDOs;
                    this.m_Plants = PlantsNode.NodeFactory(this.m_FStruct, plantsArgs);
                }
                return this.m_Plants;
            }
        }

        public bool CanHaveCode(int code)
        {
            // Returns true when the code is unused or already belongs to this organization; a code
            // held by a sibling gives false.
            return !this.m_CodesArray.ContainsKey(code) || this.m_CodesArray[code] == this.m_OrgDO.Properties.Identifier;
        }
    }
}
