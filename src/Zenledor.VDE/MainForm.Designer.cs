using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Zenledor.DomainObjects;
using Zenledor.VDEAppControllers;
using Zenledor.VDECommon;
using Zenledor.VDECommonGUI;

namespace Zenledor.VDE
{
    partial class MainForm : Form
    {
        #region Window Form Definition
        private IContainer components;
        private MenuStrip mnuMainMenu;

        #region Menu "File"
        private ToolStripMenuItem mnuFile;
        private ToolStripMenuItem mnuFileCreateDB;
        private ToolStripMenuItem mnuFileOpenDB;
        private ToolStripMenuItem mnuFileShortcutDB;
        private ToolStripMenuItem mnuFileRecalculate;
        private ToolStripMenuItem mnuFileExit;
        private ToolStripSeparator mnuFileSeparator2;
        private ToolStripSeparator mnuFileSeparator4;
        private ToolStripMenuItem mnuFileExportData;
        private ToolStripMenuItem mnuFileExportDataInsp;
        private ToolStripMenuItem mnuFileExportDataORT;
        private ToolStripMenuItem mnuFileImportDataORT;
        private ToolStripMenuItem mnuFileExportDataBumpTest;
        private ToolStripMenuItem mnuFileImportDataBumpTest;
        private ToolStripMenuItem mnuFileExportDataAPFRunUpCoastDown;
        private ToolStripMenuItem mnuFileImportDataAPFRunUpCoastDown;
        private ToolStripMenuItem mnuFileExportDataLongSignals;
        private ToolStripMenuItem mnuFileImportDataLongSignals;
        #endregion // Menu "File"

        #region Menu "Edit"

        private ToolStripMenuItem mnuEdit;
        internal ToolStripMenuItem mnuEditCreate;
        private ToolStripMenuItem mnuEditCreateElementModel;
        private ToolStripMenuItem mnuEditCreateMachineModel;
        private ToolStripMenuItem mnuEditCreate3168;
        private ToolStripMenuItem mnuEditCreate2160;
        private ToolStripMenuItem mnuEditCreate2060;
        private ToolStripMenuItem mnuEditCreateStatDev;
        private ToolStripMenuItem mnuEditCreatePlant;
        private ToolStripMenuItem mnuEditCreateCompany;
        private ToolStripMenuItem mnuEditCreateShop;
        private ToolStripMenuItem mnuEditCreateDivision;
        private ToolStripMenuItem mnuEditCreateMachine;
        private ToolStripMenuItem mnuEditCreateAstdSrv;
        private ToolStripMenuItem mnuEditCreateMV03M;
        private ToolStripMenuItem mnuEditDelete;
        private ToolStripMenuItem mnuEditRename;
        private ToolStripMenuItem mnuEditMoveUp;
        private ToolStripMenuItem mnuEditMoveDown;
        private ToolStripMenuItem mnuEditCopy;
        private ToolStripMenuItem mnuEditPaste;
        private ToolStripMenuItem mnuEditDuplicate;
        private ToolStripMenuItem mnuEditClonePoint;
        private ToolStripMenuItem mnuEditStExport;
        private ToolStripMenuItem mnuEditStExportAll;
        private ToolStripMenuItem mnuEditStImport;
        private ToolStripMenuItem mnuEditDeleteNodeData;
        private ToolStripMenuItem mnuEditRenameLongSignalPoint;
        private ToolStripMenuItem mnuEditRenameBumpTestPoint;
        private ToolStripMenuItem mnuEditRenameDeviceAPFPoint;
        private ToolStripSeparator mnuEditSeparator2;
        private ToolStripSeparator mnuEditSeparator3;
        private ToolStripSeparator mnuEditSeparator4;
        #endregion // Menu "Edit"

        #region Menu "View"
        private ToolStripMenuItem mnuView;
        private ToolStripMenuItem mnuViewToolbar;
        private ToolStripMenuItem mnuViewStatusbar;
        private ToolStripMenuItem mnuViewStructure;
        private ToolStripMenuItem mnuViewObjectProp;
        private ToolStripMenuItem mnuViewRegimeParams;
        private ToolStripMenuItem mnuViewMachineFormulas;
        private ToolStripMenuItem mnuViewObjectTips;
        private ToolStripSeparator mnuViewSeparator1;
        private ToolStripSeparator mnuViewSeparator2;
        private ToolStripMenuItem mnuViewToolbarTextLeft;
        private ToolStripMenuItem mnuViewToolbarTextUnder;
        private ToolStripMenuItem mnuViewToolbarTextHide;
        private ToolStripMenuItem mnuViewToolbarIconSmall;
        private ToolStripMenuItem mnuViewToolbarIconLarge;
        #endregion // Menu "View"

        #region Menu "Mode"
        private ToolStripMenuItem mnuMode;
        private ToolStripMenuItem mnuModeAnalysis;
        private ToolStripMenuItem mnuModeRealtime;
        private ToolStripSeparator mnuModeSeparator1;
        private ToolStripMenuItem mnuModeConfiguration;
        private ToolStripSeparator mnuModeSeparator2;
        private ToolStripMenuItem mnuModeManageDB;
        #endregion // Menu "Mode"

        #region Menu "Scheme"
        private ToolStripMenuItem mnuSettings;
        private ToolStripMenuItem mnuSettingsData;
        private ToolStripMenuItem mnuSettingsLayout;
        private ToolStripMenuItem mnuSettingsUnits;
        private ToolStripMenuItem mnuSettingsServer;
        #endregion // Menu "Navigation"

        #region Menu "Help"
        private ToolStripMenuItem mnuHelp;
        private ToolStripMenuItem mnuHelpManual;
        private ToolStripMenuItem mnuHelpAbout;
        #endregion // Menu "Help"

        private StatusStrip barMainStatusbar;
        internal ToolStripStatusLabel lblCurrentMode;
        internal ToolStripStatusLabel lblCurrentDataBase;
        private ToolStripStatusLabel lblCurrentUser;
        internal ToolStripStatusLabel lblCurrentEventlog;
        internal ToolStripStatusLabel lblCurrentObject;

        internal ToolStrip tbrMainToolbar;
        private ToolStripButton tbbMainTreeHide;
        private ToolStripButton tbbMainTreeShow;
        private ToolStripButton tbbMainTreeBack;
        private ToolStripButton tbbMainTreeForward;
        private ToolStripButton tbbMainTreeUp;
        private ToolStripButton tbbMainViewLog;
        
        private ImageList imgMainToolbar16x16;
        private ImageList imgMainToolbar24x24;
        private ToolStripMenuItem mnuFileImportData;
        private ToolStripMenuItem mnuFileImportDataInsp;
        private ToolStripMenuItem mnuFileImportDataTrends;
        private ToolStripMenuItem mnuFileImportDataDiagRep;
        private ToolStripMenuItem mnuEditDeleteSyncwaves;
        private ToolStripMenuItem mnuEditDeleteDeviceAPFPoint;
        private ToolStripMenuItem mnuEditDeleteBumpTestPoint;
        private ToolStripSeparator mnuViewToolbarSeparator2;
        private ToolStripSeparator mnuViewToolbarSeparator1;
        private ToolStripMenuItem mnuViewToolbarShow;
        private ToolStripSeparator mnuEditSeparator1;

        #region Menu "Compare Windows"
        private ToolStripMenuItem mnuCmpWindow;
        private ToolStripMenuItem mnuCmpWindowSignals;
        private ToolStripMenuItem mnuCmpWindowSignalsNew;
        private ToolStripMenuItem mnuCmpWindowOrbits;
        private ToolStripMenuItem mnuCmpWindowTrends;
        private ToolStripSeparator mnuCmpWindowSignalsSeparator;
        private ToolStripMenuItem mnuCmpWindowOrbitsNew;
        private ToolStripSeparator mnuCmpWindowOrbitsSeparator;
        private ToolStripMenuItem mnuCmpWindowTrendsNew;
        private ToolStripSeparator mnuCmpWindowTrendsSeparator;
        #endregion // Menu "Compare Windows"

        private ToolStripSeparator mnuFileSeparator1;
        private ToolStripMenuItem mnuFileArchiveDB;
        private ToolStripMenuItem mnuFileRestoreDB;
        private ToolStripMenuItem mnuFileClearDB;
        private ToolStripMenuItem mnuFileDeleteDB;

        private ToolStripMenuItem mnuFileEventLog;
        private ToolStripMenuItem mnuEditCreateElementPoint;
        private ToolStripMenuItem mnuViewSort;
        private ToolStripMenuItem mnuViewSortByModelName;
        private ToolStripMenuItem mnuViewSortByDeviceType;
        private ToolStripMenuItem mnuEditCreateMachineElement;
        private ToolTip ttpMainForm;
        private ToolStripSeparator mnuEditSeparator5;
        private ToolStripMenuItem mnuEditDeleteLongSignalPoint;
        private ToolStripSeparator mnuFileSeparator3;
        private Zenledor.AstdGUITools.CmdController m_CmdController;
        private ToolStripMenuItem mnuEditRenameORTPoint;
        private ToolStripMenuItem mnuEditDeleteORTPoint;

        private Panel panModeWindow;

        public MainForm()
        {
            #region MainForm Definition
            if (m_TheForm != null)
            {
                throw new Exception("MainForm cannot be created twice!");
            }
            m_TheForm = this;
            m_frmSplash.Show();
            Application.DoEvents();

            InitializeComponent();
            mnuMainMenu.Renderer.RenderImageMargin += (sender, e) =>
                {
                    var bounds = e.AffectedBounds;
                    var brush = new System.Drawing.Drawing2D.LinearGradientBrush(bounds,
                        Color.White, SystemColors.Control, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                    e.Graphics.FillRectangle(brush, bounds);
                };

            LocalizeComponent();
            InitializeCmdController();
            ConnectToServer();
            
            Zenledor.DomainObjects.EquatableParameterProperties.AccuracyComparison = 0.01F;

            ToolBarSettings.CurrentChanged += CurrentToolbarSettingsUpdatedEventHandler;
            ApplyApplicationSettings();

            Application.RaiseIdle(EventArgs.Empty);
            Application.Idle += ApplicationOnIdle;
            m_frmSplash.Hide();
            m_CurrentWindowState = Properties.Settings.Default.MainForm_WindowState;
            #endregion
        }

        #endregion

        #region Connection etc.

        private List<string> ConnectToServer()
        {
            Trace.Indent();
            Trace.WriteLine("Entering MainForm.ConnectToServer - new DBController");
            m_dbController = new DBController();
            Trace.WriteLine("Entering MainForm.ConnectToServer - new EventLogController");
            var eventLogController = new EventLogController(m_dbController.ConnectionController);
            Zenledor.VDEFacade.VDException.ms_reporter = new ClientExceptionReporter(eventLogController);

            Trace.WriteLine("Entering MainForm.ConnectToServer - m_dbController.InitializeDBServer");
            var data = m_dbController.InitializeServerConnection();
            if (data != null)
            {
                m_userRights = data[0];
                m_userGroupName = data[1];
            }
            UpdateCurrentDataBaseText();
            Trace.Unindent();
            Trace.WriteLine("Exiting MainForm.ConnectToServer()");
            return data;
        }

        private void ApplyApplicationSettings()
        {
            var appSettings = Properties.Settings.Default;

            if (appSettings.UserDefaultDBSystemOfUnits != 0)
            {
                m_DefaultDBCalcNotation = (CalcNotations) appSettings.UserDefaultDBSystemOfUnits;
            }
            else
            {
                m_DefaultDBCalcNotation = (CalcNotations) appSettings.AppDefaultDBSystemOfUnits;
            }

            if (CommonLocaleInfo.GetVdeRunningLanguage() == CommonLocaleInfo.RussianCultureID)
            {
                m_DefaultDBCalcNotation = CalcNotations.Metric;
            }

            ToolBarSettings.UpdateCurrent(appSettings.ToolBar_SmallIcons, appSettings.ToolBar_ShowText);
            Application.RaiseIdle(EventArgs.Empty);
            //! Чтобы не было задержки в chainloading
            m_strCurrentMode = appSettings.MainForm_ProgramMode;
            if (!m_CmdController.Commands.Contains(m_strCurrentMode))
            {
                m_strCurrentMode = "ModeAnalysis";
            }
            else if (!m_CmdController.Commands[m_strCurrentMode].Enabled)
            {
                m_strCurrentMode = "ModeAnalysis";
            }
            m_CmdController.Commands[m_strCurrentMode].Checked = false;
            m_CmdController.Commands[m_strCurrentMode].Execute();
        }

        private void SaveApplicationSettings()
        {
            var appSettings = Properties.Settings.Default;

            appSettings.ToolBar_SmallIcons = ToolBarSettings.Current.SmallIcons;
            appSettings.ToolBar_ShowText = ToolBarSettings.Current.ShowText;

            if (WindowState != FormWindowState.Minimized)
            {
                appSettings.MainForm_WindowState = WindowState;
            }
            appSettings.MainForm_ProgramMode = m_strCurrentMode;
            appSettings.MainForm_IsDbOpened = IsDBOpened;

            appSettings.Save();

        }

        #endregion

        private void LocalizeComponent()
        {
            Text = ResourceLoaderStr.GetString("MainFormText");
            Icon = ResourceLoaderGra.GetIcon("MainIcon");

            #region Toolbar images localization

            imgMainToolbar16x16.Images.Clear();
            imgMainToolbar16x16.Images.Add("TreeHide", (Image)ResourceLoaderGra.GetBitmap("TreeHide_16x16"));
            imgMainToolbar16x16.Images.Add("TreeShow", (Image)ResourceLoaderGra.GetBitmap("TreeShow_16x16"));
            imgMainToolbar16x16.Images.Add("TreeBack", (Image)ResourceLoaderGra.GetBitmap("TreeBack_16x16"));
            imgMainToolbar16x16.Images.Add("TreeForward", (Image)ResourceLoaderGra.GetBitmap("TreeForward_16x16"));
            imgMainToolbar16x16.Images.Add("TreeUp", (Image)ResourceLoaderGra.GetBitmap("TreeUp_16x16"));
            imgMainToolbar16x16.Images.Add("Journal", (Image)ResourceLoaderGra.GetBitmap("Journal_16x16"));

            imgMainToolbar24x24.Images.Clear();
            imgMainToolbar24x24.Images.Add("TreeHide", (Image)ResourceLoaderGra.GetBitmap("TreeHide_24x24"));
            imgMainToolbar24x24.Images.Add("TreeShow", (Image)ResourceLoaderGra.GetBitmap("TreeShow_24x24"));
            imgMainToolbar24x24.Images.Add("TreeBack", (Image)ResourceLoaderGra.GetBitmap("TreeBack_24x24"));
            imgMainToolbar24x24.Images.Add("TreeForward", (Image)ResourceLoaderGra.GetBitmap("TreeForward_24x24"));
            imgMainToolbar24x24.Images.Add("TreeUp", (Image)ResourceLoaderGra.GetBitmap("TreeUp_24x24"));
            imgMainToolbar24x24.Images.Add("Journal", (Image)ResourceLoaderGra.GetBitmap("Journal_24x24"));

            #endregion Toolbar images localization

            foreach (ToolStripMenuItem currentMenuItem in mnuMainMenu.Items)
            {
                LocalizeMenuItem(currentMenuItem);
            }

            foreach (var currentObject in tbrMainToolbar.Items)
            {
                var item = (ToolStripItem) currentObject;
                LocalizeToolbarButton(item);
            }

            tbrMainToolbar.ImageList = imgMainToolbar16x16;
            tbrMainToolbar.Tag = new ToolBarIcons(imgMainToolbar16x16, imgMainToolbar24x24);
            tbbMainTreeHide.ImageKey = "TreeHide";
            tbbMainTreeShow.ImageKey = "TreeShow";
            tbbMainTreeBack.ImageKey = "TreeBack";
            tbbMainTreeForward.ImageKey = "TreeForward";
            tbbMainTreeUp.ImageKey = "TreeUp";
            tbbMainViewLog.ImageKey = "Journal";

            #region Menu icons localisation
            mnuFileEventLog.Image = (Image)ResourceLoaderGra.GetBitmap("Journal_16x16");

            mnuFileCreateDB.Image = (Image)ResourceLoaderGra.GetBitmap("New_16x16");
            mnuFileOpenDB.Image = (Image)ResourceLoaderGra.GetBitmap("Folder_16x16");
            mnuFileDeleteDB.Image = (Image)ResourceLoaderGra.GetBitmap("Delete_16x16");
            mnuFileClearDB.Image = (Image)ResourceLoaderGra.GetBitmap("Clear_16x16");
            mnuFileArchiveDB.Image = (Image)ResourceLoaderGra.GetBitmap("Compress");
            mnuFileRestoreDB.Image = (Image)ResourceLoaderGra.GetBitmap("Decompress");

            mnuFileImportData.Image = (Image)ResourceLoaderGra.GetBitmap("Import-Insp_16x16");
            mnuFileExportData.Image = (Image)ResourceLoaderGra.GetBitmap("Export-Insp_16x16");
            mnuFileRecalculate.Image = (Image)ResourceLoaderGra.GetBitmap("Calc_16x16");


            mnuEditDeleteNodeData.Image = (Image)ResourceLoaderGra.GetBitmap("Delete-Blue_16x16");
            mnuEditRenameORTPoint.Image = (Image)ResourceLoaderGra.GetBitmap("Rename");
            mnuEditDeleteORTPoint.Image = (Image)ResourceLoaderGra.GetBitmap("Delete-Blue_16x16");
            mnuEditRenameLongSignalPoint.Image = (Image)ResourceLoaderGra.GetBitmap("Rename");
            mnuEditDeleteLongSignalPoint.Image = (Image)ResourceLoaderGra.GetBitmap("Delete-Blue_16x16");
            mnuEditRenameDeviceAPFPoint.Image = (Image)ResourceLoaderGra.GetBitmap("Rename");
            mnuEditDeleteDeviceAPFPoint.Image = (Image)ResourceLoaderGra.GetBitmap("Delete-Blue_16x16");
            mnuEditRenameBumpTestPoint.Image = (Image)ResourceLoaderGra.GetBitmap("Rename");
            mnuEditDeleteBumpTestPoint.Image = (Image)ResourceLoaderGra.GetBitmap("Delete-Blue_16x16");
            mnuEditDeleteSyncwaves.Image = (Image)ResourceLoaderGra.GetBitmap("Delete-Blue_16x16");

            mnuHelpAbout.Image = (Image)ResourceLoaderGra.GetBitmap("About_16x16");
            mnuEditCopy.Image = (Image)ResourceLoaderGra.GetBitmap("Copy_16x16");
            mnuEditPaste.Image = (Image)ResourceLoaderGra.GetBitmap("Paste_16x16");
            mnuEditRename.Image = (Image)ResourceLoaderGra.GetBitmap("Rename");
            mnuEditDelete.Image = (Image)ResourceLoaderGra.GetBitmap("TreeEditDelete_16x16");
            mnuEditCreate.Image = (Image)ResourceLoaderGra.GetBitmap("TreeEditCreate_16x16");
            mnuEditMoveDown.Image = (Image)ResourceLoaderGra.GetBitmap("TreeEditMoveDown_16x16");
            mnuEditMoveUp.Image = (Image)ResourceLoaderGra.GetBitmap("TreeEditMoveUp_16x16");
            mnuEditStExport.Image = (Image)ResourceLoaderGra.GetBitmap("Export-Struct_16x16");
            mnuEditStImport.Image = (Image)ResourceLoaderGra.GetBitmap("Import-Struct_16x16");

            mnuEditCreate2060.Image = ResourceLoaderGra.GetIcon("CTD2060").ToBitmap();
            mnuEditCreate2160.Image = ResourceLoaderGra.GetIcon("CTD2160").ToBitmap();
            mnuEditCreate3168.Image = ResourceLoaderGra.GetIcon("CTD3168").ToBitmap();
            mnuEditCreateMV03M.Image = ResourceLoaderGra.GetIcon("MV03M").ToBitmap();
            mnuEditCreateCompany.Image = ResourceLoaderGra.GetIcon("Company").ToBitmap();
            mnuEditCreateDivision.Image = ResourceLoaderGra.GetIcon("Division").ToBitmap();
            mnuEditCreateElementModel.Image = ResourceLoaderGra.GetIcon("MachineElement").ToBitmap();
            mnuEditCreateElementPoint.Image = ResourceLoaderGra.GetIcon("PointWave").ToBitmap();
            mnuEditCreateMachine.Image = ResourceLoaderGra.GetIcon("Machine").ToBitmap();
            mnuEditCreateMachineElement.Image = ResourceLoaderGra.GetIcon("MachineElement").ToBitmap();
            mnuEditCreateMachineModel.Image = ResourceLoaderGra.GetIcon("Machine").ToBitmap();
            mnuEditCreatePlant.Image = ResourceLoaderGra.GetIcon("Plant").ToBitmap();
            mnuEditCreateShop.Image = ResourceLoaderGra.GetIcon("Shop").ToBitmap();
            mnuEditCreateStatDev.Image = ResourceLoaderGra.GetIcon("StatDev").ToBitmap();
            mnuEditCreateAstdSrv.Image = ResourceLoaderGra.GetIcon("ShopServer").ToBitmap();

            mnuSettingsServer.Image = (Image)ResourceLoaderGra.GetBitmap("Server");
            #endregion
        }

        private void LocalizeMenuItem(ToolStripMenuItem aMenu)
        {
            string strKey = aMenu.Name + "Text";
            aMenu.Text = ResourceLoaderStr.GetString(strKey);
            foreach (ToolStripItem item in aMenu.DropDownItems)
            {
                if (item is ToolStripMenuItem)
                {
                    var mnuItem = item as ToolStripMenuItem;
                    LocalizeMenuItem(mnuItem);
                }
            }
        }

        private void LocalizeToolbarButton(ToolStripItem aToolStripItem)
        {
            if ((aToolStripItem is ToolStripButton) || (aToolStripItem is ToolStripDropDownButton))
            {
                string strKey = aToolStripItem.Name + "Text";
                aToolStripItem.Text = ResourceLoaderStr.GetString(strKey);

                strKey = aToolStripItem.Name + "ToolTipText";
                aToolStripItem.ToolTipText = ResourceLoaderStr.GetString(strKey);
            }

            if (aToolStripItem is ToolStripDropDownButton)
            {
                var menuItem = (ToolStripDropDownButton)aToolStripItem;
                foreach (ToolStripItem item in menuItem.DropDown.Items)
                {
                    if (item is ToolStripMenuItem)
                    {
                        var mnuItem = item as ToolStripMenuItem;
                        LocalizeMenuItem(mnuItem);
                    }
                }
            }
        }

        private void MainFormLoadEventHandler(object sender, EventArgs e)
        {
            Program.ShowIfUnregisteredMessage(this, Text);
            if (Program.WorkLevel == 0)
                Text += ResourceLoaderStr.GetString("MainForm_Unregistered");
            Application.DoEvents();

            if (ModifierKeys == Keys.Shift)
                return;

            //! Splash screen recreation
            if (m_frmSplash.IsDisposed)
            {
                m_frmSplash = new SplashScreenForm();
            }
            m_frmSplash.ShowInTaskbar = false;
            if (!m_frmSplash.Visible)
            {
                m_frmSplash.Show(this);
            }

            string strParamDbName = "";
            string[] pfxDbCmd = new[] { "/DB:", "/DATABASE:", "/CONTAINER:" };
            string[] cmdLineArgs = Environment.GetCommandLineArgs();
            for (int i = 1; i < cmdLineArgs.Length && string.IsNullOrEmpty(strParamDbName); i++)
            {
                string strArg = cmdLineArgs[i].ToUpper();
                for (int j = 0; j < pfxDbCmd.Length && string.IsNullOrEmpty(strParamDbName); j++)
                {
                    string strDbCmdPrefix = pfxDbCmd[j];
                    if (strArg.StartsWith(strDbCmdPrefix))
                    {
                        strParamDbName = cmdLineArgs[i].Substring(strDbCmdPrefix.Length);
                        break;
                    }
                }
                if (strParamDbName != "")
                    break;
            }

            if (!string.IsNullOrEmpty(strParamDbName))
            {
                if (m_dbController.TryOpenDatabase(strParamDbName))
                {
                    UpdateCurrentDataBaseText();
                    try
                    {
                        m_uscModeWindow.InitializeData();
                    }
                    catch (Zenledor.VDEFacade.VDException exc)
                    {
                        TreatVDException(exc);
                        return;
                    }
                }
                else
                {
                    MessageBox.Show(ActiveForm, String.Format(ResourceLoaderStr.GetString("OpenCommandLineDBNameError"),
                        strParamDbName), ResourceLoaderStr.GetString("DBOpenText"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else if (Properties.Settings.Default.MainForm_IsDbOpened && CmdController.Commands["FileOpenDB"].Enabled)
            {
                if (m_dbController.TryOpenPrevDatabase())
                {
                    UpdateCurrentDataBaseText();
                    try
                    {
                        m_uscModeWindow.InitializeData();
                    }
                    catch (Zenledor.VDEFacade.VDException exc)
                    {
                        TreatVDException(exc);
                        return;
                    }
                }
                else if (m_dbController.strPrevDatabaseName != "")
                {
                    MessageBox.Show(ActiveForm, String.Format(ResourceLoaderStr.GetString("OpenLastDBNameError"),
                        m_dbController.strPrevDatabaseName), ResourceLoaderStr.GetString("DBOpenText"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            UpdateCurrentDataBaseText();
            Activate();
            m_frmSplash.Close();
        }

        private void MainFormFormClosingEventHandler(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.ApplicationExitCall)
            {
                try
                {
                    SaveApplicationSettings();
                }
                catch
                {
                    // ignore exceptions
                }

                return;
            }

            e.Cancel = !CompWindows.TryCloseAll();
            if (e.Cancel)
                return;

            if (m_uscModeWindow != null)
            {
                e.Cancel = !m_uscModeWindow.TryFinalize();
                if (e.Cancel)
                    return;
            }

            try
            {
                SaveApplicationSettings();
            }
            catch
            {
                // ignore exceptions
            }

            try
            {
                if (CurConnectController != null)
                {
                    CurConnectController.Dispose();
                }
            }
            catch
            {
                // ignore exceptions
            }
        }

        #region File menu handlers

        private void AjustSubmenuStateToItsItems(ToolStripMenuItem menu)
        {
            bool hasAvail = false;
            bool hasVisible = false;
            foreach (ToolStripItem item in menu.DropDownItems)
            {
                if (item.Available)
                {
                    hasVisible = true;
                    if (item.Enabled)
                    {
                        hasAvail = true;
                    }
                }
            }
            menu.Enabled = hasAvail;
            menu.Visible = hasVisible;
        }

        private void mnuFileDropDownOpenedEventHandler(object sender, EventArgs e)
        {
            AjustSubmenuStateToItsItems(mnuFileExportData);
            AjustSubmenuStateToItsItems(mnuFileImportData);

            mnuFileSeparator1.Visible = mnuFileCreateDB.Visible || mnuFileOpenDB.Visible;
            mnuFileSeparator2.Visible = mnuFileArchiveDB.Visible || mnuFileRestoreDB.Visible ||
                                        mnuFileClearDB.Visible || mnuFileDeleteDB.Visible;
            mnuFileSeparator3.Visible = mnuFileExportDataInsp.Visible || mnuFileImportDataInsp.Visible ||
                                        mnuFileRecalculate.Visible;
            mnuFileSeparator4.Visible = mnuFileEventLog.Visible;
            MenuTools.AdjustControlSize(mnuFile.DropDown);
        }

        #endregion

        #region Edit menu handlers

        private void mnuEditDropDownOpeningEventHandler(object sender, EventArgs e)
        {
            mnuEditSeparator1.Visible = mnuEditCreate.Available;
            mnuEditSeparator2.Visible = (mnuEditMoveUp.Available || mnuEditMoveDown.Available);
            mnuEditSeparator3.Visible = mnuEditDuplicate.Available || mnuEditRename.Available || mnuEditDelete.Available;
            mnuEditSeparator4.Visible = (mnuEditCopy.Available || mnuEditPaste.Available);
            mnuEditSeparator5.Visible = false;
            MenuTools.AdjustControlSize(mnuEdit.DropDown);
        }

        #endregion

        #region View menu handlers

        private void mnuViewDropDownOpenedEventHandler(object sender, EventArgs e)
        {
            AjustSubmenuStateToItsItems(mnuViewSort);
            mnuViewSeparator1.Visible = mnuViewStructure.Visible || mnuViewSort.Visible;
            mnuViewSeparator2.Visible = mnuViewRegimeParams.Visible || mnuViewMachineFormulas.Visible ||
                                        mnuViewObjectProp.Visible || mnuViewObjectTips.Visible;
            MenuTools.AdjustControlSize(mnuView.DropDown);
        }

        //! Implementations of delegates for handling toolbar-related changing
        private void UpdateToolBarLook()
        {
            // ToolStrip::SpringComponents need SuspendLayout and ResumeLayout calls for proper resizing
            tbrMainToolbar.SuspendLayout();
            ToolBarTools.SetupToolbar(tbrMainToolbar, 0);
            tbrMainToolbar.ResumeLayout();

            if (m_uscModeWindow != null)
            {
                m_uscModeWindow.UpdateToolBarLook();
            }
        }

        private void CurrentToolbarSettingsUpdatedEventHandler(object sender, EventArgs e)
        {
            UpdateToolBarLook();
        }

        #endregion

        #region GUI Refreshing

        private void UpdateCurrentDataBaseText()
        {
            try
            {
                if (string.IsNullOrEmpty(m_dbController.strCurDatabaseServer) &&
                    string.IsNullOrEmpty(m_dbController.strCurDatabaseName) &&
                    string.IsNullOrEmpty(m_dbController.strCurDatabaseUser))
                {
                    lblCurrentDataBase.Text = ResourceLoaderStr.GetString("NoServerConnection");
                    lblCurrentUser.Text = "";
                    lblCurrentEventlog.Image = null;
                }
                else
                {
                    lblCurrentDataBase.Text = m_dbController.strCurDatabaseServer + @":\" +
                                              m_dbController.strCurDatabaseName;
                    if (m_dbController.strCurDatabaseUser != null)
                        lblCurrentUser.Text = m_dbController.strCurDatabaseUser;
                    if (UserGroupName != null)
                        lblCurrentUser.Text += " [" + UserGroupName + "]";
                    UpdateEventLogIcon();
                }
            }
            catch (Zenledor.VDEFacade.VDELostConnectionException evde)
            {
                TreatVDException(evde);
            }
            catch (Zenledor.VDEFacade.VDENoConnectionException evde)
            {
                TreatVDException(evde);
            }
            barMainStatusbar.Refresh();
        }

        private void lblCurrentDataBase_MouseHover(object sender, EventArgs e)
        {
            var pt = new Point(MousePosition.X, MousePosition.Y - 20);
            pt = barMainStatusbar.PointToClient(pt);
            ttpMainForm.Show(lblCurrentDataBase.Text, barMainStatusbar, pt);
            ttpMainForm.Hide(this);
            ttpMainForm.Show(lblCurrentDataBase.Text, barMainStatusbar, pt); // It works!! (:-))
        }

        private void lblCurrentDataBase_MouseLeave(object sender, EventArgs e)
        {
            ttpMainForm.Hide(this);
        }

        private void lblCurrentEventlog_MouseHover(object sender, EventArgs e)
        {
            if (lblCurrentEventlog.Image == null)
                return;

            var pt = new Point(MousePosition.X, MousePosition.Y - 20);
            pt = barMainStatusbar.PointToClient(pt);
            string text = ResourceLoaderStr.GetString("EventLogContainUnreadMessages");
            ttpMainForm.Show(text, barMainStatusbar, pt);
            ttpMainForm.Hide(this);
            ttpMainForm.Show(text, barMainStatusbar, pt); // It works!! (:-))
        }

        private void lblCurrentEventlog_MouseLeave(object sender, EventArgs e)
        {
            ttpMainForm.Hide(this);
        }
        #endregion

        private void mnuEditCreate_DropDownOpening(object sender, EventArgs e)
        {
            MenuTools.AdjustControlSize(mnuEditCreate.DropDown);
        }

        private void DeviceMenuItem_Localize(object sender, ToolStripMenuForDevicesCorrector.LocalizationEventArgs e)
        {
            if (DeviceCapabilitiesSupport.IsDeviceSupported(e.DeviceTypeId))
            {
                e.LocalizedText = e.LocalizedDeviceName;
            }
            else
                e.Cancel = true;
        }

        private void DeviceMenuItem_Created(object sender, ToolStripMenuForDevicesCorrector.ToolStripMenuItemEventArgs e)
        {
            var commandName = e.MenuItem.Name.Substring(3);

            if (m_CmdController.Commands.Contains(commandName))
            {
                m_CmdController.Commands.Remove(commandName);
            }

            m_CmdController.Commands.Add(new Zenledor.AstdGUITools.Command(commandName,
                                                     DefaultCmdExecuteHandler, DefaultCmdUpdateHandler));
            m_CmdController.Commands[commandName].CommandInstances.Add(e.MenuItem);
        }

        private void ShowEventLog()
        {
            lblCurrentEventlog.Image = null;
            try
            {
                var eventLogController = new EventLogController(CurConnectController);
                var eventLogForm = new EventLogForm(eventLogController);
                eventLogForm.ShowDialog(this);
                eventLogForm.Dispose();
            }
            catch (Zenledor.VDEFacade.VDException exc)
            {
                TreatVDException(exc);
            }
        }

        private void lblCurrentEventlogClickEventHandler(object sender, EventArgs e)
        {
            if (lblCurrentEventlog.Image == null)
                return;
            ShowEventLog();
        }

        #region Utility properties and methods

        public string UserRights
        {
            get { return m_userRights; }
            set { m_userRights = value; }
        }

        public string UserGroupName
        {
            get { return m_userGroupName; }
            set { m_userGroupName = value; }
        }

        public bool IsServerConnected { get { return m_dbController.ConnectionController.IsConnected; } }

        public string ServerName { get { return m_dbController.strCurDatabaseServer; } } 

        public bool IsDBOpened
        {
            get { return !string.IsNullOrEmpty(m_dbController.strCurDatabaseName); }
        }

        public string CurDatabaseName
        {
            get { return m_dbController.strCurDatabaseName; }
        }

        public Zenledor.VDEHModel.DatabaseNode CurrentDBRootNode { get { return m_dbController.nodeCurDatabase; } }

        public void BindToolStrip(ToolStrip toolStrip)
        {
            tbrMainToolbar.SuspendLayout();
            ToolBarTools.MergeToolStrips(toolStrip, tbrMainToolbar);
            tbrMainToolbar.ResumeLayout();
        }

        public void UnbindToolStrip(ToolStrip toolStrip)
        {
            ToolBarTools.UnmergeToolStrips(toolStrip, tbrMainToolbar);
        }

        public void CorrectMainMenuForDevCap()
        {
            var mnuCorrector = new ToolStripMenuForDevicesCorrector(DeviceCapabilitiesSupport.GetToolStripPieces(
                (x => x.DeviceGroupId.Equals(1)))
                , mnuMainMenu, mnuEditCreate, "mnuEditCreate");
            mnuCorrector.OnLocalizeMenuItem += DeviceMenuItem_Localize;
            mnuCorrector.ToolStripMenuItemCreated += DeviceMenuItem_Created;

            mnuCorrector.CreateMenuItems(-1);

            mnuCorrector.OnLocalizeMenuItem -= DeviceMenuItem_Localize;
            mnuCorrector.ToolStripMenuItemCreated -= DeviceMenuItem_Created;
        }
        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(MainForm));
            mnuMainMenu = new MenuStrip();
            mnuFile = new ToolStripMenuItem();
            mnuFileCreateDB = new ToolStripMenuItem();
            mnuFileOpenDB = new ToolStripMenuItem();
            mnuFileSeparator1 = new ToolStripSeparator();
            mnuFileArchiveDB = new ToolStripMenuItem();
            mnuFileRestoreDB = new ToolStripMenuItem();
            mnuFileSeparator2 = new ToolStripSeparator();
            mnuFileExportData = new ToolStripMenuItem();
            mnuFileExportDataInsp = new ToolStripMenuItem();
            mnuFileExportDataORT = new ToolStripMenuItem();
            mnuFileExportDataBumpTest = new ToolStripMenuItem();
            mnuFileExportDataAPFRunUpCoastDown = new ToolStripMenuItem();
            mnuFileExportDataLongSignals = new ToolStripMenuItem();
            mnuFileImportData = new ToolStripMenuItem();
            mnuFileImportDataInsp = new ToolStripMenuItem();
            mnuFileImportDataTrends = new ToolStripMenuItem();
            mnuFileImportDataDiagRep = new ToolStripMenuItem();
            mnuFileImportDataORT = new ToolStripMenuItem();
            mnuFileImportDataBumpTest = new ToolStripMenuItem();
            mnuFileImportDataAPFRunUpCoastDown = new ToolStripMenuItem();
            mnuFileImportDataLongSignals = new ToolStripMenuItem();
            mnuFileRecalculate = new ToolStripMenuItem();
            mnuFileSeparator3 = new ToolStripSeparator();
            mnuFileEventLog = new ToolStripMenuItem();
            mnuFileSeparator4 = new ToolStripSeparator();
            mnuFileShortcutDB = new ToolStripMenuItem();
            mnuFileExit = new ToolStripMenuItem();
            mnuEdit = new ToolStripMenuItem();
            mnuEditCreate = new ToolStripMenuItem();
            mnuEditCreateElementModel = new ToolStripMenuItem();
            mnuEditCreateMachineModel = new ToolStripMenuItem();
            mnuEditCreateMachineElement = new ToolStripMenuItem();
            mnuEditCreateElementPoint = new ToolStripMenuItem();
            mnuEditCreate2160 = new ToolStripMenuItem();
            mnuEditCreate2060 = new ToolStripMenuItem();
            mnuEditCreate3168 = new ToolStripMenuItem();
            mnuEditCreateStatDev = new ToolStripMenuItem();
            mnuEditCreateCompany = new ToolStripMenuItem();
            mnuEditCreatePlant = new ToolStripMenuItem();
            mnuEditCreateShop = new ToolStripMenuItem();
            mnuEditCreateDivision = new ToolStripMenuItem();
            mnuEditCreateMachine = new ToolStripMenuItem();
            mnuEditCreateAstdSrv = new ToolStripMenuItem();
            mnuEditSeparator1 = new ToolStripSeparator();
            mnuEditMoveUp = new ToolStripMenuItem();
            mnuEditMoveDown = new ToolStripMenuItem();
            mnuEditSeparator2 = new ToolStripSeparator();
            mnuEditDuplicate = new ToolStripMenuItem();
            mnuEditClonePoint = new ToolStripMenuItem();
            mnuEditRename = new ToolStripMenuItem();
            mnuEditDelete = new ToolStripMenuItem();
            mnuEditSeparator3 = new ToolStripSeparator();
            mnuEditCopy = new ToolStripMenuItem();
            mnuEditPaste = new ToolStripMenuItem();
            mnuEditSeparator4 = new ToolStripSeparator();
            mnuEditStExport = new ToolStripMenuItem();
            mnuEditStExportAll = new ToolStripMenuItem();
            mnuEditStImport = new ToolStripMenuItem();
            mnuEditSeparator5 = new ToolStripSeparator();
            mnuEditDeleteNodeData = new ToolStripMenuItem();
            mnuEditDeleteORTPoint = new ToolStripMenuItem();
            mnuEditRenameORTPoint = new ToolStripMenuItem();
            mnuEditDeleteLongSignalPoint = new ToolStripMenuItem();
            mnuEditRenameLongSignalPoint = new ToolStripMenuItem();
            mnuEditRenameDeviceAPFPoint = new ToolStripMenuItem();
            mnuEditDeleteDeviceAPFPoint = new ToolStripMenuItem();
            mnuEditRenameBumpTestPoint = new ToolStripMenuItem();
            mnuEditDeleteBumpTestPoint = new ToolStripMenuItem();
            mnuEditDeleteSyncwaves = new ToolStripMenuItem();
            mnuFileClearDB = new ToolStripMenuItem();
            mnuFileDeleteDB = new ToolStripMenuItem();
            mnuView = new ToolStripMenuItem();
            mnuViewStructure = new ToolStripMenuItem();
            mnuViewSort = new ToolStripMenuItem();
            mnuViewSortByModelName = new ToolStripMenuItem();
            mnuViewSortByDeviceType = new ToolStripMenuItem();
            mnuViewSeparator1 = new ToolStripSeparator();
            mnuViewRegimeParams = new ToolStripMenuItem();
            mnuViewMachineFormulas = new ToolStripMenuItem();
            mnuViewObjectTips = new ToolStripMenuItem();
            mnuViewObjectProp = new ToolStripMenuItem();
            mnuViewSeparator2 = new ToolStripSeparator();
            mnuViewToolbar = new ToolStripMenuItem();
            mnuViewToolbarShow = new ToolStripMenuItem();
            mnuViewToolbarSeparator1 = new ToolStripSeparator();
            mnuViewToolbarTextLeft = new ToolStripMenuItem();
            mnuViewToolbarTextUnder = new ToolStripMenuItem();
            mnuViewToolbarTextHide = new ToolStripMenuItem();
            mnuViewToolbarSeparator2 = new ToolStripSeparator();
            mnuViewToolbarIconSmall = new ToolStripMenuItem();
            mnuViewToolbarIconLarge = new ToolStripMenuItem();
            mnuViewStatusbar = new ToolStripMenuItem();
            mnuMode = new ToolStripMenuItem();
            mnuModeAnalysis = new ToolStripMenuItem();
            mnuModeRealtime = new ToolStripMenuItem();
            mnuModeSeparator1 = new ToolStripSeparator();
            mnuModeConfiguration = new ToolStripMenuItem();
            mnuModeSeparator2 = new ToolStripSeparator();
            mnuModeManageDB = new ToolStripMenuItem();
            mnuSettings = new ToolStripMenuItem();
            mnuSettingsData = new ToolStripMenuItem();
            mnuSettingsLayout = new ToolStripMenuItem();
            mnuSettingsUnits = new ToolStripMenuItem();
            mnuSettingsServer = new ToolStripMenuItem();
            mnuCmpWindow = new ToolStripMenuItem();
            mnuCmpWindowSignals = new ToolStripMenuItem();
            mnuCmpWindowSignalsNew = new ToolStripMenuItem();
            mnuCmpWindowSignalsSeparator = new ToolStripSeparator();
            mnuCmpWindowOrbits = new ToolStripMenuItem();
            mnuCmpWindowOrbitsNew = new ToolStripMenuItem();
            mnuCmpWindowOrbitsSeparator = new ToolStripSeparator();
            mnuCmpWindowTrends = new ToolStripMenuItem();
            mnuCmpWindowTrendsNew = new ToolStripMenuItem();
            mnuCmpWindowTrendsSeparator = new ToolStripSeparator();
            mnuHelp = new ToolStripMenuItem();
            mnuHelpManual = new ToolStripMenuItem();
            mnuHelpAbout = new ToolStripMenuItem();
            imgMainToolbar16x16 = new ImageList(components);
            imgMainToolbar24x24 = new ImageList(components);
            ttpMainForm = new ToolTip(components);
            barMainStatusbar = new StatusStrip();
            lblCurrentMode = new ToolStripStatusLabel();
            lblCurrentDataBase = new ToolStripStatusLabel();
            lblCurrentUser = new ToolStripStatusLabel();
            lblCurrentEventlog = new ToolStripStatusLabel();
            lblCurrentObject = new ToolStripStatusLabel();
            tbrMainToolbar = new ToolStrip();
            tbbMainTreeHide = new ToolStripButton();
            tbbMainTreeShow = new ToolStripButton();
            tbbMainTreeBack = new ToolStripButton();
            tbbMainTreeForward = new ToolStripButton();
            tbbMainTreeUp = new ToolStripButton();
            tbbMainViewLog = new ToolStripButton();
            panModeWindow = new Panel();
            mnuEditCreateMV03M = new ToolStripMenuItem();

            mnuMainMenu.SuspendLayout();
            barMainStatusbar.SuspendLayout();
            tbrMainToolbar.SuspendLayout();
            SuspendLayout();

            #region мен€ть нельз€

            // mnuMainMenu
            mnuMainMenu.BackColor = SystemColors.Control;
            mnuMainMenu.Items.AddRange(
                new ToolStripItem[]
                    { mnuFile, mnuEdit, mnuView, mnuMode, mnuSettings, mnuCmpWindow, mnuHelp });
            mnuMainMenu.Location = new Point(0, 0);
            mnuMainMenu.Name = "mnuMainMenu";
            mnuMainMenu.Size = new Size(934, 24);
            mnuMainMenu.TabIndex = 0;

            // imgMainToolbar16x16
            imgMainToolbar16x16.ColorDepth = ColorDepth.Depth32Bit;
            imgMainToolbar16x16.ImageSize = new Size(16, 16);
            imgMainToolbar16x16.TransparentColor = Color.Magenta;

            // imgMainToolbar24x24
            imgMainToolbar24x24.ColorDepth = ColorDepth.Depth32Bit;
            imgMainToolbar24x24.ImageSize = new Size(24, 24);
            imgMainToolbar24x24.TransparentColor = Color.Magenta;

            #endregion мен€ть нельз€

            #region локализуемый и значимый только дл€ компил€ции код

            #region меню File

            #region основные пункты

            // mnuFile
            mnuFile.DropDownItems.AddRange(
                new ToolStripItem[]
                    {
                        mnuFileCreateDB, mnuFileOpenDB, mnuFileSeparator1, mnuFileArchiveDB, mnuFileRestoreDB,
                        mnuFileSeparator2, mnuFileExportData, mnuFileImportData, mnuFileRecalculate,
                        mnuFileSeparator3, mnuFileEventLog, mnuFileSeparator4, mnuFileShortcutDB, mnuFileExit
                    });
            mnuFile.Name = "mnuFile";
            mnuFile.Size = new Size(48, 20);
            mnuFile.Text = "&Файл";
            mnuFile.DropDownOpened += mnuFileDropDownOpenedEventHandler;

            // mnuFileCreateDB
            mnuFileCreateDB.Name = "mnuFileCreateDB";
            mnuFileCreateDB.ShortcutKeys = Keys.N | Keys.Control;
            mnuFileCreateDB.Size = new Size(282, 22);
            mnuFileCreateDB.Text = "&Создать БД...";

            // mnuFileOpenDB
            mnuFileOpenDB.Name = "mnuFileOpenDB";
            mnuFileOpenDB.ShortcutKeys = Keys.O | Keys.Control;
            mnuFileOpenDB.Size = new Size(282, 22);
            mnuFileOpenDB.Text = "&Открыть БД...";

            // mnuFileArchiveDB
            mnuFileArchiveDB.Name = "mnuFileArchiveDB";
            mnuFileArchiveDB.ShortcutKeys = Keys.Right | Keys.Control;
            mnuFileArchiveDB.Size = new Size(282, 22);
            mnuFileArchiveDB.Text = "Ар&хивировать БД";

            // mnuFileRestoreDB
            mnuFileRestoreDB.Name = "mnuFileRestoreDB";
            mnuFileRestoreDB.ShortcutKeys = Keys.Left | Keys.Control;
            mnuFileRestoreDB.Size = new Size(282, 22);
            mnuFileRestoreDB.Text = "Ра&звернуть БД";

            // mnuFileShortcutDB
            mnuFileShortcutDB.Name = "mnuFileShortcutDB";
            mnuFileShortcutDB.Size = new Size(282, 22);
            mnuFileShortcutDB.Text = "Создать &ярлык к БД...";

            // mnuFileImportData
            mnuFileImportData.DropDownItems.AddRange(new ToolStripItem[]
                                                         {
                                                             mnuFileImportDataInsp, mnuFileImportDataTrends,
                                                             mnuFileImportDataDiagRep, mnuFileImportDataORT,
                                                             mnuFileImportDataBumpTest, mnuFileImportDataAPFRunUpCoastDown,
                                                             mnuFileImportDataLongSignals
                                                         });
            mnuFileImportData.Name = "mnuFileImportData";
            mnuFileImportData.Size = new Size(282, 22);
            mnuFileImportData.Text = "&Импорт данных";

            // mnuFileExportData
            mnuFileExportData.DropDownItems.AddRange(new ToolStripItem[]
                                                         {
                                                             mnuFileExportDataInsp, mnuFileExportDataORT,
                                                             mnuFileExportDataBumpTest,
                                                             mnuFileExportDataAPFRunUpCoastDown,
                                                             mnuFileExportDataLongSignals
                                                         });
            mnuFileExportData.Name = "mnuFileExportData";
            mnuFileExportData.Size = new Size(282, 22);
            mnuFileExportData.Text = "Экспорт данных";

            // mnuFileRecalculate
            mnuFileRecalculate.Name = "mnuFileRecalculate";
            mnuFileRecalculate.ShortcutKeys = Keys.F8 | Keys.Control;
            mnuFileRecalculate.Size = new Size(282, 22);
            mnuFileRecalculate.Text = "&Расчет полос и параметров...";

            // mnuFileEventLog
            mnuFileEventLog.Name = "mnuFileEventLog";
            mnuFileEventLog.ShortcutKeys = Keys.E | Keys.Control;
            mnuFileEventLog.Size = new Size(282, 22);
            mnuFileEventLog.Text = "&Журнал событий";

            // mnuFileExit
            mnuFileExit.Name = "mnuFileExit";
            mnuFileExit.Size = new Size(282, 22);
            mnuFileExit.Text = "В&ыход";

            #endregion основные пункты

            #region разделители

            // mnuFileSeparator1
            mnuFileSeparator1.Name = "mnuFileSeparator1";
            mnuFileSeparator1.Size = new Size(279, 6);

            // mnuFileSeparator2
            mnuFileSeparator2.Name = "mnuFileSeparator2";
            mnuFileSeparator2.Size = new Size(279, 6);

            // mnuFileSeparator3
            mnuFileSeparator3.Name = "mnuFileSeparator3";
            mnuFileSeparator3.Size = new Size(279, 6);

            // mnuFileSeparator4
            mnuFileSeparator4.Name = "mnuFileSeparator4";
            mnuFileSeparator4.Size = new Size(279, 6);

            #endregion разделители

            #region импорт

            // mnuFileImportDataInsp
            mnuFileImportDataInsp.Name = "mnuFileImportDataInsp";
            mnuFileImportDataInsp.ShortcutKeys = Keys.F5 | Keys.Control;
            mnuFileImportDataInsp.Size = new Size(279, 22);
            mnuFileImportDataInsp.Text = "&Импорт обследований...";

            // mnuFileImportDataTrends
            mnuFileImportDataTrends.Name = "mnuFileImportDataTrends";
            mnuFileImportDataTrends.ShortcutKeys = Keys.F6 | Keys.Control;
            mnuFileImportDataTrends.Size = new Size(279, 22);
            mnuFileImportDataTrends.Text = "Импорт трендов и выбегов...";

            // mnuFileImportDataDiagRep
            mnuFileImportDataDiagRep.Name = "mnuFileImportDataDiagRep";
            mnuFileImportDataDiagRep.ShortcutKeys = Keys.F7 | Keys.Control;
            mnuFileImportDataDiagRep.Size = new Size(279, 22);
            mnuFileImportDataDiagRep.Text = "Импорт отчетов диагноста...";

            // mnuFileImportDataORT
            mnuFileImportDataORT.Name = "mnuFileImportDataORT";
            mnuFileImportDataORT.Size = new Size(279, 22);
            mnuFileImportDataORT.Text = "Импорт точек вне маршрута...";

            // mnuFileImportDataBumpTest
            mnuFileImportDataBumpTest.Name = "mnuFileImportDataBumpTest";
            mnuFileImportDataBumpTest.Size = new Size(279, 22);
            mnuFileImportDataBumpTest.Text = "Импорт ударных тестов...";

            mnuFileImportDataAPFRunUpCoastDown.Name = "mnuFileImportDataAPFRunUpCoastDown";
            mnuFileImportDataAPFRunUpCoastDown.Size = new Size(279, 22);
            mnuFileImportDataAPFRunUpCoastDown.Text = "АФЧХ разгонов/выбегов...";

            mnuFileImportDataLongSignals.Name = "mnuFileImportDataLongSignals";
            mnuFileImportDataLongSignals.Size = new Size(279, 22);
            mnuFileImportDataLongSignals.Text = "Длинных сигналов...";
            #endregion импорт

            #region экспорт

            // mnuFileExportDataInsp
            mnuFileExportDataInsp.Name = "mnuFileExportDataInsp";
            mnuFileExportDataInsp.ShortcutKeys = Keys.F4 | Keys.Control;
            mnuFileExportDataInsp.Size = new Size(219, 22);
            mnuFileExportDataInsp.Text = "Обследований...";

            mnuFileExportDataORT.Name = "mnuFileExportDataORT";
            mnuFileExportDataORT.Size = new Size(219, 22);
            mnuFileExportDataORT.Text = "Точек вне маршрута...";

            // mnuFileExportDataBumpTest
            mnuFileExportDataBumpTest.Name = "mnuFileExportDataBumpTest";
            mnuFileExportDataBumpTest.Size = new Size(219, 22);
            mnuFileExportDataBumpTest.Text = "Ударных тестов...";

            mnuFileExportDataAPFRunUpCoastDown.Name = "mnuFileExportDataAPFRunUpCoastDown";
            mnuFileExportDataAPFRunUpCoastDown.Size = new Size(219, 22);
            mnuFileExportDataAPFRunUpCoastDown.Text = "АФЧХ разгонов/выбегов...";

            mnuFileExportDataLongSignals.Name = "mnuFileExportDataLongSignals";
            mnuFileExportDataLongSignals.Size = new Size(219, 22);
            mnuFileExportDataLongSignals.Text = "Длинных сигналов...";
            #endregion экспорт

            #endregion меню File

            #region меню Edit

            #region основные пункты

            // mnuEdit
            mnuEdit.DropDownItems.AddRange(
                new ToolStripItem[]
                    {
                        mnuEditCreate, mnuEditSeparator1, mnuEditMoveUp, mnuEditMoveDown,
                        mnuEditSeparator2, mnuEditDuplicate, mnuEditClonePoint, mnuEditRename, mnuEditDelete,
                        mnuEditSeparator3,
                        mnuEditCopy, mnuEditPaste, mnuEditSeparator4,
                        mnuEditStExport, mnuEditStExportAll, mnuEditStImport,
                        mnuEditSeparator5,
                        mnuEditDeleteNodeData, mnuEditDeleteORTPoint, mnuEditRenameORTPoint, 
                        mnuEditDeleteLongSignalPoint, mnuEditRenameLongSignalPoint,
                        mnuEditRenameDeviceAPFPoint, mnuEditDeleteDeviceAPFPoint, mnuEditRenameBumpTestPoint,
                        mnuEditDeleteBumpTestPoint, mnuEditDeleteSyncwaves,
                        mnuFileClearDB, mnuFileDeleteDB
                    });
            mnuEdit.Name = "mnuEdit";
            mnuEdit.Size = new Size(59, 20);
            mnuEdit.Text = "&Правка";
            mnuEdit.DropDownOpening += mnuEditDropDownOpeningEventHandler;

            // mnuEditCreate
            mnuEditCreate.DropDownItems.AddRange(
                new ToolStripItem[]
                    {
                        mnuEditCreateElementModel, mnuEditCreateMachineModel, mnuEditCreateMachineElement, 
                        mnuEditCreateElementPoint,
                        mnuEditCreate2160, mnuEditCreate2060, mnuEditCreate3168, mnuEditCreateMV03M, mnuEditCreateStatDev,
                        mnuEditCreateCompany, mnuEditCreatePlant, mnuEditCreateShop, mnuEditCreateDivision,
                        mnuEditCreateMachine, mnuEditCreateAstdSrv
                    });
            mnuEditCreate.Name = "mnuEditCreate";
            mnuEditCreate.Size = new Size(300, 22);
            mnuEditCreate.Text = "Создать";
            mnuEditCreate.DropDownOpening += mnuEditCreate_DropDownOpening;

            // 
            // mnuEditCreateElementModel
            // 
            this.mnuEditCreateElementModel.Name = "mnuEditCreateElementModel";
            this.mnuEditCreateElementModel.Size = new System.Drawing.Size(221, 22);
            this.mnuEditCreateElementModel.Text = "Модель элемента агрегата";

            // 
            // mnuEditCreateMachineModel
            // 
            this.mnuEditCreateMachineModel.Name = "mnuEditCreateMachineModel";
            this.mnuEditCreateMachineModel.Size = new System.Drawing.Size(221, 22);
            this.mnuEditCreateMachineModel.Text = "Модель агрегата";

            // 
            // mnuEditCreateMachineElement
            // 
            this.mnuEditCreateMachineElement.Name = "mnuEditCreateMachineElement";
            this.mnuEditCreateMachineElement.Size = new System.Drawing.Size(221, 22);
            this.mnuEditCreateMachineElement.Text = "Элемент агрегата";

            // 
            // mnuEditCreateElementPoint
            // 
            this.mnuEditCreateElementPoint.Name = "mnuEditCreateElementPoint";
            this.mnuEditCreateElementPoint.Size = new System.Drawing.Size(221, 22);
            this.mnuEditCreateElementPoint.Text = "Точку элемента";

            // mnuEditCreate2160
            // 
            mnuEditCreate2160.Name = "mnuEditCreate2160";
            mnuEditCreate2160.Size = new System.Drawing.Size(221, 22);
            mnuEditCreate2160.Text = "Прибор СТД-2160";

            // 
            // mnuEditCreate2060
            // 
            mnuEditCreate2060.Name = "mnuEditCreate2060";
            mnuEditCreate2060.Size = new System.Drawing.Size(221, 22);
            mnuEditCreate2060.Text = "Прибор СТД-2060";

            // 
            // mnuEditCreate3168
            // 
            mnuEditCreate3168.Name = "mnuEditCreate3168";
            mnuEditCreate3168.Size = new System.Drawing.Size(221, 22);
            mnuEditCreate3168.Text = "Прибор СТД-3168";

            // 
            // mnuEditCreateStatDev
            // 
            this.mnuEditCreateStatDev.Name = "mnuEditCreateStatDev";
            this.mnuEditCreateStatDev.Size = new System.Drawing.Size(221, 22);
            this.mnuEditCreateStatDev.Text = "Прибор цеховой системы";

            // 
            // mnuEditCreateCompany
            // 
            this.mnuEditCreateCompany.Name = "mnuEditCreateCompany";
            this.mnuEditCreateCompany.Size = new System.Drawing.Size(221, 22);
            this.mnuEditCreateCompany.Text = "Организацию";

            // 
            // mnuEditCreatePlant
            // 
            this.mnuEditCreatePlant.Name = "mnuEditCreatePlant";
            this.mnuEditCreatePlant.Size = new System.Drawing.Size(221, 22);
            this.mnuEditCreatePlant.Text = "Предприятие";

            // 
            // mnuEditCreateShop
            // 
            this.mnuEditCreateShop.Name = "mnuEditCreateShop";
            this.mnuEditCreateShop.Size = new System.Drawing.Size(221, 22);
            this.mnuEditCreateShop.Text = "Цех";

            // 
            // mnuEditCreateDivision
            // 
            this.mnuEditCreateDivision.Name = "mnuEditCreateDivision";
            this.mnuEditCreateDivision.Size = new System.Drawing.Size(221, 22);
            this.mnuEditCreateDivision.Text = "Подразделение";

            // 
            // mnuEditCreateMachine
            // 
            this.mnuEditCreateMachine.Name = "mnuEditCreateMachine";
            this.mnuEditCreateMachine.Size = new System.Drawing.Size(221, 22);
            this.mnuEditCreateMachine.Text = "Агрегат";

            // 
            // mnuEditCreateAstdSrv
            // 
            this.mnuEditCreateAstdSrv.Name = "mnuEditCreateAstdSrv";
            this.mnuEditCreateAstdSrv.Size = new System.Drawing.Size(221, 22);
            this.mnuEditCreateAstdSrv.Text = "Сервер цеха";

            // mnuEditRename
            mnuEditRename.Name = "mnuEditRename";
            mnuEditRename.ShortcutKeys = Keys.F2;
            mnuEditRename.Size = new Size(300, 22);
            mnuEditRename.Text = "Переименовать";

            // mnuEditDelete
            mnuEditDelete.Name = "mnuEditDelete";
            mnuEditDelete.ShortcutKeys = Keys.Delete;
            mnuEditDelete.Size = new Size(300, 22);
            mnuEditDelete.Text = "Удалить";

            // mnuEditCopy
            mnuEditCopy.Name = "mnuEditCopy";
            mnuEditCopy.ShortcutKeys = Keys.C | Keys.Control;
            mnuEditCopy.Size = new Size(300, 22);
            mnuEditCopy.Text = "Копировать";

            // mnuEditPaste
            mnuEditPaste.Name = "mnuEditPaste";
            mnuEditPaste.ShortcutKeys = Keys.V | Keys.Control;
            mnuEditPaste.Size = new Size(300, 22);
            mnuEditPaste.Text = "Вставить";

            #endregion основные пункты

            #region разделители

            // mnuEditSeparator1
            this.mnuEditSeparator1.Name = "mnuEditSeparator1";
            this.mnuEditSeparator1.Size = new System.Drawing.Size(297, 6);

            // mnuEditSeparator2
            this.mnuEditSeparator2.Name = "mnuEditSeparator2";
            this.mnuEditSeparator2.Size = new System.Drawing.Size(297, 6);

            // mnuEditSeparator3
            this.mnuEditSeparator3.Name = "mnuEditSeparator3";
            this.mnuEditSeparator3.Size = new System.Drawing.Size(297, 6);

            // mnuEditSeparator4
            this.mnuEditSeparator4.Name = "mnuEditSeparator4";
            this.mnuEditSeparator4.Size = new System.Drawing.Size(297, 6);

            // mnuEditSeparator5
            this.mnuEditSeparator5.Name = "mnuEditSeparator5";
            this.mnuEditSeparator5.Size = new System.Drawing.Size(297, 6);

            #endregion основные пункты

            #region дополнительные пункты

            // mnuEditMoveUp
            mnuEditMoveUp.Name = "mnuEditMoveUp";
            mnuEditMoveUp.ShortcutKeys = Keys.RButton | Keys.MButton | Keys.Space | Keys.Control;
            mnuEditMoveUp.Size = new Size(300, 22);
            mnuEditMoveUp.Text = "Переместить вверх";

            // mnuEditMoveDown
            mnuEditMoveDown.Name = "mnuEditMoveDown";
            mnuEditMoveDown.ShortcutKeys = Keys.Back | Keys.Space | Keys.Control;
            mnuEditMoveDown.Size = new Size(300, 22);
            mnuEditMoveDown.Text = "Переместить вниз";

            // mnuEditDuplicate
            mnuEditDuplicate.Name = "mnuEditDuplicate";
            mnuEditDuplicate.ShortcutKeys = Keys.D | Keys.Control;
            mnuEditDuplicate.Size = new Size(300, 22);
            mnuEditDuplicate.Text = "Дублировать";

            // mnuEditClonePoint
            mnuEditClonePoint.Name = "mnuEditClonePoint";
            mnuEditClonePoint.ShortcutKeys = Keys.M | Keys.Control;
            mnuEditClonePoint.Size = new Size(300, 22);
            mnuEditClonePoint.Text = "Размножить точку";

            // mnuEditStExport
            mnuEditStExport.Name = "mnuEditStExport";
            mnuEditStExport.ShortcutKeys = Keys.F4;
            mnuEditStExport.Size = new Size(300, 22);
            mnuEditStExport.Text = "Экспорт структуры...";

            // mnuEditStExportAll
            mnuEditStExportAll.Name = "mnuEditStExportAll";
            mnuEditStExportAll.Size = new Size(300, 22);
            mnuEditStExportAll.Text = "Экспортировать все в файл...";

            // mnuEditStImport
            mnuEditStImport.Name = "mnuEditStImport";
            mnuEditStImport.ShortcutKeys = Keys.F5;
            mnuEditStImport.Size = new Size(300, 22);
            mnuEditStImport.Text = "Импорт структуры...";

            // mnuEditDeleteNodeData
            mnuEditDeleteNodeData.Name = "mnuEditDeleteNodeData";
            mnuEditDeleteNodeData.ShortcutKeys = Keys.RButton | Keys.MButton | Keys.Back | Keys.Space | Keys.Control;
            mnuEditDeleteNodeData.Size = new Size(300, 22);
            mnuEditDeleteNodeData.Text = "Удалить данные...";

            mnuEditDeleteORTPoint.Name = "mnuEditDeleteORTPoint";
            mnuEditDeleteORTPoint.Size = new Size(300, 22);
            mnuEditDeleteORTPoint.Text = "Удалить точку вне маршрута";

            mnuEditRenameORTPoint.Name = "mnuEditRenameORTPoint";
            mnuEditRenameORTPoint.Size = new Size(300, 22);
            mnuEditRenameORTPoint.Text = "Переименовать точку  вне маршрута";

            mnuEditDeleteLongSignalPoint.Name = "mnuEditDeleteLongSignalPoint";
            mnuEditDeleteLongSignalPoint.Size = new Size(300, 22);
            mnuEditDeleteLongSignalPoint.Text = "Удалить точку длинных сигналов";

            mnuEditRenameLongSignalPoint.Name = "mnuEditRenameLongSignalPoint";
            mnuEditRenameLongSignalPoint.Size = new Size(300, 22);
            mnuEditRenameLongSignalPoint.Text = "Переименовать точку длинных сигналов";

            mnuEditRenameDeviceAPFPoint.Name = "mnuEditRenameDeviceAPFPoint";
            mnuEditRenameDeviceAPFPoint.Size = new Size(300, 22);
            mnuEditRenameDeviceAPFPoint.Text = "Переименовать точку разгона/выбега";

            mnuEditDeleteDeviceAPFPoint.Name = "mnuEditDeleteDeviceAPFPoint";
            mnuEditDeleteDeviceAPFPoint.Size = new Size(300, 22);
            mnuEditDeleteDeviceAPFPoint.Text = "Удалить точку разгона/выбега";

            mnuEditRenameBumpTestPoint.Name = "mnuEditRenameBumpTestPoint";
            mnuEditRenameBumpTestPoint.Size = new Size(300, 22);
            mnuEditRenameBumpTestPoint.Text = "Переименовать точку ударного теста";

            mnuEditDeleteBumpTestPoint.Name = "mnuEditDeleteBumpTestPoint";
            mnuEditDeleteBumpTestPoint.Size = new Size(300, 22);
            mnuEditDeleteBumpTestPoint.Text = "Удалить точку ударного теста";

            mnuEditDeleteSyncwaves.Name = "mnuEditDeleteSyncwaves";
            mnuEditDeleteSyncwaves.Size = new Size(300, 22);
            mnuEditDeleteSyncwaves.Text = "Удалить синхрометки в сигналах";

            // mnuFileClearDB
            mnuFileClearDB.Name = "mnuFileClearDB";
            mnuFileClearDB.Size = new Size(300, 22);
            mnuFileClearDB.Text = "О&чистить БД";

            // mnuFileDeleteDB
            mnuFileDeleteDB.Name = "mnuFileDeleteDB";
            mnuFileDeleteDB.Size = new Size(300, 22);
            mnuFileDeleteDB.Text = "&Удалить БД";

            #endregion дополнительные пункты

            #endregion меню Edit

            #region меню View

            #region основные пункты

            // mnuView
            mnuView.DropDownItems.AddRange(
                new ToolStripItem[]
                    {
                        mnuViewStructure, mnuViewSort, mnuViewSeparator1, mnuViewRegimeParams, mnuViewMachineFormulas, 
                        mnuViewObjectTips, mnuViewObjectProp, mnuViewSeparator2, 
                        mnuViewToolbar, mnuViewStatusbar
                    });
            mnuView.Name = "mnuView";
            mnuView.Size = new Size(39, 20);
            mnuView.Text = "&Вид";
            mnuView.DropDownOpened += mnuViewDropDownOpenedEventHandler;

            // mnuViewToolbar
            this.mnuViewToolbar.DropDownItems.AddRange(
                new ToolStripItem[]
                    {
                        this.mnuViewToolbarShow, this.mnuViewToolbarSeparator1, 
                        this.mnuViewToolbarTextLeft, this.mnuViewToolbarTextUnder, 
                        this.mnuViewToolbarTextHide, this.mnuViewToolbarSeparator2, 
                        this.mnuViewToolbarIconSmall, this.mnuViewToolbarIconLarge
                    });
            this.mnuViewToolbar.Name = "mnuViewToolbar";
            this.mnuViewToolbar.Size = new Size(208, 22);
            this.mnuViewToolbar.Text = "&Панель инструментов";

            // mnuViewStructure
            mnuViewStructure.Checked = true;
            mnuViewStructure.CheckOnClick = true;
            mnuViewStructure.CheckState = CheckState.Checked;
            mnuViewStructure.Name = "mnuViewStructure";
            mnuViewStructure.Size = new Size(208, 22);
            mnuViewStructure.Text = "Структура &БД";

            // mnuViewSort
            mnuViewSort.DropDownItems.AddRange(new ToolStripItem[]
                                                  {
                                                    mnuViewSortByModelName, mnuViewSortByDeviceType
                                                  });
            mnuViewSort.Name = "mnuViewSort";
            mnuViewSort.Size = new Size(208, 22);
            mnuViewSort.Text = "Упорядочить список";

            // mnuViewRegimeParams
            mnuViewRegimeParams.Checked = true;
            mnuViewRegimeParams.CheckOnClick = true;
            mnuViewRegimeParams.CheckState = CheckState.Checked;
            mnuViewRegimeParams.Name = "mnuViewRegimeParams";
            mnuViewRegimeParams.Size = new Size(208, 22);
            mnuViewRegimeParams.Text = "Параметры режима";

            // mnuViewMachineFormulas
            mnuViewMachineFormulas.Checked = true;
            mnuViewMachineFormulas.CheckOnClick = true;
            mnuViewMachineFormulas.CheckState = CheckState.Checked;
            mnuViewMachineFormulas.Name = "mnuViewMachineFormulas";
            mnuViewMachineFormulas.Size = new Size(208, 22);
            mnuViewMachineFormulas.Text = "Формулы контроля";

            // mnuViewObjectTips
            mnuViewObjectTips.Checked = true;
            mnuViewObjectTips.CheckOnClick = true;
            mnuViewObjectTips.CheckState = CheckState.Checked;
            mnuViewObjectTips.Name = "mnuViewObjectTips";
            mnuViewObjectTips.Size = new Size(208, 22);
            mnuViewObjectTips.Text = "Подсказки для объектов";

            // mnuViewObjectProp
            mnuViewObjectProp.Checked = true;
            mnuViewObjectProp.CheckOnClick = true;
            mnuViewObjectProp.CheckState = CheckState.Checked;
            mnuViewObjectProp.Name = "mnuViewObjectProp";
            mnuViewObjectProp.Size = new Size(208, 22);
            mnuViewObjectProp.Text = "Св&ойства объектов";

            // mnuViewStatusbar
            mnuViewStatusbar.Checked = true;
            mnuViewStatusbar.CheckOnClick = true;
            mnuViewStatusbar.CheckState = CheckState.Checked;
            mnuViewStatusbar.Name = "mnuViewStatusbar";
            mnuViewStatusbar.Size = new Size(208, 22);
            mnuViewStatusbar.Text = "&Строка состояния";

            #endregion меню View

            #region сортировка

            // mnuViewSortByModelName
            mnuViewSortByModelName.Name = "mnuViewSortByModelName";
            mnuViewSortByModelName.Size = new Size(174, 22);
            mnuViewSortByModelName.Text = "По имени модели";

            // mnuViewSortByDeviceType
            mnuViewSortByDeviceType.Name = "mnuViewSortByDeviceType";
            mnuViewSortByDeviceType.Size = new Size(174, 22);
            mnuViewSortByDeviceType.Text = "По типу прибора";

            #endregion сортировка

            #region панель инструментов

            // mnuViewToolbarShow
            this.mnuViewToolbarShow.Name = "mnuViewToolbarShow";
            this.mnuViewToolbarShow.Size = new Size(205, 22);
            this.mnuViewToolbarShow.Text = "Отображать панель";

            // mnuViewToolbarTextLeft
            this.mnuViewToolbarTextLeft.Name = "mnuViewToolbarTextLeft";
            this.mnuViewToolbarTextLeft.Size = new Size(205, 22);
            this.mnuViewToolbarTextLeft.Text = "Текст слева от значков";

            // mnuViewToolbarTextUnder
            this.mnuViewToolbarTextUnder.Checked = true;
            this.mnuViewToolbarTextUnder.CheckState = CheckState.Checked;
            this.mnuViewToolbarTextUnder.Name = "mnuViewToolbarTextUnder";
            this.mnuViewToolbarTextUnder.Size = new Size(205, 22);
            this.mnuViewToolbarTextUnder.Text = "Текст снизу от значков";

            // mnuViewToolbarTextHide
            this.mnuViewToolbarTextHide.Name = "mnuViewToolbarTextHide";
            this.mnuViewToolbarTextHide.Size = new Size(205, 22);
            this.mnuViewToolbarTextHide.Text = "Не показывать подписи";

            // mnuViewToolbarIconSmall
            this.mnuViewToolbarIconSmall.Checked = true;
            this.mnuViewToolbarIconSmall.CheckState = CheckState.Checked;
            this.mnuViewToolbarIconSmall.Name = "mnuViewToolbarIconSmall";
            this.mnuViewToolbarIconSmall.Size = new Size(205, 22);
            this.mnuViewToolbarIconSmall.Text = "Обычные значки";

            // mnuViewToolbarIconLarge
            this.mnuViewToolbarIconLarge.Name = "mnuViewToolbarIconLarge";
            this.mnuViewToolbarIconLarge.Size = new Size(205, 22);
            this.mnuViewToolbarIconLarge.Text = "Крупные значки";

            // mnuViewToolbarSeparator1
            this.mnuViewToolbarSeparator1.Name = "mnuViewToolbarSeparator1";
            this.mnuViewToolbarSeparator1.Size = new Size(202, 6);

            // mnuViewToolbarSeparator2
            this.mnuViewToolbarSeparator2.Name = "mnuViewToolbarSeparator2";
            this.mnuViewToolbarSeparator2.Size = new Size(202, 6);

            #endregion панель инструментов

            // mnuViewSeparator1
            this.mnuViewSeparator1.Name = "mnuViewSeparator1";
            this.mnuViewSeparator1.Size = new Size(205, 6);

            // mnuViewSeparator2
            this.mnuViewSeparator2.Name = "mnuViewSeparator2";
            this.mnuViewSeparator2.Size = new Size(205, 6);

            #endregion меню View

            #region меню Mode

            // mnuMode
            mnuMode.DropDownItems.AddRange(
                new ToolStripItem[]
                    {mnuModeAnalysis, mnuModeRealtime, mnuModeSeparator1, mnuModeConfiguration, mnuModeSeparator2, mnuModeManageDB});
            mnuMode.Name = "mnuMode";
            mnuMode.Size = new Size(57, 20);
            mnuMode.Text = "&Режим";

            // mnuModeAnalysis
            mnuModeAnalysis.Name = "mnuModeAnalysis";
            mnuModeAnalysis.ShortcutKeys = Keys.A | Keys.Control | Keys.Alt;
            mnuModeAnalysis.Size = new Size(247, 22);
            mnuModeAnalysis.Text = "&Анализ";

            // mnuModeRealtime
            mnuModeRealtime.Name = "mnuModeRealtime";
            mnuModeRealtime.ShortcutKeys = Keys.R | Keys.Control | Keys.Alt;
            mnuModeRealtime.Size = new Size(247, 22);
            mnuModeRealtime.Text = "&Реальное время";

            // mnuModeConfiguration
            mnuModeConfiguration.Name = "mnuModeConfiguration";
            mnuModeConfiguration.ShortcutKeys = Keys.C | Keys.Control | Keys.Alt;
            mnuModeConfiguration.Size = new Size(247, 22);
            mnuModeConfiguration.Text = "&Конфигурирование";

            // mnuModeManageDB
            mnuModeManageDB.Name = "mnuModeManageDB";
            mnuModeManageDB.ShortcutKeys = Keys.D | Keys.Control | Keys.Alt;
            mnuModeManageDB.Size = new Size(247, 22);
            mnuModeManageDB.Text = "&Управление БД";

            // mnuModeSeparator1
            mnuModeSeparator1.Name = "mnuModeSeparator1";
            mnuModeSeparator1.Size = new Size(244, 6);

            // mnuModeSeparator2
            mnuModeSeparator2.Name = "mnuModeSeparator2";
            mnuModeSeparator2.Size = new Size(244, 6);

            #endregion меню Mode

            #region меню Scheme

            // mnuSettings
            mnuSettings.DropDownItems.AddRange(new ToolStripItem[]
                                               {
                                                   mnuSettingsData, mnuSettingsLayout, mnuSettingsUnits, mnuSettingsServer
                                               });
            mnuSettings.Name = "mnuSettings";
            mnuSettings.Size = new Size(79, 20);
            mnuSettings.Text = "&Настройки";

            // mnuSettingsData
            mnuSettingsData.Name = "mnuSettingsData";
            mnuSettingsData.Size = new Size(194, 22);
            mnuSettingsData.Text = "&Анализ данных...";

            // mnuSettingsLayout
            mnuSettingsLayout.Name = "mnuSettingsLayout";
            mnuSettingsLayout.Size = new Size(194, 22);
            mnuSettingsLayout.Text = "&Экран...";

            // mnuSettingsUnits
            mnuSettingsUnits.Name = "mnuSettingsUnits";
            mnuSettingsUnits.Size = new Size(194, 22);
            mnuSettingsUnits.Text = "&Система единиц...";

            // mnuSettingsServer
            mnuSettingsServer.Name = "mnuSettingsServer";
            mnuSettingsServer.Size = new Size(194, 22);
            mnuSettingsServer.Text = "Параметры &сервера...";

            #endregion меню Navigation

            #region меню Comp Windows

            // mnuCmpWindow
            mnuCmpWindow.DropDownItems.AddRange(
                new ToolStripItem[]
                    { mnuCmpWindowSignals, mnuCmpWindowOrbits, mnuCmpWindowTrends});
            mnuCmpWindow.Name = "mnuCmpWindow";
            mnuCmpWindow.Size = new Size(48, 20);
            mnuCmpWindow.Text = "&Окно";

            // mnuCmpWindowSignals
            mnuCmpWindowSignals.DropDownItems.AddRange(new ToolStripItem[]
                                           { mnuCmpWindowSignalsNew, mnuCmpWindowSignalsSeparator });
            mnuCmpWindowSignals.Name = "mnuCmpWindowSignals";
            mnuCmpWindowSignals.Size = new Size(188, 22);
            mnuCmpWindowSignals.Text = "Сравнение &сигналов";

            // mnuCmpWindowSignalsNew
            mnuCmpWindowSignalsNew.Name = "mnuCmpWindowSignalsNew";
            mnuCmpWindowSignalsNew.ShortcutKeys = Keys.S | Keys.Shift | Keys.Control;
            mnuCmpWindowSignalsNew.Size = new Size(211, 22);
            mnuCmpWindowSignalsNew.Text = "Новое окно";

            // mnuCmpWindowOrbits
            mnuCmpWindowOrbits.DropDownItems.AddRange(new ToolStripItem[]
                                          { mnuCmpWindowOrbitsNew, mnuCmpWindowOrbitsSeparator });
            mnuCmpWindowOrbits.Name = "mnuCmpWindowOrbits";
            mnuCmpWindowOrbits.Size = new Size(188, 22);
            mnuCmpWindowOrbits.Text = "Сравнение &орбит";

            // mnuCmpWindowOrbitsNew
            mnuCmpWindowOrbitsNew.Name = "mnuCmpWindowOrbitsNew";
            mnuCmpWindowOrbitsNew.ShortcutKeys = Keys.O | Keys.Shift | Keys.Control;
            mnuCmpWindowOrbitsNew.Size = new Size(214, 22);
            mnuCmpWindowOrbitsNew.Text = "Новое окно";

            // mnuCmpWindowTrends
            mnuCmpWindowTrends.DropDownItems.AddRange(new ToolStripItem[]
                                          { mnuCmpWindowTrendsNew, mnuCmpWindowTrendsSeparator });
            mnuCmpWindowTrends.Name = "mnuCmpWindowTrends";
            mnuCmpWindowTrends.Size = new Size(188, 22);
            mnuCmpWindowTrends.Text = "Сравнение &трендов";

            // mnuCmpWindowTrendsNew
            mnuCmpWindowTrendsNew.Name = "mnuCmpWindowTrendsNew";
            mnuCmpWindowTrendsNew.ShortcutKeys = Keys.T | Keys.Shift | Keys.Control;
            mnuCmpWindowTrendsNew.Size = new Size(212, 22);
            mnuCmpWindowTrendsNew.Text = "Новое окно";

            // mnuCmpWindowSignalsSeparator
            mnuCmpWindowSignalsSeparator.Name = "mnuCmpWindowSignalsSeparator";
            mnuCmpWindowSignalsSeparator.Size = new Size(208, 6);

            // mnuCmpWindowOrbitsSeparator
            mnuCmpWindowOrbitsSeparator.Name = "mnuCmpWindowOrbitsSeparator";
            mnuCmpWindowOrbitsSeparator.Size = new Size(211, 6);

            // mnuCmpWindowTrendsSeparator
            mnuCmpWindowTrendsSeparator.Name = "mnuCmpWindowTrendsSeparator";
            mnuCmpWindowTrendsSeparator.Size = new Size(209, 6);

            #endregion ћеню Comp Windows

            #region меню Help

            // mnuHelp
            mnuHelp.DropDownItems.AddRange(new ToolStripItem[]
                                               {mnuHelpManual, mnuHelpAbout});
            mnuHelp.Name = "mnuHelp";
            mnuHelp.Size = new Size(65, 20);
            mnuHelp.Text = "&Справка";

            // mnuHelpManual
            mnuHelpManual.Name = "mnuHelpManual";
            mnuHelpManual.ShortcutKeys = Keys.F1;
            mnuHelpManual.Size = new Size(162, 22);
            mnuHelpManual.Text = "&Руководство";

            // mnuHelpAbout
            mnuHelpAbout.Name = "mnuHelpAbout";
            mnuHelpAbout.Size = new Size(162, 22);
            mnuHelpAbout.Text = "&О программе...";

            #endregion меню Help
            #endregion локализуемый и значимый только дл€  компил€ции код

            // 
            // barMainStatusbar
            // 
            this.barMainStatusbar.Items.AddRange(new ToolStripItem[] {
            this.lblCurrentMode,
            this.lblCurrentDataBase,
            this.lblCurrentUser,
            this.lblCurrentEventlog,
            this.lblCurrentObject});
            this.barMainStatusbar.Location = new System.Drawing.Point(0, 633);
            this.barMainStatusbar.Name = "barMainStatusbar";
            this.barMainStatusbar.Size = new System.Drawing.Size(934, 24);
            this.barMainStatusbar.TabIndex = 5;
            this.barMainStatusbar.Text = "barMainStatusbar";

            // 
            // lblCurrentMode
            // 
            this.lblCurrentMode.AutoSize = false;
            this.lblCurrentMode.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((System.Windows.Forms.ToolStripStatusLabelBorderSides.Right)));
            this.lblCurrentMode.DoubleClickEnabled = true;
            this.lblCurrentMode.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblCurrentMode.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.lblCurrentMode.Name = "lblCurrentMode";
            this.lblCurrentMode.Size = new System.Drawing.Size(140, 19);
            this.lblCurrentMode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // 
            // lblCurrentDataBase
            // 
            this.lblCurrentDataBase.AutoSize = false;
            this.lblCurrentDataBase.AutoToolTip = true;
            this.lblCurrentDataBase.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((System.Windows.Forms.ToolStripStatusLabelBorderSides.Right)));
            this.lblCurrentDataBase.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.lblCurrentDataBase.Margin = new System.Windows.Forms.Padding(0, 3, 2, 2);
            this.lblCurrentDataBase.Name = "lblCurrentDataBase";
            this.lblCurrentDataBase.Size = new System.Drawing.Size(200, 19);
            this.lblCurrentDataBase.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblCurrentDataBase.MouseHover += new System.EventHandler(this.lblCurrentDataBase_MouseHover);
            this.lblCurrentDataBase.MouseLeave += new System.EventHandler(this.lblCurrentDataBase_MouseLeave);


            // 
            // lblCurrentEventlog
            // 
            this.lblCurrentEventlog.AutoSize = false;
            this.lblCurrentEventlog.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right)));
            this.lblCurrentEventlog.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.lblCurrentEventlog.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.lblCurrentEventlog.Name = "lblCurrentEventlog";
            this.lblCurrentEventlog.Size = new System.Drawing.Size(26, 19);
            this.lblCurrentEventlog.MouseHover += new System.EventHandler(this.lblCurrentEventlog_MouseHover);
            this.lblCurrentEventlog.MouseLeave += new System.EventHandler(this.lblCurrentEventlog_MouseLeave);
            this.lblCurrentEventlog.Click += new System.EventHandler(this.lblCurrentEventlogClickEventHandler);

            // 
            // lblCurrentObject
            // 
            this.lblCurrentObject.Name = "lblCurrentObject";
            this.lblCurrentObject.Size = new System.Drawing.Size(551, 19);
            this.lblCurrentObject.Spring = true;
            this.lblCurrentObject.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // 
            // lblCurrentUser
            // 
            this.lblCurrentUser.Name = "lblCurrentUser";
            this.lblCurrentUser.Size = new System.Drawing.Size(0, 19);

            // 
            // tbrMainToolbar
            // 
            this.tbrMainToolbar.BackColor = System.Drawing.SystemColors.Control;
            this.tbrMainToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tbrMainToolbar.Items.AddRange(new ToolStripItem[] {
            this.tbbMainTreeHide,
            this.tbbMainTreeShow,
            this.tbbMainTreeBack,
            this.tbbMainTreeForward,
            this.tbbMainTreeUp,
            this.tbbMainViewLog});
            this.tbrMainToolbar.Location = new System.Drawing.Point(0, 24);
            this.tbrMainToolbar.Name = "tbrMainToolbar";
            this.tbrMainToolbar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tbrMainToolbar.ShowItemToolTips = false;
            this.tbrMainToolbar.Size = new System.Drawing.Size(934, 38);
            this.tbrMainToolbar.Stretch = true;
            this.tbrMainToolbar.TabIndex = 6;

            this.tbbMainTreeHide.Image = ((System.Drawing.Image)(resources.GetObject("tbbMainTreeHide.Image")));
            this.tbbMainTreeHide.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.tbbMainTreeHide.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbbMainTreeHide.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbbMainTreeHide.Name = "tbbMainTreeHide";
            this.tbbMainTreeHide.Size = new System.Drawing.Size(52, 35);
            this.tbbMainTreeHide.Text = "Скрыть";
            this.tbbMainTreeHide.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // tbbMainTreeShow
            // 
            this.tbbMainTreeShow.Image = ((System.Drawing.Image)(resources.GetObject("tbbMainTreeShow.Image")));
            this.tbbMainTreeShow.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.tbbMainTreeShow.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbbMainTreeShow.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbbMainTreeShow.Name = "tbbMainTreeShow";
            this.tbbMainTreeShow.Size = new System.Drawing.Size(61, 35);
            this.tbbMainTreeShow.Text = "Показать";
            this.tbbMainTreeShow.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // tbbMainTreeBack
            // 
            this.tbbMainTreeBack.Image = ((System.Drawing.Image)(resources.GetObject("tbbMainTreeBack.Image")));
            this.tbbMainTreeBack.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.tbbMainTreeBack.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbbMainTreeBack.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbbMainTreeBack.Name = "tbbMainTreeBack";
            this.tbbMainTreeBack.Size = new System.Drawing.Size(43, 35);
            this.tbbMainTreeBack.Text = "Назад";
            this.tbbMainTreeBack.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tbbMainTreeBack.ToolTipText = "Назад";
            // 
            // tbbMainTreeForward
            // 
            this.tbbMainTreeForward.Image = ((System.Drawing.Image)(resources.GetObject("tbbMainTreeForward.Image")));
            this.tbbMainTreeForward.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.tbbMainTreeForward.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbbMainTreeForward.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbbMainTreeForward.Name = "tbbMainTreeForward";
            this.tbbMainTreeForward.Size = new System.Drawing.Size(50, 35);
            this.tbbMainTreeForward.Text = "Вперёд";
            this.tbbMainTreeForward.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // tbbMainTreeUp
            // 
            this.tbbMainTreeUp.Image = ((System.Drawing.Image)(resources.GetObject("tbbMainTreeUp.Image")));
            this.tbbMainTreeUp.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.tbbMainTreeUp.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbbMainTreeUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbbMainTreeUp.Name = "tbbMainTreeUp";
            this.tbbMainTreeUp.Size = new System.Drawing.Size(42, 35);
            this.tbbMainTreeUp.Text = "Вверх";
            this.tbbMainTreeUp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // tbbMainViewLog
            // 
            this.tbbMainViewLog.Image = ((System.Drawing.Image)(resources.GetObject("tbbMainViewLog.Image")));
            this.tbbMainViewLog.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.tbbMainViewLog.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbbMainViewLog.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbbMainViewLog.Name = "tbbMainViewLog";
            this.tbbMainViewLog.Size = new System.Drawing.Size(55, 35);
            this.tbbMainViewLog.Text = "Журнал";
            this.tbbMainViewLog.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            #region м.б.локализуемый код

            this.mnuEditCreateMV03M.Name = "mnuEditCreateMV03M";
            this.mnuEditCreateMV03M.Size = new System.Drawing.Size(221, 22);
            this.mnuEditCreateMV03M.Text = "Прибор МВ-03М";

            #endregion
            #region мен€ть ћ€√ќ

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(934, 657);

            // Controls
            Controls.Add(panModeWindow);
            Controls.Add(tbrMainToolbar);
            Controls.Add(barMainStatusbar);
            Controls.Add(mnuMainMenu);

            // Bindings
            DataBindings.Add(new Binding("WindowState", Properties.Settings.Default,
                                         "MainForm_WindowState", true, DataSourceUpdateMode.OnPropertyChanged));

            // Curent controls icon and dimension
            Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
            MainMenuStrip = mnuMainMenu;
            MinimumSize = new Size(802, 599);
            Name = "MainForm";
            Text = "Вибродизайнер-Эксперт";
            WindowState = global::
                          Zenledor.VDE.Properties.Settings.Default.
                          MainForm_WindowState;

             // Add Handlers
            Load += MainFormLoadEventHandler;
            FormClosing += MainFormFormClosingEventHandler;
            mnuMainMenu.ResumeLayout(false);
            mnuMainMenu.PerformLayout();
            barMainStatusbar.ResumeLayout(false);
            barMainStatusbar.PerformLayout();
            tbrMainToolbar.ResumeLayout(false);
            tbrMainToolbar.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

            #endregion мен€ть ћ€√ќ
            // 
            // panModeWindow
            // 
            this.panModeWindow.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.panModeWindow.Dock = DockStyle.Fill;
            this.panModeWindow.Location = new System.Drawing.Point(0, 62);
            this.panModeWindow.Name = "panModeWindow";
            this.panModeWindow.Size = new System.Drawing.Size(934, 571);
            this.panModeWindow.TabIndex = 7;
        }

        #endregion
    }
}
