/*
 * Implements the command handlers behind the analysis page's structure tree, plus a few helpers.
 * Each command is an _Execute/_Update pair: Update sets Visible, Enabled and, for view toggles,
 * Checked from the selected CurrentDataObject, the user rights and persisted settings, and Execute
 * performs the action. Delete and rename handlers confirm with the user, call the machine's point
 * collections or m_AnalysisModeController, then patch dbTreeControl locally, passing any
 * VDException to MainForm.TreatVDException. View toggles flip Properties.Settings.Default flags
 * and add or remove tree nodes or tabs to match. The helpers check import file names, summarize
 * import results and cache alarm or disabled icon variants in m_Images16x16.
 */
namespace Zenledor.VDE
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    using Zenledor.AstdGUITools;
    using Zenledor.DomainObjects;
    using Zenledor.VDECommon;
    using Zenledor.VDEConnectivity;
    using Zenledor.VDEFacade;
    using Zenledor.VDEHModel;
    using System.IO;
    using Zenledor.VDEAppControllers;
    using System.Text;
    using Zenledor.VDECommonGUI;

    internal partial class StructPageAnalysis : StructPage
    {
        #region Command Handlers: APFiltering
        /// <summary>
        /// Deletes the selected device point in three gated steps. First, the node's own
        /// IsCanDelete veto is checked, and its reason is shown to the user. Next comes a
        /// confirmation that uses the tree node's text. Only then is the point removed from its
        /// machine's DeviceAPFPoints by Identifier and from the tree. The StructNode cast assumes
        /// the selection is a node, which DeleteAPFPoint_Update ensures by showing the command only
        /// for DeviceAPFPointNode.
        /// </summary>
        private void DeleteAPFPoint_Execute(AstdGUITools.Command cmd)
        {
            string mess;
            if (!((StructNode)CurrentDataObject).IsCanDelete(out mess))
            {
                MessageBox.Show(mess, ResourceLoaderStr.GetString("AskDeleteObjectCaption"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            if (!AskDeleteObject(dbTreeControl.SelectedNode.Text))
                return;

            MainForm.UseWaitCursorForLongOperation();

            // The model deletion comes before any tree change, so if DeletePoint throws a
            // VDException the tree is left as it was.
            try
            {
                DeviceAPFPointNode apfPointNode = (CurrentDataObject as DeviceAPFPointNode);

                apfPointNode.ParentMachine.DeviceAPFPoints.DeletePoint(apfPointNode.Identifier);

                TreeNode parentNode = dbTreeControl.SelectedNode.Parent;
                // When this was the machine's last point, the group node above it is removed
                // rather than just the point, so no empty group stays in the tree. If that group
                // is also the only child of its own parent, the parent goes too. Example: a
                // grandparent with one child loses the grandparent, while one with two children
                // loses only the group node.
                if (apfPointNode.ParentMachine.DeviceAPFPoints.Count == 0 && parentNode != null)
                {
                    if(parentNode.Parent != null && parentNode.Parent.Nodes.Count == 1)
                        parentNode.Parent.Remove();
                    else
                        parentNode.Remove();
                }
                else
                    dbTreeControl.SelectedNode.Remove();
            }
            catch (VDException vdEx)
            {
                MainForm.TreatVDException(vdEx);
            }
        }

        /// <summary>
        /// Shown only for a DeviceAPFPointNode selection, and enabled only when UserRights contains
        /// "W". When UserRights is null, the command stays disabled.
        /// </summary>
        private void DeleteAPFPoint_Update(AstdGUITools.Command cmd)
        {
            cmd.Visible = (CurrentDataObject as StructNode) is DeviceAPFPointNode;
            bool usertRightToWrite = false;
            if (MainForm.TheForm.UserRights != null)
            {
                usertRightToWrite = MainForm.TheForm.UserRights.Contains("W");
            }
            cmd.Enabled = cmd.Visible && usertRightToWrite;
        }
        #endregion


        #region Command Handlers: BumpTest
        /// <summary>
        /// Same gate, delete and tree-pruning sequence as DeleteAPFPoint_Execute, but applied to
        /// the machine's BumpTestPoints collection.
        /// </summary>
        private void DeleteBumpTestPoint_Execute(AstdGUITools.Command cmd)
        {
            string mess;
            if (!((StructNode)CurrentDataObject).IsCanDelete(out mess))
            {
                MessageBox.Show(mess, ResourceLoaderStr.GetString("AskDeleteObjectCaption"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            if (!AskDeleteObject(dbTreeControl.SelectedNode.Text))
                return;

            MainForm.UseWaitCursorForLongOperation();

            try
            {
                BumpTestPointNode bumpTestPointNode = (CurrentDataObject as BumpTestPointNode);
                bumpTestPointNode.ParentMachine.BumpTestPoints.DeletePoint(bumpTestPointNode.Identifier);

                TreeNode parentNode = dbTreeControl.SelectedNode.Parent;
                // An emptied collection removes its group node, or the group's parent when the
                // group is that parent's only child. Otherwise only the selected point node is
                // removed.
                if (bumpTestPointNode.ParentMachine.BumpTestPoints.Count == 0 && parentNode != null)
                {
                    if (parentNode.Parent != null && parentNode.Parent.Nodes.Count == 1)
                        parentNode.Parent.Remove();
                    else
                        parentNode.Remove();
                }
                else
                    dbTreeControl.SelectedNode.Remove();
            }
            catch (VDException vdEx)
            {
                MainForm.TreatVDException(vdEx);
            }
        }

        /// <summary>
        /// Visible for a BumpTestPointNode selection, enabled only with "W" in UserRights.
        /// </summary>
        private void DeleteBumpTestPoint_Update(AstdGUITools.Command cmd)
        {
            cmd.Visible = (CurrentDataObject as StructNode) is BumpTestPointNode;
            bool usertRightToWrite = false;
            if (MainForm.TheForm.UserRights != null)
            {
                usertRightToWrite = MainForm.TheForm.UserRights.Contains("W");
            }
            cmd.Enabled = cmd.Visible && usertRightToWrite;
        }



        /// <summary>
        /// Renames a bump test point. The names of all points in the same machine's BumpTestPoints
        /// are passed to DlgQueryName as excluded names, and the dialog returns the edited name
        /// through the ref parameter.
        /// </summary>
        private void RenameBumpTestPoint_Execute(AstdGUITools.Command cmd)
        {
            BumpTestPointNode pointNode = CurrentDataObject as BumpTestPointNode;

            string name = pointNode.NodeName;
            BumpTestPointsNode bumpTestPoints = pointNode.ParentMachine.BumpTestPoints;
            List<string> excludedNames = new List<string>();
            foreach (PointNode pn in bumpTestPoints.PointNodes)
            {
                excludedNames.Add(pn.NodeName);
            }
            // Drops the point's own current name from the excluded list, so it does not count as a
            // clash with itself.
            excludedNames.Remove(name);

            DialogResult res = DlgQueryName.Show(MainForm.TheForm, ResourceLoaderStr.GetString("RenameBumpTestPoint_DlgTitle"), ResourceLoaderStr.GetString("RenameBumpTestPoint_DlgHint"),
                excludedNames, ResourceLoaderStr.GetString("RenameBumpTestPoint_ORTPoint"), ref name);

            if (res != DialogResult.OK)
                return;

            // Repaints the main form after the dialog closes and before the rename call runs.
            MainForm.TheForm.Update();

            try
            {
                // The model is renamed by the model point's identifier first. Only after that
                // succeeds do the tree text and the open data page get the new name, so a
                // VDException leaves both unchanged.
                pointNode.ParentMachine.BumpTestPoints.RenamePoint(pointNode.ModelPoint.MPointProperties.Identifier, name);
                dbTreeControl.SelectedNode.Text = name;

                DataPage dataPage = null;
                // Each link of the tab chain is checked, and a Tag that is not a DataPage leaves
                // dataPage null, so no notification is sent.
                if (m_DataPages != null && m_DataPages.SelectedTab != null && m_DataPages.SelectedTab.Tag != null)
                    dataPage = m_DataPages.SelectedTab.Tag as DataPage;
                if (dataPage != null)
                    dataPage.ObjectRenamed(name);
            }
            catch (VDException vdEx)
            {
                MainForm.TreatVDException(vdEx);
            }
        }

        private void RenameBumpTestPoint_Update(AstdGUITools.Command cmd)
        {
            cmd.Visible = (CurrentDataObject as StructNode) is BumpTestPointNode;
            bool usertRightToWrite = false;
            if (MainForm.TheForm.UserRights != null)
            {
                usertRightToWrite = MainForm.TheForm.UserRights.Contains("W");
            }
            cmd.Enabled = cmd.Visible && usertRightToWrite;
        }
        #endregion Command Handlers: BumpTest


        #region Command Handlers: LongSignals
        /// <summary>
        /// Deletes the synchronized wave data of the selected long-signal point through the
        /// controller, keyed by machine and point identifiers. The confirmation defaults to the
        /// second button (No), and any answer other than Yes aborts.
        /// </summary>
        private void DeleteSyncwaves_Execute(AstdGUITools.Command cmd)
        {
            if (MessageBox.Show(MainForm.TheForm,
                string.Format(ResourceLoaderStr.GetString("DeleteSyncwaves_TextConfirmFmt"), ((CurrentDataObject as PointNode).NodeName)),
                ResourceLoaderStr.GetString("DeleteSyncwaves_Caption"), MessageBoxButtons.YesNo,
                MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                return;

            MainForm.UseWaitCursorForLongOperation();

            try
            {
                PointNode pointNode = CurrentDataObject as PointNode;
                if (pointNode == null) return;
                // The machine and the point are both cast to StructNode to read their Identifier
                // values.
                var machineId = ((StructNode)pointNode.ParentMachine).Identifier;
                var pointId = ((StructNode)pointNode).Identifier;
                m_AnalysisModeController.DeleteSynchroData(machineId, pointId);
                // The success message appears only when DeleteSynchroData returns without throwing
                // a VDException.
                MessageBox.Show(MainForm.TheForm, ResourceLoaderStr.GetString("DeleteSyncwaves_TextSucceeded"),
                    ResourceLoaderStr.GetString("DeleteSyncwaves_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (VDException vdEx)
            {
                MainForm.TreatVDException(vdEx);
            }
        }

        private void DeleteSyncwaves_Update(AstdGUITools.Command cmd)
        {
            // Visible only when the selection is a PointNode whose ChannelType is LongSignal.
            // Enabled additionally requires "W" in UserRights.
            cmd.Visible = CurrentDataObject is PointNode && (CurrentDataObject as PointNode).ChannelType == ChannelTypes.LongSignal;
            bool usertRightToWrite = false;
            if (MainForm.TheForm.UserRights != null)
            {
                usertRightToWrite = MainForm.TheForm.UserRights.Contains("W");
            }
            cmd.Enabled = cmd.Visible && usertRightToWrite;
        }
        #endregion Command Handlers: LongSignals


        #region Command Handlers: Machine
        /// <summary>
        /// Toggles the display of regime parameter nodes under the first root node. An empty tree
        /// returns early, leaving the setting untouched.
        /// </summary>
        private void ViewRegimeParams_Execute(AstdGUITools.Command cmd)
        {
            if (dbTreeControl.Nodes.Count <= 0)
                return;

            // When hiding, a selected MachineParametersNode has its open data page saved and
            // closed first. If SaveAndQuitDatapage returns false, or m_DataPages is null, neither
            // the setting nor the tree changes.
            if (Properties.Settings.Default.ModeAnalysis_ViewRegimeParams)
            {
                bool canHide = false;
                StructNode structNode = CurrentDataObject as StructNode;
                if (structNode is MachineParametersNode)
                {
                    // Selects the page itself before the save-and-quit step.
                    base.Select();
                    if (m_DataPages != null && SaveAndQuitDatapage(m_DataPages.SelectedTab))
                        canHide = true;
                }
                else
                    canHide = true;

                if (canHide)
                {
                    Properties.Settings.Default.ModeAnalysis_ViewRegimeParams = !Properties.Settings.Default.ModeAnalysis_ViewRegimeParams;
                    RemoveStructNodesFromTree<MachineParametersNode>(dbTreeControl.Nodes[0]);
                }
            }
            else
            {
                Properties.Settings.Default.ModeAnalysis_ViewRegimeParams = !Properties.Settings.Default.ModeAnalysis_ViewRegimeParams;
                AddRegimeParamsToTree(dbTreeControl.Nodes[0]);
            }
        }

        /// <summary>
        /// Always visible and enabled. The check mark mirrors the persisted
        /// ModeAnalysis_ViewRegimeParams flag.
        /// </summary>
        private void ViewRegimeParams_Update(AstdGUITools.Command cmd)
        {
            cmd.Visible = true;
            cmd.Enabled = true;
            cmd.Checked = Properties.Settings.Default.ModeAnalysis_ViewRegimeParams;
        }

        /// <summary>
        /// Toggles the machine formula nodes. The setting is flipped first, and its new value
        /// decides whether MonitoringFormulasNode entries are removed from, or added under, the
        /// first root node.
        /// </summary>
        private void ViewMachineFormulas_Execute(AstdGUITools.Command cmd)
        {
            if (dbTreeControl.Nodes.Count <= 0)
                return;

            Properties.Settings.Default.ModeAnalysis_ViewMachineFormulas = !Properties.Settings.Default.ModeAnalysis_ViewMachineFormulas;

            if (!Properties.Settings.Default.ModeAnalysis_ViewMachineFormulas)
            {
                RemoveStructNodesFromTree<MonitoringFormulasNode>(dbTreeControl.Nodes[0]);
                return;
            }

            AddMonitoringFormulasToTree(dbTreeControl.Nodes[0]);
        }

        private void ViewMachineFormulas_Update(AstdGUITools.Command cmd)
        {
            cmd.Visible = true;
            cmd.Enabled = true;
            cmd.Checked = Properties.Settings.Default.ModeAnalysis_ViewMachineFormulas;
        }
        #endregion


        #region Command Handlers: View Options
        /// <summary>
        /// Toggles tree tooltips. The tree's state is saved into a DatabaseTreeState before
        /// ShowNodeToolTips changes and loaded back afterwards, so whatever SaveStateTo records
        /// survives the switch.
        /// </summary>
        private void ViewObjectTips_Execute(AstdGUITools.Command cmd)
        {
            bool showToolTips = !Properties.Settings.Default.ModeAnalysis_ViewObjectTips;
            Properties.Settings.Default.ModeAnalysis_ViewObjectTips = showToolTips;

            DatabaseTreeState treeState = new DatabaseTreeState("");
            dbTreeControl.SaveStateTo(treeState);

            dbTreeControl.ShowNodeToolTips = showToolTips;

            dbTreeControl.LoadStateFrom(treeState);
        }

        private void ViewObjectTips_Update(AstdGUITools.Command cmd)
        {
            cmd.Visible = true;
            cmd.Enabled = true;
            cmd.Checked = Properties.Settings.Default.ModeAnalysis_ViewObjectTips;
        }
        #endregion


        #region Command Handlers: View Options
        /// <summary>
        /// The current flag value decides the action: true hides the properties tab and false shows
        /// it. The flag is inverted afterwards to match the new state.
        /// </summary>
        private void ViewObjectProp_Execute(AstdGUITools.Command cmd)
        {
            if (Properties.Settings.Default.ModeAnalysis_ViewObjectProp)
                HideConfigPagesTab();
            else
                ShowConfigPagesTab();

            Properties.Settings.Default.ModeAnalysis_ViewObjectProp = !Properties.Settings.Default.ModeAnalysis_ViewObjectProp;
        }

        private void ViewObjectProp_Update(AstdGUITools.Command cmd)
        {
            cmd.Visible = true;
            cmd.Enabled = true;
            cmd.Checked = Properties.Settings.Default.ModeAnalysis_ViewObjectProp;
        }
        #endregion



        #region Command Handlers: Data

        /// <summary>
        /// Deletes stored measurement data for the selected tree node. The dialog is first given
        /// the event-time bounds from the controller. After a second Yes/No confirmation, the
        /// node's type is mapped to a delete scope with machine and point identifiers, and
        /// DeleteNodeData receives these along with the dialog's TimeFrom, TimeTo and DeleteMode.
        /// </summary>
        private void DeleteData_Execute(AstdGUITools.Command cmd)
        {
            try
            {
                DlgDeleteNodeDataParameters dlgWnd = new DlgDeleteNodeDataParameters(CurrentDataObject as StructNode);
                DateTime tmin, tmax;
                m_AnalysisModeController.GetMinMaxEventTime(out tmin, out tmax);

                dlgWnd.SetDateTimeRanges(tmin, tmax);

                if (dlgWnd.ShowDialog() != DialogResult.OK)
                    return;

                // ask user
                DateTime rangeTimeFrom, rangeTimeTo;
                // A Begin of DateTime.MinValue means the user has no interval set, which yields
                // the open span from MinValue to MaxValue for the confirmation text.
                if (ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin == DateTime.MinValue)
                    rangeTimeFrom = DateTime.MinValue;
                else
                    rangeTimeFrom = ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin;
                if (ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin == DateTime.MinValue)
                    rangeTimeTo = DateTime.MaxValue;
                else
                    rangeTimeTo = ModeWindow1DB.CurrentDBUserSettings.TimeInterval.End;
                // Confirmation text, in order of priority: the dialog's range when TimeFrom is
                // set, else the user interval as short dates, else the all-data text. Example:
                // dialog TimeFrom unset with a user interval of March 1–31 gives the range text
                // with those two short dates. This user interval only shapes the message, because
                // the dialog's own times are what get passed to DeleteNodeData.
                var s = (dlgWnd.TimeFrom != DateTime.MinValue) ? string.Format(ResourceLoaderStr.GetString("DlgConfirmTextRangeTimeData"), dlgWnd.TimeFrom, dlgWnd.TimeTo)
                    : (rangeTimeFrom != DateTime.MinValue) ? string.Format(ResourceLoaderStr.GetString("DlgConfirmTextRangeTimeData"), rangeTimeFrom.ToShortDateString(), rangeTimeTo.ToShortDateString()) : ResourceLoaderStr.GetString("DlgConfirmTextAllData");

                if (MessageBox.Show(s,
                    ResourceLoaderStr.GetString("DlgConfirmCaption"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                    return;

                // Defaults used when no case matches: Database scope, an empty machine id, and the
                // selected node's Identifier as pointId.
                DeleteDataNodeType deleteType = DeleteDataNodeType.Database;
                Guid machineId = Guid.Empty;
                Guid pointId = (CurrentDataObject as StructNode).Identifier;

                // Dispatch is on the exact runtime type name, so a subclass of any listed node
                // falls through to default and keeps deleteType Database with an empty machineId.
                // Renaming a type or moving it out of the Zenledor.VDEHModel namespace silently
                // changes which scope is deleted.
                switch (CurrentDataObject.GetType().ToString())
                {
                    case "Zenledor.VDEHModel.DatabaseNode":
                        deleteType = DeleteDataNodeType.Database;
                        break;
                    case "Zenledor.VDEHModel.OrganizationNode":
                        deleteType = DeleteDataNodeType.Organization;
                        break;
                    case "Zenledor.VDEHModel.PlantNode":
                        deleteType = DeleteDataNodeType.Plant;
                        break;
                    case "Zenledor.VDEHModel.DivisionNode":
                        deleteType = DeleteDataNodeType.Division;
                        break;
                    case "Zenledor.VDEHModel.WorkShopNode":
                        deleteType = DeleteDataNodeType.Workshop;
                        break;
                    case "Zenledor.VDEHModel.MachineNode":
                        machineId = (CurrentDataObject as MachineNode).Identifier;
                        deleteType = DeleteDataNodeType.Machine;
                        break;
                    case "Zenledor.VDEHModel.MachineElementNode":
                        machineId = (CurrentDataObject as MachineElementNode).ParentMachine.Identifier;
                        deleteType = DeleteDataNodeType.MachineElement;
                        break;
                    case "Zenledor.VDEHModel.MachineParametersNode":
                        machineId = (CurrentDataObject as MachineParametersNode).ParentMachine.Identifier;
                        deleteType = DeleteDataNodeType.Parameters;
                        break;
                    // A point's machine is two levels up when its grandparent is a MachineNode,
                    // and three levels up otherwise, which covers points sitting under one extra
                    // grouping level.
                    case "Zenledor.VDEHModel.PointNode":
                        if (((CurrentDataObject as PointNode).ParentNode.ParentNode is MachineNode) == true)
                        {
                            machineId = (CurrentDataObject as PointNode).ParentNode.ParentNode.Identifier;
                            deleteType = DeleteDataNodeType.Point;
                        }
                        else
                        {
                            machineId = (CurrentDataObject as PointNode).ParentNode.ParentNode.ParentNode.Identifier;
                            deleteType = DeleteDataNodeType.Point;
                        }
                        break;
                    case "Zenledor.VDEHModel.RegimeParameterNode":
                        machineId = (CurrentDataObject as RegimeParameterNode).ParentNode.ParentNode.Identifier;
                        deleteType = DeleteDataNodeType.CalculatedPoint;
                        break;
                    case "Zenledor.VDEHModel.MonitoringFormulasNode":
                        machineId = (CurrentDataObject as MonitoringFormulasNode).ParentMachine.Identifier;
                        deleteType = DeleteDataNodeType.CalculatedPoints;
                        break;
                    case "Zenledor.VDEHModel.MonitoringFormulaNode":
                        machineId = (CurrentDataObject as MonitoringFormulaNode).ParentMachine.Identifier;
                        deleteType = DeleteDataNodeType.CalculatedPoint;
                        break;
                    case "Zenledor.VDEHModel.OutRoutePointsNode":
                        machineId = (CurrentDataObject as OutRoutePointsNode).ParentMachine.Identifier;
                        deleteType = DeleteDataNodeType.OutRoutePoint;
                        break;
                    // Group nodes pass Guid.Empty as pointId, so the target is named only by
                    // machineId and deleteType.
                    case "Zenledor.VDEHModel.LongSignalPointsNode":
                        machineId = (CurrentDataObject as LongSignalPointsNode).ParentMachine.Identifier;
                        pointId = Guid.Empty;
                        deleteType = DeleteDataNodeType.LongSignalPoint;
                        break;
                    case "Zenledor.VDEHModel.DeviceAPFPointsNode":
                        machineId = (CurrentDataObject as DeviceAPFPointsNode).ParentMachine.Identifier;
                        pointId = Guid.Empty;
                        deleteType = DeleteDataNodeType.DeviceAPFPoint;
                        break;
                    case "Zenledor.VDEHModel.AdditionalDataNode":
                        machineId = (CurrentDataObject as AdditionalDataNode).ParentMachine.Identifier;
                        pointId = Guid.Empty;
                        deleteType = DeleteDataNodeType.AdditionalDataPoint;
                        break;
                    case "Zenledor.VDEHModel.BumpTestPointsNode":
                        machineId = (CurrentDataObject as BumpTestPointsNode).ParentMachine.Identifier;
                        pointId = Guid.Empty;
                        deleteType = DeleteDataNodeType.BumpTestPoint;
                        break;
                    default:
                        break;
                }

                MainForm.TheForm.Update();

                MainForm.UseWaitCursorForLongOperation();

                // FullPath is read after the dialogs close and passed alongside the identifiers.
                string path = (CurrentDataObject as StructNode).FullPath;

                string sDeleteResult = m_AnalysisModeController.DeleteNodeData(path, machineId, pointId, deleteType,
                                                                               dlgWnd.TimeFrom, dlgWnd.TimeTo,
                                                                               dlgWnd.DeleteMode);

                // Both the tree and the current page are refreshed before any result text is
                // shown. An empty or null result string shows no message.
                RefreshDataBaseTreeOnDataChanged();

                RefreshDataOnCurrentPage();
                if (!string.IsNullOrEmpty(sDeleteResult))
                {
                    MessageBox.Show(this, sDeleteResult, ResourceLoaderStr.GetString("DlgConfirmCaption"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (VDException vdEx)
            {
                MainForm.TreatVDException(vdEx);
            }
        }

        /// <summary>
        /// Hidden on individual out-route, long-signal, device and bump-test point nodes. Enabled
        /// additionally requires "W" in UserRights, keyboard focus in the tree, and a selection
        /// that is not an online devices or online device node.
        /// </summary>
        private void DeleteData_Update(AstdGUITools.Command cmd)
        {
            cmd.Visible = !(CurrentDataObject is OutRoutePointNode)
                && !(CurrentDataObject is LongSignalPointNode)
                && !(CurrentDataObject is DeviceAPFPointNode)
                && !(CurrentDataObject is BumpTestPointNode);
            bool usertRightToWrite = false;
            if (MainForm.TheForm.UserRights != null)
            {
                usertRightToWrite = MainForm.TheForm.UserRights.Contains("W");
            }
            bool isOnlineData = (CurrentDataObject as StructNode) is OnlineDevicesNode || (CurrentDataObject as StructNode) is OnlineDeviceNode;
            cmd.Enabled = cmd.Visible && usertRightToWrite && dbTreeControl.Focused && !isOnlineData;
        }
        #endregion Command Handlers: Data

        #region Methods: Help
        /// <summary>
        /// Returns true only when every name refers to an existing file, and an empty sequence also
        /// returns true. A missing file sets the result to false but scanning continues. An
        /// exception from File.Exists stops the scan. The message chosen depends on whether any
        /// existing file was seen. Example: {existing, missing} shows the not-valid text, while
        /// {missing} alone shows the not-selected text.
        /// </summary>
        private bool CheckFileNamesValidity(IEnumerable<string> fileNames)
        {
            bool flErr = true;
            bool flFile = false;
            foreach (var fileName in fileNames)
            {
                try
                {
                    if (!File.Exists(fileName))
                    {
                        flErr = false;
                        continue;
                    }
                    flFile = true;
                }
                catch
                {
                    flErr = false;
                    break;
                }
            }

            if (!flErr)
            {
                //showMessage
                if (flFile)
                {
                    MessageBox.Show(this, ResourceLoaderStr.GetString("ImportDataFileNamesNotValidityText"),
                                ResourceLoaderStr.GetString("ImportDataFileNamesNotValidityCaption"),
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    MessageBox.Show(this, ResourceLoaderStr.GetString("ImportDataFileNamesNotSelectExistsText"),
                                ResourceLoaderStr.GetString("ImportDataFileNamesNotValidityCaption"),
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }

            return flErr;
        }

        /// <summary>
        /// Builds one detail line per file, made of the file name without its directory, a dash and
        /// a localized status. Errors take precedence over warnings for each file. The icon
        /// switches to Exclamation as soon as any file has errors or warnings and never switches
        /// back. An empty result gives empty details with the Asterisk icon.
        /// </summary>
        private void ShowImportResult(string caption, string message,
            IEnumerable<ImportFileResultDO> importResult)
        {
            StringBuilder sb = new StringBuilder();
            var messageBoxIconDetail = MessageBoxIcon.Asterisk;

            string result;
            foreach (var fileResult in importResult)
            {
                sb.Append(Path.GetFileName(fileResult.FileName) + " - ");
                result = "DiagRepFileImport_ImportSuccessfully";
                if (fileResult.HasErrors)
                {
                    result = "DiagRepFileImport_ImportError";
                    messageBoxIconDetail = MessageBoxIcon.Exclamation;
                }
                else if (fileResult.HasWarnings)
                {
                    result = "DiagRepFileImport_ImportWarning";
                    messageBoxIconDetail = MessageBoxIcon.Exclamation;
                }
                sb.Append(ResourceLoaderStr.GetString(result) + Environment.NewLine);
            }
            VdeMessageBox.Show(this, message, caption, messageBoxIconDetail, sb.ToString());
        }

        /// <summary>
        /// Adds two overlay variants of the node's icon, keyed by IconName plus an alarm or warning
        /// suffix, each combined at the base icon's size. Keys already in m_Images16x16 are
        /// skipped, so repeated calls for the same IconName add nothing.
        /// </summary>
        private void AddStructNodeAlarmedIcons(StructNode structNode)
        {
            Icon icon = (Icon)structNode.NodeIcon;
            string key = structNode.IconName + "_ExclamationAlarm";
            if (!m_Images16x16.Images.ContainsKey(key))
            {
                m_Images16x16.Images.Add(key,
                    IconTools.CombineIcons(new[] { icon, ResourceLoaderGra.GetIcon("ExclamationAlarm") },
                                           icon.Size));
            }
            key = structNode.IconName + "_ExclamationWarning";
            if (!m_Images16x16.Images.ContainsKey(key))
            {
                m_Images16x16.Images.Add(key,
                    IconTools.CombineIcons(new[] { icon, ResourceLoaderGra.GetIcon("ExclamationWarning") },
                                           icon.Size));
            }
        }

        /// <summary>
        /// Adds a greyed variant keyed by IconName plus "_Disabled", once per key. Nodes without an
        /// icon are skipped.
        /// </summary>
        private void AddStructNodeDisabledIcons(StructNode structNode)
        {
            if (structNode.NodeIcon == null)
                return;

            Icon icon = (Icon)structNode.NodeIcon;
            string key = structNode.IconName + "_Disabled";
            if (!m_Images16x16.Images.ContainsKey(key))
            {
                m_Images16x16.Images.Add(key, IconTools.DisableIcon(icon));
            }
        }
        #endregion Методы: Help
    }
}
