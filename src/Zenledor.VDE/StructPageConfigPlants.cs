/*
 * Shows the plant structure (database root, organizations, plants, divisions, workshops, machines,
 * workshop servers, machine elements, online devices and points) as a tree, and lets the user
 * create, rename, delete, reorder, copy, paste, drag, export and import its nodes. BeginWork
 * builds the structure controller and the machine dialog, binds the context menu items to main
 * commands, loads the root node and restores the saved tree state; TryEndWork saves that state and
 * undoes each of these steps. Every tree node carries its StructNode in Tag and the node's
 * identifier string in Name. Each edit first changes the model through the parent's collection and
 * then repeats the change on the TreeView nodes. Children are loaded one level at a time: a lone
 * child labelled "stub" marks a node whose children are not built yet, and
 * m_CreateSubNodesTreeStub decides whether CreateSubNodesTree builds real children or only adds
 * such a stub.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Zenledor.DomainObjects;
using Zenledor.AstdGUITools;
using Zenledor.VDEHModel;
using Zenledor.VDEFacade;
using System.Runtime.InteropServices;
using System.Drawing;
using Zenledor.VDE.Properties;

namespace Zenledor.VDE
{
    /// <summary>
    /// Structure page for plant configuration; selecting a node picks one of the data page type
    /// sets declared at the end of the class.
    /// </summary>
    internal class StructPageConfigPlants : StructPage
    {
        /// <summary>
        /// Machine creation dialog built from m_StructCfgController, so it is recreated whenever
        /// that controller is replaced (BeginWork, StructImport_Execute) and disposed in
        /// TryEndWork.
        /// </summary>
        private DlgCreateMachine m_dlgCreateMachine;
        /// <summary>
        /// When true, CreateSubNodesTree only adds a "stub" child; when false it builds one real
        /// level and sets the flag back to true, so the children it adds each get just a stub.
        /// dbTreeControlBeforeExpand clears it right before building a node's children.
        /// </summary>
        private bool m_CreateSubNodesTreeStub;
        /// <summary>
        /// True only while an export or import call runs; StructImport_Update reads it to keep the
        /// import command disabled during that time.
        /// </summary>
        private bool m_ServerOperationIsInProgress;
        /// <summary>
        /// Cached result of StructExpImp.CanImportAllDatabaseStructure, so import enabling is not
        /// queried on every command update; set in BeginWork, after delete and after import, and
        /// cleared when an organization is created.
        /// </summary>
        private bool m_CanImportDatabaseStructure;

        /// <summary>
        /// Read only by dbTreeControlBeforeExpand; false keeps the on-demand loading of children
        /// active.
        /// </summary>
        private const bool mc_LoadFullTree = false;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Tree of structure nodes; its events are wired in the constructor and its saved state
        /// lives in the user settings under DBTreeStatePlants.
        /// </summary>
        private DBTreeControl dbTreeControl;
        /// <summary>
        /// Context menu given to every tree node created here; its items are bound to main commands
        /// in BindToMainCommandController.
        /// </summary>
        private ContextMenuStrip cmnuTree;
        private ToolStripMenuItem mnuCreateMachine;
        private ToolStripSeparator mnuLine1;
        private ToolStripMenuItem mnuRename;
        private ToolStripMenuItem mnuDelete;
        private ToolStripSeparator mnuLine2;
        private ToolStripMenuItem mnuMoveUp;
        private ToolStripMenuItem mnuMoveDown;
        private ToolStripSeparator mnuLine3;
        private ToolStripMenuItem mnuExport;
        private ToolStripMenuItem mnuImport;
        private ToolStripMenuItem mnuCopy;
        private ToolStripMenuItem mnuPaste;
        private ToolStripSeparator mnuLine4;
        private ToolStripMenuItem mnuCreateOrganization;
        private ToolStripMenuItem mnuCreatePlant;
        private ToolStripMenuItem mnuCreateDivision;
        private ToolStripMenuItem mnuCreateWorkShop;
        private ToolStripMenuItem mnuCreateAstdServer;
        /// <summary>
        /// Parent "Create" submenu; it is added directly to the "mnuEditCreate" command instances
        /// rather than bound through BindToMainCommand.
        /// </summary>
        private ToolStripMenuItem mnuCreate;

        public StructPageConfigPlants()
        {
            InitializeComponent();

            // Selection, label editing, drag and drop and expansion of the tree are all routed to
            // the handlers in this class.
            dbTreeControl.LoadSelectedNodeData += new TreeViewEventHandler(dbTreeControlLoadSelectedNodeData);
            dbTreeControl.BeforeExitSelectedNode += new TreeViewCancelEventHandler(dbTreeControlBeforeExitSelectedNode);
            dbTreeControl.BeforeLabelEdit += new NodeLabelEditEventHandler(dbTreeControlBeforeLabelEdit);
            dbTreeControl.SelectedNodeRenamed += new NodeLabelEditEventHandler(dbTreeControlSelectedNodeRenamed);
            dbTreeControl.ItemDrag += new ItemDragEventHandler(dbTreeControlItemDrag);
            dbTreeControl.DragOver += new DragEventHandler(dbTreeControlDragOver);
            dbTreeControl.DragDrop += new DragEventHandler(dbTreeControlDragDrop);
            dbTreeControl.BeforeExpand += new TreeViewCancelEventHandler(dbTreeControlBeforeExpand);
        }

        /// <summary>
        /// Rebuilds the tree from scratch with only the database root, whose children load when it
        /// is expanded. Navigation history is cleared with the nodes because it refers to tree
        /// nodes being removed. Drawing is switched to normal mode during the bulk change and back
        /// to owner-drawn text in finally, so a failure still restores the drawing mode.
        /// </summary>
        private void LoadDataBaseTree()
        {
            try
            {
                dbTreeControl.DrawMode = TreeViewDrawMode.Normal;
                dbTreeControl.BeginUpdate();
                dbTreeControl.Nodes.Clear();
                dbTreeControl.ClearNavigationHistory();
                DatabaseNode dbNode = m_StructCfgController.GetDatabase();
                TreeNode node = new TreeNode(dbNode.DatabaseProperties.Name);
                node.ContextMenuStrip = cmnuTree;
                node.Tag = dbNode;
                node.Name = dbNode.DatabaseProperties.Identifier.ToString();
                dbTreeControl.Nodes.Add(node);
                AssignStructNodeIconToTreeNode(dbNode, node);
                // With the flag set, CreateSubNodesTree only gives the root a stub; the Expand
                // below then goes through dbTreeControlBeforeExpand, which replaces the stub with
                // the organizations.
                m_CreateSubNodesTreeStub = true;
                CreateSubNodesTree(node);
                node.Expand();
            }
            finally
            {
                dbTreeControl.EndUpdate();
                dbTreeControl.DrawMode = TreeViewDrawMode.OwnerDrawText;
                dbTreeControl.Update();
            }
        }

        /// <summary>
        /// Restores the tree state saved in the user settings after the tree is rebuilt; if that
        /// state selects nothing, the root is selected so the page always has a current node when
        /// the tree is not empty.
        /// </summary>
        private void LoadDBTreeStateLoadCurrentNode()
        {
            dbTreeControl.DisableDelayLoadOnce();
            dbTreeControl.LoadStateFrom(ModeWindow1DB.CurrentDBUserSettings.DBTreeStatePlants);
            if (dbTreeControl.SelectedNode == null && dbTreeControl.Nodes.Count > 0)
                dbTreeControl.SelectedNode = dbTreeControl.Nodes[0];
        }

        /// <summary>
        /// Builds the children of parentNode from its Tag's model node, one level per call. Each
        /// child is passed back into this method with the flag now true, so it only gets a stub.
        /// Example: expanding a plant with two divisions and one workshop adds three tree nodes,
        /// each holding a single "stub" child. Workshop servers, online devices and points are
        /// added without recursion, so they get no stub and stay leaves.
        /// </summary>
        private void CreateSubNodesTree(TreeNode parentNode)
        {
            MainForm.UseWaitCursorForLongOperation();
            if (m_CreateSubNodesTreeStub == true)
            {
                // The literal text "stub" is the marker that AddNodeToTree and
                // dbTreeControlBeforeExpand look for when there is exactly one child.
                TreeNode node = parentNode.Nodes.Add("stub");
                return;
            }
            // Set before the loops so every recursive call below takes the stub branch instead of
            // loading deeper levels.
            m_CreateSubNodesTreeStub = true;

            StructNode structNode = parentNode.Tag as StructNode;
            if (structNode is DatabaseNode)
            {
                DatabaseNode dbNode = (DatabaseNode)structNode;
                // The model collections are indexed from 1 to Count, not from 0.
                for (int i = 1; i <= dbNode.Organizations.Count; i++)
                {
                    CreateSubNodesTree(AddNodeToTree(parentNode, dbNode.Organizations[i]));
                }
            }
            else
            if (structNode is OrganizationNode)
            {
                OrganizationNode orgNode = (OrganizationNode)structNode;
                for (int i = 1; i <= orgNode.Plants.Count; i++)
                {
                    CreateSubNodesTree(AddNodeToTree(parentNode, orgNode.Plants[i]));
                }
            }
            else
            if (structNode is PlantNode)
            {
                PlantNode plantNode = (PlantNode)structNode;
                for (int i = 1; i <= plantNode.DivisionsAndWorkShops.Count; i++)
                {
                    CreateSubNodesTree(AddNodeToTree(parentNode, plantNode.DivisionsAndWorkShops[i]));
                }
            }
            else
            if (structNode is DivisionNode)
            {
                DivisionNode divNode = (DivisionNode)structNode;
                for (int i = 1; i <= divNode.DivisionsAndWorkShops.Count; i++)
                {
                    CreateSubNodesTree(AddNodeToTree(parentNode, divNode.DivisionsAndWorkShops[i]));
                }
            }
            else
            if (structNode is WorkShopNode)
            {
                WorkShopNode workShopNode = (WorkShopNode)structNode;
                for (int i = 1; i <= workShopNode.Machines.Count; i++)
                {
                    CreateSubNodesTree(AddNodeToTree(parentNode, workShopNode.Machines[i]));
                }
                // The server is added after all machines, so it ends up as the last child;
                // AddNodeToTree keeps machines added later in front of it.
                if (workShopNode.WorkShopServer != null)
                {
                    AddNodeToTree(parentNode, workShopNode.WorkShopServer);
                }
            }
            else
            if (structNode is MachineNode)
            {
                MachineNode machNode = (MachineNode)structNode;
                for (int i = 1; i <= machNode.MachineElements.Count; i++)
                {
                    CreateSubNodesTree(AddNodeToTree(parentNode, machNode.MachineElements[i]));
                }
                // The online devices container appears only when it has devices; it gets a stub,
                // and its devices are loaded by the OnlineDevicesNode branch when it is expanded.
                if (machNode.OnlineDevices.Count > 0)
                {
                    CreateSubNodesTree(AddNodeToTree(parentNode, machNode.OnlineDevices));
                }
            }
            else
            if (structNode is WorkShopServerNode)
            {
                // ничего не делаем
            }
            else
            if (structNode is OnlineDevicesNode)
            {
                OnlineDevicesNode onDevsNode = (OnlineDevicesNode)structNode;
                for (int i = 1; i <= onDevsNode.Count; i++)
                {
                    AddNodeToTree(parentNode, onDevsNode[i]);
                }
            }
            else
            if (structNode is MachineElementNode)
            {
                MachineElementNode meNode = (MachineElementNode)structNode;
                // Points come from the element's model element and are added as leaves, without
                // stubs.
                PointsNode ps = meNode.ModelElement.Points;
                foreach (PointNode pNode in ps.PointNodes)
                {
                    AddNodeToTree(parentNode, pNode);
                }
            }
        }

        /// <summary>
        /// Appends a tree node for structNode under parentNode and returns it. A lone stub is
        /// removed first, so a node added under an unexpanded parent does not sit beside the
        /// placeholder. Name is set to the identifier string that DeleteStructNodeAndTreeNode
        /// parses back into a Guid and that Nodes.Find matches.
        /// </summary>
        private TreeNode AddNodeToTree(TreeNode parentNode, StructNode structNode)
        {

            if (parentNode.Nodes.Count == 1 && parentNode.Nodes[0].Text == "stub")
                parentNode.Nodes[0].Remove();
            TreeNode node;
            // Keeps a workshop server as the last child: with children [M1, M2, Server], a new
            // machine is inserted at index 3 - 1 = 2, giving [M1, M2, M3, Server].
            if (structNode is MachineNode &&
                parentNode.Nodes.Count > 0 &&
                parentNode.LastNode.Tag is WorkShopServerNode)
            {
                node = parentNode.Nodes.Insert(parentNode.Nodes.Count - 1, structNode.NodeName);
            }
            else
            {
                node = parentNode.Nodes.Add(structNode.NodeName);
            }
            
            // Points whose model point has no channels are drawn in gray; the selection handler
            // likewise shows no data pages for them.
            if ((structNode as PointNode) != null)
                node.ForeColor = (((PointNode)structNode).ModelPoint.Channels.Count > 0) ? SystemColors.WindowText : SystemColors.GrayText;

            node.Name = structNode.Identifier.ToString();
            node.Tag = structNode;
            node.ContextMenuStrip = cmnuTree;
            AssignStructNodeIconToTreeNode(structNode, node);
            return node;
        }

        /// <summary>
        /// Connects the context menu items to the main form's named commands, so each item runs the
        /// Execute handler and has its visibility and enabled state set by the Update handler. Must
        /// be undone by UnbindFromMainCommandController with the same names and handlers; BeginWork
        /// and TryEndWork keep the two calls paired.
        /// </summary>
        private void BindToMainCommandController()
        {
            m_MainCmdController.Commands["mnuEditCreate"].CommandInstances.Add(mnuCreate);
            BindToMainCommand("EditCreateCompany", mnuCreateOrganization, new Command.ExecuteHandler(CreateOrg_Execute), new Command.UpdateHandler(CreateOrg_Update));
            BindToMainCommand("EditCreatePlant", mnuCreatePlant, new Command.ExecuteHandler(CreatePlant_Execute), new Command.UpdateHandler(CreatePlant_Update));
            BindToMainCommand("EditCreateDivision", mnuCreateDivision, new Command.ExecuteHandler(CreateDivision_Execute), new Command.UpdateHandler(CreateDivision_Update));
            BindToMainCommand("EditCreateShop", mnuCreateWorkShop, new Command.ExecuteHandler(CreateWorkShop_Execute), new Command.UpdateHandler(CreateWorkShop_Update));
            BindToMainCommand("EditCreateAstdSrv", mnuCreateAstdServer, new Command.ExecuteHandler(CreateAstdSrv_Execute), new Command.UpdateHandler(CreateAstdSrv_Update));
            BindToMainCommand("EditCreateMachine", mnuCreateMachine, new Command.ExecuteHandler(CreateMachine_Execute), new Command.UpdateHandler(CreateMachine_Update));
            BindToMainCommand("EditMoveUp", mnuMoveUp, new Command.ExecuteHandler(MoveUp_Execute), new Command.UpdateHandler(MoveUp_Update));
            BindToMainCommand("EditMoveDown", mnuMoveDown, new Command.ExecuteHandler(MoveDown_Execute), new Command.UpdateHandler(MoveDown_Update));
            BindToMainCommand("EditRename", mnuRename, new Command.ExecuteHandler(Rename_Execute), new Command.UpdateHandler(Rename_Update));
            BindToMainCommand("EditDelete", mnuDelete, new Command.ExecuteHandler(Delete_Execute), new Command.UpdateHandler(Delete_Update));
            BindToMainCommand("EditCopy", mnuCopy, new Command.ExecuteHandler(Copy_Execute), new Command.UpdateHandler(Copy_Update));
            BindToMainCommand("EditPaste", mnuPaste, new Command.ExecuteHandler(Paste_Execute), new Command.UpdateHandler(Paste_Update));
            BindToMainCommand("EditStExport", mnuExport, new Command.ExecuteHandler(StructExport_Execute), new Command.UpdateHandler(StructExport_Update));
            BindToMainCommand("EditStImport", mnuImport, new Command.ExecuteHandler(StructImport_Execute), new Command.UpdateHandler(StructImport_Update));
        }

        /// <summary>
        /// Mirrors BindToMainCommandController item by item; it returns at once when there is no
        /// main command controller.
        /// </summary>
        private void UnbindFromMainCommandController()
        {
            if (m_MainCmdController == null)
                return;
            m_MainCmdController.Commands["mnuEditCreate"].CommandInstances.Remove(mnuCreate);
            UnbindFromMainCommand("EditCreateCompany", mnuCreateOrganization, new Command.ExecuteHandler(CreateOrg_Execute), new Command.UpdateHandler(CreateOrg_Update));
            UnbindFromMainCommand("EditCreatePlant", mnuCreatePlant, new Command.ExecuteHandler(CreatePlant_Execute), new Command.UpdateHandler(CreatePlant_Update));
            UnbindFromMainCommand("EditCreateDivision", mnuCreateDivision, new Command.ExecuteHandler(CreateDivision_Execute), new Command.UpdateHandler(CreateDivision_Update));
            UnbindFromMainCommand("EditCreateShop", mnuCreateWorkShop, new Command.ExecuteHandler(CreateWorkShop_Execute), new Command.UpdateHandler(CreateWorkShop_Update));
            UnbindFromMainCommand("EditCreateAstdSrv", mnuCreateAstdServer, new Command.ExecuteHandler(CreateAstdSrv_Execute), new Command.UpdateHandler(CreateAstdSrv_Update));
            UnbindFromMainCommand("EditCreateMachine", mnuCreateMachine, new Command.ExecuteHandler(CreateMachine_Execute), new Command.UpdateHandler(CreateMachine_Update));
            UnbindFromMainCommand("EditMoveUp", mnuMoveUp, new Command.ExecuteHandler(MoveUp_Execute), new Command.UpdateHandler(MoveUp_Update));
            UnbindFromMainCommand("EditMoveDown", mnuMoveDown, new Command.ExecuteHandler(MoveDown_Execute), new Command.UpdateHandler(MoveDown_Update));
            UnbindFromMainCommand("EditRename", mnuRename, new Command.ExecuteHandler(Rename_Execute), new Command.UpdateHandler(Rename_Update));
            UnbindFromMainCommand("EditDelete", mnuDelete, new Command.ExecuteHandler(Delete_Execute), new Command.UpdateHandler(Delete_Update));
            UnbindFromMainCommand("EditCopy", mnuCopy, new Command.ExecuteHandler(Copy_Execute), new Command.UpdateHandler(Copy_Update));
            UnbindFromMainCommand("EditPaste", mnuPaste, new Command.ExecuteHandler(Paste_Execute), new Command.UpdateHandler(Paste_Update));
            UnbindFromMainCommand("EditStExport", mnuExport, new Command.ExecuteHandler(StructExport_Execute), new Command.UpdateHandler(StructExport_Update));
            UnbindFromMainCommand("EditStImport", mnuImport, new Command.ExecuteHandler(StructImport_Execute), new Command.UpdateHandler(StructImport_Update));
        }

        /// <summary>
        /// Only organizations, plants, divisions, workshops and machines can be reordered, and only
        /// when the operable node has a previous sibling. A null CurrentDataObject matches none of
        /// the types, so the result is false.
        /// </summary>
        private bool CanMoveUpSelectedNode()
        {
            object curObj = CurrentDataObject;
            bool isValid = (curObj is OrganizationNode) ||
                           (curObj is PlantNode) ||
                           (curObj is DivisionNode) ||
                           (curObj is WorkShopNode) ||
                           (curObj is MachineNode);
            if (isValid == false)
                return false;
            return dbTreeControl.OperableNode.PrevNode != null;
        }

        /// <summary>
        /// Same rule as CanMoveUpSelectedNode, checked against the next sibling instead.
        /// </summary>
        private bool CanMoveDownSelectedNode()
        {
            object curObj = CurrentDataObject;
            bool isValid = (curObj is OrganizationNode) ||
                           (curObj is PlantNode) ||
                           (curObj is DivisionNode) ||
                           (curObj is WorkShopNode) ||
                           (curObj is MachineNode);
            if (isValid == false)
                return false;
            return dbTreeControl.OperableNode.NextNode != null;
        }

        /// <summary>
        /// Unlike rename, copy and move, deletion also covers workshop servers; the model still has
        /// the final say through IsCanDelete in Delete_Execute.
        /// </summary>
        private bool CanDeleteSelectedNode()
        {
            object curObj = CurrentDataObject;
            return (curObj is OrganizationNode) ||
                   (curObj is PlantNode) ||
                   (curObj is DivisionNode) ||
                   (curObj is WorkShopNode) ||
                   (curObj is MachineNode) ||
                   (curObj is WorkShopServerNode);
        }

        /// <summary>
        /// The same kinds are accepted by dbTreeControlBeforeLabelEdit, so the root, servers,
        /// machine elements, online devices and points cannot be renamed in place.
        /// </summary>
        private bool CanRenameSelectedNode()
        {
            object curObj = CurrentDataObject;
                return (curObj is OrganizationNode) ||
                   (curObj is PlantNode) ||
                   (curObj is DivisionNode) ||
                   (curObj is WorkShopNode) ||
                   (curObj is MachineNode);
        }

        private bool CanCopySelectedNode()
        {
            object curObj = CurrentDataObject;
            return (curObj is OrganizationNode) ||
                   (curObj is PlantNode) ||
                   (curObj is DivisionNode) ||
                   (curObj is WorkShopNode) ||
                   (curObj is MachineNode);
        }

        /// <summary>
        /// Parent/child rule shared by paste and drag-over: database takes organizations,
        /// organization takes plants, plant and division take divisions or workshops, workshop
        /// takes machines, anything else takes nothing. Example: a workshop dropped on a division
        /// gives true, the same workshop on an organization gives false.
        /// </summary>
        private static bool CanInsertNodeByObjectType(object obj,object parent)
        {
            if (parent is DatabaseNode)
                return obj is OrganizationNode;
            if (parent is OrganizationNode)
                return obj is PlantNode;
            if (parent is PlantNode)
                return obj is DivisionNode || obj is WorkShopNode;
            if (parent is DivisionNode)
                return obj is DivisionNode || obj is WorkShopNode;
            if (parent is WorkShopNode)
                return obj is MachineNode;
            return false;
        }

        /// <summary>
        /// The copied item is the TreeNode stored by Copy_Execute; its Tag is checked against the
        /// current node, so nothing can be pasted until something has been copied.
        /// </summary>
        private bool CanPasteToSelectedNode()
        {
            TreeNode node = MainForm.CopyPasteObject as TreeNode;
            if (node == null)
                return false;
            return CanInsertNodeByObjectType(node.Tag, CurrentDataObject);
        }

        void mnuCreate_DropDownOpening(object sender, EventArgs e)
        {
            // Resizes the Create submenu each time it opens, since Update handlers hide the items
            // that do not fit the current node kind.
            MenuTools.AdjustControlSize(mnuCreate.DropDown);
        }

        /// <summary>
        /// Adds a new organization under the selected database node and selects its tree node. The
        /// node is expanded before the model add so that lazy loading runs on the old child list;
        /// if it ran after the add, the loaded children would already include the new organization
        /// and AddNodeToTree would add it a second time. A VDException is reported and leaves the
        /// tree unchanged.
        /// </summary>
        private void CreateOrg_Execute(Command cmd)
        {
            OrganizationsNode orgsNode;
            Guid newOrgGuid;
            try
            {
                orgsNode = (CurrentDataObject as DatabaseNode).Organizations;
                MainForm.UseWaitCursorForLongOperation();
                dbTreeControl.SelectedNode.Expand();
                newOrgGuid = orgsNode.AddOrganization(new Organization());
            }
            catch (VDException e)
            {
                MainForm.TreatVDException(e);
                return;
            }
            dbTreeControl.SelectedNode = AddNodeToTree(dbTreeControl.SelectedNode, orgsNode[newOrgGuid]);
            // Import is turned off after an organization is created; Delete_Execute and
            // StructImport_Execute recompute the flag.
            m_CanImportDatabaseStructure = false;
        }
        private void CreateOrg_Update(Command cmd)
        {
            // Visibility follows the node kind, while enabling only requires the tree to have
            // focus; every create command uses this pattern.
            cmd.Visible = (CurrentDataObject is DatabaseNode);
            cmd.Enabled = dbTreeControl.Focused;
        }
        /// <summary>
        /// Same sequence as CreateOrg_Execute for a plant under the selected organization: expand
        /// first, add to the model, then add and select the tree node.
        /// </summary>
        private void CreatePlant_Execute(Command cmd)
        {
            PlantsNode plantsNode;
            Guid newPlantGuid;
            try
            {
                plantsNode = (CurrentDataObject as OrganizationNode).Plants;
                MainForm.UseWaitCursorForLongOperation();
                dbTreeControl.SelectedNode.Expand();
                newPlantGuid = plantsNode.AddPlant(new Plant());
            }
            catch (VDException e)
            {
                MainForm.TreatVDException(e);
                return;
            }
            dbTreeControl.SelectedNode = AddNodeToTree(dbTreeControl.SelectedNode, plantsNode[newPlantGuid]);
        }
        private void CreatePlant_Update(Command cmd)
        {
            cmd.Visible = (CurrentDataObject is OrganizationNode);
            cmd.Enabled = dbTreeControl.Focused;
        }
        /// <summary>
        /// The parent is either a plant or a division, the two kinds for which
        /// CreateDivision_Update makes the command visible; anything other than a plant is treated
        /// as a division.
        /// </summary>
        private void CreateDivision_Execute(Command cmd)
        {
            DivisionsAndWorkShopsNode divsNode;
            Guid newDivGuid;
            try
            {
                if (CurrentDataObject is PlantNode)
                {
                    divsNode = (CurrentDataObject as PlantNode).DivisionsAndWorkShops;
                }
                else
                {
                    divsNode = (CurrentDataObject as DivisionNode).DivisionsAndWorkShops;
                }
                MainForm.UseWaitCursorForLongOperation();
                dbTreeControl.SelectedNode.Expand();
                newDivGuid = divsNode.AddDivision(new Division());
            }
            catch (VDException e)
            {
                MainForm.TreatVDException(e);
                return;
            }
            dbTreeControl.SelectedNode = AddNodeToTree(dbTreeControl.SelectedNode, divsNode[newDivGuid]);
        }
        private void CreateDivision_Update(Command cmd)
        {
            cmd.Visible = (CurrentDataObject is PlantNode || CurrentDataObject is DivisionNode);
            cmd.Enabled = dbTreeControl.Focused;
        }
        /// <summary>
        /// Creates a workshop in the same mixed division/workshop collection that
        /// CreateDivision_Execute uses, so divisions and workshops share one ordering under their
        /// parent.
        /// </summary>
        private void CreateWorkShop_Execute(Command cmd)
        {
            DivisionsAndWorkShopsNode dAWSsNode;
            Guid newGuid;
            try
            {
                if (CurrentDataObject is PlantNode)
                {
                    dAWSsNode = (CurrentDataObject as PlantNode).DivisionsAndWorkShops;
                }
                else
                {
                    dAWSsNode = (CurrentDataObject as DivisionNode).DivisionsAndWorkShops;
                }
                MainForm.UseWaitCursorForLongOperation();
                dbTreeControl.SelectedNode.Expand();
                newGuid = dAWSsNode.AddWorkShop(new WorkShop());
            }
            catch (VDException e)
            {
                MainForm.TreatVDException(e);
                return;
            }
            dbTreeControl.SelectedNode = AddNodeToTree(dbTreeControl.SelectedNode, dAWSsNode[newGuid]);
        }
        private void CreateWorkShop_Update(Command cmd)
        {
            cmd.Visible = (CurrentDataObject is PlantNode || CurrentDataObject is DivisionNode);
            cmd.Enabled = dbTreeControl.Focused;
        }
        /// <summary>
        /// Asks for a machine model first and stops if the dialog is not confirmed; the new machine
        /// is created from the chosen model's identifier. After the tree node is added, the flag is
        /// set and CreateSubNodesTree gives the machine a stub, so its elements and online devices
        /// load when it is expanded.
        /// </summary>
        private void CreateMachine_Execute(Command cmd)
        {
            if (m_dlgCreateMachine.ShowDialog() != DialogResult.OK)
                return;
            Guid idModel = m_dlgCreateMachine.MachModelNode.MMProperties.Identifier;
            MachinesNode machsNode;
            Guid newGuid;
            try
            {
                machsNode = (CurrentDataObject as WorkShopNode).Machines;
                MainForm.UseWaitCursorForLongOperation();
                dbTreeControl.SelectedNode.Expand();
                newGuid = machsNode.AddMachine(new Machine(), idModel);
            }
            catch (VDException e)
            {
                MainForm.TreatVDException(e);
                return;
            }
            TreeNode node = AddNodeToTree(dbTreeControl.SelectedNode, machsNode[newGuid]);
            m_CreateSubNodesTreeStub = true;
            CreateSubNodesTree(node);
            if (node != null)
                dbTreeControl.SelectedNode = node;
        }
        private void CreateMachine_Update(Command cmd)
        {
            cmd.Visible = (CurrentDataObject is WorkShopNode);
            cmd.Enabled = dbTreeControl.Focused;
        }
        /// <summary>
        /// Lets the selected workshop create its own server and then appends the server's tree
        /// node, which AddNodeToTree places last among the workshop's children.
        /// </summary>
        private void CreateAstdSrv_Execute(Command cmd)
        {
            WorkShopNode workShopNode;
            try
            {
                workShopNode = CurrentDataObject as WorkShopNode;
                MainForm.UseWaitCursorForLongOperation();
                dbTreeControl.SelectedNode.Expand();
                workShopNode.CreateWSServer();
            }
            catch (VDException e)
            {
                MainForm.TreatVDException(e);
                return;
            }
            dbTreeControl.SelectedNode = AddNodeToTree(dbTreeControl.SelectedNode, workShopNode.WorkShopServer);
        }
        /// <summary>
        /// Shown only for a workshop that has no server yet, so a workshop gets at most one server
        /// through this command.
        /// </summary>
        private void CreateAstdSrv_Update(Command cmd)
        {
            bool enabled = (CurrentDataObject is WorkShopNode);
            WorkShopNode wsNode = CurrentDataObject as WorkShopNode;
            if (wsNode != null)
            {
                enabled = enabled && (wsNode.WorkShopServer == null);
            }
            cmd.Visible = enabled;
            cmd.Enabled = dbTreeControl.Focused;
        }
        /// <summary>
        /// Moves the operable node one place up, in the model and in the tree; a VDException is
        /// reported without further action.
        /// </summary>
        private void MoveUp_Execute(Command cmd)
        {
            try
            {
                SwapOrderSiblingNodes(dbTreeControl.OperableNode, dbTreeControl.OperableNode.PrevNode);
            }
            catch (VDException e)
            {
                MainForm.TreatVDException(e);
            }
        }
        private void MoveUp_Update(Command cmd)
        {
            cmd.Visible = true;
            cmd.Enabled = dbTreeControl.Focused && CanMoveUpSelectedNode();
        }
        /// <summary>
        /// Moves the operable node one place down through the same swap as MoveUp_Execute.
        /// </summary>
        private void MoveDown_Execute(Command cmd)
        {
            try
            {
                SwapOrderSiblingNodes(dbTreeControl.OperableNode, dbTreeControl.OperableNode.NextNode);
            }
            catch (VDException e)
            {
                MainForm.TreatVDException(e);
            }
        }
        private void MoveDown_Update(Command cmd)
        {
            cmd.Visible = true;
            cmd.Enabled = dbTreeControl.Focused && CanMoveDownSelectedNode();
        }
        /// <summary>
        /// Starts label editing on the selected node; dbTreeControlBeforeLabelEdit can still refuse
        /// it, and the new name is checked and stored by dbTreeControlSelectedNodeRenamed.
        /// </summary>
        private void Rename_Execute(Command cmd)
        {
            dbTreeControl.SelectedNode.BeginEdit();
        }
        private void Rename_Update(Command cmd)
        {
            cmd.Visible = true;
            cmd.Enabled = dbTreeControl.Focused && CanRenameSelectedNode();
        }
        /// <summary>
        /// Deletes the current node in three stages: the model's IsCanDelete may refuse with
        /// messages that are shown as information, then the user confirms, then the model and tree
        /// nodes are removed. The import flag is recomputed only after a successful delete.
        /// </summary>
        private void Delete_Execute(Command cmd)
        {
            StructNode node = (StructNode)CurrentDataObject;
            {
                string errorMessages;
                if (!node.IsCanDelete(out errorMessages))
                {
                    MessageBox.Show(
                    errorMessages,
                    ResourceLoaderStr.GetString("AskDeleteObjectCaption"),
                   MessageBoxButtons.OK,
                   MessageBoxIcon.Information);
                    return;
                }
            }
            if (!AskDeleteObject(dbTreeControl.SelectedNode.Text))
                return;
            MainForm.UseWaitCursorForLongOperation();
            try
            {
                DeleteStructNodeAndTreeNode(dbTreeControl.SelectedNode);
            }
            catch (VDException e)
            {
                MainForm.TreatVDException(e);
                return;
            }
            m_CanImportDatabaseStructure = StructExpImp.CanImportAllDatabaseStructure();
        }
        private void Delete_Update(Command cmd)
        {
            cmd.Visible = true;
            cmd.Enabled = dbTreeControl.Focused && CanDeleteSelectedNode();
        }
        /// <summary>
        /// Only a reference to the tree node is kept; the model copy is made at paste time from the
        /// node's identifier.
        /// </summary>
        private void Copy_Execute(Command cmd)
        {
            MainForm.CopyPasteObject = dbTreeControl.SelectedNode;
        }
        private void Copy_Update(Command cmd)
        {
            cmd.Visible = true;
            cmd.Enabled = dbTreeControl.Focused && CanCopySelectedNode();
        }
        /// <summary>
        /// Expands the target before copying, for the same reason as the create commands: the
        /// lazily loaded children must not already contain the new copy when its tree node is
        /// added.
        /// </summary>
        private void Paste_Execute(Command cmd)
        {
            TreeNode copynode = MainForm.CopyPasteObject as TreeNode;
            MainForm.UseWaitCursorForLongOperation();
            try
            {
                if (dbTreeControl.SelectedNode != null)
                    dbTreeControl.SelectedNode.Expand();
                CopyStructNodeToNewParent(copynode, dbTreeControl.SelectedNode);
            }
            catch (VDException e)
            {
                MainForm.TreatVDException(e);
            }

        }
        private void Paste_Update(Command cmd)
        {
            cmd.Visible = true;
            cmd.Enabled = dbTreeControl.Focused && CanPasteToSelectedNode();
        }
        /// <summary>
        /// Saves the open data page first and exports nothing if that save fails. The in-progress
        /// flag is set around the export and always reset in finally.
        /// </summary>
        private void StructExport_Execute(Command cmd)
        {
            if (!TrySaveDataPage(m_DataPages.SelectedTab))
                return;
            try
            {
                m_ServerOperationIsInProgress = true;
                StructExpImp.ExportStructureNode(CurrentDataObject as StructNode);
            }
            catch (VDException e)
            {
                MainForm.TreatVDException(e);
                return;
            }
            finally
            {
                m_ServerOperationIsInProgress = false;
            }
        }
        /// <summary>
        /// Enabled only on the database root, without the focus condition used by the tree editing
        /// commands.
        /// </summary>
        private void StructExport_Update(Command cmd)
        {
            cmd.Visible = true;
            cmd.Enabled = (CurrentDataObject is DatabaseNode);
        }
        /// <summary>
        /// After a successful import the whole model is rebuilt: the old controller is disposed
        /// with errors ignored, a new controller and a new machine dialog are created, the tree
        /// state is saved, and the tree is rebuilt and its state restored. Rebuilding is needed
        /// because every tree node's Tag refers to model objects of the old controller. A false
        /// result from ImportStructureForNode stops before any of this.
        /// </summary>
        private void StructImport_Execute(Command cmd)
        {
            if (!TrySaveDataPage(m_DataPages.SelectedTab))
                return;

            try
            {
                m_ServerOperationIsInProgress = true;
                if (!StructExpImp.ImportStructureForNode(CurrentDataObject as DatabaseNode))
                    return;
                m_CanImportDatabaseStructure = StructExpImp.CanImportAllDatabaseStructure();
                MainForm.UseWaitCursorForLongOperation();
                try
                {
                    if (m_StructCfgController != null)
                        m_StructCfgController.Dispose();
                }
                catch { }
                m_StructCfgController = new VDEStructureConfigController(
                    MainForm.CurConnectController, ClientMode.NewModes, CurrentStructure.AllCurrentStructure);
                // The dialog was built on the old controller, so it is replaced together with it.
                m_dlgCreateMachine.Dispose();
                m_dlgCreateMachine = new DlgCreateMachine(m_StructCfgController);
                dbTreeControl.SaveStateTo(ModeWindow1DB.CurrentDBUserSettings.DBTreeStatePlants);
                LoadDataBaseTree();
                LoadDBTreeStateLoadCurrentNode();
            }
            catch (VDException e)
            {
                MainForm.TreatVDException(e);
                return;
            }
            finally
            {
                m_ServerOperationIsInProgress = false;
            }
        }
        /// <summary>
        /// Disabled outside the database root and while an export or import runs; otherwise it
        /// follows the cached m_CanImportDatabaseStructure.
        /// </summary>
        private void StructImport_Update(Command cmd)
        {
            cmd.Visible = true;
            DatabaseNode dBNode = CurrentDataObject as DatabaseNode;
            if (dBNode == null || m_ServerOperationIsInProgress)
            {
                cmd.Enabled = false;
                return;
            }
            cmd.Enabled = m_CanImportDatabaseStructure;
        }

        /// <summary>
        /// Renames an organization unless a sibling other than itself already has the name;
        /// returning false lets the caller cancel the edit so the old label stays. The name is
        /// written into the properties object and then assigned back through
        /// OrganizationProperties.
        /// </summary>
        private bool RenameStructNode(OrganizationNode org, string name)
        {
            OrganizationsNode orgsNode = org.ParentDataBase.Organizations;
            Organization orgProps = org.OrganizationProperties;
            if (orgsNode.ContainsOrganizationName(name, orgProps.Identifier))
            {
                ShowRenamingWarnNameExists("Organization");
                return false;
            }
            MainForm.UseWaitCursorForLongOperation();
            orgProps.Name = name;
            org.OrganizationProperties = orgProps;
            return true;
        }

        /// <summary>
        /// Same check and assignment as the organization overload, using the plants of the parent
        /// organization.
        /// </summary>
        private bool RenameStructNode(PlantNode plant, string name)
        {
            PlantsNode parentNode = plant.ParentOrganization.Plants;
            Plant plantProps = plant.PlantProperties;
            if (parentNode.ContainsPlantName(name, plantProps.Identifier))
            {
                ShowRenamingWarnNameExists("Plant");
                return false;
            }
            MainForm.UseWaitCursorForLongOperation();
            plantProps.Name = name;
            plant.PlantProperties = plantProps;
            return true;
        }

        /// <summary>
        /// A division belongs either to a plant or to another division; with no parent division the
        /// plant's collection is checked. That collection also holds workshops, so a division
        /// cannot take the name of a sibling workshop either.
        /// </summary>
        private bool RenameStructNode(DivisionNode div, string name)
        {
            DivisionsAndWorkShopsNode parentNode = (div.ParentDivision == null) ?
                div.ParentPlant.DivisionsAndWorkShops :
                div.ParentDivision.DivisionsAndWorkShops;
            Division divProps = div.DivisionProperties;
            if (parentNode.ContainsName(name, divProps.Identifier))
            {
                ShowRenamingWarnNameExists("DivisionOrWorkshop");
                return false;
            }
            MainForm.UseWaitCursorForLongOperation();
            divProps.Name = name;
            div.DivisionProperties = divProps;
            return true;
        }

        /// <summary>
        /// Mirrors the division overload, but picks the plant collection when ParentPlant is set
        /// and the parent division's collection otherwise.
        /// </summary>
        private bool RenameStructNode(WorkShopNode shop, string name)
        {
            DivisionsAndWorkShopsNode parentNode = (shop.ParentPlant != null) ?
                shop.ParentPlant.DivisionsAndWorkShops :
                shop.ParentDivision.DivisionsAndWorkShops;
            WorkShop wShop = shop.WorkShopProperties;
            if (parentNode.ContainsName(name, wShop.Identifier))
            {
                ShowRenamingWarnNameExists("DivisionOrWorkshop");
                return false;
            }
            MainForm.UseWaitCursorForLongOperation();
            wShop.Name = name;
            shop.WorkShopProperties = wShop;
            return true;
        }

        /// <summary>
        /// Machine names only have to differ from other machines of the same workshop.
        /// </summary>
        private bool RenameStructNode(MachineNode mach, string name)
        {
            MachinesNode parentNode = mach.ParentWorkShop.Machines;
            Machine machProps = mach.MachineProperties;
            if (parentNode.ContainsMachineName(name, machProps.Identifier))
            {
                ShowRenamingWarnNameExists("Machine");
                return false;
            }
            MainForm.UseWaitCursorForLongOperation();
            machProps.Name = name;
            mach.MachineProperties = machProps;
            return true;
        }

        /// <summary>
        /// Removes node's model object through the collection of the parent tree node's Tag, then
        /// drops the copy reference if it points at the node or at any node found below it by Name,
        /// and finally removes the tree node. The identifier comes from node.Name, so node must be
        /// one created by AddNodeToTree or LoadDataBaseTree.
        /// </summary>
        private void DeleteStructNodeAndTreeNode(TreeNode node)
        {
            TreeNode parentNode = node.Parent;
            Guid ID = new Guid(node.Name);
            if (node.Tag is OrganizationNode)
            {
                (parentNode.Tag as DatabaseNode).Organizations.DeleteOrganization(ID);
            }
            else
            if (node.Tag is PlantNode)
            {
                (parentNode.Tag as OrganizationNode).Plants.DeletePlant(ID);
            }
            else
            if (node.Tag is DivisionNode)
            {
                // The parent of a division or workshop is either a plant or a division, and both
                // keep their children in a DivisionsAndWorkShops collection.
                if (parentNode.Tag is PlantNode)
                    (parentNode.Tag as PlantNode).DivisionsAndWorkShops.DeleteNode(ID);
                else
                    (parentNode.Tag as DivisionNode).DivisionsAndWorkShops.DeleteNode(ID);
            }
            else
            if (node.Tag is WorkShopNode)
            {
                if (parentNode.Tag is PlantNode)
                    (parentNode.Tag as PlantNode).DivisionsAndWorkShops.DeleteNode(ID);
                else
                    (parentNode.Tag as DivisionNode).DivisionsAndWorkShops.DeleteNode(ID);
            }
            else
            if (node.Tag is MachineNode)
            {
                (parentNode.Tag as WorkShopNode).Machines.DeleteMachine(ID);
            }
            else
            if (node.Tag is WorkShopServerNode)
            {
                (parentNode.Tag as WorkShopNode).DeleteWSServer();
            }
            // Nodes.Find searches descendants by Name, so a copied machine inside a deleted
            // workshop also clears the copy reference, which keeps paste from referring to a
            // removed node.
            TreeNode copynode = MainForm.CopyPasteObject as TreeNode;
            if (copynode != null)
            {
                if (node == copynode || node.Nodes.Find(copynode.Name, true).Length > 0)
                {
                    MainForm.CopyPasteObject = null;
                }
            }
            node.Remove();
        }

        /// <summary>
        /// Exchanges node1 with its neighbour node2, first in the model by identifier and offset,
        /// then in the tree. Example with siblings [A, B, C] and node1 = B: moving up, node2 = A,
        /// delta = -1, A is removed giving [B, C] and reinserted at B's old index 1 giving [B, A,
        /// C]; moving down, node2 = C, delta = +1, result [A, C, B].
        /// </summary>
        private void SwapOrderSiblingNodes(TreeNode node1, TreeNode node2)
        {
            Guid ID = new Guid(node1.Name);
            // +1 when node2 follows node1, -1 when it precedes it.
            int delta = node2 == node1.NextNode ? 1 : -1;
            if (node1.Tag is OrganizationNode)
            {
                (((OrganizationNode)node1.Tag).ParentDataBase.Organizations).MoveOrganization(ID, delta);
            }
            // Divisions and workshops share the DivisionOrWorkShopNode branch below because both
            // move within the same mixed collection.
            if (node1.Tag is PlantNode)
            {
                (((PlantNode)node1.Tag).ParentOrganization.Plants).MovePlant(ID, delta);
            }
            else if (node1.Tag is DivisionOrWorkShopNode)
            {
                DivisionOrWorkShopNode divOrShop = (DivisionOrWorkShopNode)node1.Tag;
                if (divOrShop.ParentPlant != null)
                    divOrShop.ParentPlant.DivisionsAndWorkShops.MoveNode(ID, delta);
                else
                    divOrShop.ParentDivision.DivisionsAndWorkShops.MoveNode(ID, delta);
            }
            else if (node1.Tag is MachineNode)
            {
                (((MachineNode)node1.Tag).ParentWorkShop.Machines).MoveMachine(ID, delta);
            }
            // Only node2 is taken out and put back at node1's index, so node1 keeps its tree node,
            // expansion and selection.
            int idx = node1.Index;
            node1.Parent.Nodes.Remove(node2);
            node1.Parent.Nodes.Insert(idx, node2);
        }

        /// <summary>
        /// Copies the model object behind copyNode into the collection of parentNode's Tag and adds
        /// a tree node for the returned new identifier. CreateSubNodesTree then only gives the copy
        /// a stub, since each fill leaves m_CreateSubNodesTreeStub true, so the copied subtree
        /// loads on expansion. A null node or a parent kind outside the listed ones does nothing.
        /// </summary>
        private void CopyStructNodeToNewParent(TreeNode copyNode, TreeNode parentNode)
        {
            if (copyNode == null || parentNode == null)
                return;
            object parentObj = parentNode.Tag;
            Guid copyNodeID = (copyNode.Tag as StructNode).Identifier;
            Guid newNodeID = Guid.Empty;
            if (parentObj is DatabaseNode)
            {
                OrganizationsNode orgsNode = (parentObj as DatabaseNode).Organizations;
                newNodeID = orgsNode.AddOrganizationAs(copyNodeID);
                CreateSubNodesTree(AddNodeToTree(parentNode, orgsNode[newNodeID]));
                return;
            }
            if (parentObj is OrganizationNode)
            {
                PlantsNode plantsNode = (parentObj as OrganizationNode).Plants;
                newNodeID = plantsNode.AddPlantAs(copyNodeID);
                CreateSubNodesTree(AddNodeToTree(parentNode, plantsNode[newNodeID]));
                return;
            }
            if (parentObj is PlantNode)
            {
                DivisionsAndWorkShopsNode dAWSsNode = (parentObj as PlantNode).DivisionsAndWorkShops;
                // Under a plant or division the copied object's kind picks the method; anything
                // not a division is copied as a workshop, which CanInsertNodeByObjectType makes
                // the only other allowed kind.
                if (copyNode.Tag is DivisionNode)
                {
                    newNodeID = dAWSsNode.AddDivisionAs(copyNodeID);
                }
                else
                {
                    newNodeID = dAWSsNode.AddWorkShopAs(copyNodeID);
                }
                CreateSubNodesTree(AddNodeToTree(parentNode, dAWSsNode[newNodeID]));
                return;
            }
            if (parentObj is DivisionNode)
            {
                DivisionsAndWorkShopsNode dAWSsNode = (parentObj as DivisionNode).DivisionsAndWorkShops;
                if (copyNode.Tag is DivisionNode)
                {
                    newNodeID = dAWSsNode.AddDivisionAs(copyNodeID);
                }
                else
                {
                    newNodeID = dAWSsNode.AddWorkShopAs(copyNodeID);
                }
                CreateSubNodesTree(AddNodeToTree(parentNode, dAWSsNode[newNodeID]));
                return;
            }
            // The new machine's tree node is placed in front of the workshop server, if there is
            // one, by AddNodeToTree.
            if (parentObj is WorkShopNode)
            {
                MachinesNode machsNode = (parentObj as WorkShopNode).Machines;
                newNodeID = machsNode.AddMachineAs(copyNodeID);
                CreateSubNodesTree(AddNodeToTree(parentNode, machsNode[newNodeID]));
                return;
            }
        }

        /// <summary>
        /// Builds the data pages for the newly selected node: PathToCurrentObject is taken from the
        /// model node's FullPath, a page type set is chosen by node kind and the current page is
        /// refreshed. Kinds with no set, such as the online devices container, get no pages.
        /// </summary>
        private void dbTreeControlLoadSelectedNodeData(object sender, TreeViewEventArgs e)
        {
            try
            {
                PathToCurrentObject = (e.Node.Tag as StructNode).FullPath;

                if (e.Node.Tag is DatabaseNode)
                {
                    CreateDataPageTabSet(sm_DBRootNodeDataPageTypes);
                }
                else if (e.Node.Tag is OrganizationNode)
                {
                    CreateDataPageTabSet(sm_OrganizationNodeDataPageTypes);
                }
                else if (e.Node.Tag is PlantNode)
                {
                    CreateDataPageTabSet(sm_PlantNodeDataPageTypes);
                }
                else if (e.Node.Tag is DivisionNode)
                {
                    CreateDataPageTabSet(sm_DivisionNodeDataPageTypes);
                }
                else if (e.Node.Tag is WorkShopNode)
                {
                    CreateDataPageTabSet(sm_WorkShopNodeDataPageTypes);
                }
                else if (e.Node.Tag is MachineNode)
                {
                    CreateDataPageTabSet(sm_MachineNodeDataPageTypes);
                }
                else if (e.Node.Tag is WorkShopServerNode)
                {
                    CreateDataPageTabSet(sm_WorkShopServerNodeDataPageTypes);
                }
                else if (e.Node.Tag is MachineElementNode)
                {
                    CreateDataPageTabSet(sm_MachineElementNodeDataPageTypes);
                }
                else if (e.Node.Tag is OnlineDeviceNode)
                {
                    CreateDataPageTabSet(sm_OnlineDeviceNodeDataPageTypes);
                }
                else if (e.Node.Tag is PointNode)
                {
                    PointNode pNode = e.Node.Tag as PointNode;
                    // Points without channels get no pages, matching the gray colour AddNodeToTree
                    // gives them.
                    CreateDataPageTabSet((pNode.ModelPoint.Channels.Count > 0) ? sm_PointNodeDataPageTypes : null);
                }
                else
                {
                    CreateDataPageTabSet(null);
                }
                RefreshDataOnCurrentPage();

                // Focus goes back to the tree when it can take it, since every tree editing
                // command is enabled only while dbTreeControl has focus.
                if (dbTreeControl.CanFocus)
                    dbTreeControl.Select();
            }
            catch (VDException er)
            {
                MainForm.TreatVDException(er);
            }
        }

        /// <summary>
        /// Keeps the selection on the current node when its open data page cannot be saved or
        /// saving throws, so unsaved edits are not lost by moving away.
        /// </summary>
        private void dbTreeControlBeforeExitSelectedNode(object sender, TreeViewCancelEventArgs e)
        {
            try
            {
                e.Cancel = !TrySaveDataPage(m_DataPages.SelectedTab);
            }
            catch (VDException er)
            {
                e.Cancel = true;
                MainForm.TreatVDException(er);
            }
        }

        /// <summary>
        /// Blocks label editing for kinds that have no RenameStructNode overload.
        /// </summary>
        private void dbTreeControlBeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (!CanRenameSelectedNode())
                e.CancelEdit = true;
        }

        /// <summary>
        /// Sends the new label to the RenameStructNode overload for the node kind; a refused name
        /// or a VDException cancels the edit, so the tree label reverts. Only after a successful
        /// rename is the open data page told the new name and the path reread from the model node.
        /// </summary>
        private void dbTreeControlSelectedNodeRenamed(object sender, NodeLabelEditEventArgs e)
        {
            try
            {
                if (e.Node.Tag is OrganizationNode)
                {
                    e.CancelEdit = !RenameStructNode(e.Node.Tag as OrganizationNode, e.Label);
                }
                else if (e.Node.Tag is PlantNode)
                {
                    e.CancelEdit = !RenameStructNode(e.Node.Tag as PlantNode, e.Label);
                }
                else if (e.Node.Tag is DivisionNode)
                {
                    e.CancelEdit = !RenameStructNode(e.Node.Tag as DivisionNode, e.Label);
                }
                else if (e.Node.Tag is WorkShopNode)
                {
                    e.CancelEdit = !RenameStructNode(e.Node.Tag as WorkShopNode, e.Label);
                }
                else if (e.Node.Tag is MachineNode)
                {
                    e.CancelEdit = !RenameStructNode(e.Node.Tag as MachineNode, e.Label);
                }

                if (e.CancelEdit)
                    return;
            }
            catch (VDException er)
            {
                MainForm.TreatVDException(er);
                e.CancelEdit = true;
                return;
            }

            DataPage curDP = m_DataPages.SelectedTab.Tag as DataPage;
            if (curDP != null)
                curDP.ObjectRenamed(e.Label);

            PathToCurrentObject = (e.Node.Tag as StructNode).FullPath;
        }

        /// <summary>
        /// Before a drag starts, the open data page is saved and closed, unless it is the workshop
        /// routes page; if saving fails, no drag starts. Only the left button starts a drag,
        /// offering both move and copy.
        /// </summary>
        private void dbTreeControlItemDrag(object sender, ItemDragEventArgs e)
        {
            DataPage page = null;
            if (m_DataPages.SelectedTab != null)
                page = m_DataPages.SelectedTab.Tag as DataPage;

            if (!(page is DPWorkshopRoutes) && !SaveAndQuitDatapage(m_DataPages.SelectedTab))
                return;
            if (e.Button == MouseButtons.Left)
            {
                DoDragDrop(e.Item, DragDropEffects.Move | DragDropEffects.Copy);
            }
        }

        /// <summary>
        /// Checks the node under the cursor against CanInsertNodeByObjectType. A valid target is
        /// expanded, so its children are loaded before anything is dropped on it. Shift alone gives
        /// a move; any other key state, including Shift with Ctrl, gives a copy. With no node under
        /// the cursor the effect is left as it was.
        /// </summary>
        private void dbTreeControlDragOver(object sender, DragEventArgs e)
        {
            Point pnt = dbTreeControl.PointToClient(new Point(e.X, e.Y));
            TreeNode nodeKeyOver = dbTreeControl.GetNodeAt(pnt);
            if (nodeKeyOver == null)
                return;
            TreeNode node = (TreeNode)e.Data.GetData(typeof(TreeNode));
            if (node == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            if (CanInsertNodeByObjectType(node.Tag, nodeKeyOver.Tag))
            {
                nodeKeyOver.Expand();
                e.Effect = ModifierKeys == Keys.Shift ? DragDropEffects.Move : DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void dbTreeControlDragDrop(object sender, DragEventArgs e)
        {
            Point pnt = dbTreeControl.PointToClient(new Point(e.X, e.Y));
            TreeNode nodeKeyOver = dbTreeControl.GetNodeAt(pnt);
            // If the drop lands on empty space, nodeKeyOver is null and nothing is copied or
            // deleted.
            if (nodeKeyOver == null)
                return;
            // A move is done as a copy into the target followed by deleting the source, so the
            // moved item gets the identifier returned by the copy. Both steps share one try, so if
            // the copy throws, the source is not deleted.
            TreeNode copynode = (TreeNode)e.Data.GetData(typeof(TreeNode));
            MainForm.UseWaitCursorForLongOperation();
            try
            {
                CopyStructNodeToNewParent(copynode, nodeKeyOver);
                if (e.Effect == DragDropEffects.Move)
                    DeleteStructNodeAndTreeNode(copynode);
            }
            catch (VDException er)
            {
                MainForm.TreatVDException(er);
            }
        }

        /// <summary>
        /// Replaces a stub with real children just before a node expands. Clearing the flag makes
        /// CreateSubNodesTree build one real level, each child with its own stub. Both the normal
        /// and the error paths end the update and restore owner-drawn text.
        /// </summary>
        private void dbTreeControlBeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (mc_LoadFullTree)
                return;

            if (e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Text == "stub")
            {
                try
                {
                    dbTreeControl.DrawMode = TreeViewDrawMode.Normal;
                    dbTreeControl.BeginUpdate();
                    e.Node.Nodes.Clear();
                    m_CreateSubNodesTreeStub = false;
                    CreateSubNodesTree(e.Node);
                    dbTreeControl.EndUpdate();
                    dbTreeControl.DrawMode = TreeViewDrawMode.OwnerDrawText;
                }
                catch (VDException er)
                {
                    dbTreeControl.EndUpdate();
                    dbTreeControl.DrawMode = TreeViewDrawMode.OwnerDrawText;
                    MainForm.TreatVDException(er);
                }
            }
        }

        /// <summary>
        /// Replaces the designer's default menu texts with localized strings and assigns the menu
        /// images; the Create items take their images from node icons converted to bitmaps.
        /// </summary>
        protected override void LocalizeAndLoadImages()
        {
            mnuCreate.Text = ResourceLoaderStr.GetString("mnuEditCreateText");         
            mnuCreateOrganization.Text = ResourceLoaderStr.GetString("mnuEditCreateCompanyText");
            mnuCreatePlant.Text = ResourceLoaderStr.GetString("mnuEditCreatePlantText");
            mnuCreateDivision.Text = ResourceLoaderStr.GetString("mnuEditCreateDivisionText");
            mnuCreateWorkShop.Text = ResourceLoaderStr.GetString("mnuEditCreateShopText");
            mnuCreateAstdServer.Text = ResourceLoaderStr.GetString("mnuEditCreateAstdSrvText");
            mnuCreateMachine.Text = ResourceLoaderStr.GetString("mnuEditCreateMachineText");
            mnuMoveUp.Text = ResourceLoaderStr.GetString("mnuEditMoveUpText");
            mnuMoveDown.Text = ResourceLoaderStr.GetString("mnuEditMoveDownText");
            mnuRename.Text = ResourceLoaderStr.GetString("mnuEditRenameText");
            mnuDelete.Text = ResourceLoaderStr.GetString("mnuEditDeleteText");
            mnuCopy.Text = ResourceLoaderStr.GetString("mnuEditCopyText");
            mnuPaste.Text = ResourceLoaderStr.GetString("mnuEditPasteText");
            mnuExport.Text = ResourceLoaderStr.GetString("mnuEditStExportText");
            mnuImport.Text = ResourceLoaderStr.GetString("mnuEditStImportText");

            mnuCopy.Image = (Image)ResourceLoaderGra.GetBitmap("Copy_16x16");
            mnuPaste.Image = (Image)ResourceLoaderGra.GetBitmap("Paste_16x16");
            mnuRename.Image = (Image)ResourceLoaderGra.GetBitmap("Rename");
            mnuDelete.Image = (Image)ResourceLoaderGra.GetBitmap("TreeEditDelete_16x16");
            mnuMoveDown.Image = (Image)ResourceLoaderGra.GetBitmap("TreeEditMoveDown_16x16");
            mnuMoveUp.Image = (Image)ResourceLoaderGra.GetBitmap("TreeEditMoveUp_16x16");
            mnuImport.Image = (Image)ResourceLoaderGra.GetBitmap("Import-Struct_16x16");
            mnuExport.Image = (Image)ResourceLoaderGra.GetBitmap("Export-Struct_16x16");
            mnuCreate.Image = (Image)ResourceLoaderGra.GetBitmap("TreeEditCreate_16x16");
            mnuCreateOrganization.Image = (Image)ResourceLoaderGra.GetIcon("Company").ToBitmap();
            mnuCreateDivision.Image = (Image)ResourceLoaderGra.GetIcon("Division").ToBitmap();
            mnuCreateMachine.Image = (Image)ResourceLoaderGra.GetIcon("Machine").ToBitmap();
            mnuCreatePlant.Image = (Image)ResourceLoaderGra.GetIcon("Plant").ToBitmap();
            mnuCreateWorkShop.Image = (Image)ResourceLoaderGra.GetIcon("Shop").ToBitmap();
            mnuCreateAstdServer.Image = (Image)ResourceLoaderGra.GetIcon("ShopServer").ToBitmap();

        }

        /// <summary>
        /// The tree's operable node, not necessarily its selected node, decides which object the
        /// commands act on; with no such node the result is null and every Can* check returns
        /// false.
        /// </summary>
        protected override object CurrentDataObject
        {
            get
            {
                TreeNode node = dbTreeControl.OperableNode;
                if (node == null)
                    return null;
                return node.Tag;
            }
        }

        /// <summary>
        /// Order matters: the controller is created before the dialog that takes it, commands are
        /// bound before the tree exists, and the import flag is cached before the tree is built.
        /// The tree is loaded with only the root and then the saved state is reapplied.
        /// </summary>
        public override void BeginWork()
        {
            m_StructCfgController = new VDEStructureConfigController(
                MainForm.CurConnectController, ClientMode.NewModes, CurrentStructure.AllCurrentStructure);
            m_dlgCreateMachine = new DlgCreateMachine(m_StructCfgController);
            BindToMainCommandController();
            UseMultiDatapageWork();
            m_CanImportDatabaseStructure = StructExpImp.CanImportAllDatabaseStructure();
            LoadDataBaseTree();
            LoadDBTreeStateLoadCurrentNode();
        }

        /// <summary>
        /// Returns false, changing nothing, when the tree refuses to close or the open data page
        /// cannot be saved. With noSave the page is not saved. On success the page is torn down in
        /// the reverse order of BeginWork: pages removed, tree state saved and nodes cleared, copy
        /// reference dropped since it points at a discarded tree node, dialog disposed, commands
        /// unbound and the controller disposed with errors ignored.
        /// </summary>
        public override bool TryEndWork(bool noSave)
        {
            if (!dbTreeControl.CanClose())
                return false;

            // Сохраняем название последней открытои вкладки
            if (m_DataPages != null && m_DataPages.TabPages.Count > 0 && m_DataPages.SelectedTab != null)
                Settings.Default.LastDataPage_ConfigPlants = m_DataPages.SelectedTab.Text;
            bool success = true;
            try
            {
                if (!noSave && m_DataPages != null && !SaveAndQuitDatapage(m_DataPages.SelectedTab))
                {
                    success = false;
                }
            }
            finally
            {
                if (success)
                {
                    PathToCurrentObject = "";
                    RemoveAllDataPages();
                    dbTreeControl.SaveStateTo(ModeWindow1DB.CurrentDBUserSettings.DBTreeStatePlants);
                    dbTreeControl.ClearNavigationHistory();
                    dbTreeControl.BeginUpdate();
                    dbTreeControl.Nodes.Clear();
                    dbTreeControl.EndUpdate();
                    MainForm.CopyPasteObject = null;
                    if (m_dlgCreateMachine != null)
                    {
                        m_dlgCreateMachine.Dispose();
                        m_dlgCreateMachine = null;
                    }
                    UnuseMultiDatapageWork();
                    UnbindFromMainCommandController();
                    try
                    {
                        if (m_StructCfgController != null)
                            m_StructCfgController.Dispose();
                    }
                    catch { }
                    m_StructCfgController = null;
                }
            }
            return success;
        }

        /// <summary>
        /// Exposes the tree to the main form's navigation through the base class.
        /// </summary>
        public override DBTreeControl NavigableTree { get { return dbTreeControl; } }

        /// <summary>
        /// Disposes the designer container, which owns the context menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer layout. LabelEdit and AllowDrop enable the rename and drag and drop handlers;
        /// the menu texts set here are overwritten in LocalizeAndLoadImages.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.dbTreeControl = new DBTreeControl();
            this.cmnuTree = new ContextMenuStrip(this.components);
            this.mnuCreate = new ToolStripMenuItem();
            this.mnuCreateOrganization = new ToolStripMenuItem();
            this.mnuCreatePlant = new ToolStripMenuItem();
            this.mnuCreateWorkShop = new ToolStripMenuItem();
            this.mnuCreateDivision = new ToolStripMenuItem();
            this.mnuCreateMachine = new ToolStripMenuItem();
            this.mnuCreateAstdServer = new ToolStripMenuItem();
            this.mnuLine1 = new ToolStripSeparator();
            this.mnuMoveUp = new ToolStripMenuItem();
            this.mnuMoveDown = new ToolStripMenuItem();
            this.mnuLine2 = new ToolStripSeparator();
            this.mnuRename = new ToolStripMenuItem();
            this.mnuDelete = new ToolStripMenuItem();
            this.mnuLine3 = new ToolStripSeparator();
            this.mnuCopy = new ToolStripMenuItem();
            this.mnuPaste = new ToolStripMenuItem();
            this.mnuLine4 = new ToolStripSeparator();
            this.mnuExport = new ToolStripMenuItem();
            this.mnuImport = new ToolStripMenuItem();
            this.cmnuTree.SuspendLayout();
            this.SuspendLayout();
            // 
            // dbTreeControl
            // 
            this.dbTreeControl.AllowDrop = true;
            this.dbTreeControl.CausesValidation = false;
            this.dbTreeControl.Dock = DockStyle.Fill;
            this.dbTreeControl.HideSelection = false;
            this.dbTreeControl.LabelEdit = true;
            this.dbTreeControl.Location = new System.Drawing.Point(0, 0);
            this.dbTreeControl.Name = "dbTreeControl";
            this.dbTreeControl.Size = new System.Drawing.Size(284, 376);
            this.dbTreeControl.TabIndex = 0;
            // 
            // cmnuTree
            // 
            this.cmnuTree.Items.AddRange(new ToolStripItem[] {
            this.mnuCreate,
            this.mnuLine1,
            this.mnuMoveUp,
            this.mnuMoveDown,
            this.mnuLine2,
            this.mnuRename,
            this.mnuDelete,
            this.mnuLine3,
            this.mnuCopy,
            this.mnuPaste,
            this.mnuLine4,
            this.mnuExport,
            this.mnuImport});
            this.cmnuTree.Name = "cmnuTree";
            this.cmnuTree.Size = new System.Drawing.Size(186, 248);
            // 
            // mnuCreate
            // 
            this.mnuCreate.DropDownItems.AddRange(new ToolStripItem[] {
            this.mnuCreateOrganization,
            this.mnuCreatePlant,
            this.mnuCreateWorkShop,
            this.mnuCreateDivision,
            this.mnuCreateMachine,
            this.mnuCreateAstdServer});
            this.mnuCreate.Name = "mnuCreate";
            this.mnuCreate.Size = new System.Drawing.Size(185, 22);
            this.mnuCreate.Text = "Создать";
            this.mnuCreate.DropDownOpening += (new EventHandler(this.mnuCreate_DropDownOpening));
            // 
            // mnuCreateOrganization
            // 
            this.mnuCreateOrganization.Name = "mnuCreateOrganization";
            this.mnuCreateOrganization.Size = new System.Drawing.Size(163, 22);
            this.mnuCreateOrganization.Text = "Организацию";
            // 
            // mnuCreatePlant
            // 
            this.mnuCreatePlant.Name = "mnuCreatePlant";
            this.mnuCreatePlant.Size = new System.Drawing.Size(163, 22);
            this.mnuCreatePlant.Text = "Предприятие";
            // 
            // mnuCreateWorkShop
            // 
            this.mnuCreateWorkShop.Name = "mnuCreateWorkShop";
            this.mnuCreateWorkShop.Size = new System.Drawing.Size(163, 22);
            this.mnuCreateWorkShop.Text = "Цех";
            // 
            // mnuCreateDivision
            // 
            this.mnuCreateDivision.Name = "mnuCreateDivision";
            this.mnuCreateDivision.Size = new System.Drawing.Size(163, 22);
            this.mnuCreateDivision.Text = "Подразделение";
            // 
            // mnuCreateMachine
            // 
            this.mnuCreateMachine.Name = "mnuCreateMachine";
            this.mnuCreateMachine.Size = new System.Drawing.Size(163, 22);
            this.mnuCreateMachine.Text = "Агрегат...";
            // 
            // mnuCreateAstdServer
            // 
            this.mnuCreateAstdServer.Name = "mnuCreateAstdServer";
            this.mnuCreateAstdServer.Size = new System.Drawing.Size(163, 22);
            this.mnuCreateAstdServer.Text = "Сервер цеха";
            // 
            // mnuLine1
            // 
            this.mnuLine1.Name = "mnuLine1";
            this.mnuLine1.Size = new System.Drawing.Size(182, 6);
            // 
            // mnuMoveUp
            // 
            this.mnuMoveUp.Name = "mnuMoveUp";
            this.mnuMoveUp.Size = new System.Drawing.Size(185, 22);
            this.mnuMoveUp.Text = "Переместить вверх";
            // 
            // mnuMoveDown
            // 
            this.mnuMoveDown.Name = "mnuMoveDown";
            this.mnuMoveDown.Size = new System.Drawing.Size(185, 22);
            this.mnuMoveDown.Text = "Переместить вниз";
            // 
            // mnuLine2
            // 
            this.mnuLine2.Name = "mnuLine2";
            this.mnuLine2.Size = new System.Drawing.Size(182, 6);
            // 
            // mnuRename
            // 
            this.mnuRename.Name = "mnuRename";
            this.mnuRename.Size = new System.Drawing.Size(185, 22);
            this.mnuRename.Text = "Переименовать";
            // 
            // mnuDelete
            // 
            this.mnuDelete.Name = "mnuDelete";
            this.mnuDelete.Size = new System.Drawing.Size(185, 22);
            this.mnuDelete.Text = "Удалить";
            // 
            // mnuLine3
            // 
            this.mnuLine3.Name = "mnuLine3";
            this.mnuLine3.Size = new System.Drawing.Size(182, 6);
            // 
            // mnuCopy
            // 
            this.mnuCopy.Name = "mnuCopy";
            this.mnuCopy.Size = new System.Drawing.Size(185, 22);
            this.mnuCopy.Text = "Копировать";
            // 
            // mnuPaste
            // 
            this.mnuPaste.Name = "mnuPaste";
            this.mnuPaste.Size = new System.Drawing.Size(185, 22);
            this.mnuPaste.Text = "Вставить";
            // 
            // mnuLine4
            // 
            this.mnuLine4.Name = "mnuLine4";
            this.mnuLine4.Size = new System.Drawing.Size(182, 6);
            // 
            // mnuExport
            // 
            this.mnuExport.Name = "mnuExport";
            this.mnuExport.Size = new System.Drawing.Size(185, 22);
            this.mnuExport.Text = "Экспортировать...";
            // 
            // mnuImport
            // 
            this.mnuImport.Name = "mnuImport";
            this.mnuImport.Size = new System.Drawing.Size(185, 22);
            this.mnuImport.Text = "Импортировать...";
            // 
            // StructPageConfigPlants
            // 
            this.Controls.Add(this.dbTreeControl);
            this.Name = "StructPageConfigPlants";
            this.cmnuTree.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Page type names for each node kind, used by dbTreeControlLoadSelectedNodeData;
        /// organizations, plants and divisions share a single properties page.
        /// </summary>
        private static readonly string[] sm_DBRootNodeDataPageTypes =
           new string[] { "DPDatabaseProp", "DPScheduledTasks", "DPDataSettings", "DPReferenceTables" };
        private static readonly string[] sm_OrganizationNodeDataPageTypes =
           new string[] { "DPSimpleStructNodeProp" };
        private static readonly string[] sm_PlantNodeDataPageTypes =
           new string[] { "DPSimpleStructNodeProp" };
        private static readonly string[] sm_DivisionNodeDataPageTypes =
           new string[] { "DPSimpleStructNodeProp" };
        /// <summary>
        /// Workshops add the routes page, the one page dbTreeControlItemDrag leaves open when a
        /// drag starts.
        /// </summary>
        private static readonly string[] sm_WorkShopNodeDataPageTypes =
           new string[] { "DPSimpleStructNodeProp", "DPWorkshopRoutes" };
        /// <summary>
        /// All machine pages except the properties page are passed through ReadOnlyDataPage.
        /// </summary>
        private static readonly string[] sm_MachineNodeDataPageTypes =
           new string[] { "DPMachineProp",
                          ReadOnlyDataPage("DPMachinePoints"),
                          ReadOnlyDataPage("DPMachineRotationFreq"),
                          ReadOnlyDataPage("DPMachineRegimeParams"),
                          ReadOnlyDataPage("DPMachineFormulas"),
                            };
        private static readonly string[] sm_WorkShopServerNodeDataPageTypes =
           new string[] { "DPWorkShopServerProp" };
        /// <summary>
        /// Of the machine element pages, only the binding frequencies page is passed through
        /// ReadOnlyDataPage.
        /// </summary>
        private static readonly string[] sm_MachineElementNodeDataPageTypes =
           new string[] { "DPMachineElementLnkProp",
                          "DPMachineElementPoints",
                          ReadOnlyDataPage("DPMachineElementBindingFreqs"),
           };
        private static readonly string[] sm_OnlineDeviceNodeDataPageTypes =
           new string[] { "DPOnlineDevProp" };
        /// <summary>
        /// Used only for points whose model point has at least one channel.
        /// </summary>
        private static readonly string[] sm_PointNodeDataPageTypes =
           new string[] { "DPMachinePointProp", "DPPointChannels", "DPPointControlParams" };
        #endregion
    }
}
