/*
 * Implements a data page that lists the inspections of one measurement point and shows the spectra
 * of the selected inspections in an embedded signal viewer. LoadDataFrom builds the point wrapper,
 * fills the inspection list and loads the viewer, then subscribes to time-interval and idle
 * events. Selection changes only set m_NeedUpdate, and the Application.Idle handler does the slow
 * data load later. m_SignalDictionary links inspections to the viewer's signal ids, so the
 * viewer's active-signal and sort events can be mirrored back onto the list. FreeDataLoaded saves
 * viewer and user state, and it must run while m_PointLoaded is still set, because the state
 * properties read it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zenledor.VDE.Properties;
using Zenledor.VDEAppControllers;
using Zenledor.VDECommon;
using Zenledor.VDECompare;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.AstdGUITools;
using Zenledor.DomainObjects;
using Zenledor.VDEHModel;
using Zenledor.VDEaxSVO;

namespace Zenledor.VDE 
{
	/// <summary>
	/// This page shows signals in the graph
	/// </summary>
	class DPPointFullSpectra : DataPage
	{
        public static string CaptionResName = "DPPointFullSpectra_Title";
        public static string IconResName = "FullSpectra";

        /// <summary>
        /// Maps an inspection id to the signal id the viewer gave its data; 0 is passed for
        /// inspections the viewer has not shown yet. Entries persist across reloads and are cleared
        /// only in FreeDataLoaded.
        /// </summary>
        private readonly Dictionary<System.Guid, int> m_SignalDictionary 
                       = new Dictionary<System.Guid, int>();

		/// <summary>
		/// Wrapper around the ActiveX viewer; its ActiveX stays null until the first
		/// UpdateSignalsInViewer call creates it.
		/// </summary>
		private readonly SignalViewerWorkerFS m_SVO = new SignalViewerWorkerFS();
		/// <summary>
		/// Set in LoadDataFrom and reset to null at the end of FreeDataLoaded; the CurrentUserProp
		/// and CurrentLastViewedInspection properties need it to be non-null.
		/// </summary>
		private SignalOrbitPoint m_PointLoaded = null;
		private AnalysisModeController m_AnalysisModeController;
        /// <summary>
        /// Read from application settings on load and written back on free, so the chosen order
        /// survives page reloads.
        /// </summary>
        private bool m_IsInspListSortOrderAscending;
        private bool m_NeedUpdate;                  // need update the signals view in graph
        private bool m_IsItemPrograSelecting;       // indicates, that currently item selecting done programmatically
	    /// <summary>
	    /// Cleared in FreeDataLoaded so the next load reapplies machine, point and user
	    /// configuration.
	    /// </summary>
	    private bool m_UserPropLoaded;              // indicates, that user prop sucessfully loaded into viewer

        private System.ComponentModel.IContainer components;
        private Splitter splitter;
        private ListView lstvInspections;
        private ColumnHeader colDate;
        private Panel panViewer;
        private ImageList imgIcons;
        private ContextMenuStrip cmnuInspections;
        private ToolStripMenuItem mnuCopyToClipboard;

        public DPPointFullSpectra()
        {
            InitializeComponent();
            // A width of -2 makes WinForms fit the column to its header, and as the last column it
            // fills the list's remaining width.
            lstvInspections.Columns[0].Width = -2;

            Command cmdCopy;
            // Binding the command to the menu item lets its Update handler drive the item's
            // enabled state and its Ctrl+C shortcut.
            m_PageCmdController.Commands.Add(cmdCopy = new Command("CopyToClipboard", 
                                                                   new Command.ExecuteHandler(CmdCopyToClipboard_Execute), 
                                                                   new Command.UpdateHandler(CmdCopyToClipboard_Update)));
            cmdCopy.CommandInstances.Add(mnuCopyToClipboard);
        }

        /// <summary>
        /// User properties of the viewer stored for the loaded point
        /// </summary>
        private byte[] CurrentUserProp
        {
            get 
            { 
                // Properties are stored per user-property node of the loaded point, so points that
                // share a node share viewer settings.
                return ModeWindow1DB.CurrentDBUserSettings.FullSpectraUserProps[m_PointLoaded.UserPropNodeId]; 
            }
            set 
            { 
                ModeWindow1DB.CurrentDBUserSettings.FullSpectraUserProps[m_PointLoaded.UserPropNodeId] = value; 
            }
        }

        /// <summary>
        /// Last viewed inspection for the machine of the loaded point
        /// </summary>
        private Guid CurrentLastViewedInspection
        {
            get
            {
                // Only element points store a last viewed inspection, keyed by machine;
                // out-of-route points read Guid.Empty, which matches no inspection, and writes for
                // them are dropped.
                if (m_PointLoaded.AsElementPoint != null)
                    return ModeWindow1DB.CurrentDBUserSettings.LastViewedInspection[m_PointLoaded.ParentMachine.Identifier];

                return Guid.Empty;
            }
            set
            {
                if (m_PointLoaded.AsElementPoint != null)
                    ModeWindow1DB.CurrentDBUserSettings.LastViewedInspection[m_PointLoaded.ParentMachine.Identifier] = value;
            }
        }

		/// <summary>
		///  It used to localize and load images
		/// </summary>
		protected override void LocalizeAndLoadImages()
		{
			Icon iconNormal = ResourceLoaderGra.GetIcon("FullSpectra");
			imgIcons.Images.Add("FullSpectra", iconNormal);
			Icon iconStopped = ResourceLoaderGra.GetIcon("MachineStopped");
			imgIcons.Images.Add("FullSpectra_Stopped", iconStopped);
			// Alarm and warning variants overlay an exclamation icon on the base icon at the base
			// size; the keys are the base key plus "_Alarm" or "_Warning", the same way
			// TryLoadInspectionsList builds item keys.
			imgIcons.Images.Add("FullSpectra_Alarm", IconTools.CombineIcons(new Icon[] { iconNormal, ResourceLoaderGra.GetIcon("ExclamationAlarm") },iconNormal.Size));
			imgIcons.Images.Add("FullSpectra_Warning", IconTools.CombineIcons(new Icon[] { iconNormal, ResourceLoaderGra.GetIcon("ExclamationWarning") },iconNormal.Size));
			imgIcons.Images.Add("FullSpectra_Stopped_Alarm", IconTools.CombineIcons(new Icon[] { iconStopped, ResourceLoaderGra.GetIcon("ExclamationAlarm") },iconStopped.Size));
			imgIcons.Images.Add("FullSpectra_Stopped_Warning", IconTools.CombineIcons(new Icon[] { iconStopped, ResourceLoaderGra.GetIcon("ExclamationWarning") },iconStopped.Size));

			lstvInspections.Columns[0].Text      = ResourceLoaderStr.GetString("DPPointSignals_DateTime");
			mnuCopyToClipboard.Text              = ResourceLoaderStr.GetString("DPPointFullSpectra_CopyToClipboardMenu");
			mnuCopyToClipboard.Image             = ResourceLoaderGra.GetBitmap("Copy_16x16");
		}

        /// <summary>
        /// Initializes page, loads data in controls
        /// </summary>
        /// <param name="dataObject">PointNode object</param>
        public override void LoadDataFrom(object dataObject)
        {
            // The point wrapper and controller must exist before the list is loaded, because
            // TryLoadInspectionsList queries through both.
            m_PointLoaded = new SignalOrbitPoint(dataObject as PointNode);
			m_AnalysisModeController = new AnalysisModeController(MainForm.CurConnectController);
            m_IsInspListSortOrderAscending = Settings.Default.InspectionList_IsSortOrderAscending;

            TryLoadInspectionsList();
            UpdateSignalsInViewer();
            // Selecting items while the list loads raises ItemSelectionChanged and sets
            // m_NeedUpdate; clearing it here stops the first idle event from reloading the data
            // just shown.
            m_NeedUpdate = false;

            // Both subscriptions are removed in FreeDataLoaded, so each load/free pair leaves no
            // handler behind.
            ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged += TimeIntervalChangedEventHandler;
            Application.Idle += ApplicationIdleEventHandler;
        }

        /// <summary>
        /// Rename the page title
        /// </summary>
        /// <param name="newName">New name</param>
        public override void ObjectRenamed(string newName)
        {   
			// not used
        }

        /// <summary>
        /// Free any resources loaded from database
        /// </summary>
        public override void FreeDataLoaded()
        {
            // A second call, or a call before any load, does nothing.
            if (m_PointLoaded == null) 
                return;

            ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged -= TimeIntervalChangedEventHandler;
            Application.Idle -= ApplicationIdleEventHandler;
            m_SignalDictionary.Clear();

			if (m_SVO.ActiveX != null) 
			{
                // Viewer state is saved before ClearData, and m_PointLoaded is still set here,
                // which the CurrentUserProp setter needs.
                m_SVO.SaveViewProp();

                byte[] userProp;
                m_SVO.SaveUserProp(out userProp);
                this.CurrentUserProp = userProp;
			    m_UserPropLoaded = false;

			    m_SVO.ClearData();
			}

            if (lstvInspections.SelectedItems.Count != 0) 
            {
                // Only the first selected item is remembered, so on the next load
                // TryLoadInspectionsList reselects just that one inspection.
                this.CurrentLastViewedInspection = (lstvInspections.SelectedItems[0].Tag as OrbitInspectionHandlerDO).InspectionId;
            }
           
	        // Dropping the tags releases the inspection objects the list items hold.
	        foreach (ListViewItem item in lstvInspections.Items)
	            item.Tag = null;

            Settings.Default.InspectionList_IsSortOrderAscending = m_IsInspListSortOrderAscending;
            // This must stay last: the property setters above read m_PointLoaded.
            m_PointLoaded = null;
        }

        /// <summary>
        /// Does the page do some operations before destroy, 
        /// for example stops timers, prevent objects from destroying 
        /// synchronously.
        /// SignalViewerWorkerBase.ActiveX destoying must be preffered 
        /// in these methods, otherwise Garbage collector can destroy this object at 
        /// any time, and in case of using DataPage.SendMessageToActiveX can produce 
        /// the exception and close application with bug report sending.
        /// </summary>
        public override void BeforeDestroy()
        {
			// The ActiveX is destroyed here rather than left to the garbage collector. The events
			// are detached only when the viewer was created, since they are attached together with
			// its creation.
			if (m_SVO.ActiveX != null)
			{
				m_SVO.DestroyActiveX();
				m_SVO.ActiveSignalChanged -= SvoActiveSignalChanged;
                m_SVO.SignalSortChanged   -= SvoSignalSortChanged;
			}

			base.BeforeDestroy();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        #region Event handlers
        /// <summary>
        ///  Click on the column
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstvInspections_ColumnClick(object sender, ColumnClickEventArgs e)
		{
		    // The list has a single column, so any header click just flips the current order.
		    SetListSorting(m_IsInspListSortOrderAscending 
                         ? SortOrder.Descending 
                         : SortOrder.Ascending);
		}

		/// <summary>
		///  Draw list columns
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void lstvInspections_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
		{
			// The list is owner-drawn, so headers must be drawn explicitly; DrawDefault hands that
			// to the system.
			e.DrawDefault = true;
		}

		/// <summary>
		///  Draw list item
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void lstvInspections_DrawItem(object sender, DrawListViewItemEventArgs e)
		{
			// Items are drawn with the viewer's active signal color, tying the list's look to the
			// viewer.
			ListViewTools.CustomDrawItem(sender, e, m_SVO.ActiveSignalColor);
		}

		/// <summary>
        /// Update SignalViewer when selection changes
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void lstvInspections_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
            // Selection changes made by code are ignored, so they never trigger a reload or the
            // limit check.
            if (m_IsItemPrograSelecting)
                return;

            // selecting more items than the viewer can show is not allowed
		    if (e.IsSelected && lstvInspections.SelectedItems.Count > DPPointSignals.SignalInViewerMaxCount)
		    {
		        m_IsItemPrograSelecting = true;
                e.Item.Selected = false;
                e.Item.Focused  = false;
		        m_IsItemPrograSelecting = false;

                return;
		    }
            
            // indicates that full spectra data needs to be loaded
            if (lstvInspections.SelectedItems.Count == 0)
                return;

            // The load itself happens in ApplicationIdleEventHandler, so several quick selection
            // changes cause one reload.
            m_NeedUpdate = true;
			// delayed in the Application.Idle because loading the signal data takes some time
		}

		private void lstvInspections_ItemDrag(object sender, ItemDragEventArgs e)
		{
			// Drag starts only for a left-button drag of a real list item, and only if a transfer
			// object is produced.
			if (e.Button != MouseButtons.Left)
				return; // not left button
			ListViewItem listItem = e.Item as ListViewItem;
			if (listItem == null)
				return; // no item selected

			OrbitTransferDO orbitTransferDO = MakeOrbitTransferDO(listItem);
			if (orbitTransferDO != null) 
				DoDragDrop(orbitTransferDO, DragDropEffects.Copy | DragDropEffects.Move);
		}

	    private void splitter_SplitterMoved(object sender, SplitterEventArgs e)
	    {
            // Refits the date column to the new list width after the splitter moves.
            lstvInspections.Columns[0].Width = -2;
	    }

        /// <summary>
        /// Update the inspection list when inspection interval changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TimeIntervalChangedEventHandler(object sender, System.EventArgs e)
        {
            // A new time interval can change which inspections and alarms fall in range, so the
            // whole list is rebuilt.
            TryLoadInspectionsList();
        }

        /// <summary>
        ///  Update signal data in the SignalViewer if active signal changed, 
        ///  perfrom the deferred full spectra loading
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ApplicationIdleEventHandler(object sender, System.EventArgs e)
        {
            // Runs on every idle event; the flag is cleared before loading, so a failing load is
            // not retried on every idle event.
            if (m_NeedUpdate && lstvInspections.SelectedItems.Count != 0) 
            {
                m_NeedUpdate = false;
                try 
                {
                    UpdateSignalsInViewer();
                } 
                catch (VDException exc) 
                {
                    MainForm.TreatVDException(exc);
                }
            }
            else if (lstvInspections.SelectedItems.Count == 0)
            {
                // If the user clears the selection, the focused item is selected again so the list
                // never stays empty; the guard keeps this from scheduling a reload.
                m_IsItemPrograSelecting = true;
                if (lstvInspections.FocusedItem != null)
                    lstvInspections.FocusedItem.Selected = true;
                m_IsItemPrograSelecting = false;
            }
        }

        private void SvoActiveSignalChanged(object sender, ActiveSignalChangedEventArgs e)
        {
            // Maps the viewer's active signal id back to its inspection through m_SignalDictionary
            // and focuses the first matching selected item.
            foreach (ListViewItem item in lstvInspections.SelectedItems)
            {
                OrbitInspectionHandlerDO orbitData = item.Tag as OrbitInspectionHandlerDO;

                if (m_SignalDictionary.ContainsKey(orbitData.InspectionId) && 
                    m_SignalDictionary[orbitData.InspectionId] == e.SignalId)
                {
                    item.Focused = true;
                    item.EnsureVisible();
                    break;
                }
            }
        }

        private void SvoSignalSortChanged(object sender, SignalSortChangedEventArgs e)
        {
            // The list shows only date/time, so it follows the viewer only when the viewer sorts
            // by date first.
            if (e.ByDateTimeFirstly)
                SetListSorting(e.DateTimeAscending ? SortOrder.Ascending : SortOrder.Descending);
        }
        #endregion

        /// <summary>
		/// Loading inspection list
		/// </summary>
		private bool TryLoadInspectionsList()
		{
			try 
			{
				// BeginUpdate stops repainting while items are rebuilt; the finally block ends it.
				lstvInspections.BeginUpdate();
				lstvInspections.Items.Clear();
                ListViewHeaderImages.SetHeaderSortImage(lstvInspections, 0, m_IsInspListSortOrderAscending);

                // Element points and out-of-route points use separate queries; the same choice is
                // made for signal data in UpdateSignalsInViewer.
                OrbitPointInspectionListDO inspectionList = (m_PointLoaded.AsElementPoint != null) 
					? m_AnalysisModeController.GetOrbitPointInspectionList (m_PointLoaded.ParentMachine.Identifier, m_PointLoaded.AsElementPoint.Identifier)
					: m_AnalysisModeController.GetOrbitORTPointInspectionList(m_PointLoaded.ParentMachine.Identifier, m_PointLoaded.AsOutRoutePoint.Identifier);

                // With no inspections, the message names the selected interval, or says no data
                // exists at all when the interval spans the machine's whole lifetime.
                if (inspectionList.InspectionHandlers.Count == 0)
                {
                    ShowHideMessageLabel(this, 
                          (ModeWindow1DB.CurrentDBUserSettings.TimeInterval.IntervalType == TimeIntervalForDataAnalysisTypes.AllMachineLifetime)
                        ? ResourceLoaderStr.GetString("MsgNoDataAtAll")
                        : string.Format(ResourceLoaderStr.GetString("MsgNoDataForInterval"), 
                              ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin.ToShortDateString(),
                              ModeWindow1DB.CurrentDBUserSettings.TimeInterval.End.ToShortDateString())); // indicate that no data to show

                    lstvInspections.EndUpdate();

                    return false;
                }

                Guid machineId = m_PointLoaded.ParentMachine.Identifier;
                Guid pointId   = m_PointLoaded.CommonPoint.Identifier;
                DateTime from;
                DateTime to;
                // Alarm statuses are limited to the current interval only when the interval is set
                // to apply to alarms; otherwise the full DateTime range is queried.
                if (ModeWindow1DB.CurrentDBUserSettings.TimeInterval.UseForAlarmsDisplay)
                {
                    from = ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin; // the method expect inspections time (not alarm time)
                    to   =  ModeWindow1DB.CurrentDBUserSettings.TimeInterval.End;
                }
                else // all alarms
                {
                    from = System.DateTime.MinValue;
                    to   = System.DateTime.MaxValue;    // the method expect inspections time (not alarm time)
                }
                Dictionary<Guid, EventStatusTypes> alarmStatuses = m_AnalysisModeController.GetOrbitAlarms(machineId, pointId, from, to);

                foreach (OrbitInspectionHandlerDO fs in inspectionList.InspectionHandlers) 
                {
                    // In ascending mode each item is inserted at the top, which reverses the
                    // incoming order; handlers h1, h2, h3 show as h3, h2, h1. In descending mode
                    // they are appended in the given order.
                    int itemPos = (m_IsInspListSortOrderAscending) ? 0 : lstvInspections.Items.Count; // insert at the beginning list or at the end
                    string inspTime = CommonRoutines.DateTimeToString(fs.InspectionTime);

                    ListViewItem item = lstvInspections.Items.Insert(itemPos, inspTime);
                    item.Tag = fs;

                    // Selecting the remembered inspection raises ItemSelectionChanged, which sets
                    // m_NeedUpdate.
                    if (this.CurrentLastViewedInspection == fs.InspectionId)
                    {
                        item.Selected = true;
                        item.Focused = true;
                    }

		            // Inspections without data get an empty key and so no icon.
		            item.ImageKey = "";
                    if (fs.IsHaveData)
                    {
                        if (fs.MachineRegime == MachineRegimeTypes.Stopped)
                        {
                            item.ImageKey = "FullSpectra_Stopped";
        			    }
                        else
                        {
                            item.ImageKey = "FullSpectra";
        			    }

                        // The status suffix extends the base key; a stopped machine with an Alarm
                        // or Dangerous status gives "FullSpectra_Stopped_Alarm". Other statuses
                        // keep the base icon.
                        if (alarmStatuses.ContainsKey (fs.InspectionId)) // there is status for theese data
                        {
                            EventStatusTypes st = alarmStatuses[fs.InspectionId];
                            switch (st)
                            {
                                case EventStatusTypes.Alarm:
                                case EventStatusTypes.Dangerous:
                                    item.ImageKey += "_Alarm";
                                    break;
                                case EventStatusTypes.Attention:
                                case EventStatusTypes.Warning:
                                    item.ImageKey += "_Warning"; // warning
                                    break;
                            }
                        }
                    }
                }

				ShowHideMessageLabel(this, ""); // clean message

                lstvInspections.Columns[0].Width = -2;

                // When no remembered inspection matched, the top item is selected, so
                // SelectedItems[0] below always has an item.
                if (lstvInspections.SelectedItems.Count == 0)
                {
                    lstvInspections.Items[0].Selected = true;
                    lstvInspections.Items[0].Focused = true;
                }
                lstvInspections.SelectedItems[0].EnsureVisible();
            } 
            catch (VDException exc)
            {
                // Database errors are reported and the method returns false; the list may then be
                // partly filled.
                MainForm.TreatVDException(exc);
				return false;
            }            
            finally 
            {
				// The guard keeps EndUpdate from running on a list already disposed while the page
				// closes.
				if (lstvInspections != null && !lstvInspections.IsDisposed)
				{
					lstvInspections.EndUpdate();
				}
            }
			
			return true;
        }

        private void SetListSorting(SortOrder sortOrder)
        {
            // Returns early when the order already matches, so an order reported by the viewer
            // that the list already has causes no resort and is not pushed back to the viewer.
            if (m_IsInspListSortOrderAscending == (sortOrder == SortOrder.Ascending))
                return;

            m_IsInspListSortOrderAscending = sortOrder == SortOrder.Ascending;

            try
            {
                // Resorting can change item selection states; the flag keeps those changes from
                // marking the viewer for reload.
                m_IsItemPrograSelecting = true;
                ListViewTools.QuickChangeSort(lstvInspections, m_IsInspListSortOrderAscending);
            }
            finally
            {
                m_IsItemPrograSelecting = false;
            }

            // The viewer exists only after its first load; before that, UpdateSignalsInViewer
            // applies the stored order when it creates it.
            if (m_SVO.ActiveX != null)
                m_SVO.SetSignalListOrder(m_IsInspListSortOrderAscending);
        }

		/// <summary>
        /// Update the signal data in viewer
		/// </summary>
		private void UpdateSignalsInViewer()
		{
			// The viewer is created on first use and its events are subscribed only here, so they
			// are attached once for the life of the ActiveX.
			if (m_SVO.ActiveX == null)
			{
                panViewer.BackColor = SystemColors.Control;
                m_SVO.CreateActiveX(panViewer);
			    m_SVO.SetupGUI();
                m_SVO.SetSoUAndRefLev(RefTable.UnitsTables.GetCurrentNotation());
			    m_SVO.SetSignalListOrder(m_IsInspListSortOrderAscending);

			    m_SVO.ActiveSignalChanged += SvoActiveSignalChanged;
                m_SVO.SignalSortChanged   += SvoSignalSortChanged;
			}
		    
            // Configuration and user properties are applied once per loaded point; later calls
            // only refresh signal data.
            if (!m_UserPropLoaded)
            {
                m_SVO.LoadMachineConfiguration(m_PointLoaded.ParentMachine);
                m_SVO.LoadPointConfiguration(m_PointLoaded.CommonPoint);
                m_SVO.LoadUserProp(this.CurrentUserProp);
                m_SVO.SetViewUnitType(103);
                m_SVO.LoadDefaultFourierProps(m_PointLoaded.CommonPoint.ModelPoint.Channels[1]);

                m_UserPropLoaded = true;
                m_SVO.LoadViewProp();
            }

			// set as wait cursor, in case of more than one signal selected
			if (lstvInspections.SelectedItems.Count > 1) 
				MainForm.UseWaitCursorForLongOperation();

            // Inspections without data are skipped, so the request can be smaller than the
            // selection or empty.
            List<Guid> inspIds = new List<Guid>(lstvInspections.SelectedItems.Count);
		    foreach (ListViewItem item in lstvInspections.SelectedItems)
		    {
		        OrbitInspectionHandlerDO orbitData = item.Tag as OrbitInspectionHandlerDO;

                if (orbitData.IsHaveData)
                    inspIds.Add(orbitData.InspectionId);
		    }
            
	        List <OrbitPointDataDO> data = (m_PointLoaded.AsElementPoint != null) 
                  ? m_AnalysisModeController.GetOrbitPointData(inspIds, m_PointLoaded.CommonPoint.Identifier)
                  : m_AnalysisModeController.GetOrbitORTPointData(inspIds, m_PointLoaded.CommonPoint.Identifier);

            ChannelNode commonChannel = m_PointLoaded.CommonPoint.ModelPoint.Channels[1];

            // Each data object is paired with the signal id it had before, or 0 if new.
            // RefreshSignals gets the dictionary by ref and returns the ids the viewer uses.
            var dictionary = new Dictionary<OrbitPointDataDO, int>(data.Count);

            // collect active signalIds
            for (int i = 0; i < data.Count; i++)
            {
                OrbitPointDataDO orbitData = data[i];
                Guid inspId = orbitData.OrbitData[commonChannel.Identifier].InspectionHandler.InspectionId;
                dictionary.Add(orbitData, m_SignalDictionary.ContainsKey(inspId) 
                        ? m_SignalDictionary[inspId] : 0);                      // id = 0 - not active signal
            }

            // The same channel index as commonChannel is passed, so keys read back below match
            // those used when building the dictionary.
            m_SVO.RefreshSignals(m_PointLoaded.CommonPoint.ModelPoint.Channels[1], ref dictionary);

            // store active signalIds
            foreach (var pair in dictionary)
            {
                // The returned ids are stored by inspection id, which lets the next refresh reuse
                // them and SvoActiveSignalChanged find the matching list item.
                Guid inspId = pair.Key.OrbitData[commonChannel.Identifier].InspectionHandler.InspectionId;
                m_SignalDictionary[inspId] = pair.Value;
            }
           
			// clean message and re-show
			ShowHideMessageLabel(panViewer, ""); 
		}

	    /// <summary>
	    /// Returns null, so ItemDrag never starts a drag-drop operation.
	    /// </summary>
	    private OrbitTransferDO MakeOrbitTransferDO(ListViewItem item)
		{
            return null;
        }

		/// <summary>
		///  Copy Selected signals to clipboard
		/// </summary>
		/// <param name="cmd"></param>
		private void CmdCopyToClipboard_Execute(Command cmd)
		{
        }

		/// <summary>
		///  Updates CopyToClipboard command
		/// </summary>
		/// <param name="cmd"></param>
		private void CmdCopyToClipboard_Update(Command cmd)
		{
			// The command is kept disabled, so the bound menu item and its Ctrl+C shortcut stay
			// inactive.
			cmd.Enabled = false;
		}

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitter = new System.Windows.Forms.Splitter();
            this.lstvInspections = new System.Windows.Forms.ListView();
            this.colDate = new System.Windows.Forms.ColumnHeader();
            this.cmnuInspections = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuCopyToClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.imgIcons = new System.Windows.Forms.ImageList(this.components);
            this.panViewer = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.cmnuInspections.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitter
            // 
            this.splitter.Location = new System.Drawing.Point(150, 0);
            this.splitter.MinExtra = 200;
            this.splitter.MinSize = 70;
            this.splitter.Name = "splitter";
            this.splitter.Size = new System.Drawing.Size(3, 500);
            this.splitter.TabIndex = 9;
            this.splitter.TabStop = false;
            this.splitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter_SplitterMoved);
            // 
            // lstvInspections
            // 
            this.lstvInspections.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colDate});
            this.lstvInspections.ContextMenuStrip = this.cmnuInspections;
            this.lstvInspections.Dock = System.Windows.Forms.DockStyle.Left;
            this.lstvInspections.FullRowSelect = true;
            this.lstvInspections.HideSelection = false;
            this.lstvInspections.LabelWrap = false;
            this.lstvInspections.Location = new System.Drawing.Point(0, 0);
            this.lstvInspections.Name = "lstvInspections";
            this.lstvInspections.OwnerDraw = true;
            this.lstvInspections.Size = new System.Drawing.Size(150, 500);
            this.lstvInspections.SmallImageList = this.imgIcons;
            this.lstvInspections.TabIndex = 0;
            this.lstvInspections.UseCompatibleStateImageBehavior = false;
            this.lstvInspections.View = System.Windows.Forms.View.Details;
            this.lstvInspections.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.lstvInspections_DrawColumnHeader);
            this.lstvInspections.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.lstvInspections_DrawItem);
            this.lstvInspections.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lstvInspections_ColumnClick);
            this.lstvInspections.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lstvInspections_ItemSelectionChanged);
            this.lstvInspections.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.lstvInspections_ItemDrag);
            // 
            // colDate
            // 
            this.colDate.Text = "Дата/Время";
            this.colDate.Width = 91;
            // 
            // cmnuInspections
            // 
            this.cmnuInspections.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuCopyToClipboard});
            this.cmnuInspections.Name = "cmnuEditing";
            this.cmnuInspections.ShowItemToolTips = false;
            this.cmnuInspections.Size = new System.Drawing.Size(237, 26);
            // 
            // mnuCopyToClipboard
            // 
            this.mnuCopyToClipboard.Name = "mnuCopyToClipboard";
            this.mnuCopyToClipboard.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.mnuCopyToClipboard.ShowShortcutKeys = false;
            this.mnuCopyToClipboard.Size = new System.Drawing.Size(236, 22);
            this.mnuCopyToClipboard.Text = "Копировать выделенную орбиту";
            // 
            // imgIcons
            // 
            this.imgIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imgIcons.ImageSize = new System.Drawing.Size(16, 16);
            this.imgIcons.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // panViewer
            // 
            this.panViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panViewer.Location = new System.Drawing.Point(153, 0);
            this.panViewer.Name = "panViewer";
            this.panViewer.Size = new System.Drawing.Size(347, 500);
            this.panViewer.TabIndex = 11;
            // 
            // DPPointFullSpectra
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panViewer);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.lstvInspections);
            this.Name = "DPPointFullSpectra";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.cmnuInspections.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
	}
}
