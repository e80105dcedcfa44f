/*
 * Connects the analysis page's menu items to named main-window commands and implements several of
 * their handlers. The handlers recalculate inspection data for the machines under the selected
 * tree node, import inspection, diagnostic-report and trend files, and pick export file-name
 * patterns. BindToMainCommandController attaches an execute and update delegate pair per command,
 * and UnbindFromMainCommandController detaches the same pairs, so the two lists must stay matched.
 * Update handlers set visibility and enablement from the user's rights string and the program work
 * level. Execute handlers show dialogs, call an app controller, then refresh the event-log icon,
 * tree icons and the current page.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Zenledor.AstdGUITools;
using Zenledor.VDEHModel;
using Zenledor.DomainObjects;
using Zenledor.VDEAppControllers;
namespace Zenledor.VDE
{
    internal partial class StructPageAnalysis : StructPage
    {
        #region Bind/Unbind methods
        /// <summary>
        /// Registers this page's handlers with the main command controller, one call per command.
        /// Each call ties a command name to a menu item, an execute delegate that does the work and
        /// an update delegate that sets the command's Visible and Enabled state. Any command added
        /// here needs a matching entry in UnbindFromMainCommandController.
        /// </summary>
        private void BindToMainCommandController()
        {
            // Arguments are the command name, then the local menu item, then the execute handler,
            // then the update handler; every line below follows this order.
            BindToMainCommand( "FileRecalculate" ,mnuRecalculate, new Command.ExecuteHandler(FileRecalculate_Execute), new Command.UpdateHandler( FileRecalculate_Update ) );

            BindToMainCommand( "FileExportDataInsp" ,mnuExportDataInsp, new Command.ExecuteHandler(FileInspExport_Execute), new Command.UpdateHandler( FileInspExport_Update ) );
            BindToMainCommand( "FileExportDataORT" ,mnuExportDataORT, new Command.ExecuteHandler(FileORTExportPoint_Execute), new Command.UpdateHandler( FileORTExportPoint_Update ) );
            BindToMainCommand( "FileExportDataBumpTest" ,mnuExportDataBumpTest, new Command.ExecuteHandler(FileBumpTestExportPoint_Execute), new Command.UpdateHandler( FileBumpTestExportPoint_Update ) );
            BindToMainCommand( "FileExportDataAPFRunUpCoastDown" ,mnuExportDataAPFRunUpCoastDown, new Command.ExecuteHandler(FileAPFRunUpCoastDownExportPoint_Execute), new Command.UpdateHandler( FileAPFRunUpCoastDownExportPoint_Update ) );
            BindToMainCommand( "FileExportDataLongSignals" ,mnuExportDataLongSignals, new Command.ExecuteHandler(FileLongSignalsExportPoint_Execute), new Command.UpdateHandler( FileLongSignalsExportPoint_Update ) );

            BindToMainCommand( "FileImportDataInsp" ,mnuImportDataInsp, new Command.ExecuteHandler(FileInspImport_Execute), new Command.UpdateHandler( FileInspImport_Update ) );
            BindToMainCommand( "FileImportDataTrends" ,mnuImportDataTrends, new Command.ExecuteHandler(TrendsImport_Execute), new Command.UpdateHandler( TrendsImport_Update ) );
            BindToMainCommand( "FileImportDataDiagRep" ,mnuImportDataDiagRep, new Command.ExecuteHandler(FileDiagRepImport_Execute), new Command.UpdateHandler( FileDiagRepImport_Update ) );
            BindToMainCommand( "FileImportDataORT" ,mnuImportDataORT, new Command.ExecuteHandler(FileORTImport_Execute), new Command.UpdateHandler( FileORTImport_Update ) );
            BindToMainCommand( "FileImportDataBumpTest" ,mnuImportDataBumpTest, new Command.ExecuteHandler(FileBumpTestImport_Execute), new Command.UpdateHandler( FileBumpTestImport_Update ) );
            BindToMainCommand( "FileImportDataAPFRunUpCoastDown" ,mnuImportDataAPFRunUpCoastDown, new Command.ExecuteHandler(FileAPFRunUpCoastDownImport_Execute), new Command.UpdateHandler( FileAPFRunUpCoastDownImport_Update ) );
            BindToMainCommand( "FileImportDataLongSignals" ,mnuImportDataLongSignals, new Command.ExecuteHandler(FileLongSignalsImport_Execute), new Command.UpdateHandler( FileLongSignalsImport_Update ) );

            // The Edit group pairs a rename and a delete command for each point kind, plus
            // node-data and syncwave deletion, each with its own handler pair.
            BindToMainCommand( "EditDeleteNodeData" ,mnuDeleteData, new Command.ExecuteHandler(DeleteData_Execute), new Command.UpdateHandler( DeleteData_Update ) );
            BindToMainCommand( "EditRenameORTPoint" ,mnuRenameOutroutePoint, new Command.ExecuteHandler(RenameOutroutePoint_Execute), new Command.UpdateHandler( RenameOutroutePoint_Update ) );
            BindToMainCommand( "EditDeleteORTPoint" ,mnuDeleteOutroutePoint, new Command.ExecuteHandler(DeleteOutroutePoint_Execute), new Command.UpdateHandler( DeleteOutroutePoint_Update ) );
            BindToMainCommand( "EditRenameLongSignalPoint" ,mnuRenameLongSignalPoint, new Command.ExecuteHandler(RenameLongSignalPoint_Execute), new Command.UpdateHandler( RenameLongSignalPoint_Update ) );
            BindToMainCommand( "EditDeleteLongSignalPoint" ,mnuDeleteLongSignalPoint, new Command.ExecuteHandler(DeleteLongSignalPoint_Execute), new Command.UpdateHandler( DeleteLongSignalPoint_Update ) );
            BindToMainCommand( "EditRenameDeviceAPFPoint" ,mnuRenameDeviceAPFPoint, new Command.ExecuteHandler(RenameAPFPoint_Execute), new Command.UpdateHandler( RenameAPFPoint_Update ) );
            BindToMainCommand( "EditDeleteDeviceAPFPoint" ,mnuDeleteDeviceAPFPoint, new Command.ExecuteHandler(DeleteAPFPoint_Execute), new Command.UpdateHandler( DeleteAPFPoint_Update ) );
            BindToMainCommand( "EditRenameBumpTestPoint" ,mnuRenameBumpTestPoint, new Command.ExecuteHandler(RenameBumpTestPoint_Execute), new Command.UpdateHandler( RenameBumpTestPoint_Update ) );
            BindToMainCommand( "EditDeleteBumpTestPoint" ,mnuDeleteBumpTestPoint, new Command.ExecuteHandler(DeleteBumpTestPoint_Execute), new Command.UpdateHandler( DeleteBumpTestPoint_Update ) );
            BindToMainCommand( "EditDeleteSyncwaves", mnuDeleteSyncwaves, new Command.ExecuteHandler(DeleteSyncwaves_Execute), new Command.UpdateHandler(DeleteSyncwaves_Update));

            BindToMainCommand( "ViewRegimeParams" ,mnuRegimeParameters, new Command.ExecuteHandler(ViewRegimeParams_Execute), new Command.UpdateHandler( ViewRegimeParams_Update ) );
            BindToMainCommand( "ViewMachineFormulas", mnuMachineFormulas, new Command.ExecuteHandler(ViewMachineFormulas_Execute), new Command.UpdateHandler(ViewMachineFormulas_Update));
            BindToMainCommand( "ViewObjectTips" ,mnuViewObjectTips, new Command.ExecuteHandler(ViewObjectTips_Execute), new Command.UpdateHandler( ViewObjectTips_Update ) );
            BindToMainCommand( "ViewObjectProp", mnuViewObjectProp, new Command.ExecuteHandler(ViewObjectProp_Execute), new Command.UpdateHandler(ViewObjectProp_Update));
        }
        /// <summary>
        /// Mirrors BindToMainCommandController with the same command names, menu items and handler
        /// pairs in the same order. Freshly created delegates still match the bound ones, because
        /// .NET delegate equality compares target object and method rather than instance identity.
        /// A command left out here would stay attached to this page after it is unbound.
        /// </summary>
        private void UnbindFromMainCommandController()
        {
            UnbindFromMainCommand( "FileRecalculate" ,mnuRecalculate, new Command.ExecuteHandler(FileRecalculate_Execute), new Command.UpdateHandler( FileRecalculate_Update ) );

            UnbindFromMainCommand( "FileExportDataInsp" ,mnuExportDataInsp, new Command.ExecuteHandler(FileInspExport_Execute), new Command.UpdateHandler( FileInspExport_Update ) );
            UnbindFromMainCommand( "FileExportDataORT" ,mnuExportDataORT, new Command.ExecuteHandler(FileORTExportPoint_Execute), new Command.UpdateHandler( FileORTExportPoint_Update ) );
            UnbindFromMainCommand( "FileExportDataBumpTest" ,mnuExportDataBumpTest, new Command.ExecuteHandler(FileBumpTestExportPoint_Execute), new Command.UpdateHandler( FileBumpTestExportPoint_Update ) );
            UnbindFromMainCommand( "FileExportDataAPFRunUpCoastDown" ,mnuExportDataAPFRunUpCoastDown, new Command.ExecuteHandler(FileAPFRunUpCoastDownExportPoint_Execute), new Command.UpdateHandler( FileAPFRunUpCoastDownExportPoint_Update ) );
            UnbindFromMainCommand( "FileExportDataLongSignals" ,mnuExportDataLongSignals, new Command.ExecuteHandler(FileLongSignalsExportPoint_Execute), new Command.UpdateHandler( FileLongSignalsExportPoint_Update ) );

            UnbindFromMainCommand( "FileImportDataInsp" ,mnuImportDataInsp, new Command.ExecuteHandler(FileInspImport_Execute), new Command.UpdateHandler( FileInspImport_Update ) );
            UnbindFromMainCommand( "FileImportDataTrends" ,mnuImportDataTrends, new Command.ExecuteHandler(TrendsImport_Execute), new Command.UpdateHandler( TrendsImport_Update ) );
            UnbindFromMainCommand( "FileImportDataDiagRep" ,mnuImportDataDiagRep, new Command.ExecuteHandler(FileDiagRepImport_Execute), new Command.UpdateHandler( FileDiagRepImport_Update ) );
            UnbindFromMainCommand( "FileImportDataORT" ,mnuImportDataORT, new Command.ExecuteHandler(FileORTImport_Execute), new Command.UpdateHandler( FileORTImport_Update ) );
            UnbindFromMainCommand( "FileImportDataBumpTest" ,mnuImportDataBumpTest, new Command.ExecuteHandler(FileBumpTestImport_Execute), new Command.UpdateHandler( FileBumpTestImport_Update ) );
            UnbindFromMainCommand( "FileImportDataAPFRunUpCoastDown" ,mnuImportDataAPFRunUpCoastDown, new Command.ExecuteHandler(FileAPFRunUpCoastDownImport_Execute), new Command.UpdateHandler( FileAPFRunUpCoastDownImport_Update ) );
            UnbindFromMainCommand( "FileImportDataLongSignals" ,mnuImportDataLongSignals, new Command.ExecuteHandler(FileLongSignalsImport_Execute), new Command.UpdateHandler( FileLongSignalsImport_Update ) );

            UnbindFromMainCommand( "EditDeleteNodeData" ,mnuDeleteData, new Command.ExecuteHandler(DeleteData_Execute), new Command.UpdateHandler( DeleteData_Update ) );
            UnbindFromMainCommand( "EditRenameORTPoint" ,mnuRenameOutroutePoint, new Command.ExecuteHandler(RenameOutroutePoint_Execute), new Command.UpdateHandler( RenameOutroutePoint_Update ) );
            UnbindFromMainCommand( "EditDeleteORTPoint" ,mnuDeleteOutroutePoint, new Command.ExecuteHandler(DeleteOutroutePoint_Execute), new Command.UpdateHandler( DeleteOutroutePoint_Update ) );
            UnbindFromMainCommand( "EditRenameLongSignalPoint" ,mnuRenameLongSignalPoint, new Command.ExecuteHandler(RenameLongSignalPoint_Execute), new Command.UpdateHandler( RenameLongSignalPoint_Update ) );
            UnbindFromMainCommand( "EditDeleteLongSignalPoint" ,mnuDeleteLongSignalPoint, new Command.ExecuteHandler(DeleteLongSignalPoint_Execute), new Command.UpdateHandler( DeleteLongSignalPoint_Update ) );
            UnbindFromMainCommand( "EditRenameDeviceAPFPoint" ,mnuRenameDeviceAPFPoint, new Command.ExecuteHandler(RenameAPFPoint_Execute), new Command.UpdateHandler( RenameAPFPoint_Update ) );
            UnbindFromMainCommand( "EditDeleteDeviceAPFPoint" ,mnuDeleteDeviceAPFPoint, new Command.ExecuteHandler(DeleteAPFPoint_Execute), new Command.UpdateHandler( DeleteAPFPoint_Update ) );
            UnbindFromMainCommand( "EditRenameBumpTestPoint" ,mnuRenameBumpTestPoint, new Command.ExecuteHandler(RenameBumpTestPoint_Execute), new Command.UpdateHandler( RenameBumpTestPoint_Update ) );
            UnbindFromMainCommand( "EditDeleteBumpTestPoint" ,mnuDeleteBumpTestPoint, new Command.ExecuteHandler(DeleteBumpTestPoint_Execute), new Command.UpdateHandler( DeleteBumpTestPoint_Update ) );
            UnbindFromMainCommand( "EditDeleteSyncwaves", mnuDeleteSyncwaves, new Command.ExecuteHandler(DeleteSyncwaves_Execute), new Command.UpdateHandler(DeleteSyncwaves_Update));

            UnbindFromMainCommand( "ViewRegimeParams", mnuRegimeParameters, new Command.ExecuteHandler(ViewRegimeParams_Execute), new Command.UpdateHandler(ViewRegimeParams_Update));
            UnbindFromMainCommand( "ViewMachineFormulas", mnuMachineFormulas, new Command.ExecuteHandler(ViewMachineFormulas_Execute), new Command.UpdateHandler(ViewMachineFormulas_Update));
            UnbindFromMainCommand( "ViewObjectTips" ,mnuViewObjectTips, new Command.ExecuteHandler(ViewObjectTips_Execute), new Command.UpdateHandler( ViewObjectTips_Update ) );
            UnbindFromMainCommand( "ViewObjectProp", mnuViewObjectProp, new Command.ExecuteHandler(ViewObjectProp_Execute), new Command.UpdateHandler(ViewObjectProp_Update));
        }
        #endregion Bind/Unbind methods
        #region Execute/Update events handlers

        /// <summary>
        /// Finds the owning machine of a node by reflection, because the node types shown expose no
        /// shared member for it. It first looks for a public property named ParentMachine, then
        /// ParentMachineNode, on the node's runtime type.
        /// </summary>
        static private MachineNode ParentMachine(StructNode node)
        {
            System.Reflection.PropertyInfo pi = node.GetType().GetProperty("ParentMachine");
            if (pi == null)
                pi = node.GetType().GetProperty("ParentMachineNode");

            // If neither property exists, null is returned. The "as" cast also yields null when
            // the property holds something other than a MachineNode.
            if (pi != null)
                return pi.GetValue(node, null) as MachineNode;

            return null;
        }

        /// <summary>
        /// Collects the machines a node stands for by walking down the hierarchy: database,
        /// organizations, plants, divisions and workshops, machines. Branches recurse, and
        /// workshops add their machines directly, so the result is flat.
        /// </summary>
        static private List<MachineNode> GetMachinesForNode(StructNode node)
        {
            List<MachineNode> retList = new List<MachineNode>();
            MachineNode parentMachine = ParentMachine(node);

            // The checks run in priority order: a machine returns itself, and a node with a parent
            // machine returns only that parent. Container types are tried only after that. Any
            // other node type falls through and yields an empty list.
            if (node is MachineNode)
                retList.Add(node as MachineNode);
            else if (parentMachine != null)
                retList.Add(parentMachine);
            else if (node is DatabaseNode)
            {
                DatabaseNode dbNode = (DatabaseNode)node;
                // The loop runs from 1 to Count inclusive, so these collections are indexed from
                // 1. With two organizations, indexes 1 and 2 are visited.
                for (int index = 1; index <= dbNode.Organizations.Count; ++index)
                    retList.AddRange(GetMachinesForNode(dbNode.Organizations[index]));
            }
            else if (node is OrganizationNode)
            {
                OrganizationNode orgNode = (OrganizationNode)node;
                for (int index = 1; index <= orgNode.Plants.Count; ++index)
                    retList.AddRange(GetMachinesForNode(orgNode.Plants[index]));
            }
            else if (node is PlantNode)
            {
                PlantNode plantNode = (PlantNode)node;
                for (int index = 1; index <= plantNode.DivisionsAndWorkShops.Count; ++index)
                    retList.AddRange(GetMachinesForNode(plantNode.DivisionsAndWorkShops[index]));
            }
            else if (node is DivisionNode)
            {
                DivisionNode divisionNode = (DivisionNode)node;
                // Divisions can contain further divisions, so recursion continues until workshops
                // are reached.
                for (int index = 1; index <= divisionNode.DivisionsAndWorkShops.Count; ++index)
                    retList.AddRange(GetMachinesForNode(divisionNode.DivisionsAndWorkShops[index]));
            }
            else if (node is WorkShopNode)
            {
                WorkShopNode workshopNode = (WorkShopNode)node;
                // Workshops are the leaf level here: their machines are added without recursion.
                for (int index = 1; index <= workshopNode.Machines.Count; ++index)
                    retList.Add(workshopNode.Machines[index]);
            }

            // Empty when the node is of an unhandled type or no workshop below it holds machines;
            // callers must check Count before indexing.
            return retList;
        }
        /// <summary>
        /// Recalculates inspection data for the machine or machines behind the current tree node
        /// after the user confirms. It then reports whether errors occurred and refreshes tree
        /// icons and page data.
        /// </summary>
        private void FileRecalculate_Execute(Command cmd)
        {
            try
            {
                string strCaption = ResourceLoaderStr.GetString("InspRecalculate_Title");
                StructNode currentNode = CurrentDataObject as StructNode;

                List<Guid> machineNodesIDs;
                // Single-machine path: the node is a machine or sits under one, so exactly one
                // machine is affected and the message names that machine.
                if ((currentNode is MachineNode) || (ParentMachine(currentNode) != null))
                {
                    // Index 0 always exists on this path. GetMachinesForNode adds the node itself
                    // when it is a MachineNode, or else its non-null parent machine, before any
                    // other branch.
                    MachineNode machineNode = GetMachinesForNode(currentNode)[0];
                    if (System.Windows.Forms.MessageBox.Show(MainForm.TheForm, string.Format(
                        ResourceLoaderStr.GetString("InspRecalculate_MsgForMachineFmt"), machineNode.NodeName),
                        strCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        return;
                    machineNodesIDs = new List<Guid>(1);
                    machineNodesIDs.Add(machineNode.Identifier);
                }
                else
                {
                    // Container path: the node may cover many machines, such as a plant with two
                    // workshops of three machines each giving six IDs.
                    List<MachineNode> machNodes = GetMachinesForNode(currentNode);
                    // With no machines below the node, the user is told so and the method returns
                    // without calling the controller.
                    if (machNodes.Count == 0)
                    {
                        System.Windows.Forms.MessageBox.Show(MainForm.TheForm, 
                            string.Format(ResourceLoaderStr.GetString("InspRecalculate_MsgNoMachinesFmt"), currentNode.NodeName),
                            strCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    if (System.Windows.Forms.MessageBox.Show(MainForm.TheForm, string.Format(
                        ResourceLoaderStr.GetString("InspRecalculate_MsgForMachinesFmt"), currentNode.NodeName),
                        strCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        return;
                    // Capacity is preset to the machine count, since exactly one ID is added per
                    // machine.
                    machineNodesIDs = new List<Guid>(machNodes.Count);
                    foreach (MachineNode machNode in machNodes)
                    {
                        machineNodesIDs.Add(machNode.Identifier);
                    }
                }

                bool errorsExist;
                // The controller receives only machine identifiers and reports through the out
                // flag whether any machine's calculation produced errors; the message chosen below
                // depends on it.
                m_AnalysisModeController.CalculateInspectionData(machineNodesIDs, out errorsExist);
                // The event-log icon is refreshed before the result dialog, since the calculation
                // may have written log entries.
                MainForm.UpdateEventLogIcon();
                if (errorsExist)
                    System.Windows.Forms.MessageBox.Show(MainForm.TheForm, ResourceLoaderStr.GetString("InspRecalculate_MsgErrorsExist"),
                        strCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else
                    System.Windows.Forms.MessageBox.Show(MainForm.TheForm, ResourceLoaderStr.GetString("InspRecalculate_MsgSuccess"),
                        strCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);

                MainForm.UseWaitCursorForLongOperation();

                // Tree icons and page data are refreshed last, so they reflect the recalculated
                // results.
                UpdateTreeIcons();
                RefreshDataOnCurrentPage();
            }
            catch (Zenledor.VDEFacade.VDException exc)
            {
                // Only VDException is caught and passed to the main form for display; other
                // exception types propagate to the caller.
                MainForm.TreatVDException(exc);
            }
        }
        /// <summary>
        /// Recalculation is always visible but enabled only for users whose rights string contains
        /// "W".
        /// </summary>
        private void FileRecalculate_Update(Command cmd)
        {
            cmd.Visible = true;
            bool enabled = false;	
            if (MainForm.TheForm.UserRights != null)
                enabled = !MainForm.TheForm.UserRights.Contains("W") == false;
            cmd.Enabled = enabled;
        }
        #region Import command events handlers
        /// <summary>
        /// Imports one or more inspection files chosen by the user. It then refreshes the event-log
        /// icon, tree icons and page, and shows a per-file result summary.
        /// </summary>
        private void FileInspImport_Execute(Command cmd)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            // The dialog's own existence checks are turned off, so the selected names are
            // validated below instead.
            openFileDialog.CheckFileExists = false;
            openFileDialog.CheckPathExists = false;
            openFileDialog.Multiselect = true;
            openFileDialog.Title = ResourceLoaderStr.GetString("InspFileImport_Title");
            openFileDialog.Filter = ResourceLoaderStr.GetString("InspFileImport_Filter");
            // Cancelling the dialog ends the command with no change.
            if (openFileDialog.ShowDialog(this) != DialogResult.OK)
                return;
            try
            {
                List<string> fileNamesList;
                // Reading FileNames is guarded, and any failure there is shown as an
                // invalid-file-names warning instead of propagating.
                try
                {
                    fileNamesList = new List<string>(openFileDialog.FileNames);
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show(this, ResourceLoaderStr.GetString("ImportDataFileNamesNotValidityText"),
                        ResourceLoaderStr.GetString("ImportDataFileNamesNotValidityCaption"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // CheckFileNamesValidity decides whether the list may be imported; on false the
                // method simply returns, leaving any messaging to that check.
                if (!this.CheckFileNamesValidity(fileNamesList))
                {
                    return;
                }

                // A new import controller is built around the main form's current connection for
                // each import run.
                VDEAppControllers.VDEImportInspectionController curConnectController = new VDEAppControllers.VDEImportInspectionController((Zenledor.VDEFacade.ConnectionController)MainForm.CurConnectController);
                // The returned list holds one result object per imported file; the flag and
                // InspectionsSource.DB arguments are passed as fixed values.
                List<Zenledor.VDEFacade.ImportFileResultDO> importFilesResult = curConnectController.ImportInspectionData(fileNamesList, false, Zenledor.VDEFacade.InspectionsSource.DB);
                MainForm.UpdateEventLogIcon();
                // The current object's path is stored again before refreshing, so the page can
                // locate the same node after the tree is rebuilt.
                this.PathToCurrentObject = (this.CurrentDataObject as Zenledor.VDEHModel.StructNode).FullPath;
                UpdateTreeIcons();
                RefreshDataOnCurrentPage();
                this.ShowImportResult(openFileDialog.Title, ResourceLoaderStr.GetString("InspFileImport_Finished"),
                    importFilesResult);
            }
            catch (Zenledor.VDEFacade.VDException exc)
            {
                MainForm.TreatVDException(exc);
            }
        }
        /// <summary>
        /// Same rule as recalculation: visible always, enabled only when the rights string contains
        /// "W".
        /// </summary>
        private void FileInspImport_Update(Command cmd)
        {
            bool enabled = false;
            if (MainForm.TheForm.UserRights != null)
                enabled = !MainForm.TheForm.UserRights.Contains("W") == false;
            cmd.Visible = true;
            cmd.Enabled = enabled;
        }
        /// <summary>
        /// Imports diagnostic-report files with the same dialog, validation and result flow as the
        /// inspection import. Unlike that import, it does not refresh tree icons afterwards.
        /// </summary>
        private void FileDiagRepImport_Execute(Command cmd)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.CheckFileExists = false;
            openFileDialog.CheckPathExists = false;
            openFileDialog.Multiselect = true;
            openFileDialog.Title = ResourceLoaderStr.GetString("DiagRepFileImport_Title");
            openFileDialog.Filter = ResourceLoaderStr.GetString("DiagRepFileImport_Filter");
            if (openFileDialog.ShowDialog(this) != DialogResult.OK)
                return;
            try
            {
                List<string> fileNamesList;
                try
                {
                    fileNamesList = new List<string>(openFileDialog.FileNames);
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show(this, ResourceLoaderStr.GetString("ImportDataFileNamesNotValidityText"),
                        ResourceLoaderStr.GetString("ImportDataFileNamesNotValidityCaption"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                if (!this.CheckFileNamesValidity(fileNamesList))
                {
                    return;
                }
                VDEAppControllers.VDEImportDiagRepController curConnectController = new VDEAppControllers.VDEImportDiagRepController((Zenledor.VDEFacade.ConnectionController)MainForm.CurConnectController);
                // The controller returns per-file results that ShowImportResult summarises under
                // the dialog's title.
                List<Zenledor.VDEFacade.ImportFileResultDO> importFilesResult = curConnectController.ImportDiagRep(fileNamesList);
                MainForm.UpdateEventLogIcon();
                this.PathToCurrentObject = (this.CurrentDataObject as Zenledor.VDEHModel.StructNode).FullPath;
                RefreshDataOnCurrentPage();
                this.ShowImportResult(openFileDialog.Title, ResourceLoaderStr.GetString("DiagRepFileImport_Finished"),
                    importFilesResult);
            }
            catch (Zenledor.VDEFacade.VDException exc)
            {
                MainForm.TreatVDException(exc);
            }
        }
        /// <summary>
        /// Shown only when Program.WorkLevel is 4 or higher; enablement still depends on "W" in the
        /// user rights.
        /// </summary>
        private void FileDiagRepImport_Update(Command cmd)
        {
            cmd.Visible = Zenledor.VDE.Program.WorkLevel >= 4;
            bool enabled = false;
            if (MainForm.TheForm.UserRights != null)
                enabled = !MainForm.TheForm.UserRights.Contains("W") == false;
            cmd.Enabled = enabled;
        }
        /// <summary>
        /// Imports trend files through VDEImportASTD2BBFileController. Here the dialog setup is
        /// also inside the try block, so a VDException from any step is routed to the main form.
        /// </summary>
        private void TrendsImport_Execute(Command cmd)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
                openFileDialog.CheckFileExists = false;
                openFileDialog.CheckPathExists = false;
                openFileDialog.Multiselect = true;
                openFileDialog.Title = ResourceLoaderStr.GetString("ASTD2TrendFilesImport_Caption");
                openFileDialog.Filter = ResourceLoaderStr.GetString("ASTD2TrendFilesImport_Filter");
                // The filter list comes from the resource string; this call sets the initially
                // selected filter entry.
                openFileDialog.FilterIndex = 0;
                if (openFileDialog.ShowDialog(this) != DialogResult.OK)
                    return;
                List<string> fileNamesList;
                try
                {
                    fileNamesList = new List<string>(openFileDialog.FileNames);
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show(this, ResourceLoaderStr.GetString("ImportDataFileNamesNotValidityText"),
                        ResourceLoaderStr.GetString("ImportDataFileNamesNotValidityCaption"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                if (!this.CheckFileNamesValidity(fileNamesList))
                {
                    return;
                }
                VDEAppControllers.VDEImportASTD2BBFileController curConnectController = new VDEAppControllers.VDEImportASTD2BBFileController((Zenledor.VDEFacade.ConnectionController)MainForm.CurConnectController);
                // After import only the event-log icon and page data are refreshed. Neither the
                // current-object path nor tree icons are touched here.
                List<Zenledor.VDEFacade.ImportFileResultDO> importFilesResult = curConnectController.ImportASTD2BBFile(fileNamesList);
                MainForm.UpdateEventLogIcon();
                RefreshDataOnCurrentPage();
                this.ShowImportResult(ResourceLoaderStr.GetString("ASTD2TrendFilesImport_FinishedCaption"),
                    ResourceLoaderStr.GetString("ASTD2TrendFilesImport_FinishedText"), importFilesResult);
            }
            catch (Zenledor.VDEFacade.VDException exc)
            {
                MainForm.TreatVDException(exc);
            }
        }
        /// <summary>
        /// Uses the same work-level threshold of 4 for visibility and the "W" right for enablement
        /// as the diagnostic-report import.
        /// </summary>
        private void TrendsImport_Update(Command cmd)
        {
            cmd.Visible = Zenledor.VDE.Program.WorkLevel >= 4;
            bool enabled = false;
            if (MainForm.TheForm.UserRights != null)
                enabled = !MainForm.TheForm.UserRights.Contains("W") == false;
            cmd.Enabled = enabled;
        }
        /// <summary>
        /// Returns a composite format string for naming exported files of a given point type. The
        /// prefix depends on the event type, and the placeholder count depends on the selected
        /// node.
        /// </summary>
        private string GetExportFileFormat(MachineEventTypes eventType)
        {
            string retVal = string.Empty;
            // When the current node is a workshop, the patterns have one placeholder fewer than
            // for other nodes. Callers must pass a matching number of arguments to string.Format.
            bool isWorkShopNode = CurrentDataObject is WorkShopNode;
            switch (eventType)
            {
                case MachineEventTypes.Inspection:
                    // Inspection exports use placeholders {0} to {3} for a workshop and {0} to {4}
                    // otherwise. For example, four values give "insp-C{0}P{1}W{2}_{3}" filled in
                    // full.
                    retVal = isWorkShopNode ? "insp-C{0}P{1}W{2}_{3}": "insp-C{0}P{1}W{2}_{3}_{4}";
                    break;
                // The point types below use {0} to {2} for a workshop and add {3} otherwise, each
                // with its own four-letter prefix.
                case MachineEventTypes.ORT:
                    retVal = isWorkShopNode ? "ortp-C{0}P{1}W{2}" : "ortp-C{0}P{1}W{2}_{3}";
                    break;
                case MachineEventTypes.BumpTestPoint:
                    retVal = isWorkShopNode ? "bump-C{0}P{1}W{2}" : "bump-C{0}P{1}W{2}_{3}";
                    break;
                case MachineEventTypes.LongSignalsPoint:
                    retVal = isWorkShopNode ? "lsgn-C{0}P{1}W{2}" : "lsgn-C{0}P{1}W{2}_{3}";
                    break;
                case MachineEventTypes.APFCoastDownPoint:
                    retVal = isWorkShopNode ? "dapf-C{0}P{1}W{2}" : "dapf-C{0}P{1}W{2}_{3}";
                    break;
                // Run-up points share the "dapf" prefix with coast-down points, so the type alone
                // cannot be told apart from the file name.
                case MachineEventTypes.APFRunUpPoint:
                    retVal = isWorkShopNode ? "dapf-C{0}P{1}W{2}" : "dapf-C{0}P{1}W{2}_{3}";
                    break;
                // Any other event type gets the "undf" prefix with the same placeholder layout as
                // the point types.
                default:
                    retVal = isWorkShopNode ? "undf-C{0}P{1}W{2}" : "undf-C{0}P{1}W{2}_{3}";
                    break;
            }
            return retVal;
        }
        /// <summary>
        /// Generates a valid name for the zip file that should be used for exporting single point data files.
        /// Use this method only if the export destination is a zip file.
        /// </summary>
        /// <param name="eventType">The type of the point.</param>
        /// <returns>A valid name for the zip file, which contains point data file.</returns>
        private string GenerateSingleExportZipFileName(MachineEventTypes eventType)
        {
            // The base name comes from GenerateSingleExportFileName for the same event type, and
            // only the extension is adjusted here.
            string retVal = GenerateSingleExportFileName(eventType);
            // The last four characters are compared with ".zip", and the extension is appended
            // only when they differ. For example, "data" becomes "data.zip", while "data.zip"
            // stays unchanged.
            if (retVal.Substring(retVal.Length - 4, 4) != ".zip")
            {
                retVal += ".zip";
            }
            return retVal;
        }
        #endregion
        #endregion
    }
}
