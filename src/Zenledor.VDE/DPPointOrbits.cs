/*
 * Shows the orbit inspections recorded for one measurement point as a list and draws the selected
 * inspection's orbit in a viewer hosted in a side panel. LoadDataFrom wraps the incoming point,
 * creates the controllers, restores the persisted sort order, fills the list and subscribes to
 * time-interval changes. FreeDataLoaded reverses this and saves the viewer's user properties, the
 * last viewed inspection and the sort order. Changing the selection leads to ShowOrbitForItem,
 * which fetches one inspection's data and creates the viewer control on first use. Dragging and
 * the copy command both build their payload through MakeOrbitTransferDO.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDECompare;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;
using Zenledor.VDEaxOVO;
using Zenledor.VDECommon;
using Zenledor.AstdGUITools;
using Zenledor.VDECommonGUI;

namespace Zenledor.VDE
{
    /// <summary>
    /// Data page whose state is tied to one loaded point between LoadDataFrom and FreeDataLoaded,
    /// while the viewer wrapper lives for the whole page.
    /// </summary>
    internal class DPPointOrbits : DataPage
    {
        public static string CaptionResName = "DPPointOrbits_Title";
        public static string IconResName = "Orbits";

        /// <summary>
        /// Null before LoadDataFrom and after FreeDataLoaded; FreeDataLoaded treats null as
        /// "nothing loaded", and both settings properties dereference it, so they may only run
        /// while a point is loaded.
        /// </summary>
        private SignalOrbitPoint                                        m_PointLoaded;
        private VDEAppControllers.AnalysisModeController                m_AnalysisModeController;
        private CompareOrbitDataSource                                  m_CompareOrbitDataSource;
        /// <summary>
        /// Kept across point loads: its control is created once in ShowOrbitForItem and destroyed
        /// only in BeforeDestroy, while FreeDataLoaded merely clears its data.
        /// </summary>
        private readonly OrbitViewerWorkerA                             m_OVO = new OrbitViewerWorkerA();

        /// <summary>
        /// When true, each inspection is inserted at index 0, so the list shows the controller's
        /// order reversed; persisted in application settings between loads.
        /// </summary>
        private bool                                                    m_IsInspListSortOrderAscending;
        /// <summary>
        /// Set while the list is reordered in code so lstvOrbits_SelectedIndexChanged does not
        /// reload the viewer for the selection churn.
        /// </summary>
        private bool                                                    m_IsItemPrograSelecting;
        /// <summary>
        /// Makes user properties load into the viewer once per point load; FreeDataLoaded resets it
        /// after saving them back.
        /// </summary>
        private bool                                                    m_UserPropLoaded;

        private System.ComponentModel.IContainer                        components;
        private Splitter                                                splitter;
        private ListView                                                lstvOrbits;
        private ColumnHeader                                            colDate;
        private Panel                                                   panViewer;
        private ImageList                                               imgIcons;
        private ContextMenuStrip                                        cmnuOrbits;
        private ToolStripMenuItem                                       mnuCopyToClipboard;

        public DPPointOrbits()
        {
            InitializeComponent();
            // A width of -2 asks the ListView to size the single column to fit, here the available
            // width; the same reset follows each reload and splitter move.
            lstvOrbits.Columns[0].Width = -2;

            Command cmd;
            // Binding the menu item as a command instance lets CmdCopyToClipboard_Update enable or
            // disable it, and its Ctrl+C shortcut runs the same Execute handler.
            m_PageCmdController.Commands.Add(cmd = new Command("CopyToClipboard",
                                                    new Command.ExecuteHandler(CmdCopyToClipboard_Execute),
                                                    new Command.UpdateHandler(CmdCopyToClipboard_Update)));

            cmd.CommandInstances.Add(mnuCopyToClipboard);
        }

        public override void BeforeDestroy()
        {
            // View properties are saved only if the viewer was ever created, which happens on the
            // first displayed selection.
            if (m_OVO.ActiveX != null)
            {
                m_OVO.SaveViewProp();
                m_OVO.DestroyActiveX();
            }

            base.BeforeDestroy();
        }


        #region Properties
        /// <summary>
        /// Per-point viewer settings blob, keyed by the point's UserPropNodeId in the current
        /// database's user settings.
        /// </summary>
        private byte[] CurrentOvoUserProp
        {
            get
            {
                return ModeWindow1DB.CurrentDBUserSettings.OVOUserProps[m_PointLoaded.UserPropNodeId];
            }

            set
            {
                ModeWindow1DB.CurrentDBUserSettings.OVOUserProps[m_PointLoaded.UserPropNodeId] = value;
            }
        }

        /// <summary>
        /// Tracked only for element points and keyed by machine, so one remembered inspection per
        /// machine; for out-route points the getter returns Guid.Empty and the setter does nothing.
        /// </summary>
        private Guid CurrentLastViewedInspection
        {
            get
            {
                if (m_PointLoaded.AsElementPoint != null)
                    return ModeWindow1DB.CurrentDBUserSettings.LastViewedInspection[m_PointLoaded.ParentMachine.Identifier];
                else
                    return Guid.Empty;
            }

            set
            {
                if (m_PointLoaded.AsElementPoint != null)
                    ModeWindow1DB.CurrentDBUserSettings.LastViewedInspection[m_PointLoaded.ParentMachine.Identifier] = value;
            }
        }
        #endregion


        #region Event handlers
        private void lstvOrbits_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Any column click flips the current order; SetListSorting then reorders the existing
            // items instead of reloading them.
            SetListSorting(m_IsInspListSortOrderAscending ? SortOrder.Descending : SortOrder.Ascending);
        }

        private static void lstvOrbits_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            // Headers use default drawing while items go through the shared custom item drawing.
            e.DrawDefault = true;
        }

        private static void lstvOrbits_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            ListViewTools.CustomDrawItem(sender, e);
        }

        private void lstvOrbits_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Only left-button drags start a transfer; items without data yield null and no drag
            // begins.
            if (e.Button != MouseButtons.Left)
                return;

            ListViewItem item = e.Item as ListViewItem;
            if (item == null)
                return;

            OrbitTransferDO dragData = MakeOrbitTransferDO(item);
            if (dragData != null)
                DoDragDrop(dragData, DragDropEffects.Copy | DragDropEffects.Move);
        }

        private void lstvOrbits_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores selection events raised while SetListSorting is reordering items.
            if (m_IsItemPrograSelecting == true)
                return;

            if (lstvOrbits.SelectedItems.Count == 0)
                return;

            try
            {
                // Repaints pending invalidations before the data fetch so the list shows the new
                // selection while the orbit loads.
                Update();
                ShowOrbitForItem(lstvOrbits.SelectedItems[0]);
            }
            catch (VDException exc)
            {
                MainForm.TreatVDException(exc);
            }
            catch (Exception exc)
            {
                MainForm.TreatVDException(new VDException(exc));
            }
        }

        private void splitter_SplitterMoved(object sender, SplitterEventArgs e)
        {
            lstvOrbits.Columns[0].Width = -2;
        }

        private void TimeIntervalChangedEventHandler(object sender, EventArgs e)
        {
            TryLoadInspectionsList();
        }
        #endregion


        #region Private methods
        /// <summary>
        /// Rebuilds the list for the loaded point and current time interval; returns false when
        /// there are no inspections or loading fails, true otherwise, and always balances
        /// BeginUpdate in the finally block.
        /// </summary>
        private bool TryLoadInspectionsList()
        {
            OrbitPointInspectionListDO list;

            try
            {
                lstvOrbits.BeginUpdate();
                lstvOrbits.Items.Clear();
                ListViewHeaderImages.SetHeaderSortImage(lstvOrbits, 0, m_IsInspListSortOrderAscending);

                // Element points and out-route points are listed through different controller
                // calls, both scoped by the parent machine.
                if (m_PointLoaded.AsElementPoint != null)
                    list = m_AnalysisModeController.GetOrbitPointInspectionList(m_PointLoaded.ParentMachine.Identifier,
                                                                                m_PointLoaded.AsElementPoint.Identifier);
                else
                    list = m_AnalysisModeController.GetOrbitORTPointInspectionList(m_PointLoaded.ParentMachine.Identifier,
                                                                                   m_PointLoaded.AsOutRoutePoint.Identifier);
                // With no inspections the message names either "no data at all" or the interval's
                // begin and end dates, and the list stays empty.
                if (list.InspectionHandlers.Count == 0)
                {
                    ShowHideMessageLabel(this, ModeWindow1DB.CurrentDBUserSettings.TimeInterval.IntervalType == TimeIntervalForDataAnalysisTypes.AllData ?
                                                    ResourceLoaderStr.GetString("MsgNoDataAtAll") :
                                                    String.Format(ResourceLoaderStr.GetString("MsgNoDataForInterval"),
                                                                  ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin.ToShortDateString(),
                                                                  ModeWindow1DB.CurrentDBUserSettings.TimeInterval.End.ToShortDateString()));
                    lstvOrbits.EndUpdate();
                    return false;
                }

                Guid machineId = m_PointLoaded.ParentMachine.Identifier;
                Guid pointId = m_PointLoaded.CommonPoint.Identifier;
                DateTime interBegin;
                DateTime interEnd;

                // Alarms are filtered by the interval only when the interval is flagged for alarm
                // display; otherwise MinValue..MaxValue takes every alarm of the point.
                if (ModeWindow1DB.CurrentDBUserSettings.TimeInterval.UseForAlarmsDisplay == false)
                {
                    interBegin = DateTime.MinValue;
                    interEnd = DateTime.MaxValue;
                }
                else
                {
                    interBegin = ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin;
                    interEnd = ModeWindow1DB.CurrentDBUserSettings.TimeInterval.End;
                }

                Dictionary<Guid, EventStatusTypes> alarms = m_AnalysisModeController.GetOrbitAlarms(machineId, pointId, interBegin, interEnd);

                foreach (OrbitInspectionHandlerDO insp in list.InspectionHandlers)
                {
                    // Example: handlers A, B, C with ascending set are each inserted at 0, giving
                    // C, B, A; with descending they are appended, giving A, B, C.
                    int idx = (m_IsInspListSortOrderAscending) ? 0 : lstvOrbits.Items.Count;
                    string s = CommonRoutines.DateTimeToString(insp.InspectionTime);
                    ListViewItem item = lstvOrbits.Items.Insert(idx, s);
                    item.Tag = insp;
                    // Restores the remembered selection; MultiSelect is off, so at most one item
                    // stays selected.
                    if (CurrentLastViewedInspection == insp.InspectionId)
                    {
                        item.Selected = true;
                        item.Focused = true;
                    }
                    // Image keys are composed from a base of "Orbit" or "Orbit_Stopped" plus an
                    // optional "_Alarm" or "_Warning" suffix, matching the six keys registered in
                    // LocalizeAndLoadImages; items without data keep an empty key and show no
                    // icon.
                    item.ImageKey = "";
                    if (insp.IsHaveData == true)
                    {
                        if (insp.MachineRegime == MachineRegimeTypes.Stopped)
                            item.ImageKey = "Orbit_Stopped";
                        else
                            item.ImageKey = "Orbit";

                        // Only inspections that have data and appear in the alarm map get a
                        // suffix; e.g. a stopped inspection with Alarm2Acknowledged becomes
                        // "Orbit_Stopped_Alarm".
                        if (alarms.ContainsKey(insp.InspectionId))
                        {
                            EventStatusTypes alarmState = alarms[insp.InspectionId];
                            switch (alarmState)
                            {
                                // New and acknowledged alarms and warnings add a suffix; any
                                // other status keeps the plain icon.
                                case EventStatusTypes.Alarm1:
                                case EventStatusTypes.Alarm1Acknowledged:
                                case EventStatusTypes.Alarm2:
                                case EventStatusTypes.Alarm2Acknowledged:
                                    item.ImageKey += "_Alarm";
                                    break;

                                case EventStatusTypes.NewWarning:
                                case EventStatusTypes.WarningAcknowledged:
                                    item.ImageKey += "_Warning";
                                    break;
                            }
                        }
                    }
                }

                // An empty text hides the message label left from an earlier empty load.
                ShowHideMessageLabel(this, "");
                lstvOrbits.Columns[0].Width = -2;

                // If no remembered inspection was found, the first item is selected; the list is
                // non-empty here because the empty case returned earlier.
                if (lstvOrbits.SelectedItems.Count == 0)
                {
                    lstvOrbits.Items[0].Selected = true;
                    lstvOrbits.Items[0].Focused = true;
                }

                // Scrolls the selected inspection into view, whether it was restored or defaulted.
                lstvOrbits.SelectedItems[0].EnsureVisible();
            }
            catch (VDException exc)
            {
                MainForm.TreatVDException(exc);
                return false;
            }
            catch (Exception exc)
            {
                MainForm.TreatVDException(new VDException(exc));
                return false;
            }
            finally
            {
                // The list may already be disposed when an exception surfaces during teardown, so
                // EndUpdate is skipped then.
                if (lstvOrbits != null && !lstvOrbits.IsDisposed)
                    lstvOrbits.EndUpdate();
            }

            return true;
        }

        /// <summary>
        /// Does nothing if the requested order is already current; otherwise stores it and reorders
        /// in place with the reload guard raised, lowering it even if reordering throws.
        /// </summary>
        private void SetListSorting(SortOrder sortOrder)
        {
            if (m_IsInspListSortOrderAscending == (sortOrder == SortOrder.Ascending))
                return;

            m_IsInspListSortOrderAscending = (sortOrder == SortOrder.Ascending);
            try
            {
                m_IsItemPrograSelecting = true;
                ListViewTools.QuickChangeSort(lstvOrbits, m_IsInspListSortOrderAscending);
            }
            finally
            {
                m_IsItemPrograSelecting = false;
            }
        }

        /// <summary>
        /// Fetches data only for inspections that have it, passing a one-element id list and using
        /// only the first returned record; no data clears the viewer. Only VDException is handled
        /// here, so other exceptions reach the caller.
        /// </summary>
        private void ShowOrbitForItem(ListViewItem item)
        {
            try
            {
                OrbitInspectionHandlerDO insp = item.Tag as OrbitInspectionHandlerDO;

                List<OrbitPointDataDO> orbitData = null;
                if (insp.IsHaveData == true)
                {
                    List<Guid> inspections = new List<Guid>();
                    inspections.Add(insp.InspectionId);
                    if (m_PointLoaded.AsElementPoint != null)
                    {
                        orbitData = m_AnalysisModeController.GetOrbitPointData(inspections, m_PointLoaded.CommonPoint.Identifier);
                    }
                    else
                    {
                        orbitData = m_AnalysisModeController.GetOrbitORTPointData(inspections, m_PointLoaded.CommonPoint.Identifier);
                    }
                }


                // First use creates the viewer in the panel, then sets up its GUI, units notation
                // and saved view properties in that order before any orbit is loaded.
                if (m_OVO.ActiveX == null)
                {
                    panViewer.BackColor = SystemColors.Control;
                    m_OVO.CreateActiveX(panViewer);
                    m_OVO.SetupGUI();
                    m_OVO.SetSoUAndWaveCntr(RefTable.UnitsTables.GetCurrentNotation());
                    m_OVO.LoadViewProp();
                }

                if (m_UserPropLoaded == false)
                {
                    // Per-point user properties are applied after the viewer exists and before the
                    // first orbit of this load.
                    m_OVO.LoadUserProp(CurrentOvoUserProp);
                    m_UserPropLoaded = true;
                }

                if (orbitData != null && orbitData.Count != 0)
                {
                    m_OVO.LoadOrbit(m_PointLoaded.CommonPoint, orbitData[0]);
                }
                else
                {
                    m_OVO.ClearData();
                }
            }
            catch (VDException exc)
            {
                MainForm.TreatVDException(exc);
            }
        }

        /// <summary>
        /// Returns null for inspections without data; otherwise the comparison data source builds
        /// the transfer object for the inspection and loaded point.
        /// </summary>
        private OrbitTransferDO MakeOrbitTransferDO(ListViewItem item)
        {
            OrbitInspectionHandlerDO insp = item.Tag as OrbitInspectionHandlerDO;
            if (insp.IsHaveData == false)
                return null;

            return m_CompareOrbitDataSource.MakeOrbitTransferDO(insp.InspectionId, m_PointLoaded);
        }
        #endregion


        #region Commands

        /// <summary>
        /// Copies the selected inspection's transfer object to the clipboard; the command is
        /// enabled only when that inspection has data, per CmdCopyToClipboard_Update.
        /// </summary>
        private void CmdCopyToClipboard_Execute(Command cmd)
        {
            if (lstvOrbits.SelectedItems.Count == 0)
                return;

            // Shows the wait cursor since building the transfer object may query data.
            MainForm.UseWaitCursorForLongOperation();
            try
            {
                Clipboard.SetDataObject(MakeOrbitTransferDO(lstvOrbits.SelectedItems[0]));
            }
            catch (VDException exc)
            {
                MainForm.TreatVDException(exc);
            }
        }

        /// <summary>
        /// Enables the command only for a selected item tagged with an inspection that has data, so
        /// tags cleared in FreeDataLoaded disable it.
        /// </summary>
        private void CmdCopyToClipboard_Update(Command cmd)
        {
            if (lstvOrbits.SelectedItems.Count > 0)
            {
                OrbitInspectionHandlerDO insp = lstvOrbits.SelectedItems[0].Tag as OrbitInspectionHandlerDO;
                if (insp != null && insp.IsHaveData == true)
                {
                    cmd.Enabled = true;
                    return;
                }
            }

            cmd.Enabled = false;
        }
        #endregion


        #region From Base
        /// <summary>
        /// Registers the plain, stopped and four overlay icons under the keys composed in
        /// TryLoadInspectionsList, and replaces the designer texts with localized resources.
        /// </summary>
        protected override void LocalizeAndLoadImages()
        {
            Icon icon = ResourceLoaderGra.GetIcon("Orbits");
            imgIcons.Images.Add("Orbit", icon);

            Icon stoppedIcon = ResourceLoaderGra.GetIcon("MachineStopped");
            imgIcons.Images.Add("Orbit_Stopped", stoppedIcon);

            imgIcons.Images.Add("Orbit_Alarm", IconTools.CombineIcons(new Icon[]{ icon,
                                                                                  ResourceLoaderGra.GetIcon("ExclamationAlarm")
                                                                                }, icon.Size));
            imgIcons.Images.Add("Orbit_Warning", IconTools.CombineIcons(new Icon[]{ icon,
                                                                                    ResourceLoaderGra.GetIcon("ExclamationWarning")
                                                                                  }, icon.Size));
            imgIcons.Images.Add("Orbit_Stopped_Alarm", IconTools.CombineIcons(new Icon[]{ stoppedIcon,
                                                                                           ResourceLoaderGra.GetIcon("ExclamationAlarm")
                                                                                         }, stoppedIcon.Size));
            imgIcons.Images.Add("Orbit_Stopped_Warning", IconTools.CombineIcons(new Icon[]{ stoppedIcon,
                                                                                             ResourceLoaderGra.GetIcon("ExclamationWarning")
                                                                                           }, stoppedIcon.Size));
            lstvOrbits.Columns[0].Text = ResourceLoaderStr.GetString("DPPointSignals_DateTime");
            mnuCopyToClipboard.Text = ResourceLoaderStr.GetString("DPPointOrbits_CopyToClipboardMenu");
            mnuCopyToClipboard.Image = (Image)ResourceLoaderGra.GetBitmap("Copy_16x16");
        }

        public override void LoadDataFrom(object dataObject)
        {
            // Wraps the incoming node; the point kind it exposes decides which controller calls
            // later run.
            m_PointLoaded = new SignalOrbitPoint(dataObject as PointNode);

            m_AnalysisModeController = new VDEAppControllers.AnalysisModeController(MainForm.CurConnectController);
            m_CompareOrbitDataSource = new CompareOrbitDataSource();

            // Sort order comes from settings before the first fill, since TryLoadInspectionsList
            // reads it for insertion positions.
            m_IsInspListSortOrderAscending = Properties.Settings.Default.InspectionList_IsSortOrderAscending;

            TryLoadInspectionsList();
            // Subscribes after the initial fill; FreeDataLoaded unsubscribes, so each load cycle
            // adds exactly one handler.
            ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged += TimeIntervalChangedEventHandler;
        }

        /// <summary>
        /// Redisplays the current selection's orbit so the viewer reloads it with the point's
        /// current data.
        /// </summary>
        public override void ObjectRenamed(string newName)
        {
            if (lstvOrbits.SelectedItems.Count == 0)
                return;

            ShowOrbitForItem(lstvOrbits.SelectedItems[0]);
        }

        /// <summary>
        /// Saves state while m_PointLoaded is still set, since both settings properties need it,
        /// and clears it last; unsubscribing first stops interval changes from reloading the list
        /// mid-teardown.
        /// </summary>
        public override void FreeDataLoaded()
        {
            if (m_PointLoaded == null)
                return;

            ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged -= TimeIntervalChangedEventHandler;
            if (m_OVO.ActiveX != null)
            {
                byte[] userProp;
                m_OVO.SaveUserProp(out userProp);
                CurrentOvoUserProp = userProp;
                m_UserPropLoaded = false;
                m_OVO.ClearData();
            }

            if (lstvOrbits.SelectedItems.Count != 0)
                CurrentLastViewedInspection = (lstvOrbits.SelectedItems[0].Tag as OrbitInspectionHandlerDO).InspectionId;

            // Dropping tags releases the inspection handlers held by the list items.
            foreach (ListViewItem item in lstvOrbits.Items)
            {
                item.Tag = null;
            }

            Properties.Settings.Default.InspectionList_IsSortOrderAscending = m_IsInspListSortOrderAscending;
            m_PointLoaded = null;
        }
        #endregion


        #region Designer
        /// <summary>
        /// Disposes designer-owned components such as the context menu and image list before the
        /// base cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; the panel is added first and the list last, so docking places the list
        /// on the left, the splitter next to it and the viewer panel in the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitter = new Splitter();
            this.lstvOrbits = new ListView();
            this.colDate = new ColumnHeader();
            this.cmnuOrbits = new ContextMenuStrip(this.components);
            this.mnuCopyToClipboard = new ToolStripMenuItem();
            this.imgIcons = new ImageList(this.components);
            this.panViewer = new Panel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.cmnuOrbits.SuspendLayout();
            this.SuspendLayout();
            //
            // splitter
            //
            this.splitter.Location = new Point(150, 0);
            this.splitter.MinExtra = 200;
            this.splitter.MinSize = 70;
            this.splitter.Name = "splitter";
            this.splitter.Size = new Size(3, 500);
            this.splitter.TabIndex = 9;
            this.splitter.TabStop = false;
            this.splitter.SplitterMoved += new SplitterEventHandler(this.splitter_SplitterMoved);
            //
            // lstvOrbits
            //
            this.lstvOrbits.Columns.AddRange(new ColumnHeader[] { this.colDate });
            this.lstvOrbits.ContextMenuStrip = this.cmnuOrbits;
            this.lstvOrbits.Dock = DockStyle.Left;
            this.lstvOrbits.FullRowSelect = true;
            this.lstvOrbits.HideSelection = false;
            this.lstvOrbits.LabelWrap = false;
            this.lstvOrbits.Location = new Point(0, 0);
            this.lstvOrbits.MultiSelect = false;
            this.lstvOrbits.Name = "lstvOrbits";
            this.lstvOrbits.OwnerDraw = true;
            this.lstvOrbits.Size = new Size(150, 500);
            this.lstvOrbits.SmallImageList = this.imgIcons;
            this.lstvOrbits.TabIndex = 0;
            this.lstvOrbits.UseCompatibleStateImageBehavior = false;
            this.lstvOrbits.View = View.Details;
            this.lstvOrbits.DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(lstvOrbits_DrawColumnHeader);
            this.lstvOrbits.DrawItem += new DrawListViewItemEventHandler(lstvOrbits_DrawItem);
            this.lstvOrbits.SelectedIndexChanged += new EventHandler(this.lstvOrbits_SelectedIndexChanged);
            this.lstvOrbits.ColumnClick += new ColumnClickEventHandler(this.lstvOrbits_ColumnClick);
            this.lstvOrbits.ItemDrag += new ItemDragEventHandler(this.lstvOrbits_ItemDrag);
            //
            // colDate
            //
            this.colDate.Text = "Дата/Время";
            this.colDate.Width = 91;
            //
            // cmnuOrbits
            //
            this.cmnuOrbits.Items.AddRange(new ToolStripItem[] { this.mnuCopyToClipboard });
            this.cmnuOrbits.Name = "cmnuEditing";
            this.cmnuOrbits.ShowItemToolTips = false;
            this.cmnuOrbits.Size = new Size(237, 48);
            //
            // mnuCopyToClipboard
            //
            this.mnuCopyToClipboard.Name = "mnuCopyToClipboard";
            this.mnuCopyToClipboard.ShortcutKeys = Keys.Control | Keys.C;
            this.mnuCopyToClipboard.ShowShortcutKeys = false;
            this.mnuCopyToClipboard.Size = new Size(211, 22);
            this.mnuCopyToClipboard.Text = "Копировать выделенную орбиту";
            //
            // imgIcons
            //
            this.imgIcons.ColorDepth = ColorDepth.Depth8Bit;
            this.imgIcons.ImageSize = new Size(16, 16);
            this.imgIcons.TransparentColor = Color.Transparent;
            //
            // panViewer
            //
            this.panViewer.Dock = DockStyle.Fill;
            this.panViewer.Location = new Point(153, 0);
            this.panViewer.Name = "panViewer";
            this.panViewer.Size = new Size(347, 500);
            this.panViewer.TabIndex = 11;
            //
            // DPPointOrbits
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panViewer);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.lstvOrbits);
            this.Name = "DPPointOrbits";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.cmnuOrbits.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
