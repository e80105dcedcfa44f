/*
 * Shows the element models and their points as a tree whose root holds every model, and lets the
 * user create, duplicate, clone, reorder, rename and delete them through shared main-window
 * commands and a context menu. BeginWork builds the configuration controller, loads the tree,
 * restores its saved state and binds the commands. TryEndWork saves the open data page, tears the
 * tree down and unbinds the same commands. Each tree node's Tag carries its model or point object,
 * and the command handlers act on that object. Changes that can break the tree order clear
 * m_IsSorted, and the update handler of the checked sort command re-sorts the tree lazily.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Zenledor.AstdGUITools;

using Zenledor.VDEFacade;
using Zenledor.VDEHModel;
using Zenledor.DomainObjects;

namespace Zenledor.VDE
{
	/// <summary>
	/// Класс, представляющий страницу структуры конфигурации моделей элементов оборудования
	/// </summary>
	internal class StructPageConfigElements : StructPage
	{
		#region Private Fields

		/// <summary>
		/// Create-model dialog, built in BeginWork and disposed in TryEndWork;
		/// EditCreateModel_Execute reuses it, so it must exist while the page is working.
		/// </summary>
		private DlgCreateElementModel m_dlgCreate = null;
		/// <summary>
		/// Root collection of element models, keyed by Guid, loaded from the controller in
		/// LoadElementsTree; the root tree node's Tag is this same object.
		/// </summary>
		private ElementModelsNode m_ElementModels = null;
		/// <summary>
		/// False after any change that can leave the tree out of order. ViewSortByModelName_Update
		/// and ViewSortByDeviceType_Update re-sort the tree and set it back to true.
		/// </summary>
		private bool m_IsSorted;

		private System.ComponentModel.IContainer components;
		private DBTreeControl dbTreeControl;
		private ContextMenuStrip cmnuTree;
		private ToolStripMenuItem mnuTreeDuplicate;
		private ToolStripMenuItem mnuTreeRename;
		private ToolStripMenuItem mnuTreeDelete;
		private ToolStripSeparator mnuTreeSeparator1;
		private ToolStripMenuItem mnuTreeExport;
		private ToolStripMenuItem mnuTreeCreateElement;
		private ToolStripSeparator mnuTreeSeparator3;
		private ToolStripMenuItem mnuTreeImport;
		private ToolStripSeparator mnuTreeSeparator4;
		private ToolStripMenuItem mnuTreeSort;
		private ToolStripMenuItem mnuTreeSortByName;
		private ToolStripMenuItem mnuTreeSortByDeviceType;
		private ToolStripMenuItem mnuTreeExportAll;
		private ToolStripMenuItem mnuTreeCreateElementPoint;
		private ToolStripMenuItem mnuTreeMovePointUp;
		private ToolStripSeparator mnuTreeSeparator2;
		private ToolStripMenuItem mnuTreeMovePointDown;
		private ToolStripMenuItem mnuTreeClonePoint;
		#endregion

		#region Constructors and Destructor

		/// <summary>
		/// Data page type names passed to CreateDataPageTabSet when a model node is selected; the
		/// next array is the set used for a point node.
		/// </summary>
		static readonly string[] sm_ElementModelDataPageTypes = { "DPElementModelProp", "DPElementModelFreqs", "DPElementModelPoints" };
		static readonly string[] sm_ElementPointDataPageTypes = { "DPElementPointProp", "DPElementPointChannels", "DPElementPointControlParams" };

		/// <summary>
		/// Installs the name sorter as the default order and hooks the tree events that load, guard
		/// and rename the selected node.
		/// </summary>
		public StructPageConfigElements()
		{
			InitializeComponent();
			dbTreeControl.TreeViewNodeSorter = new NodeSorterByModelName();
			dbTreeControl.LoadSelectedNodeData += dbTreeControlLoadSelectedNodeDataEventHandler;
			dbTreeControl.BeforeExitSelectedNode += dbTreeControlBeforeExitSelectedNodeEventHandler;
			dbTreeControl.SelectedNodeRenamed += dbTreeControlSelectedNodeRenamed;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Returns null for a null model so that callers can skip selecting it. Otherwise the node
		/// is appended under rootNode with the model's identifier as its Name and the model itself
		/// as its Tag.
		/// </summary>
		private TreeNode AddElementModelNodeToTree(ElementModelNode elNode, TreeNode rootNode)
		{
			if (elNode == null)
				return null;

			String caption = elNode.ElementModelPropertes.Name;
			TreeNode newNode = rootNode.Nodes.Add(caption);
			newNode.Name = elNode.ElementModelPropertes.Identifier.ToString();
			newNode.ContextMenuStrip = cmnuTree;
			newNode.Tag = elNode;
			AssignStructNodeIconToTreeNode(elNode, newNode);
			return newNode;

		}

        /// <summary>
        /// Rebuilds the whole tree: the root node first, then one child per model with its points
        /// beneath it. It needs m_StructCfgController to be set, so BeginWork and
        /// EditImport_Execute create the controller before calling it.
        /// </summary>
        private void LoadElementsTree()
        {
			m_ElementModels = m_StructCfgController.GetElementModelsList(Guid.Empty);
			dbTreeControl.BeginUpdate();
			dbTreeControl.Nodes.Clear();
			TreeNode elModelsNode = dbTreeControl.Nodes.Add(m_ElementModels.NodeName);
			AssignStructNodeIconToTreeNode(m_ElementModels, elModelsNode);
			elModelsNode.Name = m_ElementModels.Identifier.ToString();
            elModelsNode.Tag = m_ElementModels;
            elModelsNode.ContextMenuStrip = cmnuTree;
			foreach (KeyValuePair<Guid, ElementModelNode> keyValuePair in m_ElementModels)
			{
				ElementModelNode elNode = keyValuePair.Value;
				TreeNode newNode = AddElementModelNodeToTree(elNode, elModelsNode);
				LoadElementPoints(newNode, elNode);
			}
			// The whole tree is sorted once after loading, so the flag starts as true.
			dbTreeControl.Sort();
			m_IsSorted = true;
			dbTreeControl.EndUpdate();
		}

		/// <summary>
		/// Appends every point of the model under its tree node, in the order the Points collection
		/// enumerates them.
		/// </summary>
		private void LoadElementPoints(TreeNode node, ElementModelNode elementModel)
		{
			foreach (KeyValuePair<Guid, ModelPointNode> keyValuePair in elementModel.Points)
				AddElementPointToTree(keyValuePair.Value, node);
		}

		/// <summary>
		/// Point nodes are CustomEditTreeNode objects carrying two texts, the point name and its
		/// signal brief text; ExternalDataChangedEventHandler relies on this type when it refreshes
		/// a point.
		/// </summary>
		private TreeNode AddElementPointToTree(ModelPointNode modelPoint, TreeNode node)
        {
			String textFirst = modelPoint.MPointProperties.Name;
			String textSecond = modelPoint.SignalsBriefText;
			CustomEditTreeNode childNode = new CustomEditTreeNode();
			childNode.SetText(textFirst, textSecond);
			// Inserting at Count places the node after all existing children of the model node.
			node.Nodes.Insert(node.Nodes.Count, childNode);
			// A brief text of exactly four characters paints the node in grey text; any other
			// length uses the normal window text colour.
			childNode.ForeColor = modelPoint.SignalsBriefText.Length == 4 ? SystemColors.GrayText : SystemColors.WindowText;
			childNode.Tag = modelPoint;
			childNode.Name = modelPoint.Identifier.ToString();
			childNode.ContextMenuStrip = cmnuTree;
			AssignStructNodeIconToTreeNode(modelPoint, childNode);
			return childNode;
        }

		/// <summary>
		/// Exchanges the PointOrderNumber values of two sibling points and writes each point's
		/// properties back with its bearings and gearings unchanged. If either node is not a point,
		/// it returns without changing anything. The tree nodes do not move here. Both sorters
		/// order points by PointOrderNumber, so the swap becomes visible on the next re-sort.
		/// </summary>
		private static void SwapPointNodes(TreeNode firtsNode, TreeNode secondNode)
		{
			ModelPointNode pointNodeFirst = firtsNode.Tag as ModelPointNode;
			ModelPointNode pointNodeSecond = secondNode.Tag as ModelPointNode;
			if (pointNodeFirst == null || pointNodeSecond == null)
				return;
			
			ModelPointProperties firstProperties = pointNodeFirst.MPointProperties;
			ModelPointProperties secondProperties = pointNodeSecond.MPointProperties;
			int tempValue = firstProperties.PointOrderNumber;
			firstProperties.PointOrderNumber = secondProperties.PointOrderNumber;
			secondProperties.PointOrderNumber = tempValue;

			pointNodeFirst.SetModelPointProperties(firstProperties, pointNodeFirst.SlideBearing,
				pointNodeFirst.RollingBearings, pointNodeFirst.Gearings); 
			pointNodeSecond.SetModelPointProperties(secondProperties, pointNodeSecond.SlideBearing,
				pointNodeSecond.RollingBearings, pointNodeSecond.Gearings); 
		}

		#endregion

		#region Command Binding Management

		/// <summary>
		/// Binds 13 main commands to their menu items and their Execute/Update handlers.
		/// UnbindFromMainCommandController must list the same names and handlers so that TryEndWork
		/// detaches every one of them.
		/// </summary>
		private void BindToMainCommandController()
		{
			BindToMainCommand("EditCreateElementModel", mnuTreeCreateElement, EditCreateModel_Execute, EditCreateModel_Update);
			BindToMainCommand("EditCreateElementPoint", mnuTreeCreateElementPoint, EditCreateElementPoint_Execute, EditCreateElementPoint_Update);
			BindToMainCommand("EditDuplicate", mnuTreeDuplicate, EditDuplicate_Execute, EditDuplicate_Update);
			BindToMainCommand("EditClonePoint", mnuTreeClonePoint, EditClonePoint_Execute, EditClonePoint_Update);
			BindToMainCommand("EditMoveUp", mnuTreeMovePointUp, EditMovePointUp_Execute, EditMovePointUp_Update);
			BindToMainCommand("EditMoveDown", mnuTreeMovePointDown, EditMovePointDown_Execute, EditMovePointDown_Update);
			BindToMainCommand("EditRename", mnuTreeRename, EditRename_Execute, EditRename_Update);
			BindToMainCommand("EditDelete", mnuTreeDelete, EditDelete_Execute, EditDelete_Update);
			BindToMainCommand("EditStExport", mnuTreeExport, EditExport_Execute, EditExport_Update);
			BindToMainCommand("EditStExportAll", mnuTreeExportAll, EditExportAll_Execute, EditExportAll_Update);
			BindToMainCommand("EditStImport", mnuTreeImport, EditImport_Execute, EditImport_Update);
			BindToMainCommand("ViewSortByModelName", mnuTreeSortByName, ViewSortByModelName_Execute, ViewSortByModelName_Update);
			BindToMainCommand("ViewSortByDeviceType", mnuTreeSortByDeviceType, ViewSortByDeviceType_Execute, ViewSortByDeviceType_Update);
		}
		
		private void UnbindFromMainCommandController()
		{
			UnbindFromMainCommand("EditCreateElementModel", mnuTreeCreateElement, EditCreateModel_Execute, EditCreateModel_Update);
			UnbindFromMainCommand("EditCreateElementPoint", mnuTreeCreateElementPoint, EditCreateElementPoint_Execute, EditCreateElementPoint_Update);
			UnbindFromMainCommand("EditDuplicate", mnuTreeDuplicate, EditDuplicate_Execute, EditDuplicate_Update);
			UnbindFromMainCommand("EditClonePoint", mnuTreeClonePoint, EditClonePoint_Execute, EditClonePoint_Update);
			UnbindFromMainCommand("EditMoveUp", mnuTreeMovePointUp, EditMovePointUp_Execute, EditMovePointUp_Update);
			UnbindFromMainCommand("EditMoveDown", mnuTreeMovePointDown, EditMovePointDown_Execute, EditMovePointDown_Update);
			UnbindFromMainCommand("EditRename", mnuTreeRename, EditRename_Execute, EditRename_Update);
			UnbindFromMainCommand("EditDelete", mnuTreeDelete, EditDelete_Execute, EditDelete_Update);
			UnbindFromMainCommand("EditStExport", mnuTreeExport, EditExport_Execute, EditExport_Update);
			UnbindFromMainCommand("EditStExportAll", mnuTreeExportAll, EditExportAll_Execute, EditExportAll_Update);
			UnbindFromMainCommand("EditStImport", mnuTreeImport, EditImport_Execute, EditImport_Update);
			UnbindFromMainCommand("ViewSortByModelName", mnuTreeSortByName, ViewSortByModelName_Execute, ViewSortByModelName_Update);
			UnbindFromMainCommand("ViewSortByDeviceType", mnuTreeSortByDeviceType, ViewSortByDeviceType_Execute, ViewSortByDeviceType_Update);

		}

		#endregion

		#region Command Handlers

		/// <summary>
		/// A cancelled dialog returns at once. A VDException from AddElementModel is reported, and
		/// the tree is left untouched.
		/// </summary>
		private void EditCreateModel_Execute(Command cmd)
		{
			if (DialogResult.OK != m_dlgCreate.ShowDialog(this))
				return;

			Guid newElementModelGuid;
			try
			{
				MainForm.UseWaitCursorForLongOperation();
				newElementModelGuid = m_ElementModels.AddElementModel(m_dlgCreate.DeviceType,
					m_dlgCreate.IsSameBands, m_dlgCreate.IsSameMeasures);
			}
			catch(VDException exc)
			{
				MainForm.TreatVDException(exc);
				return;
			}
			// Nodes[0] is the root that LoadElementsTree always creates. The new model is appended
			// under it and selected, and the flag is cleared so the active sort command places it
			// later.
			TreeNode elModelsTreeNode = dbTreeControl.Nodes[0];
			TreeNode newElementModelNode = AddElementModelNodeToTree(m_ElementModels[newElementModelGuid], elModelsTreeNode);
			if (newElementModelNode != null)
			{
				dbTreeControl.SelectedNode = newElementModelNode;
			}
			m_IsSorted = false;
		}

		/// <summary>
		/// The command shows only when the root node is the operable node.
		/// </summary>
		private void EditCreateModel_Update(Command cmd)
		{
			cmd.Visible = CurrentDataObject is ElementModelsNode;
			cmd.Enabled = dbTreeControl.Focused;
		}

        /// <summary>
        /// It relies on the update handler showing the command only when the selected node is a
        /// model. The new point is added, the tree is sorted at once, and the new node is selected.
        /// </summary>
        private void EditCreateElementPoint_Execute(Command cmd)
		{
			ElementModelNode selectedElementModel = dbTreeControl.SelectedNode.Tag as ElementModelNode;
			try
			{
				MainForm.UseWaitCursorForLongOperation();
				ModelPointNode newPoint = selectedElementModel.AddPoint();
				TreeNode newTreeNode = AddElementPointToTree(newPoint, dbTreeControl.SelectedNode);
				dbTreeControl.Sort();
				dbTreeControl.SelectedNode = newTreeNode;
			}
			catch (VDException exc)
			{
				MainForm.TreatVDException(exc);
				return;
			}
		}

		private void EditCreateElementPoint_Update(Command cmd)
		{
            cmd.Visible = dbTreeControl.SelectedNode.Tag is ElementModelNode;
			cmd.Enabled = dbTreeControl.Focused;
		}

        /// <summary>
        /// The open data page is saved first; if saving fails, nothing is duplicated.
        /// </summary>
        private void EditDuplicate_Execute(Command cmd)
		{
			if (!TrySaveDataPage(m_DataPages.SelectedTab))
				return;

			if (CurrentDataObject is ElementModelNode)
			{
				Guid newElementModelGuid;

                ElementModelNode modelFromDuplicate;
				try
				{
					MainForm.UseWaitCursorForLongOperation();
					modelFromDuplicate = CurrentDataObject as ElementModelNode;
                    // The copy is made from the source model's identifier, and the returned Guid
                    // looks up the new model in the collection.
                    newElementModelGuid = m_ElementModels.AddElementModelAs(modelFromDuplicate.ElementModelPropertes.Identifier);
					
				}
				catch(VDException exc)
				{
					MainForm.TreatVDException(exc);
					return;
				}

				ElementModelNode newElementModel = m_ElementModels[newElementModelGuid];
				TreeNode elModelsTreeNode = dbTreeControl.Nodes[0];

				// The new model node and all of its points are added inside one
				// BeginUpdate/EndUpdate pair, so the tree repaints once.
				dbTreeControl.BeginUpdate();
				TreeNode newNode = AddElementModelNodeToTree(newElementModel, elModelsTreeNode);
				LoadElementPoints(newNode, newElementModel);
				dbTreeControl.EndUpdate();
				dbTreeControl.SelectedNode = newNode;
				m_IsSorted = false;
				return;
			}
			if (CurrentDataObject is ModelPointNode)
			{
				ModelPointNode[] newModelPoints;
				ModelPointNode currentModelPoint;
				try
				{
					MainForm.UseWaitCursorForLongOperation();
					currentModelPoint = dbTreeControl.SelectedNode.Tag as ModelPointNode;
					// A single copy is requested. The loop below adds each returned point under
					// the model node, and the last one added is selected; an empty array would
					// leave the selection set to null.
					newModelPoints = currentModelPoint.Duplicate(1);
				}
				catch(VDException exc)
				{
					MainForm.TreatVDException(exc);
					return;
				}

				TreeNode newTreeNode = null;
				dbTreeControl.BeginUpdate();

				foreach (ModelPointNode newPoint in newModelPoints)
					newTreeNode = AddElementPointToTree(newPoint, dbTreeControl.SelectedNode.Parent);
				dbTreeControl.EndUpdate();
				dbTreeControl.SelectedNode = newTreeNode;
				m_IsSorted = false;
			}
		}

		private void EditDuplicate_Update(Command cmd)
		{
			cmd.Visible = CurrentDataObject is ElementModelNode || CurrentDataObject is ModelPointNode;
			cmd.Enabled = dbTreeControl.Focused;
		}

		/// <summary>
		/// Asks how many copies to make and adds them all under the selected point's model node. A
		/// VDException anywhere in the dialog or copy step is reported and skips clearing the sort
		/// flag.
		/// </summary>
		private void EditClonePoint_Execute(Command cmd)
		{
			if (!TrySaveDataPage(m_DataPages.SelectedTab))
				return;

			ModelPointNode selectedPointNode = dbTreeControl.SelectedNode.Tag as ModelPointNode;
			try
			{
				int pointDevicesCount = selectedPointNode.ElementModel.Points.Count;
				// The dialog's limit is 200 minus the model's current point count; with 150 points
				// it receives 50.
				int maxNewDevicesCount = 200 - (pointDevicesCount);
				DlgDuplicateElementPoint dlg = new DlgDuplicateElementPoint(maxNewDevicesCount);
				if (dlg.ShowDialog(MainForm.TheForm) == DialogResult.OK)
				{
					// The main form is repainted before the wait cursor appears, so the area under
					// the closed dialog is redrawn first.
					MainForm.TheForm.Update();
					MainForm.UseWaitCursorForLongOperation();
					ModelPointNode[] newPoints = selectedPointNode.Duplicate(dlg.DuplicatesCount);
					dbTreeControl.BeginUpdate();
					foreach (ModelPointNode newPoint in newPoints)
						AddElementPointToTree(newPoint, dbTreeControl.SelectedNode.Parent);
					dbTreeControl.EndUpdate();
				}
			}
			catch (VDException exc)
			{
				MainForm.TreatVDException(exc);
				return;
			}
			m_IsSorted = false;
		}
		
		private void EditClonePoint_Update(Command cmd)
		{
			cmd.Visible = CurrentDataObject is ModelPointNode;
			cmd.Enabled = dbTreeControl.Focused;
		}

        /// <summary>
        /// It takes the sibling just above the selected node by index and swaps the order numbers
        /// with it. EditMovePointUp_Update enables the command only when PointOrderNumber is above
        /// 1.
        /// </summary>
        private void EditMovePointUp_Execute(Command cmd)
		{
			if (!TrySaveDataPage(m_DataPages.SelectedTab))
				return;

			try
			{
				MainForm.UseWaitCursorForLongOperation();
				TreeNode currentNode = dbTreeControl.SelectedNode;
				TreeNode previousNode = dbTreeControl.SelectedNode.Parent.Nodes[dbTreeControl.SelectedNode.Index - 1];
				SwapPointNodes(previousNode, currentNode);
			}
			catch (VDException exc)
			{
				MainForm.TreatVDException(exc);
				return;
			}
			m_IsSorted = false;
		}

        /// <summary>
        /// The command always shows, but it is enabled only for a focused point whose order number
        /// is above 1. For example, a point numbered 1 cannot move up.
        /// </summary>
        private void EditMovePointUp_Update(Command cmd)
		{
            ModelPointNode node = CurrentDataObject as ModelPointNode;
            cmd.Visible = true;
            cmd.Enabled = dbTreeControl.Focused && (node != null) && (node.MPointProperties.PointOrderNumber > 1);
		}

		/// <summary>
		/// Same as moving up, but it swaps with the sibling at Index + 1. The update handler allows
		/// this only while the order number is below the model's point count.
		/// </summary>
		private void EditMovePointDown_Execute(Command cmd)
		{
			if (!TrySaveDataPage(m_DataPages.SelectedTab))
				return;

			try
			{
				MainForm.UseWaitCursorForLongOperation();
				TreeNode currentNode = dbTreeControl.SelectedNode;
				TreeNode nextNode = dbTreeControl.SelectedNode.Parent.Nodes[dbTreeControl.SelectedNode.Index + 1];
				SwapPointNodes(currentNode, nextNode);
			}
			catch (VDException exc)
			{
				MainForm.TreatVDException(exc);
				return;
			}
			m_IsSorted = false;
		}

		private void EditMovePointDown_Update(Command cmd)
		{
            ModelPointNode node = CurrentDataObject as ModelPointNode;
			cmd.Visible = true;
            // With 5 points, a point numbered 5 is disabled and a point numbered 4 is enabled.
            cmd.Enabled = dbTreeControl.Focused && (node != null) && (node.MPointProperties.PointOrderNumber < node.ElementModel.Points.Count);
		}

        /// <summary>
        /// Starts label editing on the operable node; dbTreeControlSelectedNodeRenamed then
        /// validates and stores the new name.
        /// </summary>
        private void EditRename_Execute(Command cmd)
		{
			dbTreeControl.OperableNode.BeginEdit();
		}

		private void EditRename_Update(Command cmd)
		{
			cmd.Visible = CurrentDataObject is ElementModelNode || CurrentDataObject is ModelPointNode;
               
			cmd.Enabled = (CurrentDataObject is ElementModelNode 
                || CurrentDataObject is ModelPointNode) && dbTreeControl.Focused;
		}

        /// <summary>
        /// Deletes the operable model or point in the data model first and removes its tree node
        /// only after that succeeds. If no node is selected afterwards, the data pages are removed.
        /// </summary>
        private void EditDelete_Execute(Command cmd)
		{
			ElementModelNode modelNode;
            String nodeName;

			modelNode = CurrentDataObject as ElementModelNode;
			if (modelNode != null)
			{
				// When deletion is refused, IsCanDelete supplies the message text in nodeName, and
				// that text is shown to the user.
				if (!modelNode.IsCanDelete(out nodeName))
				{
					MessageBox.Show(MainForm.TheForm, nodeName, ResourceLoaderStr.GetString("AskDeleteObjectCaption"),
						MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}
				if (!AskDeleteObject(modelNode.ElementModelPropertes.Name))
					return;

				try
				{
					MainForm.UseWaitCursorForLongOperation();
					m_ElementModels.DeleteElementModel(modelNode.Identifier);
				}
				catch(VDException exc)
				{
					MainForm.TreatVDException(exc);
					return;
				}

				dbTreeControl.OperableNode.Remove();
				if (dbTreeControl.SelectedNode == null)
					RemoveAllDataPages();
				return;
			}
			
			ModelPointNode pointNode = CurrentDataObject as ModelPointNode;
			if (pointNode != null)
			{
				// A point is deleted through its parent model's Points collection, so a point
				// whose parent node has no model Tag is skipped.
				ElementModelNode elementNode = dbTreeControl.OperableNode.Parent.Tag as ElementModelNode;
				if (elementNode == null)
					return;

				if (!AskDeleteObject(pointNode.MPointProperties.Name))
					return;

				try
				{
					MainForm.UseWaitCursorForLongOperation();
					elementNode.Points.DeleteModelPoint(pointNode.Identifier);
				}
				catch(VDException exc)
				{
					MainForm.TreatVDException(exc);
					return;
				}

				dbTreeControl.OperableNode.Remove();
				if (dbTreeControl.SelectedNode == null)
					RemoveAllDataPages();
				return;
			}
		}

		/// <summary>
		/// Always visible; enabled only when the tree has focus and a model or point is operable,
		/// so the root cannot be deleted.
		/// </summary>
		private void EditDelete_Update(Command cmd)
		{
			cmd.Visible = true;
            cmd.Enabled = dbTreeControl.Focused && (CurrentDataObject is ElementModelNode || CurrentDataObject is ModelPointNode);
		}

        /// <summary>
        /// Saves the open data page, then hands the operable model to StructExpImp; a VDException
        /// is reported.
        /// </summary>
        private void EditExport_Execute(Command cmd)
		{
			if (!TrySaveDataPage(m_DataPages.SelectedTab))
				return;

			try
			{
				StructExpImp.ExportStructureNode(CurrentDataObject as ElementModelNode);
			}
			catch(VDException exc)
			{
				MainForm.TreatVDException(exc);
			}
		}

        private static void EditExport_Update(Command cmd)
        {
            cmd.Visible = false;   //отключено в связи с переход на xml-файлы
			cmd.Enabled = false;
		}

		/// <summary>
		/// Exports the whole model collection after the open data page has been saved.
		/// </summary>
		private void EditExportAll_Execute(Command cmd)
		{
			if (!TrySaveDataPage(m_DataPages.SelectedTab))
				return;

			try
			{
				StructExpImp.ExportStructureNode(m_ElementModels);
			}
			catch(VDException exc)
			{
				MainForm.TreatVDException(exc);
			}
		}

        private static void EditExportAll_Update(Command cmd)
        {
            cmd.Visible = false;   //отключено в связи с переход на xml-файлы
            cmd.Enabled = false;
		}

		/// <summary>
		/// Returns early when StructExpImp reports that nothing was imported. Otherwise the
		/// controller is replaced and the tree is reloaded from it.
		/// </summary>
		private void EditImport_Execute(Command cmd)
		{
			if (!TrySaveDataPage(m_DataPages.SelectedTab))
				return;

			try
			{
				if (!StructExpImp.ImportStructureForNode(m_ElementModels))
					return;

				MainForm.UseWaitCursorForLongOperation();

				//обязательное закрытие контроллера для правильной перезагрузки структуры из файла
				try
				{
					if (m_StructCfgController != null)
						m_StructCfgController.Dispose();
				}
				catch {/* Do not care if object has been disposed*/ }

				// The new controller replaces the disposed one before LoadElementsTree, which
				// reads the model list from it.
				m_StructCfgController = new VDEStructureConfigController(MainForm.CurConnectController,
					ClientMode.Work, CurrentStructure.EditedActual);

				//загрузка структуры из файла
				dbTreeControl.SaveStateTo(ModeWindow1DB.CurrentDBUserSettings.DBTreeStateElementModels);
				// The tree state is saved before the reload clears all nodes and restored after
				// it. If no node ends up selected, the root is selected.
				LoadElementsTree();
				dbTreeControl.LoadStateFrom(ModeWindow1DB.CurrentDBUserSettings.DBTreeStateElementModels);

				if (dbTreeControl.SelectedNode == null && dbTreeControl.Nodes.Count > 0)
					dbTreeControl.SelectedNode = dbTreeControl.Nodes[0];
			}
			catch(VDException exc)
			{
				MainForm.TreatVDException(exc);
			}
		}

        private static void EditImport_Update(Command cmd)
        {
            cmd.Visible = false;   //отключено в связи с переход на xml-файлы
            cmd.Enabled = false;
		}

		/// <summary>
		/// Assigning a TreeViewNodeSorter makes the WinForms TreeView sort itself, so the flag is
		/// set without calling Sort. The selected node is then selected again.
		/// </summary>
		private void ViewSortByModelName_Execute(Command cmd)
		{
			TreeNode saveNode = dbTreeControl.SelectedNode;
			MainForm.UseWaitCursorForLongOperation();
			dbTreeControl.BeginUpdate();
			dbTreeControl.TreeViewNodeSorter = new NodeSorterByModelName();
			m_IsSorted = true;
			dbTreeControl.EndUpdate();
			dbTreeControl.SelectedNode = saveNode;
		}
		
		/// <summary>
		/// Checked shows which sorter is active. When this sorter is active, the tree is focused
		/// and an earlier change cleared the flag, the tree is re-sorted here and the selection is
		/// restored.
		/// </summary>
		private void ViewSortByModelName_Update(Command cmd)
		{
			cmd.Visible = true;
			cmd.Enabled = dbTreeControl.Focused;
			cmd.Checked = dbTreeControl.TreeViewNodeSorter is NodeSorterByModelName;
			if (cmd.Enabled && cmd.Checked && !m_IsSorted)
			{
				TreeNode saveNode = dbTreeControl.SelectedNode;
				MainForm.UseWaitCursorForLongOperation();
				dbTreeControl.BeginUpdate();
				dbTreeControl.Sort();
				m_IsSorted = true;
				dbTreeControl.EndUpdate();
				dbTreeControl.SelectedNode = saveNode;
			}
		}

		/// <summary>
		/// Same as the name sort, with the device-type sorter installed instead.
		/// </summary>
		private void ViewSortByDeviceType_Execute(Command cmd)
		{
			TreeNode saveNode = dbTreeControl.SelectedNode;
			MainForm.UseWaitCursorForLongOperation();
			dbTreeControl.BeginUpdate();
			dbTreeControl.TreeViewNodeSorter = new NodeSorterByDeviceType();
			m_IsSorted = true;
			dbTreeControl.EndUpdate();
			dbTreeControl.SelectedNode = saveNode;
		}
		
		/// <summary>
		/// Lazy re-sort for the device-type sorter, run under the same conditions as the name-sort
		/// update.
		/// </summary>
		private void ViewSortByDeviceType_Update(Command cmd)
		{
			cmd.Visible = true;
			cmd.Enabled = dbTreeControl.Focused;
			cmd.Checked = dbTreeControl.TreeViewNodeSorter is NodeSorterByDeviceType;
			if (cmd.Enabled && cmd.Checked && !m_IsSorted)
			{
				TreeNode saveNode = dbTreeControl.SelectedNode;
				MainForm.UseWaitCursorForLongOperation();
				dbTreeControl.BeginUpdate();
				dbTreeControl.Sort();
				m_IsSorted = true;
				dbTreeControl.EndUpdate();
				dbTreeControl.SelectedNode = saveNode;
			}
		}

		#endregion

		#region Event Hadlers

		/// <summary>
		/// Orders two points by PointOrderNumber and everything else by node text. For example,
		/// points numbered 2 and 5 compare as -1, so 2 comes first; a point and a model fall
		/// through to the text comparison.
		/// </summary>
		private sealed class NodeSorterByModelName : System.Collections.IComparer
		{
			public int Compare(object x, object y)
			{
				TreeNode tnX = x as TreeNode;
				TreeNode tnY = y as TreeNode;

				ModelPointNode pointX = tnX.Tag as ModelPointNode;
				ModelPointNode pointY = tnY.Tag as ModelPointNode;
				if (pointX != null && pointY != null)
				{
					// Для точек упорядочение не по имени, а по индексу в массиве точек
					return pointX.MPointProperties.PointOrderNumber <= pointY.MPointProperties.PointOrderNumber ? -1 : 1;
				}
				return String.Compare(tnX.Text, tnY.Text);
			}
		}

		/// <summary>
		/// Keeps the order numbers for points. Among other nodes, a node with a null Tag comes
		/// first, then nodes whose Tag is not a model, then models. Models are grouped by device
		/// type in the order of m_OrderedDevices, and models of the same type are ordered by text.
		/// </summary>
		private sealed class NodeSorterByDeviceType : System.Collections.IComparer
		{
            /// <summary>
            /// Device types in the order taken from DlgCreateElementModel.OrderedDevices when the
            /// sorter is built.
            /// </summary>
            private readonly List<DataSourceTypes> m_OrderedDevices = new List<DataSourceTypes>();

            public NodeSorterByDeviceType()
            {
                m_OrderedDevices.AddRange(DlgCreateElementModel.OrderedDevices);
            }

            public int Compare(object x, object y)
			{
                TreeNode tnX = x as TreeNode;
                TreeNode tnY = y as TreeNode;

                ModelPointNode pointX = tnX.Tag as ModelPointNode;
				ModelPointNode pointY = tnY.Tag as ModelPointNode;

                if (pointX != null && pointY != null)
                {
                    // Для точек упорядочение не по имени, а по индексу в массиве точек
                    return pointX.MPointProperties.PointOrderNumber <= pointY.MPointProperties.PointOrderNumber ? -1 : 1;
                }

                // одна из нод может быть "*", в этом случае упорядочение идет по имени

                if (tnY.Tag == null)
                    return 1;

                // A null Tag on x puts x first; the check on y just above puts y first instead.
                if (tnX.Tag == null)
                    return -1;

                ElementModelNode modelNodeX = tnX.Tag as ElementModelNode;
                ElementModelNode modelNodeY = tnY.Tag as ElementModelNode;

                if (modelNodeY == null)
                    return 1;

                if (modelNodeX == null)
                    return -1;

                if (modelNodeX.ElementModelPropertes.DeviceType == modelNodeY.ElementModelPropertes.DeviceType)
                    return String.Compare(tnX.Text, tnY.Text);

                // Compares list positions. With the order [A, B, C], a model of type C (index 2)
                // against one of type A (index 0) returns 1, so the C model goes after it. A type
                // missing from the list has index -1 and goes before every listed type.
                if (m_OrderedDevices.IndexOf(modelNodeX.ElementModelPropertes.DeviceType) > m_OrderedDevices.IndexOf(modelNodeY.ElementModelPropertes.DeviceType))
                    return 1;

                return -1;
					
			}
		}

		/// <summary>
		/// Picks the data page tab set from the selected node's Tag type. Models and points allow
		/// label editing; the root gets no tab set and no label editing, so it cannot be renamed.
		/// After that, the current page is refreshed and focus returns to the tree.
		/// </summary>
		private void dbTreeControlLoadSelectedNodeDataEventHandler(
			object sender, TreeViewEventArgs e)
		{
			try
			{
				if (e.Node.Tag is ElementModelNode)
				{
					CreateDataPageTabSet(sm_ElementModelDataPageTypes);
					dbTreeControl.LabelEdit = true;
				}
				else if (e.Node.Tag is ModelPointNode)
				{
					CreateDataPageTabSet(sm_ElementPointDataPageTypes);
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
			catch(VDException exc)
			{
				MainForm.TreatVDException(exc);
			}
		}

		/// <summary>
		/// Keeps the current node selected when its page cannot be saved, or when saving throws a
		/// VDException.
		/// </summary>
		private void dbTreeControlBeforeExitSelectedNodeEventHandler(
			object sender, TreeViewCancelEventArgs e)
		{
			try
			{
				e.Cancel = !TrySaveDataPage(m_DataPages.SelectedTab);
			}
			catch(VDException exc)
			{
				e.Cancel = true;
				MainForm.TreatVDException(exc);
			}
		}

		/// <summary>
		/// Validates and stores a finished label edit. The name must be unique among models, or
		/// among the points of the same model, with the node's own identifier excluded from the
		/// check. A rejected or failed rename sets CancelEdit, so the tree keeps the old text; any
		/// node that is neither a model nor a point also cancels.
		/// </summary>
		private void dbTreeControlSelectedNodeRenamed(object sender, NodeLabelEditEventArgs e)
		{
			//-- Для узла модели 
			ElementModelNode elNode = CurrentDataObject as ElementModelNode;
			if (elNode != null)
			{
				Guid elModelId = elNode.Identifier;
				if (m_ElementModels.ContainsElementModelName(e.Label, elModelId))
				{
					ShowRenamingWarnNameExists("ElementModel");
					e.CancelEdit = true;
					return;
				}

				// The properties are read, given the new name and assigned back inside the try, so
				// a VDException cancels the edit.
				ElementModel newElementModel = m_ElementModels[elModelId].ElementModelPropertes;
				newElementModel.Name = e.Label;
				try
				{
					MainForm.UseWaitCursorForLongOperation();
					m_ElementModels[elModelId].ElementModelPropertes = newElementModel;
				}
				catch(VDException exc)
				{
					e.CancelEdit = true;
                    MainForm.TreatVDException(exc);
                    return;
				}
				// Only a model rename clears the flag, because models can be ordered by name while
				// points are ordered by their order number. The open data page is then told the
				// new name.
				m_IsSorted = false;
                DataPage page = m_DataPages.SelectedTab.Tag as DataPage;
                if (page != null)
                    page.ObjectRenamed(newElementModel.Name);
				return;
			}

			//-- Для узла точки
			ModelPointNode prNode = CurrentDataObject as ModelPointNode;
			if (prNode != null)
			{
				ElementModelNode elementNode = dbTreeControl.OperableNode.Parent.Tag as ElementModelNode;
				if (elementNode == null)
				{
					e.CancelEdit = true;
					return;
				}

				String newPointName = e.Label;
				if (elementNode.Points.ContainsName(newPointName, prNode.Identifier))
				{
					ShowRenamingWarnNameExists("DPElementModelPointsPoint");
					e.CancelEdit = true;
					return;
				}

				// The point's properties get the new name and are written back with its bearings
				// and gearings unchanged.
				ModelPointProperties oldPointDescription = prNode.MPointProperties;
				oldPointDescription.Name = newPointName;
				try
				{
					MainForm.UseWaitCursorForLongOperation();
					prNode.SetModelPointProperties(oldPointDescription, prNode.SlideBearing,
						prNode.RollingBearings, prNode.Gearings);
				}
				catch(VDException exc)
				{
					e.CancelEdit = true;
					MainForm.TreatVDException(exc);
                    return;
				}
                DataPage page = m_DataPages.SelectedTab.Tag as DataPage;
                if (page != null)
                    page.ObjectRenamed(oldPointDescription.Name);
				return;
			}
			e.CancelEdit = true;
		}
		#endregion

	    /// <summary>
	    /// A separator shows only when an item in the group above it is visible, so the menu has no
	    /// stray lines when commands are hidden.
	    /// </summary>
	    private void cmnuTree_Opened(object sender, EventArgs e)
        {
            mnuTreeSeparator1.Visible = mnuTreeCreateElement.Visible ||
                                        mnuTreeCreateElementPoint.Visible;
            mnuTreeSeparator2.Visible = mnuTreeDelete.Visible;
            mnuTreeSeparator3.Visible = mnuTreeMovePointDown.Visible;
            mnuTreeSeparator4.Visible = mnuTreeExport.Visible ||
                                        mnuTreeExportAll.Visible ||
                                        mnuTreeImport.Visible;
        }

		#region Methods overriden from StructPage

		/// <summary>
		/// The Tag of the tree's operable node, or null when there is none. Every Update handler
		/// and most Execute handlers look at this object's type.
		/// </summary>
		protected override object CurrentDataObject
		{
			get { 
				TreeNode n = dbTreeControl.OperableNode;
				return n == null ? null : n.Tag; 
			}
		}

		/// <summary>
		/// Replaces the designer captions with localized strings and assigns the menu icons.
		/// </summary>
		protected override void LocalizeAndLoadImages()
		{
			mnuTreeCreateElement.Text = ResourceLoaderStr.GetString("mnuCreateElemModelText");
			mnuTreeCreateElementPoint.Text = ResourceLoaderStr.GetString("mnuCreateElemPointText");
			mnuTreeDelete.Text = ResourceLoaderStr.GetString("mnuEditDeleteText");
			mnuTreeDuplicate.Text = ResourceLoaderStr.GetString("mnuEditDuplicateText");
			mnuTreeMovePointUp.Text = ResourceLoaderStr.GetString("butMoveUpText");
			mnuTreeMovePointDown.Text = ResourceLoaderStr.GetString("butMoveDownText");
			mnuTreeClonePoint.Text = ResourceLoaderStr.GetString("mnuEditClonePointText");
            mnuTreeExport.Text = ResourceLoaderStr.GetString("mnuEditStExportText");
            mnuTreeExportAll.Text = ResourceLoaderStr.GetString("mnuEditStExportAllText");
            mnuTreeImport.Text = ResourceLoaderStr.GetString("mnuEditStImportText");
			mnuTreeRename.Text = ResourceLoaderStr.GetString("mnuEditRenameText");
			mnuTreeSort.Text = ResourceLoaderStr.GetString("mnuViewSortText");
			mnuTreeSortByDeviceType.Text = ResourceLoaderStr.GetString("mnuViewSortByDeviceTypeText");
			mnuTreeSortByName.Text = ResourceLoaderStr.GetString("mnuViewSortByModelNameText");


			mnuTreeRename.Image = ResourceLoaderGra.GetBitmap("Rename");
			mnuTreeDelete.Image = ResourceLoaderGra.GetBitmap("TreeEditDelete_16x16");
            mnuTreeCreateElement.Image = ResourceLoaderGra.GetIcon("MachineElement").ToBitmap();
			mnuTreeMovePointUp.Image = ResourceLoaderGra.GetBitmap("TreeEditMoveUp_16x16");
			mnuTreeMovePointDown.Image = ResourceLoaderGra.GetBitmap("TreeEditMoveDown_16x16");
			mnuTreeExport.Image = ResourceLoaderGra.GetBitmap("Export-Struct_16x16");
            mnuTreeImport.Image = ResourceLoaderGra.GetBitmap("Import-Struct_16x16");
            mnuTreeCreateElementPoint.Image = ResourceLoaderGra.GetIcon("PointWave").ToBitmap();
		}

		/// <summary>
		/// The controller must exist before LoadElementsTree reads from it. The tree loads in
		/// Normal draw mode and switches to OwnerDrawText afterwards. Nodes[0] is the root, which
		/// LoadElementsTree always adds.
		/// </summary>
		public override void BeginWork()
		{
			m_StructCfgController = new VDEStructureConfigController(MainForm.CurConnectController,
				ClientMode.Work, CurrentStructure.EditedActual);

            m_dlgCreate = new DlgCreateElementModel(RefTable.DeviceTypes);

            dbTreeControl.DrawMode = TreeViewDrawMode.Normal;
			dbTreeControl.BeginUpdate();
			LoadElementsTree();
			dbTreeControl.DisableDelayLoadOnce();
			dbTreeControl.LoadStateFrom(ModeWindow1DB.CurrentDBUserSettings.DBTreeStateElementModels);
			if (dbTreeControl.SelectedNode == null && dbTreeControl.Nodes.Count > 0)
				dbTreeControl.SelectedNode = dbTreeControl.Nodes[0];
			dbTreeControl.Nodes[0].Expand();
			dbTreeControl.EndUpdate();
			dbTreeControl.DrawMode = TreeViewDrawMode.OwnerDrawText;

			BindToMainCommandController();

			UseMultiDatapageWork();
		}

		/// <summary>
		/// Returns false when the tree refuses to close or the open page cannot be saved. If saving
		/// throws, canQuit is still true, so the finally block tears down before the exception
		/// leaves the method.
		/// </summary>
		public override bool TryEndWork(bool noSave)
		{
            if (!dbTreeControl.CanClose())
                return false;

			if (m_DataPages != null && m_DataPages.TabPages.Count > 0 && m_DataPages.SelectedTab != null)
			{
				// The caption of the open tab is saved in the settings before the pages are
				// removed.
				Properties.Settings.Default.LastDataPage_ConfigElements = m_DataPages.SelectedTab.Text;
			}

			bool canQuit = true;
			try
			{
				if (!noSave && m_DataPages != null)
				{
					if (!SaveAndQuitDatapage(m_DataPages.SelectedTab))
						canQuit = false;
				}
			}
			finally
			{
				if (canQuit)
				{
					PathToCurrentObject = "";
					RemoveAllDataPages();
					// The tree state is saved before Nodes.Clear, because clearing leaves no nodes
					// to save.
					dbTreeControl.SaveStateTo(ModeWindow1DB.CurrentDBUserSettings.DBTreeStateElementModels);
					dbTreeControl.ClearNavigationHistory();
					dbTreeControl.BeginUpdate();
					dbTreeControl.Nodes.Clear();
					dbTreeControl.EndUpdate();
					if (m_dlgCreate != null)
                    {
                        m_dlgCreate.Dispose();
                        m_dlgCreate = null;
                    }

					// Multi-page mode is turned off and the same commands that BeginWork bound are
					// unbound, then the controller is disposed and released.
					UnuseMultiDatapageWork();
					UnbindFromMainCommandController();

					try
					{
						if (m_StructCfgController != null)
							m_StructCfgController.Dispose();
					}	
					catch{/* Do not care if object has been disposed*/}
					m_StructCfgController = null;
				}
			}
			return canQuit;
		}
		#endregion

		#region Methods Overriden from StructPage
		/// <summary>
		/// When the channels page changes data, the selected point node is refreshed. Its two
		/// texts, colour and icon are set the same way as in AddElementPointToTree.
		/// </summary>
		protected override void ExternalDataChangedEventHandler(object sender, EventArgs args)
		{
			if (sender is DPElementPointChannels)
			{
				ModelPointNode node = dbTreeControl.SelectedNode.Tag as ModelPointNode;

				if (node == null)
					return;
				// The cast works because every point node is created as a CustomEditTreeNode.
				CustomEditTreeNode customNode = dbTreeControl.SelectedNode as CustomEditTreeNode;
				customNode.SetText(node.MPointProperties.Name, node.SignalsBriefText);

				dbTreeControl.SelectedNode.ForeColor = (node.SignalsBriefText.Length == 4 ? SystemColors.GrayText : SystemColors.WindowText);
				AssignStructNodeIconToTreeNode(node, dbTreeControl.SelectedNode);
			}
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Disposes the designer container, which owns the context menu, then the base page.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer layout: a tree that fills the page and one context menu that every node shares,
		/// with its Opened event wired to the separator logic.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.dbTreeControl = new Zenledor.VDE.DBTreeControl();
            this.cmnuTree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuTreeCreateElement = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTreeCreateElementPoint = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTreeSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuTreeDuplicate = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTreeClonePoint = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTreeRename = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTreeDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTreeSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuTreeMovePointUp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTreeMovePointDown = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTreeSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuTreeExport = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTreeExportAll = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTreeImport = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTreeSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuTreeSort = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTreeSortByName = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTreeSortByDeviceType = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuTree.SuspendLayout();
            this.SuspendLayout();
            // 
            // dbTreeControl
            // 
            this.dbTreeControl.AllowDrop = true;
            this.dbTreeControl.CausesValidation = false;
            this.dbTreeControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dbTreeControl.HideSelection = false;
            this.dbTreeControl.LabelEdit = true;
            this.dbTreeControl.Location = new System.Drawing.Point(0, 0);
            this.dbTreeControl.Name = "dbTreeControl";
            this.dbTreeControl.Size = new System.Drawing.Size(284, 376);
            this.dbTreeControl.TabIndex = 0;
            // 
            // cmnuTree
            // 
            this.cmnuTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuTreeCreateElement,
            this.mnuTreeCreateElementPoint,
            this.mnuTreeSeparator1,
            this.mnuTreeDuplicate,
            this.mnuTreeClonePoint,
            this.mnuTreeRename,
            this.mnuTreeDelete,
            this.mnuTreeSeparator2,
            this.mnuTreeMovePointUp,
            this.mnuTreeMovePointDown,
            this.mnuTreeSeparator3,
            this.mnuTreeExport,
            this.mnuTreeExportAll,
            this.mnuTreeImport,
            this.mnuTreeSeparator4,
            this.mnuTreeSort});
            this.cmnuTree.Name = "cmnuNode";
            this.cmnuTree.Size = new System.Drawing.Size(240, 314);
            this.cmnuTree.Opened += new System.EventHandler(this.cmnuTree_Opened);
            // 
            // mnuTreeCreateElement
            // 
            this.mnuTreeCreateElement.Name = "mnuTreeCreateElement";
            this.mnuTreeCreateElement.Size = new System.Drawing.Size(239, 22);
            this.mnuTreeCreateElement.Text = "Создать модель элемента";
            // 
            // mnuTreeCreateElementPoint
            // 
            this.mnuTreeCreateElementPoint.Name = "mnuTreeCreateElementPoint";
            this.mnuTreeCreateElementPoint.Size = new System.Drawing.Size(239, 22);
            this.mnuTreeCreateElementPoint.Text = "Создать точку элемента";
            // 
            // mnuTreeSeparator1
            // 
            this.mnuTreeSeparator1.Name = "mnuTreeSeparator1";
            this.mnuTreeSeparator1.Size = new System.Drawing.Size(236, 6);
            // 
            // mnuTreeDuplicate
            // 
            this.mnuTreeDuplicate.Name = "mnuTreeDuplicate";
            this.mnuTreeDuplicate.Size = new System.Drawing.Size(239, 22);
            this.mnuTreeDuplicate.Text = "Дублировать";
            // 
            // mnuTreeClonePoint
            // 
            this.mnuTreeClonePoint.Name = "mnuTreeClonePoint";
            this.mnuTreeClonePoint.Size = new System.Drawing.Size(239, 22);
            this.mnuTreeClonePoint.Text = "Размножить точку";
            // 
            // mnuTreeRename
            // 
            this.mnuTreeRename.Name = "mnuTreeRename";
            this.mnuTreeRename.Size = new System.Drawing.Size(239, 22);
            this.mnuTreeRename.Text = "Переименовать";
            // 
            // mnuTreeDelete
            // 
            this.mnuTreeDelete.Name = "mnuTreeDelete";
            this.mnuTreeDelete.Size = new System.Drawing.Size(239, 22);
            this.mnuTreeDelete.Text = "Удалить";
            // 
            // mnuTreeSeparator2
            // 
            this.mnuTreeSeparator2.Name = "mnuTreeSeparator2";
            this.mnuTreeSeparator2.Size = new System.Drawing.Size(236, 6);
            // 
            // mnuTreeMovePointUp
            // 
            this.mnuTreeMovePointUp.Name = "mnuTreeMovePointUp";
            this.mnuTreeMovePointUp.Size = new System.Drawing.Size(239, 22);
            this.mnuTreeMovePointUp.Text = "Переместить точку вверх";
            // 
            // mnuTreeMovePointDown
            // 
            this.mnuTreeMovePointDown.Name = "mnuTreeMovePointDown";
            this.mnuTreeMovePointDown.Size = new System.Drawing.Size(239, 22);
            this.mnuTreeMovePointDown.Text = "Переместить точку вниз";
            // 
            // mnuTreeSeparator3
            // 
            this.mnuTreeSeparator3.Name = "mnuTreeSeparator3";
            this.mnuTreeSeparator3.Size = new System.Drawing.Size(236, 6);
            // 
            // mnuTreeExport
            // 
            this.mnuTreeExport.Name = "mnuTreeExport";
            this.mnuTreeExport.Size = new System.Drawing.Size(239, 22);
            this.mnuTreeExport.Text = "Экспортировать в файл...";
            // 
            // mnuTreeExportAll
            // 
            this.mnuTreeExportAll.Name = "mnuTreeExportAll";
            this.mnuTreeExportAll.Size = new System.Drawing.Size(239, 22);
            this.mnuTreeExportAll.Text = "Экспортировать все в файл...";
            // 
            // mnuTreeImport
            // 
            this.mnuTreeImport.Name = "mnuTreeImport";
            this.mnuTreeImport.Size = new System.Drawing.Size(239, 22);
            this.mnuTreeImport.Text = "Импортировать из файла...";
            // 
            // mnuTreeSeparator4
            // 
            this.mnuTreeSeparator4.Name = "mnuTreeSeparator4";
            this.mnuTreeSeparator4.Size = new System.Drawing.Size(236, 6);
            // 
            // mnuTreeSort
            // 
            this.mnuTreeSort.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuTreeSortByName,
            this.mnuTreeSortByDeviceType});
            this.mnuTreeSort.Name = "mnuTreeSort";
            this.mnuTreeSort.Size = new System.Drawing.Size(239, 22);
            this.mnuTreeSort.Text = "Упорядочить список";
            // 
            // mnuTreeSortByName
            // 
            this.mnuTreeSortByName.Name = "mnuTreeSortByName";
            this.mnuTreeSortByName.Size = new System.Drawing.Size(171, 22);
            this.mnuTreeSortByName.Text = "По имени модели";
            // 
            // mnuTreeSortByDeviceType
            // 
            this.mnuTreeSortByDeviceType.Name = "mnuTreeSortByDeviceType";
            this.mnuTreeSortByDeviceType.Size = new System.Drawing.Size(171, 22);
            this.mnuTreeSortByDeviceType.Text = "По типу прибора";
            // 
            // StructPageConfigElements
            // 
            this.Controls.Add(this.dbTreeControl);
            this.Name = "StructPageConfigElements";
            this.cmnuTree.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
