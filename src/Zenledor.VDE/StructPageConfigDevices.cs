/*
 * Lists the portable devices of the current structure in a two-column list view (device type short
 * name, serial number) and edits the selected device in a single property data page. BeginWork
 * creates the structure-config controller, loads the device collection, fills and sorts the list,
 * builds the data page, creates per-device-type create menu items, binds main commands and hooks
 * Application.Idle; TryEndWork undoes these steps after a successful save. A change of selection
 * is picked up by OnIdle, which saves the previous device's page before loading the new one. Each
 * list item's Tag holds the device Guid used as the key into the device collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

using Zenledor.VDEFacade;
using Zenledor.VDEHModel;
using Zenledor.DomainObjects;
using Zenledor.AstdGUITools;

namespace Zenledor.VDE
{
    internal class StructPageConfigDevices : StructPage
    {
        /// <summary>
        /// Device collection indexed and enumerated by Guid; every list item's Tag is one of its
        /// keys, so the list and this collection must be changed together.
        /// </summary>
        private PortableDevicesNode m_PortDevicesNode = null;
        /// <summary>
        /// Guard set while OnIdle saves the page or restores the previous selection, so the
        /// selection change it causes is not handled again.
        /// </summary>
        private bool m_AskInProcess = false;
        /// <summary>
        /// Item whose device is loaded in the data page; null before the first load and after a
        /// delete, which makes CurrentDataObject null.
        /// </summary>
        private ListViewItem m_LastSelItem = null;
        /// <summary>
        /// Created in CorrectContextMenu and read by RemoveCommands to unbind the generated create
        /// commands, so CorrectContextMenu must run before RemoveCommands.
        /// </summary>
        private ToolStripMenuForDevicesCorrector m_DeviceMenuCorrector = null;

        private IContainer components = null;
        private ListView lstvDevices;
        private ContextMenuStrip cmnuPortDev;
        private ToolStripMenuItem cmnuiCreateSTD3300;
        private ToolStripMenuItem cmnuiCreateSTD510;
        private ToolStripMenuItem cmnuiCreateSTD500;
        private ToolStripSeparator cmnuiLine1;
        private ToolStripMenuItem cmnuiDelete;
        private ToolStripSeparator cmnuiLine2;
        private ToolStripMenuItem cmnuiExportDevices;
        private ToolStripMenuItem cmnuiImportDevices;
        private ToolStripMenuItem cmnuiCreateSTD3300SingleChannel;

        /// <summary>
        /// Both orders start Descending because BeginWork's SortColumn calls toggle each to
        /// Ascending before first display; TryEndWork toggles them back.
        /// </summary>
        private SortOrder m_SortOrder0 = SortOrder.Descending;
        private SortOrder m_SortOrder1 = SortOrder.Descending;

        public StructPageConfigDevices()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Resolves the device of m_LastSelItem through its Guid Tag; OnIdle uses a non-null result
        /// to decide that the page must be saved first.
        /// </summary>
        protected override object CurrentDataObject
        {
            get
            {
                if (m_LastSelItem != null)
                {
                    Guid Key = (Guid)(m_LastSelItem.Tag);
                    return m_PortDevicesNode[Key];
                }
                else
                {
                    return null;
                }
            }
        }

        protected override void LocalizeAndLoadImages()
        {
            // Device icons are added to this shared image list by AddDevIcon as items are created.
            lstvDevices.SmallImageList = m_Images16x16;

            // Context menu - Устройства
            cmnuiCreateSTD3300.Text = ResourceLoaderStr.GetString("cmnuiCreateSTD3300Text");
            cmnuiCreateSTD3300SingleChannel.Text =
                ResourceLoaderStr.GetString("cmnuiCreateSTD3300SingleChannelText");
            cmnuiCreateSTD510.Text = ResourceLoaderStr.GetString("cmnuiCreateSTD510Text");
            cmnuiCreateSTD500.Text = ResourceLoaderStr.GetString("cmnuiCreateSTD500Text");
            cmnuiDelete.Text = ResourceLoaderStr.GetString("mnuEditDeleteText");
            cmnuiExportDevices.Text = ResourceLoaderStr.GetString("cmnuiExportDevices");
            cmnuiImportDevices.Text = ResourceLoaderStr.GetString("cmnuiImportDevices");

            cmnuiDelete.Image = (Bitmap)ResourceLoaderGra.GetBitmap("Delete-Red_16x16");
            cmnuiCreateSTD3300.Image = (Bitmap)ResourceLoaderGra.GetIcon("STD3300").ToBitmap();
            cmnuiCreateSTD3300SingleChannel.Image = (Bitmap)ResourceLoaderGra.GetIcon("STD3300").ToBitmap();
            cmnuiCreateSTD500.Image = (Bitmap)ResourceLoaderGra.GetIcon("STD500").ToBitmap();
            cmnuiCreateSTD510.Image = (Bitmap)ResourceLoaderGra.GetIcon("STD510").ToBitmap();
        }

        public override void BeginWork()
        {
            // Cleared so the first item selected below counts as a new selection for OnIdle.
            m_LastSelItem = null;
            m_StructCfgController = new VDEStructureConfigController(MainForm.CurConnectController,
                    ClientMode.VDEAdmin, CurrentStructure.VDEDB);
            m_PortDevicesNode = m_StructCfgController.GetPortableDeviceList();

            FillListView();

            // One call per column flips each order from Descending to Ascending and installs a
            // comparer, which re-sorts the filled list.
            SortColumn(0);
            SortColumn(1);

            // The data page does not exist yet; OnIdle loads this item's device on a later idle
            // pass, once the page and the Idle handler are in place.
            if (lstvDevices.Items.Count > 0)
            {
                lstvDevices.Items[0].Selected = true;
            }

            // Создание страницы настройки устройства
            CreateDataPageTabSet(new string[] { "DPPortDevProp" });
            // The page stays with hidden controls until OnIdle loads a selected device.
            CreateDataPageObject(m_DataPages.TabPages[0]);
            (m_DataPages.TabPages[0].Tag as DPPortDevProp).HideControls();

            // Корректировка контекстного меню и назначение команд
            CorrectContextMenu();
            // Generated create items were already bound during CorrectContextMenu; only the fixed
            // delete, export and import commands are bound here.
            AddCommands();

            Application.Idle += new EventHandler(OnIdle);

            // Установить фокус ввода в список устройств
            ListView.ListViewItemCollection LstColl = lstvDevices.Items;
            if ((LstColl != null) && (LstColl.Count > 0))
            {
                LstColl[0].Selected = true;
            }
            // Focus matters because the create and delete update handlers enable their commands
            // only while the list has focus.
            lstvDevices.Select();
        }

        /// <summary>
        /// Returns false only when saving the selected tab fails; the page then keeps its commands,
        /// data page and Idle handler. With noSave true no save is attempted.
        /// </summary>
        public override bool TryEndWork(bool noSave)
        {
            bool Result = true;
            try
            {
                if (!noSave)
                {
                    if (m_DataPages != null)
                    {
                        if (!SaveAndQuitDatapage(m_DataPages.SelectedTab))
                            Result = false;
                    }
                }
            }
            finally
            {
                // If the save throws, Result is still true, so cleanup runs here and the exception
                // then propagates.
                if (Result == true)
                {
                    // убираем отображение стрелочек сортировки
                    SortColumn(0);
                    // Toggles both orders back to Descending, the state BeginWork expects before
                    // its own toggles.
                    SortColumn(1);

                    // Менажмент комманд
                    RemoveCommands();

                    // Корректное удаление страницы редактирования
                    RemoveAllDataPages();

                    // Dispose _prev_ controller
                    try
                    {
                        if (m_StructCfgController != null)
                        {
                            m_StructCfgController.Dispose();
                        }
                    }
                    catch
                    {
                    }
                    // Any error from Dispose is swallowed; the reference is cleared either way.
                    m_StructCfgController = null;

                    // Завершение страницы
                    Application.Idle -= new EventHandler(OnIdle);
                }
            }
            return Result;
        }

        /// <summary>
        /// Добавляет иконку заданного устройства в список иконок.
        /// Если иконка уже содержится в списке, то она не добавляется.
        /// </summary>
        private void AddDevIcon(PortableDeviceNode portDev)
        {
            // Icons are keyed by IconName, so devices sharing a name reuse the first icon added; a
            // null NodeIcon adds nothing.
            if (!m_Images16x16.Images.ContainsKey(portDev.IconName))
            {
                Icon devIcon = (Icon)(portDev.NodeIcon);
                if (devIcon != null)
                {
                    m_Images16x16.Images.Add(portDev.IconName, devIcon);
                }
            }
        }

        /// <summary>
        /// portDev may be null, as after creation, and is then looked up by guidDev. Selected is
        /// true for a newly created device so OnIdle loads it on the next idle pass.
        /// </summary>
        private void AddDeviceToListView(Guid guidDev, PortableDeviceNode portDev, Boolean Selected)
        {
            if (portDev == null)
            {
                portDev = m_PortDevicesNode[guidDev];
            }

            DataSourceTypes DevTp  = portDev.DeviceProperties.DeviceType;
            // The first column shows the reference table's short name for the device type, not a
            // device-specific name.
            RefTableDeviceTypeBase RefDevTp = RefTable.DeviceTypes.GetDeviceType(DevTp);

            ListViewItem lvitemDev = new ListViewItem(RefDevTp.DeviceTypeShortName, 0);
            AddDevIcon(portDev);
            lvitemDev.ImageKey = portDev.IconName;
            lvitemDev.Checked = true;
            lvitemDev.Selected = Selected;
            lvitemDev.SubItems.Add(portDev.DeviceProperties.SerialNumber);

            lvitemDev.Tag = guidDev;
            lstvDevices.Items.Add(lvitemDev);
        }

        private void FillListView()
        {
            lstvDevices.BeginUpdate();
            // Clear removes columns as well as items, so both columns are re-added; this runs in
            // BeginWork and after import.
            lstvDevices.Clear();
            lstvDevices.Columns.Add(ResourceLoaderStr.GetString("DevTypeText"), 118, HorizontalAlignment.Left);
            lstvDevices.Columns.Add(ResourceLoaderStr.GetString("SerNumText"), 128, HorizontalAlignment.Left);

            // Headers start with ascending arrows; SortColumn later sets them from the real
            // orders.
            ListViewHeaderImages.SetHeaderSortImage(lstvDevices, 0, true);
            ListViewHeaderImages.SetHeaderSortImage(lstvDevices, 1, true);

            foreach (KeyValuePair<Guid, PortableDeviceNode> kvp in m_PortDevicesNode)
            {
                AddDeviceToListView(kvp.Key, kvp.Value, false);
            }

            lstvDevices.EndUpdate();
        }

        private void AddCommands()
        {
            // Each bind here has a matching unbind in RemoveCommands with the same command name,
            // menu item and handlers.
            BindToMainCommand("EditDelete",
                cmnuiDelete, 
                DeleteCmdExecuteHandler,
                DeleteCmdUpdateHandler);

            BindToMainCommand("EditStExport",
                cmnuiExportDevices,
                ExportCmdExecuteHandler,
                ExportCmdUpdateHandler);

            BindToMainCommand("EditStImport",
                cmnuiImportDevices,
                ImportCmdExecuteHandler,
                ImportCmdUpdateHandler);
        }

        private void RemoveCommands()
        {
            // Unbinds the generated create commands using the same "EditCreate" plus unique name
            // form used in DeviceMenuItem_Created.
            foreach (ToolStripMenuForDevicesCorrector.ToolStripMenuItemEventArgs item in m_DeviceMenuCorrector.CreatedMenuItemCollection)
            {
                UnbindFromMainCommand("EditCreate" + item.UniqueName, m_DeviceMenuCorrector.GetMenuItemByUniqueName(item.UniqueName),
                    CreateDeviceCmdExecuteHandler,
                    CreateDeviceCmdUpdateHandler);
            }
            UnbindFromMainCommand("EditDelete",
                cmnuiDelete,
                DeleteCmdExecuteHandler,
                DeleteCmdUpdateHandler);
            UnbindFromMainCommand("EditStExport",
                cmnuiExportDevices,
                ExportCmdExecuteHandler,
                ExportCmdUpdateHandler);
            UnbindFromMainCommand("EditStImport",
                cmnuiImportDevices,
                ImportCmdExecuteHandler,
                ImportCmdUpdateHandler);
        }

        /// <summary>
        /// Hides different tool strip menu items, and localizes them 
        /// depending on available device info mapped in database.
        /// </summary>
        private void CorrectContextMenu()
        {
            // Only tool strip pieces whose DeviceGroupId equals 1 are offered. The localize and
            // created handlers are attached only around CreateMenuItems, so later events from the
            // corrector do not reach this page.
            m_DeviceMenuCorrector = new ToolStripMenuForDevicesCorrector(
                DeviceCapabilitiesSupport.GetToolStripPieces(delegate(IToolStripMenuForDevicesCompatible x) { return x.DeviceGroupId.Equals(1); }),
                cmnuPortDev,
                null,
                "cmnuiCreateSTD");
            m_DeviceMenuCorrector.OnLocalizeMenuItem += DeviceMenuItem_Localize;
            m_DeviceMenuCorrector.ToolStripMenuItemCreated += DeviceMenuItem_Created;
            m_DeviceMenuCorrector.CreateMenuItems(0);
            m_DeviceMenuCorrector.ToolStripMenuItemCreated -= DeviceMenuItem_Created;
            m_DeviceMenuCorrector.OnLocalizeMenuItem -= DeviceMenuItem_Localize;
        }

        private void CreateDeviceCmdExecuteHandler(Command cmd)
        {
            Guid addedDeviceId;
            try
            {
                // cmd.Tag is "EditCreate" plus the piece's unique name, as bound in
                // DeviceMenuItem_Created; removing the prefix recovers the unique name, whose
                // piece supplies the DeviceTypeId cast to DataSourceTypes.
                addedDeviceId = m_PortDevicesNode.AddDevice(
                    (DataSourceTypes)DeviceCapabilitiesSupport.GetFirstToolStripPieceFor(delegate(IToolStripMenuForDevicesCompatible x) { return x.UniqueName.Equals(cmd.Tag.Replace("EditCreate", "")); }).DeviceTypeId);
            }
            catch (VDException ex)
            {
                // On failure nothing is added to the list, so the list stays in step with the
                // collection.
                MainForm.TreatVDException(ex);
                return;
            }
            AddDeviceToListView(addedDeviceId, null, true);            
        }

        private void CreateDeviceCmdUpdateHandler(Command cmd)
        {
            cmd.Visible = true;
            // Create is available only while the device list has focus.
            cmd.Enabled = lstvDevices.Focused;
        }

        private void DeleteCmdExecuteHandler(Command cmd)
        {
            ListView.SelectedListViewItemCollection SLst = lstvDevices.SelectedItems;
            // Relies on DeleteCmdUpdateHandler enabling the command only with exactly one selected
            // item.
            ListViewItem LVItem = SLst[0];

            if (!AskDeleteObject(LVItem.Text))
            {
                return;
            }

            try
            {
                // The collection entry is removed before the list item, and only if the deletion
                // succeeds.
                m_PortDevicesNode.DeleteDevice((Guid)LVItem.Tag);
            }
            catch (VDException ex)
            {
                MainForm.TreatVDException(ex);
                return;
            }

            // отключаем возможность редактирования узла страницы

            // Настройка устройства
            DPPortDevProp PortDevPage =
                m_DataPages.TabPages[0].Tag as DPPortDevProp;
            if (PortDevPage != null)
            {
                PortDevPage.ShowDeviceControls(false);
                PortDevPage.ShowTransducer1Controls(false);
                PortDevPage.ShowTransducer2Controls(false);
                // Clearing IsChanged keeps the deleted device's pending edits from being saved.
                PortDevPage.IsChanged = false;
            }

            lstvDevices.Items.Remove(LVItem);
            // With m_LastSelItem null, OnIdle neither saves nor refreshes the removed item when
            // the first remaining item is selected.
            m_LastSelItem = null;
            if (lstvDevices.Items.Count > 0)
            {
                lstvDevices.Items[0].Selected = true;
            }

        }

        private void DeleteCmdUpdateHandler(Command cmd)
        {
            cmd.Visible = true;
            cmd.Enabled = lstvDevices.Focused && lstvDevices.SelectedItems.Count == 1;
        }

        private void ExportCmdExecuteHandler(Command cmd)
        {
            // Pending page edits are saved before export; a failed save cancels it.
            if (!TrySaveDataPage(m_DataPages.SelectedTab)) return;

            try
            {
                StructExpImp.ExportStructureNode(m_PortDevicesNode);
            }
            catch (VDException ex)
            {
                    MainForm.TreatVDException(ex);
            }
        }

        private void ImportCmdExecuteHandler(Command cmd)
        {
            if (!TrySaveDataPage(m_DataPages.SelectedTab)) return;

            try
            {
                // A false result means nothing was imported, and the current list is kept.
                if (!StructExpImp.ImportStructureForNode(m_PortDevicesNode))
                {
                    return;
                }

                MainForm.UseWaitCursorForLongOperation();
                // Dispose _prev_ controller
                try
                {
                    if (m_StructCfgController != null)
                    {
                        m_StructCfgController.Dispose();
                    }
                }
                catch
                {
                }
                
                // A new controller and device collection replace the old ones, so the list is
                // rebuilt from the imported state.
                m_StructCfgController = new VDEStructureConfigController(MainForm.CurConnectController,
                    ClientMode.VDEAdmin, CurrentStructure.VDEDB);
                m_PortDevicesNode = m_StructCfgController.GetPortableDeviceList();

                FillListView();

                // Each pair toggles both orders; the second pair restores them, so the user's
                // chosen orders stay while the arrows and sort are reapplied to the new items.
                SortColumn(0);
                SortColumn(1);

                SortColumn(0);
                SortColumn(1);

                if (lstvDevices.Items.Count > 0)
                {
                    lstvDevices.Items[0].Selected = true;
                }
            }
            catch (VDException ex)
            {
                MainForm.TreatVDException(ex);
                return;
            }

        }

        private void ExportCmdUpdateHandler(Command cmd)
        {
            cmd.Visible = true;
            cmd.Enabled = false;
        }

        private void ImportCmdUpdateHandler(Command cmd)
        {
            cmd.Visible = true;
            cmd.Enabled = false;
        }

        /// <summary>
        /// Runs on every idle pass and acts only when exactly one item is selected and it differs
        /// from m_LastSelItem.
        /// </summary>
        private void OnIdle(Object sender, EventArgs args)
        {
            ListView.SelectedListViewItemCollection SLst = lstvDevices.SelectedItems;
            if (SLst.Count != 1)
                return;

            ListViewItem LVItem = SLst[0];
            if (LVItem == m_LastSelItem)
                return;

            if (m_AskInProcess)
                return;

            try
            {
                m_AskInProcess = true;    // чтобы не было рекурсии

                // обновим отметку для предыдущего элемента
                if (CurrentDataObject != null)
                {


                    // If the previous device's page cannot be saved, the previous item is
                    // reselected so the next idle pass sees no change of selection.
                    if (!SaveAndQuitDatapage(m_DataPages.TabPages[0]))
                    {
                        m_AskInProcess = true;    // обработка могла произойти много позднее
                        // возвращаем выбранный элемент
                        m_LastSelItem.Selected = true;
                        m_LastSelItem.Focused = true;
                        m_AskInProcess = false;
                        return;
                    }
                }

                Guid Key;
                PortableDeviceNode Dev;
                if (m_LastSelItem != null)
                {
                    Key = (Guid)(m_LastSelItem.Tag);
                    Dev = m_PortDevicesNode[Key];
                    // Refreshes the previous item's serial number cell, which edits in the page
                    // may have changed.
                    m_LastSelItem.SubItems[1].Text = Dev.DeviceProperties.SerialNumber;
                }

                m_LastSelItem = LVItem;
                // The new item becomes m_LastSelItem before loading, so a failed load is not
                // retried on each idle pass.
                if (m_DataPages.TabPages.Count > 0)
                {
                    MainForm.UseWaitCursorForLongOperation(); // Пока несколько независимых элементов подготовки страниц

                    Key = (Guid)(m_LastSelItem.Tag);
                    Dev = m_PortDevicesNode[Key];

                    // Назначение страниц
                    // Настройка устройства
                    DPPortDevProp PortDevPage = m_DataPages.TabPages[0].Tag as DPPortDevProp;

                    PortDevPage.SuspendLayout();
                    PortDevPage.ShowDeviceControls(true);
                    PortDevPage.ShowTransducer1Controls(false);
                    PortDevPage.ShowTransducer2Controls(false);
                    PortDevPage.LoadDataFrom(Dev);
                    PortDevPage.ResumeLayout(true);
                }
                // Не забываем обнулить, так как восстановление выбранного элемента - клиентская операция
                m_AskInProcess = false;

            }
            catch (VDException ex)
            {
                MainForm.TreatVDException(ex);
                m_AskInProcess = false;
            }
        }

        /// <summary>
        /// Only columns 0 and 1 are handled. The clicked column only decides which order flips; the
        /// comparer always orders by type text, then serial number.
        /// </summary>
        private void SortColumn(int Col)
        {
            if (Col > 1) return;
            switch (Col)
            {
                case 0:
                    m_SortOrder0 = (m_SortOrder0 == SortOrder.Ascending) ?
                        SortOrder.Descending : SortOrder.Ascending;
                    break;
                case 1:
                    m_SortOrder1 = (m_SortOrder1 == SortOrder.Ascending) ?
                        SortOrder.Descending : SortOrder.Ascending;
                    break;
            }
            // Assigning a new comparer makes the list re-sort its items.
            lstvDevices.ListViewItemSorter =
                new ListViewItemComparer(Col, m_SortOrder0, m_SortOrder1);

            ListViewHeaderImages.SetHeaderSortImage(lstvDevices, 0, 
                m_SortOrder0 == SortOrder.Ascending);
            ListViewHeaderImages.SetHeaderSortImage(lstvDevices, 1, 
                m_SortOrder1 == SortOrder.Ascending);
        }

        private void lstvDevices_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            SortColumn(e.Column);
        }

        private void lstvDevices_Resize(object sender, EventArgs e)
        {
            if (lstvDevices.Columns.Count >= 2)
            {
                // A width of -2 lets the last column fill the remaining width of the list.
                lstvDevices.Columns[1].Width = -2;
            }
        }

        /// <summary>
        /// This class is an implementation of the 'IComparer' interface.
        /// </summary>
        private class ListViewItemComparer : IComparer
        {
            /// <summary>
            /// Stored but not read by Compare; ordering depends only on the two sort orders.
            /// </summary>
            private int m_col;
            private SortOrder m_order0;
            private SortOrder m_order1;
            public ListViewItemComparer()
            {
                m_col = 0;
                m_order0 = SortOrder.Ascending;
                m_order1 = SortOrder.Ascending;
            }
            public ListViewItemComparer(int column, SortOrder order0, SortOrder order1)
            {
                m_col = column;
                m_order0 = order0;
                m_order1 = order1;
            }

            /// <summary>
            /// Type text decides first; the serial number breaks ties. Example: two items of the
            /// same type with serials 12 and 7 give 12 - 7 = 5 with order1 Ascending, so 7 sorts
            /// first; Descending negates it to -5.
            /// </summary>
            public int Compare(object x, object y)
            {
                int CompareResult = 0;
                int X, Y;

                CompareResult = String.Compare(((ListViewItem)x).SubItems[0].Text,
                    ((ListViewItem)y).SubItems[0].Text);

                // Calculate correct return value based
                // on object comparison
                if (m_order0 == SortOrder.Descending)
                {
                    // Descending sort is selected, 
                    // return negative result of compare operation
                    CompareResult *= -1;
                }

                // Serial numbers that are not integers compare as 0.
                if (!int.TryParse(((ListViewItem)x).SubItems[1].Text, out X))
                {
                    X = 0;
                }
                if (!int.TryParse(((ListViewItem)y).SubItems[1].Text, out Y))
                {
                    Y = 0;
                }
                int DiffCols = X - Y;

                if (m_order1 == SortOrder.Descending)
                {
                    DiffCols *= -1;
                }

                if (CompareResult != 0) 
                {
                    return CompareResult;
                }
                return DiffCols;
            }
        }

        /// <summary>
        /// Unsupported device types get Cancel set; supported ones get the create text formatted
        /// with the type's short name.
        /// </summary>
        private void DeviceMenuItem_Localize(object sender, ToolStripMenuForDevicesCorrector.LocalizationEventArgs e)
        {
            if (DeviceCapabilitiesSupport.IsDeviceSupported(e.DeviceTypeId))
            {
                e.LocalizedText = string.Format(ResourceLoaderStr.GetString("cmnuiCreateDeviceText"), e.LocalizedDeviceShortName);
            }
            else
            {
                e.Cancel = true;
            }
        }

        private void DeviceMenuItem_Created(object sender, ToolStripMenuForDevicesCorrector.ToolStripMenuItemEventArgs e)
        {
            // Binds each generated item under "EditCreate" plus its unique name, the form the
            // create handler strips and RemoveCommands unbinds.
            BindToMainCommand("EditCreate" + e.UniqueName,
                m_DeviceMenuCorrector.GetMenuItemByUniqueName(e.UniqueName),
                CreateDeviceCmdExecuteHandler,
                CreateDeviceCmdUpdateHandler);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up a single-selection details view with the context menu, and wires ColumnClick and
        /// Resize; column headers and items are added later by FillListView.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lstvDevices = new System.Windows.Forms.ListView();
            this.cmnuPortDev = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmnuiCreateSTD3300 = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuiCreateSTD3300SingleChannel = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuiCreateSTD510 = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuiCreateSTD500 = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuiLine1 = new System.Windows.Forms.ToolStripSeparator();
            this.cmnuiDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuiLine2 = new System.Windows.Forms.ToolStripSeparator();
            this.cmnuiExportDevices = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuiImportDevices = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuPortDev.SuspendLayout();
            this.SuspendLayout();
            // 
            // lstvDevices
            // 
            this.lstvDevices.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lstvDevices.ContextMenuStrip = this.cmnuPortDev;
            this.lstvDevices.FullRowSelect = true;
            this.lstvDevices.GridLines = true;
            this.lstvDevices.HideSelection = false;
            this.lstvDevices.Location = new System.Drawing.Point(0, 0);
            this.lstvDevices.MultiSelect = false;
            this.lstvDevices.Name = "lstvDevices";
            this.lstvDevices.Size = new System.Drawing.Size(284, 373);
            this.lstvDevices.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lstvDevices.TabIndex = 1;
            this.lstvDevices.UseCompatibleStateImageBehavior = false;
            this.lstvDevices.View = System.Windows.Forms.View.Details;
            this.lstvDevices.Resize += new System.EventHandler(this.lstvDevices_Resize);
            this.lstvDevices.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lstvDevices_ColumnClick);
            // 
            // cmnuPortDev
            // 
            this.cmnuPortDev.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmnuiCreateSTD3300,
            this.cmnuiCreateSTD3300SingleChannel,
            this.cmnuiCreateSTD510,
            this.cmnuiCreateSTD500,
            this.cmnuiLine1,
            this.cmnuiDelete,
            this.cmnuiLine2,
            this.cmnuiExportDevices,
            this.cmnuiImportDevices});
            this.cmnuPortDev.Name = "cmnuPortDev";
            this.cmnuPortDev.Size = new System.Drawing.Size(262, 192);
            // 
            // cmnuiCreateSTD3300
            // 
            this.cmnuiCreateSTD3300.Name = "cmnuiCreateSTD3300";
            this.cmnuiCreateSTD3300.Size = new System.Drawing.Size(261, 22);
            this.cmnuiCreateSTD3300.Tag = "1";
            this.cmnuiCreateSTD3300.Text = "Создать STD-3300";
            // 
            // cmnuiCreateSTD3300SingleChannel
            // 
            this.cmnuiCreateSTD3300SingleChannel.Name = "cmnuiCreateSTD3300SingleChannel";
            this.cmnuiCreateSTD3300SingleChannel.Size = new System.Drawing.Size(261, 22);
            this.cmnuiCreateSTD3300SingleChannel.Tag = "1";
            this.cmnuiCreateSTD3300SingleChannel.Text = "Создать STD-3300 одноканальный";
            // 
            // cmnuiCreateSTD510
            // 
            this.cmnuiCreateSTD510.Name = "cmnuiCreateSTD510";
            this.cmnuiCreateSTD510.Size = new System.Drawing.Size(261, 22);
            this.cmnuiCreateSTD510.Tag = "1";
            this.cmnuiCreateSTD510.Text = "Создать STD-510";
            // 
            // cmnuiCreateSTD500
            // 
            this.cmnuiCreateSTD500.Name = "cmnuiCreateSTD500";
            this.cmnuiCreateSTD500.Size = new System.Drawing.Size(261, 22);
            this.cmnuiCreateSTD500.Tag = "1";
            this.cmnuiCreateSTD500.Text = "Создать STD-500";
            // 
            // cmnuiLine1
            // 
            this.cmnuiLine1.Name = "cmnuiLine1";
            this.cmnuiLine1.Size = new System.Drawing.Size(258, 6);
            // 
            // cmnuiDelete
            // 
            this.cmnuiDelete.Name = "cmnuiDelete";
            this.cmnuiDelete.Size = new System.Drawing.Size(261, 22);
            this.cmnuiDelete.Text = "Удалить";
            // 
            // cmnuiLine2
            // 
            this.cmnuiLine2.Name = "cmnuiLine2";
            this.cmnuiLine2.Size = new System.Drawing.Size(258, 6);
            // 
            // cmnuiExportDevices
            // 
            this.cmnuiExportDevices.Name = "cmnuiExportDevices";
            this.cmnuiExportDevices.Size = new System.Drawing.Size(261, 22);
            this.cmnuiExportDevices.Text = "Экспортировать все в файл...";
            // 
            // cmnuiImportDevices
            // 
            this.cmnuiImportDevices.Name = "cmnuiImportDevices";
            this.cmnuiImportDevices.Size = new System.Drawing.Size(261, 22);
            this.cmnuiImportDevices.Text = "Импортировать все из файла...";
            // 
            // StructPageConfigDevices
            // 
            this.Controls.Add(this.lstvDevices);
            this.Name = "StructPageConfigDevices";
            this.cmnuPortDev.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    } // class end
} // namespace end
