/*
 * Shows the stored fast-trend slices of one machine: a list of slice dates on the left and the
 * trend chart of an ApfTrendViewerWorker on the right. LoadDataFrom binds the machine, fills the
 * date list for the current time interval and then builds the family tree for the selected date.
 * Choosing a family runs LoadTrends, which fetches that family and passes its parameters to the
 * worker. Handlers for the list and combo box are detached around changes made in code, so
 * refilling the controls does not start nested reloads. View and user settings are saved before
 * each reload and in FreeDataLoaded, gated by m_DataLoaded. The last viewed slice and the
 * extended-list choice are kept per machine in the user settings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Zenledor.DomainObjects;
using Zenledor.VDECommonGUI;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDEaxApfTndVO;
using Zenledor.VDEHModel;
using Zenledor.VDEAppControllers;
using Zenledor.VDECommon;
using Zenledor.AstdGUITools;
using Zenledor.VDE;


namespace Zenledor.VDE
{
    sealed partial class DPMachineFastTrends : DataPage
    {
        /// <summary>
        /// Path of the view-property file, one directory above the per-user application data
        /// folder. Being static, it is the same file for every instance, and SaveViewProp and
        /// LoadViewProp both use it.
        /// </summary>
        public static readonly string ConfigName = Application.LocalUserAppDataPath + @"\..\FastTrendViewer2.ViewProp.cfg";

        /// <summary>
        /// Resource key names for this page's caption and icon.
        /// </summary>
        public static string CaptionResName = "DPMachineFastTrends_PageCaption";
        public static string IconResName = "FastTrends";

        /// <summary>
        /// All data reads and writes of this page go through this controller: dates, families,
        /// family data, discrete value tables, slice deletion and formula calculation.
        /// </summary>
        readonly AnalysisModeController             m_AnalysisModeController;        

        /// <summary>
        /// Icons for the date list. Index 0 marks a normal measurement slice and index 1 a
        /// machine-stopped slice, matching the ImageIndex values set in LoadTrendDates.
        /// </summary>
        readonly ImageList                          m_ImageList = new ImageList();
        /// <summary>
        /// Machine whose slices are shown. LoadDataFrom sets it and FreeDataLoaded clears it, and
        /// FreeDataLoaded treats null as nothing loaded.
        /// </summary>
        MachineNode                                 m_Machine;
        /// <summary>
        /// Worker that owns the trend chart inside pnlTrends and keeps the active parameters and
        /// the view and user settings.
        /// </summary>
        readonly ApfTrendViewerWorker               m_ApfTVO;        
        /// <summary>
        /// Binary user settings of the trend viewer, stored per model machine identifier and
        /// accessed through CurrentDTvoUserProp.
        /// </summary>
        readonly BinaryUserPropsForNodes            m_UserProps = ModeWindow1DB.CurrentDBUserSettings.ApfTndVOUserProps;

        /// <summary>
        /// Tree drop-down attached to cboFamilies in LoadDataFrom. Its tree holds one top-level
        /// node per family type, with the families as children, and the combo box is filled with
        /// just the text of the selected node.
        /// </summary>
        readonly DropDownTreeViewSelector           m_DropDownTreeView = new DropDownTreeViewSelector(12);

        /// <summary>
        /// True when the date list runs oldest first. The value is read from and written to
        /// application settings.
        /// </summary>
        bool                                        m_IsInspListSortOrderAscending;
        /// <summary>
        /// Gate for LoadTrends. LoadFamilies clears it while it rebuilds the tree and reselects a
        /// family, so combo box changes during the rebuild do not load trends; it then sets it and
        /// loads once.
        /// </summary>
        bool                                        m_UpdateTrends;
        /// <summary>
        /// Set in the finally block of LoadTrends and cleared when the machine is freed or a refill
        /// finds no slices. SaveProps writes nothing while it is false.
        /// </summary>
        bool                                        m_DataLoaded = false;
        /// <summary>
        /// The active continuous parameter (kept by name) and the active discrete parameter,
        /// captured before the slice changes. LoadTrends uses them to reactivate the same
        /// parameters in the new data.
        /// </summary>
        string                                      m_ContinuousActiveParamName = null;
        DiscreteFastTrendParamDO                    m_DiscreteActiveParameter = null;

        /// <summary>
        /// Parameter configurations of the family currently loaded, replaced on each LoadTrends
        /// that reaches the parameters.
        /// </summary>
        FastTrendParamBaseDO[] m_ParameterCache;
        
        //---------------------------------------------------------------------------
        public DPMachineFastTrends()
        {
                // The controls must exist before the image list is attached and the chart is
                // created inside pnlTrends.
                InitializeComponent();

                // инициализация списка пиктограмм в левой панели ("обзор" параметров)
                // том же списке используем одну пиктограмму для нормальных измерений и другую -- для остановов
                this.m_ImageList.Images.Add(ResourceLoaderGra.GetIcon("FastTrends"));
                this.m_ImageList.Images.Add(ResourceLoaderGra.GetIcon("MachineStopped"));
                this.lstvDates.SmallImageList = this.m_ImageList;
                
                // инициализация контроллеров
                this.m_AnalysisModeController = new VDEAppControllers.AnalysisModeController(MainForm.CurConnectController);

                // создание и инициализация ApfTrendViewerWorker
                this.m_ApfTVO = new ApfTrendViewerWorker(RefTable);

                // The chart is created at construction, before any machine is loaded, using
                // discrete value tables read through the controller. For that reason
                // m_AnalysisModeController and m_ApfTVO are assigned above this call.
                this.CreateActiveX(this.pnlTrends, this.Font.Size);

                // команды
                m_PageCmdController.Commands.Add(new Command("DeleteSlice", this.CmdDeleteTrendSlice_Execute, this.CmdDeleteTrendSlice_Update));
                // Registers the context-menu Delete item as an instance of the DeleteSlice
                // command.
                m_PageCmdController.Commands["DeleteSlice"].CommandInstances.Add(itmDelete);

                this.m_DropDownTreeView.ClearItemsAfterSelect = true;

                m_PageCmdController.Commands.Add(new Command("CalcFormulas", this.CmdCalcFormulas_Execute, this.CmdCalcFormulas_Update));
                // Registers the formula-calculation menu item as an instance of the CalcFormulas
                // command.
                m_PageCmdController.Commands["CalcFormulas"].CommandInstances.Add(mnuCalcFormulas);

                // Starts empty rather than null, so lstvDates_ItemSelectionChanged can pass it to
                // SaveActiveParameters before any trends have been loaded.
                this.m_ParameterCache = new FastTrendParamBaseDO[0];
        }

        //---------------------------------------------------------------------------
        private Guid LastViewedInspection
        {
            // Key of the slice last viewed on this machine. LoadTrendDates reads it to reselect
            // that slice and FreeDataLoaded writes it. m_Machine must be set.
            get { return ModeWindow1DB.CurrentDBUserSettings.FastTrendsLastEvents[m_Machine.Identifier]; }
            set { ModeWindow1DB.CurrentDBUserSettings.FastTrendsLastEvents[m_Machine.Identifier] = value; }
        }
        
        //---------------------------------------------------------------------------
        private bool UseExtendedFamiliesList
        {
            // Per-machine state of the extended family list check box. m_Machine must be set.
            get { return ModeWindow1DB.CurrentDBUserSettings.FastTrendsUseExtendedFamilies[m_Machine.Identifier]; }
            set { ModeWindow1DB.CurrentDBUserSettings.FastTrendsUseExtendedFamilies[m_Machine.Identifier] = value; }
        }

        //---------------------------------------------------------------------------
        private byte[] CurrentDTvoUserProp
        {
            get {
                // A machine with no model yields null here, and the setter below ignores the
                // value, so such machines keep no user properties.
                if (this.m_Machine.ModelMachine == null) {
                    return null;
                }

                return this.m_UserProps[this.m_Machine.ModelMachine.Identifier];
            }

            set {
                if (this.m_Machine.ModelMachine != null) {
                    this.m_UserProps[this.m_Machine.ModelMachine.Identifier] = value;
                }
            }
        }
        

        //---------------------------------------------------------------------------
        public override void LoadDataFrom(object dataObject)
        {
            // Expects a MachineNode, because the loads below use m_Machine directly.
            this.m_Machine = dataObject as MachineNode;

            this.m_IsInspListSortOrderAscending = Zenledor.VDE.Properties.Settings.Default.InspectionList_IsSortOrderAscending;
            // When the value differs, setting Checked raises cbExtendedList_CheckedChanged, which
            // runs LoadFamilies before the dates below are reloaded.
            this.cbExtendedList.Checked = UseExtendedFamiliesList;

            // Dates are loaded first because LoadFamilies reads the selected slice.
            this.LoadTrendDates();
            this.LoadFamilies();

            // Subscribed here and removed in FreeDataLoaded, so each load has to be paired with a
            // free or the handler is added twice.
            ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged += this.TimeIntervalChangedEventHandler;

            this.m_DropDownTreeView.AttachToComboBox(this.cboFamilies);
        }

        //---------------------------------------------------------------------------
        public override void FreeDataLoaded()
        {
            try        {
                 // Nothing is saved when no machine is loaded.
                 if (this.m_Machine == null) {
                    return; 
                }
    
                Zenledor.VDE.Properties.Settings.Default.InspectionList_IsSortOrderAscending = this.m_IsInspListSortOrderAscending;

                if (this.lstvDates.SelectedItems.Count != 0) {
                    // The Tag holds the slice Guid set in LoadTrendDates.
                    LastViewedInspection = (Guid)this.lstvDates.SelectedItems[0].Tag;
                }

                UseExtendedFamiliesList = this.cbExtendedList.Checked;

                // Has to run before m_DataLoaded is cleared below, because SaveProps is gated by
                // it.
                this.SaveProps();

                this.m_Machine = null;
                this.m_DataLoaded = false;

                ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged -= TimeIntervalChangedEventHandler;
            }
            catch (VDException e) { MainForm.TreatVDException(e); }
        }

        //---------------------------------------------------------------------------
        public override void UpdateToolBarLook()
        {
            if (this.m_ApfTVO != null) {
                this.m_ApfTVO.UpdateToolBarLook();
            }
        }

        //---------------------------------------------------------------------------
        void lstvDates_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Each header click flips the current order. Handlers are detached while the items are
            // reordered, so the reordering does not trigger reloads driven by selection.
            this.DisableEventHandlers();
            this.SetListSorting(this.m_IsInspListSortOrderAscending ? System.Windows.Forms.SortOrder.Descending : System.Windows.Forms.SortOrder.Ascending);
            this.EnableEventHandlers();
        }

        //---------------------------------------------------------------------------
        void lstvDates_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            // Headers use default drawing; only the items are custom drawn, which OwnerDraw
            // allows.
            e.DrawDefault = true;
        }

        //---------------------------------------------------------------------------
        void lstvDates_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            ListViewTools.CustomDrawItem(sender, e);
        }

        //---------------------------------------------------------------------------
        private void SetListSorting(System.Windows.Forms.SortOrder sortOrder)
        {
            // Returns early when the requested order already matches. When LoadTrendDates calls it
            // with the current order, the list therefore stays as it was inserted.
            if (this.m_IsInspListSortOrderAscending == (sortOrder == System.Windows.Forms.SortOrder.Ascending) ) {
                return;
            }

            this.m_IsInspListSortOrderAscending = (sortOrder == System.Windows.Forms.SortOrder.Ascending);
            // Reorders the existing items in place for the new direction and stores the new
            // direction first.
            ListViewTools.QuickChangeSort(this.lstvDates, this.m_IsInspListSortOrderAscending);
        }

        //---------------------------------------------------------------------------
        void cbExtendedList_CheckedChanged(object sender, EventArgs e)
        {
            // Rebuilds the family tree with or without the extended set, keeping the selected
            // family by name when it still exists.
            LoadFamilies();
        }

        //---------------------------------------------------------------------------
        void lstvDates_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            ContinuousFastTrendParamDO continuousParam;
            // Before the slice changes, the worker reports its active parameters from the current
            // cache. Only the name of the continuous one is kept, so LoadTrends can match it among
            // the next slice's parameters; the discrete object is passed back as it is.
            m_ApfTVO.SaveActiveParameters(m_ParameterCache, out continuousParam, out m_DiscreteActiveParameter);
            m_ContinuousActiveParamName = null;
            if (continuousParam != null)
            {
                m_ContinuousActiveParamName = continuousParam.ParamProps.Name;
            }

            // When the change leaves nothing selected, the focused item is selected again.
            // Handlers are detached so this handler is not re-entered, and nothing is reloaded.
            if (this.lstvDates.SelectedItems.Count == 0)
            {
                DisableEventHandlers();
                if (this.lstvDates.FocusedItem != null)
                {
                    this.lstvDates.FocusedItem.Selected = true;
                }
                EnableEventHandlers();
                return;
            }

            // Repaints the list before the slower family load.
            this.lstvDates.Update();

            this.LoadFamilies();
        }

        //---------------------------------------------------------------------------
        void cboFamilies_SelectedIndexChanged(object sender, EventArgs e)
        {
            // LoadTrends returns at once while LoadFamilies has m_UpdateTrends cleared.
            LoadTrends();
        }
        
        //---------------------------------------------------------------------------
        void TimeIntervalChangedEventHandler(object sender, EventArgs e)
        {
            // A new analysis interval can add or drop slices, so the whole date list and the
            // families are reloaded.
            MainForm.UseWaitCursorForLongOperation();
            this.LoadTrendDates();
            this.LoadFamilies();
        }

        //---------------------------------------------------------------------------
        protected override void LocalizeAndLoadImages()
        {
            // Replaces the designer texts with localized resource strings.
            this.lstvDates.Columns[0].Text = ResourceLoaderStr.GetString("DPPointSignals_DateTime");
            this.cbExtendedList.Text = ResourceLoaderStr.GetString("ExtendedListFamily");
            this.lblFamily.Text = ResourceLoaderStr.GetString("DPArchiveTrendslblFamilyText");
            this.mnuCalcFormulas.Text = ResourceLoaderStr.GetString("CalcFormulas");

            this.itmDelete.Text = ResourceLoaderStr.GetString("mnuEditDeleteText");
            this.itmDelete.Image = ResourceLoaderGra.GetBitmap("Delete-Blue_16x16");
        }

        //---------------------------------------------------------------------------
        private void LoadFamilies()
        {
            try        {
                this.Update();
                // While this is false, selection changes made during the rebuild cannot load
                // trends. It stays false when the method ends early, either on an empty selection
                // or on a handled exception.
                this.m_UpdateTrends = false;

                // The family selected before the rebuild is remembered, so it can be reselected by
                // name in the new slice.
                FamilyInfoCacheItem drop = null;
                if (m_DropDownTreeView.TreeView.SelectedNode != null)
                {
                    drop = m_DropDownTreeView.TreeView.SelectedNode.Tag as FamilyInfoCacheItem;
                }

                // With no slice selected, the viewer is emptied and the tree is left as it was.
                if (this.lstvDates.SelectedIndices.Count == 0) {
                    this.m_ApfTVO.ClearData();
                    return;
                }

                Guid selinspkey = (Guid)this.lstvDates.Items[this.lstvDates.SelectedIndices[0]].Tag;
                bool isExtended = this.cbExtendedList.Checked;

                // Families available for this slice; isExtended asks for the extended set.
                var infoCacheItems = this.m_AnalysisModeController.GetFamiliesForFastTrends(this.m_Machine.Identifier, selinspkey, isExtended);

                this.InitDropDownSelector(infoCacheItems);

                // Searches the descendants of every group for a family with the same Name, and the
                // first match wins. For example, if the local-file and database groups both hold a
                // family named X, the one in the local-file group is chosen, because
                // InitDropDownSelector adds that group first.
                if (drop != null)
                {
                    bool isSelected = false;
                    for (int j = 0; j < m_DropDownTreeView.TreeView.Nodes.Count; j++)
                    {
                        IEnumerable<TreeNode> nodesr = GetAllSubNodesFromTreeNode(m_DropDownTreeView.TreeView.Nodes[j]);
                        foreach (TreeNode treeNode in nodesr)
                        {
                            if (treeNode != null && treeNode.Tag is FamilyInfoCacheItem)
                            {
                                if (drop.Name == (treeNode.Tag as FamilyInfoCacheItem).Name)
                                {
                                    m_DropDownTreeView.TreeView.SelectedNode = treeNode;
                                    cboFamilies.Items.Clear();
                                    cboFamilies.Items.Add(treeNode.Text);
                                    // If handlers are attached, this raises
                                    // cboFamilies_SelectedIndexChanged, but LoadTrends returns at
                                    // once because m_UpdateTrends is still false.
                                    cboFamilies.SelectedIndex = 0;

                                    isSelected = true;
                                    break;
                                }
                            }
                        }
                        if (isSelected) { break; }
                    }
                    // If the old family is gone, or none was selected, the first family of the
                    // first group is used.
                    if (!isSelected) { SelectDefaultFamily(); }
                }
                else { SelectDefaultFamily(); }

                // Trends are loaded once, after the selection has been settled.
                this.m_UpdateTrends = true;
                this.LoadTrends();
            }
            catch (VDException e) { MainForm.TreatVDException(e); }
        }

        /// <summary>
        /// Returns all descendants of rootNode in depth-first pre-order, without rootNode itself.
        /// For a group node whose children are families, this is just its families.
        /// </summary>
        private static IEnumerable<TreeNode> GetAllSubNodesFromTreeNode(TreeNode rootNode)
        {
            List<TreeNode> subNodes = new List<TreeNode>();

            foreach (TreeNode child in rootNode.Nodes)
            {
                subNodes.Add(child);
                IEnumerable<TreeNode> subChildren = GetAllSubNodesFromTreeNode(child);
                subNodes.AddRange(subChildren);
            }
            return subNodes;
        }

        /// <summary>
        /// Groups appear in a fixed order: local file, database, parameter group, then channels. A
        /// type with no families gets no group node, and family types outside these four are not
        /// shown.
        /// </summary>
        private void InitDropDownSelector(IEnumerable<FamilyInfoCacheItem> families)
        {
            m_DropDownTreeView.TreeView.Nodes.Clear();

            LoadFamiliesByType(FamilyTypes.LOCAL_FILE, families);
            LoadFamiliesByType(FamilyTypes.DB, families);
            LoadFamiliesByType(FamilyTypes.PARAM_GROUP, families);
            LoadFamiliesByType(FamilyTypes.CHANNELS, families);
        }

        private void SelectDefaultFamily()
        {
            // Needs at least one group with a child. Otherwise nothing is selected and the combo
            // box keeps whatever items it had.
            if (m_DropDownTreeView.TreeView.Nodes.Count != 0 && m_DropDownTreeView.TreeView.Nodes[0].Nodes.Count != 0)
            {
                m_DropDownTreeView.TreeView.SelectedNode = m_DropDownTreeView.TreeView.Nodes[0].Nodes[0];
                string Text = m_DropDownTreeView.TreeView.Nodes[0].Nodes[0].Text;
                cboFamilies.Items.Clear();
                cboFamilies.Items.Add(Text);
                cboFamilies.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Adds one group node captioned with the localized name of the type, created on the first
        /// matching family. Each family becomes a child whose Tag is its FamilyInfoCacheItem, and
        /// LoadTrends and LoadFamilies read that Tag back.
        /// </summary>
        private void LoadFamiliesByType(FamilyTypes type, IEnumerable<FamilyInfoCacheItem> families)
        {
            string collectionName = String.Empty;
            switch (type)
            {
                case FamilyTypes.DB:
                    collectionName = ResourceLoaderStr.GetString("DatabaseFamily");
                    break;
                case FamilyTypes.LOCAL_FILE:
                    collectionName = ResourceLoaderStr.GetString("FileFamily");
                    break;
                case FamilyTypes.PARAM_GROUP:
                    collectionName = ResourceLoaderStr.GetString("ParametersGroupFamily");
                    break;
                case FamilyTypes.CHANNELS:
                    collectionName = ResourceLoaderStr.GetString("ChannelsFamily");
                    break;
                default:
                    break;
            }


            TreeNode node = null, treenode;
            foreach (FamilyInfoCacheItem info in families)
            {
                if (info.FamilyType == type)
                {
                    if (node == null)
                    {
                        node = m_DropDownTreeView.TreeView.Nodes.Add(collectionName);
                    }
                    treenode = node.Nodes.Add(info.Name);
                    treenode.Tag = info;
                }
            }
        }

        //---------------------------------------------------------------------------
        private void LoadTrendDates()
        {
            // The interval is read once and used both to filter the slices and to word the no-data
            // message.
            TimeIntervalForDataAnalysis ti = ModeWindow1DB.CurrentDBUserSettings.TimeInterval;

            try        {
                // Handlers stay detached for the whole refill, so clearing and selecting items
                // does not run LoadFamilies for each item.
                this.DisableEventHandlers();
                lstvDates.BeginUpdate();
                this.lstvDates.Items.Clear();
                this.cboFamilies.Items.Clear();
                MainForm.TheForm.Update();
                MainForm.UseWaitCursorForLongOperation();

                var inspKeysToInfos = this.m_AnalysisModeController.GetMachineTrendsDates(this.m_Machine.Identifier);

                foreach (var item in inspKeysToInfos) {
                    // Slices outside the inclusive range from Begin to End are skipped.
                    if (item.Value.TrendDateTime < ti.Begin || item.Value.TrendDateTime > ti.End) {
                        continue;
                    }

                    // Descending order inserts each new item at the top and ascending order
                    // appends it. Slices returned as A, B, C therefore show as C, B, A when
                    // descending and as A, B, C when ascending.
                    int insertPos = !this.m_IsInspListSortOrderAscending ? 0 : this.lstvDates.Items.Count;

                    ListViewItem newItem = this.lstvDates.Items.Insert(insertPos, CommonRoutines.DateTimeToString(item.Value.TrendDateTime));
                    newItem.Tag = item.Key;
                    // -1 leaves no icon for any regime other than the two handled below.
                    newItem.ImageIndex = -1;

                    switch (item.Value.MachineRegime) {
                    case MachineRegimeTypes.NORMAL_MEASUREMENT:
                        newItem.ImageIndex = 0;
                        break;
                    case MachineRegimeTypes.MACHINE_STOPPED:
                        newItem.ImageIndex = 1;
                        break;
                    }

                    //if the new event equals the saved one select it
                    if (!LastViewedInspection.Equals(Guid.Empty) && (Guid)newItem.Tag == this.LastViewedInspection) {
                        newItem.Selected = true;
                        newItem.Focused = true;
                    }
                }

                if (this.lstvDates.Items.Count > 0) {
                    //select the first item if none selected yet
                    if (this.lstvDates.SelectedItems.Count == 0) {
                        // When the remembered slice is not in the list, the first row is selected;
                        // which date that is depends on the sort order.
                        this.lstvDates.Items[0].Selected = true;
                        this.lstvDates.Items[0].Focused = true;
                    }

                    // A width of -1 sizes the column to its longest item.
                    this.lstvDates.Columns[0].Width = -1;
                    this.lstvDates.SelectedItems[0].EnsureVisible();

                    // An empty message hides the label.
                    DataPage.ShowHideMessageLabel(this, "");
                }
                else {
                    // With no slices, the current viewer settings are saved and m_DataLoaded is
                    // cleared, so later saves are skipped until trends are loaded again.
                    this.SaveProps();
                    this.m_DataLoaded = false;
                    DataPage.ShowHideMessageLabel(this,
                        ti.IntervalType == TimeIntervalForDataAnalysisTypes.Infinite ? ResourceLoaderStr.GetString("MsgNoDataAtAll") : String.Format(ResourceLoaderStr.GetString("MsgNoDataForInterval"), ti.Begin.ToShortDateString(), ti.End.ToShortDateString()) );
                }

                // установка сортировки
                this.SetListSorting(this.m_IsInspListSortOrderAscending ? SortOrder.Ascending : SortOrder.Descending);
                // Sets the header arrow to the current sort direction.
                ListViewHeaderImages.SetHeaderSortImage(this.lstvDates, 0, this.m_IsInspListSortOrderAscending);
            }
            catch (VDException e) { MainForm.TreatVDException(e); return; }
            finally
            {
                // EndUpdate runs even after an exception, so list painting does not stay
                // suspended.
                if(this.lstvDates != null && !lstvDates.IsDisposed)
                this.lstvDates.EndUpdate();
            }
            this.EnableEventHandlers();
            this.lstvDates.Update();

        }

        //---------------------------------------------------------------------------
        private void LoadTrends()
        {
            // Skipped while LoadFamilies is rebuilding the family tree.
            if (!this.m_UpdateTrends) {
                return;
            }


            MainForm.UseWaitCursorForLongOperation();
            ShowHideMessageLabel(this, "");
            // Saves the settings of the trends now shown before they are replaced, if m_DataLoaded
            // says any were loaded.
            SaveProps();

            try        {
                TreeNode selectedNode = m_DropDownTreeView.TreeView.SelectedNode;

                // Group nodes carry no Tag, so selecting a group header clears the viewer.
                if (selectedNode == null || !(selectedNode.Tag is FamilyInfoCacheItem))
                {
                    m_ApfTVO.ClearData();
                    return;
                }

                // The slice key comes from the focused item of the date list.
                Guid selinspkey = (Guid)this.lstvDates.FocusedItem.Tag;
                FamilyInfoCacheItem selFamilyInfoItem = selectedNode.Tag as FamilyInfoCacheItem;

                var machineKey = this.m_Machine.Identifier;
                var family = this.m_AnalysisModeController.GetFastTrendsFamily(machineKey, selinspkey, selFamilyInfoItem);

                // A family with no parameters empties the viewer.
                if (family.Parameters.Count == 0) {
                    this.m_ApfTVO.ClearData();
                    return;
                }

                // This cache is also what SaveActiveParameters reads the next time the slice
                // changes.
                this.m_ParameterCache = ApfTrendViewerWorker.MakeTrendsParameterConfigurationCache(family.Parameters.Values);

                ContinuousFastTrendParamDO continuousParam = null;

                // Looks for the continuous parameter with the saved name; if none matches, null is
                // passed on.
                foreach (var param in m_ParameterCache)
                {
                    if (param.ParamType == ParameterTypes.CONTINUOUS && param.ParamProps.Name == m_ContinuousActiveParamName)
                    {
                        continuousParam = (ContinuousFastTrendParamDO)param;
                        break;
                    }
                }

                this.m_ApfTVO.LoadActiveParametersByNames(m_ParameterCache, continuousParam, m_DiscreteActiveParameter);
                this.m_ApfTVO.LoadTrends(family, this.RefTable.UnitsTables);
                // View and user settings are applied after the trends have been loaded.
                this.LoadProps();
            }
            catch(VDException e) { MainForm.TreatVDException(e); return; }
            finally{
                // Set in finally, so the next SaveProps writes after any pass beyond the
                // m_UpdateTrends check, including passes that cleared the viewer or handled an
                // exception.
                this.m_DataLoaded = true;
            }
        }

        //---------------------------------------------------------------------------
        private void EnableEventHandlers()
        {
            // A new delegate is created each time. Removal in DisableEventHandlers still works
            // because delegates to the same method and target compare equal, but a call without a
            // preceding Disable adds a second subscription.
            this.lstvDates.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.lstvDates_ItemSelectionChanged);
            this.cboFamilies.SelectedIndexChanged += new EventHandler(cboFamilies_SelectedIndexChanged);
            
            if (this.m_ApfTVO != null) {
                this.m_ApfTVO.VDExceptionHandler += new EventHandler<ApfTrendViewerWorker.VDExceptionEventArgs>(VDExceptionEventHandler);
            }
        }

        //---------------------------------------------------------------------------
        private void DisableEventHandlers()
        {
            this.lstvDates.ItemSelectionChanged -= new ListViewItemSelectionChangedEventHandler(this.lstvDates_ItemSelectionChanged);
            this.cboFamilies.SelectedIndexChanged -= new EventHandler(cboFamilies_SelectedIndexChanged);
            
            if (this.m_ApfTVO != null) {
                this.m_ApfTVO.VDExceptionHandler -= new EventHandler<ApfTrendViewerWorker.VDExceptionEventArgs>(VDExceptionEventHandler);
            }
        }

        //---------------------------------------------------------------------------
        private void CreateActiveX(Control parent, float fontSize)
        {
            // Discrete value tables are read once and handed to the chart. SetupMode then applies
            // the font size and the shared config path.
            IDictionary<DiscreteTrendRefTableIDs, ICollection<KeyValuePair<int, string>>> discreteTrendValues = m_AnalysisModeController.GetDiscreteTrendValues();
            this.m_ApfTVO.CreateActiveX(parent, discreteTrendValues);
            this.m_ApfTVO.SetupMode(fontSize, ConfigName);
        }

        //---------------------------------------------------------------------------
        private void CmdDeleteTrendSlice_Execute(Command cmd)
        {
            // Acts on the focused date; any result from the dialog other than Yes cancels the
            // deletion.
            ListViewItem item = this.lstvDates.FocusedItem;
            if (item == null)
                return;

            if (DlgDeleteMachineFastTrend.ShowIfNeeded(this, item.Text, DlgDeleteMachineFastTrend.DeleteDataType.FastTrend) != DialogResult.Yes)
                return;

            try
            {
                this.Update();
                MainForm.UseWaitCursorForLongOperation();

                // Инициируем удаление среза трендов
                this.m_AnalysisModeController.DeleteTrendSlice((Guid)item.Tag);

                // The index is taken before removal, so the neighbouring row can be selected
                // afterwards.
                int itemIndex = item.Index;
                this.lstvDates.Items.RemoveAt(itemIndex); // событие ItemSelectionChanged не возникает!

                // Selects the row that took the deleted row's place, or the new last row if the
                // last one was deleted. For example, with 5 rows, deleting index 4 selects index
                // 3, and deleting index 2 selects the former index 3, which is now at 2. Selecting
                // it raises ItemSelectionChanged, which reloads the families and trends.
                if (this.lstvDates.Items.Count > 0)
                {
                    // нужно перезагрузить VO
                    if (itemIndex > this.lstvDates.Items.Count - 1)
                        this.lstvDates.Items[itemIndex - 1].Selected = true;
                    else
                        this.lstvDates.Items[itemIndex].Selected = true;
                }
                else
                {
                    // When the last slice is gone, the same no-data message is shown that
                    // LoadTrendDates would show.
                    TimeIntervalForDataAnalysis ti = ModeWindow1DB.CurrentDBUserSettings.TimeInterval;

                    DataPage.ShowHideMessageLabel
                        (
                        this,
                        ti.IntervalType == TimeIntervalForDataAnalysisTypes.Infinite ? ResourceLoaderStr.GetString("MsgNoDataAtAll") : String.Format(ResourceLoaderStr.GetString("MsgNoDataForInterval"), ti.Begin.ToShortDateString(), ti.End.ToShortDateString())
                        );
                }
            }
            catch (VDException e)
            {
                MainForm.TreatVDException(e);
            }
        }

        private void CmdDeleteTrendSlice_Update(Command cmd)
        {
            // Enabled whenever a date row is focused.
            cmd.Enabled = this.lstvDates.FocusedItem != null;
        }

        private void CmdCalcFormulas_Execute(Command cmd)
        {
            try
            {
                string msgCaption = ResourceLoaderStr.GetString("CalcFormulas_Title");

                // Asks for confirmation, with the focused date put into the message. The command
                // is enabled only while the list has items.
                if (MessageBox.Show(MainForm.TheForm, String.Format(ResourceLoaderStr.GetString("CalcFormulas_MsgForFormulasFmt"), this.lstvDates.FocusedItem.Text),
                    msgCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                bool errors;
                // errors reports whether any formula failed; the event log icon is refreshed
                // afterwards in either case.
                m_AnalysisModeController.CalculateFastTrendData(
                    this.m_Machine.Identifier, (Guid)this.lstvDates.FocusedItem.Tag, out errors);

                MainForm.UpdateEventLogIcon();

                if (errors)
                    MessageBox.Show(MainForm.TheForm, ResourceLoaderStr.GetString("CalcFormulas_MsgErrorsExist"), msgCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else
                    MessageBox.Show(MainForm.TheForm, ResourceLoaderStr.GetString("CalcFormulas_MsgSuccess"), msgCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);

                MainForm.UseWaitCursorForLongOperation();
                // Reloads the current family so that the calculated values are shown.
                LoadTrends();
            }
            catch (VDException e)
            {
                MainForm.TreatVDException(e);
            }
        }

        private void CmdCalcFormulas_Update(Command cmd)
        {
            cmd.Enabled = this.lstvDates.Items.Count > 0;
        }

        //-----------------------------------------------------------------------
        private void SaveProps()
        {
            // Until LoadTrends has run, nothing is written.
            if (!this.m_DataLoaded) {
                 return; 
            }

            // View settings go to the shared file and user settings to the per-model store, and
            // LoadProps reads them back in the same way.
            this.m_ApfTVO.SaveViewProp(ConfigName);

            byte[] bufUserProp;
            this.m_ApfTVO.SaveUserProp(out bufUserProp);
            this.CurrentDTvoUserProp = bufUserProp;
        }

        //-----------------------------------------------------------------------
        private void LoadProps()
        {
            m_ApfTVO.LoadViewProp(ConfigName);
            m_ApfTVO.LoadUserProp(CurrentDTvoUserProp);
        }

        /// <summary>
        /// Passes errors reported by the worker to the common handler. It is subscribed only while
        /// the event handlers are enabled.
        /// </summary>
        private void VDExceptionEventHandler(object sender, ApfTrendViewerWorker.VDExceptionEventArgs e)
        {
            MainForm.TreatVDException(e.Exception);
        }
    }
}
