/*
 * Builds and drives the analysis-mode tree page. It fills a database tree with structure objects
 * (organizations, plants, divisions and workshops, machines, elements, points, and per-machine
 * groups) and loads children lazily behind a "stub" placeholder. When a node is selected, it picks
 * a set of data page names by node type and by the selected data/config tab. The field
 * m_CreateSubNodesTreeStub is state shared by the loaders: while it is true, CreateSubNodesTree
 * only attaches a placeholder, and BeforeExpand clears it for exactly one level. Before building
 * pages, selection checks the license and then the structure-changed and data-changed flags, which
 * rebuild or refresh the tree instead. Leaving a node is cancelled when the current page cannot be
 * saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Zenledor.DomainObjects;
using Zenledor.VDEAppControllers;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;

namespace Zenledor.VDE
{
	/// <summary>
	/// Tree structure mode page
	/// </summary>
	internal partial class StructPageAnalysis : StructPage
	{
		/// <summary>
		/// Its SelectedIndex is used as the row index into every per-node-type page table, so each
		/// table needs a row for every tab position; the two tables below have two rows each.
		/// </summary>
		private TabControl m_DataAndConfigPages;
		/// <summary>
		/// When true, CreateSubNodesTree adds only a "stub" child and returns. Each real call sets
		/// it back to true, so one call fills one level and gives every new child its own stub.
		/// </summary>
		private bool m_CreateSubNodesTreeStub;
		private AnalysisModeController m_AnalysisModeController;
		private IContainer components;
		private DBTreeControl dbTreeControl;
		private ContextMenuStrip cmnuTree;
		private ToolStripMenuItem mnuRecalculate;
		private ToolStripSeparator mnuSeparator1;
		private ToolStripMenuItem mnuDeleteOutroutePoint;
		private ToolStripMenuItem mnuDeleteLongSignalPoint;
		private ToolStripMenuItem mnuRegimeParameters;
		private ToolStripMenuItem mnuMachineFormulas;
		private ToolStripSeparator mnuSeparator2;
		private ToolStripMenuItem mnuDeleteData;
		private ToolStripMenuItem mnuViewObjectTips;
		private ToolStripSeparator mnuSeparator3;
		private ToolStripMenuItem mnuViewObjectProp;
		private ToolStripMenuItem mnuRenameOutroutePoint;
		private ToolStripMenuItem mnuImportData;
		private ToolStripMenuItem mnuImportDataInsp;
		private ToolStripMenuItem mnuImportDataDiagRep;
		private ToolStripMenuItem mnuImportDataTrends;
		private ToolStripMenuItem mnuDeleteSyncwaves;
		private ToolStripMenuItem mnuDeleteDeviceAPFPoint;
		private ToolStripMenuItem mnuDeleteBumpTestPoint;
		private ToolStripMenuItem mnuRenameLongSignalPoint;
		private ToolStripMenuItem mnuRenameBumpTestPoint;
		private ToolStripMenuItem mnuRenameDeviceAPFPoint;
		private ToolStripMenuItem mnuExportData;
		private ToolStripMenuItem mnuExportDataInsp;
		private ToolStripMenuItem mnuExportDataORT;
		private ToolStripMenuItem mnuImportDataORT;
		private ToolStripMenuItem mnuExportDataBumpTest;
		private ToolStripMenuItem mnuImportDataBumpTest;
		private ToolStripMenuItem mnuExportDataAPFRunUpCoastDown;
		private ToolStripMenuItem mnuImportDataAPFRunUpCoastDown;
		private ToolStripMenuItem mnuExportDataLongSignals;
		private ToolStripMenuItem mnuImportDataLongSignals;

		private Dictionary<Guid, SubEntitiesDO> m_DatabaseAlarms = new Dictionary<Guid, SubEntitiesDO>();
		private Dictionary<Guid, Dictionary<Guid, Guid[]>> m_apfShopMachinePointIDs = new Dictionary<Guid, Dictionary<Guid, Guid[]>>();
		private Dictionary<Guid, Dictionary<Guid, Guid[]>> m_lsShopMachinePointIDs = new Dictionary<Guid, Dictionary<Guid, Guid[]>>();

		/// <summary>
		/// Constructor.
		/// </summary>
		public StructPageAnalysis()
		{
			InitializeComponent();

			// Selecting a node loads its data pages, leaving a node tries to save the open page,
			// and expanding a node replaces its stub with real children.
			dbTreeControl.LoadSelectedNodeData += this.dbTreeControlLoadSelectedNodeData;
			dbTreeControl.BeforeExitSelectedNode += this.dbTreeControlBeforeExitSelectedNode;
			dbTreeControl.BeforeExpand += this.dbTreeControlBeforeExpand;
			// The tree accepts no drops, so nodes cannot be dragged into it.
			dbTreeControl.AllowDrop = false;
		}

		#region Load database tree

		/// <summary>
		/// Loads database tree.
		/// </summary>
		private void LoadDataBaseTree()
		{
			// Old tree nodes and history entries refer to the previous structure objects, so both
			// are cleared before the new structure is read.
			dbTreeControl.Nodes.Clear();
			dbTreeControl.ClearNavigationHistory();
			while (MainForm.CurConnectController.StructChanged) ; // sync point :)
			// The preceding loop spins until StructChanged becomes false, so the structure read
			// here is the one produced after the change.
			var databaseNode = m_StructCfgController.GetDatabase();

			// папка базы данных (самый верхний уровень иерархии)
			var rootTreeNode = new TreeNode(databaseNode.DatabaseProperties.Name);
			// Every handler decides what to do from the node's Tag, and Name holds the identifier
			// string, set the same way in AddNodeToTree.
			rootTreeNode.Tag = databaseNode;
			rootTreeNode.Name = databaseNode.DatabaseProperties.Identifier.ToString();
			dbTreeControl.Nodes.Add(rootTreeNode);

			// This is the same icon sequence as in AddNodeToTree: base icon first, then alarmed
			// and disabled icons are registered, and finally the node icon is updated from them.
			AssignStructNodeIconToTreeNode(databaseNode, rootTreeNode);
			AddStructNodeAlarmedIcons(databaseNode);
			AddStructNodeDisabledIcons(databaseNode);
			UpdateStructNodeIcon(rootTreeNode);

			// загрузка дерева
			m_CreateSubNodesTreeStub = true;

			// With the flag true, the root gets only a stub. Expand then goes through the
			// BeforeExpand handler, which replaces the stub with the organizations.
			CreateSubNodesTree(rootTreeNode);
			rootTreeNode.Expand();
		}

		/// <summary>
		/// Refreshing data on PP data changed
		/// </summary>
		private void RefreshDataBaseTreeOnDataChanged()
		{
			try
			{
				// Owner drawing is switched off and painting suspended while the tree is rebuilt;
				// both are restored at the end and also in the catch block.
				dbTreeControl.DrawMode = TreeViewDrawMode.Normal;
				dbTreeControl.BeginUpdate();
				// Tree state is saved before the reset and restored after it. DisableDelayLoadOnce
				// is called immediately before LoadStateFrom, the same pairing used in the
				// selection handler.
				DatabaseTreeState treeState = new DatabaseTreeState("");
				dbTreeControl.SaveStateTo(treeState);
				dbTreeControl.SelectedNode = null;
				// Reset starts from the first top-level node, so the tree must already hold the
				// database root.
				ResetAdditionalData(dbTreeControl.Nodes[0]);
				dbTreeControl.DisableDelayLoadOnce();
				dbTreeControl.LoadStateFrom(treeState);
				UpdateTreeIcons();
				dbTreeControl.EndUpdate();
				dbTreeControl.DrawMode = TreeViewDrawMode.OwnerDrawText;
			}
			catch (VDException e)
			{
				dbTreeControl.EndUpdate();
				dbTreeControl.DrawMode = TreeViewDrawMode.OwnerDrawText;
				MainForm.TreatVDException(e);
			}

			// The event log icon is updated whether or not the refresh threw a VDException.
			MainForm.UpdateEventLogIcon();
		}

		/// <summary>
		/// Creating child tree nodes.
		/// </summary>
		/// <param name="parentNode">Parent node.</param>
		private void CreateSubNodesTree(TreeNode parentNode)
		{
			// The wait cursor is requested even when only a stub is added.
			MainForm.UseWaitCursorForLongOperation();

			if (m_CreateSubNodesTreeStub)
			{
				parentNode.Nodes.Add("stub");
				return;
			}

			// Setting the flag back to true makes the recursive calls for children add only stubs.
			// Example: expanding a plant adds each division or workshop, and each of those gets a
			// single "stub" child.
			m_CreateSubNodesTreeStub = true;
			StructNode parentStructNode = parentNode.Tag as StructNode;

			if (parentStructNode is DatabaseNode)
			{
				DatabaseNode dbNode = (DatabaseNode)parentStructNode;
				// These collections are indexed from 1, so the loop runs from 1 to Count
				// inclusive.
				for (int i = 1; i <= dbNode.Organizations.Count; ++i)
					CreateSubNodesTree(AddNodeToTree(parentNode, dbNode.Organizations[i]));
			}
			else if (parentStructNode is OrganizationNode)
			{
				OrganizationNode organizationNode = (OrganizationNode)parentStructNode;
				for (int i = 1; i <= organizationNode.Plants.Count; ++i)
					CreateSubNodesTree(AddNodeToTree(parentNode, organizationNode.Plants[i]));
			}
			else if (parentStructNode is PlantNode)
			{
				PlantNode plantNode = (PlantNode)parentStructNode;
				for (int i = 1; i <= plantNode.DivisionsAndWorkShops.Count; ++i)
					CreateSubNodesTree(AddNodeToTree(parentNode, plantNode.DivisionsAndWorkShops[i]));
			}
			else if (parentStructNode is DivisionNode)
			{
				DivisionNode divisionNode = (DivisionNode)parentStructNode;
				for (int i = 1; i <= divisionNode.DivisionsAndWorkShops.Count; ++i)
					CreateSubNodesTree(AddNodeToTree(parentNode, divisionNode.DivisionsAndWorkShops[i]));
			}
			else if (parentStructNode is WorkShopNode)
			{
				WorkShopNode workShopNode = (WorkShopNode)parentStructNode;
				for (int i = 1; i <= workShopNode.Machines.Count; ++i)
					CreateSubNodesTree(AddNodeToTree(parentNode, workShopNode.Machines[i]));
			}
			else if (parentStructNode is MachineNode)
			{
				MachineNode machineNode = (MachineNode)parentStructNode;
				for (int i = 1; i <= machineNode.MachineElements.Count; ++i)
					CreateSubNodesTree(AddNodeToTree(parentNode, machineNode.MachineElements[i]));
				// Machine children are added in this order: elements, online devices, regime
				// parameters, formulas, additional data. A group node is added only when it has
				// items, so no stub leads to an empty group.
				if (machineNode.OnlineDevices.Count > 0)
				{
					CreateSubNodesTree(AddNodeToTree(parentNode, machineNode.OnlineDevices));
				}
				// Regime parameters also depend on a user setting; AddRegimeParamsToTree inserts
				// them into machines that are already loaded.
				if (machineNode.MachineParameters.Count > 0 && Properties.Settings.Default.ModeAnalysis_ViewRegimeParams)
				{
					CreateSubNodesTree(AddNodeToTree(parentNode, machineNode.MachineParameters));
				}
				if (machineNode.ModelMachine.MonitoringFormulas.Count > 0 &&
					Properties.Settings.Default.ModeAnalysis_ViewMachineFormulas)
				{
					CreateSubNodesTree(AddNodeToTree(parentNode, machineNode.ModelMachine.MonitoringFormulas));
				}
				// additional data exists
				if (machineNode.ORTPoints.Count > 0 ||
					machineNode.LongSignalPoints.Count > 0 ||
					machineNode.DeviceAPFPoints.Count > 0 ||
					machineNode.BumpTestPoints.Count > 0 )
				{
					// The additional data folder appears when any of the four point kinds exists.
					// Inside it, each of the four groups is added only when it is non-empty.
					CreateSubNodesTree(AddNodeToTree(parentNode, machineNode.AdditionalDataNode));
				}
			}
			else if (parentStructNode is AdditionalDataNode)
			{
				AdditionalDataNode additionaldata = parentStructNode as AdditionalDataNode;
				if (additionaldata.OrtPoints.Count > 0)
				{
					CreateSubNodesTree(AddNodeToTree(parentNode, additionaldata.OrtPoints));
				}
				if (additionaldata.LongSignalPoints.Count > 0)
				{
					CreateSubNodesTree(AddNodeToTree(parentNode, additionaldata.LongSignalPoints));
				}
				if (additionaldata.DeviceAPFPoints.Count > 0)
				{
					CreateSubNodesTree(AddNodeToTree(parentNode, additionaldata.DeviceAPFPoints));
				}
				if (additionaldata.BumpTestPoints.Count > 0)
				{
					CreateSubNodesTree(AddNodeToTree(parentNode, additionaldata.BumpTestPoints));
				}
			}
			else if (parentStructNode is MachineElementNode)
			{
				MachineElementNode elementNode = (MachineElementNode)parentStructNode;
				// Points whose model has no channels are skipped. Points are added without a
				// further CreateSubNodesTree call, so they get no stub and cannot be expanded.
				PointsNode points = elementNode.ModelElement.Points;
				foreach (PointNode tmpPointNode in points.PointNodes)
				{
					if (tmpPointNode.ModelPoint.Channels.Count > 0)
					{
						AddNodeToTree(parentNode, tmpPointNode);
					}
				}
			}
			else if (parentStructNode is OnlineDevicesNode)
			{
				OnlineDevicesNode onlineDevices = (OnlineDevicesNode)parentStructNode;
				// Online devices, parameters, formulas and the additional-data points below are
				// all added as leaves with no stub.
				for (int i = 1; i <= onlineDevices.Count; ++i)
					AddNodeToTree(parentNode, onlineDevices[i]);
			}
			else if (parentStructNode is MachineParametersNode)
			{
				MachineParametersNode machineParameters = (MachineParametersNode)parentStructNode;
				foreach (PointNode tmpPointNode in machineParameters.PointNodes)
				{
					AddNodeToTree(parentNode, tmpPointNode);
				}
			}
			else if (parentStructNode is MonitoringFormulasNode)
			{
				MonitoringFormulasNode monitoringFormulasNode = (MonitoringFormulasNode)parentStructNode;
				for (int i = 1; i <= monitoringFormulasNode.Count; i++)
				{
					AddNodeToTree(parentNode, monitoringFormulasNode[i]);
				}
			}
			else if (parentStructNode is OutRoutePointsNode)
			{
				OutRoutePointsNode outRoutePointsNode = (OutRoutePointsNode)parentStructNode;
				foreach (PointNode tmpPointNode in outRoutePointsNode.PointNodes)
				{
					AddNodeToTree(parentNode, tmpPointNode);
				}
			}
			else if (parentStructNode is LongSignalPointsNode)
			{
				LongSignalPointsNode longSignalPointsNode = (LongSignalPointsNode)parentStructNode;
				foreach (PointNode tmpPointNode in longSignalPointsNode.PointNodes)
				{
					AddNodeToTree(parentNode, tmpPointNode);
				}
			}
			else if (parentStructNode is DeviceAPFPointsNode)
			{
				DeviceAPFPointsNode deviceAPFPointsNode = (DeviceAPFPointsNode)parentStructNode;
				foreach (PointNode tmpPointNode in deviceAPFPointsNode.PointNodes)
				{
					AddNodeToTree(parentNode, tmpPointNode);
				}
			}
			else if (parentStructNode is BumpTestPointsNode)
			{
				BumpTestPointsNode bumpTestPointsNode = (BumpTestPointsNode)parentStructNode;
				foreach (PointNode tmpPointNode in bumpTestPointsNode.PointNodes)
				{
					AddNodeToTree(parentNode, tmpPointNode);
				}
			}

		}

		/// <summary>
		/// Adding node to tree.
		/// </summary>
		/// <param name="parentNode">Parent node.</param>
		/// <param name="structNode">DBStructNode associated with TreeNode.</param>
		private TreeNode AddNodeToTree(TreeNode parentNode, StructNode structNode)
		{
			// The placeholder is removed before the first real child is added; it is recognized as
			// a single child whose text is "stub".
			if (parentNode.Nodes.Count == 1 && parentNode.Nodes[0].Text == "stub")
				parentNode.Nodes[0].Remove();

			// The label depends on the user's mode-name setting; ChangeLabelForNode uses the same
			// call when that setting changes.
			TreeNode treeNode = parentNode.Nodes.Add(structNode.GetNodeName(ModeWindow1DB.CurrentDBUserSettings.ShowModeNamesPointForTree));
			treeNode.Name = structNode.Identifier.ToString();
			treeNode.Tag = structNode;

			AssignStructNodeIconToTreeNode(structNode, treeNode);
			AddStructNodeAlarmedIcons(structNode);
			AddStructNodeDisabledIcons(structNode);
			UpdateStructNodeIcon(treeNode);

			return treeNode;
		}

		/// <summary>
		/// Inserting node to tree to position idx.
		/// </summary>
		/// <param name="parentNode">Parent node.</param>
		/// <param name="structNode">DBStructNode associated with TreeNode.</param>
		/// <param name="idx">Position to insert node</param>
		private TreeNode InsertNodeToTree(TreeNode parentNode, StructNode structNode, int idx)
		{
			if (parentNode.Nodes.Count == 1 && parentNode.Nodes[0].Text == "stub")
				parentNode.Nodes[0].Remove();

			// Same as AddNodeToTree, except the node goes to position idx so it can be placed
			// among existing siblings.
			TreeNode treeNode = parentNode.Nodes.Insert(idx, structNode.GetNodeName(ModeWindow1DB.CurrentDBUserSettings.ShowModeNamesPointForTree));
			treeNode.Name = structNode.Identifier.ToString();
			treeNode.Tag = structNode;
			AssignStructNodeIconToTreeNode(structNode, treeNode);
			AddStructNodeAlarmedIcons(structNode);
			AddStructNodeDisabledIcons(structNode);
			UpdateStructNodeIcon(treeNode);

			return treeNode;
		}

		/// <summary>
		/// Removes recursive StructNode of specified type from tree.
		/// </summary>
		private void RemoveStructNodesFromTree<T>(TreeNode tn) where T: StructNode
		{
			// A matching node is removed together with its whole subtree; recursion continues only
			// into nodes that do not match.
			StructNode node;

			foreach (TreeNode tmpNode in tn.Nodes)
			{
				node = tmpNode.Tag as StructNode;
				if (node is T)
				{
					tn.Nodes.Remove(tmpNode);
				}
				else
				{
					RemoveStructNodesFromTree<T>(tmpNode);
				}
			}
		}

		/// <summary>
		/// Linking regime params to tree
		/// </summary>
		private void AddRegimeParamsToTree(TreeNode tn)
		{
			StructNode node;
			MachineNode mNode;
			int idx;

			foreach (TreeNode tmpNode in tn.Nodes)
			{
				node = tmpNode.Tag as StructNode;
				if (node is MachineNode)
				{
					// A machine that still shows its stub is skipped, because expanding it later
					// builds the parameters through CreateSubNodesTree.
					if (tmpNode.Nodes.Count != 0 && tmpNode.Nodes[0].Text == "stub")
						continue;
					mNode = (MachineNode)node;
					// idx ends just after the leading run of element nodes. Example: children
					// [Element, Element, Formulas] give idx = 2.
					idx = 0;
					// Находим место для вставки
					for (int i = 0; i < tmpNode.Nodes.Count; i++)
					{
						StructNode tmpStruct = tmpNode.Nodes[i].Tag as StructNode;
						if (tmpStruct is MachineElementNode)
							idx = i+1;
						else
							break;
					}

					if (mNode.MachineParameters.Count > 0 && Properties.Settings.Default.ModeAnalysis_ViewRegimeParams)
					{
						// Outside an expansion the flag is true, so this attaches only a stub to
						// the inserted group, and its points load when it is expanded.
						CreateSubNodesTree(InsertNodeToTree(tmpNode, (mNode).MachineParameters, idx));
					}
				}
				else
				{
					AddRegimeParamsToTree(tmpNode);
				}
			}
		}

		/// <summary>
		/// Linking monitoring formulas to tree
		/// </summary>
		private void AddMonitoringFormulasToTree(TreeNode tn)
		{
			StructNode node;
			MachineNode mNode;
			int idx;

			foreach (TreeNode tmpNode in tn.Nodes)
			{
				node = tmpNode.Tag as StructNode;
				if (node is MachineNode)
				{
					if (tmpNode.Nodes.Count != 0 && tmpNode.Nodes[0].Text == "stub")
						continue;
					mNode = (MachineNode)node;
					// Here idx moves past both elements and regime parameters. Example: [Element,
					// Params, AdditionalData] gives idx = 2.
					idx = 0;
					// Находим место для вставки
					for (int i = 0; i < tmpNode.Nodes.Count; i++)
					{
						StructNode tmpStruct = tmpNode.Nodes[i].Tag as StructNode;
						if (tmpStruct is MachineElementNode)
							idx = i+1;
						else if(tmpStruct is MachineParametersNode)
							idx = i + 1;
						else
							break;
					}
					if (mNode.ModelMachine.MonitoringFormulas.Count > 0 &&
						Properties.Settings.Default.ModeAnalysis_ViewMachineFormulas)
					{
						CreateSubNodesTree(InsertNodeToTree(tmpNode, (mNode).ModelMachine.MonitoringFormulas, idx));
					}
				}
				else
				{
					AddMonitoringFormulasToTree(tmpNode);
				}
			}
		}

		#endregion // Load database tree

		/// <summary>
		/// Selected data node changed handler for dbTree.
		/// </summary>
		private void dbTreeControlLoadSelectedNodeData(object sender, TreeViewEventArgs e)
		{
			// The tree is repainted before the work below, which may be slow.
			dbTreeControl.Update();
			// Nodes whose Tag is not a StructNode, such as the stub (which has no Tag), are
			// ignored.
			if (!(e.Node.Tag is StructNode))
				return;
			try
			{
				// Temporal license check
				foreach (string installId in Program.LicenseUser.InstallIds)
				{
					if (!string.IsNullOrEmpty(installId))
					{
						if (!Program.CheckTemporalLicense(MainForm.TheForm.Text))
						{
							VDException cantConnect = new VDException("TemporalLicenseExpired",
																	  MessageType.Interaction, 0,
																	  "TemporalLicense", "TemporalLicenseExpired",
																	  ReportType.Standart);
							throw cantConnect;
						}
					}
				}
				// A structure change rebuilds the whole tree and restores its saved state, then
				// returns without building pages in this call.
				if (MainForm.CurConnectController.StructChanged)
				{
					DatabaseTreeState treeState = new DatabaseTreeState("");
					dbTreeControl.SaveStateTo(treeState);
					// Загружаем дерево
					LoadDataBaseTree();
					dbTreeControl.DisableDelayLoadOnce();
					dbTreeControl.LoadStateFrom(treeState);
					return;
				}
				// A data change only refreshes the existing tree, and likewise returns before page
				// creation.
				if (MainForm.CurConnectController.DataChanged)
				{
					RefreshDataBaseTreeOnDataChanged();
					return;
				}

				PathToCurrentObject = ((StructNode)e.Node.Tag).FullPath;

				// The selected tab index picks the row from each page table below.
				int idx = m_DataAndConfigPages.SelectedIndex;

				if (e.Node.Tag is DatabaseNode)
				{
					CreateDataPageTabSet(sm_DBRootNodeDataPageTypes[idx]);
				}
				else if (e.Node.Tag is OrganizationNode)
				{
					CreateDataPageTabSet(sm_OrganizationNodeDataPageTypes[idx]);
				}
				else if (e.Node.Tag is PlantNode)
				{
					CreateDataPageTabSet(sm_PlantNodeDataPageTypesProp[idx]);
				}
				else if (e.Node.Tag is DivisionNode)
				{
					CreateDataPageTabSet(sm_DivisionNodeDataPageTypesProp[idx]);
				}
				else if (e.Node.Tag is WorkShopNode)
				{
					CreateDataPageTabSet(sm_WorkShopNodeDataPageTypes[idx]);
				}
				else if (e.Node.Tag is MachineNode)
				{
					CreateDataPageTabSet(sm_MachineNodeDataPageTypes[idx]);
				}
				else if (e.Node.Tag is MachineElementNode)
				{
					CreateDataPageTabSet(sm_MachineElementNodeDataPageTypes[idx]);
				}
				else if (e.Node.Tag is MachineParametersNode)
				{
					CreateDataPageTabSet(sm_MachineParametersNodeDataPageTypes[idx]);
				}
				else if (e.Node.Tag is MonitoringFormulasNode)
				{
					CreateDataPageTabSet(sm_MFormulasNodeDataPageTypes[idx]);
				}
				else if (e.Node.Tag is OnlineDeviceNode)
				{
					CreateDataPageTabSet(sm_OnlineDeviceNodeDataPageTypes[idx]);
				}
				else if (e.Node.Tag is OutRoutePointNode)
				{
					OutRoutePointNode pointNode = e.Node.Tag as OutRoutePointNode;
					// Only Wave and Envelope signal types match a case; any other type creates no
					// tab set here.
					switch (pointNode.SignalType)
					{
						case SignalTypes.Wave:
							// Wave points whose channels support orbits get the multi-channel page
							// set; the rest get the single-channel set.
							CreateDataPageTabSet(
								pointNode.ModelPoint.Channels.HasOrbit
									? sm_WaveORTPointNodeMultiChannelDataPageTypes[idx]
									: sm_WaveORTPointWaveNodeSingleChannelDataPageTypes[idx]);
							break;

						case SignalTypes.Envelope:
							CreateDataPageTabSet(
								sm_EnvelopeORTPointWaveNodeSingleChannelDataPageTypes[idx]);
							break;
					}	
				}
				else if (e.Node.Tag is LongSignalPointNode)
				{
					CreateDataPageTabSet(sm_LongSignalSingleChannelPointNodeDataPageTypes[idx]);
				}
				else if (e.Node.Tag is DeviceAPFPointNode)
				{
					CreateDataPageTabSet(sm_DeviceAPFPointNodeDataPageTypes[idx]);
				}
				else if (e.Node.Tag is BumpTestPointNode)
				{
					CreateDataPageTabSet(sm_BumptestPointNodeDataPageTypes[idx]);
				}
				else if (e.Node.Tag is PointNode)
				{
					PointNode pointNode = e.Node.Tag as PointNode;
					switch (pointNode.ChannelType)
					{
						// On tab 0 the list is built from channel capabilities. Example: HasWave
						// and HasOrbit without HasEnvelope gives Trends, Signals, Orbits,
						// FullSpectra, Locus, FastTrends, Stopways and LongSignals. Envelope-only
						// gives Trends and Envelopes. Existing device APF data adds
						// DPAPFDeviceData in either case. Any tab other than 0 or 1 yields an
						// empty array.
						case ChannelTypes.Wave:
							List<string> datapages = new List<string>();
							switch (idx)
							{
								case 0:
									if (pointNode.ModelPoint.Channels.HasWave)
									{
										datapages.Add("DPPointTrends");
										datapages.Add("DPPointSignals");
										if (pointNode.ModelPoint.Channels.HasEnvelope)
										{
											datapages.Add("DPPointEnvelopes");
										}
										if (pointNode.ModelPoint.Channels.HasOrbit)
										{
											datapages.Add("DPPointOrbits");
											datapages.Add("DPPointFullSpectra");
										}
										datapages.Add("DPPointLocus");
										datapages.Add("DPPointFastTrends");
										datapages.Add("DPPointStopways");

										datapages.Add("DPLongSignals");
									}
									else if (pointNode.ModelPoint.Channels.HasEnvelope)
									{
										datapages.Add("DPPointTrends");
										datapages.Add("DPPointEnvelopes");
									}
									PointExistingAdditionalDataTypes exAData = pointNode.ExistingAdditionalData;
									if (exAData != null &&
										exAData.HaveDeviceApfData)
									{
										datapages.Add("DPAPFDeviceData");
									}
									break;
								case 1:
									datapages.AddRange(sm_VibroPointNode_Config_DataPageTypes);
									break;
							}
							CreateDataPageTabSet(datapages.ToArray());
							break;

						case ChannelTypes.Param:
							CreateDataPageTabSet(sm_ParamPointNodeDataPageTypes[idx]);
							break;

						case ChannelTypes.Tacho:
							CreateDataPageTabSet(sm_TachoPointNodeDataPageTypes[idx]);
							break;
					}
				}
				else if (e.Node.Tag is MonitoringFormulaNode)
				{
					CreateDataPageTabSet(sm_FormulaNodeDataPageTypes[idx]);
				}
				else
				{
					// An unrecognized node type gets null, which is also what the error path
					// passes.
					CreateDataPageTabSet(null);
				}
				// Pages are refreshed, then focus goes back to the tree when it can take it, so
				// keyboard navigation continues.
				RefreshDataOnCurrentPage();
				if (dbTreeControl.CanFocus)
				{
					dbTreeControl.Select();
				}
			}
			catch (VDException tmpException)
			{
				MainForm.TreatVDException(tmpException);
				CreateDataPageTabSet(null);
			}
		}

		/// <summary>
		/// Handles BeforeExitSelectedNode event
		/// </summary>
		private void dbTreeControlBeforeExitSelectedNode(object sender, TreeViewCancelEventArgs e)
		{
			try
			{
				// Leaving the node is cancelled when the open page cannot be saved or saving
				// throws, so unsaved edits keep the user on that node.
				e.Cancel = !TrySaveDataPage(m_DataPages.SelectedTab);
			}
			catch (VDException tmpException)
			{
				e.Cancel = true;
				MainForm.TreatVDException(tmpException);
			}
		}

		/// <summary>
		/// Expand of nodes on BeforeExpand event.
		/// </summary>
		private void dbTreeControlBeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			// Only nodes still holding the placeholder are populated; nodes that are already
			// loaded expand normally.
			if (e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Text == "stub")
			{
				try
				{
					dbTreeControl.DrawMode = TreeViewDrawMode.Normal;
					dbTreeControl.BeginUpdate();

					e.Node.Nodes.Clear();
					// Clearing the flag lets this call build one real level; CreateSubNodesTree
					// sets it back to true for the children.
					m_CreateSubNodesTreeStub = false;
					CreateSubNodesTree(e.Node);

					dbTreeControl.EndUpdate();
					dbTreeControl.DrawMode = TreeViewDrawMode.OwnerDrawText;
				}
				catch (VDException tmpException)
				{
					dbTreeControl.EndUpdate();
					dbTreeControl.DrawMode = TreeViewDrawMode.OwnerDrawText;
					MainForm.TreatVDException(tmpException);
				}
			}
		}

		/// <summary>
		/// Handles ShowModeNamesPointForTreeChanges event
		/// </summary>
		private void OnShowModeNamesPointForTreeChangesHandler(object sender, EventArgs e)
		{
			ChangeLabelsInTree();
		}

		/// <summary>
		/// Handles ShowModeNamesPointForTrendChanges event
		/// </summary>
		private void OnShowModeNamesPointForTrendChangesHandler(object sender, EventArgs e)
		{
			//refresh trend datapage of the point is selected
			if (m_DataPages.SelectedTab.Tag is DPPointTrends || m_DataPages.SelectedTab.Tag is DPMachineTrends)
			{
				// The page is refreshed only when a point or machine trend page is the selected
				// tab; other pages are left unchanged.
				RefreshDataOnCurrentPage();
			}
		}

		/// <summary>
		/// Change labels in tree for points and formulas
		/// </summary>
		private void ChangeLabelsInTree()
		{
			// Updates are suspended so the tree repaints once after all labels change.
			dbTreeControl.BeginUpdate();
			foreach (TreeNode tn in dbTreeControl.Nodes)
			{
				ChangeLabelForNode(tn);
			}
			dbTreeControl.EndUpdate();
		}

		/// <summary>
		/// Change labels in tree for points and formulas. Recursive
		/// </summary>
		private void ChangeLabelForNode(TreeNode tn)
		{
			// Only nodes tagged PointNode are relabeled, and recursion does not go below a point
			// node.
			if (tn.Tag is PointNode)
			{
				PointNode pn = tn.Tag as PointNode;
				tn.Text = pn.GetNodeName(ModeWindow1DB.CurrentDBUserSettings.ShowModeNamesPointForTree);
			}
			else
			{
				// Every other node is passed through, so groups and folders at any depth are
				// searched for points.
				foreach (TreeNode childTn in tn.Nodes)
				{
					ChangeLabelForNode(childTn);
				}
			}
		}

		#region PagesConfig
		/// <summary>
		///  Массив страниц вкладок данных для корневого элемента
		/// </summary>
		private readonly string[][] sm_DBRootNodeDataPageTypes = new string[][] {
					new string[] 
						{ 
							ReadOnlyDataPage("DPDatabaseProp"),
						},
					new string[] 
						{ 
							ReadOnlyDataPage("DPScheduledTasks"),
							ReadOnlyDataPage("DPDataSettings"),
							ReadOnlyDataPage("DPReferenceTables")
						}
				};

		/// <summary>
		///  Массив страниц вкладок данных для организации
		/// </summary>
		private readonly string[][] sm_OrganizationNodeDataPageTypes = new string[][] {
					new string[] 
						{ 
							"DPInspReport",
							"DPDiagRep"
						},
					new string[] 
						{ 
							ReadOnlyDataPage("DPSimpleStructNodeProp")
						}
				};
		#endregion
	}
}
