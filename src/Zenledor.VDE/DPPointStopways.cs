/*
 * Shows the stop events recorded for one measurement point. The list on the left holds their
 * dates, filtered by the user's time interval. Channel tabs on the right host a trend viewer that
 * loads the trends of the focused event, and two extra windows follow the viewer's time range and
 * cursor: the shaft centre line and the spectrum cascade. LoadDataFrom fills the date list and
 * renews the tabs. Each shown tab creates the viewer once if it is missing and then calls
 * LoadStopWays. FreeDataLoaded saves viewer and trend settings back into the per-user database
 * settings, which are keyed by machine, machine model node or point. Code that changes the list or
 * the viewer itself first detaches the selection handler or raises m_DTVOLoadingData, so that its
 * own changes are not handled as user actions.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using Zenledor.AstdGUITools;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using Zenledor.VDECommon;
using Zenledor.VDECommonGUI;
using Zenledor.VDEHModel;
using Zenledor.VDERealtime;
using Zenledor.VDEConnectivity;
using Zenledor.VDEAppControllers;
using Zenledor.VDERouteMap;
using Zenledor.VDEaxDTndVO;
using Zenledor.VDE.Properties;

namespace Zenledor.VDE
{
	internal class DPPointStopways : DataPage
	{
		/// <summary>
		/// Static, so every instance shares it. The path sits one folder above the user's local
		/// application data folder and is used for the viewer's SetupMode and for loading and
		/// saving its view properties.
		/// </summary>
		static string ConfigFileName
			= Application.LocalUserAppDataPath + @"\..\StopwaysViewer.ViewProp.cfg";

		/// <summary>
		/// Holds the single stop event icon; every list item uses index 0.
		/// </summary>
		private readonly ImageList m_ImageList = new ImageList();

		public static string CaptionResName = "DPPointStopways_Title";
		public static string IconResName = "StopWays";

		private AnalysisModeController m_AnalysisModeController;
		private PointNode m_Point;
		/// <summary>
		/// Set from the tab data each time a channel tab is shown and passed to GetPointStopWays,
		/// so the loaded trends always belong to the visible channel.
		/// </summary>
		private Guid m_ChannelSettingsID;
		private DeviceTrendViewerWorkerRT m_DTVO;
		/// <summary>
		/// Read from application settings in LoadDataFrom, written back in FreeDataLoaded, and
		/// flipped by a column click.
		/// </summary>
		private bool m_IsInspListSortOrderAscending;
		/// <summary>
		/// Shaft centre line data of the focused event. LoadRefGraphDO makes
		/// m_ShaftCentralLineRefDO point to this same object when the focused event is the
		/// reference one, so reference equality between the two means the focused event is the
		/// reference event.
		/// </summary>
		private ShaftCentralLineDO m_ShaftCentralLineDO;
		private ShaftCentralLineDO m_ShaftCentralLineRefDO;
		/// <summary>
		/// Set by a mouse click (true only for the right button) and reset to false each time the
		/// context menu opens; false means a keyboard opened the menu.
		/// </summary>
		private bool m_IsCmnuInvokedByMouse;
		private bool m_CanShowShaftCL;
		private bool m_CanShowCascade;

		/// <summary>
		/// Kept true while this page loads, clears or moves the viewer, so the time range and
		/// cursor handlers ignore the events those calls raise.
		/// </summary>
		private bool m_DTVOLoadingData;

		/// <summary>
		/// True from LoadDataFrom until the first tab is shown. The first tab after a load
		/// therefore skips saving trend settings, because the viewer has nothing loaded for this
		/// point yet.
		/// </summary>
		private bool m_dataLoaded = false;
		/// <summary>
		/// Comparison checksum of the active trend handler. It lives only in this field and is
		/// reset to 0 on each LoadDataFrom, unlike the unchecked-trend hashes, which go to user
		/// settings.
		/// </summary>
		private int m_StopWayActiveParameter = 0;
		/// <summary>
		/// Filled by the viewer after each load and used as the reference list when trend settings
		/// are saved and restored.
		/// </summary>
		private List<RTTrendHandler> m_CacheTrendHandlers = new List<RTTrendHandler>();

		/// <summary>
		/// Value returned by _controlfp(0, 0) on the first hide; m_ControlFPIsStored marks that it
		/// is set.
		/// </summary>
		private int m_StopwaysControlFP;
		private int m_DefaultControlFP;
		private bool m_ControlFPIsStored;

		/// <summary>
		/// Item of the reference event, painted LightBlue with a tooltip; null when the list has no
		/// reference event.
		/// </summary>
		private ListViewItem m_RefSliceItem;

		private System.Windows.Forms.ListView lstvDates;
		private System.Windows.Forms.ColumnHeader colDate;
		private System.ComponentModel.Container components = null;
		private PointChannelTabs pointChannelTabs;
		private Splitter splitter;
		private ToolStripSeparator toolStripSeparator4;
		private ToolStripButton tsbShowShaftCL;
		private ImageList img16x16;
		private ImageList img24x24;
		private ToolStripButton tsbShowCascade;
		private ToolStrip tbrDataPageToolbar;
		private ContextMenuStrip cmnuStopways;
		private ToolStripMenuItem mnuRefGraph;
		private ToolStripMenuItem mnuDelete;

		public DPPointStopways()
		{
			InitializeComponent();

			// Taken right after the controls are built and put back with _controlfp each time the
			// page is hidden.
			m_DefaultControlFP = UnsafeNativeMethods._controlfp( 0, 0 );

			if ( !DesignMode )
			{
				// вы€снили, что на форме два тулбара - иначе в правых верхних углах висит
				// ненужный серый тулбар: точку не разрешаем конвертировать к виду дочерних окон
				tbrDataPageToolbar.Location = new Point(-100, -100);
			}

			m_ImageList.Images.Add(ResourceLoaderGra.GetIcon("StopWays"));

			lstvDates.SmallImageList = m_ImageList;

			// Each command binds an Execute and an Update handler to a toolbar button or menu
			// item. UpdateShaftCLWindow and UpdateAdditionalWindows look commands up by these
			// names, so the names must stay in step.
			Command cmd;

			m_PageCmdController.Commands.Add( cmd = new Command( "ShowShaftCL", CmdShowShaftCL_Execute, CmdShowShaftCL_Update ) );
			cmd.CommandInstances.Add( tsbShowShaftCL );

			m_PageCmdController.Commands.Add( cmd = new Command( "ShowCascade", CmdShowCascade_Execute, CmdShowCascade_Update ) );
			cmd.CommandInstances.Add( tsbShowCascade );

			m_PageCmdController.Commands.Add( cmd = new Command( "DeleteSlice", CmdDeleteTrendSlice_Execute, CmdDeleteTrendSlice_Update ) );
			cmd.CommandInstances.Add( mnuDelete );

			m_PageCmdController.Commands.Add( cmd = new Command( "SetRefSlice", CmdSetRefSlice_Execute, CmdSetRefSlice_Update ) );
			cmd.CommandInstances.Add( mnuRefGraph );
		}

		#region Properties

		/// <summary>
		/// Keyed by the parent machine's identifier, so all points of one machine share one
		/// remembered event. FreeDataLoaded writes it before clearing m_Point, since every accessor
		/// here needs m_Point.
		/// </summary>
		private Guid LastViewedStopway
		{
			get
			{
				GuidUserPropsForNodes lastStopways = ModeWindow1DB.CurrentDBUserSettings.StopWaysLastEvents;
				return lastStopways[( (StructNode)m_Point.ParentMachine ).Identifier];
			}
			set
			{
				GuidUserPropsForNodes lastStopways = ModeWindow1DB.CurrentDBUserSettings.StopWaysLastEvents;
				lastStopways[( (StructNode)m_Point.ParentMachine ).Identifier] = value;
			}
		}

		/// <summary>
		/// Keyed by the parent machine model node rather than the machine, so the viewer's user
		/// properties are shared at that level.
		/// </summary>
		private byte[] CurrentDTvoUserProp
		{
			get
			{
				BinaryUserPropsForNodes DTVOProps = ModeWindow1DB.CurrentDBUserSettings.StopwaysVOUserProps;
				return DTVOProps[( (StructNode)m_Point.ParentMachineModelNode ).Identifier];
			}
			set
			{
				BinaryUserPropsForNodes DTVOProps = ModeWindow1DB.CurrentDBUserSettings.StopwaysVOUserProps;
				DTVOProps[( (StructNode)m_Point.ParentMachineModelNode ).Identifier] = value;
			}
		}

		/// <summary>
		/// Keyed by an id built from the point itself, so each point keeps its own list of hashes
		/// for unchecked trends.
		/// </summary>
		private List<int> CurrentUncheckedTrendHash
		{
			get
			{
				IntListUserPropsForNodes uncheckedTrendHash = ModeWindow1DB.CurrentDBUserSettings.StopWayTrendsUncheckedHash;
				Guid id = DatabaseUserSettings.MachinePointUniqueIdGenerator( m_Point );
				return uncheckedTrendHash[id];
			}
			set
			{
				IntListUserPropsForNodes uncheckedTrendHash = ModeWindow1DB.CurrentDBUserSettings.StopWayTrendsUncheckedHash;
				Guid id = DatabaseUserSettings.MachinePointUniqueIdGenerator( m_Point );
				uncheckedTrendHash[id] = value;
			}
		}

		private int CurrentTrendsActiveParameter
		{
			get
			{
				return m_StopWayActiveParameter;
			}
			set
			{
				m_StopWayActiveParameter = value;
			}
		}

		/// <summary>
		/// Keyed by parent machine; null means no reference event. The stored value holds the event
		/// id plus the time range used for the reference graph.
		/// </summary>
		private ShaftCLRefSliceProps ShaftCLRefSlice
		{
			get
			{
				ShaftCLRefSlicePropsForNodes RefSlices = ModeWindow1DB.CurrentDBUserSettings.StopwaysRefSlices;
				return RefSlices[( (StructNode)m_Point.ParentMachine ).Identifier];
			}
			set
			{
				ShaftCLRefSlicePropsForNodes RefSlices = ModeWindow1DB.CurrentDBUserSettings.StopwaysRefSlices;
				RefSlices[( (StructNode)m_Point.ParentMachine ).Identifier] = value;
			}
		}
		#endregion

		#region Overrides of DataPage

		public override void LoadDataFrom( object dataObject )
		{
			// Any other object leaves the page unchanged, including m_dataLoaded.
			m_Point = dataObject as PointNode;

			if ( m_Point == null )
			{
				return;
			}

			m_dataLoaded = true;

			CurrentTrendsActiveParameter = 0;

			m_CanShowShaftCL = ShaftCLWindow.CanShowForPoint( m_Point );
			m_CanShowCascade = TndSpecCascadeWindow.CanShowForPoint( m_Point );

			m_AnalysisModeController = new AnalysisModeController( MainForm.CurConnectController );

			m_IsInspListSortOrderAscending = Settings.Default.InspectionList_IsSortOrderAscending;

			// Tabs are renewed only when at least one date fell inside the interval; otherwise the
			// list shows a no-data message.
			if ( TryLoadStopWaysDates() )
			{
				pointChannelTabs.SetSignalType( SignalTypes.Vibration );
				pointChannelTabs.RenewTabPages( m_Point );
			}
			// Removed again in FreeDataLoaded; a matching pair keeps repeated loads from adding
			// duplicate subscriptions.
			ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged += TimeIntervalChangedEventHandler;
		}

		public override void FreeDataLoaded()
		{
			// The extra windows are freed even when no point was loaded.
			m_ShaftCentralLineDO = null;
			ShaftCLWindow.FreeData();
			TndSpecCascadeWindow.FreeData();

			if ( m_Point == null )
			{
				return;
			}

			// Trend settings and viewer properties are saved before ClearData, because clearing
			// removes the handlers they are read from.
			if ( m_DTVO != null )
			{
				SaveTrendsParameterConfiguration();
				SaveDtvoProps();
				m_DTVOLoadingData = true;
				m_DTVO.ClearData();
				m_DTVOLoadingData = false;
			}

			Settings.Default.InspectionList_IsSortOrderAscending = m_IsInspListSortOrderAscending;

			if ( lstvDates.FocusedItem != null )
			{
				// The focused item's Tag holds the event Guid, so it is read before the tags are
				// cleared below.
				LastViewedStopway = (Guid)lstvDates.FocusedItem.Tag;
			}

			foreach ( ListViewItem item in lstvDates.Items )
			{
				item.Tag = null;
			}

			m_AnalysisModeController = null;
			m_Point = null;

			// Detached so that later list changes cannot trigger a load while m_Point is null.
			DisableEventHandlers();
			ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged -= TimeIntervalChangedEventHandler;
		}

		public override void BeforeDestroy()
		{
			ShaftCLWindow.HideWin();
			ShaftCLWindow.FreeData();
			TndSpecCascadeWindow.HideWin();
			TndSpecCascadeWindow.FreeData();

			if ( m_DTVO != null )
			{
				// Unsubscribed before the ActiveX is destroyed, so no event arrives for a viewer
				// that is being torn down.
				m_DTVO.CurrentTimeRangeChanged -= DTVOCurrentTimeRangeChangedEventHandler;
				m_DTVO.CursorPositionChanged -= DTVOCursorPositionChangedEventHandler;
				m_DTVO.DestroyActiveX();
				m_DTVO = null;
			}

			base.BeforeDestroy();
		}

		public override ToolStrip MainToolbar
		{
			get
			{
				// toolbar's Tag prop is used for storing main toolbar images
				if ( tbrDataPageToolbar.Tag == null )
				{
					ToolBarIcons toolbarIcons = new ToolBarIcons( img16x16, img24x24 );
					tbrDataPageToolbar.Tag = toolbarIcons;
				}

				return tbrDataPageToolbar;
			}
		}

		#endregion

		#region lstvDates event handling

		private void lstvDates_ColumnClick( object sender, ColumnClickEventArgs e )
		{
			// Any column toggles the order. The handler is detached so that reordering items does
			// not load an event.
			DisableEventHandlers();

			SetListSorting( m_IsInspListSortOrderAscending ? SortOrder.Descending : SortOrder.Ascending );

			EnableEventHandlers();
		}

		private void lstvDates_DrawColumnHeader( object sender, DrawListViewColumnHeaderEventArgs e )
		{
			// Needed because the list is owner drawn; headers keep the system look and only items
			// use custom drawing.
			e.DrawDefault = true;
		}

		private void lstvDates_DrawItem( object sender, DrawListViewItemEventArgs e )
		{
			ListViewTools.CustomDrawItem( sender, e );
		}
		#endregion

		#region Other event handling

		private void pointChannelTabs_TabPageHiding( object sender, PointChannelTabs.ChannelTabEventArgs e )
		{
			// Saves the viewer properties while the leaving channel is still loaded.
			SaveDtvoProps();
		}

		private void pointChannelTabs_TabPageShown( object sender, PointChannelTabs.ChannelTabEventArgs e )
		{
			if ( e.TabData == null )
			{
				return;
			}

			try
			{

				// The viewer is created once, inside the tab panel, and lives until BeforeDestroy.
				if ( m_DTVO == null )
				{
					m_DTVO = new DeviceTrendViewerWorkerRT();

					m_DTVO.CreateActiveX( pointChannelTabs.panViewer );
					m_DTVO.CurrentTimeRangeChanged += DTVOCurrentTimeRangeChangedEventHandler;
					m_DTVO.CursorPositionChanged += DTVOCursorPositionChangedEventHandler;

					m_DTVO.SetupToolBar();
					m_DTVO.SetupMode( Font.Size, ConfigFileName );
				}

				// After LoadDataFrom the first tab skips this save; on later tab switches the flag
				// is false, so the leaving channel's trend settings are stored before the new
				// channel loads.
				if ( !m_dataLoaded )
				{
					SaveTrendsParameterConfiguration();
				}

				m_dataLoaded = false;

				m_ChannelSettingsID = e.TabData.СhannelId;

				LoadStopWays();

				// Order matters: LoadStopWays sets m_ShaftCentralLineDO, LoadRefGraphDO may reuse
				// that same object, and the range and windows then work from both.
				SetRefSliceItem();
				LoadRefGraphDO();
				UpdateRefGraphRange();

				UpdateAdditionalWindows(true);
			}
			catch ( VDException ex )
			{
				MainForm.TreatVDException( ex );
			}
			catch ( Exception ex )
			{
				MainForm.TreatVDException( new VDException( ex ) );
			}
		}

		private void lstvDates_ItemSelectionChanged( object sender, ListViewItemSelectionChangedEventArgs e )
		{
			SaveDtvoProps();

			// When a selection change leaves nothing selected but an item still has focus, that
			// item is selected again with the handler detached, so the list does not stay without
			// a selection and the handler does not run again.
			if ( lstvDates.SelectedItems.Count == 0 && lstvDates.FocusedItem != null )
			{
				DisableEventHandlers();
				lstvDates.FocusedItem.Selected = true;
				EnableEventHandlers();
				return;
			}

			// Stores the trend settings of the event being left before LoadStopWays replaces the
			// viewer's handlers.
			if ( m_DTVO != null && lstvDates.FocusedItem != null )
			{
				SaveTrendsParameterConfiguration();
			}

			MainForm.UseWaitCursorForLongOperation();

			LoadStopWays();

			// The reference graph is reloaded only when the changed item is the reference event,
			// so it can be shared with the freshly loaded data.
			if ( e.Item == m_RefSliceItem )
			{
				LoadRefGraphDO();
			}

			UpdateRefGraphRange();

			if ( lstvDates.FocusedItem != null )
			{
				UpdateAdditionalWindows(false);
			}
		}

		private void TimeIntervalChangedEventHandler( object sender, EventArgs e )
		{
			MainForm.UseWaitCursorForLongOperation();
			// Rebuilds the list for the new interval and renews the tabs only when some dates
			// remain.
			if ( TryLoadStopWaysDates() )
			{
				pointChannelTabs.SetSignalType( SignalTypes.Vibration );
				pointChannelTabs.RenewTabPages( m_Point );
			}
		}

		private void cmnuStopways_Opening( object sender, System.ComponentModel.CancelEventArgs e )
		{
			System.Drawing.Rectangle r;
			//---------------------------------------------------------------
			// ¬озвращает объект System.Drawing.Rectangle, представл€ющий эл-т ListView,
			// включа€ подзаголовок
			ShaftCLRefSliceProps currentRefSlice = this.ShaftCLRefSlice;

			// если контекстное меню было вызвано нажатием клавиши, (в этом случае
			// m_IsCmnuInvokedByMouse = false) то меню рисуетс€ под выбранной записью
			if ( m_IsCmnuInvokedByMouse == false && this.lstvDates.FocusedItem != null )
			{
				r = this.lstvDates.FocusedItem.Bounds;
				this.cmnuStopways.Show( this.lstvDates, new Point( r.Left + 16, r.Bottom - 2 ) );
			}

			// Reset here, so a later opening counts as a keyboard opening unless a right click
			// sets the flag again.
			m_IsCmnuInvokedByMouse = false;
		}

		private void lstvDates_MouseClick( object sender, MouseEventArgs e )
		{
			// Any click updates the flag; a left click sets it back to false.
			m_IsCmnuInvokedByMouse = ( e.Button == MouseButtons.Right );
		}
		#endregion

		#region Routines

		private void SetListSorting( SortOrder sortOrder )
		{
			// Does nothing when the requested order already matches the flag. For example, with
			// the flag true a Descending request sets it to false and reverses the items.
			if ( m_IsInspListSortOrderAscending == ( sortOrder == SortOrder.Ascending ) )
			{
				return;
			}

			m_IsInspListSortOrderAscending = ( sortOrder == SortOrder.Ascending );
			ListViewTools.QuickChangeSort( lstvDates, m_IsInspListSortOrderAscending );
		}

		private void LoadStopWays()
		{
			// With no focused item there is no event id to request, so the viewer keeps what it
			// had.
			if ( lstvDates.FocusedItem == null )
			{
				return;
			}

			DataPage.ShowHideMessageLabel( this, "" );

			Update();

			try
			{
				// The event is identified by the focused item's Tag together with the machine,
				// point and current channel.
				RTTrends rtTrends = m_AnalysisModeController.GetPointStopWays(
					( (StructNode)m_Point.ParentMachine ).Identifier,
					( (StructNode)m_Point ).Identifier,
					m_ChannelSettingsID, (Guid)lstvDates.FocusedItem.Tag );


				// Stored before the empty check, so the shaft command's Update handler sees data
				// even when there are no trend handlers.
				m_ShaftCentralLineDO = rtTrends.ShaftCentralLine;

				// No trends: both windows are freed and the viewer is cleared, with the guard
				// raised.
				if ( rtTrends.Handlers.Count == 0 )
				{
					ShaftCLWindow.FreeData();
					TndSpecCascadeWindow.FreeData();

					if ( m_DTVO != null )
					{
						m_DTVOLoadingData = true;
						m_DTVO.ClearData();
						m_DTVOLoadingData = false;
					}
					return;
				}

				// This path needs m_DTVO, which TabPageShown creates before it calls this method.
				// The guard covers loading and restoring properties, which can move the viewer's
				// time range.
				m_DTVOLoadingData = true;

				m_DTVO.LoadChannelTrendFamily( rtTrends, RefTable.UnitsTables );

				LoadDtvoProps();

				m_DTVOLoadingData = false;

				// The cache is rebuilt from the new handlers first, and only then are the saved
				// unchecked hashes and active checksum applied to it.
				m_DTVO.MakeTrendsParameterConfigurationCache( rtTrends.Handlers, m_CacheTrendHandlers );

				LoadTrendsParameterConfiguration();

				Update();


				// The cascade receives the same trends and the direction type of the current tab.
				if ( TndSpecCascadeWindow.CanShowForPoint( m_Point ) )
				{
					TndSpecCascadeWindow.SetData( m_Point,
						pointChannelTabs.CurrentTabData.DirType,
						rtTrends );
				}
			}
			catch ( VDException ex )
			{
				MainForm.TreatVDException( ex );
			}
			catch ( Exception ex )
			{
				MainForm.TreatVDException( new VDException( ex ) );
			}
		}

		/// <summary>
		/// «типовый метод получени€ списка доступных дл€ просмотра StopWays и заполнени€
		///	этим списком лист-вью.
		/// </summary>
		private bool TryLoadStopWaysDates()
		{
			try
			{
				// The handler is detached and drawing is suspended, so clearing and refilling does
				// not load each item in turn.
				DisableEventHandlers();
				lstvDates.BeginUpdate();
				lstvDates.Items.Clear();

				MainForm.TheForm.Update();
				MainForm.UseWaitCursorForLongOperation();

				// Dates are keyed by event id. Each date is kept when it lies inside the interval,
				// both ends included.
				Dictionary<Guid, DateTime> idDatesSortedList = m_AnalysisModeController.GetPointStopWaysDates(
					( (StructNode)m_Point.ParentMachineModelNode.ParentMachine ).Identifier,
					( (StructNode)m_Point ).Identifier );

				TimeIntervalForDataAnalysis timeInterval = ModeWindow1DB.CurrentDBUserSettings.TimeInterval;

				foreach ( KeyValuePair<Guid, DateTime> idDatePair in idDatesSortedList )
				{
					if ( idDatePair.Value < timeInterval.Begin || idDatePair.Value > timeInterval.End )
					{
						continue;
					}

					// Ascending appends and descending inserts at 0. For source order d1, d2, d3
					// this gives d1, d2, d3 or d3, d2, d1.
					int index = m_IsInspListSortOrderAscending ? lstvDates.Items.Count : 0;
					ListViewItem item = lstvDates.Items.Insert( index, CommonRoutines.DateTimeToString( idDatePair.Value ) );
					item.Tag = idDatePair.Key;
					item.ImageIndex = 0;

					// Selects the event last viewed on this machine if it is still in the list.
					if ( LastViewedStopway != Guid.Empty && (Guid)item.Tag == LastViewedStopway )
					{
						item.Selected = true;
						item.Focused = true;
					}
				}

				// вдруг случитс€ так, что дл€ выбранного интервала нет.
				// “огда будет выбрана последн€€ запись.
				if ( lstvDates.Items.Count > 0 )
				{
					if ( lstvDates.SelectedItems.Count == 0 )
					{
						lstvDates.Items[0].Selected = true;
						lstvDates.Items[0].Focused = true;
					}
					// A width of -1 sizes the column to its longest item.
					lstvDates.Columns[0].Width = -1;

					lstvDates.SelectedItems[0].EnsureVisible();
					DataPage.ShowHideMessageLabel( this, "" );
				}
				else
				{
					DataPage.ShowHideMessageLabel( this, timeInterval.IntervalType == TimeIntervalForDataAnalysisTypes.All
						? ResourceLoaderStr.GetString( "MsgNoDataAtAll" )
						: string.Format( ResourceLoaderStr.GetString( "MsgNoDataForInterval" ),
							timeInterval.Begin.ToShortDateString(), timeInterval.End.ToShortDateString() ) );
					return false;
				}

				SetListSorting( m_IsInspListSortOrderAscending
					? SortOrder.Ascending
					: SortOrder.Descending );

				ListViewHeaderImages.SetHeaderSortImage( lstvDates, 0, m_IsInspListSortOrderAscending );
			}
			finally
			{
				// EndUpdate runs on every path, including the early false return, unless the list
				// is already disposed.
				if ( lstvDates != null && !lstvDates.IsDisposed )
					lstvDates.EndUpdate();
			}
			EnableEventHandlers();
			lstvDates.Update();

			return true;
		}

		/// <summary>
		/// Pairs with DisableEventHandlers; the designer attaches the handler once, so each Enable
		/// must follow a Disable to avoid a second subscription.
		/// </summary>
		private void EnableEventHandlers()
		{
			this.lstvDates.ItemSelectionChanged += lstvDates_ItemSelectionChanged;
		}

		private void DisableEventHandlers()
		{
			lstvDates.ItemSelectionChanged -= lstvDates_ItemSelectionChanged;
		}

		/// <summary>
		/// Nothing loads until the viewer and its ActiveX exist. View properties come from the
		/// shared file and user properties from the machine model node's settings.
		/// </summary>
		private void LoadDtvoProps()
		{
			if ( m_DTVO == null )
			{
				return;
			}

			if ( m_DTVO.ActiveX == null )
			{
				return;
			}

			m_DTVO.LoadViewProp( ConfigFileName );
			m_DTVO.LoadUserProp( CurrentDTvoUserProp );
		}

		/// <summary>
		/// Mirrors LoadDtvoProps: the shared file first, then the user bytes stored under the
		/// machine model node.
		/// </summary>
		private void SaveDtvoProps()
		{
			if ( m_DTVO == null )
			{
				return;
			}

			if ( m_DTVO.ActiveX == null )
			{
				return;
			}

			m_DTVO.SaveViewProp( ConfigFileName );

			byte[] userProp;
			m_DTVO.SaveUserProp( out userProp );
			CurrentDTvoUserProp = userProp;
		}

		private void SetRefSliceItem()
		{
			// Cleared first, so it stays null when the stored reference event is no longer in the
			// list.
			m_RefSliceItem = null;
			ShaftCLRefSliceProps refSlice = this.ShaftCLRefSlice;
			if ( refSlice == null )
			{
				return;
			}
			int i = lstvDates.Items.Count;
			while ( i-- > 0 )
			{
				ListViewItem item = lstvDates.Items[i];
				if ( refSlice.Identifier == (Guid)item.Tag )
				{
					m_RefSliceItem = item;
					item.BackColor = Color.LightBlue;
					item.ToolTipText = ResourceLoaderStr.GetString("BaseGraph");
					return;
				}
			}
		}

		/// <summary>
		/// Three cases. With no reference or no shaft support the reference data is null. When the
		/// reference event has focus, the main data object is reused. Otherwise a single filter is
		/// sent and the first element of the result is taken.
		/// </summary>
		private void LoadRefGraphDO()
		{
			ShaftCLRefSliceProps refSlice = this.ShaftCLRefSlice;
			if ( refSlice == null || !m_CanShowShaftCL )
			{
				m_ShaftCentralLineRefDO = null;
				return;
			}
			if ( lstvDates.FocusedItem != null && refSlice.Identifier == (Guid)lstvDates.FocusedItem.Tag )
			{
				m_ShaftCentralLineRefDO = m_ShaftCentralLineDO;
				return;
			}
			try
			{
				ShaftCLFilterDO[] shaftCLFiltersDO = new ShaftCLFilterDO[1];
				shaftCLFiltersDO[0] = new ShaftCLFilterDO();
				shaftCLFiltersDO[0].MachineID = ( (StructNode)m_Point.ParentMachine ).Identifier;
				shaftCLFiltersDO[0].PointID = ( (StructNode)m_Point ).Identifier;
				shaftCLFiltersDO[0].SliceID = refSlice.Identifier;
				m_ShaftCentralLineRefDO = m_AnalysisModeController.GetStopWaysShaftCL( shaftCLFiltersDO )[0];
			}
			catch ( VDException ex )
			{
				MainForm.TreatVDException( ex );
			}
			catch ( Exception ex )
			{
				MainForm.TreatVDException( new VDException( ex ) );
			}
		}

		/// <summary>
		/// Acts only when the focused event is the reference event. With the shaft window open, the
		/// stored reference range is pushed into the viewer; with it closed, the viewer's current
		/// range is saved as the new reference range.
		/// </summary>
		private void UpdateRefGraphRange()
		{
			ShaftCLRefSliceProps refSlice = this.ShaftCLRefSlice;

			DateTime begin;
			DateTime end;

			if ( lstvDates.FocusedItem != null && refSlice != null && refSlice.Identifier == (Guid)lstvDates.FocusedItem.Tag )
			{
				if ( ShaftCLWindow.IsShowing() )
				{
					m_DTVOLoadingData = true;
					m_DTVO.SetCurrentTimeRange( refSlice.Begin, refSlice.End );
					m_DTVOLoadingData = false;
				}
				else
				{
					m_DTVO.GetCurrentTimeRange( out begin, out end );
					this.ShaftCLRefSlice = new ShaftCLRefSliceProps( refSlice.Identifier, begin, end );
				}
				return;
			}
		}

		/// <summary>
		/// The viewer reports which cached handlers are present and which is active. The unchecked
		/// hash list is updated from them, and the active checksum changes only when an active
		/// handler exists.
		/// </summary>
		private void SaveTrendsParameterConfiguration()
		{
			List<RTTrendHandler> existingTrendHandlers = null;
			RTTrendHandler existingActiveHandler = null;
			m_DTVO.SaveTrendsParameterConfiguration( m_CacheTrendHandlers, ref existingTrendHandlers, ref existingActiveHandler );

			List<int> checkSum = CurrentUncheckedTrendHash;
			m_DTVO.UpdateHashesByHandlers( m_CacheTrendHandlers, existingTrendHandlers, ref checkSum );
			CurrentUncheckedTrendHash = checkSum;

			if ( existingActiveHandler != null )
			{
				CurrentTrendsActiveParameter = existingActiveHandler.GetComparisonCheckSum();
			}
		}

		/// <summary>
		/// Reverse of the save: the stored hashes and active checksum pick handlers from the cache,
		/// and the viewer applies them.
		/// </summary>
		private void LoadTrendsParameterConfiguration()
		{
			List<int> checkSum = CurrentUncheckedTrendHash;
			int activeTrendParamHash = CurrentTrendsActiveParameter;
			List<RTTrendHandler> existingTrendHandlers = null;
			RTTrendHandler existingActiveHandler = null;
			m_DTVO.GetHandlersByHash( m_CacheTrendHandlers, checkSum, activeTrendParamHash, ref existingTrendHandlers, ref existingActiveHandler );
			m_DTVO.LoadTrendsParameterConfiguration( m_CacheTrendHandlers, existingTrendHandlers, existingActiveHandler );
		}

		#endregion

		#region Command Handling

		private void CmdShowShaftCL_Execute( Command cmd )
		{
			MainForm.UseWaitCursorForLongOperation();
			DateTime begin;
			DateTime end;
			DateTime refGraphBegin;
			DateTime refGraphEnd;
			int cursorPosition;
			ShaftCLRefSliceProps refSlice;

			try
			{
				// Acts as a toggle; hiding also frees the window's data.
				if ( ShaftCLWindow.IsShowing() )
				{
					ShaftCLWindow.HideWin();
					ShaftCLWindow.FreeData();
				}
				else
				{
					m_DTVO.GetCurrentTimeRange( out begin, out end );
					// Without a reference event both reference bounds stay at default DateTime
					// values.
					refGraphBegin = new DateTime();
					refGraphEnd = new DateTime();
					refSlice = this.ShaftCLRefSlice;
					if ( refSlice != null )
					{
						refGraphBegin = refSlice.Begin;
						refGraphEnd = refSlice.End;
					}
					ShaftCLWindow.ShowAndLoadAllGraphs( m_Point,
						m_ShaftCentralLineDO, begin, end, m_ShaftCentralLineRefDO, refGraphBegin, refGraphEnd, true );

					m_DTVO.GetCursorPosition( out cursorPosition );
					// The flag is true when the focused event is the reference event, since both
					// data fields then hold the same object.
					ShaftCLWindow.SetCursorPosition( cursorPosition, m_ShaftCentralLineDO == m_ShaftCentralLineRefDO );
				}
			}
			catch ( VDException ex )
			{
				MainForm.TreatVDException( ex );
			}
			catch ( Exception ex )
			{
				MainForm.TreatVDException( new VDException( ex ) );
			}
		}

		private void CmdShowShaftCL_Update( Command cmd )
		{
			cmd.Visible = m_CanShowShaftCL;
			// Enabled needs shaft support, some date data in either the main or the reference
			// object, and a viewer with ActiveX.
			cmd.Enabled = cmd.Visible &&
				( ( m_ShaftCentralLineDO != null && m_ShaftCentralLineDO.Date.Length != 0 ) ||
				( m_ShaftCentralLineRefDO != null && m_ShaftCentralLineRefDO.Date.Length != 0 ) ) &&
				m_DTVO != null && m_DTVO.ActiveX != null;
			cmd.Checked = ShaftCLWindow.IsShowing();
		}

		private void CmdShowCascade_Execute( Command cmd )
		{
			MainForm.UseWaitCursorForLongOperation();
			DateTime begin;
			DateTime end;
			int cursorPosition;
			try
			{
				if ( TndSpecCascadeWindow.IsShowing() )
				{
					// Hiding the cascade keeps its data, unlike the shaft window.
					TndSpecCascadeWindow.HideWin();
				}
				else
				{
					m_DTVO.GetCurrentTimeRange( out begin, out end );
					TndSpecCascadeWindow.ShowForInterval( begin, end );
					m_DTVO.GetCursorPosition( out cursorPosition );
					TndSpecCascadeWindow.SetCursorPosition( cursorPosition );
				}
			}
			catch ( VDException ex )
			{
				MainForm.TreatVDException( ex );
			}
			catch ( Exception ex )
			{
				MainForm.TreatVDException( new VDException( ex ) );
			}
		}

		private void CmdShowCascade_Update( Command cmd )
		{
			cmd.Visible = m_CanShowCascade;
			cmd.Enabled = cmd.Visible &&
				m_DTVO != null && m_DTVO.ActiveX != null && TndSpecCascadeWindow.CanShowForDataLoaded();
			cmd.Checked = TndSpecCascadeWindow.IsShowing();
		}

		private void UpdateShaftCLWindow( bool loadRefGraph )
		{
			DateTime begin;
			DateTime end;
			ShaftCLRefSliceProps refSlice;
			// The range is read before any checks, so the viewer must already exist.
			m_DTVO.GetCurrentTimeRange( out begin, out end );

			// «апускаем, таки основную обработку календарей, чтобы стрелка на календар€х
			// была на своем месте в случае вызваемой перерисовки окна.
			Application.RaiseIdle( EventArgs.Empty );

			// Returns when the window is closed; it is reloaded only when already open.
			if ( !ShaftCLWindow.IsShowing() )
			{
				return;
			}

			MainForm.UseWaitCursorForLongOperation();

			if ( !m_CanShowShaftCL )
			{
				ShaftCLWindow.HideWin();
				return;
			}
			// When the command is disabled the window is left open as it is, and no data is
			// loaded.
			if ( !this.m_PageCmdController.Commands["ShowShaftCL"].Enabled )
			{
				return;
			}

			refSlice = this.ShaftCLRefSlice;

			if ( loadRefGraph )
			{
				DateTime refGraphBegin = new DateTime();
				DateTime refGraphEnd = new DateTime();
				if ( refSlice != null )
				{
					refGraphBegin = refSlice.Begin;
					refGraphEnd = refSlice.End;
				}

				ShaftCLWindow.ShowAndLoadAllGraphs( m_Point,
					m_ShaftCentralLineDO, begin, end, m_ShaftCentralLineRefDO, refGraphBegin, refGraphEnd, true );
			}
			else
			{
				// Only the main graph is reloaded. It is null when the focused event is the
				// reference event, since the reference graph already shows that data.
				ShaftCLWindow.ShowAndLoadMainGraph( m_Point,
					( refSlice == null || refSlice.Identifier != (Guid)lstvDates.FocusedItem.Tag )
						? m_ShaftCentralLineDO
						: null,
					begin, end, true );
			}
		}

		private void UpdateAdditionalWindows( bool loadRefGraph )
		{
			UpdateShaftCLWindow( loadRefGraph );

			DateTime begin;
			DateTime end;
			m_DTVO.GetCurrentTimeRange( out begin, out end );

			if ( !TndSpecCascadeWindow.IsShowing() )
			{
				return;
			}
			MainForm.UseWaitCursorForLongOperation();
			// The cascade is reloaded for the new range only while it stays allowed and enabled;
			// otherwise it is hidden.
			if ( m_CanShowCascade && m_PageCmdController.Commands["ShowCascade"].Enabled )
			{
				TndSpecCascadeWindow.ShowForInterval( begin, end );
			}
			else
			{
				TndSpecCascadeWindow.HideWin();
			}
		}

		private void DTVOCurrentTimeRangeChangedEventHandler( object sender, DeviceTrendViewerWorkerBase.CurrentTimeRangeChangedEventArgs e )
		{
			if ( m_DTVOLoadingData )
			{
				return;
			}

			ShaftCLRefSliceProps refSlice = this.ShaftCLRefSlice;

			// When the focused event is the reference event, the new range becomes the stored
			// reference range and both graphs reload.
			bool loadRefGraph = ( refSlice != null && refSlice.Identifier == (Guid)lstvDates.FocusedItem.Tag );

			if ( loadRefGraph )
			{
				this.ShaftCLRefSlice = new ShaftCLRefSliceProps( refSlice.Identifier, e.Begin, e.End );
			}

			UpdateAdditionalWindows( loadRefGraph );
		}

		private void DTVOCursorPositionChangedEventHandler( object sender, DeviceTrendViewerWorkerBase.CursorPositionChangedEventArgs e )
		{
			if ( m_DTVOLoadingData )
			{
				return;
			}

			int position;
			m_DTVO.GetCursorPosition( out position );

			if ( ShaftCLWindow.IsShowing() )
			{
				// The cascade and the shaft window each follow the viewer's cursor position only
				// while shown.
				ShaftCLWindow.SetCursorPosition( position, m_ShaftCentralLineDO == m_ShaftCentralLineRefDO );
			}
			if ( TndSpecCascadeWindow.IsShowing() )
			{
				TndSpecCascadeWindow.SetCursorPosition( position );
			}
		}

		private void CmdDeleteTrendSlice_Execute( Command cmd )
		{
			ListViewItem currentItem = lstvDates.FocusedItem;
			if ( currentItem == null )
			{
				return;
			}

			// Nothing is deleted unless the dialog returns Yes.
			if ( DlgDeleteMachineFastTrend.ShowIfNeeded( this, currentItem.Text, DlgDeleteMachineFastTrend.DeleteDataType.StopWay )
				!= DialogResult.Yes )
			{
				return;
			}

			try
			{
				Update();

				MainForm.UseWaitCursorForLongOperation();

				m_AnalysisModeController.DeleteTrendSlice( (Guid)currentItem.Tag );

				// A deleted reference event also clears the stored reference and the highlighted
				// item.
				if ( this.ShaftCLRefSlice != null && ShaftCLRefSlice.Identifier == (Guid)currentItem.Tag )
				{
					this.ShaftCLRefSlice = null;

				}

				if ( m_RefSliceItem == currentItem )
				{
					m_RefSliceItem = null;
				}

				// The neighbour at the same index is selected, or the previous one when the last
				// item was removed. For example, deleting index 2 of 3 leaves 2 items and selects
				// index 1. The attached selection handler then loads it.
				int index = currentItem.Index;

				lstvDates.Items.RemoveAt( index );

				if ( lstvDates.Items.Count > 0 )
				{
					if ( index > lstvDates.Items.Count - 1 )
					{
						lstvDates.Items[index - 1].Selected = true;
					}
					else
					{
						lstvDates.Items[index].Selected = true;
					}
				}
				else
				{
					TimeIntervalForDataAnalysis timeInterval = ModeWindow1DB.CurrentDBUserSettings.TimeInterval;
					DataPage.ShowHideMessageLabel( this, timeInterval.IntervalType == TimeIntervalForDataAnalysisTypes.All
						? ResourceLoaderStr.GetString( "MsgNoDataAtAll" )
						: string.Format( ResourceLoaderStr.GetString( "MsgNoDataForInterval" ),
							timeInterval.Begin.ToShortDateString(), timeInterval.End.ToShortDateString() ) );
				}
			}
			catch ( VDException ex )
			{
				MainForm.TreatVDException( ex );
			}
		}

		private void CmdDeleteTrendSlice_Update( Command cmd )
		{
			cmd.Enabled = lstvDates.FocusedItem != null;
		}

		private void CmdSetRefSlice_Execute( Command cmd )
		{
			// Toggles: a focused non-reference item becomes the reference, and the current
			// reference item is cleared.
			cmd.Checked = !cmd.Checked;

			if ( m_RefSliceItem != null )
			{
				m_RefSliceItem.ToolTipText = string.Empty;
				m_RefSliceItem.BackColor = lstvDates.BackColor;
			}

			m_RefSliceItem = cmd.Checked ? lstvDates.FocusedItem : null;

			if ( m_RefSliceItem != null )
			{
				m_RefSliceItem.ToolTipText = ResourceLoaderStr.GetString("BaseGraph");
				m_RefSliceItem.BackColor = Color.LightBlue;
			}

			DateTime begin;
			DateTime end;
			m_DTVO.GetCurrentTimeRange( out begin, out end );

			// The new reference event takes the viewer's current range as its graph range.
			this.ShaftCLRefSlice = cmd.Checked
				? new ShaftCLRefSliceProps( (Guid)lstvDates.FocusedItem.Tag, begin, end )
				: null;

			LoadRefGraphDO();

			ShaftCLWindow.SetRefGraphVisible( mnuRefGraph.Checked );

			UpdateShaftCLWindow( true );
		}

		private void CmdSetRefSlice_Update( Command cmd )
		{
			cmd.Enabled = ( lstvDates.Items.Count > 0 );
			// Checked only while the reference item has focus, so running the command on any other
			// item makes that item the reference.
			cmd.Checked = m_RefSliceItem != null && m_RefSliceItem.Focused;
		}
		#endregion

		#region Localization

		protected override void LocalizeAndLoadImages()
		{
			// The image keys added here must match the ImageKey values given to the toolbar
			// buttons below.
			img16x16.Images.Clear();
			img24x24.Images.Clear();

			img16x16.Images.Add("ShaftCL", ResourceLoaderGra.GetBitmap("ShaftCL_16x16"));
			img24x24.Images.Add("ShaftCL", ResourceLoaderGra.GetBitmap("ShaftCL_24x24"));

			img16x16.Images.Add("Cascade", ResourceLoaderGra.GetBitmap("Cascade_16x16"));
			img24x24.Images.Add("Cascade", ResourceLoaderGra.GetBitmap("Cascade_24x24"));

			ToolBarIcons toolbarIcons = new ToolBarIcons( img16x16, img24x24 );
			tbrDataPageToolbar.Tag = toolbarIcons;
			tbrDataPageToolbar.ImageList = img16x16;

			tsbShowShaftCL.Text = ResourceLoaderStr.GetString("tsbShowShaftCLText");
			tsbShowShaftCL.ToolTipText = ResourceLoaderStr.GetString("tsbShowShaftCLToolTip");
			tsbShowShaftCL.ImageKey = "ShaftCL";

			tsbShowCascade.Text = ResourceLoaderStr.GetString("tsbShowCascadeText");
			tsbShowCascade.ToolTipText = ResourceLoaderStr.GetString("tsbShowCascadeToolTip");
			tsbShowCascade.ImageKey = "Cascade";

			lstvDates.Columns[0].Text = ResourceLoaderStr.GetString( "DPPointSignals_DateTime" );
			mnuRefGraph.Text = ResourceLoaderStr.GetString("BaseGraph");
			mnuDelete.Text = ResourceLoaderStr.GetString( "mnuEditDeleteText" );
			mnuDelete.Image = ResourceLoaderGra.GetBitmap( "Delete-Blue_16x16" );
		}
		#endregion

		protected override void OnVisibleChanged( EventArgs e )
		{
			if ( this.Visible )
			{
				// On the first hide the page stores the current control value, and every hide
				// restores the value taken at construction. Each later show puts the stored value
				// back, so the page and the rest of the application each keep their own value.
				if ( m_ControlFPIsStored )
				{
					UnsafeNativeMethods._controlfp( m_StopwaysControlFP, 0xFFFFF );
				}
			}
			else
			{
				if ( !m_ControlFPIsStored )
				{
					m_ControlFPIsStored = true;
					m_StopwaysControlFP = UnsafeNativeMethods._controlfp( 0, 0 );
				}

				UnsafeNativeMethods._controlfp( m_DefaultControlFP, 0xFFFFF );

				// The shaft and cascade windows are hidden along with the page but keep their
				// data.
				ShaftCLWindow.HideWin();
				TndSpecCascadeWindow.HideWin();
			}
			base.OnVisibleChanged( e );
		}

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}

			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The selection handler starts attached here; DisableEventHandlers and EnableEventHandlers
		/// then toggle it.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( DPPointStopways ) );
            this.lstvDates = new System.Windows.Forms.ListView();
            this.colDate = new System.Windows.Forms.ColumnHeader();
            this.cmnuStopways = new System.Windows.Forms.ContextMenuStrip( this.components );
            this.mnuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRefGraph = new System.Windows.Forms.ToolStripMenuItem();
            this.pointChannelTabs = new Zenledor.VDE.PointChannelTabs();
            this.splitter = new System.Windows.Forms.Splitter();
            this.tbrDataPageToolbar = new System.Windows.Forms.ToolStrip();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbShowShaftCL = new System.Windows.Forms.ToolStripButton();
            this.tsbShowCascade = new System.Windows.Forms.ToolStripButton();
            this.img16x16 = new System.Windows.Forms.ImageList( this.components );
            this.img24x24 = new System.Windows.Forms.ImageList( this.components );
            ( (System.ComponentModel.ISupportInitialize)( this.errorProvider ) ).BeginInit();
            this.cmnuStopways.SuspendLayout();
            this.tbrDataPageToolbar.SuspendLayout();
            this.SuspendLayout();
            // 
            // lstvDates
            // 
            this.lstvDates.Columns.AddRange( new System.Windows.Forms.ColumnHeader[] {
            this.colDate} );
            this.lstvDates.ContextMenuStrip = this.cmnuStopways;
            this.lstvDates.Dock = System.Windows.Forms.DockStyle.Left;
            this.lstvDates.FullRowSelect = true;
            this.lstvDates.HideSelection = false;
            this.lstvDates.LabelWrap = false;
            this.lstvDates.Location = new System.Drawing.Point( 0, 0 );
            this.lstvDates.Margin = new System.Windows.Forms.Padding( 2 );
            this.lstvDates.MultiSelect = false;
            this.lstvDates.Name = "lstvDates";
            this.lstvDates.OwnerDraw = true;
            this.lstvDates.ShowItemToolTips = true;
            this.lstvDates.Size = new System.Drawing.Size( 150, 500 );
            this.lstvDates.TabIndex = 1;
            this.lstvDates.UseCompatibleStateImageBehavior = false;
            this.lstvDates.View = System.Windows.Forms.View.Details;
            this.lstvDates.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler( this.lstvDates_DrawColumnHeader );
            this.lstvDates.MouseClick += new System.Windows.Forms.MouseEventHandler( this.lstvDates_MouseClick );
            this.lstvDates.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler( this.lstvDates_DrawItem );
            this.lstvDates.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler( this.lstvDates_ColumnClick );
            this.lstvDates.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler( this.lstvDates_ItemSelectionChanged );
            // 
            // colDate
            // 
            this.colDate.Text = "Дата/Время";
            this.colDate.Width = 91;
            // 
            // cmnuStopways
            // 
            this.cmnuStopways.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.mnuDelete,
            this.mnuRefGraph} );
            this.cmnuStopways.Name = "cmnuStopways";
            this.cmnuStopways.ShowItemToolTips = false;
            this.cmnuStopways.Size = new System.Drawing.Size( 172, 70 );
            this.cmnuStopways.Opening += new System.ComponentModel.CancelEventHandler( this.cmnuStopways_Opening );
            // 
            // mnuDelete
            // 
            this.mnuDelete.Name = "mnuDelete";
            this.mnuDelete.Size = new System.Drawing.Size( 171, 22 );
            this.mnuDelete.Text = "Удалить";
            // 
            // mnuRefGraph
            // 
            this.mnuRefGraph.Name = "mnuRefGraph";
            this.mnuRefGraph.Size = new System.Drawing.Size( 171, 22 );
            this.mnuRefGraph.Text = "Опорный график";
            // 
            // pointChannelTabs
            // 
            this.pointChannelTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pointChannelTabs.Location = new System.Drawing.Point( 153, 0 );
            this.pointChannelTabs.Margin = new System.Windows.Forms.Padding( 4 );
            this.pointChannelTabs.Name = "pointChannelTabs";
            this.pointChannelTabs.Size = new System.Drawing.Size( 347, 500 );
            this.pointChannelTabs.TabIndex = 2;
            this.pointChannelTabs.TabPageShown += new System.EventHandler<Zenledor.VDE.PointChannelTabs.ChannelTabEventArgs>( this.pointChannelTabs_TabPageShown );
            this.pointChannelTabs.TabPageHiding += new System.EventHandler<Zenledor.VDE.PointChannelTabs.ChannelTabEventArgs>( this.pointChannelTabs_TabPageHiding );
            // 
            // splitter
            // 
            this.splitter.Location = new System.Drawing.Point( 150, 0 );
            this.splitter.Margin = new System.Windows.Forms.Padding( 2 );
            this.splitter.Name = "splitter";
            this.splitter.Size = new System.Drawing.Size( 3, 500 );
            this.splitter.TabIndex = 3;
            this.splitter.TabStop = false;
            // 
            // tbrDataPageToolbar
            // 
            this.tbrDataPageToolbar.BackColor = System.Drawing.SystemColors.Control;
            this.tbrDataPageToolbar.Dock = System.Windows.Forms.DockStyle.None;
            this.tbrDataPageToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tbrDataPageToolbar.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator4,
            this.tsbShowShaftCL,
            this.tsbShowCascade} );
            this.tbrDataPageToolbar.Location = new System.Drawing.Point( 170, 34 );
            this.tbrDataPageToolbar.Name = "tbrDataPageToolbar";
            this.tbrDataPageToolbar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tbrDataPageToolbar.Size = new System.Drawing.Size( 9, 25 );
            this.tbrDataPageToolbar.TabIndex = 0;
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size( 6, 25 );
            // 
            // tsbShowShaftCL
            // 
            this.tsbShowShaftCL.Enabled = false;
            this.tsbShowShaftCL.Image = ( (System.Drawing.Image)( resources.GetObject( "tsbShowShaftCL.Image" ) ) );
            this.tsbShowShaftCL.Name = "tsbShowShaftCL";
            this.tsbShowShaftCL.Size = new System.Drawing.Size( 70, 33 );
            this.tsbShowShaftCL.Text = "Центр вала";
            this.tsbShowShaftCL.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbShowShaftCL.Visible = false;
            // 
            // tsbShowCascade
            // 
            this.tsbShowCascade.Enabled = false;
            this.tsbShowCascade.Image = ( (System.Drawing.Image)( resources.GetObject( "tsbShowCascade.Image" ) ) );
            this.tsbShowCascade.Name = "tsbShowCascade";
            this.tsbShowCascade.Size = new System.Drawing.Size( 98, 33 );
            this.tsbShowCascade.Text = "Каскад спектров";
            this.tsbShowCascade.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbShowCascade.Visible = false;
            // 
            // img16x16
            // 
            this.img16x16.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.img16x16.ImageSize = new System.Drawing.Size( 16, 16 );
            this.img16x16.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // img24x24
            // 
            this.img24x24.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.img24x24.ImageSize = new System.Drawing.Size( 24, 24 );
            this.img24x24.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // DPPointStopways
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.tbrDataPageToolbar );
            this.Controls.Add( this.pointChannelTabs );
            this.Controls.Add( this.splitter );
            this.Controls.Add( this.lstvDates );
            this.Margin = new System.Windows.Forms.Padding( 2 );
            this.Name = "DPPointStopways";
            ( (System.ComponentModel.ISupportInitialize)( this.errorProvider ) ).EndInit();
            this.cmnuStopways.ResumeLayout( false );
            this.tbrDataPageToolbar.ResumeLayout( false );
            this.tbrDataPageToolbar.PerformLayout();
            this.ResumeLayout( false );
            this.PerformLayout();
        }
		#endregion
	}
}
