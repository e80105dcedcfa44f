/*
 * Shows, for one loaded point, a list of long-signal inspections beside channel tabs whose panel
 * hosts an ActiveX signal viewer driven by m_LSVO. LoadDataFrom builds the point and controller,
 * fills the inspection list, loads alarms and tab pages, then subscribes to Application.Idle and
 * to time-interval changes; FreeDataLoaded removes those subscriptions and saves state. A
 * selection change only sets m_NeedUpdate, and the idle handler then sends the selected
 * inspections' data for the current channel to the viewer through UpdateSignalsInViewer. Switching
 * tabs saves and reloads viewer user properties per point, and m_SignalDictionary carries the
 * viewer's per-signal integers from one refresh to the next. BeforeDestroy destroys the ActiveX
 * viewer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.Drawing;
using System.Runtime.InteropServices;

using Zenledor.AstdGUITools;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.VDEAppControllers;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;
using Zenledor.VDEaxSVO;

namespace Zenledor.VDE
{
	internal partial class DPLongSignals : DataPage
	{
		/// <summary>
		/// Maps a measurement DataId to the integer the viewer handed back for it in
		/// RefreshSignals; the value is passed in again on the next refresh. Entries are removed
		/// when their data is deleted, and all are cleared in FreeDataLoaded.
		/// </summary>
		readonly Dictionary<Guid, int> m_SignalDictionary = new Dictionary<Guid, int>();
		
		public static string CaptionResName = "DPPointMachineLongSignals_Title";
		public static string IconResName = "LongSignal";
		/// <summary>
		/// Limits user selection in the list: lstvSignals_ItemSelectionChanged deselects any item
		/// that would push the selected count above this value.
		/// </summary>
		public static ushort SignalInViewerMaxCount = 10;
		
		/// <summary>
		/// Null when no point is loaded; CurrentLSvoUserProp and FreeDataLoaded check it.
		/// </summary>
		SignalOrbitPoint m_PointLoaded;
		
		AnalysisModeController m_AnalysisModeController;
		
		/// <summary>
		/// When true, each inspection is inserted at index 0, so the list ends up in the reverse of
		/// the controller's order; when false, inspections are appended in that order.
		/// </summary>
		bool m_IsInspListSortOrderAscending;
		/// <summary>
		/// Set by selection changes and after a deletion, and consumed by
		/// ApplicationIdleEventHandler, which refreshes the viewer once per idle.
		/// </summary>
		bool m_NeedUpdate;
		/// <summary>
		/// Raised around selection changes made by code so that lstvSignals_ItemSelectionChanged
		/// ignores the events they fire.
		/// </summary>
		bool m_IsItemPrograSelecting;
		PointAlarmsDO m_PointAlarms;
		/// <summary>
		/// Created on the first shown tab by InitializeViewer and set back to null by
		/// FinalizeViewer.
		/// </summary>
		SignalViewerWorkerLong m_LSVO;
		
		// ignoring ContextMenu mouse input that is not invoked by mouse right button click
		bool m_IsCmnuInvokedByMouse;
		
		
		public DPLongSignals()
		{
			InitializeComponent();
			// Width -2 sizes the only column to fill the list view's width.
			lstvSignals.Columns[0].Width = -2;
			
			Command cmd;
			// Each command pairs an execute handler with an update handler that sets cmd.Enabled;
			// the context-menu item is attached as an instance of the command.
			m_PageCmdController.Commands.Add(cmd = new Command
			                                 ("EditMeasComment",
			                                  CmdEditMeasComment_Execute,
			                                  CmdEditMeasComment_Update));
			cmd.CommandInstances.Add(mnuEditMeasComment);
			
			m_PageCmdController.Commands.Add(cmd = new Command
			                                 ("DeleteMeasData",
			                                  CmdDeleteMeasData_Execute,
			                                  CmdDeleteMeasData_Update));
			cmd.CommandInstances.Add(mnuDeleteMeasData);
		}

		#region private methods

		/// <summary>
		/// Viewer settings bytes kept in the user DB settings and keyed by the loaded point's
		/// UserPropNodeId. With no point loaded, reads give null and writes are ignored.
		/// </summary>
		byte[] CurrentLSvoUserProp
		{
			get
			{
				if (m_PointLoaded == null)
					return null;
				return ModeWindow1DB.CurrentDBUserSettings.LSVOUserProps[m_PointLoaded.UserPropNodeId];
			}
			set
			{
				if (m_PointLoaded == null)
					return;
				ModeWindow1DB.CurrentDBUserSettings.LSVOUserProps[m_PointLoaded.UserPropNodeId] = value;
			}
		}
		
		void LoadViewerUserProp()
		{
			if (m_LSVO == null)
				return;
			m_LSVO.LoadUserProp(CurrentLSvoUserProp);
			m_LSVO.LoadViewProp();
		}
		
		void SaveViewerUserProp()
		{
			if (m_LSVO == null)
				return;
			byte[] userProp;
			// The bytes are stored under the current point's key, so this must run before
			// m_PointLoaded changes; FreeDataLoaded and ObjectRenamed call it first for that
			// reason.
			m_LSVO.SaveUserProp(out userProp);
			CurrentLSvoUserProp = userProp;
			m_LSVO.SaveViewProp();
		}
		
		/// <summary>
		/// Repeated calls do nothing once the viewer exists. A new viewer is hosted in panViewer
		/// and gets the current unit notation and sort order.
		/// </summary>
		void InitializeViewer()
		{
			if (m_LSVO != null)
				return;
			m_LSVO = new SignalViewerWorkerLong();
			m_LSVO.CreateActiveX(pointChannelTabs.panViewer);
			m_LSVO.SetupGUI();
			m_LSVO.SetSoUAndRefLev(RefTable.UnitsTables.GetCurrentNotation());
			m_LSVO.SetSignalListOrder(m_IsInspListSortOrderAscending);
		}
		
		void FinalizeViewer()
		{
			if (m_LSVO == null)
				return;
			// After this, the next TabPageShown creates a fresh viewer through InitializeViewer.
			m_LSVO.DestroyActiveX();
			m_LSVO = null;
		}

		/// <summary>
		/// Updates channel zyto graphs with new values or just changes visibility
		/// of existing graphs.
		/// </summary>
		/// <remarks>
		/// Thows exception
		/// </remarks>
		void UpdateSignalsInViewer()
		{
			// Expects m_LSVO to be non-null and returns without change when its ActiveX control is
			// absent.
			if (m_LSVO.ActiveX == null)
				return;
			
			PointChannelTabs.ChannelTabData selectedTab = pointChannelTabs.CurrentTabData;
			if (selectedTab == null)
				return;
			
			MainForm.UseWaitCursorForLongOperation();
			
			Guid channelId = selectedTab.СhannelId;
			// Collects DataIds only for selected inspections that have data on the current
			// channel, so the list can be shorter than the selection.
			var dataIds = new List<Guid>(lstvSignals.SelectedItems.Count);
			foreach (ListViewItem item in lstvSignals.SelectedItems)
			{
				ChannelDataHandlerDO dataHandler = GetDataHandlerForCurChannel(item);
				if (dataHandler != null)
					dataIds.Add(dataHandler.DataId);
			}
			
			SignalChannelDataDO[] signals = m_AnalysisModeController.GetLongSignalChannelDatas(dataIds.ToArray());
			
			// Create dictionary for refreshing signals
			var signalDictionary = new Dictionary<SignalChannelDataDO, int>(signals.Length);
			for (int i = 0; i < signals.Length; ++i)
			{
				SignalChannelDataDO sig = signals[i];
				// Known ids reuse their stored integer and new ones start at 0. Example: A stored
				// 3 earlier and B is new, so the viewer receives {A:3, B:0}.
				signalDictionary.Add (sig, m_SignalDictionary.ContainsKey(sig.DataId) ? m_SignalDictionary[sig.DataId] : 0);
			}
			
			// The viewer gets the model channel for the selected tab, and ref lets it hand back
			// updated integers, which the loop below writes into m_SignalDictionary.
			m_LSVO.RefreshSignals(m_PointLoaded.CommonPoint.ModelPoint.Channels[channelId], ref signalDictionary);
			foreach (KeyValuePair<SignalChannelDataDO, int> pair in signalDictionary)
				m_SignalDictionary[pair.Key.DataId] = pair.Value;
			
			
			// An empty text clears any message shown over the viewer panel, such as a COM error
			// from TabPageShown.
			ShowHideMessageLabel(pointChannelTabs.panViewer, "");
		}
		
		
		/// <summary>
		/// Loads list of all inspections for the point
		/// </summary>
		/// <returns>
		/// Return <code>true</code> if no excepton occured otherwise <code>false</code> is returned
		/// </returns>
		bool TryLoadInspectionsList()
		{
			try
			{
				// Repainting is suspended while the list is rebuilt; the finally block calls
				// EndUpdate even when an exception is thrown.
				lstvSignals.BeginUpdate();
				
				lstvSignals.Items.Clear();
				
				ListViewHeaderImages.SetHeaderSortImage(lstvSignals, 0, m_IsInspListSortOrderAscending);
				
				// The point is viewed either as an element point or as a long-signal point, and
				// the identifier comes from whichever view is set.
				Guid pointId = (m_PointLoaded.AsElementPoint != null)
					? m_PointLoaded.AsElementPoint.Identifier
					: m_PointLoaded.AsLongSignalPoint.Identifier;
				SignalPointInspectionListDO inspectionsList =
					m_AnalysisModeController.GetLongSignalElementPointInspectionList(m_PointLoaded.ParentMachine.Identifier, pointId);
				// With no inspections, the no-data message is shown and false is returned, so
				// callers skip loading alarms and tab pages.
				if (inspectionsList.InspectionHandlers.Count == 0 && m_PointLoaded != null)
				{
					ShowNoDataMessage();
					lstvSignals.EndUpdate();
					return false;
				}

				int i = 0;
				foreach (SignalInspectionHandlerDO inspHanlderDO in inspectionsList.InspectionHandlers)
				{
					// Example: handlers h1, h2, h3 in that order give h3, h2, h1 when ascending
					// and h1, h2, h3 when descending.
					int idx = m_IsInspListSortOrderAscending ? 0 : lstvSignals.Items.Count;
					
					string dateTime = CommonRoutines.DateTimeToString(inspHanlderDO.InspectionTime);
					ListViewItem item = lstvSignals.Items.Insert(idx, dateTime, "LongSignal");
					item.Tag = inspHanlderDO;
					
					// The first handler gets selected and focused; in ascending mode it ends up as
					// the bottom item.
					if (i++ == 0)
					{
						item.Selected = true;
						item.Focused = true;
					}						
				}
				
				ShowHideMessageLabel(this, "");
				lstvSignals.Columns[0].Width = -2;

				if (m_LSVO != null && m_LSVO.ActiveX != null)
					m_LSVO.SetSignalListOrder(m_IsInspListSortOrderAscending);

				// The list is non-empty here because the empty case returned earlier, so item 0
				// can serve as the fallback selection before scrolling to the first selected item.
				if (lstvSignals.SelectedItems.Count == 0)
				{
					lstvSignals.Items[0].Selected = true;
					lstvSignals.Items[0].Focused = true;
				}
				lstvSignals.SelectedItems[0].EnsureVisible();
			}
			catch (VDException vdx)
			{
				// A VDException is reported through MainForm and yields false; other exceptions
				// propagate after the finally block runs.
				MainForm.TreatVDException(vdx);
				return false;
			}
			finally
			{
				if (lstvSignals != null && !lstvSignals.IsDisposed)
					lstvSignals.EndUpdate();
			}
			return true;
		}
		
		void ShowNoDataMessage()
		{
			TimeIntervalForDataAnalysis timeInterval = ModeWindow1DB.CurrentDBUserSettings.TimeInterval;
			// An Undefined interval means no date filter, so the general message is used;
			// otherwise the message is formatted with the interval's begin and end short dates.
			string msg = (timeInterval.IntervalType == TimeIntervalForDataAnalysisTypes.Undefined)
				? ResourceLoaderStr.GetString("MsgNoDataAtAll")
				: string.Format(ResourceLoaderStr.GetString("MsgNoDataForInterval"),
				                 timeInterval.Begin.ToShortDateString(), timeInterval.End.ToShortDateString());
			ShowHideMessageLabel(this, msg);
		}
		
		void LoadPointAlarms()
		{
			Guid machineId = m_PointLoaded.ParentMachine.Identifier;
			Guid pointId = m_PointLoaded.CommonPoint.Identifier;
			DateTime begin, end;
			// When the interval is not used for alarms, alarms are requested over the whole range
			// from DateTime.MinValue to DateTime.MaxValue.
			if (ModeWindow1DB.CurrentDBUserSettings.TimeInterval.UseForAlarmsDisplay)
			{
				begin = ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin;
				end = ModeWindow1DB.CurrentDBUserSettings.TimeInterval.End;
			}
			else
			{
				begin = DateTime.MinValue;
				end = DateTime.MaxValue;
			}
			// The stored alarms feed both the channel tab icons and the list item icons.
			m_PointAlarms = m_AnalysisModeController.GetPointAlarms(machineId, pointId, begin, end);
		}
		
		/// <summary>
		/// Updates exclamation on icons of channels
		/// having measurements with alarms
		/// </summary>
		void RefreshChannelsTabsIcons()
		{
			pointChannelTabs.DisplayAlarmIcon(m_PointAlarms);
		}

		/// <summary>
		/// Updates exclamation on icons of signalss
		/// having measurements with alarms. Updates also <code>ToolTipText</code>
		/// property for items having measurement comments
		/// </summary>
		void RefreshInspectionsListForCurChannel()
		{
			// For each item, the tooltip is cleared and the icon is blanked when the item has no
			// data on the current channel. Otherwise the item gets the plain icon, which a status
			// in ChannelEventAlarm for this channel and inspection can override.
			for (int i = 0; i < lstvSignals.Items.Count; i++)
			{
				ListViewItem item = lstvSignals.Items[i];
				item.ToolTipText = "";
				
				ChannelDataHandlerDO curChDataHandlerDO = GetDataHandlerForCurChannel(item);
				if (curChDataHandlerDO == null)
				{
					item.ImageKey = "";
					continue;
				}
				
				item.ImageKey = "LongSignal";

				Guid channelId = pointChannelTabs.CurrentTabData.СhannelId;
				Guid inspId = Guid.Empty;
				if (item.Tag is SignalInspectionHandlerDO)
					inspId = (item.Tag as SignalInspectionHandlerDO).InspectionId;
				
				if (m_PointAlarms.ChannelEventAlarm.ContainsKey(channelId) &&
				    m_PointAlarms.ChannelEventAlarm[channelId].ContainsKey(inspId))
				{
					// Active and inactive statuses map to the same overlay. Any other status keeps
					// the plain icon. These keys are the ones added in LocalizeAndLoadImages.
					switch(m_PointAlarms.ChannelEventAlarm[channelId][inspId])
					{
						case EventStatusTypes.AlarmInactive:
						case EventStatusTypes.AlarmActive:
							item.ImageKey = "LongSignal_ExclamationAlarm";
							break;
						case EventStatusTypes.WarningInactive:
						case EventStatusTypes.WarningActive:
							item.ImageKey = "LongSignal_ExclamationWarning";
							break;
						default: item.ImageKey = "LongSignal";
							break;
					}
				}
				
				// Example tooltip: the item's date text, a colon, a newline and then the comment;
				// it is set only when the comment is non-empty.
				if (!string.IsNullOrEmpty(curChDataHandlerDO.Comments))
					item.ToolTipText = item.Text + ":\n" + curChDataHandlerDO.Comments;
			}
			
			// The list is owner-drawn, so Refresh repaints it with the new icons and tooltip
			// markers.
			lstvSignals.Refresh();
		}
		
		/// <summary>
		/// Returns null when no tab is current, the Tag is not an inspection, or the inspection has
		/// no data on the tab's channel. The command update handlers use null to disable commands.
		/// </summary>
		ChannelDataHandlerDO GetDataHandlerForCurChannel(ListViewItem item)
		{
			if (pointChannelTabs.CurrentTabData == null)
				return null;
			
			Guid channelId = pointChannelTabs.CurrentTabData.СhannelId;
			SignalInspectionHandlerDO inspection = item.Tag as SignalInspectionHandlerDO;
			if (inspection == null)
				return null;
			
			ChannelDataHandlerDO handler;
			if (inspection.ChannelsData.TryGetValue(channelId, out handler))
				return handler;
			else
				return null;
		}
		
		void SetSignalsSorting(SortOrder sortOrder)
		{
			// Does nothing when the requested order matches the current one.
			if (m_IsInspListSortOrderAscending == (sortOrder == SortOrder.Ascending))
				return;
			
			m_IsInspListSortOrderAscending = (sortOrder == SortOrder.Ascending);
			
			try
			{
				// Re-sorting can fire selection events; the flag makes the selection handler
				// ignore them, and finally resets it even if sorting throws.
				m_IsItemPrograSelecting = true;
				ListViewTools.QuickChangeSort(lstvSignals, m_IsInspListSortOrderAscending);
			}
			finally
			{
				m_IsItemPrograSelecting = false;
			}
			
			if (m_LSVO != null && m_LSVO.ActiveX != null)
				m_LSVO.SetSignalListOrder(m_IsInspListSortOrderAscending);
		}
		
		/// <summary>
		/// Only updates local state; the caller deletes the data on the server first. Example: an
		/// inspection with data on channels X and Y loses only X, so its item stays and shows a
		/// blank icon on X's tab.
		/// </summary>
		void RemoveMeasDataForCurChannel(ListViewItem item)
		{
			if (pointChannelTabs.CurrentTabData == null)
				return;
			
			Guid channelId = pointChannelTabs.CurrentTabData.СhannelId;
			SignalInspectionHandlerDO inspection = item.Tag as SignalInspectionHandlerDO;
			if (inspection == null)
				return;
			
			ChannelDataHandlerDO handler;
			if (!inspection.ChannelsData.TryGetValue(channelId, out handler))
				return;
			
			inspection.ChannelsData.Remove(channelId);
			if (m_SignalDictionary.ContainsKey(handler.DataId))
				m_SignalDictionary.Remove(handler.DataId);
			
			if (inspection.ChannelsData.Count == 0)
				lstvSignals.Items.Remove(item);
			// An empty list shows the same no-data message as an empty load.
			if (lstvSignals.Items.Count == 0)
				ShowNoDataMessage();
		}
        #endregion


        #region events handling
		void lstvSignals_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			// Each header click toggles between ascending and descending.
			if (m_IsInspListSortOrderAscending)
				SetSignalsSorting(SortOrder.Descending);
			else
				SetSignalsSorting(SortOrder.Ascending);
		}
		
		void lstvSignals_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			if (m_IsItemPrograSelecting)
				return;
			
			// Example: with 10 items selected, selecting an 11th gives a count of 11, so that item
			// is deselected; the flag keeps the resulting event from being handled.
			if (e.IsSelected && (lstvSignals.SelectedItems.Count > DPLongSignals.SignalInViewerMaxCount))
			{
				m_IsItemPrograSelecting = true;
				e.Item.Selected = false;
				e.Item.Focused = false;
				m_IsItemPrograSelecting = false;
				return;
			}
			
			//update on idle, so user would be able to select several items of signal
			//list before update 
			if (lstvSignals.SelectedItems.Count > 0)
				m_NeedUpdate = true;
		}
		
		void lstvSignals_DrawItem(object sender, DrawListViewItemEventArgs e)
		{
			// Items are drawn with the viewer's ActiveSignalColor, or red before the viewer
			// exists; a marker is added on items that have a tooltip.
			ListViewTools.CustomDrawItem(sender, e,
			                             m_LSVO != null ? m_LSVO.ActiveSignalColor : Color.Red);
			ListViewTools.DrawItemToolTipMarker(e);
		}
		void lstvSignals_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
		{
			// Only items are custom drawn; the system draws the headers.
			e.DrawDefault = true;
		}
		
		void splitter_SplitterMoved(object sender, SplitterEventArgs e)
		{
			// Refits the column after the list width changes.
			lstvSignals.Columns[0].Width = -2;
		}
		
		// saves user properties of the Viewer
		void pointChannelTabs_TabPageHiding(object sender, PointChannelTabs.ChannelTabEventArgs e)
		{
			SaveViewerUserProp();
		}
		
		void pointChannelTabs_TabPageShown(object sender, PointChannelTabs.ChannelTabEventArgs e)
		{
			// Null TabData means no channel to show.
			if (e.TabData == null)
				return;
			
			try
			{
				// Icons and tooltips depend on the newly current channel, so they are refreshed
				// first.
				RefreshInspectionsListForCurChannel();
				
				if (m_LSVO == null)
					InitializeViewer();
				
				// Configurations are reloaded only when their LocalGuid differs from the last one
				// loaded; FreeDataLoaded and ObjectRenamed reset these guids to force a reload.
				if (m_LSVO.MachineConfigurationLoadedLocalGuid != m_PointLoaded.ParentMachine.LocalGuid)
					m_LSVO.LoadMachineConfiguration(m_PointLoaded.ParentMachine);
				
				if (m_LSVO.PointConfigurationLoadedLocalGuid != m_PointLoaded.CommonPoint.LocalGuid)
					m_LSVO.LoadPointConfiguration(m_PointLoaded.CommonPoint);
				
				LoadViewerUserProp();

				m_LSVO.ActiveX.Update();
				
				UpdateSignalsInViewer();
				// The viewer was just refreshed, so any pending idle update is dropped.
				m_NeedUpdate = false;
			}
			catch (COMException cex)
			{
				// A COM failure is shown as text over the viewer panel rather than reported
				// through MainForm.
				ShowHideMessageLabel(pointChannelTabs.panViewer, cex.Message);
			}
			catch(VDException vdx)
			{
				MainForm.TreatVDException(vdx);
			}
		}
		
		void cmnuSignals_Opening(object sender, CancelEventArgs e)
		{
			// When the menu opens without a right click (from the keyboard, for example) and an
			// item is selected, the menu is shown at the first selected item, 16 px in from its
			// left edge and 2 px above its bottom. The flag is then reset, so each opening counts
			// as non-mouse unless MouseClick sets it again.
			if ((lstvSignals.SelectedItems.Count != 0) && !m_IsCmnuInvokedByMouse)
			{
				Rectangle itemRect = lstvSignals.SelectedItems[0].Bounds;
				cmnuSignals.Show(lstvSignals, new Point(itemRect.Left + 16, itemRect.Bottom - 2));
			}
			
			m_IsCmnuInvokedByMouse = false;
		}
		
		void lstvSignals_MouseClick(object sender, MouseEventArgs e)
		{
			// Set on each click, before the menu's Opening event.
			m_IsCmnuInvokedByMouse = (e.Button == MouseButtons.Right);
		}
		#endregion

		void TimeIntervalChangedEventHandler(object sender, EventArgs e)
		{
			MainForm.UseWaitCursorForLongOperation();
			// Alarms, tab pages and tab icons are reloaded only when the reloaded list is
			// non-empty.
			if (TryLoadInspectionsList())
			{
				LoadPointAlarms();
				pointChannelTabs.RenewTabPages(m_PointLoaded.CommonPoint);
				RefreshChannelsTabsIcons();
			}
		}
		
		/// <summary>
		/// Runs on every idle while data is loaded. The pending flag is cleared before updating, so
		/// an update that throws is not retried on each idle. With nothing selected, the focused
		/// item is reselected under the flag so the selection handler ignores it.
		/// </summary>
		void ApplicationIdleEventHandler(object sender, EventArgs e)
		{
			if (m_NeedUpdate && lstvSignals.SelectedItems.Count > 0)
			{
				m_NeedUpdate = false;
				
				try
				{
					UpdateSignalsInViewer();
				}
				catch (VDException vdx)
				{
					MainForm.TreatVDException(vdx);
				}
			}
			else if (lstvSignals.SelectedItems.Count == 0)
			{
				m_IsItemPrograSelecting = true;
				if (lstvSignals.FocusedItem != null)
					lstvSignals.FocusedItem.Selected = true;
				m_IsItemPrograSelecting = false;
			}
		}
		
		void CmdEditMeasComment_Execute(Command cmd)
		{
			// Relies on the update handler, which enables this command only when exactly one
			// selected item has data on the current channel.
			ChannelDataHandlerDO curChDataHandlerDO = GetDataHandlerForCurChannel(lstvSignals.SelectedItems[0]);
			
			CommentDlg cdlg = new CommentDlg();
			cdlg.Text = ResourceLoaderStr.GetString("DPPointSignals_CommentsTitle") + " '" + lstvSignals.SelectedItems[0].Text + "'";
			cdlg.txtComment.Text = curChDataHandlerDO.Comments;
			
			if (cdlg.ShowDialog(this) == DialogResult.OK)
			{
				// The local comment changes before the server call; if that call throws a
				// VDException, the method returns without refreshing the list.
				curChDataHandlerDO.Comments = cdlg.txtComment.Text;
				try
				{
					m_AnalysisModeController.SetMeasurementCommens(curChDataHandlerDO.DataId, curChDataHandlerDO.Comments);
				}
				catch (VDException x)
				{
					MainForm.TreatVDException(x);
					return;
				}
			}
			RefreshInspectionsListForCurChannel();
		}
		void CmdEditMeasComment_Update(Command cmd)
		{
			bool isWriteAllow = false;
			if (MainForm.TheForm.UserRights != null)
				isWriteAllow = MainForm.TheForm.UserRights.Contains("W");

			// Enabled only when exactly one item is selected, it has data on the current channel,
			// and the user rights contain "W".
			cmd.Enabled = (lstvSignals.SelectedItems.Count != 1) ||
				(GetDataHandlerForCurChannel(lstvSignals.SelectedItems[0]) == null) ? false : isWriteAllow;
		}
		
		void CmdDeleteMeasData_Execute(Command cmd)
		{
			try
			{
				MainForm.UseWaitCursorForLongOperation();
				
				ListViewItem item = lstvSignals.SelectedItems[0];
				ChannelDataHandlerDO curChDataHandlerDO = GetDataHandlerForCurChannel(item);
				
				// The default button is No, so pressing Enter does not delete.
				DialogResult dlgRes = 
					MessageBox.Show(this,
					                ResourceLoaderStr.GetString("DPPointSignals_DeleteDataMessage"),
					                ResourceLoaderStr.GetString("DPPointSignals_DeleteDataTitle"),
					                MessageBoxButtons.YesNo,
					                MessageBoxIcon.Warning,
					                MessageBoxDefaultButton.Button2);

				if (dlgRes != DialogResult.Yes)
					return;
				
				// The server deletion comes first, followed by the local removal, a list refresh,
				// reloaded alarms and tab icons, a notice to external listeners, and a viewer
				// refresh on the next idle.
				m_AnalysisModeController.DeleteDatas(new Guid[]{curChDataHandlerDO.DataId});
				
				RemoveMeasDataForCurChannel(item);
				RefreshInspectionsListForCurChannel();
				LoadPointAlarms();
				RefreshChannelsTabsIcons();
				OnExternalDataChanged(EventArgs.Empty);
				m_NeedUpdate = true;
			}
			catch(VDException x)
			{
				MainForm.TreatVDException(x);
				return;
			}
		}
		void CmdDeleteMeasData_Update(Command cmd)
		{
			bool isWriteAllow = false;
			if (MainForm.TheForm.UserRights != null)
				isWriteAllow = MainForm.TheForm.UserRights.Contains("W");

			cmd.Enabled = (lstvSignals.SelectedItems.Count != 1) ||
				(GetDataHandlerForCurChannel(lstvSignals.SelectedItems[0]) == null) ? false : isWriteAllow;
		}
		
		/// <summary>
		/// Registers the three image keys used for list items: the plain icon, and the plain icon
		/// combined with alarm or warning overlays at the plain icon's size.
		/// </summary>
		protected override void LocalizeAndLoadImages()
		{
			IconTools.AddIconFromResources(imgIcons, "LongSignal");
			Icon longSignalIcon = ResourceLoaderGra.GetIcon("LongSignal");
			
			Icon combinedIcon;
			combinedIcon = IconTools.CombineIcons(new Icon[] { longSignalIcon, ResourceLoaderGra.GetIcon("ExclamationAlarm") }, longSignalIcon.Size);
			imgIcons.Images.Add("LongSignal_ExclamationAlarm", combinedIcon);
			
			combinedIcon = IconTools.CombineIcons(new Icon[] { longSignalIcon, ResourceLoaderGra.GetIcon("ExclamationWarning") }, longSignalIcon.Size);
			imgIcons.Images.Add("LongSignal_ExclamationWarning", combinedIcon);
			
			// Localized texts replace the designer's default texts.
			lstvSignals.Columns[0].Text = ResourceLoaderStr.GetString("DPPointSignals_DateTime");
			
			mnuEditMeasComment.Text = ResourceLoaderStr.GetString("DPPointSignals_EditCommentsMenu");
			mnuDeleteMeasData.Text = ResourceLoaderStr.GetString("DPPointSignals_DeleteDataMenu");
		}

		public override void LoadDataFrom(object dataObject)
		{
			m_PointLoaded = new SignalOrbitPoint(dataObject as PointNode);
			// The sort order is restored from application settings, and a new controller is
			// created for each load.
			m_IsInspListSortOrderAscending = Properties.Settings.Default.InspectionList_IsSortOrderAscending;
			m_AnalysisModeController = new AnalysisModeController(MainForm.CurConnectController);
			
			if (TryLoadInspectionsList())
			{
				LoadPointAlarms();
				pointChannelTabs.SetSignalType(SignalTypes.Long);
				pointChannelTabs.RenewTabPages(m_PointLoaded.CommonPoint);
				RefreshChannelsTabsIcons();
			}
			
			// Subscribed whether or not the list loaded; FreeDataLoaded removes both.
			Application.Idle += ApplicationIdleEventHandler;
			ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged += TimeIntervalChangedEventHandler;
		}

		public override void FreeDataLoaded()
		{
			// With no point loaded there is nothing to undo. Viewer properties are saved while the
			// point key still exists, and the configuration guids are reset so that the next shown
			// tab reloads them.
			if (m_PointLoaded == null)
				return;
			if (m_LSVO != null)
			{
				SaveViewerUserProp();
				m_LSVO.MachineConfigurationLoadedLocalGuid = Guid.Empty;
				m_LSVO.PointConfigurationLoadedLocalGuid = Guid.Empty;
			}
			
			ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged -= TimeIntervalChangedEventHandler;
			Application.Idle -= ApplicationIdleEventHandler;
			
			m_SignalDictionary.Clear();
			// Clearing each Tag drops the items' references to inspection handlers.
			foreach (ListViewItem item in lstvSignals.Items)
				item.Tag = null;
			
			Properties.Settings.Default.InspectionList_IsSortOrderAscending = m_IsInspListSortOrderAscending;
			
			m_PointLoaded = null;
		}
		
		// Do something to notify viewer that point has changed
		public override void ObjectRenamed(string newName)
		{
			// Saves the viewer properties and clears the point-configuration guid so that the next
			// shown tab reloads the point configuration, then rebuilds the tab pages.
			if (m_LSVO == null)
				return;
			
			SaveViewerUserProp();
			m_LSVO.PointConfigurationLoadedLocalGuid = Guid.Empty;
			pointChannelTabs.RenewTabPages(m_PointLoaded.CommonPoint);
		}
		
		/// <summary>
		/// Called when Machine tree is going to be updated and refreshed
		/// </summary>
		public override void BeforeDestroy()
		{
			// The ActiveX viewer is destroyed before the base class runs its cleanup.
			FinalizeViewer();
			base.BeforeDestroy();
		}
	}
}
