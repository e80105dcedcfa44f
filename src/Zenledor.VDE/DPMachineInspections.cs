/*
 * Shows the inspections of one machine in a virtual-mode grid and lets the user act on the
 * selected inspection. LoadDataFrom binds the machine, creates the controller and subscribes to
 * time-interval changes, then LoadInspectionsList fetches an InspectionsListDO into m_Inspections
 * and stores each inspection's Guid in a grid row's Tag. The grid holds no data of its own:
 * CellValueNeeded, CellPainting, SetRowStatus and the recommendation label all look the detail up
 * in m_Inspections by that Tag, so the list and the Tags must be replaced together. Commands
 * registered in the constructor pair an Execute handler, which calls AnalysisModeController and
 * then reloads the list or patches the cached detail, with an Update handler that enables it from
 * the selection and m_ReadOnly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Zenledor.AstdGUITools;
using Zenledor.Astd3DataFiles;
using Zenledor.DomainObjects;
using Zenledor.VDEAppControllers;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;

namespace Zenledor.VDE
{
    internal partial class DPMachineInspections : DataPage
    {
        /// <summary>
        /// Public static resource keys for the page title and icon; nothing in this class reads
        /// them.
        /// </summary>
        public static string CaptionResName = "DPMachineInspections_Title";
        public static string IconResName = "Inspections";

        /// <summary>
        /// Header label texts read from resources in LocalizeAndLoadImages; LoadInspectionsList
        /// puts part 1 before the count and parts 2 and 3 before the start and end dates of the
        /// analysis interval.
        /// </summary>
        private string m_InfoPart1;
        private string m_InfoPart2;
        private string m_InfoPart3;

        /// <summary>
        /// Set in LoadDataFrom when the data object is a MachineNode; the save command walks up
        /// from it to the workshop, plant and organization codes.
        /// </summary>
        private MachineNode m_MachineNode;
        /// <summary>
        /// Copy of the node's Identifier, used as the key for GetInspectionsList and for the
        /// per-machine last-viewed setting.
        /// </summary>
        private Guid m_MachineID;

        /// <summary>
        /// All icons below stay null until LocalizeAndLoadImages loads them, and CellPainting, the
        /// recommendation label's Paint handler and LoadInspectionDetails draw them without null
        /// checks.
        /// </summary>
        private Icon m_IconAlarm;
        private Icon m_IconWarning;
        private Icon m_IconIsBasic;
        private Icon m_IconRecomUrgent;
        private Icon m_IconRecomImmediate;
        private Icon m_IconMachineStopped;
        private Icon m_IconMachineRunning;
        private Icon m_IconSortAscending;
        private Icon m_IconSortDescending;

        /// <summary>
        /// Cached inspection list, replaced on every LoadInspectionsList. InspectionsDetail is
        /// indexed by the Guid stored in each row Tag; the comment, recommendation and regime
        /// commands edit entries in place instead of reloading.
        /// </summary>
        private InspectionsListDO m_Inspections;
        /// <summary>
        /// Created anew in each LoadDataFrom; every read and write of inspection data in this page
        /// goes through it.
        /// </summary>
        private AnalysisModeController m_AnalysisModeController;

        /// <summary>
        /// True unless the user's rights contain "W". It disables the delete, basic, comment,
        /// recommendation and regime commands, but export and the missing-data report stay
        /// available.
        /// </summary>
        private bool m_ReadOnly;
        /// <summary>
        /// Set only in CmdSetRecomendation_Execute: 0 when the inspection already has a
        /// recommendation that the dialog edits, -1 when a new one must be created.
        /// </summary>
        private int m_RecomendationIndex;
        /// <summary>
        /// Per-machine entry in the user settings, written on RowEnter and compared during
        /// LoadInspectionsList to reselect the row the user last viewed; m_MachineID must be set
        /// first.
        /// </summary>
        private Guid CurrentLastViewedInspection
        {
            get { return ModeWindow1DB.CurrentDBUserSettings.LastViewedInspection[m_MachineID]; }
            set { ModeWindow1DB.CurrentDBUserSettings.LastViewedInspection[m_MachineID] = value; }
        }

        /// <summary>
        /// Builds the designer controls, bolds the column headers and registers the page commands
        /// with m_PageCmdController.
        /// </summary>
        public DPMachineInspections()
        {
            InitializeComponent();

            foreach (DataGridViewColumn col in dgvInspections.Columns)
            {
                // The bold font is derived from the grid's own font, so header size and family
                // follow the grid.
                col.HeaderCell.Style.Font = new Font(dgvInspections.Font, FontStyle.Bold);
                col.ReadOnly = true;
            }

            #region MENU & TOOLSTRIPS

            // Each command is registered under a name and then looked up by that same name to
            // attach its button and context-menu item; a mismatch between the two strings would
            // break the lookup. The controller calls the Update handler to set Enabled and Checked
            // and the Execute handler on click.
            m_PageCmdController.Commands.Add(
                new Command("DeleteEvent",
                    new Command.ExecuteHandler(CmdDeleteInspection_Execute),
                    new Command.UpdateHandler(CmdDeleteInspection_Update)));
            m_PageCmdController.Commands["DeleteEvent"].CommandInstances.Add(
                new object[] { btnDeleteEvent, mnuDeleteEvent });

            m_PageCmdController.Commands.Add(
                new Command("SaveEvent",
                    new Command.ExecuteHandler(CmdSaveInspection_Execute),
                    new Command.UpdateHandler(CmdSaveInspection_Update)));
            m_PageCmdController.Commands["SaveEvent"].CommandInstances.Add(
                new object[] { btnSaveEvent, mnuSaveEvent });


            m_PageCmdController.Commands.Add(
                new Command("SetBasic",
                    new Command.ExecuteHandler(CmdSetBasic_Execute),
                    new Command.UpdateHandler(CmdSetBasic_Update)));
            m_PageCmdController.Commands["SetBasic"].CommandInstances.Add(
                new object[] { btnSetBasic, mnuSetBasic });


            m_PageCmdController.Commands.Add(
                new Command("MissInspections",
                    new Command.ExecuteHandler(CmdMissInspections_Execute),
                    new Command.UpdateHandler(CmdMissInspections_Update)));
            m_PageCmdController.Commands["MissInspections"].CommandInstances.Add(
                new object[] { btnMissInspections, mnuMissInspections });


            m_PageCmdController.Commands.Add(
                new Command("SetComment",
                    new Command.ExecuteHandler(CmdSetComment_Execute),
                    new Command.UpdateHandler(CmdSetComment_Update)));
            m_PageCmdController.Commands["SetComment"].CommandInstances.Add(
                new object[] { btnChangeComment, mnuChangeComment });


            m_PageCmdController.Commands.Add(
                new Command("SetRecomendation",
                    new Command.ExecuteHandler(CmdSetRecomendation_Execute),
                    new Command.UpdateHandler(CmdSetRecomendation_Update)));
            m_PageCmdController.Commands["SetRecomendation"].CommandInstances.Add(
                new object[] { btnChangeRecomendation, mnuChangeRecomendation });

            // The two regime commands have no buttons; they are bound only to the items of the
            // regime submenu.
            m_PageCmdController.Commands.Add(
                new Command("SetRunning",
                    new Command.ExecuteHandler(CmdSetRunning_Execute),
                    new Command.UpdateHandler(CmdSetRunning_Update)));
            m_PageCmdController.Commands["SetRunning"].CommandInstances.Add(
                new object[] { mnuRegimeStart });

            m_PageCmdController.Commands.Add(
                new Command("SetStopped",
                    new Command.ExecuteHandler(CmdSetStopped_Execute),
                    new Command.UpdateHandler(CmdSetStopped_Update)));
            m_PageCmdController.Commands["SetStopped"].CommandInstances.Add(
                new object[] { mnuRegimeStop });
            #endregion
        }

        #region EXECUTION

        /// <summary>
        /// Deletes the selected inspection after a Yes/No confirmation that defaults to No and
        /// shows the inspection's date. A missing selection or an untagged row makes it return
        /// silently.
        /// </summary>
        private void CmdDeleteInspection_Execute(Command cmd)
        {
            if (dgvInspections.SelectedRows.Count == 0)
            {
                return;
            }

            if (dgvInspections.SelectedRows[0].Tag == null)
            {
                return;
            }

            try
            {
                // The row index is captured before the reload because LoadInspectionsList clears
                // the rows. SelectRowAndLoadInspectionDetails then clamps it: with 5 rows and
                // index 4 deleted, 4 rows remain and index 3 is selected.
                int selectedRowIndex = dgvInspections.SelectedRows[0].Index;
                Guid eventID = (Guid)dgvInspections.SelectedRows[0].Tag;
                DateTime eventDate = m_Inspections.InspectionsDetail[eventID].Date;
                if (MessageBox.Show(this,
                    string.Format(ResourceLoaderStr.GetString("DPMachineInspections_DeleteDataMessage"),
                    CommonRoutines.DateTimeToString(eventDate)),
                    ResourceLoaderStr.GetString("DPMachineInspections_DeleteDataTitle"), MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                {
                    return;
                }

                // Repaints the main form after the message box closes, before the long delete
                // runs.
                MainForm.TheForm.Update();
                MainForm.UseWaitCursorForLongOperation();
                m_AnalysisModeController.DeleteInspection(eventID);
                LoadInspectionsList();
                // Raised after the reload so other views learn that the stored data changed.
                OnExternalDataChanged(EventArgs.Empty);
                SelectRowAndLoadInspectionDetails(selectedRowIndex);
            }
            catch (VDException ex)
            {
                MainForm.TreatVDException(ex);
            }
        }

        /// <summary>
        /// Needs a selected row and write rights; it does not check whether the row has a Tag.
        /// </summary>
        private void CmdDeleteInspection_Update(Command cmd)
        {
            cmd.Enabled = (dgvInspections.SelectedRows.Count > 0) && !m_ReadOnly;
        }

        /// <summary>
        /// Exports the selected inspection to a file chosen in a save dialog, in a format picked
        /// from the file extension. Any exception is turned into a VDException and shown through
        /// MainForm.
        /// </summary>
        private void CmdSaveInspection_Execute(Command cmd)
        {
            if (dgvInspections.SelectedRows.Count == 0)
            {
                return;
            }

            if (dgvInspections.SelectedRows[0].Tag == null)
            {
                return;
            }

            try
            {
                Guid eventId = (Guid)dgvInspections.SelectedRows[0].Tag;
                DateTime eventDate = m_Inspections.InspectionsDetail[eventId].Date;

                SaveFileDialog sfd = new SaveFileDialog();
                sfd.InitialDirectory = Properties.Settings.Default.ExportInspections_Storage_Folder;
                sfd.FileName = Properties.Settings.Default.ExportInspections_Storage_File;
                // With this off, the dialog does not ask before an existing file is chosen.
                sfd.OverwritePrompt = false;

                // The zip and plain data filters are always offered; the Excel filter is added
                // only when Astd3VDInspectionFile reports Excel as installed.
                string filter = ResourceLoaderStr.GetString("InspFileExport_SaveAsDlg_Filter_DATZIP") + "|" +
                    ResourceLoaderStr.GetString("InspFileExport_SaveAsDlg_Filter_DAT");
                if (Astd3VDInspectionFile.IsExcelInstalled())
                    filter += "|" + ResourceLoaderStr.GetString("InspFileExport_SaveAsDlg_Filter_XLS");
                sfd.Filter = filter;

                // The casts require the machine's workshop to be a DivisionOrWorkShopNode;
                // otherwise the InvalidCastException is caught by the general handler below and
                // reported.
                int coID = ((DivisionOrWorkShopNode)m_MachineNode.ParentWorkShop).ParentPlant.ParentOrganization.OrganizationProperties.Code;
                int plID = ((DivisionOrWorkShopNode)m_MachineNode.ParentWorkShop).ParentPlant.PlantProperties.Code;
                int wrkID = m_MachineNode.ParentWorkShop.WorkShopProperties.Code;
                int mchID = m_MachineNode.MachineProperties.Number;
                string evdate = eventDate.ToString("yyyyMMdd_HHmm");
                // Suggested name is built from organization, plant and workshop codes, the event
                // time and the machine number: codes 3, 12 and 5 with machine number 7 give
                // "insp-C3P12W5_<yyyyMMdd_HHmm>_7".
                sfd.FileName = string.Format("insp-C{0}P{1}W{2}_{3}_{4}", coID, plID, wrkID, evdate, mchID);

                if (sfd.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                // Extension chooses the format case-insensitively: "report.xls" gives Excel,
                // "report.DAT" gives the plain format, and any other extension or none keeps the
                // zip format.
                ExportDataFormat exportDataFormat = ExportDataFormat.VDZip;

                if (System.IO.Path.GetExtension(sfd.FileName).ToUpper() == ".XLS")
                {
                    exportDataFormat = ExportDataFormat.MicrosoftExcel;
                }
                if (System.IO.Path.GetExtension(sfd.FileName).ToUpper() == ".DAT")
                {
                    exportDataFormat = ExportDataFormat.VD;
                }

                ExportInspectionController exportInspController = new ExportInspectionController(MainForm.CurConnectController);
                // Only this machine is exported, and the inspection's date is passed as both the
                // start and the end of the range.
                exportInspController.ExportInspectionsData(new Guid[] { m_MachineNode.Identifier },
                    exportDataFormat, ExportRange.AllData, eventDate, eventDate, 
                    ExportStorageOption.AsIAS, false, sfd.FileName);
                
                MainForm.TheForm.Update();
                MainForm.UseWaitCursorForLongOperation();
            }
            catch (VDException ex)
            {
                MainForm.TreatVDException(ex);
            }
            catch (Exception ex)
            {
                // Exceptions other than VDException are wrapped so they go through the same
                // reporting path.
                MainForm.TreatVDException(new VDException(ex));
            }
        }

        /// <summary>
        /// Does not check m_ReadOnly, so users without write rights can still export.
        /// </summary>
        private void CmdSaveInspection_Update(Command cmd)
        {
            cmd.Enabled = (dgvInspections.SelectedRows.Count > 0);
        }

        /// <summary>
        /// Makes the selected inspection the basic one, or unsets it when it already is basic,
        /// after a confirmation defaulting to No. The message names the current basic inspection's
        /// date when one exists.
        /// </summary>
        private void CmdSetBasic_Execute(Command cmd)
        {
            if (dgvInspections.SelectedRows.Count == 0)
            {
                return;
            }

            if (dgvInspections.SelectedRows[0].Tag == null)
            {
                return;
            }

            try
            {
                Guid eventId = (Guid)dgvInspections.SelectedRows[0].Tag;
                
                string caption = string.Format(ResourceLoaderStr.GetString("DPMachineInspections_CommentsTitle"),
                    CommonRoutines.DateTimeToString(m_Inspections.InspectionsDetail[eventId].Date));

                string msg;

                if (m_Inspections.BasicInspectionDate.HasValue)
                {                    
                    // BasicInspectionDate was checked for a value above, so the conversion gets a
                    // date.
                    DateTime basicInspectionDate = Convert.ToDateTime(m_Inspections.BasicInspectionDate);
                    msg = string.Format(ResourceLoaderStr.GetString("DPMachineInspections_SetBasicInspectionMessage"),
                    CommonRoutines.DateTimeToString(m_Inspections.InspectionsDetail[eventId].Date),
                    CommonRoutines.DateTimeToString(basicInspectionDate));
                }
                else
                {
                    msg = string.Format(ResourceLoaderStr.GetString("DPMachineInspections_SetFirstBasicInspectionMessage"),
                    CommonRoutines.DateTimeToString(m_Inspections.InspectionsDetail[eventId].Date));
                }

               

                // Already-basic inspections get the unset message instead of the set message built
                // above.
                if (!m_Inspections.InspectionsDetail[eventId].IsBasic)
                {
                    if (MessageBox.Show(this, msg, caption, MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                    {
                        return;
                    }
                }
                else
                {
                    if (MessageBox.Show(this, ResourceLoaderStr.GetString("DPMachineInspections_UnSetBasicInspectionMessage"),
                        caption, MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                    {
                        return;
                    }
                }

                // Read before the reload, which clears the rows, so the same row position can be
                // reselected.
                int selectedRowIndex = dgvInspections.SelectedRows[0].Index;
                MainForm.TheForm.Update();
                MainForm.UseWaitCursorForLongOperation();
                m_AnalysisModeController.SetInspectionBasic(eventId);

                // The whole list is reloaded rather than patched, so the basic flags of every row
                // come from the controller again.
                LoadInspectionsList();
                SelectRowAndLoadInspectionDetails(selectedRowIndex);
            }
            catch (VDException ex)
            {
                MainForm.TreatVDException(ex);
            }
        }

        /// <summary>
        /// Checked mirrors the inspection's basic flag, and the command is disabled for read-only
        /// users and for inspections whose regime is Stopped. When nothing valid is selected only
        /// Enabled is reset, so Checked keeps its last value.
        /// </summary>
        private void CmdSetBasic_Update(Command cmd)
        {
            if (dgvInspections.SelectedRows.Count != 0 &&
                dgvInspections.SelectedRows[0].Tag != null)
            {
                Guid eventId = (Guid)dgvInspections.SelectedRows[0].Tag;
                InspectionDetail insp = m_Inspections.InspectionsDetail[eventId];
                bool IsRegimeStopped = insp.Regime == (int)MachineRegimeTypes.Stopped;
                cmd.Checked = insp.IsBasic;
                cmd.Enabled = !m_ReadOnly && !IsRegimeStopped;
            }
            else
            {
                cmd.Enabled = false;
            }
        }

        /// <summary>
        /// Fetches the missing-data report for the selected inspection and shows it modally; it has
        /// no exception handling of its own.
        /// </summary>
        private void CmdMissInspections_Execute(Command cmd)
        {
            if (dgvInspections.SelectedRows.Count != 0 &&
                dgvInspections.SelectedRows[0].Tag != null)
            {
                Guid eventId = (Guid)dgvInspections.SelectedRows[0].Tag;
                InspectionMissingDataDO missingData =
                    m_AnalysisModeController.GetInspectionMissingData(eventId);
                Zenledor.VDEReports.MissingDataRptForm dlg =
                    new Zenledor.VDEReports.MissingDataRptForm (missingData, m_MachineNode,
                    m_Inspections.InspectionsDetail[eventId], RefTable);
                dlg.ShowDialog(this);
            }
        }

        /// <summary>
        /// Enabled whenever a row is selected, independent of write rights.
        /// </summary>
        private void CmdMissInspections_Update(Command cmd)
        {
            cmd.Enabled = (dgvInspections.SelectedRows.Count > 0);
        }

        /// <summary>
        /// Edits the selected inspection's comment in CommentDlg, limited to 1024 characters. On OK
        /// it stores the text through the controller, updates the cached detail and the grid cell,
        /// and refreshes the detail area; on Cancel nothing changes.
        /// </summary>
        private void CmdSetComment_Execute(Command cmd)
        {
            if (dgvInspections.SelectedRows.Count == 0)
            {
                return;
            }

            if (dgvInspections.SelectedRows[0].Tag == null)
            {
                return;
            }

            try
            {
                Guid eventId = (Guid)dgvInspections.SelectedRows[0].Tag;
                CommentDlg dlg = new CommentDlg();
                dlg.Text = string.Format(ResourceLoaderStr.GetString("DPMachineInspections_CommentsTitle"),
                    CommonRoutines.DateTimeToString(m_Inspections.InspectionsDetail[eventId].Date));
                dlg.txtComment.MaxLength = 1024;
                dlg.txtComment.Text = m_Inspections.InspectionsDetail[eventId].Comment;
                if (dlg.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                int selectedRowIndex = dgvInspections.SelectedRows[0].Index;
                MainForm.TheForm.Update();
                MainForm.UseWaitCursorForLongOperation();
                m_AnalysisModeController.SetInspectionComment(eventId, dlg.txtComment.Text);
                // The cached detail is updated in place instead of reloading the list, so the grid
                // and the detail area show the new text at once.
                m_Inspections.InspectionsDetail[eventId].Comment = dlg.txtComment.Text;
                dgvInspections.Rows[selectedRowIndex].Cells[col_Comment.Index].Value = dlg.txtComment.Text;

                // Reselecting the same row rewrites the comment label and tooltip from the updated
                // cache.
                SelectRowAndLoadInspectionDetails(selectedRowIndex);
            }
            catch (VDException ex)
            {
                MainForm.TreatVDException(ex);
            }
        }

        /// <summary>
        /// Needs a selected row and write rights.
        /// </summary>
        private void CmdSetComment_Update(Command cmd)
        {
            cmd.Enabled = (dgvInspections.SelectedRows.Count > 0) && !m_ReadOnly;
        }

        /// <summary>
        /// Edits, adds or removes the selected inspection's recommendation; only the first entry of
        /// its Recommendations list is ever shown or changed. The dialog reports removal with a
        /// RecommendationCode of -1.
        /// </summary>
        private void CmdSetRecomendation_Execute(Command cmd)
        {
            if (dgvInspections.SelectedRows.Count == 0)
            {
                return;
            }

            if (dgvInspections.SelectedRows[0].Tag == null)
            {
                return;
            }

            try
            {
                Guid eventId = (Guid)dgvInspections.SelectedRows[0].Tag;
                DlgInspectionRecommendation dlg = new DlgInspectionRecommendation();
                dlg.Date = CommonRoutines.DateTimeToString(m_Inspections.InspectionsDetail[eventId].Date);
                if (m_Inspections.InspectionsDetail[eventId].Recommendations.Count != 0)
                {
                    InspectionRecommendationDO recom = m_Inspections.InspectionsDetail[eventId].Recommendations[0];
                    dlg.RecommendationCode = recom.RecommendationID;
                    dlg.Priority = recom.Priority;
                    dlg.Comment = recom.Comment;
                    // Remembers that the dialog was prefilled from entry 0, so OK edits that entry
                    // instead of adding a new one.
                    m_RecomendationIndex = 0;
                }
                else
                {
                    m_RecomendationIndex = -1;
                }

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    if (dlg.RecommendationCode == -1) // remove recommendation
                    {
                        // Removal deletes the stored recommendation by its event ID and then drops
                        // it from the cached list.
                        Guid recomendationEventID =
                            m_Inspections.InspectionsDetail[eventId].Recommendations[0].RecommendationEventID;
                        MainForm.TheForm.Update();
                        MainForm.UseWaitCursorForLongOperation();
                        m_AnalysisModeController.DeleteInspectionRecommendation(recomendationEventID);
                        m_Inspections.InspectionsDetail[eventId].Recommendations.RemoveAt(0);
                    }
                    else
                    {
                        InspectionRecommendationDO recom;
                        if (m_RecomendationIndex != -1)
                        {
                            // The existing cached object is changed in place before it is sent to
                            // the controller.
                            recom = m_Inspections.InspectionsDetail[eventId].Recommendations[m_RecomendationIndex];
                            recom.RecommendationID = dlg.RecommendationCode;
                            recom.Priority = dlg.Priority;
                            recom.Comment = dlg.Comment;
                            recom.Name = dlg.RecomendationText;
                        }
                        else
                        {
                            recom = new InspectionRecommendationDO();
                            recom.RecommendationID = dlg.RecommendationCode;
                            recom.Priority = dlg.Priority;
                            recom.Comment = dlg.Comment;
                            // A new recommendation gets a fresh event ID here and is added to the
                            // cache before it is stored.
                            recom.RecommendationEventID = Guid.NewGuid();
                            recom.Name = dlg.RecomendationText;
                            m_Inspections.InspectionsDetail[eventId].Recommendations.Add(recom);
                        }
                        MainForm.TheForm.Update();
                        MainForm.UseWaitCursorForLongOperation();
                        m_AnalysisModeController.SetInspectionRecommendation(eventId, recom);
                    }
                    // Refreshes the detail area; it invalidates the recommendation label so its
                    // Paint handler redraws from the updated cache.
                    LoadInspectionDetails(eventId);
                }
            }
            catch (VDException ex)
            {
                MainForm.TreatVDException(ex);
            }
        }

        /// <summary>
        /// Needs a selected row and write rights.
        /// </summary>
        private void CmdSetRecomendation_Update(Command cmd)
        {
            cmd.Enabled = (dgvInspections.SelectedRows.Count > 0) && !m_ReadOnly;
        }

        /// <summary>
        /// Marks the selected inspection's regime as Running after a confirmation defaulting to No;
        /// it returns at once when the regime already is Running.
        /// </summary>
        private void CmdSetRunning_Execute(Command cmd)
        {
            if (dgvInspections.SelectedRows.Count == 0)
            {
                return;
            }

            if (dgvInspections.SelectedRows[0].Tag == null)
            {
                return;
            }

            try
            {
                Guid eventId = (Guid)dgvInspections.SelectedRows[0].Tag;
                DateTime eventDate = m_Inspections.InspectionsDetail[eventId].Date;

                if (m_Inspections.InspectionsDetail[eventId].Regime == (int)MachineRegimeTypes.Running)
                {
                    return;
                }

                string msg = string.Format(ResourceLoaderStr.GetString("DPMachineInspections_DlgChangeRegimeText"),
                    CommonRoutines.DateTimeToString(eventDate),
                    ResourceLoaderStr.GetString("DPMachineInspections_DlgChangeRegimeRun"));
                string caption = ResourceLoaderStr.GetString("DPMachineInspections_DlgChangeRegimeTitle");
                DialogResult res = MessageBox.Show(this, msg, caption,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                if (res != DialogResult.Yes)
                {
                    return;
                }

                // The inspection's key goes in the first list passed to SetMachineRegime and the
                // second list is left empty.
                List<Guid> machinesToStart = new List<Guid>();
                machinesToStart.Add(eventId);

                MainForm.TheForm.Update();
                MainForm.UseWaitCursorForLongOperation();
                m_AnalysisModeController.SetMachineRegime(
                    machinesToStart, new List<Guid>());

                // The cache is patched rather than reloaded; SetRowStatus refreshes the row colour
                // and status tooltip, and UpdateCellValue repaints the status cell so CellPainting
                // draws the new regime icon.
                m_Inspections.InspectionsDetail[eventId].Regime = (int)MachineRegimeTypes.Running;
                SetRowStatus(m_Inspections.InspectionsDetail[eventId], dgvInspections.SelectedRows[0]);
                dgvInspections.UpdateCellValue(col_Status.Index, dgvInspections.SelectedRows[0].Index);
            }
            catch (VDException ex)
            {
                MainForm.TreatVDException(ex);
            }
        }

        /// <summary>
        /// Enabled only with write rights, a tagged selected row and an inspection whose
        /// IsEventHaveData is true; Checked shows whether it is Running.
        /// </summary>
        private void CmdSetRunning_Update(Command cmd)
        {
            if (dgvInspections.SelectedRows.Count != 0
                && dgvInspections.SelectedRows[0].Tag != null && !m_ReadOnly)
            {
                Guid eventId = (Guid)dgvInspections.SelectedRows[0].Tag;
                cmd.Enabled = m_Inspections.InspectionsDetail[eventId].IsEventHaveData;
                cmd.Checked = m_Inspections.InspectionsDetail[eventId].Regime == (int)MachineRegimeTypes.Running;
            }
            else
            {
                cmd.Enabled = false;
            }
        }

        /// <summary>
        /// Same flow as CmdSetRunning_Execute, but sets the regime to Stopped and passes the key in
        /// the second list with an empty first list.
        /// </summary>
        private void CmdSetStopped_Execute(Command cmd)
        {
            if (dgvInspections.SelectedRows.Count == 0)
            {
                return;
            }

            if (dgvInspections.SelectedRows[0].Tag == null)
            {
                return;
            }

            try
            {
                Guid eventId = (Guid)dgvInspections.SelectedRows[0].Tag;
                DateTime eventDate = m_Inspections.InspectionsDetail[eventId].Date;

                if (m_Inspections.InspectionsDetail[eventId].Regime == (int)MachineRegimeTypes.Stopped)
                {
                    return;
                }

                string msg = string.Format(ResourceLoaderStr.GetString("DPMachineInspections_DlgChangeRegimeText"),
                    CommonRoutines.DateTimeToString(eventDate),
                    ResourceLoaderStr.GetString("DPMachineInspections_DlgChangeRegimeStop"));
                string caption = ResourceLoaderStr.GetString("DPMachineInspections_DlgChangeRegimeTitle");
                DialogResult res = MessageBox.Show(this, msg, caption,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                if (res != DialogResult.Yes)
                {
                    return;
                }

                List<Guid> machinesToStop = new List<Guid>();
                machinesToStop.Add(eventId);

                MainForm.TheForm.Update();
                MainForm.UseWaitCursorForLongOperation();
                m_AnalysisModeController.SetMachineRegime(
                    new List<Guid>(), machinesToStop);

                m_Inspections.InspectionsDetail[eventId].Regime = (int)MachineRegimeTypes.Stopped;
                SetRowStatus(m_Inspections.InspectionsDetail[eventId], dgvInspections.SelectedRows[0]);
                dgvInspections.UpdateCellValue(col_Status.Index, dgvInspections.SelectedRows[0].Index);
            }
            catch (VDException ex)
            {
                MainForm.TreatVDException(ex);
            }
        }

        /// <summary>
        /// Unlike the Running command, Enabled depends only on selection and write rights, not on
        /// IsEventHaveData; Checked shows whether the regime is Stopped.
        /// </summary>
        private void CmdSetStopped_Update(Command cmd)
        {
            cmd.Enabled = (dgvInspections.SelectedRows.Count > 0) && !m_ReadOnly;
            if (dgvInspections.SelectedRows.Count != 0
                && dgvInspections.SelectedRows[0].Tag != null && !m_ReadOnly)
            {
                Guid eventId = (Guid)dgvInspections.SelectedRows[0].Tag;
                cmd.Checked = m_Inspections.InspectionsDetail[eventId].Regime == (int)MachineRegimeTypes.Stopped;
            }
        }

        #endregion

        /// <summary>
        /// Subscribed in LoadDataFrom and removed in FreeDataLoaded; a new analysis interval
        /// refetches the list, which is why the header dates come from the current setting.
        /// </summary>
        private void TimeIntervalChangedEventHandler(object sender, EventArgs e)
        {
            LoadInspectionsList();
        }

        /// <summary>
        /// Supplies cell values in virtual mode from the cached detail of the row's Tag. The status
        /// column gets no value because CellPainting draws it as icons; untagged rows and a missing
        /// list give empty cells.
        /// </summary>
        private void dgvInspections_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (m_Inspections == null)
            {
                return;
            }

            object tag = dgvInspections.Rows[e.RowIndex].Tag;
            if (tag == null)
            {
                return;
            }

            InspectionDetail insp = m_Inspections.InspectionsDetail[(Guid)tag];
            if (e.ColumnIndex == col_DateTime.Index)
            {
                e.Value = insp.Date;
            }
            else
            {
                if (e.ColumnIndex == col_Points.Index)
                {
                    // Points, tacho and parameter columns show "total / measured": VibroTotal 12
                    // and VibroMeasurement 10 give "12 / 10".
                    e.Value = string.Concat(insp.VibroTotal, " / ", insp.VibroMeasurement);
                }
                else
                {
                    if (e.ColumnIndex == col_Tacho.Index)
                    {
                        e.Value = string.Concat(insp.TachoTotal, " / ", insp.TachoMeasurement);
                    }
                    else
                    {
                        if (e.ColumnIndex == col_Parameters.Index)
                        {
                            e.Value = string.Concat(insp.ParametersTotal, " / ", insp.ParametersMeasurement);
                        }
                        else
                        {
                            if (e.ColumnIndex == col_Comment.Index)
                            {
                                e.Value = insp.Comment;
                                // The tooltip holds the full comment, while CellFormatting shows
                                // only its first line in the cell.
                                dgvInspections.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = insp.Comment;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Selects the clicked row for any mouse button, so the context menu acts on the row under
        /// the pointer. Header clicks (row -1) are ignored, and a column index of -1 is clamped to
        /// 0 for the current cell.
        /// </summary>
        private void dgvInspections_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            int rowIndex = e.RowIndex;
            if (rowIndex < 0)
            {
                return;
            }

            dgvInspections.Rows[rowIndex].Selected = true;
            dgvInspections.CurrentCell = dgvInspections.Rows[rowIndex].Cells[Math.Max(e.ColumnIndex, 0)];
        }

        /// <summary>
        /// Draws the sort arrow in the date column header and the status icons in the status cells.
        /// </summary>
        private void dgvInspections_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex == -1 && e.ColumnIndex == col_DateTime.Index)
            {
                // The header is painted normally and the arrow drawn 20 pixels from its right
                // edge, vertically centred for a 16-pixel icon; the direction follows the stored
                // sort order.
                e.PaintBackground(e.ClipBounds, false);
                e.PaintContent(e.ClipBounds);
                e.Graphics.DrawIcon(Properties.Settings.Default.InspectionList_IsSortOrderAscending ? m_IconSortAscending : m_IconSortDescending,
                    e.CellBounds.Right - 20, e.CellBounds.Top + (e.CellBounds.Height - 16) / 2 - 1);
                e.Handled = true;
            }
            int i;
            if (e.ColumnIndex == col_Status.Index && e.RowIndex > -1)
            {                
                // Status cells are first painted fully except for the error icon; the icons are
                // then drawn on top in slots 20 pixels apart (16 for the icon plus a 4-pixel gap).
                e.Paint(e.CellBounds, e.PaintParts & ~DataGridViewPaintParts.ErrorIcon);
                // Every row is tagged by LoadInspectionsList, so the cast relies on that.
                Guid guid = (Guid)dgvInspections.Rows[e.RowIndex].Tag;
                EventStatusTypes eventStatus = m_Inspections.InspectionsDetail[guid].EventStatus;
                MachineRegimeTypes machineRegime = (MachineRegimeTypes)m_Inspections.InspectionsDetail[guid].Regime;

                // Slot 0 holds the regime icon; with a cell left edge of 110 the slots start at
                // 110, 130 and 150. An Undefined regime draws nothing in this slot.
                i = 0;

                switch (machineRegime)
                {
                    case MachineRegimeTypes.Running:
                        e.Graphics.DrawIcon(m_IconMachineRunning,
                            e.CellBounds.Left + 16 * i + 4 * i,
                            e.CellBounds.Top + (e.CellBounds.Height - m_IconMachineRunning.Height) / 2 - 1);
                        e.Handled = true;
                        break;

                    case MachineRegimeTypes.Stopped:
                        e.Graphics.DrawIcon(m_IconMachineStopped,
                            e.CellBounds.Left + 16 * i + 4 * i,
                            e.CellBounds.Top + (e.CellBounds.Height - m_IconMachineStopped.Height) / 2 - 1);
                        e.Handled = true;
                        break;
                }

                // Slot 1 holds the warning or alarm icon; other event statuses leave it empty.
                i = 1;

                switch (eventStatus)
                {
                    case EventStatusTypes.Warning1:
                    case EventStatusTypes.Warning2:
                        e.Graphics.DrawIcon(m_IconWarning,
                            e.CellBounds.Left + 16 * i + 4 * i,
                            e.CellBounds.Top + (e.CellBounds.Height - m_IconWarning.Height) / 2 - 1);
                        e.Handled = true;
                        break;

                    case EventStatusTypes.Alarm1:
                    case EventStatusTypes.Alarm2:
                        e.Graphics.DrawIcon(m_IconAlarm,
                            e.CellBounds.Left + 16 * i + 4 * i,
                            e.CellBounds.Top + (e.CellBounds.Height - m_IconAlarm.Height) / 2 - 1);
                        e.Handled = true;
                        break;
                }

                // Slot 2 holds the basic-inspection icon. If no icon was drawn at all, e.Handled
                // stays false and the grid paints the cell itself again.
                if (m_Inspections.InspectionsDetail[guid].IsBasic)
                {
                    i = 2;
                    e.Graphics.DrawIcon(m_IconIsBasic,
                        e.CellBounds.Left + 16 * i + 4 * i,
                        e.CellBounds.Top + (e.CellBounds.Height - m_IconIsBasic.Height) / 2 - 1);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Entering a tagged row records it as the last viewed inspection for this machine and
        /// fills the comment and recommendation area below the grid.
        /// </summary>
        private void dgvInspections_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (dgvInspections.Rows[e.RowIndex].Tag != null)
            {
                Guid eventId = (Guid)dgvInspections.Rows[e.RowIndex].Tag;
                CurrentLastViewedInspection = eventId;
                LoadInspectionDetails(eventId);
            }
        }

        /// <summary>
        /// Shows only the first line of a comment, ending in " ..." when more follows, and formats
        /// the date column with CommonRoutines; null values keep default formatting.
        /// </summary>
        private void dgvInspections_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex == col_Comment.Index)
            {
                if (e.Value != null)
                {
                    e.Value = GetFirstLine(e.Value.ToString());
                    e.FormattingApplied = true;
                }
            }
            else if (e.ColumnIndex == col_DateTime.Index)
            {
                if (e.Value != null)
                {
                    e.Value = CommonRoutines.DateTimeToString((DateTime)e.Value);
                    e.FormattingApplied = true;
                }
            }
        }

        /// <summary>
        /// A single left click on the date header flips the stored sort order and reverses the rows
        /// without refetching anything.
        /// </summary>
        private void dgvInspections_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.Clicks == 1 && e.ColumnIndex == col_DateTime.Index)
            {
                Properties.Settings.Default.InspectionList_IsSortOrderAscending =
                    !Properties.Settings.Default.InspectionList_IsSortOrderAscending;

                int n = dgvInspections.RowCount;
                // Tags are swapped pairwise from both ends; with an odd count the middle row keeps
                // its Tag. SetRowStatus runs for both rows because colour and tooltip belong to
                // the row, not to the Tag.
                for (int i = 0; i < n / 2; i++)
                {
                    object tempTag = dgvInspections.Rows[i].Tag;
                    dgvInspections.Rows[i].Tag = dgvInspections.Rows[n - 1 - i].Tag;
                    dgvInspections.Rows[n - 1 - i].Tag = tempTag;
                    SetRowStatus(m_Inspections.InspectionsDetail[(Guid)dgvInspections.Rows[i].Tag], dgvInspections.Rows[i]);
                    SetRowStatus(m_Inspections.InspectionsDetail[(Guid)dgvInspections.Rows[n - 1 - i].Tag], dgvInspections.Rows[n - 1 - i]);
                }
                // The current row is mirrored so the same inspection stays selected: with 5 rows,
                // index 1 becomes 3.
                if (dgvInspections.CurrentRow != null)
                {
                    SelectRowAndLoadInspectionDetails(n - 1 - dgvInspections.CurrentRow.Index);
                }
                // Forces repainting so CellValueNeeded and CellPainting pull values for the
                // swapped Tags.
                dgvInspections.Refresh();
            }
        }

        /// <summary>
        /// Draws the first recommendation of the selected inspection itself: priority 1 draws the
        /// urgent icon, priority 2 the immediate icon, other priorities no icon, and the name is
        /// written 18 pixels from the left.
        /// </summary>
        private void lblRecomendationText_Paint(object sender, PaintEventArgs e)
        {
            if (dgvInspections.SelectedRows.Count != 0)
            {
                Guid eventId = (Guid)dgvInspections.Rows[dgvInspections.SelectedRows[0].Index].Tag;
                if (m_Inspections.InspectionsDetail[eventId].Recommendations.Count != 0)
                {
                    InspectionRecommendationDO recom = m_Inspections.InspectionsDetail[eventId].Recommendations[0];
                    Graphics g = e.Graphics;
                    switch (recom.Priority)
                    {
                        case 1:
                            g.DrawIcon(m_IconRecomUrgent, 1, 1);
                            break;
                        case 2:
                            g.DrawIcon(m_IconRecomImmediate, 1, 1);
                            break;
                    }
                    SolidBrush b = new SolidBrush(SystemColors.WindowText);
                    g.DrawString(recom.Name, lblRecomendationText.Font, b, 18f, 1.0f);
                }
            }
        }

        #region H.1. Localization

        /// <summary>
        /// Replaces the designer texts with resource strings, keeps the header fragments used by
        /// LoadInspectionsList, and loads every icon the painting code draws.
        /// </summary>
        protected override void LocalizeAndLoadImages()
        {
            btnDeleteEvent.Text = ResourceLoaderStr.GetString("DPMachineInspections_DeleteEvent");
            btnSaveEvent.Text = ResourceLoaderStr.GetString("DPMachineInspections_SaveEvent");
            btnMissInspections.Text = ResourceLoaderStr.GetString("DPMachineInspections_MissInspections");
            btnSetBasic.Text = ResourceLoaderStr.GetString("DPMachineInspections_SetBasic");

            mnuDeleteEvent.Text = ResourceLoaderStr.GetString("DPMachineInspections_Delete");
            mnuDeleteEvent.Image = ResourceLoaderGra.GetBitmap("Delete-Blue_16x16");
            mnuSaveEvent.Text = ResourceLoaderStr.GetString("DPMachineInspections_SaveEvent");
            mnuSaveEvent.Image = ResourceLoaderGra.GetBitmap("Export-Insp_16x16");
            // The menu text gets an ellipsis appended, while the button keeps the bare text.
            mnuMissInspections.Text = ResourceLoaderStr.GetString("DPMachineInspections_MissInspections") + "...";
            mnuSetBasic.Text = ResourceLoaderStr.GetString("DPMachineInspections_SetBasic");
            mnuChangeComment.Text = ResourceLoaderStr.GetString("DPMachineInspections_ChangeComment");
            mnuChangeRecomendation.Text = ResourceLoaderStr.GetString("DPMachineInspections_ChangeRecomendation");

            mnuRegime.Text = ResourceLoaderStr.GetString("DPMachineInspections_MnuRegime");
            mnuRegimeStart.Text = ResourceLoaderStr.GetString("DPMachineInspections_MnuRegimeRunning");
            mnuRegimeStop.Text = ResourceLoaderStr.GetString("DPMachineInspections_MnuRegimeStopped");

            labelResultGroup.Text = ResourceLoaderStr.GetString("DPMachineInspections_InspectionDetails");
            lblComment.Text = ResourceLoaderStr.GetString("DPMachineInspections_Comment");
            btnChangeComment.Text = ResourceLoaderStr.GetString("DPMachineInspections_Change");
            lblRecomendation.Text = ResourceLoaderStr.GetString("DPMachineInspections_DGV_Recomendation");
            btnChangeRecomendation.Text = ResourceLoaderStr.GetString("DPMachineInspections_Change");
            m_InfoPart1 = ResourceLoaderStr.GetString("DPMachineInspections_InfoPart1");
            m_InfoPart2 = ResourceLoaderStr.GetString("DPMachineInspections_InfoPart2");
            m_InfoPart3 = ResourceLoaderStr.GetString("DPMachineInspections_InfoPart3");
            col_DateTime.HeaderText = ResourceLoaderStr.GetString("DPPointSignals_DateTime");
            col_Status.HeaderText = ResourceLoaderStr.GetString("DPMachineInspections_DGV_Status");
            // The three count columns get two-line headers joined with a newline; the designer
            // enables header wrapping and automatic header height.
            col_Points.HeaderText =
                ResourceLoaderStr.GetString("DPMachineInspections_DGV_Vibro1stLine") + Environment.NewLine +
                    ResourceLoaderStr.GetString("DPMachineInspections_DGV_Vibro2ndLine");
            col_Tacho.HeaderText =
                ResourceLoaderStr.GetString("DPMachineInspections_DGV_Tacho1stLine") + Environment.NewLine +
                    ResourceLoaderStr.GetString("DPMachineInspections_DGV_Tacho2ndLine");
            col_Parameters.HeaderText =
                ResourceLoaderStr.GetString("DPMachineInspections_DGV_Regime1stLine") + Environment.NewLine +
                    ResourceLoaderStr.GetString("DPMachineInspections_DGV_Regime2ndLine");
            col_Comment.HeaderText = ResourceLoaderStr.GetString("DPMachineInspections_DGV_Comment");

            m_IconAlarm = ResourceLoaderGra.GetIcon("InspectionAlarm");
            m_IconWarning = ResourceLoaderGra.GetIcon("InspectionWarning");
            m_IconIsBasic = ResourceLoaderGra.GetIcon("InspectionBasic");
            m_IconRecomUrgent = ResourceLoaderGra.GetIcon("RecomUrgent");
            m_IconRecomImmediate = ResourceLoaderGra.GetIcon("RecomImmediate");
            m_IconMachineStopped = ResourceLoaderGra.GetIcon("MachineStopped");
            m_IconMachineRunning = ResourceLoaderGra.GetIcon("MachineRunning");
            m_IconSortAscending = ResourceLoaderGra.GetIcon("Up");
            m_IconSortDescending = ResourceLoaderGra.GetIcon("Down");
        }

        #endregion

        #region H.2. DataLoading

        /// <summary>
        /// Binds the page to a machine. Users are read-only unless UserRights exists and contains
        /// "W". The time-interval subscription is added on every call and removed only by
        /// FreeDataLoaded, so the two must be paired. A data object that is not a MachineNode
        /// leaves the list unloaded.
        /// </summary>
        public override void LoadDataFrom(object dataObject)
        {
            m_ReadOnly = true;
            if (MainForm.TheForm.UserRights != null)
            {
                m_ReadOnly = !MainForm.TheForm.UserRights.Contains("W");
            }
            m_AnalysisModeController = new AnalysisModeController(MainForm.CurConnectController);

            ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged += TimeIntervalChangedEventHandler;

            if (dataObject is MachineNode)
            {
                //Get machine hierarchy nodes
                m_MachineNode = dataObject as MachineNode;
                m_MachineID = m_MachineNode.Identifier;
                LoadInspectionsList();
            }
        }

        /// <summary>
        /// Removes the handler added in LoadDataFrom so a freed page no longer reloads on interval
        /// changes.
        /// </summary>
        public override void FreeDataLoaded()
        {
            ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged -= TimeIntervalChangedEventHandler;
        }

        #endregion

        /// <summary>
        /// Fills the detail area for one inspection: first line of the comment in the label, full
        /// text as its tooltip, the basic icon on the basic button when the inspection is basic,
        /// and a repaint of the recommendation label. Guid.Empty only clears the comment text.
        /// </summary>
        private void LoadInspectionDetails(Guid eventID)
        {
            if (eventID != Guid.Empty)
            {
                txtComment.Text = GetFirstLine(m_Inspections.InspectionsDetail[eventID].Comment);
                tipComment.SetToolTip(txtComment, m_Inspections.InspectionsDetail[eventID].Comment);
                btnSetBasic.Image = m_Inspections.InspectionsDetail[eventID].IsBasic ? m_IconIsBasic.ToBitmap() : null;
                lblRecomendationText.Invalidate();
            }
            else
            {
                txtComment.Text = string.Empty;
            }
        }

        /// <summary>
        /// Selects one row, scrolling it into view, and loads its details. An index past the end is
        /// clamped to the last row (index 5 with 3 rows selects row 2); an empty grid gives -1 and
        /// clears the details.
        /// </summary>
        private void SelectRowAndLoadInspectionDetails(int rowIndex)
        {
            if (dgvInspections.Rows.Count < rowIndex + 1)
            {
                rowIndex = dgvInspections.Rows.Count - 1;
            }

            // Selections are cleared first so only the target row ends up selected.
            foreach (DataGridViewRow row in dgvInspections.Rows)
            {
                row.Selected = false;
            }

            if (rowIndex != -1)
            {
                Guid guid = (Guid)dgvInspections.Rows[rowIndex].Tag;
                if (!dgvInspections.Rows[rowIndex].Displayed)
                {
                    dgvInspections.FirstDisplayedScrollingRowIndex = rowIndex;
                }
                dgvInspections.Rows[rowIndex].Selected = true;
                dgvInspections.CurrentCell = dgvInspections.Rows[rowIndex].Cells[0];
                LoadInspectionDetails(guid);
            }
            else
            {
                LoadInspectionDetails(Guid.Empty);
            }
        }

        /// <summary>
        /// Refetches the inspections for m_MachineID and rebuilds the virtual grid. Placeholder
        /// header texts are shown and painted before the fetch, so the user sees that loading is
        /// under way.
        /// </summary>
        private void LoadInspectionsList()
        {
            MainForm.UseWaitCursorForLongOperation();

            labelListInfo1.Text = m_InfoPart1;
            labelListInfo2.Text = "...";
            labelListInfo3.Text = string.Empty;
            labelListInfo4.Text = string.Empty;
            labelListInfo5.Text = string.Empty;
            labelListInfo6.Text = string.Empty;

            dgvInspections.Rows.Clear();
            Refresh();

            try
            {
                // A VDESDBDataChanged error raises OnExternalDataChanged and retries once; a
                // second failure propagates to the caller.
                m_Inspections = m_AnalysisModeController.GetInspectionsList(m_MachineID);
            }
            catch (VDESDBDataChanged)
            {
                OnExternalDataChanged(EventArgs.Empty);
                m_Inspections = m_AnalysisModeController.GetInspectionsList(m_MachineID);
            }
            labelListInfo2.Text = m_Inspections.InspectionsDetail.Count.ToString();
            TimeIntervalForDataAnalysis tiDataAnalysis = ModeWindow1DB.CurrentDBUserSettings.TimeInterval;
            // Interval dates are shown only when the analysis interval is not of the History type;
            // otherwise those labels stay empty.
            if (tiDataAnalysis.IntervalType != TimeIntervalForDataAnalysisTypes.History)
            {
                labelListInfo3.Text = m_InfoPart2;
                labelListInfo4.Text = tiDataAnalysis.Begin.ToShortDateString();
                labelListInfo5.Text = m_InfoPart3;
                labelListInfo6.Text = tiDataAnalysis.End.ToShortDateString();
            }
            txtComment.Text = string.Empty;

            Refresh();
            // Setting RowCount creates the virtual rows; the loop below then gives each one a Tag.
            dgvInspections.RowCount = m_Inspections.InspectionsDetail.Count;
            int j = 0;
            int i;
            foreach (KeyValuePair<Guid, InspectionDetail> kvp in m_Inspections.InspectionsDetail)
            {
                // The j-th entry of the collection goes to row j, or to row count-1-j when the
                // stored order is ascending: with 4 entries and ascending order, entry 0 lands in
                // row 3.
                i = Properties.Settings.Default.InspectionList_IsSortOrderAscending ? m_Inspections.InspectionsDetail.Count - 1 - j : j;
                DataGridViewRow row = dgvInspections.Rows[i];
                row.Tag = kvp.Key;
                SetRowStatus(kvp.Value, row);
                // Only the last viewed inspection gets selected; if it is no longer in the list
                // nothing is selected by this loop.
                if (kvp.Key == CurrentLastViewedInspection)
                {
                    SelectRowAndLoadInspectionDetails(i);
                }
                j++;
            }
        }

        /// <summary>
        /// Builds the status cell tooltip and row colour: a warning or alarm line, a basic line,
        /// then the regime line. An Alarm1 basic inspection that is Running gets three lines and
        /// the grid's default colour; Undefined and Stopped regimes give a grey (230, 230, 230)
        /// background.
        /// </summary>
        private void SetRowStatus(InspectionDetail insp, DataGridViewRow inspectionRow)
        {
            string eventStatus = string.Empty;
            switch (insp.EventStatus)
            {
                case EventStatusTypes.Warning1:
                case EventStatusTypes.Warning2:
                    eventStatus = ResourceLoaderStr.GetString("DPMachineInspections_HintWarningRegion");
                    break;

                case EventStatusTypes.Alarm1:
                case EventStatusTypes.Alarm2:
                    eventStatus = ResourceLoaderStr.GetString("DPMachineInspections_HintAlarmRegion");
                    break;
            }
            if (insp.IsBasic)
            {
                if (!string.IsNullOrEmpty(eventStatus))
                {
                    eventStatus += Environment.NewLine;
                }
                eventStatus += ResourceLoaderStr.GetString("DPMachineInspections_HintBasic");
            }
            // Adds the separator before the regime line only when there is text above it.
            if (eventStatus != string.Empty)
            {
                eventStatus += Environment.NewLine;
            }

            MachineRegimeTypes machineRegime = (MachineRegimeTypes)insp.Regime;
            switch (machineRegime)
            {
                case MachineRegimeTypes.Undefined:
                    eventStatus += string.Format("{0}: '{1}'",
                        ResourceLoaderStr.GetString("DPMachineInspections_MnuRegime"),
                        ResourceLoaderStr.GetString("DPMachineInspections_RegimeUndefined"));
                    inspectionRow.DefaultCellStyle.BackColor = Color.FromArgb(230, 230, 230);
                    break;

                case MachineRegimeTypes.Running:
                    eventStatus += string.Format("{0}: '{1}'",
                        ResourceLoaderStr.GetString("DPMachineInspections_MnuRegime"),
                        ResourceLoaderStr.GetString("DPMachineInspections_DlgChangeRegimeRun"));
                    inspectionRow.DefaultCellStyle.BackColor = dgvInspections.DefaultCellStyle.BackColor;
                    break;

                case MachineRegimeTypes.Stopped:
                    eventStatus += string.Format("{0}: '{1}'",
                        ResourceLoaderStr.GetString("DPMachineInspections_MnuRegime"),
                        ResourceLoaderStr.GetString("DPMachineInspections_DlgChangeRegimeStop"));
                    inspectionRow.DefaultCellStyle.BackColor = Color.FromArgb(230, 230, 230);
                    break;
            }
            inspectionRow.Cells[col_Status.Index].ToolTipText = eventStatus;
        }

        /// <summary>
        /// Returns text up to the first CR or LF with " ..." appended, or the whole string when
        /// there is no line break: "Bearing noise\r\nrecheck" gives "Bearing noise ...". A null
        /// argument throws NullReferenceException; CellFormatting checks for null first.
        /// </summary>
        private static string GetFirstLine(string str)
        {
            int idx = str.IndexOfAny(new char[] { '\r', '\n' });
            if (idx > -1)
            {
                return str.Substring(0, idx) + " ...";
            }
            else
            {
                return str;
            }
        }
    }
}
