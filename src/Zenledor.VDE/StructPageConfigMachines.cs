/*
 * Shows machine models as a tree and keeps that tree in step with the data nodes behind it. The
 * tree has one root for the model collection, one node per model sorted by name, the model's
 * elements, and a single untagged group node that holds the model's online devices and always sits
 * last among the model's children. Create, duplicate, rename, delete and move commands first
 * change the data node stored in a tree node's Tag through its owning collection, then apply the
 * same change to the tree. BeginWork builds the controller, the add-element dialog and the tree,
 * and binds the commands. TryEndWork saves and then tears all of this down. Selecting a node
 * chooses its data page tabs, and leaving a node first saves the current page.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;
using Zenledor.DomainObjects;
using Zenledor.AstdGUITools;
using Zenledor.VDECommon;

namespace Zenledor.VDE
{
	/// <summary>
	/// Structure page for configuring machine models. Tree nodes carry their data node in Tag,
	/// except the device group nodes, whose Tag stays null; most type checks below rely on that
	/// difference.
	/// </summary>
	internal class StructPageConfigMachines : StructPage
	{
		/// <summary>
		/// Modal dialog for picking an element model. It is created in BeginWork around the current
		/// controller and recreated whenever the controller is replaced.
		/// </summary>
		private DlgAddElementToMachine m_dlgAddElement;
		/// <summary>
		/// Model collection loaded from the controller; its tree node is the single root,
		/// dbTreeControl.Nodes[0].
		/// </summary>
		private MachineModelsNode m_MachineModels;
		/// <summary>
		/// Set only while the add-element dialog is open, so that ElementSelected knows which model
		/// and tree node receive the new element.
		/// </summary>
		private MachineModelNode m_CurrentMachineModel;
		private TreeNode m_ModelTreeNode;
		private IContainer components;
		private DBTreeControl dbTreeControl;
		private ContextMenuStrip cmnuTree;
		private ToolStripMenuItem mnuAdd;
		private ToolStripSeparator mnuLine2;
		private ToolStripMenuItem mnuDuplicate;
		private ToolStripMenuItem mnuRename;
		private ToolStripMenuItem mnuDelete;
		private ToolStripSeparator mnuLine3;
		private ToolStripMenuItem mnuMoveUp;
		private ToolStripMenuItem mnuMoveDown;
		private ToolStripMenuItem mnuAddElement;
		private ToolStripSeparator mnuLine11;
		private ToolStripSeparator mnuLine4;
		private ToolStripMenuItem mnuAddDevice2160;
		private ToolStripMenuItem mnuAddDevice2060;
		private ToolStripMenuItem mnuAddDevice3168;
		private ToolStripMenuItem mnuAddStatDevice;
		private ToolStripMenuItem mnuCreateModel;
		private ToolStripSeparator mnuLine1;
		private ToolStripMenuItem mnuExport;
		private ToolStripMenuItem mnuImport;
		private ToolStripMenuItem mnuExportAll;

		private ToolStripMenuItem mnuAddDeviceMV03M;

		public StructPageConfigMachines()
		{
			InitializeComponent();

			dbTreeControl.LoadSelectedNodeData += dbTreeControlLoadSelectedNodeDataEventHandler;
			dbTreeControl.BeforeExitSelectedNode += dbTreeControlBeforeExitSelectedNodeEventHandler;
			dbTreeControl.BeforeLabelEdit += dbTreeControlBeforeLabelEdit;
			dbTreeControl.SelectedNodeRenamed += dbTreeControlSelectedNodeRenamed;
		}

		/// <summary>
		/// Data page types shown for a model node; the page is chosen in
		/// dbTreeControlLoadSelectedNodeDataEventHandler by the type of the node's Tag.
		/// </summary>
		private static readonly string[] sm_MachineModelDataPageTypes = {
			"DPMachineModelProp",
			"DPMachineRotationFreq",
			"DPMachineRegimeParams",
			"DPMachineFormulas",
			"DPMachineFamilies",
			"DPMachinePoints" };

		private static readonly string[] sm_MachineElementDataPageTypes = {
			"DPMachineElementProp",
			"DPMachineElementBindingFreqs",
			"DPMachineElementPoints" };

		private static readonly string[] sm_OnlineDeviceDataPageTypes = {
			"DPOnlineDevProp" };

		/// <summary>
		/// Finds the device type of the first device under the selected model, so that the
		/// create-device commands can restrict a model to one device type. This works when the
		/// selection is the device group node or a model whose last child is that group; in every
		/// other case, including a model with no devices yet, it returns Unknown.
		/// </summary>
		private DataSourceTypes GetSelectedMachineModelFirstDeviceType()
		{
			TreeNode machineModelNode = dbTreeControl.SelectedNode;
			if (machineModelNode == null) return DataSourceTypes.Unknown;

			TreeNode devicesNode = null;
			// A null Tag marks the device group node itself; otherwise the group can only be the
			// model's last child.
			if (machineModelNode.Tag == null) devicesNode = machineModelNode;
			else if (machineModelNode.Nodes.Count > 0 && machineModelNode.LastNode.Tag == null) devicesNode = machineModelNode.LastNode;
			if (devicesNode == null) return DataSourceTypes.Unknown;

			// The group is only created together with its first device and is removed with its
			// last one, so FirstNode is expected to exist here.
			ModelOnlineDeviceNode firstDeviceNode = (ModelOnlineDeviceNode)devicesNode.FirstNode.Tag;
			return firstDeviceNode.DevModelProperties.DeviceType;
		}

		/// <summary>
		/// Rebuilds the whole tree from a fresh model list, between BeginUpdate and EndUpdate, so
		/// that the control repaints once.
		/// </summary>
		private void ReloadMachinesTree()
		{
			dbTreeControl.BeginUpdate();
			dbTreeControl.Nodes.Clear();

			m_MachineModels = m_StructCfgController.GetMachineModelsList();
			TreeNode machModelsNode = AddMachineModelsNode(m_MachineModels);
			foreach (KeyValuePair<Guid, MachineModelNode> machModelsKVPair in m_MachineModels)
			{
				MachineModelNode machModelNode = machModelsKVPair.Value;
				TreeNode machModelTreeNode = AddMachineModelNodeToTree(machModelsNode, machModelNode);
				// The element and device collections are indexed here by position starting at 1,
				// not by Guid.
				for (int elInd = 1; elInd <= machModelNode.Elements.Count; elInd++)
				{
					AddMachineElementNodeToTree(machModelTreeNode, machModelNode.Elements[elInd]);
				}
				for (int devInd = 1; devInd <= machModelNode.ModelOnlineDevices.Count; devInd++)
				{
					AddDeviceNodeToTree(machModelTreeNode, machModelNode.ModelOnlineDevices[devInd]);
				}
			}
			
			dbTreeControl.EndUpdate();
		}

		/// <summary>
		/// Adds the single root node for the model collection. It has no context menu, so commands
		/// on the root come only from the main command bindings.
		/// </summary>
		private TreeNode AddMachineModelsNode(MachineModelsNode machineModelsNode)
		{
			TreeNode modelsTreeNode = dbTreeControl.Nodes.Add(machineModelsNode.NodeName);
			modelsTreeNode.ContextMenuStrip = null;
			modelsTreeNode.Tag = machineModelsNode;
			modelsTreeNode.Name = machineModelsNode.Identifier.ToString();
			AssignStructNodeIconToTreeNode(machineModelsNode, modelsTreeNode);
			return modelsTreeNode;
		}

		/// <summary>
		/// Inserts a model node in name order by scanning the children linearly. With existing
		/// names "A" and "C", "B" stops at index 1. An equal name does not stop the scan, so it
		/// goes after its twin. String.Compare here uses the current culture.
		/// </summary>
		private TreeNode AddMachineModelNodeToTree(TreeNode rootNode, MachineModelNode machNode)
		{
			if (machNode == null) return null;

			MachineModel machProp = machNode.MMProperties;

			int ind = 0;
			for (; ind < rootNode.Nodes.Count; ind++)
			{
				MachineModelNode deviceNode = rootNode.Nodes[ind].Tag as MachineModelNode;
				if (String.Compare(machProp.Name, deviceNode.MMProperties.Name) < 0) break;
			}
			TreeNode MachNodeNum = rootNode.Nodes.Insert(ind, machProp.Name);
			MachNodeNum.ContextMenuStrip = cmnuTree;
			MachNodeNum.Tag = machNode;
			// Node names hold the data identifier as text; SwapSiblingNodes parses them back into
			// a Guid.
			MachNodeNum.Name = machProp.Identifier.ToString();
			AssignStructNodeIconToTreeNode(machNode, MachNodeNum);
			return MachNodeNum;
		}

		/// <summary>
		/// Adds an element under a model and keeps the device group last. If the last child is the
		/// untagged group, the element is inserted just before it; otherwise it is appended. This
		/// lets elements and devices be added in any order.
		/// </summary>
		private TreeNode AddMachineElementNodeToTree(TreeNode parent, MachineModelElementNode elNode)
		{
			if (parent == null || elNode == null) return null;

			MachineModelElement elProperties = elNode.MMEProperties;

			TreeNode modelMachElem;
			if (parent.Nodes.Count > 0 && parent.LastNode.Tag == null) modelMachElem = parent.Nodes.Insert(parent.Nodes.Count - 1, elProperties.Name);
			else modelMachElem = parent.Nodes.Add(elProperties.Name);
			modelMachElem.ContextMenuStrip = cmnuTree;
			modelMachElem.Tag = elNode;
			modelMachElem.Name = elProperties.Identifier.ToString();
			AssignStructNodeIconToTreeNode(elNode, modelMachElem);
			return modelMachElem;
		}

		/// <summary>
		/// Adds a device under the model's device group. The existing group is reused when it is
		/// the last child; otherwise the group is created and appended first. The group node gets
		/// no context menu or Tag, and its name and icon come from the model's device collection.
		/// </summary>
		private TreeNode AddDeviceNodeToTree(TreeNode parent, ModelOnlineDeviceNode devNode)
		{
			if (parent == null || devNode == null) return null;

			OnlineDeviceProperties devProperties = devNode.DevModelProperties;

			TreeNode devicesTreeNode;
			if (parent.Nodes.Count > 0 && parent.LastNode.Tag == null) devicesTreeNode = parent.LastNode;
			else
			{
				ModelOnlineDevicesNode thisSensorsNode = (parent.Tag as MachineModelNode).ModelOnlineDevices;
				devicesTreeNode = parent.Nodes.Add(thisSensorsNode.NodeName);
				devicesTreeNode.Name = thisSensorsNode.Identifier.ToString();
				AssignStructNodeIconToTreeNode(thisSensorsNode, devicesTreeNode);
			}

			TreeNode modelOnlineDevNode = devicesTreeNode.Nodes.Add(devProperties.Name);
			modelOnlineDevNode.ContextMenuStrip = cmnuTree;
			modelOnlineDevNode.Tag = devNode;
			modelOnlineDevNode.Name = devProperties.Identifier.ToString();
			AssignStructNodeIconToTreeNode(devNode, modelOnlineDevNode);
			return modelOnlineDevNode;
		}
		
		private bool SelectedIsMachineModels()
		{
			return CurrentDataObject is MachineModelsNode;
		}

		private bool SelectedIsMachineModel()
		{
			return CurrentDataObject is MachineModelNode;

		}

		private bool SelectedIsMachineElement()
		{
			return CurrentDataObject is MachineModelElementNode;

		}

		private bool SelectedIsDevice()
		{
			return CurrentDataObject is ModelOnlineDeviceNode;
		}

		/// <summary>
		/// Only device group nodes have a null Tag (the root is tagged), so this is true exactly
		/// when a group node is selected.
		/// </summary>
		private bool SelectedIsDevicesNode()
		{
			return dbTreeControl.SelectedNode != null && dbTreeControl.SelectedNode.Tag == null;
		}


		/// <summary>
		/// Only elements and devices can move. An element's previous sibling is another element,
		/// and a device's siblings are all devices inside the group.
		/// </summary>
		private bool SelectedCanBeMovedUp()
		{
			TreeNode selectedTreeNode = dbTreeControl.OperableNode;
			if (selectedTreeNode == null) return false;
			return (selectedTreeNode.PrevNode != null && (SelectedIsMachineElement() || SelectedIsDevice()));
		}

		private bool SelectedCanBeMovedDown()
		{
			TreeNode selectedTreeNode = dbTreeControl.OperableNode;
			if (selectedTreeNode == null) return false;
			// The Tag check stops the last element from moving below the device group node, which
			// sits next to it among the model's children.
			return (selectedTreeNode.NextNode != null && selectedTreeNode.NextNode.Tag != null
				&& (SelectedIsMachineElement() || SelectedIsDevice()));
		}

		/// <summary>
		/// Counts the model's elements without its device group node. For example, 64 elements plus
		/// the group make 65 children, which gives a count of 64, so the add-element command is
		/// disabled.
		/// </summary>
		private bool CurrentMachineElementCountIsMax()
		{
			if (!SelectedIsMachineModel()) return false;
			
			TreeNode treeNode = dbTreeControl.OperableNode;
			int elementCount = treeNode.Nodes.Count;
			if (elementCount > 0 && treeNode.LastNode.Tag == null) elementCount--;
			return (elementCount == 64);
		}

		/// <summary>
		/// Decides whether the device group of the selected model or group node is full. For a
		/// known type the limit is the smaller of that type's per-machine maximum and 48; for
		/// example, a maximum of 8 disables the command at 8 devices.
		/// </summary>
		private bool CurrentMachineDeviceCountIsMax(DataSourceTypes DeviceType)
		{
			TreeNode devicesNode = null;
			if (SelectedIsMachineModel()) devicesNode = dbTreeControl.OperableNode.LastNode;
			else if (SelectedIsDevicesNode()) devicesNode = dbTreeControl.OperableNode;
			if (devicesNode == null) return false;
			// A tagged last child means the model has no device group yet, so no devices exist and
			// the limit cannot have been reached.
			if (devicesNode.Tag != null) return false;

			if (DeviceType.Equals(DataSourceTypes.Unknown)) return (devicesNode.Nodes.Count.Equals(48u));
			uint maxDeviceCountForMachine = DevicesCapabilitiesAll.Get(DeviceType).MaxDevicesPerMachine;
			return (devicesNode.Nodes.Count >= Math.Min(maxDeviceCountForMachine, 48u));
		}

		/// <summary>
		/// Creates a device of the given type in the data first, then mirrors it in the tree and
		/// selects it. If the group node is the target, it climbs to the model, because
		/// AddDeviceNodeToTree expects the model's tree node. When creation throws, the error is
		/// reported and the tree stays unchanged.
		/// </summary>
		private void AuxCreateDeviceByType(DataSourceTypes devType)
		{
			TreeNode machineModelNode = dbTreeControl.OperableNode;
			if (machineModelNode.Tag == null) machineModelNode = machineModelNode.Parent;
			
			MachineModelNode modelNode = machineModelNode.Tag as MachineModelNode;
			Guid newDeviceId;
			try
			{
				MainForm.UseWaitCursorForLongOperation();
				newDeviceId = modelNode.ModelOnlineDevices.AddModelOnlineDevice(devType);
			}
			catch (VDException deviceCreateEx)
			{
				MainForm.TreatVDException(deviceCreateEx);
				return;
			}

			TreeNode newDeviceTreeNode = AddDeviceNodeToTree(machineModelNode, modelNode.ModelOnlineDevices[newDeviceId]);
			if (newDeviceTreeNode != null) dbTreeControl.SelectedNode = newDeviceTreeNode;
		}

		/// <summary>
		/// Connects each main command name to its context menu item and to its execute and update
		/// handlers. UnbindFromMainCommandController must list the same tuples so that TryEndWork
		/// removes every binding.
		/// </summary>
		private void BindToMainCommandController()
		{
			BindToMainCommand("EditCreateMachineModel", mnuCreateModel, EditCreateModel_Execute, EditCreateModel_Update);
			BindToMainCommand("EditCreateMachineElement", mnuAddElement, EditCreateElement_Execute, EditCreateElement_Update);
			BindToMainCommand("EditCreate2060", mnuAddDevice2060, EditCreateDevice2060_Execute, EditCreateDevice2060_Update);
			BindToMainCommand("EditCreate2160", mnuAddDevice2160, EditCreateDevice2160_Execute, EditCreateDevice2160_Update);
			BindToMainCommand("EditCreate3168", mnuAddDevice3168, EditCreateDevice3168_Execute, EditCreateDevice3168_Update);
			BindToMainCommand("EditCreateMV03M", mnuAddDeviceMV03M, EditCreateDeviceMV03M_Execute, EditCreateDeviceMV03M_Update);
			BindToMainCommand("EditCreateStatDev", mnuAddStatDevice, EditCreateDeviceStat_Execute, EditCreateDeviceStat_Update);
			BindToMainCommand("EditDuplicate", mnuDuplicate, EditDuplicate_Execute, EditDuplicate_Update);
			BindToMainCommand("EditRename", mnuRename, EditRename_Execute, EditRename_Update);
			BindToMainCommand("EditDelete", mnuDelete, EditDelete_Execute, EditDelete_Update);
			BindToMainCommand("EditMoveUp", mnuMoveUp, EditMoveUp_Execute, EditMoveUp_Update);
			BindToMainCommand("EditMoveDown", mnuMoveDown, EditMoveDown_Execute, EditMoveDown_Update);
			BindToMainCommand("EditStExport", mnuExport, EditStExport_Execute, EditStExport_Update);
			BindToMainCommand("EditStExportAll", mnuExportAll, EditStExportAll_Execute, EditStExportAll_Update);
			BindToMainCommand("EditStImport", mnuImport, EditStImport_Execute, EditStImport_Update);
		}

		private void UnbindFromMainCommandController()
		{
			UnbindFromMainCommand("EditCreateMachineModel", mnuCreateModel, EditCreateModel_Execute, EditCreateModel_Update);
			UnbindFromMainCommand("EditCreateMachineElement", mnuAddElement, EditCreateElement_Execute, EditCreateElement_Update);
			UnbindFromMainCommand("EditCreate2060", mnuAddDevice2060, EditCreateDevice2060_Execute, EditCreateDevice2060_Update);
			UnbindFromMainCommand("EditCreate2160", mnuAddDevice2160, EditCreateDevice2160_Execute, EditCreateDevice2160_Update);
			UnbindFromMainCommand("EditCreate3168", mnuAddDevice3168, EditCreateDevice3168_Execute, EditCreateDevice3168_Update);
			UnbindFromMainCommand("EditCreateMV03M", mnuAddDeviceMV03M, EditCreateDeviceMV03M_Execute, EditCreateDeviceMV03M_Update);
			UnbindFromMainCommand("EditCreateStatDev", mnuAddStatDevice, EditCreateDeviceStat_Execute, EditCreateDeviceStat_Update);
			UnbindFromMainCommand("EditDuplicate", mnuDuplicate, EditDuplicate_Execute, EditDuplicate_Update);
			UnbindFromMainCommand("EditRename", mnuRename, EditRename_Execute, EditRename_Update);
			UnbindFromMainCommand("EditDelete", mnuDelete, EditDelete_Execute, EditDelete_Update);
			UnbindFromMainCommand("EditMoveUp", mnuMoveUp, EditMoveUp_Execute, EditMoveUp_Update);
			UnbindFromMainCommand("EditMoveDown", mnuMoveDown, EditMoveDown_Execute, EditMoveDown_Update);
			UnbindFromMainCommand("EditStExport", mnuExport, EditStExport_Execute, EditStExport_Update);
			UnbindFromMainCommand("EditStExportAll", mnuExportAll, EditStExportAll_Execute, EditStExportAll_Update);
			UnbindFromMainCommand("EditStImport", mnuImport, EditStImport_Execute, EditStImport_Update);
		}


		/// <summary>
		/// Adds a model to the collection, then its tree node. If the tree is empty, the collection
		/// is reloaded and a root is created first, because AddMachineModelNodeToTree needs the
		/// root as parent.
		/// </summary>
		private void EditCreateModel_Execute(Command cmd)
		{
			Guid newMachineModelId;
			try
			{
				MainForm.UseWaitCursorForLongOperation();
				newMachineModelId = m_MachineModels.AddMachineModel();
			}
			catch (VDException machineModelCreateEx)
			{
				MainForm.TreatVDException(machineModelCreateEx);
				return;
			}

			TreeNode machineModelsTreeNode;
			if (dbTreeControl.Nodes.Count == 0)
			{
				m_MachineModels = m_StructCfgController.GetMachineModelsList();
				machineModelsTreeNode = AddMachineModelsNode(m_MachineModels);
			}
			else machineModelsTreeNode = dbTreeControl.Nodes[0];

			TreeNode newMachineModelTreeNode = AddMachineModelNodeToTree(machineModelsTreeNode, m_MachineModels[newMachineModelId]);
			if (newMachineModelTreeNode != null) dbTreeControl.SelectedNode = newMachineModelTreeNode;
		}

		private void EditCreateModel_Update(Command cmd)
		{
			// Visible only when the root is selected, because that is where a new model goes.
			cmd.Visible = SelectedIsMachineModels();
			cmd.Enabled = dbTreeControl.Focused;
		}

		/// <summary>
		/// Stores the target model and tree node in fields for ElementSelected, which the dialog
		/// raises while it is shown modally. The handler is attached only for the dialog's
		/// lifetime, and both fields are cleared afterwards so that a stale model is not reused.
		/// </summary>
		private void EditCreateElement_Execute(Command cmd)
		{
			m_ModelTreeNode = dbTreeControl.OperableNode;
			m_CurrentMachineModel = CurrentDataObject as MachineModelNode;
			if (m_CurrentMachineModel == null) return;

			m_dlgAddElement.ElementSelected += ElementSelected;
			m_dlgAddElement.ShowDialog(this);
			m_dlgAddElement.ElementSelected -= ElementSelected;

			m_ModelTreeNode = null;
			m_CurrentMachineModel = null;
		}

		private void EditCreateElement_Update(Command cmd)
		{
			cmd.Visible = SelectedIsMachineModel();
			cmd.Enabled = dbTreeControl.Focused && !CurrentMachineElementCountIsMax();
		}

		/// <summary>
		/// Handles the dialog's choice. It adds the chosen element model to m_CurrentMachineModel,
		/// then shows and selects the new node. Non-VD exceptions are wrapped in a VDException so
		/// they are reported the same way.
		/// </summary>
		public void ElementSelected(object sender, EventArgs e)
		{
			Guid elementModelId = m_dlgAddElement.SelectedElementModelNode.ElementModelPropertes.Identifier;
			Guid newElementId;
			try
			{
				MainForm.UseWaitCursorForLongOperation();
				newElementId = m_CurrentMachineModel.Elements.AddMachineModelElement(elementModelId);
			}
			catch (VDException elementCreateEx)
			{
				MainForm.TreatVDException(elementCreateEx);
				return;
			}
			catch (Exception generalCreateEx)
			{
				MainForm.TreatVDException(new VDException(generalCreateEx));
				return;
			}

			TreeNode newElementTreeNode = AddMachineElementNodeToTree(m_ModelTreeNode, m_CurrentMachineModel.Elements[newElementId]);
			if (newElementTreeNode != null) dbTreeControl.SelectedNode = newElementTreeNode;
		}

		private void EditCreateDevice2060_Execute(Command cmd)
		{
			AuxCreateDeviceByType(DataSourceTypes.CTD2060);
		}

		/// <summary>
		/// Shown on a model or its device group. It is enabled only while the group has room and
		/// the model either has no devices or already holds only this type.
		/// </summary>
		private void EditCreateDevice2060_Update(Command cmd)
		{
			cmd.Visible = SelectedIsMachineModel() || SelectedIsDevicesNode();
			DataSourceTypes firstDeviceType = GetSelectedMachineModelFirstDeviceType();
			cmd.Enabled = dbTreeControl.Focused && !CurrentMachineDeviceCountIsMax(DataSourceTypes.CTD2060) &&
				(firstDeviceType == DataSourceTypes.Unknown || firstDeviceType == DataSourceTypes.CTD2060);
		}

		private void EditCreateDevice2160_Execute(Command cmd)
		{
			AuxCreateDeviceByType(DataSourceTypes.CTD2160);
		}

		private void EditCreateDevice2160_Update(Command cmd)
		{
			cmd.Visible = SelectedIsMachineModel() || SelectedIsDevicesNode();
			DataSourceTypes firstDeviceType = GetSelectedMachineModelFirstDeviceType();
			cmd.Enabled = dbTreeControl.Focused && !CurrentMachineDeviceCountIsMax(DataSourceTypes.CTD2160) &&
				(firstDeviceType == DataSourceTypes.Unknown || firstDeviceType == DataSourceTypes.CTD2160);
		}

		private void EditCreateDevice3168_Execute(Command cmd)
		{
			AuxCreateDeviceByType(DataSourceTypes.CTD3168);
		}

		private void EditCreateDevice3168_Update(Command cmd)
		{
			cmd.Visible = SelectedIsMachineModel() || SelectedIsDevicesNode();
			DataSourceTypes firstDeviceType = GetSelectedMachineModelFirstDeviceType();
			cmd.Enabled = dbTreeControl.Focused && !CurrentMachineDeviceCountIsMax(DataSourceTypes.CTD3168) &&
				(firstDeviceType == DataSourceTypes.Unknown || firstDeviceType == DataSourceTypes.CTD3168);
		}

		private void EditCreateDeviceMV03M_Execute(Command cmd)
		{
			AuxCreateDeviceByType(DataSourceTypes.MV03M);
		}

		private void EditCreateDeviceMV03M_Update(Command cmd)
		{
			cmd.Visible = (SelectedIsMachineModel() || SelectedIsDevicesNode());
			DataSourceTypes firstDeviceType = GetSelectedMachineModelFirstDeviceType();
			cmd.Enabled = dbTreeControl.Focused && !CurrentMachineDeviceCountIsMax(DataSourceTypes.MV03M) &&
			                  (firstDeviceType == DataSourceTypes.Unknown || firstDeviceType == DataSourceTypes.MV03M);
		}

		private void EditCreateDeviceStat_Execute(Command cmd)
		{
			AuxCreateDeviceByType(DataSourceTypes.StatDev);
		}

		/// <summary>
		/// The stat device is allowed only while the model has no devices at all, and no count
		/// limit is checked.
		/// </summary>
		private void EditCreateDeviceStat_Update(Command cmd)
		{
			cmd.Visible = SelectedIsMachineModel() || SelectedIsDevicesNode();
			DataSourceTypes firstDeviceType = GetSelectedMachineModelFirstDeviceType();
			cmd.Enabled = dbTreeControl.Focused && firstDeviceType == DataSourceTypes.Unknown;
		}

		/// <summary>
		/// Saves the open data page first, because the copy is made from the stored model. The
		/// collection then creates the copy under a new id, and the copy's full subtree (elements,
		/// then devices) is built and expanded.
		/// </summary>
		private void EditDuplicate_Execute(Command cmd)
		{
			if (!SaveAndQuitDatapage(m_DataPages.SelectedTab)) return;

			Guid newMachineModelId = new Guid();
			MachineModelNode machModelNode;
			try
			{
				MainForm.UseWaitCursorForLongOperation();
				machModelNode = CurrentDataObject as MachineModelNode;
				m_MachineModels.AddMachineModelAs(machModelNode.MMProperties.Identifier, out newMachineModelId);
			}
			catch (VDException machineModelDuplicateEx)
			{
				MainForm.TreatVDException(machineModelDuplicateEx);
				return;
			}

			MachineModelNode newMachineModelNode = m_MachineModels[newMachineModelId];
			// The copy always goes under the root, whatever is selected.
			TreeNode machineModelsNode = dbTreeControl.Nodes[0];
			TreeNode machineModelNode = AddMachineModelNodeToTree(machineModelsNode, newMachineModelNode);

			foreach (KeyValuePair<Guid, MachineModelElementNode> elemKVPair in newMachineModelNode.Elements)
			{
				AddMachineElementNodeToTree(machineModelNode, elemKVPair.Value);
			}

			foreach (KeyValuePair<Guid, ModelOnlineDeviceNode> sensKVPair in newMachineModelNode.ModelOnlineDevices)
			{
				AddDeviceNodeToTree(machineModelNode, sensKVPair.Value);
			}
			
			machineModelNode.ExpandAll();
			dbTreeControl.SelectedNode = machineModelNode;
		}
		
		private void EditDuplicate_Update(Command cmd)
		{
			cmd.Visible = true;
			cmd.Enabled = dbTreeControl.Focused && SelectedIsMachineModel();
		}

		/// <summary>
		/// Starts in-place editing; the actual rename happens in dbTreeControlSelectedNodeRenamed
		/// once the label is committed.
		/// </summary>
		private void EditRename_Execute(Command cmd)
		{
			dbTreeControl.OperableNode.BeginEdit();
		}

		private void EditRename_Update(Command cmd)
		{
			cmd.Visible = true;
			cmd.Enabled = dbTreeControl.Focused && (SelectedIsMachineModel() || SelectedIsMachineElement() || SelectedIsDevice());
		}

		/// <summary>
		/// Asks the data node whether it may be deleted and shows the reason if not. Elements skip
		/// the general confirmation here because DeleteMachineElement asks on its own. The matching
		/// delete helper then updates both the data and the tree.
		/// </summary>
		private void EditDelete_Execute(Command cmd)
		{
			if (!(CurrentDataObject is StructNode)) return;

			string candeleteErrorMsg;
			if (!((StructNode) CurrentDataObject).IsCanDelete(out candeleteErrorMsg))
			{
				MessageBox.Show(candeleteErrorMsg, ResourceLoaderStr.GetString("AskDeleteObjectCaption"),
								MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			if (!(CurrentDataObject is MachineModelElementNode) && !AskDeleteObject(dbTreeControl.OperableNode.Text)) return;

			try
			{
				MainForm.UseWaitCursorForLongOperation();
				if (CurrentDataObject is MachineModelNode) DeleteMachineModel(dbTreeControl.OperableNode);
				else if (CurrentDataObject is MachineModelElementNode) DeleteMachineElement(dbTreeControl.OperableNode);
				else if (CurrentDataObject is ModelOnlineDeviceNode) DeleteDevice(dbTreeControl.OperableNode);
				else throw new InvalidOperationException("Неизвестный тип узла");
			}
			catch (VDException deleteEx)
			{
				MainForm.TreatVDException(deleteEx);
				return;
			}

			// If the deletion left nothing selected, the data pages of the removed object are
			// closed.
			if (dbTreeControl.SelectedNode == null) RemoveAllDataPages();
		}

		private void EditDelete_Update(Command cmd)
		{
			cmd.Visible = true;
			cmd.Enabled = dbTreeControl.Focused && (SelectedIsMachineModel() || SelectedIsMachineElement() || SelectedIsDevice());
		}

		private void EditMoveUp_Execute(Command cmd)
		{
			try
			{
				// The data move happens inside SwapSiblingNodes before any tree change, so a
				// thrown VDException leaves the tree as it was.
				SwapSiblingNodes(dbTreeControl.OperableNode, dbTreeControl.OperableNode.PrevNode);
			}
			catch (VDException ex)
			{
				MainForm.TreatVDException(ex);
			}
		}

		private void EditMoveUp_Update(Command cmd)
		{
			cmd.Visible = true;
			cmd.Enabled = dbTreeControl.Focused && SelectedCanBeMovedUp();
		}

		private void EditMoveDown_Execute(Command cmd)
		{
			try
			{
				SwapSiblingNodes(dbTreeControl.OperableNode, dbTreeControl.OperableNode.NextNode);
			}
			catch (VDException ex)
			{
				MainForm.TreatVDException(ex);
			}
		}

		private void EditMoveDown_Update(Command cmd)
		{
			cmd.Visible = true;
			cmd.Enabled = dbTreeControl.Focused && SelectedCanBeMovedDown();
		}

		private void EditStExport_Execute(Command cmd)
		{
			if (!TrySaveDataPage(m_DataPages.SelectedTab)) return;

			try
			{
				StructExpImp.ExportStructureNode(CurrentDataObject as MachineModelNode);
			}
			catch (VDException e)
			{
				MainForm.TreatVDException(e);
			}
		}

		/// <summary>
		/// These three export/import update handlers keep their commands hidden and disabled in
		/// every state.
		/// </summary>
		private void EditStExport_Update(Command cmd)
		{
			cmd.Visible = false;
			cmd.Enabled = false;
		}

		private void EditStExportAll_Execute(Command cmd)
		{
			if (!TrySaveDataPage(m_DataPages.SelectedTab)) return;

			try
			{
				StructExpImp.ExportStructureNode(m_MachineModels);
			}
			catch (VDException e)
			{
				MainForm.TreatVDException(e);
			}
		}

		private void EditStExportAll_Update(Command cmd)
		{
			cmd.Visible = false;
			cmd.Enabled = false;
		}

		/// <summary>
		/// Imports into the model collection and, when the import goes ahead, replaces the
		/// controller and the add-element dialog built on it. The tree is then rebuilt while its
		/// saved expansion and selection state is kept.
		/// </summary>
		private void EditStImport_Execute(Command cmd)
		{
			if (!TrySaveDataPage(m_DataPages.SelectedTab)) return;

			try
			{
				if (!StructExpImp.ImportStructureForNode(m_MachineModels)) return;
				MainForm.UseWaitCursorForLongOperation();

				try
				{
					// Errors from disposing the old controller are swallowed so the new one is
					// still created.
					if (m_StructCfgController != null)
						m_StructCfgController.Dispose();
				}
				catch { }

				m_StructCfgController = new VDEStructureConfigController(MainForm.CurConnectController, ClientMode.Offline, CurrentStructure.CfgMachineModels);
				m_dlgAddElement.Dispose();
				m_dlgAddElement = new DlgAddElementToMachine(m_StructCfgController, RefTable.DeviceTypes);

				// Перезагружаем дерево структуры
				dbTreeControl.SaveStateTo(ModeWindow1DB.CurrentDBUserSettings.DBTreeStateMachineModels);
				ReloadMachinesTree();
				dbTreeControl.LoadStateFrom(ModeWindow1DB.CurrentDBUserSettings.DBTreeStateMachineModels);

				// If the saved selection no longer exists after the reload, the root is selected
				// instead.
				if (dbTreeControl.SelectedNode == null && dbTreeControl.Nodes.Count > 0) dbTreeControl.SelectedNode = dbTreeControl.Nodes[0];

			}
			catch (VDException e)
			{
				MainForm.TreatVDException(e);
			}
		}

		private void EditStImport_Update(Command cmd)
		{
			cmd.Visible = false;
			cmd.Enabled = false;
		}

		/// <summary>
		/// Picks the data page tabs from the Tag type of the newly selected node. Label editing is
		/// allowed only for model, element and device nodes; the root and group nodes get no pages
		/// and no editing.
		/// </summary>
		private void dbTreeControlLoadSelectedNodeDataEventHandler(object sender, TreeViewEventArgs e)
		{
			try
			{
				if (e.Node.Tag is MachineModelNode)
				{
					CreateDataPageTabSet(sm_MachineModelDataPageTypes);
					dbTreeControl.LabelEdit = true;
				}
				else if (e.Node.Tag is MachineModelElementNode)
				{
					CreateDataPageTabSet(sm_MachineElementDataPageTypes);
					dbTreeControl.LabelEdit = true;
				}
				else if (e.Node.Tag is ModelOnlineDeviceNode)
				{
					CreateDataPageTabSet(sm_OnlineDeviceDataPageTypes);
					dbTreeControl.LabelEdit = true;
				}
				else
				{
					CreateDataPageTabSet(null);
					dbTreeControl.LabelEdit = false;
				}
				RefreshDataOnCurrentPage();
				dbTreeControl.Select();
			}
			catch (VDException ex)
			{
				MainForm.TreatVDException(ex);
			}
		}

		/// <summary>
		/// Cancels leaving the current node when the open data page cannot be saved or throws, so
		/// unsaved edits are not lost.
		/// </summary>
		private void dbTreeControlBeforeExitSelectedNodeEventHandler(object sender, TreeViewCancelEventArgs e)
		{
			try
			{
				e.Cancel = !TrySaveDataPage(m_DataPages.SelectedTab);
			}
			catch (VDException ex)
			{
				e.Cancel = true;
				MainForm.TreatVDException(ex);
			}
		}

		/// <summary>
		/// Device group nodes carry a generated name, so their labels cannot be edited.
		/// </summary>
		private void dbTreeControlBeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			e.CancelEdit = SelectedIsDevicesNode();
		}

		/// <summary>
		/// Applies a committed label to the data node of the right type. A duplicate name or an
		/// error cancels the edit, so the tree keeps the old text. On success, the open data page
		/// is told the new name.
		/// </summary>
		private void dbTreeControlSelectedNodeRenamed(object sender, NodeLabelEditEventArgs e)
		{
			try
			{
				if (e.Node.Tag is MachineModelNode) e.CancelEdit = !RenameMachineModel(e.Label);
				else if (e.Node.Tag is MachineModelElementNode) e.CancelEdit = !RenameMachineElement(e.Label);
				else if (e.Node.Tag is ModelOnlineDeviceNode) e.CancelEdit = !RenameDevice(e.Label);
				else throw new InvalidOperationException("Неизвестный тип узла");
				if (e.CancelEdit) return;
			}
			catch (VDException renEx)
			{
				MainForm.TreatVDException(renEx);
				e.CancelEdit = true;
				return;
			}

			DataPage dp = m_DataPages.SelectedTab.Tag as DataPage;
			if (dp != null) dp.ObjectRenamed(e.Label);
		}

		/// <summary>
		/// Shows a separator only when the items next to it are visible. This relies on the update
		/// handlers having already set the items' Visible flags.
		/// </summary>
		private void cmnuTree_Opened(object sender, EventArgs e)
		{
			mnuLine1.Visible = mnuCreateModel.Visible;
			mnuAdd.Visible = SelectedIsMachineModel() || SelectedIsDevicesNode();
			mnuLine11.Visible = SelectedIsMachineModel();
			mnuLine2.Visible = mnuAdd.Visible && !SelectedIsDevicesNode();
			mnuLine3.Visible = (mnuDuplicate.Visible || mnuRename.Visible || mnuDelete.Visible);
			mnuLine4.Visible = (mnuMoveUp.Visible || mnuMoveDown.Visible) && (mnuExport.Visible || mnuImport.Visible);
		}

		private void mnuAdd_DropDownOpening(object sender, EventArgs e)
		{
			MenuTools.AdjustControlSize(mnuAdd.DropDown);
		}

		/// <summary>
		/// Rejects a name already used by another model, passing the model's own id so that keeping
		/// the same name is allowed. The changed properties are assigned back through the setter so
		/// the node stores them.
		/// </summary>
		private bool RenameMachineModel(string newName)
		{
			MachineModelNode modelNode = dbTreeControl.SelectedNode.Tag as MachineModelNode;
			if (m_MachineModels.ContainsMachineModelName(newName, modelNode.MMProperties.Identifier))
			{
				ShowRenamingWarnNameExists("MachineModel");
				return false;
			}

			MachineModel modProps = modelNode.MMProperties;
			modProps.Name = newName;

			MainForm.UseWaitCursorForLongOperation();
			modelNode.MMProperties = modProps;
			return true;
		}

		/// <summary>
		/// Elements are direct children of their model's tree node, so the parent's Tag gives the
		/// collection in which the name must be unique.
		/// </summary>
		private bool RenameMachineElement(string newName)
		{
			MachineModelNode modelNode = dbTreeControl.SelectedNode.Parent.Tag as MachineModelNode;
			MachineModelElementsNode elementsNode = modelNode.Elements;
			MachineModelElementNode elementNode = dbTreeControl.SelectedNode.Tag as MachineModelElementNode;
			if (elementsNode.ContainsMachineModeElementName(newName, elementNode.MMEProperties.Identifier))
			{
				ShowRenamingWarnNameExists("MachineModelElement");
				return false;
			}

			MachineModelElement elemProps = elementNode.MMEProperties;
			elemProps.Name = newName;

			MainForm.UseWaitCursorForLongOperation();
			elementNode.MMEProperties = elemProps;
			return true;
		}

		/// <summary>
		/// A device node's parent is the group node, whose parent is the model, so the model is two
		/// levels up.
		/// </summary>
		private bool RenameDevice(string newName)
		{
			MachineModelNode modelNode = dbTreeControl.SelectedNode.Parent.Parent.Tag as MachineModelNode;
			ModelOnlineDevicesNode devicesNode = modelNode.ModelOnlineDevices;
			ModelOnlineDeviceNode deviceNode = dbTreeControl.SelectedNode.Tag as ModelOnlineDeviceNode;
			OnlineDeviceProperties onlineDeviceProperties = deviceNode.DevModelProperties;
			if (devicesNode.ContainsOnlineDeviceName(newName, onlineDeviceProperties.Identifier))
			{
				ShowRenamingWarnNameExists("MachineModelDevice");
				return false;
			}

			onlineDeviceProperties.Name = newName;

			MainForm.UseWaitCursorForLongOperation();
			deviceNode.DevModelProperties = onlineDeviceProperties;
			return true;
		}

		private void DeleteMachineModel(TreeNode node)
		{
			Guid modelId = (node.Tag as MachineModelNode).MMProperties.Identifier;
			m_MachineModels.DeleteMachineModel(modelId);
			node.Remove();
		}

		/// <summary>
		/// Asks for confirmation in one of two ways: a dedicated dialog if the model is used in a
		/// machine, otherwise the general prompt. Cancelling either one leaves both data and tree
		/// untouched.
		/// </summary>
		private void DeleteMachineElement(TreeNode node)
		{
			MachineModelNode modelNode = node.Parent.Tag as MachineModelNode;
			if (modelNode.UsedInMachine)
			{
				if (DlgDeleteMachineModelElement.ShowIfNeeded(this) != DialogResult.OK) return;
			}
			else if (!AskDeleteObject(node.Text)) return;

			MachineModelElementsNode modelElements = modelNode.Elements;
			Guid elementId = (node.Tag as MachineModelElementNode).MMEProperties.Identifier;
			modelElements.DeleteMachineModelElement(elementId);
			node.Remove();
		}

		/// <summary>
		/// Deletes the device from the data. When it was the only device, the whole group node is
		/// removed, so an empty group never stays; AddDeviceNodeToTree recreates the group for the
		/// next device.
		/// </summary>
		private void DeleteDevice(TreeNode node)
		{
			ModelOnlineDevicesNode modelOnlineDevices = (node.Parent.Parent.Tag as MachineModelNode).ModelOnlineDevices;
			Guid devId = (node.Tag as ModelOnlineDeviceNode).DevModelProperties.Identifier;
			modelOnlineDevices.DeleteModelOnlineDevice(devId);

			if (node.Parent.Nodes.Count == 1)
			{
				node.Parent.Remove();
				return;
			}

			node.Remove();
		}

		/// <summary>
		/// Moves the selected element or device by one place in its collection, then swaps the two
		/// tree nodes. The offset is +1 when the other node is the next sibling and -1 otherwise.
		/// </summary>
		private void SwapSiblingNodes(TreeNode nodeSelected, TreeNode nodeSecond)
		{
			Guid idSelected = new Guid(nodeSelected.Name);
			int moveOffset = (nodeSecond == nodeSelected.NextNode) ? 1 : -1;

			if (nodeSelected.Tag is MachineModelElementNode)
			{
				MachineModelNode modelNode = nodeSelected.Parent.Tag as MachineModelNode;
				modelNode.Elements.MoveMachineModelElement(idSelected, moveOffset);
			}
			else if (nodeSelected.Tag is ModelOnlineDeviceNode)
			{
				MachineModelNode modelNode = nodeSelected.Parent.Parent.Tag as MachineModelNode;
				modelNode.ModelOnlineDevices.MoveModelOnlineDevice(idSelected, moveOffset);
			}

			// Worked case for move up, with the selected node at index 2 and the other at 1.
			// Removing index 1 shifts the selected node to 1, and inserting the other at 2
			// completes the swap. Moving down from 1 to 2 works the same way in reverse.
			int selIndex = nodeSelected.Index;
			nodeSelected.Parent.Nodes.Remove(nodeSecond);
			nodeSelected.Parent.Nodes.Insert(selIndex, nodeSecond);
			RefreshDataOnCurrentPage();
		}

		/// <summary>
		/// Returns the data node behind the operable tree node, or null when there is none. The
		/// Selected* checks and the command handlers all read their object through this.
		/// </summary>
		protected override object CurrentDataObject
		{
			get
			{
				TreeNode selectedNode = dbTreeControl.OperableNode;
				return selectedNode != null ? selectedNode.Tag : null;
			}
		}

		/// <summary>
		/// Sets every menu text and image from resources, replacing the designer defaults.
		/// </summary>
		protected override void LocalizeAndLoadImages()
		{
			mnuAdd.Text = ResourceLoaderStr.GetString("mnuAddToMachineModelText");
			mnuDuplicate.Text = ResourceLoaderStr.GetString("mnuEditDuplicateText");
			mnuRename.Text = ResourceLoaderStr.GetString("mnuEditRenameText");
			mnuDelete.Text = ResourceLoaderStr.GetString("mnuEditDeleteText");
			mnuMoveUp.Text = ResourceLoaderStr.GetString("mnuEditMoveUpText");
			mnuMoveDown.Text = ResourceLoaderStr.GetString("mnuEditMoveDownText");
			mnuCreateModel.Text = ResourceLoaderStr.GetString("mnuCreateMachineModelText");
			mnuAddElement.Text = ResourceLoaderStr.GetString("mnuEditCreateMachineElementText");
			mnuAddDevice2160.Text = ResourceLoaderStr.GetString("mnuEditCreate2160Text");
			mnuAddDevice2060.Text = ResourceLoaderStr.GetString("mnuEditCreate2060Text");
			mnuAddDevice3168.Text = ResourceLoaderStr.GetString("mnuEditCreate3168Text");
			mnuAddDeviceMV03M.Text = ResourceLoaderStr.GetString("mnuEditCreateMV03MText");
			mnuAddStatDevice.Text = ResourceLoaderStr.GetString("mnuEditCreateStatDevText");
			mnuExport.Text = ResourceLoaderStr.GetString("mnuEditStExportText");
			mnuExportAll.Text = ResourceLoaderStr.GetString("mnuEditStExportAllText");
			mnuImport.Text = ResourceLoaderStr.GetString("mnuEditStImportText");
			mnuRename.Image = ResourceLoaderGra.GetBitmap("Rename");
			mnuDelete.Image = ResourceLoaderGra.GetBitmap("TreeEditDelete_16x16");
			mnuMoveDown.Image = ResourceLoaderGra.GetBitmap("TreeEditMoveDown_16x16");
			mnuMoveUp.Image = ResourceLoaderGra.GetBitmap("TreeEditMoveUp_16x16");
			mnuExport.Image = ResourceLoaderGra.GetBitmap("Export-Struct_16x16");
			mnuImport.Image = ResourceLoaderGra.GetBitmap("Import-Struct_16x16");
			
			mnuCreateModel.Image = ResourceLoaderGra.GetIcon("Machine").ToBitmap();
			mnuAddDevice2060.Image = ResourceLoaderGra.GetIcon("CTD2060").ToBitmap();
			mnuAddDevice2160.Image = ResourceLoaderGra.GetIcon("CTD2160").ToBitmap();
			mnuAddDevice3168.Image = ResourceLoaderGra.GetIcon("CTD3168").ToBitmap();
			mnuAddDeviceMV03M.Image = ResourceLoaderGra.GetIcon("MV03M").ToBitmap();
			mnuAddElement.Image = ResourceLoaderGra.GetIcon("MachineElement").ToBitmap();
			mnuAddStatDevice.Image = ResourceLoaderGra.GetIcon("StatDev").ToBitmap();
		}

		/// <summary>
		/// Creates the offline controller and the dialog before the tree is loaded, because
		/// ReloadMachinesTree reads the controller. Normal drawing is used during the build, and
		/// owner-drawn text is restored afterwards.
		/// </summary>
		public override void BeginWork()
		{
			m_StructCfgController = new VDEStructureConfigController(MainForm.CurConnectController,
				ClientMode.Offline, CurrentStructure.CfgMachineModels);
			m_dlgAddElement = new DlgAddElementToMachine(m_StructCfgController, RefTable.DeviceTypes);

			dbTreeControl.DrawMode = TreeViewDrawMode.Normal;
			dbTreeControl.BeginUpdate();

			ReloadMachinesTree();

			dbTreeControl.DisableDelayLoadOnce();
			// Restores the saved expansion and selection. If nothing gets selected, the root is
			// selected. ReloadMachinesTree always adds the root, so Nodes[0] exists here.
			dbTreeControl.LoadStateFrom(ModeWindow1DB.CurrentDBUserSettings.DBTreeStateMachineModels);
			if (dbTreeControl.SelectedNode == null && dbTreeControl.Nodes.Count > 0) dbTreeControl.SelectedNode = dbTreeControl.Nodes[0];
			dbTreeControl.Nodes[0].Expand();

			dbTreeControl.EndUpdate();
			dbTreeControl.DrawMode = TreeViewDrawMode.OwnerDrawText;

			BindToMainCommandController();
			UseMultiDatapageWork();
		}

		/// <summary>
		/// Refuses to end when the tree cannot close or the data page cannot be saved. Teardown in
		/// the finally block then runs only on success: pages, tree state, nodes, dialog, bindings
		/// and controller. If saving throws, successEnd is still true, so teardown runs before the
		/// exception leaves.
		/// </summary>
		public override bool TryEndWork(bool noSave)
		{
			if (!dbTreeControl.CanClose()) return false;

			// Remembers the caption of the last open data page tab in the application settings.
			if (m_DataPages != null && m_DataPages.TabPages.Count > 0 && m_DataPages.SelectedTab != null) 
				Properties.Settings.Default.LastDataPage_ConfigMachines = m_DataPages.SelectedTab.Text;

			bool successEnd = true;
			try
			{
				if (!noSave && m_DataPages != null && !SaveAndQuitDatapage(m_DataPages.SelectedTab)) successEnd = false;
			}
			finally
			{
				if (successEnd)
				{
					PathToCurrentObject = "";
					RemoveAllDataPages();
					dbTreeControl.SaveStateTo(ModeWindow1DB.CurrentDBUserSettings.DBTreeStateMachineModels);
					dbTreeControl.ClearNavigationHistory();
					dbTreeControl.BeginUpdate();
					dbTreeControl.Nodes.Clear();
					dbTreeControl.EndUpdate();
					if (m_dlgAddElement != null)
					{
						m_dlgAddElement.Dispose();
						m_dlgAddElement = null;
					}

					UnuseMultiDatapageWork();
					UnbindFromMainCommandController();

					try
					{
						if (m_StructCfgController != null) m_StructCfgController.Dispose();
					}
					catch { }
					m_StructCfgController = null;
				}
			}
			return successEnd;
		}

		public override DBTreeControl NavigableTree
		{
			get { return dbTreeControl; }
		}

		/// <summary>
		/// Disposes the designer container, which owns the context menu created in
		/// InitializeComponent.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the context menu and the tree control. The order of the menu items set here is
		/// the order shown, and the Add submenu groups the element and device creation items.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.cmnuTree = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuAdd = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuAddElement = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuLine11 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuAddDevice2160 = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuAddDevice2060 = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuAddDevice3168 = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuAddDeviceMV03M = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuAddStatDevice = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuLine2 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuCreateModel = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuLine1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuMoveDown = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuMoveUp = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuLine3 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuDuplicate = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuRename = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuLine4 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuExport = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuExportAll = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuImport = new System.Windows.Forms.ToolStripMenuItem();
			this.dbTreeControl = new Zenledor.VDE.DBTreeControl();
			this.cmnuTree.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmnuTree
			// 
			this.cmnuTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAdd,
            this.mnuLine2,
            this.mnuCreateModel,
            this.mnuLine1,
            this.mnuMoveDown,
            this.mnuMoveUp,
            this.mnuLine3,
            this.mnuDuplicate,
            this.mnuRename,
            this.mnuDelete,
            this.mnuLine4,
            this.mnuExport,
            this.mnuExportAll,
            this.mnuImport});
			this.cmnuTree.Name = "cmnuTree";
			this.cmnuTree.Size = new System.Drawing.Size(235, 270);
			this.cmnuTree.Opened += new System.EventHandler(this.cmnuTree_Opened);
			// 
			// mnuAdd
			// 
			this.mnuAdd.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAddElement,
            this.mnuLine11,
            this.mnuAddDevice2160,
            this.mnuAddDevice2060,
            this.mnuAddDevice3168,
			this.mnuAddDeviceMV03M,
			this.mnuAddStatDevice});
			this.mnuAdd.Name = "mnuAdd";
			this.mnuAdd.Size = new System.Drawing.Size(234, 22);
			this.mnuAdd.Text = "Добавить в модель агрегата";
			this.mnuAdd.DropDownOpening += new System.EventHandler(this.mnuAdd_DropDownOpening);
			// 
			// mnuAddElement
			// 
			this.mnuAddElement.Name = "mnuAddElement";
			this.mnuAddElement.Size = new System.Drawing.Size(248, 22);
			this.mnuAddElement.Text = "Элемент агрегата...";
			// 
			// mnuLine11
			// 
			this.mnuLine11.Name = "mnuLine11";
			this.mnuLine11.Size = new System.Drawing.Size(245, 6);
			// 
			// mnuAddDevice2160
			// 
			this.mnuAddDevice2160.Name = "mnuAddDevice2160";
			this.mnuAddDevice2160.Size = new System.Drawing.Size(248, 22);
			this.mnuAddDevice2160.Text = "Прибор СТД-2160";
			// 
			// mnuAddDevice2060
			// 
			this.mnuAddDevice2060.Name = "mnuAddDevice2060";
			this.mnuAddDevice2060.Size = new System.Drawing.Size(248, 22);
			this.mnuAddDevice2060.Text = "Прибор СТД-2060";
			// 
			// mnuAddDevice3168
			// 
			this.mnuAddDevice3168.Name = "mnuAddDevice3168";
			this.mnuAddDevice3168.Size = new System.Drawing.Size(248, 22);
			this.mnuAddDevice3168.Text = "Прибор СТД-3168";
			// 
			// mnuAddDeviceMV03M
			// 
			this.mnuAddDeviceMV03M.Name = "mnuAddDeviceMV03M";
			this.mnuAddDeviceMV03M.Size = new System.Drawing.Size(248, 22);
			this.mnuAddDeviceMV03M.Text = "Портативная система СТД-1410";
			// 
			// mnuAddStatDevice
			// 
			this.mnuAddStatDevice.Name = "mnuAddStatDevice";
			this.mnuAddStatDevice.Size = new System.Drawing.Size(248, 22);
			this.mnuAddStatDevice.Text = "Прибор цеховой системы";
			// 
			// mnuLine2
			// 
			this.mnuLine2.Name = "mnuLine2";
			this.mnuLine2.Size = new System.Drawing.Size(231, 6);
			// 
			// mnuCreateModel
			// 
			this.mnuCreateModel.Name = "mnuCreateModel";
			this.mnuCreateModel.Size = new System.Drawing.Size(234, 22);
			this.mnuCreateModel.Text = "Создать модель агрегата";
			// 
			// mnuLine1
			// 
			this.mnuLine1.Name = "mnuLine1";
			this.mnuLine1.Size = new System.Drawing.Size(231, 6);
			// 
			// mnuMoveDown
			// 
			this.mnuMoveDown.Name = "mnuMoveDown";
			this.mnuMoveDown.Size = new System.Drawing.Size(234, 22);
			this.mnuMoveDown.Text = "Переместить вниз";
			// 
			// mnuMoveUp
			// 
			this.mnuMoveUp.Name = "mnuMoveUp";
			this.mnuMoveUp.Size = new System.Drawing.Size(234, 22);
			this.mnuMoveUp.Text = "Переместить вверх";
			// 
			// mnuLine3
			// 
			this.mnuLine3.Name = "mnuLine3";
			this.mnuLine3.Size = new System.Drawing.Size(231, 6);
			// 
			// mnuDuplicate
			// 
			this.mnuDuplicate.Name = "mnuDuplicate";
			this.mnuDuplicate.Size = new System.Drawing.Size(234, 22);
			this.mnuDuplicate.Text = "Дублировать";
			// 
			// mnuRename
			// 
			this.mnuRename.Name = "mnuRename";
			this.mnuRename.Size = new System.Drawing.Size(234, 22);
			this.mnuRename.Text = "Переименовать";
			// 
			// mnuDelete
			// 
			this.mnuDelete.Name = "mnuDelete";
			this.mnuDelete.Size = new System.Drawing.Size(234, 22);
			this.mnuDelete.Text = "Удалить";
			// 
			// mnuLine4
			// 
			this.mnuLine4.Name = "mnuLine4";
			this.mnuLine4.Size = new System.Drawing.Size(231, 6);
			// 
			// mnuExport
			// 
			this.mnuExport.Name = "mnuExport";
			this.mnuExport.Size = new System.Drawing.Size(234, 22);
			this.mnuExport.Text = "Экспортировать...";
			// 
			// mnuExportAll
			// 
			this.mnuExportAll.Name = "mnuExportAll";
			this.mnuExportAll.Size = new System.Drawing.Size(234, 22);
			this.mnuExportAll.Text = "Экспортировать все в файл...";
			// 
			// mnuImport
			// 
			this.mnuImport.Name = "mnuImport";
			this.mnuImport.Size = new System.Drawing.Size(234, 22);
			this.mnuImport.Text = "Импортировать...";
			// 
			// dbTreeControl
			// 
			this.dbTreeControl.AllowDrop = true;
			this.dbTreeControl.CausesValidation = false;
			this.dbTreeControl.ContextMenuStrip = this.cmnuTree;
			this.dbTreeControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dbTreeControl.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
			this.dbTreeControl.HideSelection = false;
			this.dbTreeControl.LabelEdit = true;
			this.dbTreeControl.Location = new System.Drawing.Point(0, 0);
			this.dbTreeControl.Name = "dbTreeControl";
			this.dbTreeControl.Size = new System.Drawing.Size(284, 376);
			this.dbTreeControl.TabIndex = 0;
			// 
			// StructPageConfigMachines
			// 
			this.Controls.Add(this.dbTreeControl);
			this.Name = "StructPageConfigMachines";
			this.cmnuTree.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
