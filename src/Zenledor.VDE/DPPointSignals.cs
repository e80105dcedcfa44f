/*
 * Shows one measurement point's inspections as a date/time list on the left and draws the selected
 * inspections' signals for the current channel tab in a signal viewer on the right. LoadDataFrom
 * builds the point wrapper and the controller, fills the list, loads alarms and builds the channel
 * tabs. It also hooks Application.Idle and time-interval changes, and FreeDataLoaded unhooks them
 * and saves state. Selection changes only raise m_NeedUpdate, and the idle handler then pushes the
 * selected data into the viewer. m_SignalDictionary links each channel data id to the viewer's
 * signal id so viewer events can be matched back to list items. m_IsItemPrograSelecting silences
 * the selection handler while the page changes the selection itself.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Zenledor.AstdGUITools;
using Zenledor.VDEAppControllers;
using Zenledor.VDECommon;
using Zenledor.VDECommonGUI;
using Zenledor.VDECompare;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;

using Dom = Zenledor.DomainObjects;

namespace Zenledor.VDE
{
    /// <summary>
    /// Data page for a point's inspection list and signal viewer, with context-menu commands to
    /// copy, comment on and delete measurement data.
    /// </summary>
    internal class DPPointSignals : DataPage
    {
        public static string CaptionResName = "DPPointSignals_Title";
        public static string IconResName = "Signals";
        /// <summary>
        /// Upper bound on selected list items, enforced in lstvSignals_ItemSelectionChanged: the
        /// selection that would make 51 selected items is undone at once.
        /// </summary>
        public static ushort SignalInViewerMaxCount = 50;

        /// <summary>
        /// Created anew in each LoadDataFrom and used for every read and write of inspection lists,
        /// channel data, alarms, comments, rotation data and deletes.
        /// </summary>
        private AnalysisModeController m_AnalysisModeController;
        private CompareSignalDataSource m_CompareSignalDataSource;
        /// <summary>
        /// Maps a channel data DataId to the integer id the viewer gave that signal.
        /// UpdateSignalsInViewer sends the known ids back (0 when unknown) and stores what the
        /// viewer returns, and the viewer event handlers use it to find the list item for a signal
        /// id.
        /// </summary>
        private readonly Dictionary<Guid, int> m_SignalDictionary = new Dictionary<Guid, int>();
        /// <summary>
        /// When true, each loaded inspection is inserted at the top of the list, which reverses the
        /// controller's order. The value comes from and goes back to application settings and is
        /// mirrored into the viewer.
        /// </summary>
        private bool m_IsInspListSortOrderAscending;
        /// <summary>
        /// Deferred-refresh flag: selection changes set it and ApplicationIdleEventHandler clears
        /// it and refreshes the viewer once, so a burst of selection events costs one refresh.
        /// </summary>
        private bool m_NeedUpdate;
        /// <summary>
        /// True while this page changes the selection itself, so lstvSignals_ItemSelectionChanged
        /// ignores those changes.
        /// </summary>
        private bool m_IsItemPrograSelecting;
        /// <summary>
        /// Alarm states per channel and inspection for the current time window. It must be loaded
        /// before RefreshInspectionsListForCurChannel or RefreshChannelsTabsIcons run, because both
        /// read it.
        /// </summary>
        private PointAlarmsDO m_PointAlarms;

        /// <summary>
        /// Stays null until a channel tab is first shown (InitializeViewer) and goes back to null
        /// in FinalizeViewer; many members check it before use.
        /// </summary>
        private VDEaxSVO.SignalViewerWorkerA m_SVO;

        /// <summary>
        /// Set in LoadDataFrom and nulled at the end of FreeDataLoaded; most members read it
        /// without a check.
        /// </summary>
        protected SignalOrbitPoint m_PointLoaded;
        /// <summary>
        /// Backing value of ShowSignalType; ResetShowSignalTypeToDefault sets it back to Vibration.
        /// </summary>
        protected Dom.SignalTypes bd = Dom.SignalTypes.Vibration;

        /// <summary>
        /// Set by a mouse click and read and cleared by cmnuSignals_Opening, so the menu can tell a
        /// right-click opening from a keyboard opening.
        /// </summary>
        bool m_IsCmnuInvokedByMouse;

        /// <summary>
        /// Registers three page commands, each tied to its context-menu item: the Execute handler
        /// does the work and the Update handler sets the enabled state.
        /// </summary>
        public DPPointSignals()
        {
            InitializeComponent();
            // A width of -2 makes the list view size the column to fit, and the last column fills
            // the remaining width.
            lstvSignals.Columns[0].Width = -2;            
            AstdGUITools.Command cmd;
            this.m_PageCmdController.Commands.Add(cmd = new AstdGUITools.Command("CopyToClipboard", new AstdGUITools.Command.ExecuteHandler(this.CmdCopyToClipboard_Execute), new AstdGUITools.Command.UpdateHandler(this.CmdCopyToClipboard_Update)));
            cmd.CommandInstances.Add(this.mnuCopyToClipboard);
            this.m_PageCmdController.Commands.Add(cmd = new AstdGUITools.Command("EditMeasComment", new AstdGUITools.Command.ExecuteHandler(this.CmdEditMeasComment_Execute), new AstdGUITools.Command.UpdateHandler(this.CmdEditMeasComment_Update)));
            cmd.CommandInstances.Add(this.mnuEditMeasComment);
            m_PageCmdController.Commands.Add(cmd = new AstdGUITools.Command("DeleteMeasData", new AstdGUITools.Command.ExecuteHandler(this.CmdDeleteMeasData_Execute), new AstdGUITools.Command.UpdateHandler(this.CmdDeleteMeasData_Update)));
            cmd.CommandInstances.Add(this.mnuDeleteMeasData);
        }

        /// <summary>
        /// Remembers the inspection last viewed per machine. For points that are not element points
        /// the getter returns Guid.Empty, so no item matches on load, and the setter does nothing.
        /// </summary>
        private Guid CurrentLastViewedInspection
        {
            get
            {
                if (m_PointLoaded.AsElementPoint == null)
                    return Guid.Empty;
                return ModeWindow1DB.CurrentDBUserSettings.LastViewedInspection[m_PointLoaded.ParentMachine.Identifier];
            }
            set
            {
                if (m_PointLoaded.AsElementPoint != null)
                    ModeWindow1DB.CurrentDBUserSettings.LastViewedInspection[m_PointLoaded.ParentMachine.Identifier] = value;
            }
        }
        /// <summary>
        /// Opaque viewer settings blob keyed by the point's UserPropNodeId, written by
        /// SaveViewerUserProp and read back by LoadViewerUserProp.
        /// </summary>
        protected virtual byte[] CurrentSvoUserProp
        {
            get { return ModeWindow1DB.CurrentDBUserSettings.SVOUserProps[m_PointLoaded.UserPropNodeId]; }
            set { ModeWindow1DB.CurrentDBUserSettings.SVOUserProps[m_PointLoaded.UserPropNodeId] = value; }
        }
        /// <summary>
        /// Display unit type saved per machine point. LoadViewerUserProp treats 0 as "nothing
        /// saved" and falls back to the channel's own unit.
        /// </summary>
        protected virtual int CurrentSvoUserUnitType
        {
            get { return ModeWindow1DB.CurrentDBUserSettings.SVOUserUnitType[DatabaseUserSettings.MachinePointUniqueIdGenerator(m_PointLoaded.CommonPoint)]; }
            set { ModeWindow1DB.CurrentDBUserSettings.SVOUserUnitType[DatabaseUserSettings.MachinePointUniqueIdGenerator(m_PointLoaded.CommonPoint)] = value; }
        }
        /// <summary>
        /// Feature frequencies the user has hidden in the viewer, stored per machine point.
        /// </summary>
        protected virtual List<string> CurrentSvoHiddenFeatureFreqs
        {
            get { return ModeWindow1DB.CurrentDBUserSettings.SVOHiddenFeatureFreqs[DatabaseUserSettings.MachinePointUniqueIdGenerator(m_PointLoaded.CommonPoint)]; }
            set { ModeWindow1DB.CurrentDBUserSettings.SVOHiddenFeatureFreqs[DatabaseUserSettings.MachinePointUniqueIdGenerator(m_PointLoaded.CommonPoint)] = value; }
        }
        /// <summary>
        /// Base key for the list's images: the "_Stopped", "_Alarm" and "_Warning" suffixes are
        /// added to it both when images are registered and when item icons are chosen.
        /// </summary>
        protected virtual string InspectionListIconResName
        {
            get { return IconResName; }
        }
        /// <summary>
        /// Signal type passed to the element-point queries. Drag and copy are allowed only while it
        /// is Vibration.
        /// </summary>
        protected virtual Dom.SignalTypes ShowSignalType
        {
            get { return bd; }
            set { bd = value; }
        }
        protected virtual void ResetShowSignalTypeToDefault()
        {
            bd = Dom.SignalTypes.Vibration;
        }

        #region Event Handlers

        /// <summary>
        /// Each header click flips the order; SetSignalsSorting applies it to the list and to the
        /// viewer.
        /// </summary>
        private void lstvSignals_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (m_IsInspListSortOrderAscending)
                SetSignalsSorting(SortOrder.Descending);
            else
                SetSignalsSorting(SortOrder.Ascending);
        }
        /// <summary>
        /// Keeps the selection within SignalInViewerMaxCount and postpones the viewer refresh to
        /// the idle handler instead of refreshing on each event.
        /// </summary>
        private void lstvSignals_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (m_IsItemPrograSelecting)
                return;

            // SelectedItems already counts the new item, so with a limit of 50 the 51st selection
            // is reverted. The flag stops the deselect from coming back into this handler.
            if (e.IsSelected && lstvSignals.SelectedItems.Count > SignalInViewerMaxCount)
            {
                m_IsItemPrograSelecting = true;
                e.Item.Selected = false;
                e.Item.Focused = false;
                m_IsItemPrograSelecting = false;
            }
            else if (lstvSignals.SelectedItems.Count != 0)
            {
                // Only marks the viewer stale; ApplicationIdleEventHandler does the refresh when
                // the message queue is empty.
                m_NeedUpdate = true;
            }
        }
        private void lstvSignals_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            // Uses the viewer's active-signal color so highlighted rows match the viewer. Red is
            // used until a viewer exists.
            ListViewTools.CustomDrawItem(sender, e, m_SVO != null ? m_SVO.ActiveSignalColor : Color.Red);
            ListViewTools.DrawItemToolTipMarker(e);
        }
        /// <summary>
        /// Starts a drag of the selected inspections as signal transfer objects: left button only
        /// and Vibration type only.
        /// </summary>
        private void lstvSignals_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            if (ShowSignalType != Dom.SignalTypes.Vibration)
                return;

            var sis = new ListViewItem[lstvSignals.SelectedItems.Count];
            lstvSignals.SelectedItems.CopyTo(sis, 0);

            SignalTransferDO[] stos = MakeSignalTransferDOs(sis);
            // The drag starts only when the transfer array has one entry per selected item, so a
            // selection with an item lacking data on the current channel starts no drag.
            if (stos != null && stos.Length == sis.Length)
                this.DoDragDrop(stos, DragDropEffects.Copy | DragDropEffects.Move);
        }
        private void lstvSignals_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            // The list is owner-drawn, so headers must ask for default drawing or they would not
            // be painted.
            e.DrawDefault = true;
        }
        private void splitter_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // Refits the date column to the new list width after the splitter moves.
            lstvSignals.Columns[0].Width = -2;
        }
        private void pointChannelTabs_TabPageHiding(object sender, PointChannelTabs.ChannelTabEventArgs e)
        {
            // Saves the viewer settings before another tab takes over the viewer.
            SaveViewerUserProp();
        }
        /// <summary>
        /// Prepares the viewer for the shown channel. Item icons are refreshed first, then the
        /// viewer is created on first use. Machine and point configurations are reloaded only when
        /// their LocalGuid differs from what is loaded. User settings are applied, and the signals
        /// are pushed at once.
        /// </summary>
        private void pointChannelTabs_TabPageShown(object sender, PointChannelTabs.ChannelTabEventArgs e)
        {
            if (e.TabData == null)
                return;
            try
            {
                RefreshInspectionsListForCurChannel();
                if (m_SVO == null)
                    InitializeViewer();
                if (m_SVO.MachineConfigurationLoadedLocalGuid != m_PointLoaded.ParentMachine.LocalGuid)
                    m_SVO.LoadMachineConfiguration(m_PointLoaded.ParentMachine);
                if (m_SVO.PointConfigurationLoadedLocalGuid != m_PointLoaded.CommonPoint.LocalGuid)
                    m_SVO.LoadPointConfiguration(m_PointLoaded.CommonPoint);
                LoadViewerUserProp();
                UpdateSignalsInViewer();
                // The signals were just pushed, so the pending idle refresh is dropped to avoid a
                // second refresh.
                m_NeedUpdate = false;
            }
            catch (COMException comEx)
            {
                // A COM failure from the viewer is shown as a message inside the viewer panel
                // instead of going to the general error handler.
                ShowHideMessageLabel(pointChannelTabs.panViewer, comEx.Message);
            }
            catch (VDException vdEx)
            {
                MainForm.TreatVDException(vdEx);
            }
        }
        /// <summary>
        /// When the menu opens by keyboard with a selection, it is shown again under the first
        /// selected row. For row bounds Left 0 and Bottom 34 it appears at (16, 32) in list
        /// coordinates.
        /// </summary>
        private void cmnuSignals_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (lstvSignals.SelectedItems.Count != 0 && !m_IsCmnuInvokedByMouse)
            {
                Rectangle lsvAbsBounds = lstvSignals.SelectedItems[0].Bounds;
                cmnuSignals.Show(lstvSignals, new Point(lsvAbsBounds.Left + 16, lsvAbsBounds.Bottom - 2));
            }
            // Cleared so the next opening is judged only by its own click.
            m_IsCmnuInvokedByMouse = false;
        }
        private void lstvSignals_MouseClick(object sender, MouseEventArgs e)
        {
            // Only a right-click counts as a mouse opening of the context menu; any other button
            // resets the flag.
            m_IsCmnuInvokedByMouse = e.Button == MouseButtons.Right;
        }

        /// <summary>
        /// Reloads everything for the new time window. Alarms, tabs and tab icons are rebuilt only
        /// if the list loaded, so an empty window leaves only the message label.
        /// </summary>
        private void TimeIntervalChangedEventHandler(object sender, EventArgs e)
        {
            MainForm.UseWaitCursorForLongOperation();
            if (TryLoadInspectionsList())
            {
                LoadPointAlarms();
                pointChannelTabs.RenewTabPages(m_PointLoaded.CommonPoint);
                RefreshChannelsTabsIcons();
            }
        }
        /// <summary>
        /// Runs when the UI is idle. It does the deferred viewer refresh, or, when nothing is
        /// selected, selects the focused item again so the viewer always has an inspection to show.
        /// </summary>
        private void ApplicationIdleEventHandler(object sender, EventArgs e)
        {
            if (m_NeedUpdate && lstvSignals.SelectedItems.Count != 0)
            {
                // Cleared before the call, so a failing refresh is reported once instead of on
                // every idle pass.
                m_NeedUpdate = false;
                try
                {
                    UpdateSignalsInViewer();
                }
                catch (VDException vdEx)
                {
                    MainForm.TreatVDException(vdEx);
                }
            }
            else if (lstvSignals.SelectedItems.Count == 0)
            {
                // The flag keeps this reselect from going through the limit check and the deferral
                // logic in the selection handler.
                m_IsItemPrograSelecting = true;
                if (lstvSignals.FocusedItem != null)
                    lstvSignals.FocusedItem.Selected = true;
                m_IsItemPrograSelecting = false;
            }
        }
        /// <summary>
        /// Focuses and scrolls to the selected item whose current-channel data maps, through
        /// m_SignalDictionary, to the signal the viewer made active; the search stops at the first
        /// match.
        /// </summary>
        private void SvoActiveSignalChanged(object sender, VDEaxSVO.ActiveSignalChangedEventArgs e)
        {
            PointChannelTabs.ChannelTabData channelTabData = pointChannelTabs.CurrentTabData;
            foreach (ListViewItem item in lstvSignals.SelectedItems)
            {
                SignalInspectionHandlerDO dto = item.Tag as SignalInspectionHandlerDO;
                if (dto.ChannelsData.ContainsKey(channelTabData.СhannelId))
                {
                    Guid dataId = dto.ChannelsData[channelTabData.СhannelId].DataId;
                    if (m_SignalDictionary.ContainsKey(dataId) && m_SignalDictionary[dataId] == e.SignalId)
                    {
                        item.Focused = true;
                        item.EnsureVisible();
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Handles a run-speed edit in the viewer. It requires "W" in the user's rights and finds
        /// the selected inspection whose signal id matches the event. After a Yes confirmation it
        /// writes the value through the controller and raises OnExternalDataChanged.
        /// </summary>
        private void SvoRunSpeedValueChanged(object sender, VDEaxSVO.RunSpeedValueChangedEventArgs e)
        {
            bool userRights = false;
            if (MainForm.TheForm.UserRights != null)
                userRights = MainForm.TheForm.UserRights.Contains("W");
            if (userRights == false)
            {
                MessageBox.Show(MainForm.TheForm, ResourceLoaderStr.GetString("DPPointSignals_InhibitSetRotOpMessage"), ResourceLoaderStr.GetString("DPPointSignals_SetRotationDataOperation"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            Guid inspId = Guid.Empty;
            PointChannelTabs.ChannelTabData channelTabData = pointChannelTabs.CurrentTabData;

            foreach (ListViewItem item in lstvSignals.SelectedItems)
            {
                SignalInspectionHandlerDO dto = (SignalInspectionHandlerDO)item.Tag;
                ChannelDataHandlerDO cdto;
                if (!dto.ChannelsData.TryGetValue(channelTabData.СhannelId, out cdto))
                    continue;
                Guid dataId = cdto.DataId;
                if (m_SignalDictionary.ContainsKey(dataId) && m_SignalDictionary[dataId] == e.SignalId)
                {
                    inspId = dto.InspectionId;
                    break;
                }
            }
            // No selected item matches the viewer's signal, so there is no inspection to update.
            if (inspId == Guid.Empty)
                return;

            if (DialogResult.Yes != MessageBox.Show(this, ResourceLoaderStr.GetString("DPPointSignals_RunSpeedUpdateMsg"), ResourceLoaderStr.GetString("DPPointSignals_RunSpeedUpdateCap"), MessageBoxButtons.YesNo))
                return;
            
            try
            {
                MainForm.UseWaitCursorForLongOperation();
                m_AnalysisModeController.SetRotationData(m_PointLoaded.ParentMachine.Identifier, e.RunSpeedId, inspId, e.RunSpeedValue, m_PointLoaded.CommonPoint.Identifier, channelTabData.СhannelId);
                OnExternalDataChanged(EventArgs.Empty);
            }
            catch (VDException vdEx)
            {
                MainForm.TreatVDException(vdEx);
            }
        }
        /// <summary>
        /// Follows the viewer's sort only when it sorts by date/time first. SetSignalsSorting does
        /// nothing if the order is already the same, which stops the list and viewer from
        /// re-sorting each other endlessly.
        /// </summary>
        private void SvoSignalSortChanged(object sender, VDEaxSVO.SignalSortChangedEventArgs e)
        {
            if (!e.ByDateTimeFirstly)
                return;
            SetSignalsSorting(e.DateTimeAscending ? SortOrder.Ascending : SortOrder.Descending);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Rebuilds the list from the controller and returns false when the list is empty or
        /// loading fails. With handlers A, B, C in controller order, ascending inserts each at
        /// index 0 and gives C, B, A, while descending appends and gives A, B, C. The remembered
        /// inspection is selected, or the first row if none matches.
        /// </summary>
        private bool TryLoadInspectionsList()
        {
            try
            {
                try
                {
                    lstvSignals.BeginUpdate();
                    lstvSignals.Items.Clear();
                    ListViewHeaderImages.SetHeaderSortImage(lstvSignals, 0, m_IsInspListSortOrderAscending);

                    // The interval is read only to word the "no data" message.
                    TimeIntervalForDataAnalysis interval = ModeWindow1DB.CurrentDBUserSettings.TimeInterval;

                    SignalPointInspectionListDO pil;
                    // Element points are queried with the current signal type; any other point is
                    // queried as an out-route point.
                    if (m_PointLoaded.AsElementPoint != null)
                    {
                        pil = m_AnalysisModeController.GetSignalPointInspectionList(m_PointLoaded.ParentMachine.Identifier, m_PointLoaded.AsElementPoint.Identifier, ShowSignalType);
                    }
                    else
                    {
                        pil = m_AnalysisModeController.GetSignalORTPointInspectionList(m_PointLoaded.ParentMachine.Identifier, m_PointLoaded.AsOutRoutePoint.Identifier);
                    }

                    if (pil.InspectionHandlers.Count == 0)
                    {                        
                        // Shows "no data at all" when no time interval applies, otherwise a
                        // message with the interval's begin and end dates.
                        ShowHideMessageLabel(this, interval.IntervalType == TimeIntervalForDataAnalysisTypes.NoTimeInterval ? ResourceLoaderStr.GetString("MsgNoDataAtAll") : string.Format(ResourceLoaderStr.GetString("MsgNoDataForInterval"), interval.Begin.ToShortDateString(), interval.End.ToShortDateString()));
                        lstvSignals.EndUpdate();
                        return false;
                    }                    

                    foreach (SignalInspectionHandlerDO dto in pil.InspectionHandlers)
                    {
                        int index = m_IsInspListSortOrderAscending ? 0 : lstvSignals.Items.Count;
                        string inspTime = CommonRoutines.DateTimeToString(dto.InspectionTime);
                        ListViewItem item = lstvSignals.Items.Insert(index, inspTime, InspectionListIconResName);
                        // The handler object is kept in the Tag; the other members read its
                        // channel data and inspection id from there.
                        item.Tag = dto;
                        if (CurrentLastViewedInspection == dto.InspectionId)
                        {
                            item.Selected = true;
                            item.Focused = true;
                        }
                    }
                    // An empty text hides the message label shown for an empty result.
                    ShowHideMessageLabel(this, "");
                    lstvSignals.Columns[0].Width = -2;
                    // The first row is selected when no item matches the remembered inspection.
                    if (lstvSignals.SelectedItems.Count == 0)
                    {
                        lstvSignals.Items[0].Selected = true;
                        lstvSignals.Items[0].Focused = true;
                    }
                    lstvSignals.SelectedItems[0].EnsureVisible();
                }
                catch (VDException vdEx)
                {
                    MainForm.TreatVDException(vdEx);
                    return false;
                }
                catch (Exception ex)
                {
                    MainForm.TreatVDException(new VDException(ex));
                    return false;
                }
            }
            finally
            {
                // BeginUpdate is always paired with EndUpdate, even on error, unless the list has
                // already been disposed.
                if (lstvSignals != null && !lstvSignals.IsDisposed)
                    lstvSignals.EndUpdate();
            }
            return true;
        }
        /// <summary>
        /// Loads the point's alarms for the user's time window, or for the full DateTime range when
        /// the window is not set to apply to alarms.
        /// </summary>
        private void LoadPointAlarms()
        {
            Guid machId = m_PointLoaded.ParentMachine.Identifier;
            Guid pointId = m_PointLoaded.CommonPoint.Identifier;
            DateTime beginDate;
            DateTime endDate;
            if (!ModeWindow1DB.CurrentDBUserSettings.TimeInterval.UseForAlarmsDisplay)
            {
                beginDate = System.DateTime.MinValue;
                endDate = DateTime.MaxValue;
            }
            else
            {
                beginDate = ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin;
                endDate = ModeWindow1DB.CurrentDBUserSettings.TimeInterval.End;
            }
            m_PointAlarms = m_AnalysisModeController.GetPointAlarms(machId, pointId, beginDate, endDate);
        }

        /// <summary>
        /// Sets the order, re-sorts the list and tells the viewer. It returns early when the order
        /// is unchanged, which also stops list and viewer events from bouncing the change back and
        /// forth.
        /// </summary>
        private void SetSignalsSorting(SortOrder sortOrder)
        {
            if (m_IsInspListSortOrderAscending == (sortOrder == SortOrder.Ascending))
                return;
            m_IsInspListSortOrderAscending = sortOrder == SortOrder.Ascending;
            try
            {
                // Reordering raises selection events, and the flag keeps them from marking the
                // viewer stale.
                m_IsItemPrograSelecting = true;
                ListViewTools.QuickChangeSort(lstvSignals, m_IsInspListSortOrderAscending);
            }
            finally
            {
                m_IsItemPrograSelecting = false;
            }

            if (m_SVO != null && m_SVO.ActiveX != null)
                m_SVO.SetSignalListOrder(m_IsInspListSortOrderAscending);
        }

        /// <summary>
        /// Returns the item's data for the current channel tab, or null when no tab is shown, the
        /// Tag holds no handler, or the inspection has no data on that channel.
        /// </summary>
        private ChannelDataHandlerDO GetDataHandlerForCurChannel(ListViewItem item)
        {
            if (pointChannelTabs.CurrentTabData == null)
                return null;

            Guid channelGuid = pointChannelTabs.CurrentTabData.СhannelId;

            SignalInspectionHandlerDO sdto = item.Tag as SignalInspectionHandlerDO;
            if (sdto == null)
                return null;
            ChannelDataHandlerDO cdto;
            if (sdto.ChannelsData.TryGetValue(channelGuid, out cdto))
                return cdto;
            return null;
        }
        /// <summary>
        /// Local cleanup after a server-side delete: removes the channel's data from the item's
        /// handler and forgets its viewer id. Later lookups then return null for this item on this
        /// channel.
        /// </summary>
        private void RemoveMeasDataForCurChannel(ListViewItem item)
        {
            if (pointChannelTabs.CurrentTabData == null)
                return;

            Guid channelGuid = pointChannelTabs.CurrentTabData.СhannelId;

            SignalInspectionHandlerDO sdto = item.Tag as SignalInspectionHandlerDO;
            if (sdto == null)
                return;
            ChannelDataHandlerDO cdto;
            if (!sdto.ChannelsData.TryGetValue(channelGuid, out cdto))
                return;
            sdto.ChannelsData.Remove(channelGuid);
            if (m_SignalDictionary.ContainsKey(cdto.DataId))
                m_SignalDictionary.Remove(cdto.DataId);
        }

        /// <summary>
        /// Recomputes each item's icon and tooltip for the current channel. An item with no data on
        /// the channel gets an empty image key and no icon. Otherwise the key is built from the
        /// base, a stopped suffix and an alarm suffix: a stopped machine with an Alarm status gives
        /// base + "_Stopped_Alarm", one of the keys registered in LocalizeAndLoadImages.
        /// </summary>
        private void RefreshInspectionsListForCurChannel()
        {
            for (int i = 0; i < lstvSignals.Items.Count; i++)
            {
                ListViewItem lsvItem = lstvSignals.Items[i];
                // Tooltips are cleared first, so a comment removed on this channel or shown only
                // on another channel does not stay.
                lsvItem.ToolTipText = "";
                ChannelDataHandlerDO cdto = GetDataHandlerForCurChannel(lsvItem);
                if (cdto == null)
                {
                    lsvItem.ImageKey = "";
                    continue;
                }

                bool dataMachStop = false;
                SignalInspectionHandlerDO sdto = lsvItem.Tag as SignalInspectionHandlerDO;
                if (sdto != null)
                    dataMachStop = sdto.MachineRegime == Dom.MachineRegimeTypes.MachineStop;
                if (dataMachStop)
                    lsvItem.ImageKey = InspectionListIconResName + "_Stopped";
                else
                    lsvItem.ImageKey = InspectionListIconResName;

                Guid currentchannelGuid = pointChannelTabs.CurrentTabData.СhannelId;
                Guid inspId = Guid.Empty;

                if (lsvItem.Tag is SignalInspectionHandlerDO)
                    inspId = ((SignalInspectionHandlerDO)lsvItem.Tag).InspectionId;

                // Alarms are looked up by channel, then by inspection. Statuses other than the
                // four handled here add no suffix.
                if (m_PointAlarms.ChannelEventAlarm.ContainsKey(currentchannelGuid) && m_PointAlarms.ChannelEventAlarm[currentchannelGuid].ContainsKey(inspId))
                {
                    Dom.EventStatusTypes evtType = m_PointAlarms.ChannelEventAlarm[currentchannelGuid][inspId];

                    if (evtType == Dom.EventStatusTypes.Alarm
                            || evtType == Dom.EventStatusTypes.AlarmOnMeasurement)
                        lsvItem.ImageKey += "_Alarm";
                    else if (evtType == Dom.EventStatusTypes.Warning
                            || evtType == Dom.EventStatusTypes.WarningOnMeasurement)
                        lsvItem.ImageKey += "_Warning";
                }

                if (!String.IsNullOrEmpty(cdto.Comments))
                {
                    // The tooltip is the item's date/time text, then a colon and a line break,
                    // then the comment.
                    lsvItem.ToolTipText = lsvItem.Text + ":\n" + cdto.Comments;
                }
            }

            // Forces the owner-drawn rows to repaint with the new icons.
            lstvSignals.Refresh();
        }
        private void RefreshChannelsTabsIcons()
        {
            pointChannelTabs.DisplayAlarmIcon(m_PointAlarms);
        }

        /// <summary>
        /// Applies the saved viewer settings in this order: the user blob, then the unit type, then
        /// the channel's default Fourier settings, then the hidden frequencies, then the view
        /// settings.
        /// </summary>
        private void LoadViewerUserProp()
        {
            if (m_SVO == null)
                return;

            m_SVO.LoadUserProp(CurrentSvoUserProp);
            // 0 means no saved unit, so the viewer uses the unit of the current channel.
            if (CurrentSvoUserUnitType != 0)
                m_SVO.SetViewUnitType(CurrentSvoUserUnitType);
            else
                m_SVO.SetViewUnitType(m_PointLoaded.CommonPoint.ModelPoint.Channels[pointChannelTabs.CurrentTabData.СhannelId]);
            m_SVO.LoadDefaultFourierProps(m_PointLoaded.CommonPoint.ModelPoint.Channels[pointChannelTabs.CurrentTabData.СhannelId]);
            m_SVO.SetHiddenFeatureFreqs(CurrentSvoHiddenFeatureFreqs);
            m_SVO.LoadViewProp();
        }
        /// <summary>
        /// Reads back the same settings LoadViewerUserProp applies and stores them in the user
        /// settings keyed for this point.
        /// </summary>
        private void SaveViewerUserProp()
        {
            if (m_SVO == null)
                return;

            Byte[] usrProps;
            m_SVO.SaveUserProp(out usrProps);
            CurrentSvoUserProp = usrProps;
            CurrentSvoUserUnitType = m_SVO.GetViewUnitType();
            CurrentSvoHiddenFeatureFreqs = m_SVO.GetHiddenFeatureFreqs();
            m_SVO.SaveViewProp();
        }
        /// <summary>
        /// Creates the viewer once, inside the tab panel, sets its units notation and list order,
        /// and subscribes to three of its events. FinalizeViewer removes the same three
        /// subscriptions.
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
            m_SVO.ActiveSignalChanged += SvoActiveSignalChanged;
            m_SVO.RunSpeedValueChanged += SvoRunSpeedValueChanged;
            m_SVO.SignalSortChanged += this.SvoSignalSortChanged;
        }
        /// <summary>
        /// Unsubscribes, destroys the ActiveX control and drops the worker, so a later tab show
        /// builds a new viewer.
        /// </summary>
        private void FinalizeViewer()
        {
            if (m_SVO == null)
                return;
            m_SVO.ActiveSignalChanged -= this.SvoActiveSignalChanged;
            m_SVO.RunSpeedValueChanged -= this.SvoRunSpeedValueChanged;
            m_SVO.SignalSortChanged -= this.SvoSignalSortChanged;
            m_SVO.DestroyActiveX();
            m_SVO = null;
        }
        /// <summary>
        /// Pushes the selected inspections' data for the current channel into the viewer. Say d1
        /// was shown before with viewer id 7 and d2 is new: the map {d1: 7, d2: 0} is passed by
        /// ref, and the ids the viewer leaves in it are stored back in m_SignalDictionary for later
        /// refreshes and event matching.
        /// </summary>
        private void UpdateSignalsInViewer()
        {
            if (m_SVO.ActiveX == null)
                return;
            PointChannelTabs.ChannelTabData ctd = pointChannelTabs.CurrentTabData;
            if (ctd == null)
                return;

            // The wait cursor is shown only when several signals may have to be loaded.
            if (lstvSignals.SelectedItems.Count > 1)
                MainForm.UseWaitCursorForLongOperation();

            Guid demandedChannelGuid = ctd.СhannelId;
            List<Guid> channelDataDoDemandedIds = new List<Guid>(lstvSignals.SelectedItems.Count);
            foreach (ListViewItem item in lstvSignals.SelectedItems)
            {
                ChannelDataHandlerDO cdto = GetDataHandlerForCurChannel(item);
                if (cdto != null)
                    channelDataDoDemandedIds.Add(cdto.DataId);
            }
            // Selected inspections with no data on this channel leave nothing to show, and the
            // viewer keeps what it had.
            if (channelDataDoDemandedIds.Count == 0)
            {
                return;
            }
            
            Guid[] dataIds = new Guid[channelDataDoDemandedIds.Count];
            channelDataDoDemandedIds.CopyTo(dataIds);

            // The same element versus out-route split as in TryLoadInspectionsList.
            SignalChannelDataDO[] cddos = m_PointLoaded.AsElementPoint != null 
                ? m_AnalysisModeController.GetSignalChannelDatas(dataIds, ShowSignalType) 
                : m_AnalysisModeController.GetSignalORTChannelDatas(dataIds);

            if (cddos.Length == 0)
            {
                return;
            }

            Dictionary<SignalChannelDataDO, int> svoSignals = new Dictionary<SignalChannelDataDO, int>(cddos.Length);
            for (int i = 0; i < cddos.Length; i++)
            {
                SignalChannelDataDO cddo = cddos[i];
                svoSignals.Add(cddo, m_SignalDictionary.ContainsKey(cddo.DataId) ? m_SignalDictionary[cddo.DataId] : 0);
            }
            m_SVO.RefreshSignals<SignalChannelDataDO>(m_PointLoaded.CommonPoint.ModelPoint.Channels[demandedChannelGuid], ref svoSignals);
            foreach (KeyValuePair<SignalChannelDataDO, int> pair in svoSignals)
                m_SignalDictionary[pair.Key.DataId] = pair.Value;
            
            // Clears any earlier COM error message from the viewer panel after a successful
            // refresh.
            ShowHideMessageLabel(pointChannelTabs.panViewer, "");
        }

        /// <summary>
        /// Puts the transfer objects for the selected items on the clipboard. Items without data on
        /// the current channel are left out.
        /// </summary>
        private void CmdCopyToClipboard_Execute(Zenledor.AstdGUITools.Command cmd)
        {
            if (lstvSignals.SelectedItems.Count == 0)
                return;

            MainForm.UseWaitCursorForLongOperation();
            var lsis = new ListViewItem[lstvSignals.SelectedItems.Count];
            lstvSignals.SelectedItems.CopyTo(lsis, 0);

            try
            {
                Clipboard.SetDataObject(MakeSignalTransferDOs(lsis));
            }
            catch (VDException vdEx)
            {
                MainForm.TreatVDException(vdEx);
            }
        }
        /// <summary>
        /// Enabled only for the Vibration type and only when at least one selected item has data on
        /// the current channel.
        /// </summary>
        private void CmdCopyToClipboard_Update(AstdGUITools.Command cmd)
        {
            if (ShowSignalType != Dom.SignalTypes.Vibration)
            {
                cmd.Enabled = false;
                return;
            }

            foreach (ListViewItem item in lstvSignals.SelectedItems)
            {
                if (GetDataHandlerForCurChannel(item) != null)
                {
                    cmd.Enabled = true;
                    return;
                }
            }
            cmd.Enabled = false;
        }

        /// <summary>
        /// Edits the comment of the single selected measurement. The update handler enables this
        /// only for exactly one selected item that has data on the current channel. The item's
        /// tooltips are rebuilt at the end, including after Cancel.
        /// </summary>
        private void CmdEditMeasComment_Execute(Zenledor.AstdGUITools.Command cmd)
        {
            ChannelDataHandlerDO cdto = GetDataHandlerForCurChannel(lstvSignals.SelectedItems[0]);
            CommentDlg dlg = new CommentDlg();
            dlg.Text = ResourceLoaderStr.GetString("DPPointSignals_CommentsTitle") + " '" + lstvSignals.SelectedItems[0].Text + "'";
            dlg.txtComment.Text = cdto.Comments;
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                // The local copy is changed before the server write, so the tooltip rebuilt below
                // shows the new text.
                cdto.Comments = dlg.txtComment.Text;
                try
                {
                    m_AnalysisModeController.SetMeasurementCommens(cdto.DataId, cdto.Comments);
                }
                catch (VDException vdEx)
                {
                    MainForm.TreatVDException(vdEx);
                    return;
                }
            }
            RefreshInspectionsListForCurChannel();
        }
        /// <summary>
        /// Needs "W" in the user's rights, exactly one selected item, and data for the current
        /// channel on that item.
        /// </summary>
        private void CmdEditMeasComment_Update(AstdGUITools.Command cmd)
        {
            var userRights = false;
            if (MainForm.TheForm.UserRights != null)
                userRights = MainForm.TheForm.UserRights.Contains("W");
            cmd.Enabled = !(lstvSignals.SelectedItems.Count != 1 || GetDataHandlerForCurChannel(lstvSignals.SelectedItems[0]) == null) && userRights;
        }

        /// <summary>
        /// After a Yes confirmation, deletes on the server, in one call, the current channel's data
        /// of every selected item that has some. It then drops the same data locally, rebuilds
        /// icons, alarms and tab icons, notifies listeners, and marks the viewer for refresh at
        /// idle.
        /// </summary>
        private void CmdDeleteMeasData_Execute(Zenledor.AstdGUITools.Command cmd)
        {
            try
            {
                MainForm.UseWaitCursorForLongOperation();
                if (MessageBox.Show(this, ResourceLoaderStr.GetString("DPPointSignals_DeleteDataMessage"), ResourceLoaderStr.GetString("DPPointSignals_DeleteDataTitle"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                    return;
                // Keeps each data handler together with its list item so the local cleanup hits
                // the same items whose ids were sent to the server.
                var itemLookup = new List<KeyValuePair<ChannelDataHandlerDO, ListViewItem>>();
                foreach (ListViewItem item in lstvSignals.SelectedItems)
                {
                    ChannelDataHandlerDO cdto = GetDataHandlerForCurChannel(item);
                    if (cdto != null)
                        itemLookup.Add(new KeyValuePair<ChannelDataHandlerDO, ListViewItem>(cdto, item));
                }

                Guid[] selectedIds = new Guid[itemLookup.Count];
                int i = 0;
                foreach (KeyValuePair<ChannelDataHandlerDO, ListViewItem> pair in itemLookup)
                {
                    selectedIds[i] = pair.Key.DataId;
                    i++;
                }
                m_AnalysisModeController.DeleteDatas(selectedIds);
                foreach (KeyValuePair<ChannelDataHandlerDO, ListViewItem> pair in itemLookup)
                    this.RemoveMeasDataForCurChannel(pair.Value);

                RefreshInspectionsListForCurChannel();
                LoadPointAlarms();
                RefreshChannelsTabsIcons();

                this.OnExternalDataChanged(EventArgs.Empty);
                m_NeedUpdate = true;
            }
            catch (VDException vdEx)
            {
                MainForm.TreatVDException(vdEx);
            }
        }
        /// <summary>
        /// Needs "W" in the user's rights and at least one selected item with data on the current
        /// channel.
        /// </summary>
        private void CmdDeleteMeasData_Update(AstdGUITools.Command cmd)
        {
            var userRights = false;
            if (MainForm.TheForm.UserRights != null)
                userRights = MainForm.TheForm.UserRights.Contains("W");
            bool haveChDatas = false;
            foreach (ListViewItem item in lstvSignals.SelectedItems)
            {
                if (GetDataHandlerForCurChannel(item) != null)
                {
                    haveChDatas = true;
                    break;
                }                
            }            
            cmd.Enabled = haveChDatas && userRights;
        }

        /// <summary>
        /// Builds transfer objects from the items' data ids for the current channel, and returns
        /// null when none of the items has data there.
        /// </summary>
        private SignalTransferDO[] MakeSignalTransferDOs(ListViewItem[] items)
        {
            List<Guid> dataIds = new List<Guid>(items.Length);
            foreach (ListViewItem item in items)
            {
                ChannelDataHandlerDO cdto = GetDataHandlerForCurChannel(item);
                if (cdto != null)
                    dataIds.Add(cdto.DataId);
            }
            if (dataIds.Count == 0)
                return null;
            Guid[] arDataIds = new Guid[dataIds.Count];
            dataIds.CopyTo(arDataIds);
            return m_CompareSignalDataSource.MakeSignalTransferDOs(arDataIds, m_PointLoaded, pointChannelTabs.CurrentTabData.СhannelId);
        }
        #endregion


        /// <summary>
        /// Factory for the viewer worker; InitializeViewer calls it once per viewer, and derived
        /// pages can return another worker.
        /// </summary>
        protected virtual Zenledor.VDEaxSVO.SignalViewerWorkerA CreateSignalViewerWorker()
        {
            return new VDEaxSVO.SignalViewerWorkerA();
        }

        #region Localization

        /// <summary>
        /// Registers six image keys: the base icon, the stopped icon, and each of them with an
        /// alarm or warning overlay. They must match the keys built in
        /// RefreshInspectionsListForCurChannel, or items would show no icon.
        /// </summary>
        protected override void LocalizeAndLoadImages()
        {
            // Local image resources
            Icon insImage = ResourceLoaderGra.GetIcon(InspectionListIconResName);
            imgIcons.Images.Add(InspectionListIconResName, insImage);
            Icon instopImage = ResourceLoaderGra.GetIcon("MachineStopped");
            imgIcons.Images.Add(InspectionListIconResName + "_Stopped", instopImage);
            imgIcons.Images.Add(InspectionListIconResName + "_Alarm",
                IconTools.CombineIcons(new Icon[] { insImage, ResourceLoaderGra.GetIcon("ExclamationAlarm") }, insImage.Size));
            imgIcons.Images.Add(InspectionListIconResName + "_Warning",
                IconTools.CombineIcons(new Icon[] { insImage, ResourceLoaderGra.GetIcon("ExclamationWarning") }, insImage.Size));
            imgIcons.Images.Add(InspectionListIconResName + "_Stopped_Alarm",
                IconTools.CombineIcons(new Icon[] { instopImage, ResourceLoaderGra.GetIcon("ExclamationAlarm") }, instopImage.Size));
            imgIcons.Images.Add(InspectionListIconResName + "_Stopped_Warning",
                IconTools.CombineIcons(new Icon[] { instopImage, ResourceLoaderGra.GetIcon("ExclamationWarning") }, instopImage.Size));

            // String resources
            colDate.Text = ResourceLoaderStr.GetString("DPPointSignals_DateTime");
            mnuCopyToClipboard.Text = ResourceLoaderStr.GetString("DPPointSignals_CopyToClipboardMenu");
            mnuCopyToClipboard.Image = ResourceLoaderGra.GetBitmap("Copy_16x16");
            mnuEditMeasComment.Text = ResourceLoaderStr.GetString("DPPointSignals_EditCommentsMenu");
            mnuDeleteMeasData.Text = ResourceLoaderStr.GetString("DPPointSignals_DeleteDataMenu");
            mnuDeleteMeasData.Image = ResourceLoaderGra.GetBitmap("Delete-Blue_16x16");
        }

        #endregion

        /// <summary>
        /// Out-route nodes bring their own signal type and all other nodes use Vibration.
        /// Controller, data source and sort order are set up before the first list load. The idle
        /// and time-interval handlers are hooked even when loading fails, so a later interval
        /// change can load again.
        /// </summary>
        public override void LoadDataFrom(object dataObject)
        {
            var p = dataObject as OutRoutePointNode;
            if (p != null)
                ShowSignalType = p.SignalType;
            else
                ResetShowSignalTypeToDefault();
            
            // The wrapper gets the node as a PointNode.
            this.m_PointLoaded = new SignalOrbitPoint(dataObject as PointNode);
            this.m_AnalysisModeController = new AnalysisModeController(MainForm.CurConnectController);
            this.m_CompareSignalDataSource = new CompareSignalDataSource();
            this.m_IsInspListSortOrderAscending = Properties.Settings.Default.InspectionList_IsSortOrderAscending;

            if (TryLoadInspectionsList())
            {
                LoadPointAlarms();
                this.pointChannelTabs.SetSignalType(ShowSignalType);
                pointChannelTabs.RenewTabPages(m_PointLoaded.CommonPoint);
                RefreshChannelsTabsIcons();
            }
            Application.Idle += ApplicationIdleEventHandler;
            ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged += this.TimeIntervalChangedEventHandler;
        }
        /// <summary>
        /// Undoes LoadDataFrom. It returns at once when nothing is loaded, so repeated calls do no
        /// harm. The last viewed inspection is saved before m_PointLoaded is nulled, because its
        /// setter reads the point.
        /// </summary>
        public override void FreeDataLoaded()
        {
            if (m_PointLoaded == null)
                return;
            if (m_SVO != null)
            {
                SaveViewerUserProp();
                // Clearing the loaded-configuration ids makes the next TabPageShown reload the
                // machine and point configurations, even for the same machine.
                m_SVO.MachineConfigurationLoadedLocalGuid = Guid.Empty;
                m_SVO.PointConfigurationLoadedLocalGuid = Guid.Empty;
            }
            ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged -= this.TimeIntervalChangedEventHandler;
            Application.Idle -= ApplicationIdleEventHandler;
            m_SignalDictionary.Clear();
            if (lstvSignals.SelectedItems.Count != 0)
                CurrentLastViewedInspection = ((SignalInspectionHandlerDO)lstvSignals.SelectedItems[0].Tag).InspectionId;
            foreach (ListViewItem item in lstvSignals.Items)
                item.Tag = null;
            Properties.Settings.Default.InspectionList_IsSortOrderAscending = m_IsInspListSortOrderAscending;
            m_PointLoaded = null;
        }
        
        /// <summary>
        /// Saves the viewer settings, clears the point configuration id so the next tab show
        /// reloads it, and rebuilds the tabs for the renamed point.
        /// </summary>
        public override void ObjectRenamed(String newName)
        {
            if (m_SVO == null)
                return;
            SaveViewerUserProp();
            // Renewing SVO measpoint configuration
            m_SVO.PointConfigurationLoadedLocalGuid = Guid.Empty;
            pointChannelTabs.RenewTabPages(m_PointLoaded.CommonPoint);
        }

        public override void BeforeDestroy()
        {
            // The viewer is shut down and its events unhooked before the base class tears down the
            // page.
            FinalizeViewer();
            base.BeforeDestroy();
        }

        /// <summary>
        /// Switches to the channel tab for the direction and puts the viewer in spectrum mode. It
        /// selects only the inspection with the given id, and the viewer is refreshed at the next
        /// idle. If no item matches, the selection stays as it was; each match clears the selection
        /// first, so the last match wins.
        /// </summary>
        public void ShowSpectrum(Dom.DirectionTypes channelDir, Guid inspId)
        {
            if (m_SVO == null)
                return;
            if (lstvSignals.Items.Count == 0)
                return;
            pointChannelTabs.SwitchToChannelTab(channelDir);
            m_SVO.SwichToSpectrum();
            m_IsItemPrograSelecting = true;
            for (int i = 0; i < lstvSignals.Items.Count; i++)
            {
                ListViewItem item = lstvSignals.Items[i];
                SignalInspectionHandlerDO dto =(SignalInspectionHandlerDO)(item.Tag);
                if (dto.InspectionId == inspId)
                {
                    lstvSignals.SelectedItems.Clear();
                    item.Selected = true;
                    item.Focused = true;
                    item.EnsureVisible();
                }
            }
            m_IsItemPrograSelecting = false;
            m_NeedUpdate = true;
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Splitter splitter;
        private System.Windows.Forms.ListView lstvSignals;
        private System.Windows.Forms.ColumnHeader colDate;
        private System.Windows.Forms.ImageList imgIcons;

        private PointChannelTabs pointChannelTabs;
        private System.Windows.Forms.ContextMenuStrip cmnuSignals;
        private System.Windows.Forms.ToolStripMenuItem mnuEditMeasComment;
        private System.Windows.Forms.ToolStripMenuItem mnuDeleteMeasData;
        private ToolStripMenuItem mnuCopyToClipboard;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer-created components, such as the image list and the context
            // menu, then lets the base class dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Builds the controls: the owner-drawn date list docked left, the splitter, and the
        /// channel tabs filling the rest, with the context menu for copy (Ctrl+C), comment and
        /// delete.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.imgIcons = new System.Windows.Forms.ImageList(this.components);
            this.splitter = new System.Windows.Forms.Splitter();
            this.lstvSignals = new System.Windows.Forms.ListView();
            this.colDate = new System.Windows.Forms.ColumnHeader();
            this.cmnuSignals = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuCopyToClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditMeasComment = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeleteMeasData = new System.Windows.Forms.ToolStripMenuItem();
            this.pointChannelTabs = new Zenledor.VDE.PointChannelTabs();
            System.Windows.Forms.ToolStripSeparator toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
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
            this.lstvSignals.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.lstvSignals_ItemDrag);
            // 
            // colDate
            // 
            this.colDate.Text = "Дата/Время";
            this.colDate.Width = 91;
            // 
            // cmnuSignals
            // 
            this.cmnuSignals.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuCopyToClipboard,
            this.mnuEditMeasComment,
            toolStripMenuItem1,
            this.mnuDeleteMeasData});
            this.cmnuSignals.Name = "cmnuEditing";
            this.cmnuSignals.ShowItemToolTips = false;
            this.cmnuSignals.Size = new System.Drawing.Size(260, 76);
            this.cmnuSignals.Opening += new System.ComponentModel.CancelEventHandler(this.cmnuSignals_Opening);
            // 
            // mnuCopyToClipboard
            // 
            this.mnuCopyToClipboard.Name = "mnuCopyToClipboard";
            this.mnuCopyToClipboard.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.mnuCopyToClipboard.ShowShortcutKeys = false;
            this.mnuCopyToClipboard.Size = new System.Drawing.Size(259, 22);
            this.mnuCopyToClipboard.Text = "Копировать выделенные сигналы";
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
            this.pointChannelTabs.TabPageShown += new EventHandler<Zenledor.VDE.PointChannelTabs.ChannelTabEventArgs>(this.pointChannelTabs_TabPageShown);
            this.pointChannelTabs.TabPageHiding += new EventHandler<Zenledor.VDE.PointChannelTabs.ChannelTabEventArgs>(this.pointChannelTabs_TabPageHiding);
            // 
            // DPPointSignals
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pointChannelTabs);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.lstvSignals);
            this.Name = "DPPointSignals";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.cmnuSignals.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
