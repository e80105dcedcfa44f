/*
 * Refreshes the icons and tooltips of the analysis page's database tree from per-node alarm and
 * data status, and runs the page lifecycle around that tree. UpdateTreeIcons reloads
 * m_DatabaseAlarms from the analysis controller and walks every tree node through
 * UpdateStructNodeIcon. That method folds point statuses into an icon key, and AddIconDetails adds
 * the matching image to m_Images16x16 when it is first needed. The two-tab container
 * m_DataAndConfigPages holds a data TabControl in each tab, and m_DataPages is repointed to the
 * active one on each switch. A switch first saves the current data page and is cancelled when
 * saving fails. InitializeContext runs before BeginWork, which builds the controllers, loads the
 * tree and subscribes the handlers that TryEndWork later removes.
 */
namespace Zenledor.VDE
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    using Zenledor.DomainObjects;
    using Zenledor.VDEAppControllers;
    using Zenledor.VDECompare;
    using Zenledor.VDEConnectivity;
    using Zenledor.VDEDatabaseStructXml;
    using Zenledor.VDEFacade;
    using Zenledor.VDEHModel;
    using Zenledor.VDETrendCorrelations;

    /// <summary>
    /// Класс страницы анализа БД в графическом исполнении
    /// </summary>
    internal partial class StructPageAnalysis : StructPage
    {
        /// <summary>
        /// Обновить иконку указанного узла структуры
        /// </summary>
        private void UpdateStructNodeIcon(TreeNode treeNode)
        {
            // Only nodes whose Tag is a StructNode carry status; any other node keeps its current
            // icon and tooltip.
            if (treeNode == null || !(treeNode.Tag is StructNode))
            {
                return;
            }
            StructNode structNode = treeNode.Tag as StructNode;
            Guid structNodeId = structNode.Identifier;
            // Formula nodes report under their ParentMachine rather than their tree parent. A node
            // with no parent gets Guid.Empty, which matches only an entry keyed by the empty Guid.
            Guid parentNodeId = (structNode is MonitoringFormulasNode) ?
                ((MonitoringFormulasNode)structNode).ParentMachine.Identifier : ((structNode is MonitoringFormulaNode) ?
                ((MonitoringFormulaNode)structNode).ParentMachine.Identifier : ((structNode.ParentNode == null) ? Guid.Empty : structNode.ParentNode.Identifier));

            // These are tri-state flags: -1 means no entry was found, 0 means the last inspection
            // had no (full) data, and 1 means it had. machineFullIsData turns false as soon as any
            // aggregated point has a false PointData entry.
            int pointIsData = -1;
            int pointIsFullData = -1;
            bool machineFullIsData = true;
            if (structNode is PointNode)
            {
                PointNode pointNode = structNode as PointNode;
                MachineNode pointParentMachineNode = pointNode.ParentMachine;

                SubEntitiesDO evtSubEntities;
                // A point's own data flags are looked up in the SubEntitiesDO stored under its
                // parent machine. Its PointData and PointFullData dictionaries are keyed by point
                // Guid.
                if (m_DatabaseAlarms.TryGetValue(pointParentMachineNode.Identifier, out evtSubEntities))
                {
                    if (evtSubEntities.PointData.ContainsKey(pointNode.Identifier))
                    {
                        // true maps to 1 and false to 0; a missing key leaves the flag at -1.
                        pointIsData = evtSubEntities.PointData[pointNode.Identifier] ? 1 : 0;
                    }
                    if (evtSubEntities.PointFullData.ContainsKey(pointNode.Identifier))
                    {
                        pointIsFullData = evtSubEntities.PointFullData[pointNode.Identifier] ? 1 : 0;
                    }
                }
            }

            // Normal is the status kept when no entry raises it.
            EventStatusTypes eventTypeNode = EventStatusTypes.Normal;
            // For element and parameter groups the status is aggregated over their child points,
            // and the greatest EventStatusTypes value wins. pointIsData becomes 1 if any point had
            // data, and 0 if entries exist but none had. Example: point A has PointData true and
            // PointFullData false, and point B has PointData false. The result is pointIsData 1,
            // pointIsFullData 0 and machineFullIsData false.
            if (structNode is MachineElementNode)
            {
                if (m_DatabaseAlarms.TryGetValue(parentNodeId, out SubEntitiesDO evtSubEntities))
                {
                    MachineElementNode machineElementNode = (MachineElementNode)structNode;
                    PointsNode pointsNode = machineElementNode.ModelElement.Points;
                    foreach (PointNode pn in pointsNode.PointNodes)
                    {
                        if (evtSubEntities.Point.ContainsKey(pn.Identifier) &&
                            eventTypeNode < evtSubEntities.Point[pn.Identifier])
                        {
                            eventTypeNode = evtSubEntities.Point[pn.Identifier];
                        }
                        if (evtSubEntities.PointData.ContainsKey(pn.Identifier))
                        {
                            bool lastInspOK = evtSubEntities.PointData[pn.Identifier];
                            // The first PointData entry moves the flag from -1 to 0, and any true
                            // entry then raises it to 1; it does not drop back.
                            if (pointIsData == -1)
                            {
                                pointIsData = 0;
                            }
                            if (lastInspOK)
                            {
                                pointIsData = 1;
                            }
                            machineFullIsData = machineFullIsData && lastInspOK;
                        }
                        if (evtSubEntities.PointFullData.ContainsKey(pn.Identifier))
                        {
                            bool lastInspOK = evtSubEntities.PointFullData[pn.Identifier];
                            // Full data is assumed once an entry exists, until a point turns up
                            // that had data but not full data, which sets the flag to 0.
                            if (pointIsFullData == -1)
                            {
                                pointIsFullData = 1;
                            }
                            if (!lastInspOK && evtSubEntities.PointData[pn.Identifier])
                            {
                                pointIsFullData = 0;
                            }
                        }
                    }
                }
            }
            else if (structNode is MonitoringFormulasNode)
            {
                // Formula groups only take the worst status among their formulas; their data flags
                // stay at -1.
                if (m_DatabaseAlarms.TryGetValue(parentNodeId, out SubEntitiesDO evtSubEntities))
                {
                    MonitoringFormulasNode monFormulasNode = (MonitoringFormulasNode)structNode;
                    foreach (KeyValuePair<Guid, MonitoringFormulaNode> nodeItem in monFormulasNode)
                    {
                        if (evtSubEntities.Point.ContainsKey(nodeItem.Value.Identifier) &&
                            eventTypeNode < evtSubEntities.Point[nodeItem.Value.Identifier])
                        {
                            eventTypeNode = evtSubEntities.Point[nodeItem.Value.Identifier];
                        }
                    }
                }
            }
            else if (structNode is MachineParametersNode)
            {
                // Parameter groups repeat the element-group aggregation over their PointNodes,
                // looked up under their ParentNode.
                MachineParametersNode machineParamsNode = structNode as MachineParametersNode;
                SubEntitiesDO evtSubEntities;
                if (m_DatabaseAlarms.TryGetValue(machineParamsNode.ParentNode.Identifier, out evtSubEntities))
                {
                    foreach (PointNode pointNode in machineParamsNode.PointNodes)
                    {
                        if (evtSubEntities.Point.ContainsKey(pointNode.Identifier) &&
                            eventTypeNode < evtSubEntities.Point[pointNode.Identifier])
                        {
                            eventTypeNode = evtSubEntities.Point[pointNode.Identifier];
                        }
                        if (evtSubEntities.PointData.ContainsKey(pointNode.Identifier))
                        {
                            bool lastInspOK = evtSubEntities.PointData[pointNode.Identifier];
                            if (pointIsData == -1)
                            {
                                pointIsData = 0;
                            }
                            if (lastInspOK)
                            {
                                pointIsData = 1;
                            }
                            machineFullIsData = machineFullIsData && lastInspOK;
                        }
                        if (evtSubEntities.PointFullData.ContainsKey(pointNode.Identifier))
                        {
                            bool lastInspOK = evtSubEntities.PointFullData[pointNode.Identifier];
                            if (pointIsFullData == -1)
                            {
                                pointIsFullData = 1;
                            }
                            if (!lastInspOK && evtSubEntities.PointData[pointNode.Identifier])
                            {
                                pointIsFullData = 0;
                            }
                        }
                    }
                }
            }
            else if (m_DatabaseAlarms.ContainsKey(structNodeId))
            {
                // A node that has its own entry in m_DatabaseAlarms takes the AlarmType, IsData
                // and IsFullData stored there instead of aggregating.
                eventTypeNode = m_DatabaseAlarms[structNodeId].AlarmType;
                pointIsData = m_DatabaseAlarms[structNodeId].IsData;
                pointIsFullData = m_DatabaseAlarms[structNodeId].IsFullData;
            }
            else
            {
                // A fresh Guid matches no key, so the second lookup below can only succeed for
                // ordinary point nodes. For those, the machine is found through
                // ParentMachineModelNode.ParentNode; the listed special point kinds are excluded.
                Guid ortMachineNodeId = Guid.NewGuid();
                if (structNode is PointNode && !(structNode is OutRoutePointNode) &&
                    !(structNode is LongSignalPointNode) && !(structNode is DeviceAPFPointNode) &&
                    !(structNode is BumpTestPointNode))
                {
                    ortMachineNodeId = ((PointNode)structNode).ParentMachineModelNode.ParentNode.Identifier;
                }
                // The parent's entry is tried first, and the machine entry is consulted only when
                // the parent has none.
                if (m_DatabaseAlarms.TryGetValue(parentNodeId, out SubEntitiesDO evtSubEntities))
                {
                    if (evtSubEntities.Point.ContainsKey(structNodeId))
                    {
                        eventTypeNode = evtSubEntities.Point[structNodeId];
                    }
                }
                else if (m_DatabaseAlarms.TryGetValue(ortMachineNodeId, out evtSubEntities))
                {
                    if (evtSubEntities.Point.ContainsKey(structNodeId))
                    {
                        eventTypeNode = evtSubEntities.Point[structNodeId];
                    }
                }
            }

            // The icon key is built by appending suffixes to the node's IconName. For example, a
            // warned node with no data ends with _ExclamationWarning_Disabled.
            string iconName = structNode.IconName;

            // The tooltip is rebuilt from scratch on every refresh, so no text from an earlier
            // status remains.
            treeNode.ToolTipText = "";

            if ((eventTypeNode == EventStatusTypes.Warning) || (eventTypeNode == EventStatusTypes.WarningForging))
            {
                iconName += "_ExclamationWarning";
                treeNode.ToolTipText += ResourceLoaderStr.GetString("tpgAnalysisPlantsTreeToolTipWarning");
            }
            else if ((eventTypeNode == EventStatusTypes.AlarmForging) || (eventTypeNode == EventStatusTypes.AlarmEquipments))
            {
                iconName += "_ExclamationAlarm";
                treeNode.ToolTipText += ResourceLoaderStr.GetString("tpgAnalysisPlantsTreeToolTipAlarm");
            }
            string detailsOnInspFromIntervals = "";
            // The date range is mentioned only when the user has narrowed the interval; the
            // default MinValue to MaxValue range adds nothing.
            if (ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin != DateTime.MinValue
                || ModeWindow1DB.CurrentDBUserSettings.TimeInterval.End != DateTime.MaxValue)
            {
                detailsOnInspFromIntervals = string.Format(ResourceLoaderStr.GetString("tpgAnalysisPlantsTreeToolTipDataInterval"),
                    ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin.ToShortDateString(),
                    ModeWindow1DB.CurrentDBUserSettings.TimeInterval.End.ToShortDateString());
            }
            // Alarm text gets the range appended only when the interval is used for alarm display,
            // while the data messages below append it regardless.
            if (treeNode.ToolTipText != "" && ModeWindow1DB.CurrentDBUserSettings.TimeInterval.UseForAlarmsDisplay)
            {
                treeNode.ToolTipText += detailsOnInspFromIntervals;
            }

            treeNode.ForeColor = SystemColors.WindowText;
            // The incomplete-data note is shown when a point had data without full data or an
            // aggregated point lacked data. It is skipped when pointIsData is 0, because that case
            // gets the no-data message below.
            if ((pointIsFullData == 0) || (!machineFullIsData))
            {
                if (pointIsData != 0)
                {
                    if (treeNode.ToolTipText != "")
                    {
                        // Messages are separated by a line break only when text already precedes
                        // them.
                        treeNode.ToolTipText += "\r\n";
                    }
                    treeNode.ToolTipText += ResourceLoaderStr.GetString("tpgAnalysisPlantsTreeToolTipNotFullDataLastInsp");
                    treeNode.ToolTipText += detailsOnInspFromIntervals;
                }
            }

            // The node is greyed out when its last inspection had no data. Machines and machine
            // elements are also greyed out when nothing was found for them at all (-1).
            if (pointIsData == 0 ||
                ((structNode is MachineNode || structNode is MachineElementNode) && pointIsData == -1))
            {
                iconName += "_Disabled";
                treeNode.ForeColor = SystemColors.GrayText;
                if (treeNode.ToolTipText != "")
                {
                    treeNode.ToolTipText += "\r\n";
                }
                treeNode.ToolTipText += ResourceLoaderStr.GetString("tpgAnalysisPlantsTreeToolTipNoData");
                if (treeNode.ToolTipText != "")
                {
                    treeNode.ToolTipText += detailsOnInspFromIntervals;
                }
            }

            // The composed image has to exist in the image list before ImageKey and
            // SelectedImageKey refer to it.
            AddIconDetails(iconName, (Icon)structNode.NodeIcon);

            treeNode.ImageKey = iconName;
            treeNode.SelectedImageKey = iconName;
        }

        /// <summary>
        /// Adds a composed icon to m_Images16x16 under ImageKey the first time that key is seen;
        /// later calls with the same key add nothing. The combined suffixes are tested before the
        /// bare _Brown, since a key such as X_ExclamationAlarm_Brown also contains _Brown. Keys
        /// that match none of the patterns add nothing here, and UpdateStructNodeIcon in this file
        /// builds only the exclamation and _Disabled suffixes.
        /// </summary>
        private void AddIconDetails(string ImageKey, Icon ico)
        {
            if (ImageKey.Contains("_ExclamationWarning_Disabled"))
            {
                if (!m_Images16x16.Images.ContainsKey(ImageKey))
                {
                    // The base icon is greyed by DisableIcon, and the warning mark is layered over
                    // it at the base icon's size.
                    m_Images16x16.Images.Add(ImageKey,
                        IconTools.CombineIcons(new Icon[] { IconTools.DisableIcon(ico), ResourceLoaderGra.GetIcon("ExclamationWarning") }, ico.Size));
                }
                return;
            }

            if (ImageKey.Contains("_ExclamationAlarm_Disabled"))
            {
                if (!m_Images16x16.Images.ContainsKey(ImageKey))
                {
                    // Same composition as the warning case, with the alarm mark over the greyed
                    // icon.
                    m_Images16x16.Images.Add(ImageKey,
                        IconTools.CombineIcons(new Icon[] { IconTools.DisableIcon(ico), ResourceLoaderGra.GetIcon("ExclamationAlarm") }, ico.Size));
                }
                return;
            }

            if (ImageKey.Contains("_ExclamationWarning_Brown"))
            {
                if (!m_Images16x16.Images.ContainsKey(ImageKey))
                {
                    // The FulvousIcon version of the base icon takes the place of the greyed one
                    // under the mark.
                    m_Images16x16.Images.Add(ImageKey,
                        IconTools.CombineIcons(new Icon[] { IconTools.FulvousIcon(ico), ResourceLoaderGra.GetIcon("ExclamationWarning") }, ico.Size));
                }
                return;
            }

            if (ImageKey.Contains("_ExclamationAlarm_Brown"))
            {
                if (!m_Images16x16.Images.ContainsKey(ImageKey))
                {
                    m_Images16x16.Images.Add(ImageKey,
                        IconTools.CombineIcons(new Icon[] { IconTools.FulvousIcon(ico), ResourceLoaderGra.GetIcon("ExclamationAlarm") }, ico.Size));
                }
                return;
            }

            if (ImageKey.Contains("_Brown"))
            {
                if (!m_Images16x16.Images.ContainsKey(ImageKey))
                {
                    // A plain _Brown key gets the FulvousIcon version of the base icon with no
                    // mark.
                    m_Images16x16.Images.Add(ImageKey, IconTools.FulvousIcon(ico));
                }
                return;
            }
        }

        /// <summary>
        /// Reloads alarm state and refreshes every node's icon. The drag-drop import and BeginWork
        /// call it after the data may have changed.
        /// </summary>
        private void UpdateTreeIcons()
        {
            // The old dictionary is emptied before being replaced. A null from the controller
            // becomes an empty dictionary, so nodes then show no alarm marks.
            m_DatabaseAlarms.Clear();
            m_DatabaseAlarms = m_AnalysisModeController.GetDatabaseAlarms() ?? new Dictionary<Guid, SubEntitiesDO>();
            // The main form is repainted before the long walk, so pending UI changes are visible
            // while the wait cursor is up.
            MainForm.TheForm.Update();
            MainForm.UseWaitCursorForLongOperation();
            foreach (TreeNode treeNode in dbTreeControl.Nodes)
            {
                UpdateStructNodeIcon(treeNode);
                UpdateChildNodesIcons(treeNode);
            }

            // The APF and long-signal point ID collections are refreshed from the same controller
            // after the tree walk.
            m_apfShopMachinePointIDs.Clear();
            m_apfShopMachinePointIDs = m_AnalysisModeController.GetAPFRunUpCoastDownPointsForGUI();

            m_lsShopMachinePointIDs.Clear();
            m_lsShopMachinePointIDs = m_AnalysisModeController.GetLongSignalPointsForGUI();
        }

        /// <summary>
        /// A recursive pre-order walk: each child is updated before its own children.
        /// </summary>
        private void UpdateChildNodesIcons(TreeNode node)
        {
            foreach (TreeNode treeNode in node.Nodes)
            {
                UpdateStructNodeIcon(treeNode);
                UpdateChildNodesIcons(treeNode);
            }
        }

        /// <summary>
        /// Rebuilds the additional-data subtree under every machine below rootNode. It recurses
        /// through non-machine nodes but does not recurse into machines.
        /// </summary>
        private void ResetAdditionalData(TreeNode rootNode)
        {
            foreach (TreeNode treeNode in rootNode.Nodes)
            {
                if (treeNode.Tag is MachineNode)
                {
                    // машина
                    MachineNode machNode = (MachineNode)treeNode.Tag;
                    machNode.RefreshAdditionalData();
                    machNode.ModelMachine.RefreshVibroPoints();
                    // A machine whose only child is the "stub" node has not had its children
                    // loaded yet, so only loaded machines are patched here.
                    bool dataLoaded = !(treeNode.Nodes.Count == 1 && treeNode.Nodes[0].Text == "stub");
                    if (dataLoaded)
                    {
                        // The additional-data node is expected as the last child. It is removed
                        // and then recreated only if the machine still has ORTPoints,
                        // LongSignalPoints, DeviceAPFPoints or BumpTestPoints, so it disappears
                        // once all of them are empty.
                        if (treeNode.Nodes.Count > 0 && treeNode.Nodes[treeNode.Nodes.Count - 1].Tag is AdditionalDataNode)
                        {
                            treeNode.Nodes[treeNode.Nodes.Count - 1].Remove();
                        }
                        if ((machNode.ORTPoints.Count != 0) || (machNode.LongSignalPoints.Count != 0) ||
                            (machNode.DeviceAPFPoints.Count != 0) || (machNode.BumpTestPoints.Count != 0))
                        {
                            CreateSubNodesTree(AddNodeToTree(treeNode, machNode.AdditionalDataNode));
                        }
                    }
                }
                else
                {
                    // не машина
                    ResetAdditionalData(treeNode);
                }
            }
        }

        /// <summary>
        /// A time interval change triggers the same full refresh as an external data change.
        /// </summary>
        private void TimeIntervalChangedEventHandler(object sender, EventArgs e)
        {
            RefreshDataBaseTreeOnDataChanged();
        }

        /// <summary>
        /// Before one of the two tabs is left, the current data page is saved. 1 - e.TabPageIndex
        /// is the other tab; for example, leaving tab 0 targets tab 1. If saving fails the switch
        /// is cancelled and the current page stays shown.
        /// </summary>
        private void m_DataAndConfigPages_Deselecting(object sender, TabControlCancelEventArgs e)
        {
            try
            {
                // An index of -1 names no tab, so there is nothing to switch.
                if (e.TabPageIndex == -1)
                {
                    return;
                }

                // The data page is read before the switch, because TryChangeDataConfigPages
                // repoints m_DataPages to the other tab's control.
                DataPage dataPage = null;
                if (m_DataPages != null && m_DataPages.SelectedTab != null)
                {
                    dataPage = m_DataPages.SelectedTab.Tag as DataPage;
                }

                if (TryChangeDataConfigPages(1 - e.TabPageIndex))
                {
                    if (dataPage != null)
                    {
                        // The outgoing data page is detached from the main toolbar and hidden,
                        // together with its tab.
                        UnbindDataPageToolBarFromMainToolbar(dataPage);
                        dataPage.Hide();
                    }
                    e.TabPage.Hide();
                }
                else
                {
                    e.Cancel = true;
                }
            }
            catch (VDException ex)
            {
                MainForm.TreatVDException(ex);
            }
        }

        /// <summary>
        /// After the switch the new tab is shown, the selected tree node's data is reloaded into
        /// it, and its current data page is bound to the main toolbar. This reverses what the
        /// Deselecting handler undid.
        /// </summary>
        private void m_DataAndConfigPages_Selected(object sender, TabControlEventArgs e)
        {
            try
            {
                if (e.TabPageIndex == -1)
                {
                    return;
                }

                e.TabPage.Show();
                TreeNode node = dbTreeControl.SelectedNode;
                if (node != null)
                {
                    // Reloading goes through the tree-selection handler with a synthetic
                    // TreeViewEventArgs for the selected node.
                    dbTreeControlLoadSelectedNodeData(this, new TreeViewEventArgs(node));
                }
                DataPage dataPage = null;
                if (m_DataPages != null && m_DataPages.SelectedTab != null)
                {
                    dataPage = m_DataPages.SelectedTab.Tag as DataPage;
                }
                if (dataPage != null)
                {
                    BindDataPageToolBarToMainToolbar(dataPage);
                    dataPage.Show();
                }
            }
            catch (VDException ex)
            {
                MainForm.TreatVDException(ex);
            }
        }

        /// <summary>
        /// Saves the current data page, then makes the TabControl inside tab newIndex the active
        /// m_DataPages. It returns false without switching when saving fails; with no data pages
        /// there is nothing to save. When multi-datapage work is on, it is detached from the old
        /// control and reattached to the new one.
        /// </summary>
        private bool TryChangeDataConfigPages(int newIndex)
        {
            bool success = true;
            if (m_DataPages != null && m_DataPages.TabCount > 0)
            {
                success = SaveAndQuitDatapage(m_DataPages.SelectedTab);
            }
            if (!success)
            {
                return false;
            }

            // Each tab is expected to host its data TabControl as its first control; the as cast
            // yields null otherwise.
            TabControl newDataPages = m_DataAndConfigPages.TabPages[newIndex].Controls[0] as TabControl;
            if (!m_MultiDatapageWorkUsed)
            {
                m_DataPages = newDataPages;
            }
            else
            {
                UnuseMultiDatapageWork();
                m_DataPages = newDataPages;
                UseMultiDatapageWork();
            }
            return true;
        }

        /// <summary>
        /// Hides the two-tab container while keeping the data pages visible. Tab 0 is selected
        /// first, then m_DataPages is moved out to the container's parent. ShowConfigPagesTab
        /// reverses the move.
        /// </summary>
        private void HideConfigPagesTab()
        {
            if (m_DataAndConfigPages.SelectedIndex != 0)
            {
                m_DataAndConfigPages.SelectedIndex = 0;
            }
            m_DataAndConfigPages.Hide();
            m_DataPages.Parent = m_DataAndConfigPages.Parent;
        }

        private void ShowConfigPagesTab()
        {
            m_DataAndConfigPages.Show();
            // Puts the data pages back into tab 0, undoing HideConfigPagesTab.
            m_DataPages.Parent = m_DataAndConfigPages.TabPages[0];
        }

        private void StructPageAnalysis_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // The file list is read from the drop data. The import is posted with BeginInvoke,
                // so the drop event returns before the modal import dialog opens.
                IDataObject data = e.Data;
                object Data = data.GetData(DataFormats.FileDrop);
                string[] fileNames = Data as string[];
                object[] pars = new object[] { fileNames };

                // The main form is brought to the foreground, because a drop can arrive while
                // another application's window is active.
                MainForm.TheForm.Activate();
                BeginInvoke(new DragFilesDelegate(DragFilesDelegateMethod), pars);
            }
            catch (VDException ex)
            {
                MainForm.TreatVDException(ex);
            }
        }

        /// <summary>
        /// Lets the user confirm the dropped files and imports the chosen inspections, trends and
        /// diagnostic reports. It then refreshes the tree icons, the current page and the event log
        /// icon. Cancelling the dialog imports nothing.
        /// </summary>
        private void DragFilesDelegateMethod(string[] fileNames)
        {
            try
            {
                DlgImportFiles ImportDialog = new DlgImportFiles(fileNames);

                DialogResult dialogResult = ImportDialog.ShowDialog(MainForm.TheForm);

                if (dialogResult != DialogResult.OK)
                {
                    return;
                }

                // The import uses the dialog's FileNames list, not the dropped array.
                List<string> filenames = ImportDialog.FileNames;
                ImportFilesController controller = new ImportFilesController(MainForm.CurConnectController);
                controller.ImportInspections(filenames, ImportDialog.ImportInspections,
                   ImportDialog.ImportTrends, ImportDialog.ImportDiagReports);
                
                MainForm.UseWaitCursorForLongOperation();

                UpdateTreeIcons();
                RefreshDataOnCurrentPage();
                MainForm.UpdateEventLogIcon();
            }
            catch (VDException ex)
            {
                MainForm.TreatVDException(ex);
            }
        }

        private void StructPageAnalysis_DragOver(object sender, DragEventArgs e)
        {
            // Only file drops are accepted, and only as copies.
            if (e.Data == null || !e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.None;
            }
            else
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// Обработка перед раскрытием меню дерева
        /// реализована с целью учета размера иконок контескстного меню
        /// </summary>
        private void cmnuTree_Opening(object sender, CancelEventArgs e)
        {
            MenuTools.AdjustControlSize(cmnuTree);
        }

        /// <summary>
        /// Произвести локализацию элементов управления страницы и загрузку иконок
        /// </summary>
        protected override void LocalizeAndLoadImages()
        {
            // Menu texts come from ResourceLoaderStr keys and menu images from ResourceLoaderGra.
            mnuExportData.Text = ResourceLoaderStr.GetString("mnuFileExportDataText");
            mnuExportDataInsp.Text = ResourceLoaderStr.GetString("mnuFileExportDataInspText");
            mnuExportDataORT.Text = ResourceLoaderStr.GetString("mnuFileExportDataORTText");
            mnuExportDataBumpTest.Text = ResourceLoaderStr.GetString("mnuFileExportDataBumpTestText");
            mnuExportDataAPFRunUpCoastDown.Text = ResourceLoaderStr.GetString("mnuFileExportDataAPFRunUpCoastDownText");
            mnuExportDataLongSignals.Text = ResourceLoaderStr.GetString("mnuFileExportDataLongSignalsText");
            mnuImportData.Text = ResourceLoaderStr.GetString("mnuFileImportDataText");
            mnuImportDataInsp.Text = ResourceLoaderStr.GetString("mnuFileImportDataInspText");
            mnuImportDataTrends.Text = ResourceLoaderStr.GetString("mnuFileImportDataTrendsText");
            mnuImportDataDiagRep.Text = ResourceLoaderStr.GetString("mnuFileImportDataDiagRepText");
            mnuImportDataORT.Text = ResourceLoaderStr.GetString("mnuFileImportDataORTText");
            mnuImportDataBumpTest.Text = ResourceLoaderStr.GetString("mnuFileImportDataBumpTestText");
            mnuImportDataAPFRunUpCoastDown.Text = ResourceLoaderStr.GetString("mnuFileImportDataAPFRunUpCoastDownText");
            mnuImportDataLongSignals.Text = ResourceLoaderStr.GetString("mnuFileImportDataLongSignalsText");
            mnuRecalculate.Text = ResourceLoaderStr.GetString("mnuFileRecalculateText");
            mnuDeleteData.Text = ResourceLoaderStr.GetString("mnuEditDeleteNodeDataText");
            mnuRenameOutroutePoint.Text = ResourceLoaderStr.GetString("mnuEditRenameORTPointText");
            mnuDeleteOutroutePoint.Text = ResourceLoaderStr.GetString("mnuEditDeleteORTPointText");
            mnuDeleteLongSignalPoint.Text = ResourceLoaderStr.GetString("mnuEditDeleteLongSignalPointText");
            mnuDeleteDeviceAPFPoint.Text = ResourceLoaderStr.GetString("mnuEditDeleteDeviceAPFPointText");
            mnuDeleteBumpTestPoint.Text = ResourceLoaderStr.GetString("mnuEditDeleteBumpTestPointText");
            mnuDeleteSyncwaves.Text = ResourceLoaderStr.GetString("mnuEditDeleteSyncwavesText");
            mnuMachineFormulas.Text = ResourceLoaderStr.GetString("mnuViewMachineFormulasText");
            mnuRegimeParameters.Text = ResourceLoaderStr.GetString("mnuViewRegimeParamsText");
            mnuViewObjectTips.Text = ResourceLoaderStr.GetString("mnuViewObjectTipsText");
            mnuViewObjectProp.Text = ResourceLoaderStr.GetString("mnuViewObjectPropText");

            mnuExportData.Image = ResourceLoaderGra.GetBitmap("Export-Insp_16x16");
            mnuImportData.Image = ResourceLoaderGra.GetBitmap("Import-Insp_16x16");
            mnuRecalculate.Image = ResourceLoaderGra.GetBitmap("Calc_16x16");
            mnuDeleteData.Image = ResourceLoaderGra.GetBitmap("Delete-Blue_16x16");
            mnuRenameOutroutePoint.Image = ResourceLoaderGra.GetBitmap("Rename");
            mnuDeleteOutroutePoint.Image = ResourceLoaderGra.GetBitmap("Delete-Blue_16x16");
            mnuRenameLongSignalPoint.Image = ResourceLoaderGra.GetBitmap("Rename");
            mnuDeleteLongSignalPoint.Image = ResourceLoaderGra.GetBitmap("Delete-Blue_16x16");
            mnuRenameDeviceAPFPoint.Image = ResourceLoaderGra.GetBitmap("Rename");
            mnuDeleteDeviceAPFPoint.Image = ResourceLoaderGra.GetBitmap("Delete-Blue_16x16");
            mnuRenameBumpTestPoint.Image = ResourceLoaderGra.GetBitmap("Rename");
            mnuDeleteBumpTestPoint.Image = ResourceLoaderGra.GetBitmap("Delete-Blue_16x16");
            mnuDeleteSyncwaves.Image = ResourceLoaderGra.GetBitmap("Delete-Blue_16x16");
        }

        /// <summary>
        /// Текущий объект управления (данные объекта управления на текущей странице)
        /// </summary>
        protected override object CurrentDataObject
        {
            get
            {
                // The operable node's Tag is the object that commands act on; the result is null
                // when no node is operable.
                TreeNode node = dbTreeControl.OperableNode;
                if (node == null)
                {
                    return null;
                }
                return node.Tag;
            }
        }

        /// <summary>
        /// Обработчик извне сообщения об изменении данных (вызывается из главной формы)
        /// </summary>
        protected override void ExternalDataChangedEventHandler(object sender, EventArgs args)
        {
            // External data changes rebuild the tree through the same path as time interval
            // changes.
            RefreshDataBaseTreeOnDataChanged();
        }

        /// <summary>
        /// Начальная инициализация
        /// с учетом контекста
        /// </summary>
        /// <remarks>
        /// выделен для случая AnalysisMode по той причине,
        /// что (1) m_DataAndConfigPages может быть null,
        /// (2) сначала делается InitializeContext, затем BeginWork 
        /// </remarks>
        public override void InitializeContext(TabControl tabDataPages, MainForm mainForm)
        {
            // m_DataPages is cleared, so the first TryChangeDataConfigPages has nothing to save
            // and simply adopts the TabControl of the tab stored in
            // ModeAnalysis_ObjectPropPagesActive (true selects tab 1).
            base.InitializeContext(tabDataPages, mainForm);
            m_DataAndConfigPages = tabDataPages;
            m_DataPages = null;
            int pageIndex = Properties.Settings.Default.ModeAnalysis_ObjectPropPagesActive ? 1 : 0;
            // SelectedIndex is set before BeginWork attaches the Deselecting and Selected
            // handlers, so this change runs no save logic.
            m_DataAndConfigPages.SelectedIndex = pageIndex;
            TryChangeDataConfigPages(pageIndex);
            // When object properties are turned off, the tab container is hidden and the data
            // pages are shown on their own.
            if (!Properties.Settings.Default.ModeAnalysis_ViewObjectProp)
            {
                HideConfigPagesTab();
            }
        }

        /// <summary>
        /// Произвести начальные действия при активации страницы
        /// </summary>
        public override void BeginWork()
        {
            // Controllers are recreated on each activation and released in TryEndWork.
            m_StructCfgController = new VDEStructureConfigController(MainForm.CurConnectController,
                ClientMode.AnalysisMode, CurrentStructure.PLAN_SHOP_MACHINECONFIG);
            m_AnalysisModeController = new AnalysisModeController(MainForm.CurConnectController);
            // Alarm data left from an earlier activation is dropped before the tree is built.
            m_DatabaseAlarms.Clear();

            try
            {
                // The tree is loaded with normal drawing inside BeginUpdate/EndUpdate, and
                // owner-drawn text is restored afterwards, also on failure. A VDException aborts
                // activation before icons and handlers are set up.
                dbTreeControl.DrawMode = TreeViewDrawMode.Normal;
                dbTreeControl.BeginUpdate();
                LoadDataBaseTree();
                dbTreeControl.EndUpdate();
                dbTreeControl.DrawMode = TreeViewDrawMode.OwnerDrawText;
            }
            catch (VDException ex)
            {
                dbTreeControl.EndUpdate();
                dbTreeControl.DrawMode = TreeViewDrawMode.OwnerDrawText;
                MainForm.TreatVDException(ex);
                return;
            }

            UpdateTreeIcons();

            // запрет задержки загрузки дополнительных данных в дерево
            dbTreeControl.DisableDelayLoadOnce();

            // Expansion and selection saved by TryEndWork are restored; if no node ends up
            // selected, the first root is selected.
            dbTreeControl.LoadStateFrom(ModeWindow1DB.CurrentDBUserSettings.DBTreeStatePlants);
            if ((dbTreeControl.SelectedNode == null) && (dbTreeControl.Nodes.Count > 0))
            {
                dbTreeControl.SelectedNode = dbTreeControl.Nodes[0];
            }
            dbTreeControl.ShowNodeToolTips = Properties.Settings.Default.ModeAnalysis_ViewObjectTips;
            // Handlers added here are removed in TryEndWork. Removal works with new delegate
            // instances because delegates compare equal by target and method.
            ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged += new EventHandler<EventArgs>(TimeIntervalChangedEventHandler);
            BindToMainCommandController();
            UseMultiDatapageWork();
            m_DataAndConfigPages.Deselecting += new TabControlCancelEventHandler(m_DataAndConfigPages_Deselecting);
            m_DataAndConfigPages.Selected += new TabControlEventHandler(m_DataAndConfigPages_Selected);
            // The -= before += keeps a single subscription even if BeginWork runs again without
            // TryEndWork.
            ModeWindow1DB.CurrentDBUserSettings.OnShowModeNamesPointForTreeChanges -= OnShowModeNamesPointForTreeChangesHandler;
            ModeWindow1DB.CurrentDBUserSettings.OnShowModeNamesPointForTreeChanges += OnShowModeNamesPointForTreeChangesHandler;
            ModeWindow1DB.CurrentDBUserSettings.OnShowModeNamesPointForTrendChanges -= OnShowModeNamesPointForTrendChangesHandler;
            ModeWindow1DB.CurrentDBUserSettings.OnShowModeNamesPointForTrendChanges += OnShowModeNamesPointForTrendChangesHandler;
        }

        /// <summary>
        /// Произвести завершающие действия при закрытии страницы
        /// </summary>
        /// <param name="noSave">true - страница закрывается без запроса о сохранении изменений</param>
        /// <returns>возможность закрытия</returns>
        public override bool TryEndWork(bool noSave)
        {
            // The tree can veto closing; in that case nothing is saved or torn down.
            if (!dbTreeControl.CanClose())
            {
                return false;
            }
            // The last data page name and the active tab are written to settings before the save
            // attempt, so they are recorded even when closing is then refused.
            if (m_DataPages != null && m_DataPages.TabPages.Count > 0 && m_DataPages.SelectedTab != null)
            {
                Properties.Settings.Default.LastDataPage_ModeAnalysis = m_DataPages.SelectedTab.Text;
            }

            if (m_DataAndConfigPages != null)
            {
                Properties.Settings.Default.ModeAnalysis_ObjectPropPagesActive =
                    m_DataAndConfigPages.SelectedIndex != 0;
            }
            bool endWork = true;
            try
            {
                // With noSave false, a failed save keeps the page open: endWork becomes false and
                // the teardown in finally is skipped. If the save throws, endWork is still true,
                // so finally tears the page down before the exception propagates.
                if(!noSave)
                {
                    if(!SaveAndQuitDatapage(m_DataPages.SelectedTab))
                    {
                        endWork = false;
                    }
                }
            }
            finally 
            {
                if (endWork)
                {
                    // The data pages are moved back into tab 0 if HideConfigPagesTab had taken
                    // them out.
                    if (!Properties.Settings.Default.ModeAnalysis_ViewObjectProp)
                    {
                        ShowConfigPagesTab();
                    }
                    if (m_DataAndConfigPages != null)
                    {
                        m_DataAndConfigPages.Deselecting -= new TabControlCancelEventHandler(m_DataAndConfigPages_Deselecting);
                        m_DataAndConfigPages.Selected -= new TabControlEventHandler(m_DataAndConfigPages_Selected);
                    }
                    PathToCurrentObject = "";
                    RemoveAllDataPages();
                    // Tree state is saved before the nodes are cleared, so the next BeginWork can
                    // restore it with LoadStateFrom.
                    dbTreeControl.SaveStateTo(ModeWindow1DB.CurrentDBUserSettings.DBTreeStatePlants);
                    dbTreeControl.ClearNavigationHistory();
                    dbTreeControl.BeginUpdate();
                    dbTreeControl.Nodes.Clear();
                    dbTreeControl.EndUpdate();
                    MainForm.CopyPasteObject = null;
                    ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged -= new EventHandler<EventArgs>(TimeIntervalChangedEventHandler);
                    ModeWindow1DB.CurrentDBUserSettings.OnShowModeNamesPointForTreeChanges -= OnShowModeNamesPointForTreeChangesHandler;
                    ModeWindow1DB.CurrentDBUserSettings.OnShowModeNamesPointForTrendChanges -= OnShowModeNamesPointForTrendChangesHandler;
                    UnuseMultiDatapageWork();
                    UnbindFromMainCommandController();
                    
                    try
                    {
                        // Exceptions from disposing the structure controller are ignored, so the
                        // remaining cleanup still runs.
                        if (m_StructCfgController != null)
                        {
                            m_StructCfgController.Dispose();
                        }
                    }
                    catch (Exception)
                    {
                    }
                    m_StructCfgController = null;
                    m_AnalysisModeController = null;
                    m_DatabaseAlarms.Clear();
                }
            }
            return endWork;
        }

        /// <summary>
        /// Дерево БД
        /// </summary>
        public override DBTreeControl NavigableTree
        {
            get
            {
                return dbTreeControl;
            }
        }

        /// <summary>
        /// Освобождение ресурсов
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds designer-created components. They are disposed only on an explicit
            // Dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
