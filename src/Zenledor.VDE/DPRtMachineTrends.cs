/*
 * Shows real-time trends for one machine: its families are listed in a drop-down tree attached to
 * the family combo box, and trends for the chosen family are loaded into a worker that hosts an
 * ActiveX view inside panel1. LoadDataFrom takes the machine node, builds the family tree,
 * subscribes to the machine's DataChanged and attaches the tree to the combo box. A data change,
 * an extended-list toggle or a combo change leads to LoadFamilies or LoadMeasurements. View
 * settings go to a config file and user settings go to per-model user settings; they are saved in
 * BeforeDestroy and reapplied after each successful trend load.
 */
using System;
using Zenledor.VDEaxDTndVO;
using Zenledor.VDEConnectivity;
using System.Collections.Generic;
using Zenledor.VDECommonGUI;
using System.Windows.Forms;
using Zenledor.VDEAppControllers;
using Zenledor.VDEFacade;
using Zenledor.VDECommon;
using Zenledor.VDERealtime;

namespace Zenledor.VDE
{
    internal partial class DPRtMachineTrends : DataPage
    {
        public static string CaptionResName = "titleTrendsViewPage";
        public static string IconResName = "Trends";

        /// <summary>
        /// Resolves to the parent folder of Application.LocalUserAppDataPath.
        /// </summary>
        private static readonly string ConfigFileName = Application.LocalUserAppDataPath + @"\..\RtMachineTrendViewer.ViewProp.cfg"; 
        private readonly DeviceTrendViewerWorkerRT m_Worker = new DeviceTrendViewerWorkerRT();
        private readonly DropDownTreeViewSelector m_DropDownTreeView = new DropDownTreeViewSelector(12);
        /// <summary>
        /// m_StopwaysControlFP is the floating-point control word captured the first time the page
        /// is hidden; m_DefaultControlFP is the word read at construction; m_ControlFPIsStored
        /// marks that the capture has happened.
        /// </summary>
        private int m_StopwaysControlFP;
        private int m_DefaultControlFP;
        private bool m_ControlFPIsStored;

        private RTMachineNode m_Machine;
        private bool m_UpdateData = false;

        #region initialize
        public DPRtMachineTrends()
        {
            InitializeComponent();
            // A mask of 0 makes _controlfp only read the current control word, taken here before
            // the ActiveX view is created.
            m_DefaultControlFP = UnsafeNativeMethods._controlfp(0, 0);
            CreateActiveX(panel1, Font.Size);
            m_DropDownTreeView.ClearItemsAfterSelect = true;
        }
        
        /// <summary>
        /// Unsubscribes before replacing m_Machine, so DataChanged is handled for one machine at a
        /// time; dataObject is expected to be a StructPageRtMain.RTMachineTreeNode.
        /// </summary>
        public override void LoadDataFrom(object dataObject)
        {
            IsChanged = false;
            UnsubscribeFromEvents();
            m_Machine = (dataObject as StructPageRtMain.RTMachineTreeNode).StructureNode;
            LoadFamilies();
            SubscribeToEvents();
            m_DropDownTreeView.AttachToComboBox(cboFamilies);
        }

        public override void FreeDataLoaded()
        {

        }

        /// <summary>
        /// Settings are saved only when a machine was loaded, because CurrentDTvoUserProp is keyed
        /// through m_Machine.
        /// </summary>
        public override void BeforeDestroy()
        {
            UnsubscribeFromEvents();
            if (m_Machine != null)
            {
                SaveProps();
                m_Machine = null;
            }
            base.BeforeDestroy();
        }

        /// <summary>
        /// When hidden, the current control word is captured once and the constructor-time word is
        /// restored; when shown again, the captured word is reapplied.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible)
            {
                if (m_ControlFPIsStored)
                {
                    UnsafeNativeMethods._controlfp(m_StopwaysControlFP, 0xFFFFF);
                }
            }
            else
            {
                if (!m_ControlFPIsStored)
                {
                    m_ControlFPIsStored = true;
                    m_StopwaysControlFP = UnsafeNativeMethods._controlfp(0, 0);        
                }
                UnsafeNativeMethods._controlfp(m_DefaultControlFP, 0xFFFFF);
            }
            base.OnVisibleChanged(e);
        }

        private void SubscribeToEvents()
        {
            if (m_Machine != null)
            {
                m_Machine.DataChanged += OnMeasurementsChanged;
            }
        }

        private void UnsubscribeFromEvents()
        {
            if (m_Machine != null)
            {
                m_Machine.DataChanged -= OnMeasurementsChanged;
            }
        }

        private void OnMeasurementsChanged(object sender, EventArgs e)
        {
            LoadFamilies();
        }

        /// <summary>
        /// Rebuilds the family tree and restores the previous selection by family name, falling
        /// back to the first family of the first group. For example, a selected Channels family is
        /// not found once the extended list is unchecked, so the default family is chosen.
        /// </summary>
        private void LoadFamilies()
        {
            // Setting cboFamilies.SelectedIndex below raises events that call LoadMeasurements;
            // this flag makes those calls return early so trends load once, at the end.
            m_UpdateData = true;
            // Read before the rebuild, because InitDropDownSelector clears every node.
            FamilyInfoCacheItem selectedFamily = null;
            if (m_DropDownTreeView.TreeView.SelectedNode != null)
            {
                selectedFamily = m_DropDownTreeView.TreeView.SelectedNode.Tag as FamilyInfoCacheItem;
            }
            try
            {
                using (var realTimeDataController = new RealTimeDataController(MainForm.CurConnectController))
                {

                    // If GetFamilies throws, InitDropDownSelector is skipped and the reselection
                    // below runs over the tree as it was.
                    List<FamilyInfoCacheItem> familiesList = realTimeDataController.GetFamilies(m_Machine.MachineNode.Identifier);
                    InitDropDownSelector(familiesList);
                }

            }
            catch (VDException exc)
            {
                MainForm.TreatVDException(exc);
            }
            if (selectedFamily != null)
            {
                bool isFamilySelected = false;

                // Only descendants of each top-level group are searched, so group nodes never
                // match; with duplicate names the first match in tree order wins.
                for (int i = 0; i < m_DropDownTreeView.TreeView.Nodes.Count; i++)
                {
                    IEnumerable<TreeNode> nodes = GetAllNodesFromTree(m_DropDownTreeView.TreeView.Nodes[i]);
                    foreach (TreeNode node in nodes)
                    {
                        if (node != null && (node.Tag is FamilyInfoCacheItem) && selectedFamily.Name == (node.Tag as FamilyInfoCacheItem).Name)
                        {
                            m_DropDownTreeView.TreeView.SelectedNode = node;
                            // The combo box holds just the selected family's text as its single
                            // item.
                            cboFamilies.Items.Clear();
                            cboFamilies.Items.Add(node.Text);
                            cboFamilies.SelectedIndex = 0;
                            
                            isFamilySelected = true;
                            break;
                        }
                    }
                    if (isFamilySelected)
                        break;
                }
            
                if (!isFamilySelected)
                    SelectDefaultFamily();
            }
            else
                SelectDefaultFamily();

            m_UpdateData = false;
            LoadMeasurements();
        }

        /// <summary>
        /// Collects the descendants of rootNode depth-first, parent before children, without
        /// rootNode itself. A root with children A (child A1) and B yields A, A1, B.
        /// </summary>
        private static IEnumerable<TreeNode> GetAllNodesFromTree(TreeNode rootNode)
        {
            List<TreeNode> resultNodes = new List<TreeNode>();

            foreach (TreeNode node in rootNode.Nodes)
            {
                resultNodes.Add(node);
                IEnumerable<TreeNode> childrenNodes =  GetAllNodesFromTree(node);
                resultNodes.AddRange(childrenNodes);
            }

            return resultNodes;
        }

        /// <summary>
        /// Database families are loaded in every case; parameter-group and channel families only
        /// when the extended list is checked. File families are never loaded here.
        /// </summary>
        private void InitDropDownSelector(List<FamilyInfoCacheItem> families)
        {
            m_DropDownTreeView.TreeView.Nodes.Clear();
            LoadFamiliesByType(FamilyTypes.DataBase, families);
            if (!cbExtendedList.Checked)
                return;
            LoadFamiliesByType(FamilyTypes.ParametersGroup, families);
            LoadFamiliesByType(FamilyTypes.Channels, families);
        }

        /// <summary>
        /// If there are no groups or the first group has no children, neither the selection nor the
        /// combo box is changed.
        /// </summary>
        private void SelectDefaultFamily()
        {
            if (m_DropDownTreeView.TreeView.Nodes.Count != 0 && m_DropDownTreeView.TreeView.Nodes[0].Nodes.Count != 0)
            {
                m_DropDownTreeView.TreeView.SelectedNode = m_DropDownTreeView.TreeView.Nodes[0].Nodes[0];
                cboFamilies.Items.Clear();
                cboFamilies.Items.Add(m_DropDownTreeView.TreeView.Nodes[0].Nodes[0].Text);
                cboFamilies.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Creates the group node only when at least one family of this type exists, so empty
        /// groups never appear; each leaf keeps its family in Tag for LoadMeasurements and
        /// reselection.
        /// </summary>
        private void LoadFamiliesByType(FamilyTypes type, List<FamilyInfoCacheItem> families)
        {
            string name = string.Empty;
            TreeNode toolStripMenuItem = null;
            switch (type)
            {
                case FamilyTypes.DataBase:
                    name = ResourceLoaderStr.GetString("DatabaseFamily");
                    break;
                case FamilyTypes.File:
                    name = ResourceLoaderStr.GetString("FileFamily");
                    break;
                case FamilyTypes.ParametersGroup:
                    name = ResourceLoaderStr.GetString("ParametersGroupFamily");
                    break;
                case FamilyTypes.Channels:
                    name = ResourceLoaderStr.GetString("ChannelsFamily");
                    break;
            }
            foreach (FamilyInfoCacheItem family in families)
            {
                if (family.FamilyType == type)
                {
                    if (toolStripMenuItem == null)
                        toolStripMenuItem = m_DropDownTreeView.TreeView.Nodes.Add(name);
                    TreeNode item = toolStripMenuItem.Nodes.Add(family.Name);
                    item.Tag = family;
                }
            }
            
        }

        /// <summary>
        /// Loads trends for the selected family, or clears the worker when a group node or nothing
        /// is selected.
        /// </summary>
        private void LoadMeasurements()
        {
            if (m_UpdateData)
                return;
            TreeNode selectedNode = m_DropDownTreeView.TreeView.SelectedNode;
            if (selectedNode == null || !(selectedNode.Tag is FamilyInfoCacheItem))
            {
                m_Worker.ClearData();
                return;
            }

            FamilyInfoCacheItem selectedFamily = (FamilyInfoCacheItem) selectedNode.Tag;
            // A channel family is shown only when its filter point is among the machine's points
            // and that point is Updatable; otherwise the view is cleared.
            if (selectedFamily.FamilyType == FamilyTypes.Channels)
            {
                Guid pointID = selectedFamily.VibroChannelFilter.PointID;
                RTPointNode point = null;
                foreach (RTPointNode currentPoint in m_Machine.MachinePoints.Values)
                {
                    if (currentPoint.PointNode.Identifier == pointID)
                    {
                        point = currentPoint;
                        break;
                    }
                }
                if (point == null || !point.Updatable)
                {
                    m_Worker.ClearData();
                    return;
                }
            }
            RTTrends rtTrends;
            using (var realTimeDataController = new RealTimeDataController(MainForm.CurConnectController))
            {
                try
                {
                    rtTrends =
                        realTimeDataController.GetTrendsForFamily(m_Machine.MachineNode.Identifier, selectedFamily);

                    // No handlers means no trends to show, so the old view is cleared rather than
                    // kept.
                    if (rtTrends.Handlers.Count == 0)
                    {
                        m_Worker.ClearData();
                        return;
                    }

                    m_Worker.LoadChannelTrendFamily(rtTrends, RefTable.UnitsTables);
                    // Settings are reapplied after each load, after LoadChannelTrendFamily has
                    // filled the worker.
                    LoadProps();
                }
                catch (VDException exc)
                {
                    // On a VDException the worker keeps whatever data it last had.
                    MainForm.TreatVDException(exc);
                }
            }  
        }

        /// <summary>
        /// The ActiveX control is created first; the toolbar and mode setup follow in this order.
        /// </summary>
        private void CreateActiveX(Control parent, float fontSize)
        {
            m_Worker.CreateActiveX(parent);
            m_Worker.SetupToolBar();
            m_Worker.SetupMode(fontSize, ConfigFileName);
        }

        /// <summary>
        /// View settings are written to the config file, user settings to the per-model store.
        /// </summary>
        private void SaveProps()
        {
            m_Worker.SaveViewProp(ConfigFileName);
            byte[] buf;
            m_Worker.SaveUserProp(out buf);
            CurrentDTvoUserProp = buf;
        }

        private void LoadProps()
        {
            m_Worker.LoadViewProp(ConfigFileName);
            m_Worker.LoadUserProp(CurrentDTvoUserProp);
        }

        /// <summary>
        /// Keyed by the machine's model identifier, so machines sharing a model share these
        /// settings; needs m_Machine to be set.
        /// </summary>
        private byte[] CurrentDTvoUserProp
        {
            get
            {
                return
                    ModeWindow1DB.CurrentDBUserSettings.DeviceTndVOUserProps[m_Machine.MachineNode.ModelMachine.Identifier];
            }
            set
            {
                ModeWindow1DB.CurrentDBUserSettings.DeviceTndVOUserProps[m_Machine.MachineNode.ModelMachine.Identifier] =
                    value;
            }
        }

        protected override void LocalizeAndLoadImages()
        {
            cbExtendedList.Text = ResourceLoaderStr.GetString("ExtendedListFamily");
            lblFamily.Text = ResourceLoaderStr.GetString("DPArchiveTrendslblFamilyText");
        }

        #endregion
        #region events

        /// <summary>
        /// Rebuilds the tree so the extra groups are added or removed.
        /// </summary>
        private void cbExtendedList_CheckedChanged(object sender, EventArgs e)
        {
            LoadFamilies();
        }

        /// <summary>
        /// Both this and the text-change handler load trends; during a rebuild m_UpdateData makes
        /// LoadMeasurements return at once.
        /// </summary>
        private void cboFamilies_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadMeasurements();
        }

        private void cboFamilies_TextChanged(object sender, EventArgs e)
        {
            LoadMeasurements();
        }

        #endregion
    }
}
