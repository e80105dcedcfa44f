/*
 * Shows live orbit measurements for one measurement point and draws the checked one in an embedded
 * orbit viewer hosted on a panel. LoadDataFrom takes the orbit node from the data source, switches
 * the viewer's saved user settings when the machine model changes, and subscribes to the point's
 * and device's events. From then on, those events rebuild or extend two check-box lists: orbits
 * received live, and orbit files held in the device's memory. Across both lists at most one item
 * stays checked, and the checked item is what the viewer shows. The selected live item can also be
 * dragged or copied to the clipboard as an orbit transfer object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zenledor.AstdGUITools;

using Zenledor.DomainObjects;
using Zenledor.VDEaxOVO;
using Zenledor.VDECommon;
using Zenledor.VDECompare;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;
using Zenledor.VDERealtime;
using IMachineDataSource = Zenledor.VDE.ModeWindowRealtime.IMachineDataSource;

namespace Zenledor.VDE
{
    /// <summary>
    /// Класс представляет Страницу данных Онлайн орбиты по выбранной точке
    /// </summary>
    internal class DPRtOrbits : DataPage
    {
        // минимально необходимое количество каналов для построения орбиты
        private const int MINIMUM_REQUIRED_NUMBER_OF_CHANNELS_FOR_ORBIT = 2;

        // Элемент ActiveX
        private OrbitViewerWorkerRT m_ov = null;

        // Источник данных
        private IMachineDataSource m_DataSource = null;
        // Точка измерения
        private RTPointNode m_PointNode = null;
        // Орбита
        private RTOrbitNode m_OrbitNode = null;

        /// <summary>
        /// Model id of the machine element whose user settings are currently loaded in the viewer;
        /// Guid.Empty means none, and then CurrentOvoUserProp neither reads nor stores anything.
        /// </summary>
        private Guid m_MachineElementModelIdentifier = Guid.Empty;

        /// <summary>
        /// Resource keys for the page caption and icon; the icon key is also used for the image
        /// list of both measurement lists.
        /// </summary>
        public static string CaptionResName = "titleOrbitsViewPage";
        public static string IconResName = "Orbits";

        /// <summary>
        /// Owns the context menu and tooltip and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private SplitContainer splitContainer;

        private ListView lstvMeasurements;
        private ListView lstvMeasurementsInDevice;
        
        private ColumnHeader colTime;
        private ColumnHeader columnHeader1;
        private Panel pnlViewObject;

        private ContextMenuStrip cmnuOrbits;
        private ToolStripMenuItem mnuCopyToClipboard;
        private SplitContainer splitContainer1;
        private ToolTip toolTip1;

        /// <summary>
        /// Конструктор
        /// </summary>
        public DPRtOrbits()
        {
            // Must run first: CreateActiveX needs pnlViewObject and InitializeCommands needs
            // mnuCopyToClipboard.
            InitializeComponent();
            CreateActiveX();
            InitializeCommands();
            // The device-memory list stays hidden until LoadDataFrom finds a Dat3XX device.
            splitContainer1.Panel2Collapsed = true;

            ImageList images = new ImageList();
            IconTools.AddIconFromResources(images, IconResName);
            // Both lists share one image list and get owner-draw handlers plus a transparent
            // header panel that serves as the tooltip target.
            this._UpdateListView(this.lstvMeasurements, images);
            this._UpdateListView(this.lstvMeasurementsInDevice, images);
        }

        /// <summary>
        /// Отписывается от событий и сбрасывает текущую точку и орбиту
        /// </summary>
        private void Clear()
        {
            // Unsubscribes while m_PointNode still refers to the old point, so handlers are
            // removed from the objects they were added to.
            UnsubscribeFromEvents();
            m_OrbitNode = null;
            m_PointNode = null;
        }

        /// <summary>
        /// Загружает пользовательские атрибуты
        /// </summary>
        private void LoadUserProp()
        {// загрузить пользовательские атрибуты, если открывается пункт для нового оборудования
            // Runs only when the new point belongs to a different machine model, so settings are
            // not reloaded when moving between points of the same model.
            if (m_MachineElementModelIdentifier != m_PointNode.PointNode.ParentMachineElement.Model.Identifier)
            {
                // сохранить старые атрибуты старого оборудования
                byte[] OvoUserProp;
                // Saves under the old model id first, because CurrentOvoUserProp uses
                // m_MachineElementModelIdentifier as its key; on the first load the id is
                // Guid.Empty and the save is skipped.
                m_ov.SaveUserProp(out OvoUserProp);
                CurrentOvoUserProp = OvoUserProp;
                // загрузить пользовательские атрибуты нового оборудования
                m_MachineElementModelIdentifier = m_PointNode.PointNode.ParentMachineElement.Model.Identifier;
                // The id has already been switched, so the getter returns the settings stored for
                // the new model, or null if the id is empty.
                m_ov.LoadUserProp(CurrentOvoUserProp);
            }
        }


        // Реализация интерфейсов

        /// <summary>
        /// Загрузка данных
        /// </summary>
        /// <param name="dataObject">Источник данных</param>
        public override void LoadDataFrom(Object dataObject)
        {
            // Drops the previous point's subscriptions and references before anything new is read.
            Clear();

            m_DataSource = dataObject as IMachineDataSource;
            // A source that is not an IMachineDataSource leaves the page with no point or orbit
            // and no subscriptions.
            if (m_DataSource == null)
                return;

            m_OrbitNode = m_DataSource.DataSource as RTOrbitNode;
            m_PointNode = m_OrbitNode.ParentPoint;

            LoadUserProp();

            // The layout depends on the machine's online devices: with none, only the live list is
            // shown with the plain time caption.
            if (m_PointNode.PointNode.ParentMachine.OnlineDevices.Count > 0)
            {
                // Both branches end in break, so only the first device in enumeration order
                // decides the layout.
                foreach (KeyValuePair<Guid, OnlineDeviceNode> deviceInfo in m_PointNode.PointNode.ParentMachine.OnlineDevices)
                {
                    // A Dat3XX device keeps orbits in its own memory, so the device list is shown
                    // and the live list's caption is changed to its in-memory wording.
                    if (deviceInfo.Value.DeviceGroup.Equals(DeviceGroups.Dat3XX))
                    {
                        this.lstvMeasurements.Columns[0].Text = ResourceLoaderStr.GetString("textRealtimeMeasurementsInMemory");
                        this.splitContainer1.Panel2Collapsed = false;
                        break;
                    }
                    this.lstvMeasurements.Columns[0].Text = ResourceLoaderStr.GetString("textRealtimeMeasurementsTime");
                    this.splitContainer1.Panel2Collapsed = true;
                    break;
                }
            }
            else
            {
                this.lstvMeasurements.Columns[0].Text = ResourceLoaderStr.GetString("textRealtimeMeasurementsTime");
                this.splitContainer1.Panel2Collapsed = true;
            }
            // Fills the device list from the current cache before subscribing; later additions
            // arrive through OnListChanged, and duplicates are skipped by key.
            SynchronizeCachedMeasurments();
            SubscribeToEvents();
            // Runs last, so the orbit that LoadData checks is drawn with the user settings already
            // loaded.
            LoadData();
        }


        /// <summary>
        /// Закрывает активный Х
        /// </summary>
        public override void BeforeDestroy()
        {
            // Saves the viewer settings while the model id is still set; after it becomes
            // Guid.Empty the setter ignores any value.
            byte[] OvoUserProp;
            m_ov.SaveUserProp(out OvoUserProp);
            CurrentOvoUserProp = OvoUserProp;

            m_MachineElementModelIdentifier = Guid.Empty;

            UnsubscribeFromEvents();
            m_DataSource = null;
            m_OrbitNode = null;
            m_PointNode = null;
            // The viewer is destroyed after events are detached, so no handler can reach it once
            // m_ov is null.
            DestroyActiveX();
            //--------------------
            base.BeforeDestroy();
        }

        protected override void LocalizeAndLoadImages()
        {
            // Restores the default captions; LoadDataFrom may later change the live list's caption
            // for a Dat3XX device.
            lstvMeasurements.Columns[0].Text = ResourceLoaderStr.GetString("textRealtimeMeasurementsTime");
            lstvMeasurementsInDevice.Columns[0].Text = ResourceLoaderStr.GetString("textRealtimeMeasurementsInDevice");

            this.mnuCopyToClipboard.Text = ResourceLoaderStr.GetString("DPPointOrbits_CopyToClipboardMenu");
            this.mnuCopyToClipboard.Image = ResourceLoaderGra.GetBitmap("Copy_16x16");

            // The tooltips are attached to the transparent panels that the header-draw handler
            // places over each list header, so they show when hovering a header.
            this.toolTip1.SetToolTip(this._GetPanelFrom(this.lstvMeasurements), ResourceLoaderStr.GetString("toolTipRealtimeMeasurementsInMemory"));
            this.toolTip1.SetToolTip(this._GetPanelFrom(this.lstvMeasurementsInDevice), ResourceLoaderStr.GetString("toolTipRealtimeMeasurementsInDevice"));
        }

        // Private

        private byte[] CurrentOvoUserProp
        {
            // Reads and writes the shared user settings store keyed by the current model id; with
            // Guid.Empty the getter returns null and the setter does nothing.
            get
            {
                if (m_MachineElementModelIdentifier == Guid.Empty)
                {
                    return null;
                }
                return ModeWindow1DB.CurrentDBUserSettings.OVOUserProps[m_MachineElementModelIdentifier];
            }
            set
            {
                if (m_MachineElementModelIdentifier != Guid.Empty)
                {
                    ModeWindow1DB.CurrentDBUserSettings.OVOUserProps[m_MachineElementModelIdentifier] = value;
                }
            }
        }

        /// <summary>
        /// A null list is ignored; otherwise the list is made owner-drawn with default drawing, and
        /// a transparent panel is added for the header tooltip.
        /// </summary>
        private void _UpdateListView(ListView listView, ImageList imgList)
        {
            if (listView == null)
            {
                return;
            }
            listView.SmallImageList = imgList;
            listView.LargeImageList = imgList;
            listView.OwnerDraw = true;
            listView.DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(lstvMeasurements_DrawColumnHeader);
            listView.DrawItem += new DrawListViewItemEventHandler(this._ListView_DrawItem);
            Panel pnl = new Panel();
            pnl.BackColor = Color.Transparent;
            listView.Controls.Add(pnl);
        }

        /// <summary>
        /// Returns the first Panel among the list's child controls, which is the one added by
        /// _UpdateListView, or null if none is found.
        /// </summary>
        private Panel _GetPanelFrom(ListView listView)
        {
            if (listView == null)
            {
                return null;
            }
            foreach (Control c in listView.Controls)
            {
                if (c is Panel)
                {
                    return c as Panel;
                }
            }
            return null;
        }

        /// <summary>
        /// Lets the header draw normally, then moves the tooltip panel over the header's bounds so
        /// the panel follows column width changes.
        /// </summary>
        private void lstvMeasurements_DrawColumnHeader(Object sender, DrawListViewColumnHeaderEventArgs e)
        {
            ListView lv = sender as ListView;
            if (lv == null)
            {
                return;
            }
            lv.SuspendLayout();
            e.DrawDefault = true;
            this._GetPanelFrom(lv).Bounds = e.Bounds;
            lv.ResumeLayout();
        }

        /// <summary>
        /// Keeps the width of column 0 the same before and after default item drawing.
        /// </summary>
        private void _ListView_DrawItem(Object sender, DrawListViewItemEventArgs e)
        {
            ListView lv = sender as ListView;
            if (lv == null)
            {
                return;
            }
            int w = lv.Columns[0].Width;
            e.DrawDefault = true;
            lv.Columns[0].Width = w;
        }

        /// <summary>
        /// Создает активный элемент
        /// </summary>
        private void CreateActiveX()
        {
            // The viewer is created inside pnlViewObject, so the panel must exist and is given the
            // system control colour as background.
            pnlViewObject.BackColor = SystemColors.Control;

            m_ov = new OrbitViewerWorkerRT();
            m_ov.CreateActiveX(pnlViewObject);
            
            m_ov.SetupLanguage();
            // Passes the current units notation from the reference tables; language and units are
            // set before SetupMode.
            m_ov.SetSoUAndWaveCntr(RefTable.UnitsTables.GetCurrentNotation());

            m_ov.SetupMode();
        }

        /// <summary>
        /// Разрушает активный элемент
        /// </summary>
        private void DestroyActiveX()
        {
            // The view settings are saved before the viewer is destroyed and the reference
            // released.
            m_ov.SaveViewProp();
            m_ov.DestroyActiveX();
            m_ov = null;
        }

        /// <summary>
        /// Инициализирует команды
        /// </summary>
        private void InitializeCommands()
        {
            Command cmd;
            // Registers the CopyToClipboard command with execute and update handlers and binds it
            // to the context menu item, which also carries the Ctrl+C shortcut.
            m_PageCmdController.Commands.Add(cmd = new Command("CopyToClipboard", new Command.ExecuteHandler(this.OnCmdCopyToClipboardExecute), new Command.UpdateHandler(this.OnCmdCopyToClipboardUpdate)));
            cmd.CommandInstances.Add(mnuCopyToClipboard);
        }

        /// <summary>
        /// Очищает данные
        /// </summary>
        private void ClearData()
        {
            // Clears only the live list and the viewer; the device-memory list is managed
            // separately.
            lstvMeasurements.Items.Clear();
            m_ov.ClearData();
        }

        /// <summary>
        /// Загружает данные
        /// </summary>
        private void LoadData()
        {
            // Repaints the page before the list is cleared and rebuilt.
            this.Update();
            this.ClearData();
            // Only storage items that contain orbits become list entries.
            foreach (VDERealtime.OrbitDataItem dataItem in m_PointNode.OrbitDataStorage)
            {
                if (dataItem.HasOrbits)
                {
                    lstvMeasurements.Items.Add(new ListViewMeasurementItem(dataItem));
                }
            }
            {
                // Restores checks from each item's OrbitChecked flag; checking an item fires
                // OnMeasurementItemChecked, which draws it and unchecks the others.
                bool has_checked_item = false;
                foreach (ListViewItem item in lstvMeasurements.Items)
                {
                    ListViewMeasurementItem measurementItem = item as ListViewMeasurementItem;
                    if (measurementItem != null && measurementItem.OrbitChecked)
                    {
                        item.Checked = true;
                        item.EnsureVisible();
                        has_checked_item = true;
                    }
                }
                // With no remembered check, the first item in storage order is checked, so a
                // non-empty list always shows an orbit; an empty list leaves the viewer cleared.
                if (!has_checked_item && lstvMeasurements.Items.Count > 0)
                {
                    ListViewItem item = lstvMeasurements.Items[0];
                    item.Checked = true;
                    item.EnsureVisible();
                }
            }
        }

        /// <summary>
        /// Rebuilds the device-memory list from a copy of the cache's keys, one item per creation
        /// time shown as DateTime.ToString text; without a device or cache the list stays empty.
        /// </summary>
        private void SynchronizeCachedMeasurments()
        {
            lstvMeasurementsInDevice.Items.Clear();
            if ((m_PointNode.Device == null) || (m_PointNode.Device.OrbitsFromDeviceStorage == null))
            {
                return;
            }
            Dictionary<DateTime, bool> ll = m_PointNode.Device.OrbitsFromDeviceStorage.DataChecksCopy;
            foreach (DateTime dateTimeKey in ll.Keys)
            {
                this.AddItemToListMeasurementsInDevice(dateTimeKey.ToString());
            }
            
        }

        /// <summary>
        /// Подписывает на события
        /// </summary>
        private void SubscribeToEvents()
        {
            if (m_PointNode != null)
            {
                m_PointNode.OrbitDataChanged += new EventHandler<RTSignalsDataArgs>(this.OnMeasurementsChanged);
                if (m_PointNode.Device != null)
                {
                    m_PointNode.Device.RegimeStateChanged += new EventHandler<RTDeviceRegimeStateArgs>(this.OnRegimeChanged);
                    m_PointNode.Device.ConnectionStateChanged += new EventHandler<RTDeviceConnectionStateArgs>(this.OnConnectionChanged);
                    if (m_PointNode.Device.OrbitsFromDeviceStorage != null)
                    {
                        // Removing the handler before adding it keeps one subscription even if the
                        // cache already had this handler attached.
                        m_PointNode.Device.OrbitsFromDeviceStorage.ListDeviceFileMetaDataChanged -= new VDERealtime.Cashe_OrbitDataFromDevice.ListDeviceFileMetaDataChangedHandler(OnListChanged);
                        m_PointNode.Device.OrbitsFromDeviceStorage.ListDeviceFileMetaDataChanged += new VDERealtime.Cashe_OrbitDataFromDevice.ListDeviceFileMetaDataChangedHandler(OnListChanged);
                    }
                }
            }
        }

        /// <summary>
        /// Отписывает от событий
        /// </summary>
        private void UnsubscribeFromEvents()
        {
            // Mirrors SubscribeToEvents: it uses the same null checks and detaches the same
            // handlers, so it must be called while m_PointNode still points to the subscribed
            // point.
            if (m_PointNode != null)
            {
                m_PointNode.OrbitDataChanged -= new EventHandler<RTSignalsDataArgs>(this.OnMeasurementsChanged);
                if (m_PointNode.Device != null)
                {
                    m_PointNode.Device.RegimeStateChanged -= new EventHandler<RTDeviceRegimeStateArgs>(this.OnRegimeChanged);
                    m_PointNode.Device.ConnectionStateChanged -= new EventHandler<RTDeviceConnectionStateArgs>(this.OnConnectionChanged);
                    if (m_PointNode.Device.OrbitsFromDeviceStorage != null)
                    {
                        m_PointNode.Device.OrbitsFromDeviceStorage.ListDeviceFileMetaDataChanged -= new VDERealtime.Cashe_OrbitDataFromDevice.ListDeviceFileMetaDataChangedHandler(OnListChanged);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a transfer object from a live item: each 2D channel is placed in slot 0 if
        /// horizontal or slot 1 if vertical, together with its wave id and channel info; returns
        /// null if an item is null, a direction is neither, or a wave id is missing.
        /// </summary>
        private OrbitTransferDO MakeOrbitTransferDO(ListViewMeasurementItem measurementItem)
        {
            if (measurementItem == null)
                return null;

            OrbitDO orbitData = measurementItem.Signals as OrbitDO;
            OrbitTransferDO retVal = new OrbitTransferDO();
            // The descriptor's data source is set to Guid.Empty and the point info is copied from
            // the measurement point.
            retVal.OrbitDescriptor.DataSource = Guid.Empty;
            WaveOrbitCompareTransferDOHelper.InitMachinePointInfo(retVal.Point, m_PointNode.PointNode);

            for (int iChannel = 0; iChannel < m_OrbitNode.Channels2D.Length; ++iChannel)
            {
                RTVibroChannelNode chNode = m_OrbitNode.Channels2D[iChannel] as RTVibroChannelNode;
                //-----
                int ampIdx = -1;
                switch (chNode.ProgrammNode.ChProperties.Direction)
                {
                    case DirectionTypes.Horizontal:
                    case DirectionTypes.Horizontal_Obsolete:
                        ampIdx = 0;
                        break;
                    case DirectionTypes.Vertical:
                    case DirectionTypes.Vertical_Obsolete:
                        ampIdx = 1;
                        break;
                }
                //-----
                if (ampIdx == -1)
                    return null;
                //-----
                Guid signalId = measurementItem.GetChannelMeasurementId(chNode.ChannelNdx);
                // GetChannelMeasurementId returns Guid.Empty when the storage holds no wave for
                // that channel, and the whole transfer is then abandoned.
                if (signalId == Guid.Empty)
                    return null;
                //-----
                retVal.OrbitDescriptor.Waves[ampIdx] = signalId;
                SignalTransferDORTHelper.AddChannelInfo(retVal.Channels[ampIdx], chNode.ProgrammNode, chNode.ChannelNdx, orbitData);
                //-----
                // загрузить время и информацию о вращении один раз - для первого канала
                if (ampIdx == 0)
                {
                    // Time and rotation info are taken when the horizontal channel is handled,
                    // whatever its position in Channels2D.
                    retVal.DateTime = orbitData.DateTime;
                    SignalTransferDORTHelper.LoadRotationInfos(retVal.RotationInfoCollection, m_PointNode.PointNode, m_PointNode.TachoMapping, orbitData);
                }
            }
            return retVal;
        }

        # region EventHandlers

        /// <summary>
        /// New live data resets every remembered check, so the rebuilt list falls back to checking
        /// its first item.
        /// </summary>
        private void OnMeasurementsChanged(Object sender, RTSignalsDataArgs e)
        {
            foreach (VDERealtime.OrbitDataItem dataItem in m_PointNode.OrbitDataStorage)
            {
                dataItem.OrbitChecked = false;
            }
            LoadData();
        }

        /// <summary>
        /// Ignores the event when any online device is not Dat3XX; otherwise the device list is
        /// cleared on Connected or Connecting, and kept as is on Disconnected.
        /// </summary>
        private void OnConnectionChanged(Object sender, RTDeviceConnectionStateArgs e)
        {
            if (m_PointNode.PointNode.ParentMachine.OnlineDevices.Count > 0)
            {
                foreach (KeyValuePair<Guid, OnlineDeviceNode> deviceInfo in m_PointNode.PointNode.ParentMachine.OnlineDevices)
                {
                    if (!deviceInfo.Value.DeviceGroup.Equals(DeviceGroups.Dat3XX))
                    {
                        return;
                    }
                }
            }
            switch (e.ConnectionState)
            {
                case RTOnlineDeviceConnectionStates.Connected:
                    break;
                case RTOnlineDeviceConnectionStates.Disconnected:
                    return;
                case RTOnlineDeviceConnectionStates.Connecting:
                    break;
            }
            this.lstvMeasurementsInDevice.Items.Clear();
        }

        /// <summary>
        /// Tests the device groups the same way as OnConnectionChanged.
        /// </summary>
        private void OnRegimeChanged(Object sender, RTDeviceRegimeStateArgs e)
        {
            if (m_PointNode.PointNode.ParentMachine.OnlineDevices.Count > 0)
            {
                foreach (KeyValuePair<Guid, OnlineDeviceNode> deviceInfo in m_PointNode.PointNode.ParentMachine.OnlineDevices)
                {
                    if (!deviceInfo.Value.DeviceGroup.Equals(DeviceGroups.Dat3XX))
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the user's check change into the item's OrbitChecked flag, which lives in the
        /// storage item and so survives LoadData rebuilds of the list.
        /// </summary>
        private void OnMeasurementItemCheck(Object sender, ItemCheckEventArgs e)
        {
            ListViewMeasurementItem item = lstvMeasurements.Items[e.Index] as ListViewMeasurementItem;
            if (item == null)
                return;

            if (e.CurrentValue == CheckState.Unchecked && e.NewValue == CheckState.Checked)
            {
                item.OrbitChecked = true;
            }

            if (e.CurrentValue == CheckState.Checked && e.NewValue == CheckState.Unchecked)
            {
                item.OrbitChecked = false;
            }
        }

        /// <summary>
        /// An uncheck clears the viewer only when neither list has a checked item left, because an
        /// uncheck also happens when another item takes over the check.
        /// </summary>
        private void OnMeasurementItemChecked(Object sender, ItemCheckedEventArgs e)
        {
            if (!e.Item.Checked)
            {
                if ((lstvMeasurements.CheckedItems.Count == 0) && (this.lstvMeasurementsInDevice.CheckedItems.Count == 0))
                    m_ov.ClearData();
                return;
            }
            #region Creating crush in 3XXMQ
            //------
            foreach (ListViewItem item in lstvMeasurementsInDevice.CheckedItems)
            {
                item.Checked = false;
            }
            this.lstvMeasurementsInDevice.SelectedItems.Clear();
            //------

            foreach (ListViewItem item in lstvMeasurements.CheckedItems)
            {
                if (item.Index != e.Item.Index)
                    item.Checked = false;
            }
            #endregion
            // One slot per orbit axis; each 2D channel's index is narrowed to UInt16 in Channels2D
            // order.
            UInt16[] channelsNdx = new UInt16[MINIMUM_REQUIRED_NUMBER_OF_CHANNELS_FOR_ORBIT];
            for (int i = 0; i < m_OrbitNode.Channels2D.Length; ++i)
            {
                channelsNdx[i] = (UInt16)m_OrbitNode.Channels2D[i].ChannelNdx;
            }
            // The wave description is taken from the first 2D channel's signal and used for the
            // whole orbit.
            WaveNode wave = m_OrbitNode.Channels2D[0].ProgrammNode.Signal as WaveNode;

            ListViewMeasurementItem measurementItem = e.Item as ListViewMeasurementItem;
            m_ov.LoadOrbit(m_PointNode.PointNode, m_OrbitNode.SynchroId, wave, m_PointNode.TachoMapping, channelsNdx, measurementItem.Signals);

            // Selection follows the check so the copy command acts on the drawn orbit.
            this.lstvMeasurements.SelectedItems.Clear();
            e.Item.Selected = true;
        }

        /// <summary>
        /// Does the same for device-memory items: it keeps one check across both lists, then finds
        /// the cached file whose creation time matches the item text and draws its orbit.
        /// </summary>
        private void lstvMeasurementsInDevice_ItemChecked(Object sender, ItemCheckedEventArgs e)
        {
            if (!e.Item.Checked)
            {
                if ((this.lstvMeasurements.CheckedItems.Count == 0) && (this.lstvMeasurementsInDevice.CheckedItems.Count == 0))
                    m_ov.ClearData();
                return;
            }
            #region Creating crush in 3XXMQ
            //------
            foreach (ListViewItem item in this.lstvMeasurements.CheckedItems)
            {
                item.Checked = false;
            }
            this.lstvMeasurements.SelectedItems.Clear();
            // Repaints the live list right after its checks and selection are cleared.
            this.lstvMeasurements.Update();
            //------

            foreach (ListViewItem item in this.lstvMeasurementsInDevice.CheckedItems)
            {
                if (item.Index != e.Item.Index)
                    item.Checked = false;
            }
            #endregion
            UInt16[] channelsNdx = new UInt16[MINIMUM_REQUIRED_NUMBER_OF_CHANNELS_FOR_ORBIT];
            for (int i = 0; i < m_OrbitNode.Channels2D.Length; ++i)
            {
                channelsNdx[i] = (UInt16)m_OrbitNode.Channels2D[i].ChannelNdx;
            }
            WaveNode wave = m_OrbitNode.Channels2D[0].ProgrammNode.Signal as WaveNode;

            ListViewItem item1 = e.Item;
            if (item1.Checked)
            {
                DateTime creationTimeKey;
                // Text that does not parse as a date leaves the item checked without drawing
                // anything.
                bool result = DateTime.TryParse(item1.Text, out creationTimeKey);
                if (!result)
                {
                    return;
                }

                foreach (DateTime DataCreationTime in m_PointNode.Device.OrbitsFromDeviceStorage.GetDataCreationTimeCollection())
                {
                    TimeSpan tm = DataCreationTime - creationTimeKey;

                    // The item text comes from DateTime.ToString and keeps no milliseconds, so the
                    // parsed key can be up to a second earlier than the stored time; for example,
                    // stored 12:00:05.640 is shown as 12:00:05, tm is 640 ms and the file matches.
                    if ((tm.TotalMilliseconds < 1000) && (tm.TotalMilliseconds >= 0))
                    {
                        DeviceFileMetaDataDO selectedFileMetaData = m_PointNode.Device.OrbitsFromDeviceStorage.GetDeviceFileMetaData(DataCreationTime);

                        OrbitDO orbitData = m_PointNode.Device.OrbitsFromDeviceStorage.ItemChecked(m_PointNode, selectedFileMetaData);
                        if (orbitData == null)
                        {
                            // A file that cannot be read is reported and its item removed, so it
                            // is not offered again until the list is rebuilt.
                            MessageBox.Show(ResourceLoaderStr.GetString("DPPointOrbitSignals_ReadingDataError"), ResourceLoaderStr.GetString("DPPointOrbitSignals_ReadingDataErrorCaption"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            ((ListView)sender).Items.Remove(item1);
                            return;
                        }

                        // At least two waves are needed for an orbit; with fewer the item stays
                        // checked but nothing is drawn.
                        if (orbitData.Wave.Count < 2)
                        {
                            return;
                        }

                        // The cache's check flags are cleared, and then only the chosen creation
                        // time is marked, if present.
                        m_PointNode.Device.OrbitsFromDeviceStorage.UncheckAll();

                        if (m_PointNode.Device.OrbitsFromDeviceStorage.DataChecks.ContainsKey(DataCreationTime))
                        {
                            m_PointNode.Device.OrbitsFromDeviceStorage.DataChecks[DataCreationTime] = true;
                        }
                        m_ov.LoadOrbit(m_PointNode.PointNode, m_OrbitNode.SynchroId, wave, m_PointNode.TachoMapping, channelsNdx, orbitData);
                    }
                }
            }
            // Selection follows the check in this list as well.
            this.lstvMeasurementsInDevice.SelectedItems.Clear();
            e.Item.Selected = true;
        }

        private void OnMeasurementsListResized(Object sender, EventArgs e)
        {
            // Both lists' columns are sized to the live list's client width.
            lstvMeasurements.Columns[0].Width = lstvMeasurements.ClientSize.Width;
            lstvMeasurementsInDevice.Columns[0].Width = lstvMeasurements.ClientSize.Width;
        }

        /// <summary>
        /// Only a left-button drag starts the drag, and only when a transfer object can be built.
        /// </summary>
        private void OnMeasurementItemDrag(Object sender, ItemDragEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            OrbitTransferDO orbitData = MakeOrbitTransferDO(e.Item as ListViewMeasurementItem);
            if (orbitData == null)
                return;
            //-------
            DoDragDrop(orbitData, DragDropEffects.Copy | DragDropEffects.Move);
        }

        /// <summary>
        /// The list has MultiSelect off, so at most one item is selected; the copy is skipped if
        /// the transfer object cannot be built.
        /// </summary>
        private void OnCmdCopyToClipboardExecute(Command cmd)
        {
            if (lstvMeasurements.SelectedItems.Count == 0)
                return;
            MainForm.UseWaitCursorForLongOperation();
            OrbitTransferDO orbitData = MakeOrbitTransferDO(lstvMeasurements.SelectedItems[0] as ListViewMeasurementItem);
            if (orbitData == null)
                return;
            Clipboard.SetDataObject(orbitData);
        }

        /// <summary>
        /// Enables the command only while a live item is selected.
        /// </summary>
        private void OnCmdCopyToClipboardUpdate(Command cmd)
        {
            cmd.Enabled = lstvMeasurements.SelectedItems.Count > 0;
        }

        /// <summary>
        /// Adds one item per new device file; each call may be marshalled to the UI thread by
        /// AddItemToListMeasurementsInDevice.
        /// </summary>
        private void OnListChanged(Object sender, VDERealtime.Cashe_OrbitDataFromDevice.ListDeviceFileMetaDataChangedArgs e)
        {
            this.lstvMeasurementsInDevice.SuspendLayout();
            foreach (DeviceFileMetaDataDO orbitFileMetaData in e.Data)
            {
                this.AddItemToListMeasurementsInDevice(orbitFileMetaData.DataCreationTime.ToString());
            }
            this.lstvMeasurementsInDevice.ResumeLayout();
        }

        # endregion

        #region Private members
        //------------------
        private delegate void AddItemToListMeasurementsInDeviceDelegate(string listItemKey);
        //------------------
        private void AddItemToListMeasurementsInDevice(string listItemKey)
        {
            //------
            if (this.lstvMeasurementsInDevice.InvokeRequired)
            {
                // When called off the UI thread, the call is queued asynchronously with
                // BeginInvoke and the method returns at once.
                AddItemToListMeasurementsInDeviceDelegate d = new AddItemToListMeasurementsInDeviceDelegate(AddItemToListMeasurementsInDevice);
                this.BeginInvoke(d, new object[] { listItemKey });
                return;
            }
            //------
            if (!this.lstvMeasurementsInDevice.Items.ContainsKey(listItemKey))
            {
                // The Name is the key that ContainsKey checks, so one creation time never appears
                // twice.
                ListViewItem item = new ListViewItem(listItemKey);
                //------
                item.Name = listItemKey;
                //------
                this.lstvMeasurementsInDevice.Items.Add(item);
            }
        }
        #endregion
        //------------------
        /// <summary>
        /// Представляет элемент списка измерений орбит
        /// </summary>
        private sealed class ListViewMeasurementItem : ListViewItem
        {
            /// <summary>
            /// Wraps a live storage item: Text and Name come from the item's ToString, and the
            /// check flag is stored in the item itself.
            /// </summary>
            private readonly VDERealtime.OrbitDataItem m_dataItem;
            public ListViewMeasurementItem(VDERealtime.OrbitDataItem dataItem)
            {
                m_dataItem = dataItem;
                //------
                this.Text = this.ToString();
                //------
                this.Name = this.Text;
            }
            public OrbitDO Signals
            {
                get
                {
                    return m_dataItem.OrbitsData;
                }
            }

            /// <summary>
            /// Wave ids are keyed by channel index plus one, so channel 0 looks up key 1; a missing
            /// key leaves Guid.Empty.
            /// </summary>
            public Guid GetChannelMeasurementId(Int32 сhannelNdx)
            {
                Guid retVal;
                m_dataItem.WaveIds.TryGetValue((UInt16)(сhannelNdx + 1), out retVal);
                return retVal;
            }

            public bool OrbitChecked
            {
                get
                {
                    return m_dataItem.OrbitChecked;
                }
                set
                {
                    m_dataItem.OrbitChecked = value;
                }
            }

            public override String ToString()
            {
                return m_dataItem.ToString();
            }
        }

        /// <summary>
        /// Disposes the designer container, which holds the context menu and tooltip.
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
        /// Lays out a fixed-width left panel with the live list above the device list, the viewer
        /// panel on the right, and a shared context menu; the device list sorts its item text in
        /// descending order.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lstvMeasurements = new System.Windows.Forms.ListView();
            this.colTime = new System.Windows.Forms.ColumnHeader();
            this.cmnuOrbits = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuCopyToClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.lstvMeasurementsInDevice = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.pnlViewObject = new System.Windows.Forms.Panel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.cmnuOrbits.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.splitContainer1);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.pnlViewObject);
            this.splitContainer.Size = new System.Drawing.Size(600, 400);
            this.splitContainer.SplitterDistance = 110;
            this.splitContainer.TabIndex = 0;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lstvMeasurements);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.lstvMeasurementsInDevice);
            this.splitContainer1.Size = new System.Drawing.Size(110, 400);
            this.splitContainer1.SplitterDistance = 175;
            this.splitContainer1.TabIndex = 7;
            // 
            // lstvMeasurements
            // 
            this.lstvMeasurements.CheckBoxes = true;
            this.lstvMeasurements.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colTime});
            this.lstvMeasurements.ContextMenuStrip = this.cmnuOrbits;
            this.lstvMeasurements.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstvMeasurements.FullRowSelect = true;
            this.lstvMeasurements.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lstvMeasurements.HideSelection = false;
            this.lstvMeasurements.Location = new System.Drawing.Point(0, 0);
            this.lstvMeasurements.MultiSelect = false;
            this.lstvMeasurements.Name = "lstvMeasurements";
            this.lstvMeasurements.Size = new System.Drawing.Size(110, 175);
            this.lstvMeasurements.TabIndex = 6;
            this.lstvMeasurements.UseCompatibleStateImageBehavior = false;
            this.lstvMeasurements.View = System.Windows.Forms.View.Details;
            this.lstvMeasurements.Resize += new System.EventHandler(this.OnMeasurementsListResized);
            this.lstvMeasurements.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.OnMeasurementItemChecked);
            this.lstvMeasurements.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.OnMeasurementItemCheck);
            this.lstvMeasurements.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.OnMeasurementItemDrag);
            // 
            // colTime
            // 
            this.colTime.Text = "Время:";
            this.colTime.Width = 105;
            // 
            // cmnuOrbits
            // 
            this.cmnuOrbits.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuCopyToClipboard});
            this.cmnuOrbits.Name = "cmnuEditing";
            this.cmnuOrbits.ShowItemToolTips = false;
            this.cmnuOrbits.Size = new System.Drawing.Size(248, 26);
            // 
            // mnuCopyToClipboard
            // 
            this.mnuCopyToClipboard.Name = "mnuCopyToClipboard";
            this.mnuCopyToClipboard.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.mnuCopyToClipboard.ShowShortcutKeys = false;
            this.mnuCopyToClipboard.Size = new System.Drawing.Size(247, 22);
            this.mnuCopyToClipboard.Text = "Копировать выделенную орбиту";
            // 
            // lstvMeasurementsInDevice
            // 
            this.lstvMeasurementsInDevice.CheckBoxes = true;
            this.lstvMeasurementsInDevice.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lstvMeasurementsInDevice.ContextMenuStrip = this.cmnuOrbits;
            this.lstvMeasurementsInDevice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstvMeasurementsInDevice.FullRowSelect = true;
            this.lstvMeasurementsInDevice.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lstvMeasurementsInDevice.HideSelection = false;
            this.lstvMeasurementsInDevice.Location = new System.Drawing.Point(0, 0);
            this.lstvMeasurementsInDevice.MultiSelect = false;
            this.lstvMeasurementsInDevice.Name = "lstvMeasurementsInDevice";
            this.lstvMeasurementsInDevice.Size = new System.Drawing.Size(110, 221);
            this.lstvMeasurementsInDevice.Sorting = System.Windows.Forms.SortOrder.Descending;
            this.lstvMeasurementsInDevice.TabIndex = 7;
            this.lstvMeasurementsInDevice.UseCompatibleStateImageBehavior = false;
            this.lstvMeasurementsInDevice.View = System.Windows.Forms.View.Details;
            this.lstvMeasurementsInDevice.Resize += new System.EventHandler(this.OnMeasurementsListResized);
            this.lstvMeasurementsInDevice.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lstvMeasurementsInDevice_ItemChecked);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Время:";
            this.columnHeader1.Width = 105;
            // 
            // pnlViewObject
            // 
            this.pnlViewObject.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlViewObject.Location = new System.Drawing.Point(0, 0);
            this.pnlViewObject.Name = "pnlViewObject";
            this.pnlViewObject.Size = new System.Drawing.Size(486, 400);
            this.pnlViewObject.TabIndex = 6;
            // 
            // DPRtOrbits
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Name = "DPRtOrbits";
            this.Size = new System.Drawing.Size(600, 400);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.cmnuOrbits.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
