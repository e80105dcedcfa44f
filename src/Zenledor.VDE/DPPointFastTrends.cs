/*
 * Shows the fast-trend snapshots of one measurement point. On the left is a list of snapshot
 * dates, filtered by the user's time interval. On the right are channel tabs that host an ActiveX
 * trend viewer, and two optional side windows show the shaft centre line and a spectrum cascade.
 * LoadDataFrom fills the list and renews the tabs. Showing a tab creates the viewer on first use
 * and loads the focused snapshot, and selecting another date saves the viewer state and reloads.
 * Per-user settings keep the last snapshot, the reference slice, unchecked trends and viewer
 * properties, and FreeDataLoaded must run before another point loads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Zenledor.VDEFacade;
using Zenledor.VDECommon;
using Zenledor.VDECommonGUI;
using Zenledor.VDEHModel;
using Zenledor.VDEAppControllers;
using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;
using Zenledor.AstdGUITools;
using Zenledor.VDEaxApfTndVO;
using Zenledor.VDE.Properties;

namespace Zenledor.VDE
{
	/// <summary>
	/// The DataPage base drives the lifecycle: LoadDataFrom, then tab and selection events, then
	/// FreeDataLoaded, and BeforeDestroy at the end. Commands registered in the constructor get
	/// their Visible, Enabled and Checked state from the matching _Update callbacks.
	/// </summary>
	internal class DPPointFastTrends : DataPage
	{
		/// <summary>
		/// Resource keys for the page caption and icon. Being static, they can be read without
		/// creating the page.
		/// </summary>
		public static string CaptionResName  = "DPPointFastTrends_PageCaption";
		public static string IconResName  = "FastTrends";

		#region Fields

		#region Services

		/// <summary>
		/// Climbs one folder above Application.LocalUserAppDataPath, which in WinForms ends with
		/// the product version folder, so this file stays the same when that folder changes. It is
		/// read by SetupMode and LoadViewProp and written by SaveViewProp.
		/// </summary>
		private static readonly string ConfigFileName =
			Application.LocalUserAppDataPath + "\\..\\FastTrendViewer2.ViewProp.cfg";

		/// <summary>
		/// The single data source for snapshot dates, trend families, shaft centre-line data,
		/// discrete trend values and slice deletion.
		/// </summary>
		private readonly AnalysisModeController m_AnalysisModeController;
		/// <summary>
		/// Index order matters: TryLoadTrendDates uses 0 for a running machine and 1 for a stopped
		/// one, matching the two Add calls in the constructor.
		/// </summary>
		private readonly ImageList m_ImageList = new ImageList();

		#endregion

		#region State

		/// <summary>
		/// Null while no point is loaded. Every settings property below builds its key from this
		/// field, so those properties can only be used while it is set.
		/// </summary>
		private PointNode m_Point;
		/// <summary>
		/// The channel of the tab currently shown, copied from the tab data in
		/// pointChannelTabs_TabPageShown and passed to GetFastTrendsChannel.
		/// </summary>
		private Guid m_ChannelSettingsID = Guid.Empty;
		/// <summary>
		/// Created on the first tab shown with data and destroyed only in BeforeDestroy, so it
		/// lives on across points.
		/// </summary>
		private ApfTrendViewerWorker m_ApfTVO;

		/// <summary>
		/// Read from application settings in LoadDataFrom and written back in FreeDataLoaded.
		/// </summary>
		private bool m_IsInspListSortOrderAscending = true;

		/// <summary>
		/// Both centre-line objects are compared by reference elsewhere: they are the same object
		/// exactly when the focused snapshot is the reference one.
		/// </summary>
		private ShaftCentralLineDO m_ShaftCentralLineDO;
		private ShaftCentralLineDO m_ShaftCentralLineRefDO;

		/// <summary>
		/// Starts as an empty array, so SaveTrendsParameterConfiguration has a valid, empty cache
		/// before any family has loaded.
		/// </summary>
		private FastTrendParamBaseDO[] m_CacheTrendHandlers = new FastTrendParamBaseDO[ 0 ];

		/// <summary>
		/// Set by lstvDates_MouseClick and cleared after every menu opening, so each opening
		/// decides anew whether the menu came from the mouse.
		/// </summary>
		private bool m_IsCmnuInvokedByMouse;
		/// <summary>
		/// Both flags are computed once per point in LoadDataFrom and then drive the command
		/// visibility and side-window updates.
		/// </summary>
		private bool m_CanShowShaftCL;
		private bool m_CanShowCascade;
		/// <summary>
		/// While true, the viewer's range and cursor events are ignored. Each place that moves or
		/// loads the viewer raises it just around the call.
		/// </summary>
		private bool m_ApfTVOLoadingData;

		/// <summary>
		/// True only between LoadDataFrom and the first tab shown after it. It makes that first tab
		/// skip saving the parameter state, which so far holds nothing from this point.
		/// </summary>
		private bool m_dataLoaded;

		/// <summary>
		/// Checksums of the active continuous and discrete parameters. They are reset to 0 for each
		/// new point and carried across snapshots and tabs of that point in memory only.
		/// </summary>
		private int m_ContinuousActiveParameterHash;
		private int m_DiscreteActiveParameterHash;

		/// <summary>
		/// The list row highlighted as the reference slice, or null when there is none or its
		/// snapshot is not in the list.
		/// </summary>
		ListViewItem m_RefSliceItem;

		/// <summary>
		/// The main-graph range recorded by UpdateShaftCLWindow(false). A later call with true
		/// reloads both graphs over this range instead of the viewer's current one. It stays at
		/// DateTime.MinValue until the first recording.
		/// </summary>
		private DateTime m_BeginDateTime;
		private DateTime m_EndDateTime;

		#endregion

		#endregion

		#region Constructor

		/// <summary>
		/// The command names "ShowShaftCL" and "ShowCascade" are looked up again by string in
		/// UpdateShaftCLWindow and UpdateAdditionalWindows, so a rename must change both places.
		/// </summary>
		public DPPointFastTrends()
		{
			InitializeComponent();

			if (!DesignMode)
			{
				// The toolbar is parked off-screen at run time; MainToolbar hands it to a host
				// toolbar elsewhere.
				tbrDataPageToolbar.Location = new Point(-100, -100);
			}

			m_ImageList.Images.Add(ResourceLoaderGra.GetIcon("FastTrends"));
			m_ImageList.Images.Add(ResourceLoaderGra.GetIcon("MachineStopped"));

			lstvDates.SmallImageList = m_ImageList;

			Command cmd;
			m_PageCmdController.Commands.Add(cmd = new Command("ShowShaftCL", CmdShowShaftCL_Execute, CmdShowShaftCL_Update));
			cmd.CommandInstances.Add(tsbShowShaftCL);
			m_PageCmdController.Commands.Add(cmd = new Command("ShowCascade", CmdShowCascade_Execute, CmdShowCascade_Update));
			cmd.CommandInstances.Add(tsbShowCascade);
			m_PageCmdController.Commands.Add(cmd = new Command("DeleteSlice", CmdDeleteTrendSlice_Execute, CmdDeleteTrendSlice_Update));
			cmd.CommandInstances.Add(mnuDelete);
			m_PageCmdController.Commands.Add(cmd = new Command("SetRefSlice", this.CmdSetRefSlice_Execute, this.CmdSetRefSlice_Update));
			cmd.CommandInstances.Add(mnuRefGraph);

			m_AnalysisModeController = new AnalysisModeController(MainForm.CurConnectController);
		}

		#endregion

		/// <summary>
		/// The getter and setter index by m_Point, so FreeDataLoaded writes this value before it
		/// clears m_Point.
		/// </summary>
		private Guid LastViewedFastTrends
		{
			// Settings keyed by machine: the last viewed snapshot and the reference slice are
			// shared by all points of the machine. Viewer props are keyed by machine model node,
			// and unchecked hashes by machine plus point.
			get { return ModeWindow1DB.CurrentDBUserSettings.FastTrendsLastEvents[m_Point.ParentMachine.Identifier]; }
			set { ModeWindow1DB.CurrentDBUserSettings.FastTrendsLastEvents[m_Point.ParentMachine.Identifier] = value; }
		}

		/// <summary>
		/// An opaque byte blob produced by SaveUserProp and handed back unchanged to LoadUserProp.
		/// </summary>
		private Byte[] CurrentApfTvoUserProp
		{
			get { return ModeWindow1DB.CurrentDBUserSettings.ApfTndVOUserProps[m_Point.ParentMachineModelNode.Identifier]; }
			set { ModeWindow1DB.CurrentDBUserSettings.ApfTndVOUserProps[m_Point.ParentMachineModelNode.Identifier] = value; }
		}

		/// <summary>
		/// Hashes of the trend parameters the user unchecked. LoadTrends turns them back into
		/// parameters of the new family, and SaveTrendsParameterConfiguration rewrites them.
		/// </summary>
		private List<int> CurrentUncheckedTrendHash
		{
			get { return ModeWindow1DB.CurrentDBUserSettings.FastTrendsUncheckedHash[DatabaseUserSettings.MachinePointUniqueIdGenerator(m_Point)]; }
			set { ModeWindow1DB.CurrentDBUserSettings.FastTrendsUncheckedHash[DatabaseUserSettings.MachinePointUniqueIdGenerator(m_Point)] = value; }
		}

		/// <summary>
		/// Null means no reference slice. A range change stores a new ShaftCLRefSliceProps rather
		/// than changing the old one.
		/// </summary>
		private ShaftCLRefSliceProps ShaftCLRefSlice
		{
			get { return ModeWindow1DB.CurrentDBUserSettings.FastTrendsRefSlices[m_Point.ParentMachine.Identifier]; }
			set { ModeWindow1DB.CurrentDBUserSettings.FastTrendsRefSlices[m_Point.ParentMachine.Identifier] = value; }
		}


		#region Event Dispathcers

		/// <summary>
		/// Anything other than a PointNode leaves m_Point null and returns before the time-interval
		/// subscription, matching FreeDataLoaded's early return before the unsubscription.
		/// </summary>
		public override void LoadDataFrom(object dataObject)
		{
			m_Point = dataObject as PointNode;
			if (m_Point == null)
			{
				return;
			}

			m_dataLoaded = true;
			m_ContinuousActiveParameterHash = 0;
			m_DiscreteActiveParameterHash = 0;

			m_CanShowShaftCL = ShaftCLWindow.CanShowForPoint(m_Point);
			m_CanShowCascade = TndSpecCascadeWindow.CanShowForPoint(m_Point);
			
			m_IsInspListSortOrderAscending = Settings.Default.InspectionList_IsSortOrderAscending;

			// The channel tabs are renewed only when the current interval holds at least one
			// snapshot.
			if ( TryLoadTrendDates() )
			{
				pointChannelTabs.SetSignalType(SignalTypes.ftContinuos);
				pointChannelTabs.RenewTabPages(m_Point);;
			}

			// FreeDataLoaded removes this handler, so each LoadDataFrom that reaches this line
			// must be followed by one FreeDataLoaded, or the handler runs twice per change.
			ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged += TimeIntervalChangedEventHandler;
		}

		/// <summary>
		/// The side windows drop their data even when no point is loaded. The rest runs only for a
		/// loaded point, because the settings it writes are keyed by m_Point.
		/// </summary>
		public override void FreeDataLoaded()
		{
			m_ShaftCentralLineDO = null;
			ShaftCLWindow.FreeData();
			TndSpecCascadeWindow.FreeData();

			if (m_Point == null)
			{
				return;
			}

			if ( m_ApfTVO != null )
			{
				// Both saves must happen before ClearData, because they read the viewer's current
				// state and the handler cache of the loaded family.
				SaveTrendsParameterConfiguration();
				SaveApftvoProps();
				// Clearing happens with the loading flag raised, so viewer events fired during the
				// clear are ignored.
				m_ApfTVOLoadingData = true;
				m_ApfTVO.ClearData();
				m_ApfTVOLoadingData = false;
			}

			Settings.Default.InspectionList_IsSortOrderAscending = m_IsInspListSortOrderAscending;

			if (lstvDates.FocusedItem != null)
			{
				LastViewedFastTrends = (Guid)lstvDates.FocusedItem.Tag;
			}

			// Once Tags are null, the (Guid) casts in the list handlers would fail on these rows.
			// That is why the selection handler is detached below, and the next TryLoadTrendDates
			// rebuilds the rows.
			foreach (ListViewItem item in lstvDates.Items)
			{
				item.Tag = null;
			}

			m_Point = null;

			DisableEventHandlers();
			ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged -= TimeIntervalChangedEventHandler;
		}

		/// <summary>
		/// The viewer's events are removed before DestroyActiveX, so no range, cursor or error
		/// event reaches the page while it is being destroyed.
		/// </summary>
		public override void BeforeDestroy()
		{
			ShaftCLWindow.HideWin();
			ShaftCLWindow.FreeData();
			TndSpecCascadeWindow.HideWin();
			TndSpecCascadeWindow.FreeData();

			if (m_ApfTVO != null)
			{
				m_ApfTVO.CurrentTimeRangeChanged -= ApfTVOCurrentTimeRangeChangedEventHandler;
				m_ApfTVO.CursorPositionChanged -= ApfTVOCursorPositionChangedEventHandler;
				m_ApfTVO.VDExceptionHandler -= VDExceptionEventHandler;
				m_ApfTVO.DestroyActiveX();
				m_ApfTVO = null;
			}

			base.BeforeDestroy();
		}

		/// <summary>
		/// Does nothing until the viewer exists.
		/// </summary>
		public override void UpdateToolBarLook()
		{
			if ( m_ApfTVO != null )
			{
				m_ApfTVO.UpdateToolBarLook();
			}
		}

		/// <summary>
		/// Attaches the icon set to the toolbar Tag on first access, in case LocalizeAndLoadImages
		/// has not run yet. Otherwise the set it stored is reused.
		/// </summary>
		public override ToolStrip MainToolbar
		{
			get
			{
				if ( tbrDataPageToolbar.Tag == null )
				{
					var images = new ToolBarIcons(img16x16, img24x24);
					tbrDataPageToolbar.Tag = images;
				}

				return tbrDataPageToolbar;
			}
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// The list has one column, so any header click toggles the order without checking which
		/// column was clicked.
		/// </summary>
		private void lstvDates_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			DisableEventHandlers();
			// A column click flips the sort direction. The selection handler is detached so the
			// re-sort does not reload trends.
			SetListSorting(m_IsInspListSortOrderAscending ? SortOrder.Descending : SortOrder.Ascending);
			EnableEventHandlers();
		}

		/// <summary>
		/// Headers use system drawing while rows go through ListViewTools, because the designer
		/// turns OwnerDraw on for the whole list.
		/// </summary>
		private void lstvDates_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
		{
			e.DrawDefault = true;
		}

		private void lstvDates_DrawItem(object sender, DrawListViewItemEventArgs e)
		{
			ListViewTools.CustomDrawItem(sender, e);
		}

		/// <summary>
		/// Saving when a tab hides keeps the leaving channel's viewer layout in the user settings
		/// before the next tab loads.
		/// </summary>
		private void pointChannelTabs_TabPageHiding(object sender, PointChannelTabs.ChannelTabEventArgs e)
		{		
			SaveApftvoProps();
		}

		/// <summary>
		/// Tabs without data are ignored. Otherwise the viewer is built once inside the tabs'
		/// viewer panel, with discrete trend values fetched from the controller and the page font
		/// size.
		/// </summary>
		private void pointChannelTabs_TabPageShown(object sender, PointChannelTabs.ChannelTabEventArgs e)
		{
			if (e.TabData == null)
			{
				return;
			}

			try
			{
				if (m_ApfTVO == null)
				{
					m_ApfTVO = new ApfTrendViewerWorker(RefTable);
					IDictionary<DiscreteTrendRefTableIDs, ICollection<KeyValuePair<Int32, String>>> discreteTrendsDict = m_AnalysisModeController.GetDiscreteTrendValues();
					m_ApfTVO.CreateActiveX(pointChannelTabs.panViewer, discreteTrendsDict);
					m_ApfTVO.CurrentTimeRangeChanged += ApfTVOCurrentTimeRangeChangedEventHandler;
					m_ApfTVO.CursorPositionChanged += ApfTVOCursorPositionChangedEventHandler;
					m_ApfTVO.VDExceptionHandler += VDExceptionEventHandler;
					m_ApfTVO.SetupMode(Font.Size, ConfigFileName);
				}

				if ( !m_dataLoaded )
				{
					SaveTrendsParameterConfiguration();
				}
				// From here on, every later tab switch saves the parameter state of the tab being
				// left.
				m_dataLoaded = false;

				m_ChannelSettingsID = e.TabData.СhannelId;

				// Order matters. The trends load first so m_ShaftCentralLineDO is current. The
				// reference item and its graph are resolved before the range is synced. The side
				// windows are refreshed last.
				LoadTrends();
				SetRefSliceItem();
				LoadRefGraphDO();
				UpdateRefGraphRange();
				UpdateAdditionalWindows(true);
			}
			catch (VDException vdex)
			{
				MainForm.TreatVDException( vdex );
			}
			catch (Exception ex)
			{
				// Any other exception is wrapped in a VDException so that all errors are reported
				// through the same MainForm routine.
				MainForm.TreatVDException(new VDException(ex));
			}
		}

		/// <summary>
		/// Viewer properties are saved first, while the viewer still shows the previous snapshot.
		/// </summary>
		private void lstvDates_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			SaveApftvoProps();

			// A click on empty space clears the selection. The focused item is selected again,
			// with the handler detached, so there is always a current snapshot.
			if ( lstvDates.SelectedItems.Count == 0 && lstvDates.FocusedItem != null)
			{
				// Remove unnecessary handlers activation
				DisableEventHandlers();
				lstvDates.FocusedItem.Selected = true;
				EnableEventHandlers();
				return;
			}

			// In fir load time no use to update trends settings. When process quit app m_ApfTVO == null
			if (m_ApfTVO != null && lstvDates.FocusedItem != null)
			{
				SaveTrendsParameterConfiguration();
			}

			MainForm.UseWaitCursorForLongOperation();
			LoadTrends();

			// The reference graph is only reloaded when the reference item's own selection
			// changes, because LoadRefGraphDO reuses the current family when the reference
			// snapshot is the focused one.
			if(ReferenceEquals(e.Item, m_RefSliceItem))
			{
				LoadRefGraphDO();
			}

			UpdateRefGraphRange();
			
			if (lstvDates.FocusedItem != null && m_ApfTVO != null)
			{
				UpdateAdditionalWindows(false);
			}
		}

		/// <summary>
		/// Rebuilds the date list for the new interval and, when it is not empty, renews the
		/// channel tabs as LoadDataFrom does.
		/// </summary>
		private void TimeIntervalChangedEventHandler(object sender, EventArgs e)
		{
			MainForm.UseWaitCursorForLongOperation();

			if ( TryLoadTrendDates() )
			{
				pointChannelTabs.SetSignalType(SignalTypes.ftContinuos);
				pointChannelTabs.RenewTabPages(m_Point);;
			}
		}

		private void cmnuFastTrends_Opening(object sender, CancelEventArgs e)
		{
			// This value is read here but not used later in the method.
			ShaftCLRefSliceProps refSlice = ShaftCLRefSlice;

			// When the menu is opened from the keyboard it is shown under the focused row, offset
			// 16 px right and 2 px up, instead of at the mouse position.
			if (!m_IsCmnuInvokedByMouse && lstvDates.FocusedItem != null)
			{
				Rectangle refRectangle = lstvDates.FocusedItem.Bounds;
				cmnuFastTrends.Show(lstvDates, new Point(refRectangle.Left + 16, refRectangle.Bottom - 2));
			}

			// Cleared so that the next opening counts as a keyboard one unless a right click comes
			// first.
			m_IsCmnuInvokedByMouse = false;
		}

		/// <summary>
		/// Only a right click counts as opening the menu with the mouse; a left click clears the
		/// flag.
		/// </summary>
		private void lstvDates_MouseClick(object sender, MouseEventArgs e)
		{
			m_IsCmnuInvokedByMouse = e.Button == MouseButtons.Right;
		}

		#endregion

		#region Private instance methods

		/// <summary>
		/// Acts only when the requested order differs from the stored flag. For example, with the
		/// flag true and Descending requested, the flag becomes false and QuickChangeSort reorders
		/// the list; requesting the current order does nothing.
		/// </summary>
		private void SetListSorting(SortOrder sortOrder)
		{
			Boolean isAscSortOrder = sortOrder == SortOrder.Ascending;

			if ( m_IsInspListSortOrderAscending != isAscSortOrder )
			{
				m_IsInspListSortOrderAscending = isAscSortOrder;

				ListViewTools.QuickChangeSort(lstvDates, m_IsInspListSortOrderAscending);
			}
		}

		/// <summary>
		/// Needs a focused row, whose Tag is the snapshot Guid. Fetches the family for machine,
		/// point, channel and snapshot, then restores the unchecked and active parameters by
		/// matching the stored hashes against this family.
		/// </summary>
		private void LoadTrends()
		{
			if (lstvDates.FocusedItem == null)
			{
				return;
			}

			// Clears any old "no data" message and repaints before the possibly slow fetch.
			DataPage.ShowHideMessageLabel(this, "");
			Update();

			try
			{
				FastTrendsFamilyDO family = m_AnalysisModeController.GetFastTrendsChannel(m_Point.ParentMachine.Identifier, m_Point.Identifier, m_ChannelSettingsID, (Guid)lstvDates.FocusedItem.Tag);
				m_ShaftCentralLineDO = family.ShaftCentralLine;

				// A snapshot with no parameters clears the viewer and the side windows instead of
				// keeping the previous snapshot's plot.
				if (family.Parameters.Count == 0)
				{
					ShaftCLWindow.FreeData();
					TndSpecCascadeWindow.FreeData();

					if (m_ApfTVO != null)
					{
						m_ApfTVOLoadingData = true;
						m_ApfTVO.ClearData();
						m_ApfTVOLoadingData = false;
					}
					return;
				}

				List<int> uncheckedParams = CurrentUncheckedTrendHash;
				int continuousActive = m_ContinuousActiveParameterHash;
				int discreteActive = m_DiscreteActiveParameterHash;

				// The handler cache is rebuilt for each family. SaveTrendsParameterConfiguration
				// reads it later, so it has to describe the family that is currently loaded.
				m_CacheTrendHandlers = ApfTrendViewerWorker.MakeTrendsParameterConfigurationCache( family.Parameters.Values );

				List<FastTrendParamBaseDO> uncheckedHandlers;
				ContinuousFastTrendParamDO continuousFastTrendParamDO;
				DiscreteFastTrendParamDO discreteFastTrendParamDO;
				// Maps the stored hashes back to parameter objects of the new family. A hash with
				// no match in this family gives no parameter.
				ApfTrendViewerWorker.GetParametersByHash( m_CacheTrendHandlers, uncheckedParams, continuousActive, discreteActive,
					out uncheckedHandlers, out continuousFastTrendParamDO, out discreteFastTrendParamDO);

				// LoadActiveParametersByProperties comes before LoadTrends and LoadUncheckedParams
				// after it. The shown code does not say why, so keep this order when editing.
				m_ApfTVO.LoadActiveParametersByProperties(m_CacheTrendHandlers, continuousFastTrendParamDO, discreteFastTrendParamDO);

				m_ApfTVOLoadingData = true;
				m_ApfTVO.LoadTrends(family, RefTable.UnitsTables);
				LoadApftvoProps();
				m_ApfTVOLoadingData = false;

				m_ApfTVO.LoadUncheckedParams(m_CacheTrendHandlers, uncheckedHandlers);

				Update();

				// The cascade window gets the whole family, together with the direction type of
				// the current tab.
				if (TndSpecCascadeWindow.CanShowForPoint(m_Point))
				{
					TndSpecCascadeWindow.SetData(m_Point, pointChannelTabs.CurrentTabData.DirType, family);
				}
			}
			catch (VDException vdex)
			{
				MainForm.TreatVDException(vdex);
			}
			catch (Exception ex)
			{
				MainForm.TreatVDException(new VDException(ex));
			}
		}

		/// <summary>
		/// Rebuilds the list from the controller's snapshot dates. It returns false, with a message
		/// shown, when no snapshot falls in the interval, and true otherwise.
		/// </summary>
		private bool TryLoadTrendDates()
		{
			try
			{
				DisableEventHandlers();

				lstvDates.BeginUpdate();
				lstvDates.Items.Clear();

				MainForm.TheForm.Update();
				MainForm.UseWaitCursorForLongOperation();

				IDictionary<Guid, FastTrendInspectionInfoDO> datesInfoList =
					m_AnalysisModeController.GetPointTrendsDates(m_Point.ParentMachineModelNode.ParentMachine.Identifier, m_Point.Identifier);

				var timeInrange = ModeWindow1DB.CurrentDBUserSettings.TimeInterval;
				foreach(KeyValuePair<Guid, FastTrendInspectionInfoDO> datesInfoPair in datesInfoList)
				{
					// The bounds are inclusive: a snapshot stamped exactly at Begin or End is
					// kept.
					if (datesInfoPair.Value.TrendDateTime < timeInrange.Begin || datesInfoPair.Value.TrendDateTime > timeInrange.End)
					{
						continue;
					}

					// Items arrive in dictionary order, so inserting at the end (ascending) or at
					// position 0 (descending) builds the list in the current sort direction
					// without a separate sort pass.
					int iPosition = m_IsInspListSortOrderAscending ? lstvDates.Items.Count : 0;
					ListViewItem listViewItem = lstvDates.Items.Insert(iPosition,
						CommonRoutines.DateTimeToString(datesInfoPair.Value.TrendDateTime));

					listViewItem.Tag = datesInfoPair.Key;
					// -1 shows no icon, which stays the case for any regime other than Stopped or
					// Running.
					listViewItem.ImageIndex = -1;

					switch( datesInfoPair.Value.MachineRegime )
					{
						case MachineRegimeTypes.Stopped: listViewItem.ImageIndex = 1; break;
						case MachineRegimeTypes.Running: listViewItem.ImageIndex = 0; break;
					}

					// The last snapshot viewed for this machine is reselected, so returning to the
					// page restores the user's place. An Empty guid means nothing was stored and
					// matches no item.
					if (LastViewedFastTrends != Guid.Empty &&
						(Guid)listViewItem.Tag == LastViewedFastTrends)
					{
						listViewItem.Selected = true;
						listViewItem.Focused = true;
					}
				}

				if (lstvDates.Items.Count > 0)
				{
					// When the last viewed snapshot is outside the interval or was deleted, the
					// first row becomes the selection, so a non-empty list always has a selected
					// and focused item.
					if (lstvDates.SelectedItems.Count == 0)
					{
						lstvDates.Items[0].Selected = true;
						lstvDates.Items[0].Focused = true;
					}

					// A width of -1 sizes the column to its longest entry.
					lstvDates.Columns[0].Width = -1;
					lstvDates.SelectedItems[0].EnsureVisible();
					DataPage.ShowHideMessageLabel(this, "");
				}
				else
				{
					// With no interval limit, a general "no data" message is shown. Otherwise the
					// interval's begin and end dates, in short date format, are placed into the
					// message.
					DataPage.ShowHideMessageLabel(this, timeInrange.IntervalType == TimeIntervalForDataAnalysisTypes.NoLimit
						? ResourceLoaderStr.GetString("MsgNoDataAtAll")
						: String.Format(ResourceLoaderStr.GetString("MsgNoDataForInterval"),
							timeInrange.Begin.ToShortDateString(), timeInrange.End.ToShortDateString()));
					// Returning here skips EnableEventHandlers, so ItemSelectionChanged stays
					// detached until a later successful load reattaches it.
					return false;
				}

				SetListSorting(m_IsInspListSortOrderAscending ? SortOrder.Ascending : SortOrder.Descending);

				// The header's sort arrow is set to match the direction the list was built in.
				ListViewHeaderImages.SetHeaderSortImage(lstvDates, 0, m_IsInspListSortOrderAscending);
			}
			finally
			{
				// EndUpdate must still run even if the list was disposed while the data call was
				// in progress; the IsDisposed check keeps it from throwing in that case.
				if ( lstvDates != null && !lstvDates.IsDisposed )
				{
					lstvDates.EndUpdate();
				}
			}

			EnableEventHandlers();
			lstvDates.Update();

			return true;
		}

		/// <summary>
		/// Only ItemSelectionChanged is toggled. Each Enable must follow a Disable; a second Enable
		/// without one attaches the handler twice.
		/// </summary>
		private void EnableEventHandlers()
		{
			lstvDates.ItemSelectionChanged += lstvDates_ItemSelectionChanged;
		}

		/// <summary>
		/// Removing a handler that is not attached does nothing, so this can run even when the
		/// handler is already detached.
		/// </summary>
		private void DisableEventHandlers()
		{
			lstvDates.ItemSelectionChanged -= lstvDates_ItemSelectionChanged;
		}

		/// <summary>
		/// Restores the shared view file first and then the per-machine-model user properties, the
		/// same order in which SaveApftvoProps writes them.
		/// </summary>
		private void LoadApftvoProps()
		{
			if (m_ApfTVO == null) return; // Как только точка меняется в главном дереве
			if (m_ApfTVO.ActiveX == null) return; // Как только точка меняется в главном дереве

			m_ApfTVO.LoadViewProp(ConfigFileName);
			m_ApfTVO.LoadUserProp(CurrentApfTvoUserProp);
		}

		/// <summary>
		/// Returns without writing anything until the viewer and its ActiveX exist, so tab and
		/// selection events that fire early are harmless.
		/// </summary>
		private void SaveApftvoProps()
		{
			if (m_ApfTVO == null) return;
			if (m_ApfTVO.ActiveX == null) return;

			m_ApfTVO.SaveViewProp(ConfigFileName);

			Byte[] userProp;
			m_ApfTVO.SaveUserProp(out userProp);
			CurrentApfTvoUserProp = userProp;
		}

		/// <summary>
		/// Reads the viewer's unchecked and active parameters against m_CacheTrendHandlers, so it
		/// must run while that cache still describes the loaded family. UpdateHashesByHandlers
		/// receives the stored list together with the new unchecked handlers.
		/// </summary>
		private void SaveTrendsParameterConfiguration()
		{
			// Save unchecked trend hashes
			List<FastTrendParamBaseDO> uncheckedParams;
			m_ApfTVO.SaveUncheckedParams(m_CacheTrendHandlers, out uncheckedParams);
			CurrentUncheckedTrendHash = ApfTrendViewerWorker.UpdateHashesByHandlers(m_CacheTrendHandlers, uncheckedParams, CurrentUncheckedTrendHash);

			// Save Continous and Discrete trend active parameters
			ContinuousFastTrendParamDO continuousParameter;
			DiscreteFastTrendParamDO discreteParameter;
			m_ApfTVO.SaveActiveParameters(m_CacheTrendHandlers, out continuousParameter, out discreteParameter);
			// A null active parameter leaves the previous hash in place, so the earlier choice
			// carries over to the next snapshot.
			if (continuousParameter != null)
			{
				m_ContinuousActiveParameterHash = continuousParameter.GetCheckSum();
			}
			if (discreteParameter != null)
			{
				m_DiscreteActiveParameterHash = discreteParameter.GetCheckSum();
			}
		}

		/// <summary>
		/// Highlights the row whose snapshot Guid equals the stored reference, scanning from the
		/// last row to the first. No match leaves m_RefSliceItem null.
		/// </summary>
		private void SetRefSliceItem()
		{
			m_RefSliceItem = null;
			ShaftCLRefSliceProps refSlice = ShaftCLRefSlice;
			if (refSlice == null)
			{
				return;
			}

			// i starts at Count and is decremented before the test, so three rows visit indices 2,
			// 1 and 0, and an empty list runs zero times.
			for (int i = lstvDates.Items.Count; --i >= 0; )
			{
				ListViewItem item = lstvDates.Items[i];
				if (refSlice.Identifier == (Guid)item.Tag)
				{
					m_RefSliceItem = item;
					item.BackColor = Color.LightBlue;
					item.ToolTipText = ResourceLoaderStr.GetString( "BaseGraph" );
					break;
				}
			}
		}

		/// <summary>
		/// There are three outcomes. With no reference or no shaft-line support, the reference
		/// graph is null. When the reference is the focused snapshot, the already loaded line is
		/// reused. Otherwise it is fetched from the controller.
		/// </summary>
		private void LoadRefGraphDO()
		{
			ShaftCLRefSliceProps refSlice = ShaftCLRefSlice;
			if (refSlice == null || !m_CanShowShaftCL)
			{
				m_ShaftCentralLineRefDO = null;
				return;
			}

			if (lstvDates.FocusedItem != null && refSlice.Identifier == (Guid)lstvDates.FocusedItem.Tag)
			{
				m_ShaftCentralLineRefDO = m_ShaftCentralLineDO;
				return;
			}

			try
			{
				// A single filter for this machine, point and slice; element 0 of the result is
				// the matching centre line.
				ShaftCLFilterDO[] filters = new ShaftCLFilterDO[1];
				filters[ 0 ] = new ShaftCLFilterDO();
				filters[ 0 ].MachineID = m_Point.ParentMachine.Identifier;
				filters[ 0 ].PointID = m_Point.Identifier;
				filters[ 0 ].SliceID = refSlice.Identifier;
				m_ShaftCentralLineRefDO = m_AnalysisModeController.GetFastTrendsShaftCL( filters )[ 0 ];
			}
			catch (VDException vdex)
			{
				MainForm.TreatVDException( vdex );
			}
			catch (Exception ex)
			{
				MainForm.TreatVDException(new VDException(ex));
			}
		}

		/// <summary>
		/// Acts only when the focused snapshot is the reference. With the shaft window open, the
		/// viewer jumps to the stored range and the change event is ignored. With it closed, the
		/// stored range is taken from the viewer instead.
		/// </summary>
		private void UpdateRefGraphRange()
		{
			ShaftCLRefSliceProps refSlice = ShaftCLRefSlice;
			if (m_ApfTVO != null && lstvDates.FocusedItem != null && refSlice != null && refSlice.Identifier ==
				(Guid)lstvDates.FocusedItem.Tag)
			{
				if (ShaftCLWindow.IsShowing())
				{
					m_ApfTVOLoadingData = true;
					m_ApfTVO.SetCurrentTimeRange(refSlice.Begin, refSlice.End);
					m_ApfTVOLoadingData = false;
				}
				else
				{
					DateTime begin;
					DateTime end;
					m_ApfTVO.GetCurrentTimeRange(out begin, out end);
					ShaftCLRefSlice = new ShaftCLRefSliceProps(refSlice.Identifier, begin, end);
				}
			}
		}

		#endregion

		#region Commands

		/// <summary>
		/// Works as a toggle: a second call hides the window and frees its data. Opening it shows
		/// the main graph over the viewer range and the reference graph over the stored range, or
		/// over default dates when there is no reference.
		/// </summary>
		private void CmdShowShaftCL_Execute(Command cmd)
		{
			MainForm.UseWaitCursorForLongOperation();
			try
			{
				if (ShaftCLWindow.IsShowing())
				{
					ShaftCLWindow.HideWin();
					ShaftCLWindow.FreeData();
					return;
				}

				DateTime begin;
				DateTime end;
				m_ApfTVO.GetCurrentTimeRange(out begin, out end);

				DateTime refBegin = new DateTime();
				DateTime refEnd = new DateTime();
				ShaftCLRefSliceProps refSlice = ShaftCLRefSlice;
				if (refSlice != null)
				{
					refBegin = refSlice.Begin;
					refEnd = refSlice.End;
				}
				ShaftCLWindow.ShowAndLoadAllGraphs(m_Point, m_ShaftCentralLineDO, begin, end, m_ShaftCentralLineRefDO, refBegin, refEnd, true);

				// Finds the place of the viewer's cursor time in the sorted centre-line dates, so
				// the window's cursor starts where the viewer's does.
				int nIndex = CommonRoutines.GetSortedArrayIndex(m_ShaftCentralLineDO.Date, m_ApfTVO.CurrentCursorTime);
				// The second argument is true only when the main and reference data are the same
				// object, meaning the focused snapshot is the reference.
				ShaftCLWindow.SetCursorPosition(nIndex, m_ShaftCentralLineDO == m_ShaftCentralLineRefDO);
			}
			catch (VDException vdex)
			{
				MainForm.TreatVDException( vdex );
			}
			catch (Exception ex)
			{
				MainForm.TreatVDException(new VDException(ex));
			}
		}

		/// <summary>
		/// Enabled when either centre line has at least one date and the viewer's ActiveX exists.
		/// Checked follows the window's visibility.
		/// </summary>
		private void CmdShowShaftCL_Update(Command cmd)
		{
			cmd.Visible = m_CanShowShaftCL;
			cmd.Enabled = (cmd.Visible && 
				((m_ShaftCentralLineDO != null && m_ShaftCentralLineDO.Date.Length > 0) ||
				(m_ShaftCentralLineRefDO != null && m_ShaftCentralLineRefDO.Date.Length > 0)) &&
				m_ApfTVO != null && m_ApfTVO.ActiveX != null);
			cmd.Checked = ShaftCLWindow.IsShowing();
		}

		/// <summary>
		/// Works as a toggle. On a VDException, a window that was already opened is hidden again
		/// before the error is reported.
		/// </summary>
		private void CmdShowCascade_Execute(Command cmd)
		{
			MainForm.UseWaitCursorForLongOperation();
			try
			{
				if (TndSpecCascadeWindow.IsShowing())
				{
					TndSpecCascadeWindow.HideWin();
					return;
				}
				
				DateTime begin;
				DateTime end;
				m_ApfTVO.GetCurrentTimeRange(out begin, out end);
				TndSpecCascadeWindow.ShowForInterval(begin, end);

				int nIndex = CommonRoutines.GetSortedArrayIndex(TndSpecCascadeWindow.Times, m_ApfTVO.CurrentCursorTime);
				TndSpecCascadeWindow.SetCursorPosition(nIndex);
			}
			catch (VDException vdex)
			{
				if (TndSpecCascadeWindow.IsShowing())
				{
					TndSpecCascadeWindow.HideWin();
				}

				MainForm.TreatVDException( vdex );
			}
			catch (Exception ex)
			{
				MainForm.TreatVDException(new VDException(ex));
			}
		}

		private void CmdShowCascade_Update(Command cmd)
		{
			cmd.Visible = m_CanShowCascade;
			// Also requires the cascade window to report that it can show the data it currently
			// holds.
			cmd.Enabled = (cmd.Visible && m_ApfTVO != null && m_ApfTVO.ActiveX != null && TndSpecCascadeWindow.CanShowForDataLoaded());
			cmd.Checked = TndSpecCascadeWindow.IsShowing();
		}

		/// <summary>
		/// With loadRefGraph true, both graphs are reloaded over m_BeginDateTime and m_EndDateTime,
		/// the range last recorded here. With false, the viewer's range is recorded and only the
		/// main graph reloads. The main graph is passed as null when the focused snapshot is the
		/// reference.
		/// </summary>
		private void UpdateShaftCLWindow(bool loadRefGraph)
		{
			DateTime begin;
			DateTime end;
			m_ApfTVO.GetCurrentTimeRange(out begin, out end);

			// Update Ui
			Application.RaiseIdle(EventArgs.Empty);

			if (!ShaftCLWindow.IsShowing())
			{
				return;
			}

			MainForm.UseWaitCursorForLongOperation();

			if (!m_CanShowShaftCL)
			{
				ShaftCLWindow.HideWin();
				return;
			}

			if (!m_PageCmdController.Commands["ShowShaftCL"].Enabled)
			{
				return;
			}
			
			ShaftCLRefSliceProps refSlice = ShaftCLRefSlice;

			if (loadRefGraph)
			{
				DateTime refBegin = new DateTime();
				DateTime refEnd = new DateTime();
				if (refSlice != null)
				{
					refBegin = refSlice.Begin;
					refEnd = refSlice.End;
				}

				begin = m_BeginDateTime;
				end = m_EndDateTime;
				ShaftCLWindow.ShowAndLoadAllGraphs(m_Point, m_ShaftCentralLineDO, begin, end, m_ShaftCentralLineRefDO, refBegin, refEnd, loadRefGraph);
			}
			else
			{
				m_BeginDateTime = begin;
				m_EndDateTime = end;
				// Example: with no reference, or with a reference other than the focused snapshot,
				// the main centre line is passed; with the focused snapshot as the reference, null
				// is passed.
				ShaftCLWindow.ShowAndLoadMainGraph(m_Point, refSlice == null || refSlice.Identifier != (Guid)lstvDates.FocusedItem.Tag ?
					m_ShaftCentralLineDO : null, begin, end, true);
			}
		}

		/// <summary>
		/// Updates the shaft window first, then shows the cascade for the viewer's current range
		/// when allowed. A cascade that is showing but no longer allowed is hidden.
		/// </summary>
		private void UpdateAdditionalWindows(bool loadRefGraph)
		{
			UpdateShaftCLWindow(loadRefGraph);
		
			DateTime begin;
			DateTime end;
			m_ApfTVO.GetCurrentTimeRange(out begin, out end);

			if (!TndSpecCascadeWindow.IsShowing())
			{
				return;
			}

			MainForm.UseWaitCursorForLongOperation();

			if (m_CanShowCascade && m_PageCmdController.Commands["ShowCascade"].Enabled)
			{
				TndSpecCascadeWindow.ShowForInterval(begin, end);
			}
			else
			{
				TndSpecCascadeWindow.HideWin();
			}
		}

		#region ApfTrendViewerWorker event handlers

		private void ApfTVOCurrentTimeRangeChangedEventHandler(object sender, ApfTrendViewerWorker.CurrentTimeRangeChangedEventArgs e)
		{
			// Events raised while this page is moving the viewer itself are ignored, so they do
			// not trigger redundant side-window reloads.
			if (m_ApfTVOLoadingData)
			{
				return;
			}

			ShaftCLRefSliceProps refSlice = ShaftCLRefSlice;
			// Changing the range on the reference snapshot also moves the stored reference range.
			Boolean loadRefGraph = (refSlice != null && refSlice.Identifier == (Guid)lstvDates.FocusedItem.Tag);

			if (loadRefGraph)
			{
				ShaftCLRefSlice = new ShaftCLRefSliceProps(refSlice.Identifier, e.Begin, e.End);
			}

			UpdateAdditionalWindows(loadRefGraph);
		}

		private void ApfTVOCursorPositionChangedEventHandler(object sender, ApfTrendViewerWorker.CursorPositionChangedEventArgs e)
		{
			if (m_ApfTVOLoadingData)
			{
				return;
			}

			// Cursor time is matched against the OLE Automation date arrays of the side windows to
			// find the nearest index.
			Double time = e.Time.ToOADate();

			if (ShaftCLWindow.IsShowing() && m_ShaftCentralLineDO != null)
			{
				int nIndex = CommonRoutines.GetSortedArrayIndex(m_ShaftCentralLineDO.Date, time);
				ShaftCLWindow.SetCursorPosition(nIndex, m_ShaftCentralLineDO == m_ShaftCentralLineRefDO);
			}

			if (TndSpecCascadeWindow.IsShowing())
			{
				int nIndex = CommonRoutines.GetSortedArrayIndex(TndSpecCascadeWindow.Times, time);
				TndSpecCascadeWindow.SetCursorPosition(nIndex);
			}
		}

		/// <summary>
		/// Errors raised inside the viewer go through the same MainForm reporting as this page's
		/// own errors.
		/// </summary>
		private void VDExceptionEventHandler(object sender, ApfTrendViewerWorker.VDExceptionEventArgs e)
		{
			MainForm.TreatVDException( e.Exception );
		}

		#endregion

		#region Trend Slice Management

		/// <summary>
		/// Acts on the focused row and only continues when the dialog returns Yes. Only VDException
		/// is caught here.
		/// </summary>
		private void CmdDeleteTrendSlice_Execute(Command cmd)
		{
			ListViewItem item = lstvDates.FocusedItem;
			if (item == null)
			{
				return;
			}

			if (DlgDeleteMachineFastTrend.ShowIfNeeded(this, item.Text, DlgDeleteMachineFastTrend.DeleteDataType.FastTrend) != DialogResult.Yes)
			{
				return;
			}

			try
			{
				Update();
				MainForm.UseWaitCursorForLongOperation();
				m_AnalysisModeController.DeleteTrendSlice((Guid)item.Tag);

				// Deleting the reference snapshot also clears the stored reference, so it does not
				// point at a missing snapshot.
				if (ShaftCLRefSlice != null && ShaftCLRefSlice.Identifier == (Guid)item.Tag)
				{
					ShaftCLRefSlice = null;
				}
				if (ReferenceEquals(m_RefSliceItem, item))
				{
					m_RefSliceItem = null;
				}
				
				// Example: with five rows, deleting index 4 leaves four rows, and since 4 > 3,
				// index 3 is selected; deleting index 1 selects the row that moved into index 1.
				int itemIndex = item.Index;
				lstvDates.Items.RemoveAt(itemIndex);
				if (lstvDates.Items.Count > 0)
				{
					// The row now at the same index gets the selection, or the previous row when
					// the last one was deleted. Selecting it triggers ItemSelectionChanged and so
					// loads its trends.
					if (itemIndex > lstvDates.Items.Count - 1)
					{
						lstvDates.Items[itemIndex - 1].Selected = true;
					}
					else
					{
						lstvDates.Items[itemIndex].Selected = true;
					}
				}
				else
				{
					TimeIntervalForDataAnalysis timeInterval = ModeWindow1DB.CurrentDBUserSettings.TimeInterval;
					DataPage.ShowHideMessageLabel(this, timeInterval.IntervalType == TimeIntervalForDataAnalysisTypes.NoLimit
						? ResourceLoaderStr.GetString("MsgNoDataAtAll")
						: String.Format(ResourceLoaderStr.GetString("MsgNoDataForInterval"),
							timeInterval.Begin.ToShortDateString(), timeInterval.End.ToShortDateString()));
				}
			}
			catch (VDException vdex)
			{
				MainForm.TreatVDException( vdex );
			}
		}

		/// <summary>
		/// Enabled whenever a row has focus.
		/// </summary>
		private void CmdDeleteTrendSlice_Update(Command cmd)
		{
			cmd.Enabled = (lstvDates.FocusedItem != null);
		}

		/// <summary>
		/// Toggles the reference. The old row's highlight is removed and the focused row is marked,
		/// and the slice is stored with the viewer's current range, or cleared. After that the
		/// reference graph reloads and the shaft window redraws both graphs.
		/// </summary>
		private void CmdSetRefSlice_Execute(Command cmd)
		{
			cmd.Checked = !cmd.Checked;

			if (m_RefSliceItem != null)
			{
				m_RefSliceItem.ToolTipText = String.Empty;
				m_RefSliceItem.BackColor = lstvDates.BackColor;
			}
			m_RefSliceItem = cmd.Checked ? lstvDates.FocusedItem : null;
			if (m_RefSliceItem != null)
			{
				m_RefSliceItem.ToolTipText = ResourceLoaderStr.GetString( "BaseGraph" );
				m_RefSliceItem.BackColor = Color.LightBlue;
			}

			DateTime begin;
			DateTime end;
			m_ApfTVO.GetCurrentTimeRange(out begin, out end);
			ShaftCLRefSlice = cmd.Checked ? new ShaftCLRefSliceProps((Guid)lstvDates.FocusedItem.Tag, begin, end) : null;

			LoadRefGraphDO();

			ShaftCLWindow.SetRefGraphVisible(mnuRefGraph.Checked);
			UpdateShaftCLWindow(true);
		}

		/// <summary>
		/// Checked only while the focused row is the reference row, so the menu shows the check
		/// mark just on that row.
		/// </summary>
		private void CmdSetRefSlice_Update(Command cmd)
		{
			cmd.Enabled = (lstvDates.Items.Count > 0);
			cmd.Checked = (m_RefSliceItem != null && m_RefSliceItem.Focused);
		}
		#endregion


		#endregion

		#region Form event handlers

		/// <summary>
		/// Both image lists get the same keys, "ShaftCL" and "Cascade", which the toolbar buttons
		/// below use as ImageKey, so either size can serve the toolbar.
		/// </summary>
		protected override void LocalizeAndLoadImages()
		{
			img16x16.Images.Clear();
			img24x24.Images.Clear();
			img16x16.Images.Add("ShaftCL", ResourceLoaderGra.GetBitmap("ShaftCL_16x16"));
			img24x24.Images.Add("ShaftCL", ResourceLoaderGra.GetBitmap("ShaftCL_24x24"));
			img16x16.Images.Add("Cascade", ResourceLoaderGra.GetBitmap("Cascade_16x16"));
			img24x24.Images.Add("Cascade", ResourceLoaderGra.GetBitmap("Cascade_24x24"));
			var images = new ToolBarIcons(img16x16, img24x24);
			tbrDataPageToolbar.Tag = images;
			tbrDataPageToolbar.ImageList = img16x16;

			tsbShowShaftCL.Text = ResourceLoaderStr.GetString("tsbShowShaftCLText");
			tsbShowShaftCL.ToolTipText = ResourceLoaderStr.GetString("tsbShowShaftCLToolTip");
			tsbShowShaftCL.ImageKey = "ShaftCL";

			tsbShowCascade.Text = ResourceLoaderStr.GetString("tsbShowCascadeText");
			tsbShowCascade.ToolTipText = ResourceLoaderStr.GetString("tsbShowCascadeToolTip");
			tsbShowCascade.ImageKey = "Cascade";

			lstvDates.Columns[0].Text = ResourceLoaderStr.GetString("DPPointSignals_DateTime");

			mnuRefGraph.Text = ResourceLoaderStr.GetString("BaseGraph");
			mnuDelete.Text = ResourceLoaderStr.GetString("mnuEditDeleteText");
			mnuDelete.Image = ResourceLoaderGra.GetBitmap("Delete-Blue_16x16");
		}

		/// <summary>
		/// Hiding the page hides both side windows but keeps their data; BeforeDestroy and
		/// FreeDataLoaded free it.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			if (!Visible)
			{
				ShaftCLWindow.HideWin();
				TndSpecCascadeWindow.HideWin();
			}

			base.OnVisibleChanged(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Component Designer generated code

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components;
		/// <summary>
		/// Each row's Tag holds the snapshot Guid, which the selection, delete and reference code
		/// casts back.
		/// </summary>
		private ListView lstvDates;
		private ColumnHeader colDate;
		/// <summary>
		/// Hosts the channel tabs, and its panViewer panel receives the viewer's ActiveX.
		/// </summary>
		private PointChannelTabs pointChannelTabs;
		private Splitter splitter;
		private ToolStripSeparator toolStripSeparator4;
		private ToolStripButton tsbShowShaftCL;
		private ImageList img16x16;
		private ImageList img24x24;
		/// <summary>
		/// Parked off-screen by the constructor at run time and handed out through MainToolbar.
		/// </summary>
		private ToolStrip tbrDataPageToolbar;
		private ToolStripButton tsbShowCascade;
        private System.Windows.Forms.ContextMenuStrip cmnuFastTrends;
        private System.Windows.Forms.ToolStripMenuItem mnuRefGraph;
		private System.Windows.Forms.ToolStripMenuItem mnuDelete;

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DPPointFastTrends));
            this.lstvDates = new System.Windows.Forms.ListView();
            this.colDate = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.cmnuFastTrends = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuRefGraph = new System.Windows.Forms.ToolStripMenuItem();
            this.pointChannelTabs = new Zenledor.VDE.PointChannelTabs();
            this.splitter = new System.Windows.Forms.Splitter();
            this.tbrDataPageToolbar = new System.Windows.Forms.ToolStrip();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbShowShaftCL = new System.Windows.Forms.ToolStripButton();
            this.tsbShowCascade = new System.Windows.Forms.ToolStripButton();
            this.img16x16 = new System.Windows.Forms.ImageList(this.components);
            this.img24x24 = new System.Windows.Forms.ImageList(this.components);
            this.mnuDelete = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.cmnuFastTrends.SuspendLayout();
            this.tbrDataPageToolbar.SuspendLayout();
            this.SuspendLayout();
            // 
            // lstvDates
            // 
            this.lstvDates.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colDate});
            this.lstvDates.ContextMenuStrip = this.cmnuFastTrends;
            this.lstvDates.Dock = System.Windows.Forms.DockStyle.Left;
            this.lstvDates.FullRowSelect = true;
            this.lstvDates.HideSelection = false;
            this.lstvDates.LabelWrap = false;
            this.lstvDates.Location = new System.Drawing.Point(0, 0);
            this.lstvDates.MultiSelect = false;
            this.lstvDates.Name = "lstvDates";
            this.lstvDates.OwnerDraw = true;
            this.lstvDates.ShowItemToolTips = true;
            this.lstvDates.Size = new System.Drawing.Size(150, 500);
            this.lstvDates.TabIndex = 1;
            this.lstvDates.UseCompatibleStateImageBehavior = false;
            this.lstvDates.View = System.Windows.Forms.View.Details;
            this.lstvDates.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.lstvDates_DrawColumnHeader);
            this.lstvDates.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lstvDates_MouseClick);
            this.lstvDates.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.lstvDates_DrawItem);
            this.lstvDates.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lstvDates_ColumnClick);
            this.lstvDates.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lstvDates_ItemSelectionChanged);
            // 
            // colDate
            // 
            this.colDate.Text = "Дата/Время";
            this.colDate.Width = 91;
            // 
            // cmnuFastTrends
            // 
            this.cmnuFastTrends.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuDelete,
            this.mnuRefGraph});
            this.cmnuFastTrends.Name = "cmnuFastTrends";
            this.cmnuFastTrends.ShowItemToolTips = false;
            this.cmnuFastTrends.Size = new System.Drawing.Size(172, 70);
            this.cmnuFastTrends.Opening += new System.ComponentModel.CancelEventHandler(this.cmnuFastTrends_Opening);
            // 
            // mnuRefGraph
            // 
            this.mnuRefGraph.Name = "mnuRefGraph";
            this.mnuRefGraph.Size = new System.Drawing.Size(171, 22);
            this.mnuRefGraph.Text = "Опорный график";
            // 
            // pointChannelTabs
            // 
            this.pointChannelTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pointChannelTabs.Location = new System.Drawing.Point(153, 0);
            this.pointChannelTabs.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.pointChannelTabs.Name = "pointChannelTabs";
            this.pointChannelTabs.Size = new System.Drawing.Size(347, 500);
            this.pointChannelTabs.TabIndex = 2;
            this.pointChannelTabs.TabPageShown += new System.EventHandler<Zenledor.VDE.PointChannelTabs.ChannelTabEventArgs>(this.pointChannelTabs_TabPageShown);
            this.pointChannelTabs.TabPageHiding += new System.EventHandler<Zenledor.VDE.PointChannelTabs.ChannelTabEventArgs>(this.pointChannelTabs_TabPageHiding);
            // 
            // splitter
            // 
            this.splitter.Location = new System.Drawing.Point(150, 0);
            this.splitter.Name = "splitter";
            this.splitter.Size = new System.Drawing.Size(3, 500);
            this.splitter.TabIndex = 3;
            this.splitter.TabStop = false;
            // 
            // tbrDataPageToolbar
            // 
            this.tbrDataPageToolbar.BackColor = System.Drawing.SystemColors.Control;
            this.tbrDataPageToolbar.Dock = System.Windows.Forms.DockStyle.None;
            this.tbrDataPageToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tbrDataPageToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator4,
            this.tsbShowShaftCL,
            this.tsbShowCascade});
            this.tbrDataPageToolbar.Location = new System.Drawing.Point(170, 34);
            this.tbrDataPageToolbar.Name = "tbrDataPageToolbar";
            this.tbrDataPageToolbar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tbrDataPageToolbar.Size = new System.Drawing.Size(9, 25);
            this.tbrDataPageToolbar.TabIndex = 0;
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbShowShaftCL
            // 
            this.tsbShowShaftCL.Enabled = false;
            this.tsbShowShaftCL.Image = ((System.Drawing.Image)(resources.GetObject("tsbShowShaftCL.Image")));
            this.tsbShowShaftCL.Name = "tsbShowShaftCL";
            this.tsbShowShaftCL.Size = new System.Drawing.Size(70, 33);
            this.tsbShowShaftCL.Text = "Центр вала";
            this.tsbShowShaftCL.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbShowShaftCL.Visible = false;
            // 
            // tsbShowCascade
            // 
            this.tsbShowCascade.Enabled = false;
            this.tsbShowCascade.Image = ((System.Drawing.Image)(resources.GetObject("tsbShowCascade.Image")));
            this.tsbShowCascade.Name = "tsbShowCascade";
            this.tsbShowCascade.Size = new System.Drawing.Size(98, 33);
            this.tsbShowCascade.Text = "Каскад спектров";
            this.tsbShowCascade.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbShowCascade.Visible = false;
            // 
            // img16x16
            // 
            this.img16x16.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.img16x16.ImageSize = new System.Drawing.Size(16, 16);
            this.img16x16.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // img24x24
            // 
            this.img24x24.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.img24x24.ImageSize = new System.Drawing.Size(24, 24);
            this.img24x24.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // mnuDelete
            // 
            this.mnuDelete.Name = "mnuDelete";
            this.mnuDelete.Size = new System.Drawing.Size(171, 22);
            this.mnuDelete.Text = "Удалить";
            // 
            // DPPointFastTrends
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tbrDataPageToolbar);
            this.Controls.Add(this.pointChannelTabs);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.lstvDates);
            this.Name = "DPPointFastTrends";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.cmnuFastTrends.ResumeLayout(false);
            this.tbrDataPageToolbar.ResumeLayout(false);
            this.tbrDataPageToolbar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

		#endregion

		#endregion
	}
}
