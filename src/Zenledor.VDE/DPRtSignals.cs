/*
 * Shows the realtime orbit measurements of one measuring point and draws their signals in a
 * viewer. The upper list holds the measurements in the point's orbit storage. The lower list holds
 * the creation times of measurements cached from a device's memory. The nested ChannelTabWorker
 * hosts the viewer for the shown channel tab and maps measurement Guids to viewer signal ids.
 * LoadDataFrom binds the page, fills both lists and subscribes to point and device events, and
 * FreeDataLoaded reverses this. Checking, selecting and dragging items in either list load, unload
 * and select signals through that worker, and the viewer's active signal is reflected back into
 * the upper list's selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Zenledor.AstdGUITools;
using Zenledor.DomainObjects;
using Zenledor.VDECompare;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;
using Zenledor.VDERealtime;
using IMachineDataSource = Zenledor.VDE.ModeWindowRealtime.IMachineDataSource;
using Zenledor.VDEaxSVO;

namespace Zenledor.VDE
{
	class DPRtSignals : DataPage
	{
		#region Constants
		/// <summary>
		/// Resource keys for the page caption and icon; the icon also fills the image list that
		/// both measurement lists share.
		/// </summary>
		public static string CaptionResName = "DPPointSignals_Title";
		public static string IconResName = "Signals";
		#endregion

		/// <summary>
		/// Created when the first channel tab is shown and kept across later tab switches, then
		/// released in BeforeDestroy. While it is null, signal loading, selection, dragging and
		/// copying all return without doing anything.
		/// </summary>
		ChannelTabWorker m_ChannelTabWorker;

		/// <summary>
		/// Set by LoadDataFrom and cleared by FreeDataLoaded; m_DataSource can stay set while
		/// m_PointNode is null when the source's DataSource is not an RTPointNode.
		/// </summary>
		IMachineDataSource m_DataSource;
		RTPointNode m_PointNode;
		/// <summary>
		/// Private lock taken around every search of the device orbit storage by creation time, so
		/// the list-driven loads and selections in this class do not interleave with one another.
		/// </summary>
		private readonly Object m_LockerDeviceFileMetaData;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ContextMenuStrip cmnuSignals;
		private System.Windows.Forms.ToolStripMenuItem mnuCopyToClipboard;
		private PointChannelTabs pointChannelTabs;
		private System.Windows.Forms.ListView lstvMeasurements;
		private System.Windows.Forms.ColumnHeader colTime;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.SplitContainer splitContainer;
		private System.Windows.Forms.ListView lstvMeasurementsInDevice;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ToolTip toolTip1;

		#region Constructor
		/// <summary>
		/// The lower list starts collapsed; LoadDataFrom shows it only when it finds a modular
		/// vibrometer among the machine's online devices. The copy command is registered with the
		/// page command controller and bound to the menu item, so its Update handler decides
		/// whether the item is enabled.
		/// </summary>
		public DPRtSignals()
		{
			InitializeComponent();
			splitContainer1.Panel2Collapsed = true;
			
			var imgList = new ImageList();
			IconTools.AddIconFromResources(imgList, IconResName);
			m_LockerDeviceFileMetaData = new object();

			// Both lists get the same image list, owner-draw handlers and one transparent child
			// panel that later carries a tooltip.
			_UpdateListView(lstvMeasurements, imgList);
			_UpdateListView(lstvMeasurementsInDevice, imgList);

			var cmdCopyToClipboard = new Command("CopyToClipboard",
				OnCmdCopyToClipboardExecute, OnCmdCopyToClipboardUpdate);
			m_PageCmdController.Commands.Add(cmdCopyToClipboard);
			cmdCopyToClipboard.CommandInstances.Add(mnuCopyToClipboard);
		}
		#endregion

		#region DataPage Overridables
		/// <summary>
		/// Order matters: the channel tabs are renewed first, then the header and lower panel are
		/// chosen, the upper list is filled, the device cache is mirrored and events are subscribed
		/// last, once m_PointNode is set. The method returns without touching the lists when the
		/// object is not an IMachineDataSource or its DataSource is not an RTPointNode.
		/// </summary>
		public override void LoadDataFrom(object dataObject)
		{
			m_DataSource = dataObject as IMachineDataSource;
			if (m_DataSource == null) return;

			m_PointNode = m_DataSource.DataSource as RTPointNode;
			if (m_PointNode == null) return;

			pointChannelTabs.SetSignalType(SignalTypes.Orbit);
			pointChannelTabs.RenewTabPages(m_PointNode.PointNode);

            // Only the first device the enumeration yields decides the layout, because both
            // branches break after it. If that device is a modular vibrometer, the header switches
            // to the in-memory caption and the lower panel opens; later devices are never
            // examined.
            int onlineDevicesCount = m_PointNode.PointNode.ParentMachine.OnlineDevices.Count;
            if (onlineDevicesCount > 0)
            {
                System.Collections.IEnumerator ids = m_PointNode.PointNode.ParentMachine.OnlineDevices.GetEnumerator();
                while (ids.MoveNext())
                {
                    OnlineDeviceNode devNode = ((KeyValuePair<Guid,OnlineDeviceNode>)(ids.Current)).Value;
                    if (devNode.DeviceGroup.Equals(DeviceGroups.ModularVibrometers))
                    {
                        lstvMeasurements.Columns[0].Text = ResourceLoaderStr.GetString("textRealtimeMeasurementsInMemory");
                        splitContainer1.Panel2Collapsed = false;
                        break;
                    }
                    else
                    {
                        lstvMeasurements.Columns[0].Text = ResourceLoaderStr.GetString("textRealtimeMeasurementsTime");
                        splitContainer1.Panel2Collapsed = true;
                        break;
                    }
                }
            }
            else
            {
                lstvMeasurements.Columns[0].Text = ResourceLoaderStr.GetString("textRealtimeMeasurementsTime");
                splitContainer1.Panel2Collapsed = true;
            }

			// Rebuilds the upper list and restores the check marks from each data item's
			// SignalChecked flag.
			LoadMeasurements();
			this.Update();

			// Mirrors the device cache only after the upper list is filled; this does nothing when
			// the point has no device or no device storage.
			SynchronizeCachedMeasurments();

			SubscribeToEvents();
		}
		/// <summary>
		/// Returns early when nothing is bound. It unsubscribes before nulling the fields because
		/// UnsubscribeFromEvents reads m_PointNode. It saves the viewer settings but keeps the
		/// worker and its loaded signals.
		/// </summary>
		public override void FreeDataLoaded()
		{
			if (m_PointNode == null) return;

			UnsubscribeFromEvents();

			ClearMeasurements();
			if (m_ChannelTabWorker != null)
			{
				m_ChannelTabWorker.SaveSvoProps();
			}

			m_DataSource = null;
			m_PointNode = null;
		}
		/// <summary>
		/// Saves the viewer settings, destroys the viewer and detaches the active-measurement
		/// handler before dropping the worker, so the viewer cannot call back into a destroyed
		/// page.
		/// </summary>
		public override void BeforeDestroy()
		{
			if (m_ChannelTabWorker != null)
			{
				m_ChannelTabWorker.SaveSvoProps();
				m_ChannelTabWorker.DestroyActiveX();
				m_ChannelTabWorker.ActiveMeasurementChanged -= OnActiveMeasurementChanged;

				m_ChannelTabWorker = null;
			}
			base.BeforeDestroy();
		}
		/// <summary>
		/// The tooltips attach to each list's hidden panel rather than to the list itself;
		/// _ListView_DrawColumnHeader moves that panel over the header, so a tooltip shows when the
		/// pointer is over the header.
		/// </summary>
		protected override void LocalizeAndLoadImages()
		{
			lstvMeasurements.Columns[0].Text = ResourceLoaderStr.GetString("textRealtimeMeasurementsTime");
            lstvMeasurementsInDevice.Columns[0].Text = ResourceLoaderStr.GetString("textRealtimeMeasurementsInDevice");
			
			mnuCopyToClipboard.Text = ResourceLoaderStr.GetString("DPPointSignals_CopyToClipboardMenu");
			mnuCopyToClipboard.Image = ResourceLoaderGra.GetBitmap("Copy_16x16");

            this.toolTip1.SetToolTip(this._GetPanelFrom(lstvMeasurements), ResourceLoaderStr.GetString("toolTipRealtimeMeasurementsInMemory"));
            this.toolTip1.SetToolTip(this._GetPanelFrom(lstvMeasurementsInDevice), ResourceLoaderStr.GetString("toolTipRealtimeMeasurementsInDevice"));
		}
		#endregion

		#region ListView events
		/// <summary>
		/// Both the header and the items keep default drawing; owner draw is switched on so the
		/// header-draw event can reposition the tooltip panel. Returns without changes for a null
		/// list.
		/// </summary>
		void _UpdateListView(ListView listView, ImageList imgList)
		{
			if (listView == null) return;

			listView.SmallImageList = imgList;
			listView.LargeImageList = imgList;

			listView.OwnerDraw = true;
			listView.DrawColumnHeader += _ListView_DrawColumnHeader;
			listView.DrawItem += _ListView_DrawItem;

			var panel = new Panel();
			panel.BackColor = Color.Transparent;
			listView.Controls.Add(panel);
		}

        /// <summary>
        /// Returns the first Panel among the list's child controls, which is the one added by
        /// _UpdateListView, or null if there is none.
        /// </summary>
        private Panel _GetPanelFrom(ListView listView)
        {
            if (listView == null) return null;

            Panel retPanel = null;
            foreach (Control ctrl in listView.Controls)
            {
                if (ctrl is Panel)
                {
                    retPanel = ctrl as Panel;
                    break;
                }
            }
            return retPanel;
        }

		/// <summary>
		/// Each header repaint resizes the tooltip panel to the header bounds, inside a layout
		/// suspension, so the panel follows column resizing.
		/// </summary>
		void _ListView_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
		{
			var listView = sender as ListView;
			if (listView == null) return;

			listView.SuspendLayout();
            _GetPanelFrom(listView).Bounds = e.Bounds;
            e.DrawDefault = true;
            listView.ResumeLayout();
		}
        /// <summary>
        /// Draws the default item and writes the first column's width back with the same value it
        /// read.
        /// </summary>
        void _ListView_DrawItem(object sender, DrawListViewItemEventArgs e)
		{
            var listViewTag = sender as ListView;
            if (listViewTag == null) return;
            
            var columnWidth = listViewTag.Columns[0].Width;

            e.DrawDefault = true;
            listViewTag.Columns[0].Width = columnWidth;
		}
		#endregion

		#region Realtime OrbitData
		void ClearMeasurements()
		{
			lstvMeasurements.Items.Clear();
		}
		/// <summary>
		/// Upper list items are named by their measurement Guid, so RefreshSignals and
		/// OnActiveMeasurementChanged can find them by key. The item icon starts at index 0 and
		/// RefreshSignals later updates it.
		/// </summary>
		void LoadMeasurements()
		{
			ClearMeasurements();

			foreach(OrbitDataItem odt in m_PointNode.OrbitDataStorage)
				lstvMeasurements.Items.Add(new ListViewMeasurementItem(odt));

			// отмечаем измерения, у которых установлен флаг загрузки сигнала;
			// если таких нет, отмечаем первое измерение
			bool needCheckFirst = true;
			// Checks every item whose data item carries SignalChecked, scrolling each into view;
			// the flag lives on the OrbitDataItem, so it survives a rebuild of the list.
			foreach (ListViewItem item in lstvMeasurements.Items)
			{
				var listViewMeasurement = item as ListViewMeasurementItem;
				if (listViewMeasurement == null) continue;

				if (listViewMeasurement.SignalChecked)
				{
					item.Checked = true;
					item.EnsureVisible();
					needCheckFirst = false;
				}
			}
			// Example: with three stored measurements and none flagged, only item 0 is checked; an
			// empty storage leaves nothing checked.
			if (needCheckFirst && lstvMeasurements.Items.Count > 0)
			{
				var firstItem = lstvMeasurements.Items[0];
				firstItem.Checked = true;
				firstItem.EnsureVisible();
			}

		}
		/// <summary>
		/// Item text is DateTime.ToString in the current culture, which drops milliseconds. The
		/// handlers that parse it back therefore match within a one-second window: a device time of
		/// 12:00:00.750 gives the text 12:00:00, which parses to 12:00:00.000, a difference of 750
		/// ms.
		/// </summary>
		void SynchronizeCachedMeasurments()
		{
			lstvMeasurementsInDevice.Items.Clear();

			if (m_PointNode.Device == null || m_PointNode.Device.OrbitsFromDeviceStorage == null) return;

			Dictionary<DateTime, bool> localCopy = m_PointNode.Device.OrbitsFromDeviceStorage.DataChecksCopy;
			// Iterates a copy of the DataChecks table, so the enumeration is independent of later
			// changes to the storage.
			foreach (DateTime key in localCopy.Keys)
			{
				AddItemToListMeasurementsInDevice(key.ToString());
			}
		}
		#endregion

		#region Main events
		/// <summary>
		/// The storage list handler is removed before it is added, so subscribing twice still
		/// leaves one registration. The point and device handlers are added without that guard.
		/// </summary>
		private void SubscribeToEvents()
		{
			if (m_PointNode != null)
			{
				m_PointNode.OrbitDataChanged += OnMeasurementsChanged;
				if (m_PointNode.Device != null)
				{
					m_PointNode.Device.RegimeStateChanged += OnRegimeChanged;
					m_PointNode.Device.ConnectionStateChanged += OnConnectionChanged;

					if (m_PointNode.Device.OrbitsFromDeviceStorage != null)
					{
						m_PointNode.Device.OrbitsFromDeviceStorage.ListDeviceFileMetaDataChanged -= OnListChanged;
						m_PointNode.Device.OrbitsFromDeviceStorage.ListDeviceFileMetaDataChanged += OnListChanged;
					}
				}
			}
		}
		/// <summary>
		/// Mirrors SubscribeToEvents and reads the same m_PointNode and Device, so it must run
		/// before those fields are cleared.
		/// </summary>
		private void UnsubscribeFromEvents()
		{
			if (m_PointNode != null)
			{
				m_PointNode.OrbitDataChanged -= OnMeasurementsChanged;
				if (m_PointNode.Device != null)
				{
					m_PointNode.Device.RegimeStateChanged -= OnRegimeChanged;
					m_PointNode.Device.ConnectionStateChanged -= OnConnectionChanged;
					if (m_PointNode.Device.OrbitsFromDeviceStorage != null)
					{
						m_PointNode.Device.OrbitsFromDeviceStorage.ListDeviceFileMetaDataChanged -= OnListChanged;
					}
				}
			}
		}
		#endregion

		//Загружаем сигнал при изменении галочки
		#region Measurements signals

		private bool CanLoadMeasurement(ListViewMeasurementItem item)
		{
			// A measurement is loadable only when the viewer exists, its channel can request data,
			// and the item has a wave id for that channel. GetChannelMeasurementId returns
			// Guid.Empty when no wave exists, which counts as not loadable.
			if (item == null) return false;
			if (m_ChannelTabWorker == null) return false;
			if (m_ChannelTabWorker.CanLoadSignals == false) return false;
			return item.GetChannelMeasurementId(m_ChannelTabWorker.Channel.ChannelNdx) != Guid.Empty;
		}
        /// <summary>
        /// Reconciles the viewer with both lists in three passes: it drops unchecked upper-list
        /// signals, syncs every upper-list item, then loads each checked device measurement.
        /// Finally it re-selects the selected upper-list item.
        /// </summary>
        void RefreshSignals(PointChannelTabs.ChannelTabData tabData)
        {
            if (m_ChannelTabWorker == null)
            {
                return;
            }

            //удаляем сигналы, которые есть на графике,
            //но для которых не выбран флаг
            var workerMeasurements = m_ChannelTabWorker.Measurements;
            // Measurements is a copied array, so unloading inside this loop does not change the
            // collection being enumerated. A signal is dropped only when its Guid names an
            // upper-list item that is unchecked and no checked device-list item has that key.
            foreach (var wkrMeasurementId in workerMeasurements)
            {
                if (lstvMeasurements.CheckedItems.ContainsKey(wkrMeasurementId.ToString()) == false
                    && lstvMeasurements.Items.ContainsKey(wkrMeasurementId.ToString())
                    && lstvMeasurementsInDevice.CheckedItems.ContainsKey(wkrMeasurementId.ToString()) == false)
                {
                    m_ChannelTabWorker.UnloadChannelSignal(wkrMeasurementId);
                }
            }

            // идем по списку закэшированных кривых и обновляем сигналы
            foreach (ListViewMeasurementItem measurementItem in lstvMeasurements.Items)
            {
                // Icon 0 marks a loadable item and -1 removes the icon. A checked item that can no
                // longer load is unchecked and unloaded, which keeps the check marks consistent
                // with what the viewer can show.
                if (CanLoadMeasurement(measurementItem))
                {
                    measurementItem.ImageIndex = 0;
                    if (measurementItem.Checked)
                    {
                        // LoadChannelSignal ignores ids that are already loaded, so repeated
                        // refreshes do not add duplicate signals.
                        m_ChannelTabWorker.LoadChannelSignal(
                            measurementItem.MeasurementId, measurementItem.Measurement);
                    }
                }
                else
                {
                    measurementItem.ImageIndex = -1;
                    if (measurementItem.Checked)
                    {
                        measurementItem.Checked = false;
                        m_ChannelTabWorker.UnloadChannelSignal(
                            measurementItem.MeasurementId);
                    }
                }
            }
            
            // идем по списку измерений, которые есть в памяти НСД и загружаем все измерения.
            foreach (ListViewItem itemInDevice in lstvMeasurementsInDevice.Items)
            {
                if (itemInDevice.Checked)
                {
                    DateTime itemCreationDateTime;

                    // A device item whose text fails to parse ends the whole refresh at this
                    // point, so later device items and the selection restore are skipped.
                    var isParsing = DateTime.TryParse(itemInDevice.Text, out itemCreationDateTime);

                    if (isParsing == false)
                    {
                        return;
                    }

                    lock (m_LockerDeviceFileMetaData)
                    {
                        // поиск измерения в памяти НСД
                        foreach (var creatonTimeDevice in m_PointNode.Device.OrbitsFromDeviceStorage.GetDataCreationTimeCollection())
                        {

                            // Accepts a device time between 0 and 999 ms after the parsed text
                            // time, which covers the milliseconds lost in the list text; any other
                            // offset is skipped.
                            var myPeriod = (creatonTimeDevice - itemCreationDateTime);
                            if (myPeriod.TotalMilliseconds < 1000 && myPeriod.TotalMilliseconds >= 0)
                            {
                                var dfmd = m_PointNode.Device.OrbitsFromDeviceStorage.GetDeviceFileMetaData(creatonTimeDevice);
                                // ItemChecked is asked for the measurement data; when it returns
                                // null, the cached Datas entry for that time is used instead.
                                var odt = m_PointNode.Device.OrbitsFromDeviceStorage.ItemChecked(m_PointNode, dfmd);
                                // если измерение не прочитано, берем его из кэша
                                if (odt == null)
                                {
                                    odt = m_PointNode.Device.OrbitsFromDeviceStorage.Datas[creatonTimeDevice];
                                }

                                //здесь загружается сигнал
                                if (m_PointNode.Device.OrbitsFromDeviceStorage.DataChecks.ContainsKey(creatonTimeDevice))
                                {
                                    m_PointNode.Device.OrbitsFromDeviceStorage.DataChecks[creatonTimeDevice] = true;
                                }
                                m_ChannelTabWorker.LoadChannelSignal(odt.DOIdentifier, odt);
                            }
                        }
                    }
                }
            }

            //восстанавливаем выделение выбранной кривой
            if (lstvMeasurements.SelectedItems.Count != 0)
            {
                var listViewMeasurement = lstvMeasurements.SelectedItems[0] as ListViewMeasurementItem;
                if (listViewMeasurement != null)
                {
                    m_ChannelTabWorker.SelectChannelSignal(listViewMeasurement.MeasurementId);
                }
            }

        }

		#endregion

		#region Copying process
		/// <summary>
		/// Builds one transfer object per loadable item, with the channel's wave id, measurement
		/// time, rotation info and channel info. Items that are not loadable are skipped, so the
		/// array can be empty.
		/// </summary>
		SignalTransferDO[] MakeSignalTransferDOs(RTVibroChannelNode channel, IEnumerable<ListViewMeasurementItem> items)
		{
			var result = new List<SignalTransferDO>();
			foreach (var item in items)
			{
				if (CanLoadMeasurement(item) == false) continue;
				
				var signalTransferDO = new SignalTransferDO();
				var dataAttribs = new DataAttributes();
				dataAttribs.DataId = item.GetChannelMeasurementId(channel.ChannelNdx);
				dataAttribs.DateTime = item.Measurement.DateTime;

				SignalTransferDORTHelper.InitsignalTransferDO(signalTransferDO, channel.ProgrammNode, dataAttribs);
				SignalTransferDORTHelper.LoadRotationInfos(signalTransferDO.RotationInfoCollection,
					m_PointNode.PointNode, m_PointNode.TachoMapping, item.Measurement);
				SignalTransferDORTHelper.AddChannelInfo(signalTransferDO.Channel,
					channel.ProgrammNode,
					channel.ChannelNdx,
					item.Measurement
					);

				result.Add(signalTransferDO);
			}

			return result.ToArray();
		}
		#endregion

		#region Events from realtime
		/// <summary>
		/// Clears SignalChecked on every stored item before the rebuild, so after any storage
		/// change LoadMeasurements falls back to checking only the first measurement.
		/// </summary>
		void OnMeasurementsChanged(object sender, RTSignalsDataArgs e)
		{
			foreach (OrbitDataItem localODI in m_PointNode.OrbitDataStorage)
			{
				localODI.SignalChecked = false;
			}
			LoadMeasurements();
		}
		/// <summary>
		/// Acts only when no device is online or every online device is a modular vibrometer; the
		/// first other device found returns early. Going online rebuilds the device list from the
		/// cache, and going offline empties it.
		/// </summary>
		void OnConnectionChanged(object sender, RTDeviceConnectionStateArgs e)
		{
            if (m_PointNode.PointNode.ParentMachine.OnlineDevices.Count > 0)
            {
                System.Collections.IEnumerator ids = m_PointNode.PointNode.ParentMachine.OnlineDevices.GetEnumerator();
                while (ids.MoveNext())
                {
                    OnlineDeviceNode devNode = ((KeyValuePair<Guid, OnlineDeviceNode>)(ids.Current)).Value;
                    if (!devNode.DeviceGroup.Equals(DeviceGroups.ModularVibrometers))
                        return;
                }
            }
			switch (e.ConnectionState)
			{
				case RTOnlineDeviceConnectionStates.ODCS_Online:
					lstvMeasurementsInDevice.Items.Clear();
					SynchronizeCachedMeasurments();
					break;
				case RTOnlineDeviceConnectionStates.ODCS_Offline:
					lstvMeasurementsInDevice.Items.Clear();
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// Acts only when at least one device is online and all of them are modular vibrometers. A
		/// Reconnected state empties the device list without refilling it.
		/// </summary>
		void OnRegimeChanged(object sender, RTDeviceRegimeStateArgs e)
		{
            if (m_PointNode.PointNode.ParentMachine.OnlineDevices.Count > 0)
            {
                System.Collections.IEnumerator ids = m_PointNode.PointNode.ParentMachine.OnlineDevices.GetEnumerator();
                while (ids.MoveNext())
                {
                    OnlineDeviceNode devNode = ((KeyValuePair<Guid, OnlineDeviceNode>)(ids.Current)).Value;
                    if (!devNode.DeviceGroup.Equals(DeviceGroups.ModularVibrometers))
                        return;
                }
                if (e.regimeState.Equals(RTOnlineDeviceRegimeStates.Reconnected))
                    lstvMeasurementsInDevice.Items.Clear();
            }
		}
		void OnSeanceStarted(object sender, EventArgs e)
		{
		}
		#endregion

		#region UI events

		/// <summary>
		/// Runs before the check state changes. Checking sets SignalChecked and then vetoes the
		/// change by resetting NewValue when the measurement cannot load, so unloadable items never
		/// end up checked. Unchecking clears the flag.
		/// </summary>
		void OnMeasurementItemCheck(object sender, ItemCheckEventArgs e)
		{
			var item = lstvMeasurements.Items[e.Index] as ListViewMeasurementItem;
			if (item == null) return;

			if (e.CurrentValue == CheckState.Unchecked && e.NewValue == CheckState.Checked)
			{
				item.SignalChecked = true;
				if (CanLoadMeasurement(item) == false)
				{
					item.SignalChecked = false;
					e.NewValue = CheckState.Unchecked;
				}
			}
			if (e.CurrentValue == CheckState.Checked && e.NewValue == CheckState.Unchecked)
			{
				item.SignalChecked = false;
			}
		}
		/// <summary>
		/// Runs after the state has changed, so RefreshSignals sees the new check marks.
		/// </summary>
		void OnMeasurementItemChecked(object sender, ItemCheckedEventArgs e)
		{
			RefreshSignals(pointChannelTabs.CurrentTabData);
		}
		/// <summary>
		/// Selecting an upper-list item makes its signal active; SelectChannelSignal ignores
		/// measurements that are not loaded.
		/// </summary>
		void OnMeasurementItemSelected(object sender, EventArgs e)
		{
			if (lstvMeasurements.SelectedItems.Count == 0) return;
			var item = lstvMeasurements.SelectedItems[0] as ListViewMeasurementItem;
			if (item == null) return;
			if (m_ChannelTabWorker == null) return;
			m_ChannelTabWorker.SelectChannelSignal(item.MeasurementId);
		}
		/// <summary>
		/// Only a checked device item is used. Every cached time within its one-second window is
		/// selected in turn, so the last match stays active.
		/// </summary>
		void lstvMeasurementsInDevice_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (lstvMeasurementsInDevice.SelectedItems.Count == 0) return;
			var item = lstvMeasurementsInDevice.SelectedItems[0];
			if (item.Checked)
			{
				DateTime itemCreationDateTime;

				var isParsing = DateTime.TryParse(item.Text, out itemCreationDateTime);

				if (isParsing == false)
				{
					return;
				}
				//Блокируем, чтобы данные об измерениях с устройства не менялись во время поиска выбранного измерения
				lock (m_LockerDeviceFileMetaData)
				{
					foreach (var creatonTimeDevice in m_PointNode.Device.OrbitsFromDeviceStorage.GetDataCreationTimeCollection())
					{
						var myPeriod = (creatonTimeDevice - itemCreationDateTime);
						if (myPeriod.TotalMilliseconds < 1000 && myPeriod.TotalMilliseconds >= 0)
						{
							var dfmd = m_PointNode.Device.OrbitsFromDeviceStorage.GetDeviceFileMetaData(creatonTimeDevice);
							var odt = m_PointNode.Device.OrbitsFromDeviceStorage.ItemChecked(m_PointNode, dfmd);
							if (odt == null)
							{
								odt = m_PointNode.Device.OrbitsFromDeviceStorage.Datas[creatonTimeDevice];
							}
							if (odt != null)
							{
								m_ChannelTabWorker.SelectChannelSignal(odt.DOIdentifier);
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Mirrors the viewer's active signal into the upper list. Only checked items are searched
		/// by their Guid name, so device-list measurements are ignored. The method returns when
		/// that item is already selected, which stops the following selection event from making the
		/// same signal active again.
		/// </summary>
		void OnActiveMeasurementChanged(object sender, ActiveMeasurementChangedEventArgs e)
		{
			var item = lstvMeasurements.CheckedItems[e.ActiveMeasurementId.ToString()] as ListViewMeasurementItem;
			if (item == null) return;

			if (lstvMeasurements.SelectedItems.Count != 0)
			{
				var selected = lstvMeasurements.SelectedItems[0] as ListViewMeasurementItem;
				if (selected != null && selected.MeasurementId == item.MeasurementId)
					return;
			}

			lstvMeasurements.SelectedItems.Clear();
			item.Selected = true;
			item.EnsureVisible();
		}
		/// <summary>
		/// Both lists take the upper list's client width for their single column, keeping the two
		/// stacked lists aligned.
		/// </summary>
		void OnMeasurementsListResized(object sender, EventArgs e)
		{
			var colWidth = lstvMeasurements.ClientSize.Width;
			lstvMeasurements.Columns[0].Width = colWidth;
            lstvMeasurementsInDevice.Columns[0].Width = colWidth;
		}
		/// <summary>
		/// The drag payload comes from the selected items, not from the dragged item. With
		/// MultiSelect off, that is at most one measurement, and items that cannot load are left
		/// out.
		/// </summary>
		void OnMeasurementItemDrag(object sender, ItemDragEventArgs e)
		{
			if (e.Button != MouseButtons.Left) return;

			var clickedItem = e.Item as ListViewMeasurementItem;
			if (clickedItem == null) return;
			if (m_ChannelTabWorker == null) return;

			var channel = m_ChannelTabWorker.Channel;
			var items = new ListViewMeasurementItem[lstvMeasurements.SelectedItems.Count];
			lstvMeasurements.SelectedItems.CopyTo(items, 0);
			DoDragDrop(MakeSignalTransferDOs(channel,items), DragDropEffects.Copy | DragDropEffects.Move);
		}
		/// <summary>
		/// Creates the viewer lazily in the tab's panel and then picks the channel whose program
		/// node identifier matches the tab. A VDException goes to the main form; any other
		/// exception is shown as a message in the viewer panel.
		/// </summary>
		void OnChannelTabPageShown(object sender, PointChannelTabs.ChannelTabEventArgs e)
		{
			if (e.TabData == null)
				return;
			try
			{
				if (m_ChannelTabWorker == null)
				{
					pointChannelTabs.panViewer.BackColor = SystemColors.Control;
					m_ChannelTabWorker = new ChannelTabWorker();
					m_ChannelTabWorker.CreateActiveX(pointChannelTabs.panViewer, RefTable.UnitsTables.GetCurrentNotation());
					m_ChannelTabWorker.ActiveMeasurementChanged += OnActiveMeasurementChanged;

				}

				m_ChannelTabWorker.Channel = Array.Find(m_PointNode.Channels,
					delegate(RTVibroChannelNode chnl)
					{
						if (chnl.ProgrammNode != null &&
							chnl.ProgrammNode.ChProperties.Identifier == e.TabData.СhannelId)
						{
							return true;
						}
						return false;
					}
				);
				
				// The saved settings are loaded after the channel is set because LoadSvoProps
				// reads the channel's program node; RefreshSignals then reloads the checked
				// measurements for this channel.
				m_ChannelTabWorker.LoadSvoProps();
				ShowHideMessageLabel(pointChannelTabs.panViewer, "");
				RefreshSignals(e.TabData);
			}
			catch (VDException ex)
			{
				MainForm.TreatVDException(ex);
				return;
			}
			catch (Exception ex)
			{
				ShowHideMessageLabel(pointChannelTabs.panViewer, ex.Message);
				return;
			}
		}
		/// <summary>
		/// Saves the viewer settings before the tab goes away; LoadSvoProps restores them when the
		/// next tab is shown.
		/// </summary>
		void OnChannelTabPageHiding(object sender, PointChannelTabs.ChannelTabEventArgs e)
		{
			if (e.TabData == null)
				return;
			if (m_ChannelTabWorker == null) return;
			m_ChannelTabWorker.SaveSvoProps();
		}
		#endregion

		#region Commands
		/// <summary>
		/// Puts the same transfer array that a drag produces onto the clipboard.
		/// </summary>
		void OnCmdCopyToClipboardExecute(Command cmd)
		{
			if (lstvMeasurements.SelectedItems.Count == 0) return;
			if (m_ChannelTabWorker == null) return;

			var channel = m_ChannelTabWorker.Channel;
			MainForm.UseWaitCursorForLongOperation();
			var items = new ListViewMeasurementItem[lstvMeasurements.SelectedItems.Count];
			lstvMeasurements.SelectedItems.CopyTo(items, 0);

			Clipboard.SetDataObject(MakeSignalTransferDOs(channel, items));
		}
		/// <summary>
		/// Enabled as soon as any selected item is loadable, and disabled when nothing is selected.
		/// </summary>
		void OnCmdCopyToClipboardUpdate(Command cmd)
		{
			foreach (ListViewMeasurementItem item in lstvMeasurements.SelectedItems)
			{
				if (CanLoadMeasurement(item))
				{
					cmd.Enabled = true;
					return;
				}
			}
			cmd.Enabled = false;
		}
		#endregion

		#region Data result stock from device
		/// <summary>
		/// Method for DelegateCallback
		/// </summary>
		private void AddItemToListMeasurementsInDevice(string listItemKey)
		{
			// Calls from another thread are re-queued with BeginInvoke, so the item is added later
			// on the UI thread. Duplicate keys are skipped because each item is named by its own
			// text.
			if (this.lstvMeasurementsInDevice.InvokeRequired)
			{
				AddItemToListMeasurementsInDeviceDelegate delMyMethod = new AddItemToListMeasurementsInDeviceDelegate(AddItemToListMeasurementsInDevice);
				this.BeginInvoke(delMyMethod, new object[] { listItemKey });
			}
			else
			{
				if (!this.lstvMeasurementsInDevice.Items.ContainsKey(listItemKey))
				{
					ListViewItem itemForView = new ListViewItem(listItemKey);
					itemForView.Name = listItemKey;
					lstvMeasurementsInDevice.Items.Add(itemForView);
				}
			}
		}

		private delegate void AddItemToListMeasurementsInDeviceDelegate(string listItemKey);

		/// <summary>
		/// Adds each reported creation time through AddItemToListMeasurementsInDevice, which
		/// handles any thread switch and duplicates.
		/// </summary>
		private void OnListChanged(object sender, Cashe_OrbitDataFromDevice.ListDeviceFileMetaDataChangedArgs e)
		{
			lstvMeasurementsInDevice.SuspendLayout();
			foreach (var osm in e.Data)
			{
				AddItemToListMeasurementsInDevice(osm.DataCreationTime.ToString());
			}
			lstvMeasurementsInDevice.ResumeLayout();
		}
		/// <summary>
		/// Holds the storage lock for the whole load or unload. On check, every time within the
		/// one-second window is read; if a read fails, an error box is shown and the item is
		/// removed from the list. Otherwise the entry is marked shown, loaded and made active. On
		/// uncheck, the entry is marked not shown and unloaded if it is cached.
		/// </summary>
		private void lstvMeasurementsInDevice_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
			if (m_ChannelTabWorker == null) return;
			var item = e.Item;
			var ListView = sender as ListView;

			DateTime itemCreationDateTime;
			//Блокируем, чтоб  полностью загрузилась кривая со всеми ее данными с устройства, включая и преобразования
			lock (m_LockerDeviceFileMetaData)
			{
				if (item.Checked)
				{
					var isParsing = DateTime.TryParse(item.Text, out itemCreationDateTime);

					if (isParsing == false)
					{
						return;
					}
                    	//Пробегаемся по памяти НСД с целью поиска выбранного измерения
					foreach (var creatonTimeDevice in m_PointNode.Device.OrbitsFromDeviceStorage.GetDataCreationTimeCollection())
					{
						var myPeriod = (creatonTimeDevice - itemCreationDateTime);
						if (myPeriod.TotalMilliseconds < 1000 && myPeriod.TotalMilliseconds >= 0)
						{
							var dfmd = m_PointNode.Device.OrbitsFromDeviceStorage.GetDeviceFileMetaData(creatonTimeDevice);
							var odt = m_PointNode.Device.OrbitsFromDeviceStorage.ItemChecked(m_PointNode, dfmd);

							if (odt == null)
							{
								MessageBox.Show(ResourceLoaderStr.GetString("DPPointOrbitSignals_ReadingDataError"), ResourceLoaderStr.GetString("DPPointOrbitSignals_ReadingDataErrorCaption"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								ListView.Items.Remove(item);
								return;
							}
							//Проверяем, прочитались  информация об измерении или нет. 
							if (odt != null)
							{
								if (m_PointNode.Device.OrbitsFromDeviceStorage.DataChecks.ContainsKey(creatonTimeDevice))
								{
									m_PointNode.Device.OrbitsFromDeviceStorage.DataChecks[creatonTimeDevice] = true;
								}
								m_ChannelTabWorker.LoadChannelSignal(odt.DOIdentifier, odt);
								m_ChannelTabWorker.SelectChannelSignal(odt.DOIdentifier);
							}
						}
					}
				}
				else
				{
					var isParsing = DateTime.TryParse(item.Text, out itemCreationDateTime);

					if (isParsing == false)
					{
						return;
					}

					foreach (var creatonTimeDevice in m_PointNode.Device.OrbitsFromDeviceStorage.GetDataCreationTimeCollection())
					{
						var myPeriod = (creatonTimeDevice - itemCreationDateTime);
						if (myPeriod.TotalMilliseconds < 1000 && myPeriod.TotalMilliseconds >= 0)
						{
							var odt = m_PointNode.Device.OrbitsFromDeviceStorage.Datas.ContainsKey(creatonTimeDevice) ? m_PointNode.Device.OrbitsFromDeviceStorage.Datas[creatonTimeDevice] : null;
							// Указываем что измениня перестали кэшироваться
							if (m_PointNode.Device.OrbitsFromDeviceStorage.DataChecks.ContainsKey(creatonTimeDevice))
							{
								m_PointNode.Device.OrbitsFromDeviceStorage.DataChecks[creatonTimeDevice] = false;
							}

							if (odt != null)
							{
								m_ChannelTabWorker.UnloadChannelSignal(odt.DOIdentifier);
							}
						}
					}
				}
			}
		}
		#endregion

		#region Designer
		/// <summary>
		/// Disposes the designer container, which owns the context menu and the tooltip.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The left panel of splitContainer has a fixed width and stacks the two lists; the right
		/// panel holds the channel tabs. The device list sorts by its text in descending order, so
		/// the order follows string comparison of the date text.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.cmnuSignals = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuCopyToClipboard = new System.Windows.Forms.ToolStripMenuItem();
			this.pointChannelTabs = new PointChannelTabs();
			this.lstvMeasurements = new System.Windows.Forms.ListView();
			this.colTime = new System.Windows.Forms.ColumnHeader();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.lstvMeasurementsInDevice = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.cmnuSignals.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmnuSignals
			// 
			this.cmnuSignals.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.mnuCopyToClipboard});
			this.cmnuSignals.Name = "cmnuEditing";
			this.cmnuSignals.ShowItemToolTips = false;
			this.cmnuSignals.Size = new System.Drawing.Size(255, 26);
			// 
			// mnuCopyToClipboard
			// 
			this.mnuCopyToClipboard.Name = "mnuCopyToClipboard";
			this.mnuCopyToClipboard.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C;
			this.mnuCopyToClipboard.ShowShortcutKeys = false;
			this.mnuCopyToClipboard.Size = new System.Drawing.Size(254, 22);
			this.mnuCopyToClipboard.Text = "Копировать выделенные сигналы";
			// 
			// pointChannelTabs
			// 
			this.pointChannelTabs.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pointChannelTabs.Location = new System.Drawing.Point(0, 0);
			this.pointChannelTabs.Name = "pointChannelTabs";
			this.pointChannelTabs.Size = new System.Drawing.Size(365, 500);
			this.pointChannelTabs.TabIndex = 5;
			this.pointChannelTabs.TabPageShown += new System.EventHandler<PointChannelTabs.ChannelTabEventArgs>(this.OnChannelTabPageShown);
			this.pointChannelTabs.TabPageHiding += new System.EventHandler<PointChannelTabs.ChannelTabEventArgs>(this.OnChannelTabPageHiding);
			// 
			// lstvMeasurements
			// 
			this.lstvMeasurements.CheckBoxes = true;
			this.lstvMeasurements.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.colTime});
			this.lstvMeasurements.ContextMenuStrip = this.cmnuSignals;
			this.lstvMeasurements.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstvMeasurements.FullRowSelect = true;
			this.lstvMeasurements.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lstvMeasurements.HideSelection = false;
			this.lstvMeasurements.Location = new System.Drawing.Point(0, 0);
			this.lstvMeasurements.MultiSelect = false;
			this.lstvMeasurements.Name = "lstvMeasurements";
			this.lstvMeasurements.Size = new System.Drawing.Size(131, 250);
			this.lstvMeasurements.TabIndex = 6;
			this.lstvMeasurements.UseCompatibleStateImageBehavior = false;
			this.lstvMeasurements.View = System.Windows.Forms.View.Details;
			this.lstvMeasurements.Resize += new System.EventHandler(this.OnMeasurementsListResized);
			this.lstvMeasurements.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.OnMeasurementItemChecked);
			this.lstvMeasurements.SelectedIndexChanged += new System.EventHandler(this.OnMeasurementItemSelected);
			this.lstvMeasurements.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.OnMeasurementItemCheck);
			this.lstvMeasurements.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.OnMeasurementItemDrag);
			// 
			// colTime
			// 
			this.colTime.Text = "Время:";
			this.colTime.Width = 105;
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.splitContainer1.Panel1.Controls.Add(this.lstvMeasurements);
			this.splitContainer1.Panel2.Controls.Add(this.lstvMeasurementsInDevice);
			this.splitContainer1.Size = new System.Drawing.Size(131, 500);
			this.splitContainer1.SplitterDistance = 250;
			this.splitContainer1.TabIndex = 7;
			// 
			// lstvMeasurementsInDevice
			// 
			this.lstvMeasurementsInDevice.CheckBoxes = true;
			this.lstvMeasurementsInDevice.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.columnHeader1});
			this.lstvMeasurementsInDevice.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstvMeasurementsInDevice.FullRowSelect = true;
			this.lstvMeasurementsInDevice.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lstvMeasurementsInDevice.HideSelection = false;
			this.lstvMeasurementsInDevice.Location = new System.Drawing.Point(0, 0);
			this.lstvMeasurementsInDevice.Name = "lstvMeasurementsInDevice";
			this.lstvMeasurementsInDevice.Size = new System.Drawing.Size(131, 246);
			this.lstvMeasurementsInDevice.Sorting = System.Windows.Forms.SortOrder.Descending;
			this.lstvMeasurementsInDevice.TabIndex = 7;
			this.lstvMeasurementsInDevice.UseCompatibleStateImageBehavior = false;
			this.lstvMeasurementsInDevice.View = System.Windows.Forms.View.Details;
			this.lstvMeasurementsInDevice.Resize += new System.EventHandler(this.OnMeasurementsListResized);
			this.lstvMeasurementsInDevice.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lstvMeasurementsInDevice_ItemChecked);
			this.lstvMeasurementsInDevice.SelectedIndexChanged += new System.EventHandler(this.lstvMeasurementsInDevice_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "В приборе:";
			this.columnHeader1.Width = 129;
			// 
			// splitContainer
			// 
			this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer.Location = new System.Drawing.Point(0, 0);
			this.splitContainer.Name = "splitContainer";
			this.splitContainer.Panel1.Controls.Add(this.splitContainer1);
			this.splitContainer.Panel2.Controls.Add(this.pointChannelTabs);
			this.splitContainer.Size = new System.Drawing.Size(500, 500);
			this.splitContainer.SplitterDistance = 131;
			this.splitContainer.TabIndex = 0;
			// 
			// DPRtSignals
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainer);
			this.Name = "DPRtSignals";
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.cmnuSignals.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Nested types
		/// <summary>
		/// Keeps two dictionaries as exact inverses of each other (measurement to signal id and
		/// back). AddSignal, RemoveByMeasurementId and ClearData are the only writers, and each one
		/// updates both. Setting a different channel clears every loaded signal.
		/// </summary>
		sealed class ChannelTabWorker
		{
			readonly SignalViewerWorkerRT m_Worker = new SignalViewerWorkerRT();
			readonly Dictionary<Guid, int> m_MeasurementsSignals = new Dictionary<Guid, int>();
			readonly Dictionary<int, Guid> m_SignalsMeasurements = new Dictionary<int, Guid>();

			RTVibroChannelNode m_Channel;
			RTPointNode m_PointNode;
			Dictionary<ushort, PointNode> m_TachoMapping;

			public event EventHandler<ActiveMeasurementChangedEventArgs> ActiveMeasurementChanged;

			/// <summary>
			/// Creates the viewer inside the parent control and sets its language, units and
			/// interface before it listens for active-signal changes.
			/// </summary>
			public void CreateActiveX(Control parent, CalcNotations notation)
			{
				m_Worker.CreateActiveX(parent);
				m_Worker.SetupLanguage();
				m_Worker.SetSoUAndRefLev(notation);
				m_Worker.SetupGUI();
				m_Worker.ActiveSignalChanged += OnActiveSignalChanged;
			}
			/// <summary>
			/// Unhooks the event first, then clears the viewer data and both maps before destroying
			/// the viewer.
			/// </summary>
			public void DestroyActiveX()
			{
				m_Worker.ActiveSignalChanged -= OnActiveSignalChanged;
				ClearData();
				m_Worker.DestroyActiveX();
			}
			/// <summary>
			/// The user properties are stored per machine model identifier in the current settings;
			/// they are not stored while no point is known.
			/// </summary>
			public void SaveSvoProps()
			{
				m_Worker.SaveViewProp();
				byte[] userProp;
				m_Worker.SaveUserProp(out userProp);
				CurrentSvoUserProp = userProp;
			}
			public void LoadSvoProps()
			{
				m_Worker.LoadViewProp();
				m_Worker.LoadUserProp(CurrentSvoUserProp);
				m_Worker.LoadDefaultFourierProps(m_Channel.ProgrammNode);
			}
			public bool CanLoadSignals
			{
				get { return m_Channel.CanRequestData; }
			}
			/// <summary>
			/// Wave keys are one-based channel numbers, so ChannelNdx 0 looks for key 1.
			/// Measurements without that wave are skipped. A VDException is reported and the signal
			/// is not recorded.
			/// </summary>
			public void LoadChannelSignal(Guid measurementId, OrbitDO measurement)
			{
				if (IsMeasurementLoaded(measurementId)) return;
				if (!measurement.Wave.ContainsKey((ushort)(m_Channel.ChannelNdx + 1))) return;

				int signalId;
				try
				{
					signalId = m_Worker.LoadChannelSignal(m_Channel.ProgrammNode,
						(ushort)m_Channel.ChannelNdx, m_TachoMapping, measurement);
				}
				catch (VDException ex)
				{
					MainForm.TreatVDException(ex);
					return;
				}
				AddSignal(measurementId, signalId);
			}
			/// <summary>
			/// Unloading an id that is not loaded does nothing; RemoveByMeasurementId relies on
			/// this check.
			/// </summary>
			public void UnloadChannelSignal(Guid measurementId)
			{
				if (!IsMeasurementLoaded(measurementId)) return;

				m_Worker.UnloadChannelSignal(SignalIdByMeasurementId(measurementId));
				RemoveByMeasurementId(measurementId);
			}
			/// <summary>
			/// Uses -1 from SignalIdByMeasurementId as "not loaded" and then does nothing.
			/// </summary>
			public void SelectChannelSignal(Guid measurementId)
			{
				var signalId = SignalIdByMeasurementId(measurementId);
				if (signalId == -1) return;
				m_Worker.SetActiveSignal(signalId);
			}
			/// <summary>
			/// Returns a copy, so callers can unload while iterating it.
			/// </summary>
			public Guid[] Measurements
			{
				get
				{
					var result = new Guid[m_MeasurementsSignals.Count];
					m_MeasurementsSignals.Keys.CopyTo(result, 0);
					return result;
				}
			}
			public RTVibroChannelNode Channel
			{
				get { return m_Channel; }
				set { SetChannel(value); }
			}

			/// <summary>
			/// Keyed by the identifier of the parent machine element's model, so all points of one
			/// model share the viewer's user settings.
			/// </summary>
			byte[] CurrentSvoUserProp
			{
				get
				{
					if (m_PointNode == null) return null;
					return ModeWindow1DB.CurrentDBUserSettings.SVOUserProps[m_PointNode.PointNode.ParentMachineElement.Model.Identifier];
				}
				set
				{
					if (m_PointNode != null)
					{
						ModeWindow1DB.CurrentDBUserSettings.SVOUserProps[m_PointNode.PointNode.ParentMachineElement.Model.Identifier] = value;
					}
				}
			}

			/// <summary>
			/// Setting the same channel again keeps the loaded signals. Otherwise the loaded
			/// signals are cleared and the machine and point configurations are reloaded when they
			/// differ, before the new channel, tacho map and point are stored.
			/// </summary>
			void SetChannel(RTVibroChannelNode channel)
			{
				if (object.Equals(m_Channel, channel)) return;

				ClearData();
				LoadMachineConfiguration(channel.ParentPoint.ParentMachine.MachineNode);
				LoadPointConfiguration(channel.ParentPoint.PointNode);
				m_Channel = channel;
				m_TachoMapping = channel.ParentPoint.TachoMapping;
				m_PointNode = channel.ParentPoint;
			}
			void LoadMachineConfiguration(MachineNode machine)
			{
				// The configuration is reloaded only when the viewer's stored local Guid differs,
				// so channels of the same machine reuse it.
				if (m_Worker.MachineConfigurationLoadedLocalGuid != machine.LocalGuid)
				{
					m_Worker.LoadMachineConfiguration(machine);
				}
			}
			void LoadPointConfiguration(PointNode point)
			{
				if (m_Worker.PointConfigurationLoadedLocalGuid != point.LocalGuid)
				{
					m_Worker.LoadPointConfiguration(point);
				}
			}
			void AddSignal(Guid measurementId, int signalId)
			{
				// Dictionary.Add throws on a duplicate key; LoadChannelSignal checks for a loaded
				// measurement before calling this.
				m_MeasurementsSignals.Add(measurementId, signalId);
				m_SignalsMeasurements.Add(signalId, measurementId);
			}
			void ClearData()
			{
				m_Worker.ClearData();
				m_MeasurementsSignals.Clear();
				m_SignalsMeasurements.Clear();
			}
			/// <summary>
			/// Returns Guid.Empty for an unknown signal id, which OnActiveSignalChanged treats as
			/// "not ours".
			/// </summary>
			Guid MeasurementIdBySignalId(int signalId)
			{
				Guid measurementId;
				m_SignalsMeasurements.TryGetValue(signalId, out measurementId);
				return measurementId;
			}
			int SignalIdByMeasurementId(Guid measurementId)
			{
				int signalId;
				if (m_MeasurementsSignals.TryGetValue(measurementId, out signalId))
					return signalId;
				return -1;
			}
			void RemoveByMeasurementId(Guid measurementId)
			{
				// The indexer throws for an unknown id, so callers confirm the measurement is
				// loaded first.
				var signalId = m_MeasurementsSignals[measurementId];
				m_MeasurementsSignals.Remove(measurementId);
				m_SignalsMeasurements.Remove(signalId);
			}
			bool IsMeasurementLoaded(Guid measurementId)
			{
				return m_MeasurementsSignals.ContainsKey(measurementId);
			}
			/// <summary>
			/// Translates the viewer's signal id back to a measurement Guid and raises
			/// ActiveMeasurementChanged only for signals this worker loaded.
			/// </summary>
			void OnActiveSignalChanged(object sender, ActiveSignalChangedEventArgs e)
			{
				var measurementId = MeasurementIdBySignalId(e.SignalId);
				if (measurementId == Guid.Empty) return;

				var handler = ActiveMeasurementChanged;
				if (handler != null)
				{
					handler(this, new ActiveMeasurementChangedEventArgs(measurementId));
				}
			}
		}

		/// <summary>
		/// Carries the measurement Guid of the viewer's newly active signal.
		/// </summary>
		sealed class ActiveMeasurementChangedEventArgs : EventArgs
		{
			readonly Guid m_MeasurementId;

			public ActiveMeasurementChangedEventArgs(Guid measurementId)
			{
				m_MeasurementId = measurementId;
			}
			public Guid ActiveMeasurementId
			{
				get { return m_MeasurementId; }
			}
		}

		/// <summary>
		/// Item named by the measurement Guid so the list's key lookups find it. SignalChecked
		/// reads and writes the underlying OrbitDataItem directly, so the flag outlives the list
		/// item.
		/// </summary>
		sealed class ListViewMeasurementItem : ListViewItem
		{
			readonly OrbitDataItem m_dataItem;

			public ListViewMeasurementItem(OrbitDataItem dataItem)
			{
				m_dataItem = dataItem;
				Text = ToString();
				Name = MeasurementId.ToString();
				ImageIndex = 0;
			}
			public OrbitDO Measurement
			{
				get { return m_dataItem.OrbitsData; }
			}
			public Guid MeasurementId
			{
				get { return m_dataItem.DataId; }
			}
			public bool SignalChecked
			{
				get { return m_dataItem.SignalChecked; }
				set { m_dataItem.SignalChecked = value; }
			}
			public Guid GetChannelMeasurementId(int channelNdx)
			{
				Guid measurementId;
				// Same one-based key as the wave lookup; returns Guid.Empty when the channel has
				// no wave id.
				m_dataItem.WaveIds.TryGetValue((ushort)(channelNdx + 1), out measurementId);
				return measurementId;
			}
			public override string ToString()
			{
				return m_dataItem.ToString();
			}
		}
		#endregion
	}
}
