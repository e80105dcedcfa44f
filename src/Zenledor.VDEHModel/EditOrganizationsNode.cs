/*
 * Manages the organization list in plant-structure editing mode, adding, copying, deleting,
 * reordering and checking the names of organizations. Each change first goes to the controller,
 * then updates the four dictionaries inherited from OrganizationsNode: by identifier, by order
 * number, by name and by code. These dictionaries must stay in step with one another. The names
 * and codes dictionaries are the same instances held by every child OrganizationNode, so a rename
 * made through a child is seen here.
 */
using System;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDEHModel
{
    public class EditOrganizationsNode : OrganizationsNode
    {
        internal EditOrganizationsNode(FactoryStruct fstruct, NodeFactoryArgs args)
            :base(fstruct, args)
		{
        }

        public override Guid AddOrganization(Organization orgProperties)
        {
            // The caller's object is cloned, so the name, code and order number written below
            // never touch it.
            OrganizationDO orgDO = new OrganizationDO();
            orgDO.Properties = (Organization)orgProperties.Clone();
            string newName;
            int newCode;
            // The helper receives the localized base name and the current name and code
            // dictionaries, and returns the name and code that overwrite whatever the caller
            // supplied.
            InternalRoutines.FindFreeNameAndCode(ResourceLoaderStr.GetString("OrganizationName"), this.m_NamesArray, this.m_CodesArray, out newName, out newCode);
            orgDO.Properties.Name = newName;
            orgDO.Properties.Code = newCode;
            // Order numbers are one-based: with three organizations, the new one gets 4.
            orgDO.Properties.OrderNumer = this.m_NodesArray.Count + 1;

            // The identifier is only known after the controller has created the record, so it is
            // copied back into the properties before the node is built.
            Guid identifier = this.m_FStruct.Controller.CreateOrganization(orgDO);
            orgDO.Properties.Identifier = identifier;

            OrganizationNode.NodeFactoryArgs nodeArgs = new OrganizationNode.NodeFactoryArgs();
            nodeArgs.OrgDO = orgDO;
            nodeArgs.ParentNode = this.m_ParentNode;
            nodeArgs.NamesArray = this.m_NamesArray;
            nodeArgs.CodesArray = this.m_CodesArray;

            OrganizationNode orgNode = OrganizationNode.NodeFactory(this.m_FStruct, nodeArgs);

            // Each Add throws ArgumentException if its key is already present; by then the
            // controller has already created the organization.
            this.m_NodesArray.Add(identifier, orgNode);
            this.m_OrderedNodesArray.Add(orgDO.Properties.OrderNumer, orgNode);
            this.m_NamesArray.Add(orgDO.Properties.Name, identifier);
            this.m_CodesArray.Add(orgDO.Properties.Code, identifier);
            return identifier;
        }

        public override Guid AddOrganizationAs(Guid srcOrganizationId)
        {
            // Name, code, order number and identifier all come from the object the controller
            // returns; no local free name or code is chosen here.
            OrganizationDO orgDO = this.m_FStruct.Controller.DuplicateOrganization(srcOrganizationId);

            OrganizationNode.NodeFactoryArgs nodeArgs = new OrganizationNode.NodeFactoryArgs();
            nodeArgs.OrgDO = orgDO;
            nodeArgs.ParentNode = this.m_ParentNode;
            nodeArgs.NamesArray = this.m_NamesArray;
            nodeArgs.CodesArray = this.m_CodesArray;

            OrganizationNode orgNode = OrganizationNode.NodeFactory(this.m_FStruct, nodeArgs);

            this.m_NodesArray.Add(orgDO.Properties.Identifier, orgNode);
            this.m_OrderedNodesArray.Add(orgDO.Properties.OrderNumer, orgNode);
            this.m_NamesArray.Add(orgDO.Properties.Name, orgDO.Properties.Identifier);
            this.m_CodesArray.Add(orgDO.Properties.Code, orgDO.Properties.Identifier);
            return orgDO.Properties.Identifier;
        }

        public override void DeleteOrganization(Guid organizationId)
        {
            // An unknown identifier returns without calling the controller.
            if (!this.m_NodesArray.ContainsKey(organizationId))
                return;
            this.m_FStruct.Controller.DeleteOrganization(organizationId);
            // The properties are read before the node is removed, because the old name, code and
            // order number are the keys needed below.
            Organization orgProperties = this.m_NodesArray[organizationId].OrganizationProperties;
            this.m_NodesArray.Remove(organizationId);
            this.m_NamesArray.Remove(orgProperties.Name);
            this.m_CodesArray.Remove(orgProperties.Code);
            // The helper is given the ordered dictionary, the property name to read and the
            // removed order number.
            InternalRoutines.RefreshOrderNumbersAfterDelete<OrganizationNode>(this.m_OrderedNodesArray, "OrganizationProperties", orgProperties.OrderNumer);
        }

        public override bool ContainsOrganizationName(string Name, Guid Id)
        {
            // Returns true only when the name belongs to a different organization, so an
            // organization that keeps its own name is not reported as a clash.
            return (this.m_NamesArray.ContainsKey(Name) && this.m_NamesArray[Name] != Id);
        }

        public override void MoveOrganization(Guid orgId, int orderDelta)
        {
            if (!this.m_NodesArray.ContainsKey(orgId))
                return;
            int oldOrderNum = this.m_NodesArray[orgId].OrganizationProperties.OrderNumer;
            int newOrderNum = oldOrderNum + orderDelta;
            // The move is ignored when no node holds the target number: with three organizations,
            // order 3 and delta +1 aims at 4 and nothing happens, while order 2 and delta -1 swaps
            // with 1.
            if (!this.m_OrderedNodesArray.ContainsKey(newOrderNum))
                return;
            InternalRoutines.SwapNodesOrder<OrganizationNode>(this.m_OrderedNodesArray, "OrganizationProperties", oldOrderNum, newOrderNum);
        }
    }
}
