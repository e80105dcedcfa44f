/*
 * Builds the main window's command table and handles mode switching, database open and close, the
 * view and help menus, and errors reported from the data layer. InitializeCmdController makes one
 * Command per leaf menu item and binds it to that item. Each command starts with default handlers
 * that hide and disable it; the commands the form serves then get their own handlers through
 * ReplaceHandlers. Switching mode disposes the current ModeWindow and docks a new one, created by
 * class name, in panModeWindow, and the database is closed or reopened to suit the new mode.
 * Static members reach the single form instance through m_TheForm, so they work only after the
 * constructor has run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Zenledor.AstdGUITools;
using Zenledor.DomainObjects;
using Zenledor.VDEAppControllers;
using Zenledor.VDECommon;
using Zenledor.VDECommonGUI;
using Zenledor.VDECompare;

namespace Zenledor.VDE
{
    partial class MainForm
    {
        /// <summary>
        /// Tag of the active mode command: "ModeConfiguration", "ModeAnalysis", "ModeRealtime" or
        /// "ModeManageDB". Update handlers compare against these exact strings, and ChangeMode sets
        /// it only after the new mode window is created.
        /// </summary>
        private string m_strCurrentMode;
        /// <summary>
        /// Mode control docked in panModeWindow. It is null until the first mode switch and is
        /// disposed and replaced, not reused, on every switch.
        /// </summary>
        private ModeWindow m_uscModeWindow;
        /// <summary>
        /// Created in ConnectToServer. Its current server, database and user names drive
        /// IsDBOpened, the status bar texts and most update handlers.
        /// </summary>
        private DBController m_dbController;
        /// <summary>
        /// Unit system passed to the create-database dialog. It comes from settings at start-up and
        /// is changed by the units dialog.
        /// </summary>
        private CalcNotations m_DefaultDBCalcNotation;
        private FormWindowState m_CurrentWindowState;
        /// <summary>
        /// Rights string from the server connection data, or null if the server returned none. The
        /// mode update handlers search it for the letters "E" and "M".
        /// </summary>
        private string m_userRights;
        private string m_userGroupName;
        /// <summary>
        /// Records whether a database was open when the form last left a ModeWindow1DB. ChangeMode
        /// uses it to reopen the previous database when it enters such a mode again.
        /// </summary>
        private bool m_WasDBOpened;
        /// <summary>
        /// Single instance. The constructor throws if it is already set, and static members
        /// dereference it without checking for null.
        /// </summary>
        private static MainForm m_TheForm;
        /// <summary>
        /// Object shared through the static CopyPasteObject property, so it survives mode-window
        /// replacement.
        /// </summary>
        private static object m_CopyPasteObject;
        /// <summary>
        /// Created with the form so the constructor can show it before InitializeComponent. The
        /// Load handler recreates it if it was disposed, and TreatVDException closes it.
        /// </summary>
        private SplashScreenForm m_frmSplash = new SplashScreenForm();

        public CmdController CmdController { get { return m_CmdController; } }

        #region File menu handlers

        /// <summary>
        /// Walks a menu recursively. Each leaf ToolStripMenuItem gets a command with default
        /// handlers and is bound to it. Items with submenus get no command here, only their
        /// children do, and separators are skipped because they are not ToolStripMenuItem.
        /// </summary>
        private void CreateCommandForMenuItems(ToolStripMenuItem aMenu)
        {
            foreach (ToolStripItem item in aMenu.DropDownItems)
            {
                if (item is ToolStripMenuItem)
                {
                    var menuItem = item as ToolStripMenuItem;
                    if (!menuItem.HasDropDownItems)
                    {
                        // Drops the three-character prefix, e.g. "mnuFileOpenDB" becomes command
                        // "FileOpenDB", so menu item names must keep that prefix for the indexer
                        // lookups below to work.
                        var commandName = menuItem.Name.Substring(3);
                        m_CmdController.Commands.Add(new Command(commandName,
                                                                 DefaultCmdExecuteHandler, DefaultCmdUpdateHandler));
                        m_CmdController.Commands[commandName].CommandInstances.Add(menuItem);
                    } else
                    {
                        CreateCommandForMenuItems(menuItem);
                    }
                }
            }
        }
        /// <summary>
        /// Must run after InitializeComponent, because it reads the menus, and before
        /// ApplyApplicationSettings, which executes the saved mode command. Renaming a menu item
        /// changes its command name and breaks the cmds["..."] lookups below.
        /// </summary>
        private void InitializeCmdController()
        {
            m_CmdController = new CmdController();
            CmdController.CommandsList cmds = m_CmdController.Commands;

            foreach (ToolStripMenuItem menuItem in mnuMainMenu.Items)
            {
                CreateCommandForMenuItems(menuItem);
            }

            // The toolbar log button joins the FileEventLog command, so it is enabled and executed
            // exactly like the menu item.
            cmds["FileEventLog"].CommandInstances.Add(tbbMainViewLog);
            // Toolbar tree buttons get commands with the default handlers, which keep them hidden
            // and disabled until ReplaceHandlers is called for these names.
            cmds.Add(new Command("TreeHide", DefaultCmdExecuteHandler, DefaultCmdUpdateHandler));
            cmds["TreeHide"].CommandInstances.Add(tbbMainTreeHide);
            cmds.Add(new Command("TreeShow", DefaultCmdExecuteHandler, DefaultCmdUpdateHandler));
            cmds["TreeShow"].CommandInstances.Add(tbbMainTreeShow);
            cmds.Add(new Command("TreeBack", DefaultCmdExecuteHandler, DefaultCmdUpdateHandler));
            cmds["TreeBack"].CommandInstances.Add(tbbMainTreeBack);
            cmds.Add(new Command("TreeForward", DefaultCmdExecuteHandler, DefaultCmdUpdateHandler));
            cmds["TreeForward"].CommandInstances.Add(tbbMainTreeForward);
            cmds.Add(new Command("TreeUp", DefaultCmdExecuteHandler, DefaultCmdUpdateHandler));
            cmds["TreeUp"].CommandInstances.Add(tbbMainTreeUp);

            cmds["FileShortcutDB"].ReplaceHandlers(FileShortcutDB_CmdExecuteHandler,
                                                   FileShortcutDB_CmdUpdateHandler);
            cmds["FileCreateDB"].ReplaceHandlers(FileCreateDB_CmdExecuteHandler,
                                                 FileCreateDB_CmdUpdateHandler);
            cmds["FileOpenDB"].ReplaceHandlers(FileOpenDB_CmdExecuteHandler,
                                               FileOpenDB_CmdUpdateHandler);
            cmds["FileEventLog"].ReplaceHandlers(FileEventLog_CmdExecuteHandler,
                                                 FileEventLog_CmdUpdateHandler);
            cmds["FileExit"].ReplaceHandlers(FileExit_CmdExecuteHandler,
                                             FileExit_CmdUpdateHandler);

            // Command for the Create submenu itself. Its name keeps the "mnu" prefix because the
            // recursion gave submenus no command. It is shown and enabled as soon as one child is
            // both Available and Enabled.
            cmds.Add(new Command("mnuEditCreate", DefaultCmdExecuteHandler, delegate(Command cmd)
            {
                foreach (ToolStripItem item in mnuEditCreate.DropDownItems)
                {
                    if (item.Available && item.Enabled)
                    {
                        cmd.Visible = true;
                        cmd.Enabled = true;
                        return;
                    }
                }
                // With no usable child, the submenu stays disabled but remains visible in
                // configuration mode only.
                cmd.Enabled = false;
                cmd.Visible = m_strCurrentMode == "ModeConfiguration";
            }));
            cmds["mnuEditCreate"].CommandInstances.Add(mnuEditCreate);

            // The ViewToolbarTextLeft command is served by the OnRight handlers, which show the
            // text after the image.
            cmds["ViewToolbarShow"].ReplaceHandlers(ViewToolbarShow_CmdExecuteHandler,
                                                    ViewToolbarShow_CmdUpdateHandler);
            cmds["ViewToolbarTextLeft"].ReplaceHandlers(ViewToolbarTextOnRight_CmdExecuteHandler,
                                                        ViewToolbarTextOnRight_CmdUpdateHandler);
            cmds["ViewToolbarTextUnder"].ReplaceHandlers(ViewToolbarTextUnder_CmdExecuteHandler,
                                                         ViewToolbarTextUnder_CmdUpdateHandler);
            cmds["ViewToolbarTextHide"].ReplaceHandlers(ViewToolbarTextHide_CmdExecuteHandler,
                                                        ViewToolbarTextHide_CmdUpdateHandler);
            cmds["ViewToolbarIconSmall"].ReplaceHandlers(ViewToolbarIconSmall_CmdExecuteHandler,
                                                         ViewToolbarIconSmall_CmdUpdateHandler);
            cmds["ViewToolbarIconLarge"].ReplaceHandlers(ViewToolbarIconLarge_CmdExecuteHandler,
                                                         ViewToolbarIconLarge_CmdUpdateHandler);
            cmds["ViewStatusbar"].ReplaceHandlers(ViewStatusbar_CmdExecuteHandler,
                                                  ViewStatusbar_CmdUpdateHandler);

            // All four mode commands share one execute handler, which branches on cmd.Tag. Each
            // has its own update handler that decides whether it is enabled.
            cmds["ModeConfiguration"].ReplaceHandlers(ChangeMode_CmdExecuteHandler,
                                                      ChangeModeToConfig_CmdUpdateHandler);
            cmds["ModeAnalysis"].ReplaceHandlers(ChangeMode_CmdExecuteHandler,
                                                 ChangeModeToAnalysis_CmdUpdateHandler);
            cmds["ModeRealtime"].ReplaceHandlers(ChangeMode_CmdExecuteHandler,
                                                 ChangeModeToRealtime_CmdUpdateHandler);
            cmds["ModeManageDB"].ReplaceHandlers(ChangeMode_CmdExecuteHandler,
                                                 ChangeModeToManageDB_CmdUpdateHandler);
            
            cmds["SettingsLayout"].ReplaceHandlers(SettingsLayout_CmdExecuteHandler,
                                                   SettingsLayout_CmdUpdateHandler);
            cmds["SettingsUnits"].ReplaceHandlers(SettingsUnits_CmdExecuteHandler,
                                                  SettingsUnits_CmdUpdateHandler);

            // Commands bound to the top-level Settings, Edit and Window menus let the update
            // handlers hide a whole menu per mode.
            cmds.Add(new Command("Settings", DefaultCmdExecuteHandler, DefaultCmdUpdateHandler));
            cmds["Settings"].CommandInstances.Add(mnuSettings);
            cmds["Settings"].ReplaceHandlers(SettingsMenu_CmdExecuteHandler, SettingsMenu_CmdUpdateHandler);
            
            cmds.Add(new Command("Edit", DefaultCmdExecuteHandler, DefaultCmdUpdateHandler));
            cmds["Edit"].CommandInstances.Add(mnuEdit);
            cmds["Edit"].ReplaceHandlers(EditMenu_CmdExecuteHandler, EditMenu_CmdUpdateHandler);

            cmds.Add(new Command("CmpWindows", DefaultCmdExecuteHandler, CmpWindow_CmdUpdateHandler));
            cmds["CmpWindows"].CommandInstances.Add(mnuCmpWindow);
            cmds["CmpWindowSignalsNew"].ReplaceHandlers(CmpWindowSignalsNew_CmdExecuteHandler,
                                                        CmpWindowSignalsNew_CmdUpdateHandler);
            cmds["CmpWindowOrbitsNew"].ReplaceHandlers(CmpWindowOrbitsNew_CmdExecuteHandler,
                                                       CmpWindowOrbitsNew_CmdUpdateHandler);
            cmds["CmpWindowTrendsNew"].ReplaceHandlers(CmpWindowTrendsNew_CmdExecuteHandler,
                                                       CmpWindowTrendsNew_CmdUpdateHandler);

            cmds["HelpManual"].ReplaceHandlers(HelpManual_CmdExecuteHandler,
                                               HelpManual_CmdUpdateHandler);
            cmds["HelpAbout"].ReplaceHandlers(HelpAbout_CmdExecuteHandler,
                                              HelpAbout_CmdUpdateHandler);
        }

        /// <summary>
        /// No-op so commands without a replaced handler do nothing when clicked.
        /// </summary>
        private void DefaultCmdExecuteHandler(Command cmd)
        { 
        }

        /// <summary>
        /// Hides, disables and unchecks. Any command whose handlers are never replaced therefore
        /// never appears.
        /// </summary>
        private void DefaultCmdUpdateHandler(Command cmd)
        {
            cmd.Enabled = false;
            cmd.Checked = false;
            cmd.Visible = false;
        }

        #region File menu handlers

        /// <summary>
        /// Returns false only if a comparison window or the mode window refuses to close. A
        /// VDException during closing is reported and the method still returns true. It needs
        /// m_uscModeWindow to be set.
        /// </summary>
        bool TryCloseCurrentDatabase()
        {
            try
            {
                if (!CompWindows.TryCloseAll())
                    return false;
                if (!m_uscModeWindow.TryFinalizeData())
                    return false;
                m_dbController.CloseCurDatabase();
            }
            catch (Zenledor.VDEFacade.VDException exc)
            {
                TreatVDException(exc);
            }
            UpdateCurrentDataBaseText();
            return true;
        }

        /// <summary>
        /// Closes the current database first, and stops if that is refused. A successful dialog
        /// loads the new database into the mode window, and a load failure closes it again.
        /// </summary>
        private void FileCreateDB_CmdExecuteHandler(Command cmd)
        {
            if (!TryCloseCurrentDatabase())
                return;

            bool bLoadOk = OpenCreateDBForm.ShowCreateDBDialog(m_dbController, m_DefaultDBCalcNotation);
            // Repaints after the modal dialog before the possibly long data load.
            Refresh();

            if (bLoadOk)
            {
                UpdateCurrentDataBaseText();
                try
                {
                    m_uscModeWindow.InitializeData();
                }
                catch (Zenledor.VDEFacade.VDException exc)
                {
                    TreatVDException(exc);
                    TryCloseCurrentDatabase();
                    UpdateCurrentDataBaseText();
                }
            }
            else
            {
                // After a cancelled or failed dialog the name is cleared, so IsDBOpened is false
                // and the status bar shows no database.
                m_dbController.strCurDatabaseName = "";
                UpdateCurrentDataBaseText();
            }
        }

        /// <summary>
        /// Creating a database is offered only in configuration mode.
        /// </summary>
        private void FileCreateDB_CmdUpdateHandler(Command cmd)
        {
            cmd.Visible = m_strCurrentMode == "ModeConfiguration";
            cmd.Enabled = m_strCurrentMode == "ModeConfiguration";
        }

        /// <summary>
        /// Same close, dialog and load sequence as creating a database. On a load exception the
        /// mode data is finalized and the database closed, so the form does not keep a half-loaded
        /// database.
        /// </summary>
        private void FileOpenDB_CmdExecuteHandler(Command cmd)
        {
            if (!TryCloseCurrentDatabase())
                return;

            if (OpenCreateDBForm.ShowOpenDBDialog(m_dbController))
            {
                UpdateCurrentDataBaseText();
                Refresh();

                try
                {
                    m_uscModeWindow.InitializeData();
                }
                catch (Zenledor.VDEFacade.VDException exc)
                {
                    TreatVDException(exc);
                    m_uscModeWindow.TryFinalizeData();
                    TryCloseCurrentDatabase();
                }
            }
            else
            {
                UpdateCurrentDataBaseText();
            }
        }

        /// <summary>
        /// Opening is offered in every mode except database management.
        /// </summary>
        private void FileOpenDB_CmdUpdateHandler(Command cmd)
        {
            cmd.Visible = m_strCurrentMode != "ModeManageDB";
            cmd.Enabled = m_strCurrentMode != "ModeManageDB";
        }

        private void FileShortcutDB_CmdExecuteHandler(Command cmd)
        {
        }

        private void FileShortcutDB_CmdUpdateHandler(Command cmd)
        {
            // Visible is forced to false below, so this item never shows, whatever Enabled is.
            cmd.Enabled = IsDBOpened && m_dbController.IsConnectedToLocalServer();
            cmd.Visible = false;
        }

        private void FileEventLog_CmdExecuteHandler(Command cmd)
        {
            ShowEventLog();
        }

        private void FileEventLog_CmdUpdateHandler(Command cmd)
        {
            // Enabled whenever a server name is known, even with no database open.
            cmd.Enabled = !string.IsNullOrEmpty(m_dbController.strCurDatabaseServer);
        }

        private void FileExit_CmdExecuteHandler(Command cmd)
        {
            // Close raises FormClosing, whose handler may still cancel if windows refuse to close.
            Close();
        }

        private void FileExit_CmdUpdateHandler(Command cmd)
        {
            cmd.Enabled = true;
        }
        #endregion

        #region View windows menu handlers

        private void ViewToolbarShow_CmdExecuteHandler(Command cmd)
        {
            tbrMainToolbar.Visible = !tbrMainToolbar.Visible;
        }

        private void ViewToolbarShow_CmdUpdateHandler(Command cmd)
        {
            cmd.Enabled = true;
            cmd.Checked = tbrMainToolbar.Visible;
        }

        private void ViewToolbarTextOnRight_CmdExecuteHandler(Command cmd)
        {
            // Changing ToolBarSettings raises CurrentChanged, which reaches UpdateToolBarLook, so
            // the main toolbar and the mode window's toolbar both restyle.
            ToolBarSettings.UpdateCurrentTextShowing(ToolBarTools.TextShowing.OnRight);
        }

        private void ViewToolbarTextOnRight_CmdUpdateHandler(Command cmd)
        {
            cmd.Enabled = tbrMainToolbar.Visible;
            // The log button stands for the whole toolbar when the current text placement is read
            // back. ImageBeforeText means the text is drawn after the icon.
            cmd.Checked = tbbMainViewLog.DisplayStyle == ToolStripItemDisplayStyle.ImageAndText
                       && tbbMainViewLog.TextImageRelation == TextImageRelation.ImageBeforeText;
        }

        private void ViewToolbarTextUnder_CmdExecuteHandler(Command cmd)
        {
            ToolBarSettings.UpdateCurrentTextShowing(ToolBarTools.TextShowing.UnderIcon);
        }

        private void ViewToolbarTextUnder_CmdUpdateHandler(Command cmd)
        {
            cmd.Enabled = tbrMainToolbar.Visible;
            cmd.Checked = tbbMainViewLog.DisplayStyle == ToolStripItemDisplayStyle.ImageAndText
                       && tbbMainViewLog.TextImageRelation == TextImageRelation.ImageAboveText;
        }

        private void ViewToolbarTextHide_CmdExecuteHandler(Command cmd)
        {
            ToolBarSettings.UpdateCurrentTextShowing(ToolBarTools.TextShowing.Hide);
        }

        private void ViewToolbarTextHide_CmdUpdateHandler(Command cmd)
        {
            cmd.Enabled = tbrMainToolbar.Visible;
            // Image-only display means text is hidden.
            cmd.Checked = tbbMainViewLog.DisplayStyle == ToolStripItemDisplayStyle.Image;
        }

        private void ViewToolbarIconSmall_CmdExecuteHandler(Command cmd)
        {
            // True selects small icons and false selects large ones, as the next handler shows.
            ToolBarSettings.UpdateCurrentIconSize(true);
        }

        private void ViewToolbarIconSmall_CmdUpdateHandler(Command cmd)
        {
            cmd.Enabled = tbrMainToolbar.Visible;
            // Checked by comparing ImageList references, because the toolbar swaps between the
            // 16x16 and 24x24 lists.
            cmd.Checked = tbrMainToolbar.ImageList == imgMainToolbar16x16;
        }

        private void ViewToolbarIconLarge_CmdExecuteHandler(Command cmd)
        {
            ToolBarSettings.UpdateCurrentIconSize(false);
        }

        private void ViewToolbarIconLarge_CmdUpdateHandler(Command cmd)
        {
            cmd.Enabled = tbrMainToolbar.Visible;
            cmd.Checked = tbrMainToolbar.ImageList == imgMainToolbar24x24;
        }

        private void ViewStatusbar_CmdExecuteHandler(Command cmd)
        {
            barMainStatusbar.Visible = !barMainStatusbar.Visible;
        }

        private void ViewStatusbar_CmdUpdateHandler(Command cmd)
        {
            cmd.Enabled = true;
            cmd.Checked = barMainStatusbar.Visible;
        }

        #endregion

        // handler for Command: ChangeMode
        private void ChangeMode_CmdExecuteHandler(Command cmd)
        {
            // Selecting the already active mode does nothing. ApplyApplicationSettings clears
            // Checked before Execute to force the first switch at start-up.
            if (cmd.Checked)
                return;

            // The cursor is reset by ApplicationOnIdle once the message queue is empty again.
            UseWaitCursorForLongOperation();

            string strNewModeClass;
            bool isModeWithOpenedDB = false;
            // Maps the tag to a class name. Only analysis and realtime are modes that work with an
            // open database.
            switch (cmd.Tag)
            {
                case "ModeConfiguration" :
                    strNewModeClass = "Zenledor.VDE.ModeWindowConfig";
                    break;
                case "ModeAnalysis" :
                    strNewModeClass = "Zenledor.VDE.ModeWindowAnalysis";
                    isModeWithOpenedDB = true;
                    break;
                case "ModeRealtime" :
                    strNewModeClass = "Zenledor.VDE.ModeWindowRealtime";
                    isModeWithOpenedDB = true;
                    break;
                case "ModeManageDB" :
                    strNewModeClass = "Zenledor.VDE.ModeWindowManageDB";
                    break;
                default :
                    System.Windows.Forms.MessageBox.Show("CriticalError",
                        string.Format("Switching into unknown mode ('{0}')!", cmd.Tag));
                    return;
            }

            // Going to configuration or management closes every comparison window. Going from
            // analysis to a database mode closes only trend comparison windows, which are
            // unavailable in realtime.
            if (!isModeWithOpenedDB)
            {
                if (!CompWindows.TryCloseAll())
                    return;
            }
            else if (m_uscModeWindow is ModeWindowAnalysis)
            {
                if (!CompWindows<TrendCompareWindow>.TryCloseAll())
                    return;
            }

            if (m_uscModeWindow != null)
            {
                // The current window may refuse to give up its data, e.g. unsaved edits. The
                // switch then stops with the old mode intact.
                if (!m_uscModeWindow.TryFinalizeData())
                    return;
            }

            // Recorded before any database closing below, so a later return to a single-database
            // mode knows whether to reopen.
            if (m_uscModeWindow is ModeWindow1DB)
            {
                //! Для того чтобы можно было вернуться в оба режима с 1БД
                m_WasDBOpened = IsDBOpened;
            }

            if (IsDBOpened)
            {
                // Configuration and management modes work without an open database, so it is
                // closed when entering them.
                if ((cmd.Tag == "ModeConfiguration") || (cmd.Tag == "ModeManageDB"))
                {
                    m_dbController.CloseCurDatabase();
                    UpdateCurrentDataBaseText();
                }
            }

            // Teardown order: finalize, unbind the merged toolbar while the control still exists,
            // remove it from the panel, dispose it, then return focus to the form.
            if (m_uscModeWindow != null)
            {
                if (!m_uscModeWindow.TryFinalize())
                    return;

                if (m_uscModeWindow.MainToolbar != null)
                {
                    UnbindToolStrip(m_uscModeWindow.MainToolbar);
                }

                m_uscModeWindow.Hide();
                panModeWindow.Controls.Remove(m_uscModeWindow);
                m_uscModeWindow.Dispose();
                m_uscModeWindow = null;
                Focus();
            }

            // Clears all four so only the new mode's command ends up checked.
            m_CmdController.Commands["ModeConfiguration"].Checked = false;
            m_CmdController.Commands["ModeAnalysis"].Checked = false;
            m_CmdController.Commands["ModeRealtime"].Checked = false;
            m_CmdController.Commands["ModeManageDB"].Checked = false;
            lblCurrentMode.Text = null;
            lblCurrentMode.Image = null;

            // Type.GetType without an assembly name searches this assembly, so the strings above
            // must match mode window class names here.
            Type newModeType = Type.GetType(strNewModeClass);
            m_uscModeWindow = Activator.CreateInstance(newModeType) as ModeWindow;
            m_uscModeWindow.Dock = DockStyle.Fill;
            panModeWindow.Controls.Add(m_uscModeWindow);
            m_uscModeWindow.InitializeGUI(this);

            if (m_uscModeWindow.MainToolbar != null)
            {
                BindToolStrip(m_uscModeWindow.MainToolbar);
            }

            lblCurrentMode.Text = m_uscModeWindow.ModeName;
            // The first image of the mode's 16x16 list serves as the status bar mode icon, so each
            // mode window needs at least one image.
            lblCurrentMode.Image = m_uscModeWindow.Images16x16.Images[0];
            cmd.Checked = true;
            m_strCurrentMode = cmd.Tag;

            // Example: analysis with database X open, then configuration, which closes X and sets
            // the flag, then analysis again. X is reopened here through TryOpenPrevDatabase.
            if (m_WasDBOpened && !IsDBOpened && m_uscModeWindow is ModeWindow1DB)
            {
                m_dbController.TryOpenPrevDatabase();
                UpdateCurrentDataBaseText();
            }

            // On a load failure the new mode stays active but without a database.
            try
            {
                Refresh();
                m_uscModeWindow.InitializeData();
            }
            catch (Zenledor.VDEFacade.VDException exc)
            {
                TreatVDException(exc);
                m_uscModeWindow.TryFinalizeData();
                TryCloseCurrentDatabase();
            }
        }

        /// <summary>
        /// Sets the previous database name and the flag, then switches mode, so the reopen step
        /// above opens dbName. It has no effect if cmd is already checked. The flag is kept only if
        /// the current window is not a ModeWindow1DB without a database, since ChangeMode re-reads
        /// it from such a window.
        /// </summary>
        public void OpenDB(Command cmd, string dbName)
        {
            m_WasDBOpened = true;
            m_dbController.strPrevDatabaseName = dbName;
            ChangeMode_CmdExecuteHandler(cmd);
        }

        private void ChangeModeToConfig_CmdUpdateHandler(Command cmd)
        {
            // Example: with a database open and rights "RM" this is false. With no database open
            // it is true regardless of rights.
            bool isEnabled = string.IsNullOrEmpty(m_dbController.strCurDatabaseName) ||
                (m_userRights != null && m_userRights.Contains("E"));
            // Configuration also needs a WorkLevel above zero.
            cmd.Enabled = Program.WorkLevel > 0 && isEnabled;
        }

        private void ChangeModeToAnalysis_CmdUpdateHandler(Command cmd)
        {
            cmd.Enabled = true;
        }

        private void ChangeModeToRealtime_CmdUpdateHandler(Command cmd)
        {
            // Realtime needs WorkLevel 4 or more.
            cmd.Enabled = Program.WorkLevel >= 4;
        }

        private void ChangeModeToManageDB_CmdUpdateHandler(Command cmd)
        {
            // Allowed when no server name is known or the rights contain "M", and also needs
            // WorkLevel above zero.
            bool isEnabled = string.IsNullOrEmpty(m_dbController.strCurDatabaseServer) ||
                (m_userRights != null && m_userRights.Contains("M"));
            cmd.Enabled = Program.WorkLevel > 0 && isEnabled;
        }

        private void SettingsLayout_CmdExecuteHandler(Command cmd)
        {
        }

        private void SettingsLayout_CmdUpdateHandler(Command cmd)
        {
            cmd.Visible = false;
            cmd.Enabled = false;
        }

        private void SettingsUnits_CmdExecuteHandler(Command cmd)
        {
            // Shows whether the current default is metric and acts only on OK with a changed
            // choice.
            SetupUnitSystemDlg dlg = new SetupUnitSystemDlg();
            bool bInitialMetricDbSettings = (m_DefaultDBCalcNotation == CalcNotations.Metric);
            dlg.IsUnitSystemMetric = bInitialMetricDbSettings;
            DialogResult dlgResult = dlg.ShowDialog(this);

            if (dlgResult == DialogResult.OK)
            {
                if (dlg.IsUnitSystemMetric != bInitialMetricDbSettings)
                {
                    MessageBox.Show(this, ResourceLoaderStr.GetString("SetupUnitSystemDlg_ChangedOk"), dlg.Text,
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    // The new default is used by the next database creation. It is written to disk
                    // when SaveApplicationSettings calls Save on closing.
                    Properties.Settings.Default.UserDefaultDBSystemOfUnits =
                        dlg.IsUnitSystemMetric ? (int) CalcNotations.Metric : (int) CalcNotations.Dimensionless;
                    m_DefaultDBCalcNotation =
                        (CalcNotations) Properties.Settings.Default.UserDefaultDBSystemOfUnits;
                }
            }
        }

        private void SettingsUnits_CmdUpdateHandler(Command cmd)
        {
            // Visible only when the interface runs in English, and enabled only in configuration
            // mode.
            cmd.Visible = CommonLocaleInfo.GetVdeRunningLanguage() == CommonLocaleInfo.EnglishCultureID;
            cmd.Enabled = m_strCurrentMode == "ModeConfiguration";
        }

        private void SettingsMenu_CmdExecuteHandler(Command cmd)
        {
        }

        private void SettingsMenu_CmdUpdateHandler(Command cmd)
        {
            // The Settings menu is hidden in realtime mode.
            cmd.Enabled = m_strCurrentMode == "ModeManageDB" || m_strCurrentMode == "ModeAnalysis" ||
                          m_strCurrentMode == "ModeConfiguration";
            cmd.Visible = cmd.Enabled;
        }

        private void EditMenu_CmdExecuteHandler(Command cmd)
        {
        }

        private void EditMenu_CmdUpdateHandler(Command cmd)
        {
            // The whole Edit menu is hidden in realtime mode.
            cmd.Enabled = m_strCurrentMode != "ModeRealtime";
            cmd.Visible = cmd.Enabled;
        }

        private void CmpWindow_CmdUpdateHandler(Command cmd)
        {
            // Example: WorkLevel 2 in analysis with a database open hides the menu. WorkLevel 0 or
            // 3 shows it. Enabled stays true, so Visible alone controls it.
            cmd.Visible = (m_strCurrentMode =="ModeAnalysis" || m_strCurrentMode == "ModeRealtime") &&
                          TheForm.IsDBOpened && (Program.WorkLevel >= 3 || Program.WorkLevel == 0);
            cmd.Enabled = true;
        }

        private void CmpWindowSignalsNew_CmdExecuteHandler(Command cmd)
        {
            // Passes the submenu so the helper can list the open window there.
            CompWindows<SignalCompareWindow>.OpenNewWindow(mnuCmpWindowSignals);
        }

        private void CmpWindowSignalsNew_CmdUpdateHandler(Command cmd)
        {
            cmd.Enabled = mnuCmpWindow.Visible && mnuCmpWindow.Enabled &&
                          CompWindows<SignalCompareWindow>.CanOpenNewOne;
            // The submenu starts with "New window" and a separator. More than two items means at
            // least one open window is listed, and only then is the separator shown.
            mnuCmpWindowSignalsSeparator.Visible = mnuCmpWindowSignals.DropDownItems.Count > 2;
        }

        private void CmpWindowOrbitsNew_CmdExecuteHandler(Command cmd)
        {
            CompWindows<OrbitCompareWindow>.OpenNewWindow(mnuCmpWindowOrbits);
        }

        private void CmpWindowOrbitsNew_CmdUpdateHandler(Command cmd)
        {
            cmd.Enabled = mnuCmpWindow.Visible && mnuCmpWindow.Enabled &&
                          CompWindows<OrbitCompareWindow>.CanOpenNewOne;
            mnuCmpWindowOrbitsSeparator.Visible = mnuCmpWindowOrbits.DropDownItems.Count > 2;
        }

        private void CmpWindowTrendsNew_CmdExecuteHandler(Command cmd)
        {
            CompWindows<TrendCompareWindow>.OpenNewWindow(mnuCmpWindowTrends);
        }

        private void CmpWindowTrendsNew_CmdUpdateHandler(Command cmd)
        {
            // Trend comparison cannot be opened in realtime mode.
            cmd.Enabled = mnuCmpWindow.Visible && mnuCmpWindow.Enabled && m_strCurrentMode != "ModeRealtime" &&
                          CompWindows<TrendCompareWindow>.CanOpenNewOne;
            mnuCmpWindowTrendsSeparator.Visible = mnuCmpWindowTrends.DropDownItems.Count > 2;
        }

        /// <summary>
        /// Reads the SetupType value from a machine-wide registry key. It returns "" when the key
        /// or value is missing, otherwise the localized "About_" resource for that value.
        /// </summary>
        private static string GetSetupType()
        {
            string ret = "";
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Zenledor\VD-Expert\Setup");
            if (key != null)
            {
                ret = (string) key.GetValue("SetupType", "");
                key.Close();
            }
            if (ret != "")
                ret = ResourceLoaderStr.GetString("About_" + ret);
            return ret;
        }

        private static string GetServerVersion()
        {
            Version ver = null;
            try
            {
                if (CurConnectController != null)
                {
                    ver = CurConnectController.GetServerVersion();
                }
            }
            catch
            {
            }

            if (ver != null)
            {
                return string.Format("{0}.{1}.{2:D02}.{3}", ver.Major, ver.Minor, ver.Build, ver.Revision);
            }

            return "";
        }

        private void HelpManual_CmdExecuteHandler(Command cmd)
        {
            Process process = new Process();
            // The manual is looked up in the parent of the executable's folder.
            string programPath = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
            string manualFileName = "VDExpert.UserGuide.ru.pdf";
            // Chooses the guide by installed culture. Any culture not listed keeps the Russian
            // file.
            switch (CommonLocaleInfo.GetVdeInstalledCulture().LCID)
            {
                case CommonLocaleInfo.EnglishCultureID:
                    manualFileName = "VDExpert.UserGuide.en.pdf";
                    break;
                case CommonLocaleInfo.RussianCultureID:
                    manualFileName = "VDExpert.UserGuide.ru.pdf";
                    break;
                case CommonLocaleInfo.ChineseCultureID:
                    manualFileName = "VDExpert.UserGuide.zh-cn.pdf";
                    break;
            }
            process.StartInfo.FileName = Path.Combine(Path.Combine(programPath, ".."), manualFileName);
            // Shell execution opens the PDF in whatever viewer is registered for the file type.
            process.StartInfo.UseShellExecute = true;
            try
            {
                process.Start();
            }
            catch (Exception e)
            {
                MessageBox.Show(this, String.Format(ResourceLoaderStr.GetString("Manual_CannotOpen"), e.Message),
                    ResourceLoaderStr.GetString("ErrorText"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void HelpManual_CmdUpdateHandler(Command cmd)
        {
            cmd.Enabled = true;
        }

        /// <summary>
        /// The first non-empty licence key selects the "has key" version text with WorkLevel and
        /// the overload with the licence user. With no non-empty key, the plain version text is
        /// used.
        /// </summary>
        private void HelpAbout_CmdExecuteHandler(Command cmd)
        {
            InterOp.AstdTools_AboutDlg.CAboutDlgParam aboutDlgParam = new InterOp.AstdTools_AboutDlg.CAboutDlgParam();
            aboutDlgParam.HWNDParent = Handle;
            aboutDlgParam.LCID = CommonLocaleInfo.GetVdeRunningLanguage();
            aboutDlgParam.Caption = ResourceLoaderStr.GetString("About_Caption");
            aboutDlgParam.Header = ResourceLoaderStr.GetString("About_Header");
            aboutDlgParam.ProgName = ResourceLoaderStr.GetString("About_Program") + ' ' + GetSetupType();
            string copyrightYears = ResourceLoaderStr.GetString("About_CopyrightYears");
            aboutDlgParam.Copyright = string.Format(ResourceLoaderStr.GetString("About_Copyright"), copyrightYears);
            string serverVersion = GetServerVersion();
            foreach (var key in Program.LicenseKeys)
            {
                if (!string.IsNullOrEmpty(key))
                {
                    aboutDlgParam.Version = string.Format(ResourceLoaderStr.GetString("About_VersionHasKeyFmt"),
                                                          Application.ProductVersion, Program.WorkLevel);
                    // The server version is appended only when known and different from the client
                    // version.
                    if (serverVersion != "" && serverVersion != Application.ProductVersion)
                    {
                        aboutDlgParam.Version += string.Format(ResourceLoaderStr.GetString("About_ServerVersionFmt"),
                            serverVersion);
                    }
                    InterOp.AstdTools_AboutDlg.ShowAboutDlgEx2(ref aboutDlgParam, Program.LicenseUser);
                    return;
                }
            }
            aboutDlgParam.Version = string.Format(ResourceLoaderStr.GetString("About_VersionNoKeyFmt"),
                                                  Application.ProductVersion);
            if (serverVersion != "" && serverVersion != Application.ProductVersion)
            {
                aboutDlgParam.Version += string.Format(ResourceLoaderStr.GetString("About_ServerVersionFmt"),
                    serverVersion);
            }
            InterOp.AstdTools_AboutDlg.ShowAboutDlgEx2(ref aboutDlgParam);
        }

        private void HelpAbout_CmdUpdateHandler(Command cmd)
        {
            cmd.Enabled = true;
        }

        #endregion

        #region Application.Idle event handler

        /// <summary>
        /// Restores the default cursor once the message queue is idle, ending a wait cursor set by
        /// UseWaitCursorForLongOperation.
        /// </summary>
        static void ApplicationOnIdle(object sender, EventArgs e)
        {
            if (Cursor.Current == Cursors.WaitCursor)
                Cursor.Current = Cursors.Default;
        }
        #endregion

        #region Utility methods

        public static MainForm TheForm
        {
            get { return m_TheForm; }
        }

        /// <summary>
        /// Null before the database controller exists. It dereferences m_TheForm, so the form must
        /// already be constructed.
        /// </summary>
        public static VDEConnectionController CurConnectController
        {
            get
            {
                if (m_TheForm.m_dbController == null)
                    return null;
                return m_TheForm.m_dbController.ConnectionController;
            }
        }

        public static object CopyPasteObject { get { return m_CopyPasteObject;} set { m_CopyPasteObject = value; } }

        public static void UseWaitCursorForLongOperation()
        {
            Cursor.Current = Cursors.WaitCursor;
        }

        /// <summary>
        /// Shows an icon only when connected, with a database open, and when GetEventLogState
        /// reports messages since the user's last viewing. Any message type other than the three
        /// listed clears the icon.
        /// </summary>
        public static void UpdateEventLogIcon()
        {
            Zenledor.VDEFacade.MessageType messageType;
            string newImageName = "";
            if (CurConnectController != null &&
                CurConnectController.IsConnected && !string.IsNullOrEmpty(m_TheForm.m_dbController.strCurDatabaseName) &&
                CurConnectController.GetEventLogState(out messageType, ModeWindow1DB.CurrentDBUserSettings.LastViewEventLog.Data))
            {
                switch (messageType)
                {
                    case Zenledor.VDEFacade.MessageType.INFORMATION: newImageName = "Journal_state_info"; break;
                    case Zenledor.VDEFacade.MessageType.WARNING: newImageName = "Journal_state_warn"; break;
                    case Zenledor.VDEFacade.MessageType.ERROR: newImageName = "Journal_state_error"; break;
                }
            }
            if (newImageName != "")
                m_TheForm.lblCurrentEventlog.Image = ResourceLoaderGra.GetBitmap(newImageName);
            else
                m_TheForm.lblCurrentEventlog.Image = null;
        }

        /// <summary>
        /// Delegate used to marshal TreatVDException onto the form's UI thread.
        /// </summary>
        delegate void TreatVDExceptionDelegate(Zenledor.VDEFacade.VDException except);
        public static void TreatVDException(Zenledor.VDEFacade.VDException except)
        {
            // Calls from worker threads re-enter this method on the UI thread, because it touches
            // controls.
            if (m_TheForm.InvokeRequired)
            {
                m_TheForm.Invoke(new TreatVDExceptionDelegate(TreatVDException), except);
                return;
            }

            // An error during start-up must not leave the splash screen covering message boxes.
            m_TheForm.m_frmSplash.Close();

            //! Многие игнорируемые исключения на самом деле не лучшим образом обрабатываются
            //! при попытках работы с таблицами типов (например, SensTypeProperty или UnitType)
            if (!(except is Zenledor.VDEFacade.VDESDBLocked
               || except is Zenledor.VDEFacade.VDESDBStructChanged
               || except is Zenledor.VDEFacade.VDESDBDataChanged
               || except.OperationName == "TemporalLicenseExpired"))
            {
                // Lock, change and temporary-licence exceptions are not reported here. Locks get
                // their own message or report below.
                Zenledor.VDEFacade.VDException.Report(except);
            }

            UpdateEventLogIcon();

            // A lost connection closes the connection, clears the status bar and event log icon,
            // and releases the mode window's data.
            if (except is Zenledor.VDEFacade.VDELostConnectionException)
            {
                m_TheForm.m_dbController.CloseConnection();
                m_TheForm.UpdateCurrentDataBaseText();
                m_TheForm.lblCurrentEventlog.Image = null;
                if (m_TheForm.m_uscModeWindow != null)
                {
                    m_TheForm.m_uscModeWindow.TryFinalizeData();
                }
            }
            else if (except is Zenledor.VDEFacade.VDESDBStructChanged)
            {
                // ignore
            }
            else if (except is Zenledor.VDEFacade.VDESDBDataChanged)
            {
                // ignore
            }
            else if (except is Zenledor.VDEFacade.VDESDBLocked)
            {
                Zenledor.VDEFacade.VDESDBLocked dbLocked = (Zenledor.VDEFacade.VDESDBLocked)except;
                // The unchecked block allows casting -1 to the enum as a marker for "no action
                // chosen yet".
                unchecked
                {
                    Zenledor.VDEFacade.ExceptionOperationActionType defaultActionType =
                        (Zenledor.VDEFacade.ExceptionOperationActionType)(-1);
                    // Selection rule: PLockStructRW wins at once, ReadWriteData replaces anything
                    // earlier, and other types are taken only if nothing is chosen. Example:
                    // [DataReadLock, ReadWriteData, P2LockRead] gives ReadWriteData.
                    foreach (var blockedOp in dbLocked.OperationsList)
                    {
                        if (blockedOp.ActionType == Zenledor.VDEFacade.ExceptionOperationActionType.PLockStructRW)
                        {
                            defaultActionType = blockedOp.ActionType;
                            break;
                        }
                        else if (blockedOp.ActionType == Zenledor.VDEFacade.ExceptionOperationActionType.ReadWriteData)
                        {
                            defaultActionType = blockedOp.ActionType;
                        }
                        else if (defaultActionType == (Zenledor.VDEFacade.ExceptionOperationActionType)(-1))
                        {
                            defaultActionType = blockedOp.ActionType;
                        }
                    }

                    string msgStr = "";
                    switch (defaultActionType)
                    {
                        case Zenledor.VDEFacade.ExceptionOperationActionType.DataReadLock:
                        case Zenledor.VDEFacade.ExceptionOperationActionType.P2LockRead:
                            msgStr = ResourceLoaderStr.GetString("MainForm_OperationBlocked_ByAnyRead");
                            break;
                        case Zenledor.VDEFacade.ExceptionOperationActionType.ReadWriteData:
                            msgStr = ResourceLoaderStr.GetString("MainForm_OperationBlocked_ByDataWrite");
                            break;
                        case Zenledor.VDEFacade.ExceptionOperationActionType.PLockStructRW:
                            // For a structure lock, the text depends on whether a database is
                            // open.
                            msgStr = m_TheForm.IsDBOpened
                                         ? ResourceLoaderStr.GetString("MainForm_OperationBlocked_ByStructWrite_2")
                                         : ResourceLoaderStr.GetString("MainForm_OperationBlocked_ByStructWrite_1");
                            break;
                        default:
                            // Lock types without a message are reported as ordinary errors,
                            // because the earlier report skipped all locks.
                            Zenledor.VDEFacade.VDException.Report(except);
                            break;
                    }
                    if (msgStr != "")
                    {
                        MessageBox.Show(m_TheForm, msgStr, m_TheForm.Text,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    // A structure lock in a single-database mode closes the database, so the form
                    // stops using a structure being changed elsewhere.
                    if (m_TheForm.m_uscModeWindow is ModeWindow1DB &&
                        defaultActionType == Zenledor.VDEFacade.ExceptionOperationActionType.PLockStructRW)
                    {
                        m_TheForm.m_dbController.CloseCurDatabase();
                        m_TheForm.m_uscModeWindow.TryFinalizeData();
                        m_TheForm.UpdateCurrentDataBaseText();
                    }
                    return;
                }
            }
            else if (except.OperationName == "TemporalLicenseExpired"
                && (m_TheForm.m_uscModeWindow is ModeWindow1DB))
            {
                  // An expired temporary licence in a single-database mode closes the current
                  // database.
                  m_TheForm.m_dbController.CloseCurDatabase();
                  m_TheForm.m_uscModeWindow.TryFinalizeData();
                  m_TheForm.UpdateCurrentDataBaseText();
            }

        }

        /// <summary>
        /// Forms this class itself disabled or took out of TopMost, so AfterNativeDialogHide
        /// restores only those.
        /// </summary>
        private static List<Form> m_DisabledForms = new List<Form>(8);
        private static List<Form> m_DisabledTopmostForms = new List<Form>(8);

        public static void BeforeNativeDialogShow()
        {
            // A non-empty list means a previous call has not yet been undone, so a second call
            // changes nothing. Calls do not nest.
            if (m_DisabledForms.Count > 0 || m_DisabledTopmostForms.Count > 0)
                return;

            foreach (Form form in TheForm.OwnedForms)
            {
                // Owned and comparison windows lose TopMost so the native dialog is not hidden
                // behind them, and they are disabled so they cannot take input meanwhile.
                ClearTopMost(form);
                DisableForm(form);
            }

            foreach (Form form in CompWindows.GetAllForms())
            {
                ClearTopMost(form);
                DisableForm(form);
            }

            // The main form is disabled last, after its owned windows.
            DisableForm(TheForm);
        }

        static void DisableForm(Form form)
        {
            // Only forms that were enabled are recorded, so forms already disabled stay disabled
            // after restoring.
            if (form.Enabled)
            {
                form.Enabled = false;
                m_DisabledForms.Add(form);
            }
        }

        static void EnableForm(Form form)
        {
            // Forms closed while the native dialog was open are skipped.
            if (form.IsDisposed)
                return;
            form.Enabled = true;
        }

        static void ClearTopMost(Form form)
        {
            if (form.TopMost)
            {
                form.TopMost = false;
                m_DisabledTopmostForms.Add(form);
            }
        }

        static void SetTopMost(Form form)
        {
            if (form.IsDisposed)
                return;
            form.TopMost = true;
        }

        /// <summary>
        /// Re-enables, then restores TopMost, and clears both lists so the next
        /// BeforeNativeDialogShow works again.
        /// </summary>
        public static void AfterNativeDialogHide()
        {
            foreach (Form form in m_DisabledForms)
            {
                EnableForm(form);
            }
            m_DisabledForms.Clear();

            foreach (Form form in m_DisabledTopmostForms)
            {
                SetTopMost(form);
            }
            m_DisabledTopmostForms.Clear();
        }

        #endregion
    }
}
