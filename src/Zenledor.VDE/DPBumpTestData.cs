/*
 * Shows one bump-test event for a measurement point: a list view holds the single event found for
 * the current time interval, and its spectrum is drawn by an ActiveX signal viewer hosted in the
 * channel tabs panel. LoadDataFrom wraps the point, creates the controller, fills the list and
 * subscribes to Application.Idle and time-interval changes; FreeDataLoaded saves viewer settings
 * and undoes those subscriptions. Selection changes only raise m_NeedUpdate, and the idle handler
 * then calls UpdateSignalsInViewer, which creates the viewer lazily, loads machine, point and user
 * settings once per loaded point, and shows the selected event. Comment editing and data deletion
 * run through commands bound to the context menu items.
 */
using System;
using Zenledor.AstdGUITools;
using Zenledor.VDEAppControllers;
using Zenledor.VDEaxSVO;
using Zenledor.VDECommon;
using Zenledor.VDECommonGUI;
using Zenledor.VDEConnectivity;
using Zenledor.VDEDatabaseStructXml;
using Zenledor.VDEHModel;
using Zenledor.VDERealtime;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDE
{
    internal class DPBumpTestData : DataPage
    {
        /// <summary>
        /// Resource key for the page title; IconResName is the image key used for items without
        /// hammer data.
        /// </summary>
        public static string CaptionResName = "DPBumpTestData_Title";
        public static string IconResName = "BumpTest";

        /// <summary>
        /// Image key for the list item and the base for the derived keys built in
        /// LocalizeAndLoadImages; derived pages may override it.
        /// </summary>
        protected virtual string InspectionListIconResName
        {
            get { return IconResName; }
        }

        private AnalysisModeController m_AnalysisModeController;
        /// <summary>
        /// Read from application settings in LoadDataFrom and written back in FreeDataLoaded.
        /// </summary>
        private bool m_IsInspListSortOrderAscending;
        /// <summary>
        /// Set when the user changes the selection and consumed by the idle handler, so the viewer
        /// is refreshed once per idle pass rather than on every selection event.
        /// </summary>
        private bool m_NeedUpdate = false;
        /// <summary>
        /// True while code changes the selection, so those changes do not raise m_NeedUpdate.
        /// </summary>
        private bool m_IsItemPrograSelecting = false;

        /// <summary>
        /// Created on first UpdateSignalsInViewer and kept across loaded points; destroyed only in
        /// FinalizeViewer.
        /// </summary>
        private SignalViewerWorkerSpectrum m_SVO = null;
        /// <summary>
        /// False until the user settings for the current point reach the viewer; FreeDataLoaded
        /// clears it so the next point reloads its configuration.
        /// </summary>
        private bool m_UserPropLoaded = false;
        /// <summary>
        /// Null when no point is loaded; FreeDataLoaded uses that to skip a second release.
        /// </summary>
        protected SignalOrbitPoint m_PointLoaded = null;
        /// <summary>
        /// Set by a right mouse click so cmnuSignals_Opening can tell mouse from keyboard
        /// invocation.
        /// </summary>
        private bool m_IsCmnuInvokedByMouse = false;

        private System.ComponentModel.IContainer components;
        private Splitter splitter;
        private ListView lstvSignals;
        private ColumnHeader colDate;
        private ImageList imgIcons;
        private PointChannelTabs pointChannelTabs;
        private ContextMenuStrip cmnuSignals;
        private ToolStripMenuItem mnuEditMeasComment;
        private ToolStripMenuItem mnuDeleteMeasData;

        public DPBumpTestData()
        {
            InitializeComponent();

            lstvSignals.Columns[0].Width = -2;  // resizes width of column to fit subitems

            Command cmd;
            // Each command gets an execute and an update handler; adding the menu item as a
            // command instance lets the controller drive its enabled state.
            m_PageCmdController.Commands.Add(
                cmd = new Command("EditMeasComment",
                    new Command.ExecuteHandler(CmdEditMeasComment_Execute),
                    new Command.UpdateHandler(CmdEditMeasComment_Update)));
            cmd.CommandInstances.Add(mnuEditMeasComment);

            m_PageCmdController.Commands.Add(
                cmd = new Command("DeleteMeasData",
                    new Command.ExecuteHandler(CmdDeleteMeasData_Execute),
                    new Command.UpdateHandler(CmdDeleteMeasData_Update)));
            cmd.CommandInstances.Add(mnuDeleteMeasData);
        }
        /// <summary>
        /// Per-point viewer settings, keyed by the loaded point's UserPropNodeId, so m_PointLoaded
        /// must be set when it is read or written; virtual so derived pages can keep them
        /// elsewhere.
        /// </summary>
        virtual protected byte[] CurrentSvoUserProp
        {
            get
            {
                return ModeWindow1DB.CurrentDBUserSettings.BumpTestVOUserProps[m_PointLoaded.UserPropNodeId];
            }
            set
            {
                ModeWindow1DB.CurrentDBUserSettings.BumpTestVOUserProps[m_PointLoaded.UserPropNodeId] = value;
            }
        }
        private void lstvSignals_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // The list has a single column, so any header click just flips the current direction.
            if (m_IsInspListSortOrderAscending)
                SetSignalsSorting(SortOrder.Descending);
            else
                SetSignalsSorting(SortOrder.Ascending);
        }
        private void lstvSignals_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (m_IsItemPrograSelecting) return;
            // A deselection alone leaves the flag untouched; the idle handler handles an empty
            // selection separately.
            if(lstvSignals.SelectedItems.Count > 0) m_NeedUpdate = true;
        }
        private void lstvSignals_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            // Selected rows use the viewer's active signal colour; red is used until the viewer
            // exists.
            ListViewTools.CustomDrawItem(sender, e, m_SVO != null ? m_SVO.ActiveSignalColor : System.Drawing.Color.Red);
            ListViewTools.DrawItemToolTipMarker(e);
        }
        private void lstvSignals_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
        }
        private void splitter_SplitterMoved(object sender, SplitterEventArgs e)
        {
            lstvSignals.Columns[0].Width = -2;      // resizes width of column to fit subitems
        }
        private void pointChannelTabs_TabPageHiding(object sender, PointChannelTabs.ChannelTabEventArgs e)
        {
            // Saving before the tab hides keeps viewer settings made on that tab for the point.
            SaveViewerUserProp();
        }
        private void pointChannelTabs_TabPageShown(object sender, PointChannelTabs.ChannelTabEventArgs e)
        {
            // A tab without data has nothing to show.
            if (e.TabData == null)
                return;
            // A COMException from the ActiveX viewer becomes a message in the viewer panel instead
            // of an error dialog.
            try
            {
                RefreshComments();
                UpdateSignalsInViewer();
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                ShowHideMessageLabel(pointChannelTabs.panViewer, ex.Message);
            }
            catch (VDException ex)
            {
                MainForm.TreatVDException(ex);
            }
        }
        private void cmnuSignals_Opening(object sender, CancelEventArgs e)
        {
            // When the menu opens from the keyboard, it is shown again just below the selected row
            // (16 pixels right of its left edge, 2 above its bottom) instead of at the default
            // position.
            if (lstvSignals.SelectedItems.Count > 0 && !m_IsCmnuInvokedByMouse)
            {
                Rectangle selectedRect = lstvSignals.SelectedItems[0].Bounds;
                this.cmnuSignals.Show(lstvSignals, new Point(selectedRect.Left + 16, selectedRect.Bottom - 2));
            }
            // Reset after every opening so a later keyboard invocation is not taken for a mouse
            // one.
            m_IsCmnuInvokedByMouse = false;
        }
        private void lstvSignals_MouseClick(object sender, MouseEventArgs e)
        {
            m_IsCmnuInvokedByMouse = (e.Button == MouseButtons.Right);
        }


        // 0. Event Handlers and Local Routines
        private void TimeIntervalChangedEventHandler(object sender, EventArgs e)
        {
            // On failure the list stays empty with the no-data message shown, so the tabs are
            // renewed only after a successful load.
            MainForm.UseWaitCursorForLongOperation();
            if (TryLoadInspectionsList())
            {
                RefreshComments();
                pointChannelTabs.RenewTabPages(m_PointLoaded.CommonPoint);
            }
        }

        private void ApplicationIdleEventHandler(object sender, EventArgs e)
        {
            // Requires both a pending update and a selection; with an empty list the viewer is
            // left as it is.
            if (m_NeedUpdate && lstvSignals.SelectedItems.Count > 0)
            {
                try { UpdateSignalsInViewer(); }
                catch (System.Runtime.InteropServices.COMException ex) { ShowHideMessageLabel(pointChannelTabs.panViewer, ex.Message); }
                catch (VDException ex) { MainForm.TreatVDException(ex); }
            }
            else if (lstvSignals.SelectedItems.Count == 0)
            {
                //Renew auto-selected item
                m_IsItemPrograSelecting = true;
                if (lstvSignals.FocusedItem != null) lstvSignals.FocusedItem.Selected = true;
                m_IsItemPrograSelecting = false;
            }
        }

        private void SvoSignalSortChanged(object sender, SignalSortChangedEventArgs e)
        {
            // Only a date-first sort in the viewer is mirrored in the list; SetSignalsSorting
            // ignores an unchanged order, so the viewer and list do not keep re-sorting each
            // other.
            if (e.ByDateTimeFirstly)
                SetSignalsSorting(e.DateTimeAscending ? SortOrder.Ascending : SortOrder.Descending);
        }

        /// <summary>
        /// Returns true when the event was placed in the list, false when there is no event in the
        /// interval or loading threw.
        /// </summary>
        private bool TryLoadInspectionsList()
        {
            try
            {
                // BeginUpdate is paired with EndUpdate in the finally block so the list is never
                // left frozen.
                lstvSignals.BeginUpdate();
                lstvSignals.Items.Clear();
                // Repaints the main form so the cleared list shows before the slow query.
                MainForm.TheForm.Update();
                MainForm.UseWaitCursorForLongOperation();

                Guid machineGuid = m_PointLoaded.ParentMachine.Identifier;
                Guid pointGuid = m_PointLoaded.CommonPoint.Identifier;

                BumpTestDataDO bumpTest = m_AnalysisModeController.GetBumpTestEvent(machineGuid, pointGuid);

                TimeIntervalForDataAnalysis timeSettings = ModeWindow1DB.CurrentDBUserSettings.TimeInterval;
                // An empty EventId or an event time outside [Begin, End] counts as no data; the
                // list stays empty and the message is shown over the whole page.
                if (Guid.Empty == bumpTest.EventId ||
                    bumpTest.EventTime < timeSettings.Begin ||
                    bumpTest.EventTime > timeSettings.End)
                {
                    string msg;
                    if (timeSettings.IntervalType == TimeIntervalForDataAnalysisTypes.WholeDB)
                        msg = ResourceLoaderStr.GetString("MsgNoDataAtAll");
                    else
                        msg = string.Format(ResourceLoaderStr.GetString("MsgNoDataForInterval"),
                            timeSettings.Begin.ToShortDateString(), timeSettings.End.ToShortDateString());
                    ShowHideMessageLabel(this, msg);
                    return false;
                }

                // The list was just cleared, so both choices give index 0 here.
                int insertIndex = (m_IsInspListSortOrderAscending ? 0 : lstvSignals.Items.Count);
                ListViewItem item;
                item = lstvSignals.Items.Insert(insertIndex, CommonRoutines.DateTimeToString(bumpTest.EventTime), InspectionListIconResName);
                item.Tag = bumpTest;
                item.ImageIndex = 0;

                // With an item inserted, the first row is selected and focused when nothing is,
                // its column is fitted, and any earlier no-data message is hidden.
                if (lstvSignals.Items.Count > 0)
                {
                    if (lstvSignals.SelectedItems.Count == 0)
                    {
                        lstvSignals.Items[0].Selected = true;
                        lstvSignals.Items[0].Focused = true;
                    }
                    lstvSignals.Columns[0].Width = -2;  // resizes width of column to fit subitems
                    lstvSignals.SelectedItems[0].EnsureVisible();
                    ShowHideMessageLabel(this, "");
                }
                // Header arrow matches the stored direction.
                ListViewHeaderImages.SetHeaderSortImage(lstvSignals, 0, m_IsInspListSortOrderAscending);
                return true;
            }
            catch (VDException ex) { MainForm.TreatVDException(ex); return false; }
            catch (Exception ex) { MainForm.TreatVDException(new VDException(ex)); return false; }
            finally { if (lstvSignals != null && !lstvSignals.IsDisposed) lstvSignals.EndUpdate(); }
        }
        private void SetSignalsSorting(SortOrder sortOrder)
        {
            // No-op when the order is unchanged.
            if (m_IsInspListSortOrderAscending == (sortOrder == SortOrder.Ascending))
                return;
            m_IsInspListSortOrderAscending = (sortOrder == SortOrder.Ascending);

            ///Так как программное изменение ListView приводит к 
            ///событию "SelectedIndexChanged", которое запускает обновление SVO на каждом изменении сортировки
            ///временно закроем доступ к полю "m_NeedUpdate" на время операции изменения сортировки
            try
            {
                m_IsItemPrograSelecting = true;
                ListViewTools.QuickChangeSort(lstvSignals, m_IsInspListSortOrderAscending);
            }
            finally
            {
                m_IsItemPrograSelecting = false;
            }

            // The viewer gets the new order only once its ActiveX control exists; InitializeViewer
            // passes the order at creation.
            if (m_SVO != null && m_SVO.ActiveX != null)
                m_SVO.SetSignalListOrder(m_IsInspListSortOrderAscending);
        }
        /// <summary>
        /// Same message as in TryLoadInspectionsList, e.g. for an interval that is not WholeDB the
        /// begin and end short dates fill the MsgNoDataForInterval text; used after the last item
        /// is deleted.
        /// </summary>
        private void ShowNoDataMessage()
        {
            TimeIntervalForDataAnalysis timeSettings = ModeWindow1DB.CurrentDBUserSettings.TimeInterval;
            string msg;
            if (timeSettings.IntervalType == TimeIntervalForDataAnalysisTypes.WholeDB)
                msg = ResourceLoaderStr.GetString("MsgNoDataAtAll");
            else
                msg = string.Format(ResourceLoaderStr.GetString("MsgNoDataForInterval"),
                    timeSettings.Begin.ToShortDateString(), timeSettings.End.ToShortDateString());
            ShowHideMessageLabel(this, msg);
        }

        // 1. Refreshing Data in GUI
        private void RefreshComments()
        {
            // Rebuilds tooltip and icon for every item from its BumpTestDataDO; items whose Tag
            // was cleared keep an empty tooltip.
            for (int i = 0; i < lstvSignals.Items.Count; i++)
            {
                var item = lstvSignals.Items[i];
                item.ToolTipText = "";
                BumpTestDataDO bumpTest = (BumpTestDataDO)item.Tag;
                if (bumpTest != null)
                {
                    bool comment = false;
                    string commentHummer = string.Empty;
                    string commentUser = string.Empty;
                    if (bumpTest.HasHummerData == false)
                        item.ImageKey = IconResName;
                    else
                    {
                        item.ImageKey = "HasHummer";
                        comment = true;
                        commentHummer = "< " + ResourceLoaderStr.GetString("DPBumpTestDataHasHummer") + " >\n";
                    }

                    if (!string.IsNullOrEmpty(bumpTest.Comment))
                    {
                        commentUser = bumpTest.Comment;
                        comment = true;
                    }

                    // With hammer data and the comment "X", the tooltip is the item text, ":\n",
                    // the bracketed hammer note with its newline, then "X"; with neither, the
                    // tooltip stays empty.
                    if (comment)
                        item.ToolTipText = item.Text + ":\n" + commentHummer + commentUser;
                }
            }
            // Owner-drawn rows are redrawn so icons and tooltip markers follow the new data.
            lstvSignals.Refresh();
        }


        // 2. Controlling OCX loading and destroying
        private void LoadViewerUserProp()
        {
            if (m_SVO == null)
                return;
            // Marked loaded before loading, so UpdateSignalsInViewer does not repeat the
            // configuration load for this point.
            m_UserPropLoaded = true;
            m_SVO.LoadUserProp(CurrentSvoUserProp);
            m_SVO.LoadViewProp();
        }
        /// <summary>
        /// Reads the user settings out of the viewer and stores them for the loaded point, then
        /// saves view settings; m_PointLoaded must still be set.
        /// </summary>
        private void SaveViewerUserProp()
        {
            if (m_SVO == null)
                return;
            byte[] userProps;
            m_SVO.SaveUserProp(out userProps);
            this.CurrentSvoUserProp = userProps;
            m_SVO.SaveViewProp();
        }
        /// <summary>
        /// Creates the worker, hosts its ActiveX control in the viewer panel and sets it up in that
        /// order: GUI, units and reference level, list order, then the sort-change event.
        /// </summary>
        private void InitializeViewer()
        {
            if (m_SVO != null)
                return;
            m_SVO = CreateSignalViewerWorker();
            m_SVO.CreateActiveX(pointChannelTabs.panViewer);
            m_SVO.SetupGUI();
            m_SVO.SetSoUAndRefLev(RefTable.UnitsTables.GetCurrentNotation());
            m_SVO.SetSignalListOrder(m_IsInspListSortOrderAscending);
            m_SVO.SignalSortChanged += new EventHandler<SignalSortChangedEventArgs>(SvoSignalSortChanged);
        }
        private void FinalizeViewer()
        {
            if (m_SVO == null)
                return;
            // A new delegate for the same method and target removes the earlier subscription.
            m_SVO.SignalSortChanged -= new EventHandler<SignalSortChangedEventArgs>(SvoSignalSortChanged);
            m_SVO.DestroyActiveX();
            m_SVO = null;
        }

        private void UpdateSignalsInViewer()
        {
            // Cleared first so that if the refresh throws, the idle handler does not retry it on
            // every idle pass.
            m_NeedUpdate = false;
            if (m_SVO == null)
                InitializeViewer();
            // No ActiveX control means the viewer could not be created; nothing more can be shown.
            if (m_SVO.ActiveX == null)
                return;
            if (!m_UserPropLoaded)
            {
                // Machine and point configurations are reloaded only when their local GUIDs differ
                // from what the viewer has; FreeDataLoaded and ObjectRenamed reset those GUIDs to
                // force a reload.
                if (m_SVO.MachineConfigurationLoadedLocalGuid != m_PointLoaded.ParentMachine.LocalGuid)
                    m_SVO.LoadMachineConfiguration(m_PointLoaded.ParentMachine);

                if (m_SVO.PointConfigurationLoadedLocalGuid != m_PointLoaded.CommonPoint.LocalGuid)
                    m_SVO.LoadPointConfiguration(m_PointLoaded.CommonPoint);

                LoadViewerUserProp();
            }

            // The list can be empty (after a delete or for a time interval with no data); then
            // there is no signal to show.
            if (lstvSignals.SelectedItems.Count == 0)
                return;
            BumpTestDataDO bumpTest = (BumpTestDataDO)lstvSignals.SelectedItems[0].Tag;
            // The view unit type is set before the spectrum so the signals are shown in the
            // event's units.
            m_SVO.SetViewUnitType((int)bumpTest.UnitType);
            m_SVO.RefreshSpectrumSignals(bumpTest);

            ShowHideMessageLabel(pointChannelTabs.panViewer, "");
        }


        // 3. Commands and Command Routines
        private void CmdEditMeasComment_Execute(Command cmd)
        {
            // The command is enabled only with exactly one selected item, so index 0 is that item.
            BumpTestDataDO bumpTest = (BumpTestDataDO)lstvSignals.SelectedItems[0].Tag;
            
            CommentDlg dlg = new CommentDlg();
            dlg.Text = ResourceLoaderStr.GetString("DPPointSignals_CommentsTitle") +
                        " '" + lstvSignals.SelectedItems[0].Text + "'";
            dlg.txtComment.Text = bumpTest.Comment;

            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    // The store is written first; the local object takes the new comment only if
                    // that succeeded.
                    m_AnalysisModeController.SetInspectionComment(bumpTest.EventId, dlg.txtComment.Text);
                    bumpTest.Comment = dlg.txtComment.Text;
                }
                catch (VDException ex)
                {
                    MainForm.TreatVDException(ex);
                    return;
                }
            }
            // Also reached on Cancel; the tooltips are rebuilt from unchanged data.
            RefreshComments();
        }
        private void CmdEditMeasComment_Update(Command cmd)
        {
            // Null user rights leave the command disabled; otherwise it needs the "W" right and
            // exactly one selected item.
            Boolean HasWriteRight = false;
            if (MainForm.TheForm.UserRights != null) 
              HasWriteRight= MainForm.TheForm.UserRights.Contains("W");
            cmd.Enabled = lstvSignals.SelectedItems.Count == 1 & HasWriteRight;
        }
        
        private void CmdDeleteMeasData_Execute(Command cmd)
        {
            try
            {
                // The wait cursor is set before the confirmation dialog.
                MainForm.UseWaitCursorForLongOperation();

                ListViewItem item = lstvSignals.SelectedItems[0];
                BumpTestDataDO bumpTest = (BumpTestDataDO)lstvSignals.SelectedItems[0].Tag;

                if (MessageBox.Show(this,
                        ResourceLoaderStr.GetString("DPPointSignals_DeleteDataMessage"),
	                    ResourceLoaderStr.GetString("DPPointSignals_DeleteDataTitle"),
	                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                    return;

                // The event is deleted in the store before the item leaves the list; a VDException
                // keeps the item in place.
                m_AnalysisModeController.DeleteMachineEventData(bumpTest.EventId);
                lstvSignals.Items.Remove(item);
                if (lstvSignals.Items.Count == 0)
                    ShowNoDataMessage();
                RefreshComments();
                // Notifies listeners that stored data changed, then asks the idle handler to
                // refresh the viewer.
                OnExternalDataChanged(EventArgs.Empty);
                m_NeedUpdate = true;
            }
            catch (VDException ex)
            {
                MainForm.TreatVDException(ex);
            }
        }
        private void CmdDeleteMeasData_Update(Command cmd)
        {
            // Same rule as the comment command: exactly one selected item and the "W" right.
            Boolean HasWriteRight = false;
            if (MainForm.TheForm.UserRights != null) 
              HasWriteRight= MainForm.TheForm.UserRights.Contains("W");
            cmd.Enabled = lstvSignals.SelectedItems.Count == 1 && HasWriteRight;
        }


        // ==============================================================================================================

        virtual protected SignalViewerWorkerSpectrum CreateSignalViewerWorker()
        {
            // Factory for the viewer worker; derived pages can return another worker.
            return new SignalViewerWorkerSpectrum();
        }

        protected override void LocalizeAndLoadImages()
        {
            Icon icon;
            // The base icon is loaded once and reused as the underlay for the alarm and warning
            // variants below.
            icon = ResourceLoaderGra.GetIcon(InspectionListIconResName);
            imgIcons.Images.Add(InspectionListIconResName, icon);

            Icon iconHummer = ResourceLoaderGra.GetIcon("HasHummer");
            imgIcons.Images.Add("HasHummer", iconHummer);

            Icon iconMachineStopped = ResourceLoaderGra.GetIcon("MachineStopped");
            imgIcons.Images.Add(InspectionListIconResName + "_Stopped", iconMachineStopped);

            Icon iconExclAlarm = ResourceLoaderGra.GetIcon("ExclamationAlarm");
            // Alarm and warning variants overlay an exclamation icon on the base or stopped icon
            // at that icon's size, under keys formed by adding suffixes to
            // InspectionListIconResName.
            imgIcons.Images.Add(InspectionListIconResName + "_Alarm",
                IconTools.CombineIcons(new Icon[] { icon, iconExclAlarm }, icon.Size));

            Icon iconExclWarning = ResourceLoaderGra.GetIcon("ExclamationWarning");
            imgIcons.Images.Add(InspectionListIconResName + "_Warning",
                IconTools.CombineIcons(new Icon[] { icon, iconExclWarning }, icon.Size));

            imgIcons.Images.Add(InspectionListIconResName + "_Stopped_Alarm",
                IconTools.CombineIcons(new Icon[] { iconMachineStopped, iconExclAlarm }, iconMachineStopped.Size));
            imgIcons.Images.Add(InspectionListIconResName + "_Stopped_Warning",
                IconTools.CombineIcons(new Icon[] { iconMachineStopped, iconExclWarning }, iconMachineStopped.Size));


            // Column and menu texts come from resources, replacing the designer defaults.
            lstvSignals.Columns[0].Text = ResourceLoaderStr.GetString("DPPointSignals_DateTime");
            mnuEditMeasComment.Text = ResourceLoaderStr.GetString("DPPointSignals_EditCommentsMenu");
            mnuDeleteMeasData.Text = ResourceLoaderStr.GetString("DPPointSignals_DeleteDataMenu");
            mnuDeleteMeasData.Image = ResourceLoaderGra.GetBitmap("Delete-Blue_16x16");
        }
        public override void LoadDataFrom(object dataObject)
        {
            // Any object other than a PointNode gives a null node to the point wrapper.
            m_PointLoaded = new SignalOrbitPoint(dataObject as PointNode);
            m_AnalysisModeController = new AnalysisModeController(MainForm.CurConnectController);
            m_IsInspListSortOrderAscending = Properties.Settings.Default.InspectionList_IsSortOrderAscending;

            if (TryLoadInspectionsList())
            {
                RefreshComments();
                // Acceleration is chosen before the tabs are rebuilt for the point.
                pointChannelTabs.SetSignalType(SignalTypes.stAccel);
                pointChannelTabs.RenewTabPages(m_PointLoaded.CommonPoint);
            }

            // Subscribed even when loading failed, so a later time-interval change can retry the
            // load.
            System.Windows.Forms.Application.Idle += new EventHandler(this.ApplicationIdleEventHandler);
            ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged += new EventHandler<EventArgs>(this.TimeIntervalChangedEventHandler);
        }
        public override void FreeDataLoaded()
        {
            if (m_PointLoaded == null)
                return;
            // The viewer is kept but its settings are saved while m_PointLoaded is still set, and
            // its configuration GUIDs are reset so the next point loads its own configuration.
            if (m_SVO != null)
            {
                m_UserPropLoaded = false;
                SaveViewerUserProp();
                m_SVO.MachineConfigurationLoadedLocalGuid = Guid.Empty;
                m_SVO.PointConfigurationLoadedLocalGuid = Guid.Empty;
            }

            // Unsubscribes what LoadDataFrom subscribed.
            ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged -= new EventHandler<EventArgs>(this.TimeIntervalChangedEventHandler);
            System.Windows.Forms.Application.Idle -= new EventHandler(this.ApplicationIdleEventHandler);

            // Item tags are cleared, so RefreshComments gives these items blank tooltips.
            foreach (ListViewItem item in lstvSignals.Items)
            {
                item.Tag = null;
            }

            // The sort direction is persisted before the point reference is dropped.
            Properties.Settings.Default.InspectionList_IsSortOrderAscending = m_IsInspListSortOrderAscending;
            m_PointLoaded = null;
        }
        public override void ObjectRenamed(string newName)
        {
            if (m_SVO == null)
                return;

            // Settings are saved and the point GUID cleared so the renamed point is not treated as
            // already loaded, then the tabs are rebuilt with the new name.
            SaveViewerUserProp();
            m_SVO.PointConfigurationLoadedLocalGuid = Guid.Empty;
            pointChannelTabs.RenewTabPages(m_PointLoaded.CommonPoint);
        }
        public override void BeforeDestroy()
        {
            // The ActiveX viewer is destroyed before the base page tears down its controls.
            FinalizeViewer();
            base.BeforeDestroy();
        }
        protected override void Dispose(bool disposing)
        {
            // Releases designer components such as the image list and context menu before base
            // disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
            this.components = new System.ComponentModel.Container();
            this.imgIcons = new System.Windows.Forms.ImageList(this.components);
            this.splitter = new System.Windows.Forms.Splitter();
            this.lstvSignals = new System.Windows.Forms.ListView();
            this.colDate = new System.Windows.Forms.ColumnHeader();
            this.cmnuSignals = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuEditMeasComment = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeleteMeasData = new System.Windows.Forms.ToolStripMenuItem();
            this.pointChannelTabs = new Zenledor.VDE.PointChannelTabs();
            toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.cmnuSignals.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripMenuItem1
            // 
            toolStripMenuItem1.Name = "toolStripMenuItem1";
            toolStripMenuItem1.Size = new System.Drawing.Size(256, 6);
            // 
            // imgIcons
            // 
            this.imgIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imgIcons.ImageSize = new System.Drawing.Size(16, 16);
            this.imgIcons.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // splitter
            // 
            this.splitter.Location = new System.Drawing.Point(150, 0);
            this.splitter.MinExtra = 200;
            this.splitter.MinSize = 70;
            this.splitter.Name = "splitter";
            this.splitter.Size = new System.Drawing.Size(3, 500);
            this.splitter.TabIndex = 4;
            this.splitter.TabStop = false;
            this.splitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter_SplitterMoved);
            // 
            // lstvSignals
            // 
            this.lstvSignals.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colDate});
            this.lstvSignals.ContextMenuStrip = this.cmnuSignals;
            this.lstvSignals.Dock = System.Windows.Forms.DockStyle.Left;
            this.lstvSignals.FullRowSelect = true;
            this.lstvSignals.HideSelection = false;
            this.lstvSignals.LabelWrap = false;
            this.lstvSignals.Location = new System.Drawing.Point(0, 0);
            this.lstvSignals.Name = "lstvSignals";
            this.lstvSignals.OwnerDraw = true;
            this.lstvSignals.ShowItemToolTips = true;
            this.lstvSignals.Size = new System.Drawing.Size(150, 500);
            this.lstvSignals.SmallImageList = this.imgIcons;
            this.lstvSignals.TabIndex = 7;
            this.lstvSignals.UseCompatibleStateImageBehavior = false;
            this.lstvSignals.View = System.Windows.Forms.View.Details;
            this.lstvSignals.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.lstvSignals_DrawColumnHeader);
            this.lstvSignals.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lstvSignals_MouseClick);
            this.lstvSignals.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.lstvSignals_DrawItem);
            this.lstvSignals.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lstvSignals_ColumnClick);
            this.lstvSignals.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lstvSignals_ItemSelectionChanged);
            // 
            // colDate
            // 
            this.colDate.Text = "Дата/Время";
            this.colDate.Width = 91;
            // 
            // cmnuSignals
            // 
            this.cmnuSignals.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuEditMeasComment,
            toolStripMenuItem1,
            this.mnuDeleteMeasData});
            this.cmnuSignals.Name = "cmnuEditing";
            this.cmnuSignals.ShowItemToolTips = false;
            this.cmnuSignals.Size = new System.Drawing.Size(260, 76);
            this.cmnuSignals.Opening += new System.ComponentModel.CancelEventHandler(this.cmnuSignals_Opening);
            // 
            // mnuEditMeasComment
            // 
            this.mnuEditMeasComment.Name = "mnuEditMeasComment";
            this.mnuEditMeasComment.Size = new System.Drawing.Size(259, 22);
            this.mnuEditMeasComment.Text = "Задать комментарий к измерению";
            // 
            // mnuDeleteMeasData
            // 
            this.mnuDeleteMeasData.Name = "mnuDeleteMeasData";
            this.mnuDeleteMeasData.Size = new System.Drawing.Size(259, 22);
            this.mnuDeleteMeasData.Text = "Удалить данные измерения";
            // 
            // pointChannelTabs
            // 
            this.pointChannelTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pointChannelTabs.Location = new System.Drawing.Point(153, 0);
            this.pointChannelTabs.Name = "pointChannelTabs";
            this.pointChannelTabs.Size = new System.Drawing.Size(347, 500);
            this.pointChannelTabs.TabIndex = 8;
            this.pointChannelTabs.TabPageShown += new System.EventHandler<Zenledor.VDE.PointChannelTabs.ChannelTabEventArgs>(this.pointChannelTabs_TabPageShown);
            this.pointChannelTabs.TabPageHiding += new System.EventHandler<Zenledor.VDE.PointChannelTabs.ChannelTabEventArgs>(this.pointChannelTabs_TabPageHiding);
            // 
            // DPBumpTestData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pointChannelTabs);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.lstvSignals);
            this.Name = "DPBumpTestData";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.cmnuSignals.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
