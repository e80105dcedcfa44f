using System;
using System.Collections.Generic;
using System.Text;

namespace Zenledor.VDEHModel
{
    #region class public EditDivisionsAndWorkShopsNode

    public class EditDivisionsAndWorkShopsNode : DivisionsAndWorkShopsNode
    {
        internal EditDivisionsAndWorkShopsNode(FactoryStruct fstruct, DivisionsAndWorkShopsNode.NodeFactoryArgs args)
           : base(fstruct, args)
        { }

        #region ClearWorkShops

        /// <summary>
        /// Walks a division's subtree and removes each nested workshop's code from the shared code
        /// dictionary; nested divisions are visited recursively.
        /// </summary>
        private void ClearWorkShops(DivisionOrWorkShopNode division)
        {
            // Reading DivisionsAndWorkShops may trigger the lazy load from the controller, so
            // clearing a division not yet expanded fetches its children first.
            foreach (KeyValuePair<Guid, DivisionOrWorkShopNode> node in (division as DivisionNode).DivisionsAndWorkShops)
            {
                if (node.Value.Description is DomainObjects.WorkShop)
                {
                    m_WSCodesArray.Remove((node.Value.Description as DomainObjects.WorkShop).Code);
                }
                else    // recursive call for each division
                    if (node.Value.Description is DomainObjects.Division)
                        ClearWorkShops(node.Value);
            }            
        }
        #endregion

        #region override AddDivision

        /// <summary>
        /// Adds new division
        /// </summary>
        public override Guid AddDivision(DomainObjects.Division divisionProp)
        {
            VDEFacade.DivisionDO divDO = new Zenledor.VDEFacade.DivisionDO();
            divDO.Properties = (DomainObjects.Division)divisionProp.Clone();

            // Picks the first free default name on this level, e.g. "Division 1" and "Division 2"
            // exist, so "Division 3" is used.
            int i = 1;
            string _name = ResourceLoaderStr.GetString("DivisionName") + ' ' + i.ToString();
            while (m_NamesArray.ContainsKey(_name))
            {
                ++i;
                _name = ResourceLoaderStr.GetString("DivisionName") + ' ' + i.ToString();
            }
            divDO.Properties.Name = _name;
            // New divisions always start with code 1; only workshop codes are tracked for
            // uniqueness.
            divDO.Properties.Code = 1;
            // New divisions go to the end of the level: with 3 nodes present the new one gets
            // order number 4. This assumes order numbers run 1..Count without gaps.
            divDO.Properties.OrderNumer = m_NodesArray.Count + 1;
            #region call to controller with new properties
            // The identifier is assigned by the controller, so the node and the dictionary entries
            // are created only after the controller call succeeds.
            Guid divid = m_FStruct.Controller.CreateDivision(m_ParentPlantID, m_ParentDivisionID, divDO);
            #endregion
            //member m_DivDO.Properties.Identifier is not initialized on pass pamaters. We must do it
            divDO.Properties.Identifier = divid;
            // prepare construct parameters for Node factory
            DivisionNode.NodeFactoryArgs args = new DivisionNode.NodeFactoryArgs();
            args.NamesArray = m_NamesArray;
            args.WSCodesArray = m_WSCodesArray;
            args.ParentDivision = m_ParentDivision;
            args.ParentPlant = m_ParentPlant;
            args.DivDO = divDO;

            DivisionNode newDiv = DivisionNode.NodeFactory(m_FStruct, args);
            // All three lookups must be updated together: by identifier, by order number and by
            // name. A duplicate order number or name here throws from Dictionary.Add.
            m_NodesArray.Add(divid, newDiv);
            m_OrderedNodesArray.Add(newDiv.DivisionProperties.OrderNumer, newDiv);
            m_NamesArray.Add(newDiv.DivisionProperties.Name, divid);
            return divid;
        }
        #endregion
        #region override AddDivisionAs

        /// <summary>
        /// Adds new division as a duplicate of an existing one
        /// </summary>
        public override Guid AddDivisionAs(Guid srcDivisionId)
        {
            // Guid.Empty as the destination parent means the copy is placed directly under the
            // plant.
            Guid dstParentId = Guid.Empty;// promary division does not have any parents
            if (m_ParentDivision != null)
            {
                dstParentId = m_ParentDivision.DivisionProperties.Identifier;
            }
            // The duplicate's name, code and order number come from the controller, not from this
            // level's dictionaries, so Add below throws if they collide with an existing entry.
            VDEFacade.DivisionDO divDO = m_FStruct.Controller.DuplicateDivision(srcDivisionId, m_ParentPlant.PlantProperties.Identifier,
                dstParentId);
            // prepare construct parameters for Node factory
            DivisionNode.NodeFactoryArgs args = new DivisionNode.NodeFactoryArgs();           
            Guid divid = divDO.Properties.Identifier;
            args.DivDO = divDO; // DivDO must contain identifier, see m_FStruct.Controller.DuplicateDivision
            args.ParentDivision = m_ParentDivision;
            args.ParentPlant = m_ParentPlant;
            args.NamesArray = m_NamesArray;
            args.WSCodesArray = m_WSCodesArray;

            DivisionNode newDiv = DivisionNode.NodeFactory(m_FStruct, args);
            // m_DivDO must contain identifier, see m_FStruct.Controller.DuplicateDivision
            m_NodesArray.Add(divDO.Properties.Identifier, newDiv);
            m_OrderedNodesArray.Add(newDiv.DivisionProperties.OrderNumer, newDiv);
            m_NamesArray.Add(newDiv.DivisionProperties.Name,divDO.Properties.Identifier );
            return divid;
        }
        #endregion

        #region override AddWorkShop

        /// <summary>
        /// Adds new workshop
        /// </summary>
        public override Guid AddWorkShop(DomainObjects.WorkShop workShopProp)
        {
            VDEFacade.WorkShopDO wshDO = new Zenledor.VDEFacade.WorkShopDO();
            wshDO.Properties = (DomainObjects.WorkShop)workShopProp.Clone();
            string _name;
            int _code;
            // Chooses both a default name free on this level and a workshop code free across the
            // whole tree.
            InternalRoutines.FindFreeNameAndCode(ResourceLoaderStr.GetString("WorkShopName"), 
                m_NamesArray, m_WSCodesArray, out _name, out _code);
            wshDO.Properties.Name = _name;
            wshDO.Properties.Code = _code;
            wshDO.Properties.OrderNumer = m_NodesArray.Count + 1;
            #region call to controller with new properties
            Guid wshid = m_FStruct.Controller.CreateWorkShop(m_ParentPlantID, m_ParentDivisionID, wshDO);
            #endregion
            //member m_WshDO.Properties.Identifier is not initialized on pass pamaters. We must do it
            wshDO.Properties.Identifier = wshid;
            // prepare construct parameters for Node factory
            WorkShopNode.NodeFactoryArgs args = new WorkShopNode.NodeFactoryArgs();
            args.NamesArray = m_NamesArray;
            args.CodesArray = m_WSCodesArray;
            args.ParentDivision = m_ParentDivision;
            args.ParentPlant = m_ParentPlant;
            args.WshDO = wshDO;

            WorkShopNode newWsh = WorkShopNode.NodeFactory(m_FStruct, args);
            m_NodesArray.Add(wshid, newWsh);
            m_OrderedNodesArray.Add(wshDO.Properties.OrderNumer, newWsh);
            m_NamesArray.Add(wshDO.Properties.Name, wshid);
            // The code dictionary is shared by every level of the tree, which is what keeps
            // workshop codes unique globally.
            m_WSCodesArray.Add(wshDO.Properties.Code, wshid);
            return wshid;
        }
        #endregion

        #region override AddWorkShopAs

        /// <summary>
        /// Adds new WorkShop as a duplicate of an existing one
        /// </summary>
        public override Guid AddWorkShopAs(Guid srcWorkShopId)
        {
            Guid dstParentId = Guid.Empty;// promary division does not have any parents
            if (m_ParentDivision != null)
            {
                dstParentId = m_ParentDivision.DivisionProperties.Identifier;
            }
            VDEFacade.WorkShopDO wshDO = m_FStruct.Controller.DuplicateWorkShop(srcWorkShopId, m_ParentPlant.PlantProperties.Identifier,
                dstParentId);
            // prepare construct parameters for Node factory
            WorkShopNode.NodeFactoryArgs args = new WorkShopNode.NodeFactoryArgs();
            Guid wshid = wshDO.Properties.Identifier;
            args.WshDO = wshDO; // WshDO must contain identifier, see m_FStruct.Controller.DuplicateWorkShop
            args.ParentDivision = m_ParentDivision;
            args.ParentPlant = m_ParentPlant;
            args.NamesArray = m_NamesArray;
            args.CodesArray = m_WSCodesArray;

            WorkShopNode newWsh = WorkShopNode.NodeFactory(m_FStruct, args);
            // wshDO must contain identifier, see m_FStruct.Controller.DuplicateWorkShop
            m_NodesArray.Add(wshDO.Properties.Identifier, newWsh);
            m_OrderedNodesArray.Add(wshDO.Properties.OrderNumer, newWsh);
            m_NamesArray.Add(wshDO.Properties.Name, wshDO.Properties.Identifier);
            m_WSCodesArray.Add(wshDO.Properties.Code, wshDO.Properties.Identifier); 
            return wshid;
        }
        #endregion

        #region override DeleteNode

        /// <summary>
        /// Deletes Node from hierarchy, block node (and all nodes above it) from use in applications (database operation).
        /// </summary>
        public override void DeleteNode(Guid id)
        {
            // nothing to delete
            if (!m_NodesArray.ContainsKey(id))
                return;
            DivisionOrWorkShopNode node = m_NodesArray[id];
            if (node is DivisionNode)
            {
                // The controller call comes before the in-memory cleanup; if it throws, the
                // dictionaries and node collections stay as they were.
                m_FStruct.Controller.DeleteDivision(id);
                // Workshop codes are shared across the whole tree, so deleting a division must
                // release the codes of every workshop nested below it, not only its direct
                // children.
                ClearWorkShops(node);
            }
            else
            {
                m_FStruct.Controller.DeleteWorkShop(id);
                m_WSCodesArray.Remove((node.Description as DomainObjects.WorkShop).Code);
            }
            // Only the node's own name is removed: names are unique per level, and child names
            // live in the child level's own dictionary.
            m_NamesArray.Remove(node.Description.Name);            
            int _pos = node.Description.OrderNumer;
            m_NodesArray.Remove(id);
            // Captures the order number before removal so the remaining siblings can be renumbered
            // to close the gap left by the deleted node.
            InternalRoutines.RefreshOrderNumbersAfterDelete<DivisionOrWorkShopNode>(m_OrderedNodesArray, "Description", _pos);
        }
        #endregion

        #region override MoveNode

        /// <summary>
        /// Changes order number of the division/ work shop.
        /// Works for visible members only (node with order number -1 can not be moved)
        /// </summary>
        /// <param name="id">Division or work shop identifier</param>
        /// <param name="orderDelta">Number to be added to order number</param>
        public override void MoveNode(Guid id, int orderDelta)
        {
            //nothing to move. use original datum
            if (!m_NodesArray.ContainsKey(id))
                return;
            // A node with order number -1 is hidden; pos2 is then computed from -1 and normally
            // has no entry, so the move is ignored.
            int pos1 = m_NodesArray[id].Description.OrderNumer;
            int pos2 = pos1 + orderDelta;
            // Moves that would leave the range of existing order numbers are silently ignored,
            // e.g. moving the first node by -1 when order numbers start at 1.
            if (!m_OrderedNodesArray.ContainsKey(pos2)) // out of range
                return; // Do nothing
            InternalRoutines.SwapNodesOrder<DivisionOrWorkShopNode>(m_OrderedNodesArray, "Description", pos1, pos2);
        }
        #endregion

        public override bool ContainsName(string Name, Guid Id)
        {
            // A name counts as taken only when it belongs to a different node, so a node may keep
            // its own name when its properties are saved again.
            return (m_NamesArray.ContainsKey(Name) && m_NamesArray[Name] != Id);
        }
    }
    #endregion

    #region public class DivisionNode
    /// <summary>
    /// Use EditDivisionsAndWorkShopsNode.AddDivision to add division to hierarchy
    /// </summary>

    public class DivisionNode : DivisionOrWorkShopNode
    {
        #region Construction
        /// <summary>
        /// Defines arguments for division factory
        /// VDEHModel.DivisionNode class can be instantiated by method DivisionNode.NodeFactory only
        /// </summary>
        public class NodeFactoryArgs
        {
            /// <summary>
            /// NamesArray is the name dictionary of the level the division sits on; WSCodesArray is
            /// the one shared tree-wide code dictionary. Both are passed by reference and mutated
            /// in place.
            /// </summary>
            public VDEFacade.DivisionDO DivDO;
            public Dictionary<string, Guid> NamesArray;
            public PlantNode ParentPlant;
            public DivisionNode ParentDivision;
            public Dictionary<int, Guid> WSCodesArray;  // ws codes array
        }
        /// <summary>
        /// VDEHModel.DivisionNode class can be instantiated by this method only
        /// The method is internal. There is no another way to instantiate VDEHModel.DivisionNode class.
        /// </summary>
        /// <param name="args">Factory parameters kept in container (see FactoryParams struct)</param>
        internal static DivisionNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            return new DivisionNode(fstruct, args);
        }

        /// <summary>
        /// VDEHModel.DivisionNode class can be instantiated by this method only
        /// The method is internal. There is no another way to instantiate VDEHModel.DivisionNode class.
        /// </summary>
        /// <param name="args">Factory parameters kept in container (see FactoryParams struct)</param>
        internal DivisionNode(FactoryStruct fstruct, NodeFactoryArgs args) : base(fstruct)
        {

            // The dictionaries are shared with the containing level and are not copied, so renames
            // made through this node are visible to its siblings.
            m_NamesArray = args.NamesArray;
            m_WSCodesArray = args.WSCodesArray;
            m_ParentDivision = args.ParentDivision;
            m_ParentPlant = args.ParentPlant;
            m_DivDO = args.DivDO;
        }
        #endregion

        #region Properties

        public override Guid Identifier
        {
            get { return m_DivDO.Properties.Identifier; }
        }

        public override StructNode ParentNode
        {
            get
            {
                // A top-level division has no parent division, so the plant is its parent.
                if (m_ParentDivision == null)
                {
                    return m_ParentPlant;
                }
                return m_ParentDivision;
            }
        }

        public override String NodeName
        {
            get { return m_DivDO.Properties.Name; }
        }

        private readonly string m_IconName = "Division";
        
        public override object NodeIcon
        {
            get { return ResourceLoaderGra.GetGraphics(m_IconName); }
        }

        public override string IconName
        {
            get { return m_IconName; }
        }

        /// <summary>
        /// Builds a backslash-separated path from the plant down, e.g. the plant's path followed by
        /// "\Div A\Div B".
        /// </summary>
        public override string FullPath
        {
            get
            {
                String str;
                if (m_ParentDivision != null)
                {
                    str = String.Format("{0}\\{1}", m_ParentDivision.FullPath, m_DivDO.Properties.Name);
                }
                else
                {
                    str = String.Format("{0}\\{1}", m_ParentPlant.FullPath, m_DivDO.Properties.Name);
                }
                return str;
            }
        }

        /// <summary>
        /// Use this class to read or change division properties
        /// </summary>
        public DomainObjects.Division DivisionProperties
        {
            // Returns a copy; changing the returned object has no effect until it is assigned back
            // through the setter.
            get { return (DomainObjects.Division)m_DivDO.Properties.Clone(); }
            // The identifier of the assigned value is overwritten, so callers cannot re-key a
            // division through this setter. The assigned object itself is modified.
            set
            {
                // Internal Id must not be changed
                value.Identifier = m_DivDO.Properties.Identifier;
    
                // Should not exists division with such name on the same level
                if (m_NamesArray.ContainsKey(value.Name) && m_NamesArray[value.Name] != m_DivDO.Properties.Identifier)
                {
                    throw new System.ArgumentException(ResourceLoaderStr.GetString("ErrorNodeExistsSuchName"));
                }

                // The storage controller is updated before memory; if it throws, the in-memory
                // properties and the name dictionary keep their old values.
                String oldName = m_DivDO.Properties.Name;
                // ask the Facade Controller make changes in database:
                VDEFacade.DivisionDO divDO = new Zenledor.VDEFacade.DivisionDO();
                divDO.Properties = (DomainObjects.Division)value.Clone();
                m_FStruct.Controller.SeDivisionInfo(divDO);
                // all is ok. make the same changes in memory object.
                m_DivDO.Properties = (DomainObjects.Division)value.Clone();

                // If the name was changed  manage the Diplicate name validation cache. (m_NamesArray)
                if (oldName != m_DivDO.Properties.Name)
                {
                    // Remove then Add keeps the name dictionary in step with the rename; the
                    // earlier check guarantees the new name is free.
                    m_NamesArray.Remove(oldName);
                    m_NamesArray.Add(m_DivDO.Properties.Name, m_DivDO.Properties.Identifier);
                }
            }
        }

        public DivisionsAndWorkShopsNode DivisionsAndWorkShops
        {
            get
            {
                // The child level is loaded from the controller on first access only and cached
                // afterwards; later storage changes made elsewhere are not re-read.
                if (m_DivisionsAndWorkShops == null)
                {
                    DivisionsAndWorkShopsNode.NodeFactoryArgs args = new DivisionsAndWorkShopsNode.NodeFactoryArgs();
                    args.ParentDivision = this;
                    args.ParentPlant = m_ParentPlant;
                    args.DivDOs = m_FStruct.Controller.GetDivisions(m_ParentPlant.PlantProperties.Identifier,
                        m_DivDO.Properties.Identifier);
                    args.WshDOs = m_FStruct.Controller.GetWorkShops(m_ParentPlant.PlantProperties.Identifier,
                        m_DivDO.Properties.Identifier);
                    // Child levels get their own name dictionary but share this code dictionary,
                    // so names are unique per level and codes across the tree.
                    args.WSCodesArray = m_WSCodesArray;
                    m_DivisionsAndWorkShops = DivisionsAndWorkShopsNode.NodeFactory(m_FStruct, args);
                }
                return m_DivisionsAndWorkShops;
            }
        }
        #endregion

#region Fields
        /// <summary>Used internally</summary>
        Dictionary<int, Guid> m_WSCodesArray;   // ws codes array
        /// <summary>
        /// Strores properties of division and keep identifier all the time updated (set it when).
        /// </summary>
        VDEFacade.DivisionDO m_DivDO;
        /// <summary>
        /// Division or Work shop contained in this division. (usually, members of this object are <see cref="DivisionNode"/> or <see cref="WorkShopNode"/> objects.
        /// The roots of such hierarchy whould be <see cref="PlantNode"/> and <see cref="DivisionsAndWorkShopsNode"/> objects
        /// </summary>
        DivisionsAndWorkShopsNode m_DivisionsAndWorkShops;
#endregion
    }
    #endregion
}
