/*
 * Tree node for one plant under an organization, with edits that keep plant names and codes unique
 * among its siblings. The name and code dictionaries are not owned here: PlantsNode passes its
 * own, so every sibling reads and updates the same maps. The PlantProperties setter checks a new
 * value against those maps, saves it through the controller, then updates the local copy and the
 * maps. The divisions-and-workshops child is loaded once from the controller and cached.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDEHModel
{
    using HierarchicalModel = VDEHModel;

    public class PlantNode : StructNode
    {
        internal class NodeFactoryArgs
        {
            public PlantDO PlDO;
            public OrganizationNode ParentNode;
            public Dictionary<string, Guid> NamesArray;
            public Dictionary<int, Guid> CodesArray;
        }

        PlantDO m_PlDO;
        OrganizationNode m_ParentNode;
        /// <summary>
        /// Shared with the parent collection and sibling plants; entries map a name or code to the
        /// owning plant's identifier.
        /// </summary>
        Dictionary<string, Guid> m_NamesArray;
        Dictionary<int, Guid> m_CodesArray;
        readonly string m_IconName = "Plant";
        DivisionsAndWorkShopsNode m_DivisionsAndWorkShops;

        internal static PlantNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            return new PlantNode(fstruct, args);
        }



        internal PlantNode(FactoryStruct fstruct, NodeFactoryArgs args)
            : base(fstruct)
        {
            m_PlDO = args.PlDO;
            m_ParentNode = args.ParentNode;
            m_NamesArray = args.NamesArray;
            m_CodesArray = args.CodesArray;
            // Reading the property here builds the child node during construction instead of on
            // first access.
            DivisionsAndWorkShopsNode dw = DivisionsAndWorkShops;
        }
        
        #region Public Members
        public override Guid Identifier
        {
            get
            {
                return m_PlDO.Properties.Identifier;
            }
        }
        public override StructNode ParentNode
        {
            get
            {
                return m_ParentNode;
            }
        }
        public override string NodeName
        {
            get
            {
                return m_PlDO.Properties.Name;
            }
        }
        public override object NodeIcon
        {
            get
            {
                return ResourceLoaderGra.GetGraphics(this.m_IconName);
            }
        }
        public override string IconName
        {
            get
            {
                return this.m_IconName;
            }
        }
        public override string FullPath
        {
            get
            {
                // Example: a parent path "North" and a plant name "Mill" give "North\Mill".
                return string.Format("{0}\\{1}", this.m_ParentNode.FullPath, this.m_PlDO.Properties.Name);
            }
        }
        public OrganizationNode ParentOrganization
        {
            get
            {
                return m_ParentNode;
            }
        }
        public Plant PlantProperties
        {
            get
            {
                // Returns a clone, so changing it does nothing until it is assigned back.
                return (Plant)m_PlDO.Properties.Clone();
            }
            set
            {
                // The caller's object is given this plant's identifier, so a value copied from
                // another plant cannot change this plant's identity.
                value.Identifier = m_PlDO.Properties.Identifier;
                // A name held by another plant is rejected; reusing this plant's own name passes.
                if ((m_NamesArray.ContainsKey(value.Name)) && (m_NamesArray[value.Name] != m_PlDO.Properties.Identifier))
                {
                    throw new ArgumentException(ResourceLoaderStr.GetString("ErrorNodeExistsSuchName"));
                }
                if (!CanHaveCode(value.Code))
                {
                    throw new ArgumentException(ResourceLoaderStr.GetString("ErrorNodeExistsSuchCode"));
                }

                string oldName = m_PlDO.Properties.Name;
                int oldCode = m_PlDO.Properties.Code;

                // Both checks run before any change, so a rejected value leaves the controller,
                // the node and the maps untouched; the controller gets its own clone before the
                // local copy is replaced.
                PlantDO NewPlDO = new PlantDO();
                NewPlDO.Properties = (Plant)value.Clone();
                m_FStruct.Controller.SetPlantInfo(NewPlDO);
                m_PlDO.Properties = (Plant)value.Clone();

                // Example: with names {"A": this, "B": other}, renaming to "B" threw above, while
                // renaming to "C" removes "A" and adds "C".
                if (oldName != m_PlDO.Properties.Name)
                {
                    m_NamesArray.Remove(oldName);
                    m_NamesArray.Add(m_PlDO.Properties.Name, m_PlDO.Properties.Identifier);
                }
                if (oldCode != m_PlDO.Properties.Code)
                {
                    m_CodesArray.Remove(oldCode);
                    m_CodesArray.Add(m_PlDO.Properties.Code, m_PlDO.Properties.Identifier);
                }
            }
        }
        public DivisionsAndWorkShopsNode DivisionsAndWorkShops
        {
            get
            {
                if (m_DivisionsAndWorkShops == null)
                {
                    DivisionsAndWorkShopsNode.NodeFactoryArgs args = new DivisionsAndWorkShopsNode.NodeFactoryArgs();
                    args.ParentPlant = this;
                    // Loaded once; later reads return the cached node even if the controller's
                    // data has changed.
                    args.DivDOs = m_FStruct.Controller.GetDivisions(m_PlDO.Properties.Identifier, Guid.Empty);
                    args.WshDOs = m_FStruct.Controller.GetWorkShops(m_PlDO.Properties.Identifier, Guid.Empty);
                    m_DivisionsAndWorkShops = DivisionsAndWorkShopsNode.NodeFactory(m_FStruct, args);
                }
                return m_DivisionsAndWorkShops;
            }
        }

        /// <summary>
        /// True when no plant holds the code or this plant holds it.
        /// </summary>
        public bool CanHaveCode(int code)
        {
            return !m_CodesArray.ContainsKey(code) || (m_CodesArray[code] == m_PlDO.Properties.Identifier);
        }
        #endregion
    }
}
