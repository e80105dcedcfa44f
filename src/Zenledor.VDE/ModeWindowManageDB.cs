/*
 * Manages databases, backup archives and user accounts for a connected server through a two-tab
 * window. The first tab shows a server root node with its databases beside a root node for the
 * archive folder (kept in Settings) and its .zip files. Selecting a node fills an info box, and
 * archive inspection also sets the fields that restore, its command state and the drop handler
 * read afterwards, so an archive is always inspected before it is restored. Backup, restore, clear
 * and delete attach to shared main-form commands while the mode is active and detach when it ends.
 * The users tab is kept only when the current user's rights contain "A".
 */
namespace Zenledor.VDE {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.IO;
	using System.Text;
	using System.Windows.Forms;
	using System.Xml;
	using System.Runtime.InteropServices;

	using Zenledor.AstdGUITools;
	using Zenledor.DomainObjects;
	using Zenledor.DomainObjects.VisualConfiguration;
	using Zenledor.VDEFacade;
	using Zenledor.VDEConnectivity;
	using Zenledor.VDECommon;
	using Zenledor.VDEAppControllers;
	using Zenledor.VDECommonGUI;
	using Zenledor.VDE.Properties;
	
	using ICSharpCode.SharpZipLib.Zip;
	
	
	/// <summary>
	/// Окно режима управления базами данных
	/// </summary>
	internal class ModeWindowManageDB : ModeWindow {

		/// <summary>
		/// Set by GetCurrentArchiveFileInfo: true when no archive info could be read or its
		/// database version is too new. FileRestoreDB_CmdUpdateHandler keeps restore disabled while
		/// it is true, and a dropped file is refused.
		/// </summary>
		private bool m_ErrorArchiveFormat;
		/// <summary>
		/// True only when the last inspected archive was accepted through the .ini branch of
		/// GetCurrentArchiveFileInfo. RestoreDB receives it, so a restore depends on that archive
		/// having been inspected just before.
		/// </summary>
		private bool m_VDStandartArchiveFormat;
		/// <summary>
		/// Units read from the accepted archive's .ini entry; it only matters while
		/// m_VDStandartArchiveFormat is true.
		/// </summary>
		private CalcNotations m_VDStandartArchiveCalcNotation;
		/// <summary>
		/// Maximum server memory in megabytes, cached by GetCurrentDbInfo when the server root is
		/// shown and used to seed DlgServerParams. It stays 0 until that root info has been read
		/// once.
		/// </summary>
		private uint m_MaxSqlServerMemorySize;

		#region Construction, Localization
		
		/// <summary>
		/// The Tag links built here are what MainToolbar and the tab switch handlers read back, so
		/// they must be set before any tab change.
		/// </summary>
		public ModeWindowManageDB() {
			
			// Required for Windows.Forms Class Composition Designer support
			InitializeComponent();

			// Установка тегов отображаемых на панели объектов и инструментов
			tbrManageDb.Tag = new ToolBarIcons( img16x16, img24x24 );
			// Both tool bars share the same two image lists, wrapped in a ToolBarIcons value.
			tbrManageUsers.Tag = new ToolBarIcons( img16x16, img24x24 );
            
			// Each tab page carries its own tool bar, which tabControl_Selecting and
			// tabControl_Deselecting cast back to bind or unbind it on the main form.
			tbpDatabases.Tag = tbrManageDb;
			tbpUsers.Tag = tbrManageUsers;
			
			// RefreshArchiveFileList reads the folder from this setting, so it must hold a usable
			// folder before the lists are first loaded.
			string archiveFolder = Settings.Default.ManageDB_ArchiveFolder;
			
			// An empty or vanished folder falls back to the process's current directory. The
			// folder dialog's start path and the setting are updated only in this fallback.
			if( ( string.IsNullOrEmpty( archiveFolder ) ) || ( !System.IO.Directory.Exists( archiveFolder ) ) ) {

				archiveFolder = System.IO.Directory.GetCurrentDirectory();
				m_ArchiveFolderDialog.SelectedPath = archiveFolder;
				Settings.Default.ManageDB_ArchiveFolder = archiveFolder;
			}
			
		} // ModeWindowManageDB

		/// <summary>
		/// Picks the tool bar that matches the selected tab: the databases tab gives tbrManageDb
		/// and every other tab gives tbrManageUsers.
		/// </summary>
		public override ToolStrip MainToolbar { 
			get {
				return ( tabControl.SelectedTab == tbpDatabases ) ? tbrManageDb : tbrManageUsers;
			} 
		} // MainToolbar
		
		/// <summary>
		/// Обновление текстовых строк и графических образов.
		/// </summary>
		protected override void LocalizeAndLoadImages() {
			
			// Every visible string comes from ResourceLoaderStr, so repeated calls re-apply the
			// current language.
			m_sModeTextName = ResourceLoaderStr.GetString("tmnuModeManageDBText");

			// Вкладки

			tbpDatabases.Text = ResourceLoaderStr.GetString("ManageDB_tbpDatabases.Text");
			tbpUsers.Text = ResourceLoaderStr.GetString("ManageDB_tbpUsers.Text");

			// Всплывающие подсказки на кнопках панели объектов и инструментов режима

			butChangeFolderForDb.Text = ResourceLoaderStr.GetString("ManageDB_butChangeFolderForDb.Text");
			butChangeFolderForDb.ToolTipText = ResourceLoaderStr.GetString("ManageDB_butChangeFolderForDb.ToolTipText");
			butClearDb.Text = ResourceLoaderStr.GetString("ManageDB_butClearDb.Text");
			butClearDb.ToolTipText = ResourceLoaderStr.GetString("ManageDB_butClearDb.ToolTipText");
			butDeleteDb.Text = ResourceLoaderStr.GetString("ManageDB_butDeleteDb.Text");
			butDeleteDb.ToolTipText = ResourceLoaderStr.GetString("ManageDB_butDeleteDb.ToolTipText");

			butAddUser.Text = ResourceLoaderStr.GetString("ManageDB_butAddUser.Text");
			butAddUser.ToolTipText = ResourceLoaderStr.GetString("ManageDB_butAddUser.ToolTipText");
			butEditUser.Text = ResourceLoaderStr.GetString("ManageDB_butEditUser.Text");
			butEditUser.ToolTipText = ResourceLoaderStr.GetString("ManageDB_butEditUser.ToolTipText");
			butDeleteUser.Text = ResourceLoaderStr.GetString("ManageDB_butDeleteUser.Text");
			butDeleteUser.ToolTipText = ResourceLoaderStr.GetString("ManageDB_butDeleteUser.ToolTipText");
			butExportUser.Text = ResourceLoaderStr.GetString("ManageDB_butExportUser.Text");
			butExportUser.ToolTipText = ResourceLoaderStr.GetString("ManageDB_butExportUser.ToolTipText");

            // Заголовки панелей

			lblDatabases.Text = ResourceLoaderStr.GetString("ManageDB_lblDatabases.Text");
			
			lblArchives.Text = ResourceLoaderStr.GetString("ManageDB_lblArchives.Text");
			lblArchiveInfo.Text = ResourceLoaderStr.GetString("ManageDB_lblArchiveInfo.Text");

			// Выпадающие меню

			m_ArchiveFolderDialog.Description = ResourceLoaderStr.GetString("ManageDB_fbdFolderForArchives.Description");

			mnuClearDb.Text = ResourceLoaderStr.GetString("ManageDB_mnuClearDb.Text");
			mnuDeleteDb.Text = ResourceLoaderStr.GetString("ManageDB_mnuDeleteDb.Text");
			mnuRefreshDb.Text = ResourceLoaderStr.GetString("ManageDB_mnuRefresh.Text");
			// The archive folder menu item takes its text from the same resource key as the
			// database tool bar's folder button.
			mnuChangeFolderForArchives.Text = ResourceLoaderStr.GetString("ManageDB_mnuChangeFolderForDb.Text");
			mnuRefreshArchives.Text = ResourceLoaderStr.GetString("ManageDB_mnuRefresh.Text");
			mnuBackup.Text = ResourceLoaderStr.GetString("ManageDB_mnuBackupDb.Text");
			mnuRestore.Text = ResourceLoaderStr.GetString("ManageDB_mnuRestoreDb.Text");

            tipButtons.SetToolTip(butArchive, ResourceLoaderStr.GetString("ManageDB_tipArchiveButton.ToolTipText"));
            tipButtons.SetToolTip(butRestore, ResourceLoaderStr.GetString("ManageDB_tipRestoreButton.ToolTipText"));
			
			// Пользователи

			lblUserGroups.Text = ResourceLoaderStr.GetString("ManageDB_lblUserGroups.Text");

			mnuAddUser.Text = ResourceLoaderStr.GetString("ManageDB_butAddUser.Text");
			mnuEditUser.Text = ResourceLoaderStr.GetString("ManageDB_butEditUser.Text");
			mnuDeleteUser.Text = ResourceLoaderStr.GetString("ManageDB_butDeleteUser.Text");
			mnuExportUser.Text = ResourceLoaderStr.GetString("ManageDB_butExportUser.Text");

			// Открытие в других режимах и настройка сервера

			mnuOpenWithMode.Text = ResourceLoaderStr.GetString("ManageDB_OpenWithMode");
			mnuAnalysis.Text = ResourceLoaderStr.GetString("mnuModeAnalysisText");
			mnuRealtime.Text = ResourceLoaderStr.GetString("mnuModeRealtimeText");
			mnuConfig.Text = ResourceLoaderStr.GetString("mnuModeConfigurationText");
			mnuSetServerProps.Text = ResourceLoaderStr.GetString("ManageDB_mnuSetServerProps.Text");
			// Copies the text just loaded for mnuRefreshDb, so this line has to stay after that
			// assignment.
			mnuRefreshDBMS.Text = mnuRefreshDb.Text;

            // Массивы с графическими значками
			
			img16x16.Images.Clear();

			// The lists were cleared just above, so a repeated call rebuilds them with the same
			// keys rather than adding a second set.
			img16x16.Images.Add( "Mode-ManageDB",	ResourceLoaderGra.GetBitmap( "Mode-ManageDB" ) );
			img16x16.Images.Add( "Mode-Analysis",	ResourceLoaderGra.GetBitmap( "ModeAnalysis" ) );
			img16x16.Images.Add( "Mode-Config",		ResourceLoaderGra.GetBitmap( "Mode-Config" ) );
			img16x16.Images.Add( "Mode-Realtime",	ResourceLoaderGra.GetBitmap( "Mode-Realtime" ) );

			img16x16.Images.Add("Compress",			ResourceLoaderGra.GetBitmap("Compress"));
			img16x16.Images.Add("Decompress",		ResourceLoaderGra.GetBitmap("Decompress"));
			img16x16.Images.Add("Clear",			ResourceLoaderGra.GetBitmap("Clear_16x16"));
			img16x16.Images.Add("Delete",			ResourceLoaderGra.GetBitmap("Delete_16x16"));
			img16x16.Images.Add("Folder",			ResourceLoaderGra.GetBitmap("Folder_16x16"));
			img16x16.Images.Add("Server",			ResourceLoaderGra.GetBitmap("Server"));
			// Disabled variants are made from the same bitmap by turning it into an icon handle
			// and passing it to IconTools.DisableIcon. GetCurrentDbInfo switches a node to these
			// keys when reading its information fails.
			img16x16.Images.Add("ServerDisabled",	IconTools.DisableIcon( Icon.FromHandle( ResourceLoaderGra.GetBitmap("Server").GetHicon() ) ) );
			img16x16.Images.Add("Database",		ResourceLoaderGra.GetBitmap("Database"));
			img16x16.Images.Add("DatabaseDisabled",	IconTools.DisableIcon( Icon.FromHandle( ResourceLoaderGra.GetBitmap("Database").GetHicon() ) ) );
			
			img16x16.Images.Add("UserAdd", ResourceLoaderGra.GetBitmap("UserAdd_16x16"));
			img16x16.Images.Add("UserEdit", ResourceLoaderGra.GetBitmap("UserEdit_16x16"));
			img16x16.Images.Add("UserDelete", ResourceLoaderGra.GetBitmap("UserDelete_16x16"));
			img16x16.Images.Add("UserExport", ResourceLoaderGra.GetBitmap("UserExport_16x16"));
			
			img16x16.Images.Add("User", ResourceLoaderGra.GetBitmap("User"));
			img16x16.Images.Add("Users", ResourceLoaderGra.GetBitmap("Users"));

			// The large list holds only the keys its tool bar buttons use; the mode and plain user
			// icons exist only in the small list.
			img24x24.Images.Clear();

			img24x24.Images.Add( "Mode-ManageDB",	ResourceLoaderGra.GetBitmap( "Mode-ManageDB" ) );

			img24x24.Images.Add("Compress",			ResourceLoaderGra.GetBitmap("Compress"));
			img24x24.Images.Add("Decompress",		ResourceLoaderGra.GetBitmap("Decompress"));
			img24x24.Images.Add("Clear",			ResourceLoaderGra.GetBitmap("Clear_24x24"));
			img24x24.Images.Add("Delete",			ResourceLoaderGra.GetBitmap("Delete_24x24"));
			img24x24.Images.Add("Folder",			ResourceLoaderGra.GetBitmap("Folder_24x24"));
			img24x24.Images.Add("Server",			ResourceLoaderGra.GetBitmap("Server"));
			img24x24.Images.Add("ServerDisabled",	IconTools.DisableIcon( Icon.FromHandle( ResourceLoaderGra.GetBitmap("Server").GetHicon() ) ) );
			img24x24.Images.Add("Database",			ResourceLoaderGra.GetBitmap("Database"));
			img24x24.Images.Add("DatabaseDisabled",	IconTools.DisableIcon( Icon.FromHandle( ResourceLoaderGra.GetBitmap("Database").GetHicon() ) ) );

			img24x24.Images.Add("UserAdd", ResourceLoaderGra.GetBitmap("UserAdd_24x24"));
			img24x24.Images.Add("UserEdit", ResourceLoaderGra.GetBitmap("UserEdit_24x24"));
			img24x24.Images.Add("UserDelete", ResourceLoaderGra.GetBitmap("UserDelete_24x24"));
			img24x24.Images.Add("UserExport", ResourceLoaderGra.GetBitmap("UserExport_24x24"));

            // Назначение картинок кнопкам и панелям

            tbrModeToolbar.ImageList = img16x16;
			
			// Кнопки на панели управления базами данных
			butClearDb.ImageKey = "Clear";
			// Image keys must match names added to the lists above; a key missing from the list
			// gives no image and no error.
			butDeleteDb.ImageKey = "Delete";
			butChangeFolderForDb.ImageKey = "Folder";
			
			// Кнопки на панели управления пользователями
			butAddUser.ImageKey = "UserAdd";
			// The user tool bar buttons use the four user action keys loaded into both lists.
			butEditUser.ImageKey = "UserEdit";
			butDeleteUser.ImageKey = "UserDelete";
			butExportUser.ImageKey = "UserExport";
			
			// The archive and restore buttons between the trees take image objects from the small
			// list directly, not keys.
			butArchive.Image = img16x16.Images["Compress"];
			butRestore.Image = img16x16.Images["Decompress"];
			
			// Child nodes use the tree-wide keys set here, while the root node at index 0
			// overrides them with its own icon.
			treDatabases.ImageList = img16x16;
			treDatabases.ImageKey = "Database";
			treDatabases.SelectedImageKey = "Database";
			// Nodes[0] is the single root node created in InitializeComponent; the rest of the
			// class assumes it exists and never removes it.
			treDatabases.Nodes[0].ImageKey = "Server";
			treDatabases.Nodes[0].SelectedImageKey = "Server";
			
			// The archive tree mirrors the database tree: a folder icon for the root and the
			// compress icon for each archive file.
			treArchives.ImageList = img16x16;
			treArchives.ImageKey = "Compress";
			treArchives.SelectedImageKey = "Compress";
			// The archive root is the folder node whose text RefreshArchiveFileList sets to the
			// archive folder path.
			treArchives.Nodes[0].ImageKey = "Folder";
			treArchives.Nodes[0].SelectedImageKey = "Folder";
			
			// Картинки в пункты выпадающих меню
			
			lstvUserGroups.SmallImageList = img16x16;
			// Both list views draw from the small list, where the "User" and "Users" keys used for
			// groups and accounts live.
			lstvPolicy.SmallImageList = img16x16;
			
			// Menu item images are set as image objects taken from the small list by key.
			mnuBackup.Image = img16x16.Images["Compress"];
			mnuRestore.Image = img16x16.Images["Decompress"];
			mnuClearDb.Image = img16x16.Images["Clear"];
			mnuDeleteDb.Image = img16x16.Images["Delete"];
			
			mnuChangeFolderForArchives.Image = img16x16.Images["Folder"];
			
			// The user context menu items show the same icons as the matching user tool bar
			// buttons.
			mnuAddUser.Image = img16x16.Images["UserAdd"];
			mnuEditUser.Image = img16x16.Images["UserEdit"];
			mnuDeleteUser.Image = img16x16.Images["UserDelete"];
			mnuExportUser.Image = img16x16.Images["UserExport"];
			
			// Items of the "open in mode" submenu show the icons of the modes they switch to.
			mnuAnalysis.Image = img16x16.Images[ "Mode-Analysis" ];
			mnuConfig.Image = img16x16.Images[ "Mode-Config" ];
			mnuRealtime.Image = img16x16.Images[ "Mode-Realtime" ];
			
			// The server settings item in the server context menu uses the server icon.
			mnuSetServerProps.Image = img16x16.Images[ "Server" ];
		} // LocalizeAndLoadImages
		
		#endregion
		
		#region Initialization, Finalization

        /// <summary>
        /// Инициализация команд главной формы
        /// </summary>
        protected override void InitializeMainCommands() {

            // Attaches this mode's execute and update handlers to main-form commands shared with
            // other modes and registers the local button and menu item as instances.
            // FinalizeMainCommands undoes each call one for one, so any command added here needs a
            // matching removal there.
            MainFormCommands["FileArchiveDB"].AddHandlers( FileArchiveDB_CmdExecuteHandler, FileArchiveDB_CmdUpdateHandler );
			MainFormCommands["FileArchiveDB"].CommandInstances.Add(butArchive);
            MainFormCommands["FileArchiveDB"].CommandInstances.Add(mnuBackup);

            // Restore is driven by the button between the trees and the archive context menu item.
            MainFormCommands["FileRestoreDB"].AddHandlers( FileRestoreDB_CmdExecuteHandler, FileRestoreDB_CmdUpdateHandler );
			MainFormCommands["FileRestoreDB"].CommandInstances.Add(butRestore);
            MainFormCommands["FileRestoreDB"].CommandInstances.Add(mnuRestore);

            // Clear and delete are reached both from the database tool bar and the database
            // context menu.
            MainFormCommands["FileClearDB"].AddHandlers( FileClearDB_CmdExecuteHandler, FileClearDB_CmdUpdateHandler );
			MainFormCommands["FileClearDB"].CommandInstances.Add(butClearDb);
            MainFormCommands["FileClearDB"].CommandInstances.Add(mnuClearDb);

            MainFormCommands["FileDeleteDB"].AddHandlers( FileDeleteDB_CmdExecuteHandler, FileDeleteDB_CmdUpdateHandler );
			MainFormCommands["FileDeleteDB"].CommandInstances.Add(butDeleteDb);
            MainFormCommands["FileDeleteDB"].CommandInstances.Add(mnuDeleteDb);

            // The server settings command has only the context menu item of the server root as its
            // instance.
            MainFormCommands["SettingsServer"].AddHandlers( SetServerProps_CmdExecuteHandler, SetServerProps_CmdUpdateHandler );
			MainFormCommands["SettingsServer"].CommandInstances.Add(mnuSetServerProps);
            
        } // InitializeMainCommands
		
        /// <summary>
        /// Инициализация команд данного режима
        /// </summary>
        protected override void CreateInitializeModeCommands() {
            
            // Commands created here belong to this mode's own controller, not to the main form, so
            // FinalizeMainCommands does not remove them.
            Command cmd;

            // UI - добавить пользователя
            cmd = new Command( "ModeWindowManageDB.AddUser", AddUser_CmdExecuteHandler, AddUser_CmdUpdateHandler );
            m_ModeCmdController.Commands.Add( cmd );
            cmd.CommandInstances.Add( butAddUser );
            cmd.CommandInstances.Add( mnuAddUser );

            // UI - редактировать пользователя
            cmd = new Command( "ModeWindowManageDB.EditUser", EditUser_CmdExecuteHandler, EditUser_CmdUpdateHandler );
            m_ModeCmdController.Commands.Add( cmd );
			cmd.CommandInstances.Add( butEditUser );
			cmd.CommandInstances.Add( mnuEditUser );
            
            // UI - удалить пользователя
            cmd = new Command( "ModeWindowManageDB.DeleteUser", DeleteUser_CmdExecuteHandler, DeleteUser_CmdUpdateHandler );
            m_ModeCmdController.Commands.Add( cmd );
            cmd.CommandInstances.Add( butDeleteUser );
			cmd.CommandInstances.Add( mnuDeleteUser );
			
			// UI - экспорт пользователя
			cmd = new Command( "ModeWindowManageDB.ExportUser", ExportUser_CmdExecuteHandler, ExportUser_CmdUpdateHandler );
            m_ModeCmdController.Commands.Add( cmd );
			cmd.CommandInstances.Add( butExportUser );
			cmd.CommandInstances.Add( mnuExportUser );

			// команды открытия других режимов
			
			cmd = new Command( "SwitchToAnalysis", OpenAnalysis_CmdExecuteHandler, OpenAnalysis_CmdUpdateHandler );
            m_ModeCmdController.Commands.Add( cmd );
            cmd.CommandInstances.Add( mnuAnalysis );
            
			cmd = new Command( "SwitchToConfig", OpenConfig_CmdExecuteHandler, OpenConfig_CmdUpdateHandler );
            m_ModeCmdController.Commands.Add( cmd );
            cmd.CommandInstances.Add( mnuConfig );
            
			cmd = new Command( "SwitchToRealtime", OpenRT_CmdExecuteHandler, OpenRT_CmdUpdateHandler );
            m_ModeCmdController.Commands.Add( cmd );
            cmd.CommandInstances.Add( mnuRealtime );

        } // CreateInitializeModeCommands

        /// <summary>
        /// Завершение использования команд главной формы
        /// </summary>
        protected override void FinalizeMainCommands() {
            
            // Removes exactly the handlers and instances added in InitializeMainCommands, so the
            // shared commands stop calling into this window.
            MainFormCommands["FileArchiveDB"].RemoveHandlers( FileArchiveDB_CmdExecuteHandler, FileArchiveDB_CmdUpdateHandler );
			MainFormCommands["FileArchiveDB"].CommandInstances.Remove(butArchive);
            MainFormCommands["FileArchiveDB"].CommandInstances.Remove(mnuBackup);

            MainFormCommands["FileRestoreDB"].RemoveHandlers( FileRestoreDB_CmdExecuteHandler, FileRestoreDB_CmdUpdateHandler );
			MainFormCommands["FileRestoreDB"].CommandInstances.Remove(butRestore);
            MainFormCommands["FileRestoreDB"].CommandInstances.Remove(mnuRestore);

            MainFormCommands["FileClearDB"].RemoveHandlers( FileClearDB_CmdExecuteHandler, FileClearDB_CmdUpdateHandler );
			MainFormCommands["FileClearDB"].CommandInstances.Remove(butClearDb);
            MainFormCommands["FileClearDB"].CommandInstances.Remove(mnuClearDb);
            
            MainFormCommands["FileDeleteDB"].RemoveHandlers( FileDeleteDB_CmdExecuteHandler, FileDeleteDB_CmdUpdateHandler );
			MainFormCommands["FileDeleteDB"].CommandInstances.Remove(butDeleteDb);
            MainFormCommands["FileDeleteDB"].CommandInstances.Remove(mnuDeleteDb);

            MainFormCommands["SettingsServer"].RemoveHandlers( SetServerProps_CmdExecuteHandler, SetServerProps_CmdUpdateHandler );
			MainFormCommands["SettingsServer"].CommandInstances.Remove(mnuSetServerProps);

        } // FinalizeMainCommands

        #endregion

		#region IMainFormMode Implementation
		
        /// <summary>
        /// Реакция на активизацию режима
        /// </summary>
        public override void InitializeData() {
			
            // Loads data only while a server connection exists; without one the window is hidden
            // and the folder button disabled. The users tab is set up last, and it may remove that
            // tab altogether.
            if ( m_frmMainForm.IsServerConnected ) {
 
				this.Show();
 
				// Reloads the database list, which also fills the info box for the restored
				// selection.
				RefreshDatabaseList();
 
				// Reloads the archive list, which also inspects the selected archive and sets the
				// restore flags.
				RefreshArchiveFileList();
 
				butChangeFolderForDb.Enabled = true;
 
				InitializeUsersTabData();
			
			} else {
 
				this.Hide();
				
				butChangeFolderForDb.Enabled = false;
			}
			
		} // InitializeData
		
        /// <summary>
        /// Реакция на дезактивизацию режима
        /// </summary>
        public override bool TryFinalizeData() {
			
			// Always returns true, so leaving this mode is never refused; it only disables the
			// folder button and hides the window.
			butChangeFolderForDb.Enabled = false;
			
			if( !this.Visible ) {
				return true;
			}

			this.Visible = false;

			return true;
		} // TryFinalizeData
		
		#endregion
		
		#region UI Commands
		
		/// <summary>
		/// Backs up the selected database into the archive folder. The name proposed is the
		/// database name plus ".zip", and each existing archive is listed both with and without its
		/// extension, so for a node "Plant.zip" the dialog refuses both "Plant.zip" and "Plant".
		/// </summary>
		private void FileArchiveDB_CmdExecuteHandler(Command cmd) {
            
			string name = GetCurrentDbName() + ".zip";

            TreeNodeCollection nodes = treArchives.Nodes[0].Nodes;

            List<string> existingNames = new List<string>(nodes.Count);

            foreach (TreeNode node in nodes) {
                existingNames.Add(node.Text);
                existingNames.Add(Path.GetFileNameWithoutExtension(node.Text));
            }

            // Filled by the dialog and stored with the backup by BackupDB.
            string comment;
			
			// Запрос имени создаваемого архива и ввод комментария
			if (DlgQueryNameWithComment.Show(
                this,
				ResourceLoaderStr.GetString("ManageDB_QueryArchiveFileName_Title"),
				ResourceLoaderStr.GetString("ManageDB_QueryArchiveFileName_Hint"),
                existingNames,
				ResourceLoaderStr.GetString("ManageDB_QueryArchiveFileName_Stub"),
				ref name,
                out comment
			) != DialogResult.OK) {
				return;
			}
			
            try {
                
				// The root node's text is the archive folder path set by RefreshArchiveFileList,
				// so the new file lands in the folder on screen.
				string fileName = Path.Combine(treArchives.Nodes[0].Text, name);
				MainForm.CurConnectController.BackupDB(GetCurrentDbName(), fileName, comment);
				RefreshArchiveFileList();
                // Попробуем выделить в списке созданный архив
				if (treArchives.Nodes[0].Nodes.ContainsKey(name)) {
					treArchives.SelectedNode = treArchives.Nodes[0].Nodes[name];
                }
            } catch (VDException ex) {
                MainForm.TreatVDException(ex);
            } catch (Exception ex) {
                MainForm.TreatVDException(new VDException(ex));
            }

        } // FileArchiveDB_CmdExecuteHandler
		
        /// <summary>
        /// Backup is available only on the databases tab with a database node (level 1) selected
        /// whose Tag is still set; GetCurrentDbInfo clears the Tag when a database's properties
        /// can't be read, which disables backup for it.
        /// </summary>
        private void FileArchiveDB_CmdUpdateHandler(Command cmd) {
            cmd.Visible = true;
            cmd.Enabled = this.Visible 
				&& treDatabases.SelectedNode != null
				&& treDatabases.SelectedNode.Tag != null
				&& treDatabases.SelectedNode.Level == 1
				&& tabControl.SelectedIndex == 0;
        } // FileArchiveDB_CmdUpdateHandler

        /// <summary>
        /// Restores the selected archive into a database whose name the user confirms, proposing
        /// the archive's file name without extension. Existing database names and the literal name
        /// "VDEServer" are refused by the dialog.
        /// </summary>
        private void FileRestoreDB_CmdExecuteHandler(Command cmd) {

			string name = Path.GetFileNameWithoutExtension(GetCurrentArchiveFileName());
			
            TreeNodeCollection nodes = treDatabases.Nodes[0].Nodes;

            List<string> existingNames = new List<string>(nodes.Count);

            foreach (TreeNode node in nodes) {
                existingNames.Add(node.Text);
            }
            existingNames.Add("VDEServer");
			
			// Запрос имени базы данных, куда будет выполнено развертывание архива
			if (DlgQueryName.Show(this, ResourceLoaderStr.GetString("ManageDB_QueryDatabaseName_Title"), ResourceLoaderStr.GetString("ManageDB_QueryDatabaseName_Hint"), existingNames, ResourceLoaderStr.GetString("ManageDB_QueryDatabaseName_Stub"), ref name) != DialogResult.OK) {
				return;
			}
			
            try {
				
				// The archive path is rebuilt from the current selection; the format flags passed
				// with it were set when that archive was last inspected on selection.
				string fileName = Path.Combine(treArchives.Nodes[0].Text, GetCurrentArchiveFileName());
				
				MainForm.CurConnectController.RestoreDB(name, fileName, m_VDStandartArchiveFormat, m_VDStandartArchiveCalcNotation);
				
				// After the restore the database list is reloaded so the new database appears; it
				// is selected if a node with that name exists.
				RefreshDatabaseList();
				
				if (treDatabases.Nodes[0].Nodes.ContainsKey(name)) {
					treDatabases.SelectedNode = treDatabases.Nodes[0].Nodes[name];
				}
                // The restore may add event log entries, so the main form's log icon is refreshed.
                MainForm.UpdateEventLogIcon();
			} catch (VDException ex) {
                RefreshArchiveFileList();
                MainForm.TreatVDException(ex);
            }
        } // FileRestoreDB_CmdExecuteHandler

        /// <summary>
        /// Restore requires an archive node (level 1), the databases tab and a format flag that is
        /// clear, so archives that failed inspection or are too new can't be restored.
        /// </summary>
        private void FileRestoreDB_CmdUpdateHandler(Command cmd) {
            cmd.Visible = true;
            cmd.Enabled = this.Visible
				&& treArchives.SelectedNode != null
				&& treArchives.SelectedNode.Level == 1
				&& !m_ErrorArchiveFormat
				&& tabControl.SelectedIndex == 0;
        } // FileRestoreDB_CmdUpdateHandler

        /// <summary>
        /// Empties the selected database after a confirmation whose default button is No. An empty
        /// name, meaning no database node is selected, ends the command silently.
        /// </summary>
        private void FileClearDB_CmdExecuteHandler(Command cmd) {
            try {
                if (MessageBox.Show(this, ResourceLoaderStr.GetString("ManageDB_QueryClearDatabase_Text"), ResourceLoaderStr.GetString("ManageDB_QueryClearDatabase_Title"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes) {
                    return;
                }
                
				string currentDbName = GetCurrentDbName();
				
				if (string.IsNullOrEmpty(currentDbName)) {
					return;
				}
					
                MainForm.UseWaitCursorForLongOperation();
				
                VDEConnectionController connCont = MainForm.CurConnectController;
                connCont.ClearDB( currentDbName );
                
                // Re-reads the database info so the emptied data sizes show at once.
                txtDatabaseInfo.Text = GetCurrentDbInfo();
				
            } catch (VDException ex) {
                MainForm.TreatVDException(ex);
            }
        } // FileClearDB_CmdExecuteHandler

        /// <summary>
        /// Clear needs the database tree to have focus and a database node whose Tag is still set.
        /// </summary>
        private void FileClearDB_CmdUpdateHandler(Command cmd) {
            cmd.Visible = true;
            cmd.Enabled = this.Visible
				&& treDatabases.Focused
				&& treDatabases.SelectedNode != null
				&& treDatabases.SelectedNode.Tag != null
				&& treDatabases.SelectedNode.Level == 1;
        } // FileClearDB_CmdUpdateHandler

        /// <summary>
        /// Deletes the selected database after a confirmation defaulting to No, then reloads the
        /// list. The old name no longer matches any node, so selection falls back to the server
        /// root.
        /// </summary>
        private void FileDeleteDB_CmdExecuteHandler(Command cmd) {

			try {
				if (MessageBox.Show(this,
					ResourceLoaderStr.GetString("ManageDB_QueryDeleteDatabase_Text"), 
					ResourceLoaderStr.GetString("ManageDB_QueryDeleteDatabase_Title"), 
					MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2
				) != DialogResult.Yes) {
					return;
				}
				
				string currentDbName = GetCurrentDbName();
				
				if (string.IsNullOrEmpty(currentDbName)) {
					return;
				}
				
				VDEConnectionController connCont = MainForm.CurConnectController;
                connCont.DeleteDB( currentDbName );

				RefreshDatabaseList();
			
			} catch (VDException ex) {
				MainForm.TreatVDException(ex);
            }

        } // FileDeleteDB_CmdExecuteHandler

        /// <summary>
        /// Unlike clear and backup, delete does not check the node's Tag, so a database whose
        /// properties failed to load can still be deleted.
        /// </summary>
        private void FileDeleteDB_CmdUpdateHandler(Command cmd) {
            cmd.Visible = true;
            cmd.Enabled = this.Visible
				&& treDatabases.Focused
				&& treDatabases.SelectedNode != null
				&& treDatabases.SelectedNode.Level == 1;
        } // FileDeleteDB_CmdUpdateHandler

        /// <summary>
        /// Opens the selected database in analysis mode through the main form, passing that mode's
        /// command and the database name.
        /// </summary>
        private void OpenAnalysis_CmdExecuteHandler( Command cmd ) {
            try {
				
                MainForm.TheForm.OpenDB( MainForm.TheForm.CmdController.Commands["ModeAnalysis"], GetCurrentDbName() );
				
            } catch ( VDException ex ) {
                MainForm.TreatVDException( ex );
            }
        } // OpenAnalysis_CmdExecuteHandler

        /// <summary>
        /// All three open-in-mode commands use the same rule: visible window, focused database
        /// tree, database node selected.
        /// </summary>
        private void OpenAnalysis_CmdUpdateHandler( Command cmd ) {
            cmd.Visible = true;
            cmd.Enabled = this.Visible 
							&& treDatabases.Focused
							&& treDatabases.SelectedNode != null
							&& treDatabases.SelectedNode.Level == 1;
		} // OpenAnalysis_CmdUpdateHandler

        /// <summary>
        /// Same as the analysis variant but with the configuration mode's command.
        /// </summary>
        private void OpenConfig_CmdExecuteHandler( Command cmd ) {
            try {
				MainForm.TheForm.OpenDB( MainForm.TheForm.CmdController.Commands["ModeConfiguration"], GetCurrentDbName() );
            } catch ( VDException ex ) {
                MainForm.TreatVDException( ex );
            }
        } // OpenConfig_CmdExecuteHandler

        private void OpenConfig_CmdUpdateHandler( Command cmd ) {
            cmd.Visible = true;
            cmd.Enabled = this.Visible 
							&& treDatabases.Focused
							&& treDatabases.SelectedNode != null
							&& treDatabases.SelectedNode.Level == 1;
		} // OpenConfig_CmdUpdateHandler

        /// <summary>
        /// Same as the analysis variant but with the real-time mode's command.
        /// </summary>
        private void OpenRT_CmdExecuteHandler( Command cmd ) {
            try {
				MainForm.TheForm.OpenDB( MainForm.TheForm.CmdController.Commands["ModeRealtime"], GetCurrentDbName() );
            } catch ( VDException ex ) {
                MainForm.TreatVDException( ex );
            }
        } // OpenRT_CmdExecuteHandler

        private void OpenRT_CmdUpdateHandler( Command cmd ) {
            cmd.Visible = true;
            cmd.Enabled = this.Visible 
							&& treDatabases.Focused
							&& treDatabases.SelectedNode != null
							&& treDatabases.SelectedNode.Level == 1;
		} // OpenRT_CmdUpdateHandler
		
		/// <summary>
		/// Enabled only while a server is connected and the main form reports a non-empty server
		/// name.
		/// </summary>
		private void SetServerProps_CmdUpdateHandler(Command cmd) {
            cmd.Visible = true;
			cmd.Enabled = cmd.Visible && MainForm.TheForm.IsServerConnected && !string.IsNullOrEmpty(MainForm.TheForm.ServerName);
		} // SetServerProps_CmdUpdateHandler
		
		/// <summary>
		/// Opens the server dialog seeded with the cached memory limit. On OK the new value goes to
		/// the server and the info box is rebuilt, which also refreshes the cached limit when the
		/// server root is the selected node.
		/// </summary>
		private void SetServerProps_CmdExecuteHandler(Command cmd) {
            try {
				using (DlgServerParams dlg = new DlgServerParams(m_MaxSqlServerMemorySize)) {
					if ( dlg.ShowDialog(this) == DialogResult.OK ) {
						MainForm.UseWaitCursorForLongOperation();
						MainForm.CurConnectController.SetSqlServerMaxMemory(dlg.SqlServerMaxMemorySize);
						txtDatabaseInfo.Text = GetCurrentDbInfo();
					}
				}
            } catch ( VDException ex ) {
                MainForm.TreatVDException( ex );
            }
        } // SetServerProps_CmdExecuteHandler
		
		#endregion
        
		#region Database List Handling
		
		/// <summary>
		/// Обновляет список баз данных и выбирает базу прежде выбранную
		/// </summary>
		private void RefreshDatabaseList() {

			// Failures in fetching the list are reported as VDException; the tree keeps whatever
			// was built before the error.
			try { // перстрахуемся от SQL ошибок

				treDatabases.BeginUpdate();

                // Remembers the selected node's Name, which for database nodes equals the database
                // name. The root's Name "Node0" never matches a child key, so a selected root
                // stays the root.
                string oldDB = "";
				if (treDatabases.SelectedNode != null) {
					oldDB = treDatabases.SelectedNode.Name; // запомним выделенный ранее элемент
				}

				// The root node shows the connected server's name.
				treDatabases.Nodes[0].Text = MainForm.TheForm.ServerName; // имя текущего сервера
				treDatabases.Nodes[0].Nodes.Clear();

				VDEConnectionController connCont = MainForm.CurConnectController;
				string[] list = connCont.DBList();
				
				// Each database node gets the Tag "database", which drag handling and the command
				// rules test, and its name as key for later look-ups.
				foreach ( string str in list ) {
					TreeNode node = new TreeNode(str);
					node.Tag = "database";
					node.Name = str;
					treDatabases.Nodes[0].Nodes.Add( node );
				}
				
				treDatabases.Nodes[0].ExpandAll();
				
				// переустановка выбранного элемента
				treDatabases.SelectedNode = treDatabases.Nodes[0].Nodes.ContainsKey(oldDB) ? treDatabases.Nodes[0].Nodes[oldDB] : treDatabases.Nodes[0];

				// Called directly because assigning SelectedNode does not raise AfterSelect when
				// the root node stays selected, and the context menu and info box still need
				// rebuilding.
				SelectDatabaseListItem();
				
			} catch (VDException ex) {
                MainForm.TreatVDException( ex );
			}

			// Runs after the catch so the tree resumes painting even after a reported VDException.
			treDatabases.EndUpdate();
		} // RefreshDatabaseList
		
		/// <summary>
		/// Возвращает имя текущей базы данных
		/// </summary>
		private string GetCurrentDbName() {
			// Level 1 is a database node; the root or no selection gives an empty string, which
			// clear and delete treat as nothing to do.
			if (treDatabases.SelectedNode != null) {
				if (treDatabases.SelectedNode.Level == 1) {
					return treDatabases.SelectedNode.Text;
				}
			}
			return string.Empty;
		} // GetCurrentDbName
		
		/// <summary>
		/// Возвращает примерную информацию о текущей базе данных
		/// </summary>
		private string GetCurrentDbInfo() {
			
			// The root node shows server memory and version. Byte values are divided by 1024 *
			// 1024 to get megabytes, so 8589934592 bytes becomes 8192.
			if ( treDatabases.SelectedNode.Level == 0 ) { // корневой(только сервер)

				try {
					
					ulong nSqlServerMaxMem, nSqlServerAllocMem, nPhysicalMemTotal, nPhysicalMemAvailable;
					MainForm.CurConnectController.GetServerMemory( out nSqlServerMaxMem, out nSqlServerAllocMem, out nPhysicalMemTotal, out nPhysicalMemAvailable );
					nSqlServerAllocMem /= 1024 * 1024; nSqlServerMaxMem /= 1024 * 1024; nPhysicalMemAvailable /= 1024 * 1024; nPhysicalMemTotal /= 1024 * 1024;

                    string version = MainForm.CurConnectController.GetSQLServerVersion();

					// The megabyte value of the memory limit is cached for the server settings
					// dialog.
					m_MaxSqlServerMemorySize = (uint)nSqlServerMaxMem;

					return string.Format( ResourceLoaderStr.GetString("ManageDB_DBMSInfo"), version, nSqlServerAllocMem, nSqlServerMaxMem, nPhysicalMemAvailable, nPhysicalMemTotal );
					
				} catch (VDException ex) {
					MainForm.TreatVDException(ex);
					
                    // On failure the root switches to the disabled server icon and the error's
                    // message, reason and recommendation become the info text.
                    treDatabases.SelectedNode.SelectedImageKey = "ServerDisabled";
    				treDatabases.SelectedNode.ImageKey = "ServerDisabled";
					
					return ex.Message + "\r\n" + ex.Reason + "\r\n" + ex.Recomendation;
				}

			} else { // подробная информация о БД

				// A database node shows the properties returned by GetDBProperties for its name.
				DBPropertiesDO dbProperties;

				try {

					dbProperties = MainForm.CurConnectController.GetDBProperties(treDatabases.SelectedNode.Text);

				} catch (VDException ex) {
					MainForm.TreatVDException(ex);
					// Clearing the Tag disables backup and clear for this node and stops it from
					// being dragged, since those checks need a non-null Tag.
					treDatabases.SelectedNode.Tag = null;
					
                    treDatabases.SelectedNode.SelectedImageKey = "DatabaseDisabled";
					treDatabases.SelectedNode.ImageKey = "DatabaseDisabled";
					
					return ex.Message + "\r\n" + ex.Reason + "\r\n" + ex.Recomendation;
				}

				// DateTime.MinValue means the bound is unset and is left out; with only a start
				// date the text is that date followed by " - ".
				string timeBeginEnd = "";
				if (dbProperties.Properties.DateTimeBegin != DateTime.MinValue) {
					timeBeginEnd += dbProperties.Properties.DateTimeBegin.ToShortDateString();
				}
				timeBeginEnd += " - ";
				if (dbProperties.Properties.DateTimeEnd != DateTime.MinValue) {
					timeBeginEnd += dbProperties.Properties.DateTimeEnd.ToShortDateString();
				}
				
				// Integer division to whole megabytes: 5000000000 bytes gives 4768.
				long discFreeSize = dbProperties.DiscFreeSize / 1024 / 1024;
				long discTotalSize = dbProperties.DiscTotalSize / 1024 / 1024;
				string discInfo = string.Format(ResourceLoaderStr.GetString("DPDatabaseProp_lblDiskInfo"), discFreeSize, discTotalSize);

				// сведения о наличиии записей в БД
                Dictionary<string, DataPartInfo> DataPartInfo = dbProperties.DataPartInfo;
				// Running total in megabytes that AddDataInfo increases for every part that has
				// files.
				float summaryDataSize = 0;
				string dataInfo = string.Empty; 
	
				// Only these five part keys are described, in this order; other keys in the
				// dictionary are ignored. Sizes are turned into float megabytes before being
				// passed on.
				if (DataPartInfo.ContainsKey("data_trends")) {
					dataInfo += AddDataInfo("DPDatabaseProp_Trends", DataPartInfo["data_trends"].FilesCount, DataPartInfo["data_trends"].Size / 1024.0f / 1024.0f, ref summaryDataSize);
				}
				if (DataPartInfo.ContainsKey("data_signals")) {
					dataInfo += AddDataInfo("DPDatabaseProp_Waves", DataPartInfo["data_signals"].FilesCount, DataPartInfo["data_signals"].Size / 1024.0f / 1024.0f, ref summaryDataSize);
				}
				if (DataPartInfo.ContainsKey("data_stopways")) {
					dataInfo += AddDataInfo("DPDatabaseProp_Stopways", DataPartInfo["data_stopways"].FilesCount, DataPartInfo["data_stopways"].Size / 1024.0f / 1024.0f, ref summaryDataSize);
				}
				if (DataPartInfo.ContainsKey("data_bumptest")) {
					dataInfo += AddDataInfo("DPDatabaseProp_BumpTests", DataPartInfo["data_bumptest"].FilesCount, DataPartInfo["data_bumptest"].Size / 1024.0f / 1024.0f, ref summaryDataSize);
				}
				if (DataPartInfo.ContainsKey("event_log")) {
					dataInfo += AddDataInfo("DPDatabaseProp_EventLog", DataPartInfo["event_log"].FilesCount, DataPartInfo["event_log"].Size / 1024.0f / 1024.0f, ref summaryDataSize);
				}
				
				// Every part text ends in ", ", so the character two places from the end is the
				// trailing comma, and Remove cuts that comma and the space after the last part.
				if (dataInfo.Length != 0 && dataInfo[dataInfo.Length-2] == ',') {
					dataInfo = dataInfo.Remove(dataInfo.Length-2);
				}
				
				// информация о размере структуры
				string structSizeInfo = string.Empty;
				
				// The structure part uses integer megabytes, and the limit is given in kilobytes,
				// so a MaxSizeKb of 2097152 shows as 2048.
				if (DataPartInfo.ContainsKey("data_sql")) {
					structSizeInfo = string.Format(ResourceLoaderStr.GetString("DPDatabaseProp_lblStructSize"), DataPartInfo["data_sql"].Size / 1024 / 1024, dbProperties.Properties.MaxSizeKb / 1024);
				}
				
				// The total uses three decimals below 1 MB and two otherwise, so 0.25 becomes
				// "0.250" and 12.5 becomes "12.50", with group and decimal signs of the current
				// culture.
				return string.Format(ResourceLoaderStr.GetString("ManageDB_DBInfo"), dbProperties.Properties.Name, dbProperties.Properties.Comments, dbProperties.DateCreated.ToShortDateString(), timeBeginEnd, dbProperties.Properties.Version, Path.GetDirectoryName(dbProperties.Properties.File), discInfo, structSizeInfo, summaryDataSize.ToString(summaryDataSize < 1.0 ? "N3" : "N2"), dataInfo, dbProperties.Properties.DBServer);
			}
		} // GetCurrentDbInfo
		
		/// <summary>
		/// Returns the caption, the formatted size and the file count, followed by ", ". A part
		/// with no files adds nothing to the text or to the total.
		/// </summary>
		private static string AddDataInfo(string captionRes, long filesCount, float sizeMb, ref float summaryDataSize) {
			if (filesCount == 0) {
					return string.Empty;
			}
			string caption = ResourceLoaderStr.GetString(captionRes);
			summaryDataSize += sizeMb;
			// Same rule as the total: three decimals below 1 MB, two from 1 MB upward.
			string dataSize = sizeMb.ToString(sizeMb < 1.0 ? "N3" : "N2");
			caption += " " + string.Format(ResourceLoaderStr.GetString("ManageDB_DataPartInfo"), dataSize, filesCount) + ", ";
			return caption;
		} // AddDataInfo
		
		#endregion
		
		#region Archive File List Handling

		/// <summary>
		/// Обновляет список архивов и выбирает архив прежде выбранный
		/// </summary>
		private void RefreshArchiveFileList() {
			
			// Any exception, such as a missing folder, is swallowed, leaving the tree as far as it
			// was filled; finally resumes painting in every case.
			try {
				
				treArchives.BeginUpdate();
				
				string oldArchive = "";
				if (treArchives.SelectedNode != null) {
					// запомним выделенный ранее элемент
					oldArchive = treArchives.SelectedNode.Name; 
				}
				
				// The root text is the archive folder path, which other methods combine with a
				// file name to get an archive's full path.
				treArchives.Nodes[0].Text = Settings.Default.ManageDB_ArchiveFolder;
				
				treArchives.Nodes[0].Nodes.Clear();
				
				DirectoryInfo di = new DirectoryInfo(Settings.Default.ManageDB_ArchiveFolder);
				// Only .zip files directly in the folder are listed; subfolders are not searched.
				FileInfo[] files = di.GetFiles("*.zip");
				
				foreach (FileInfo file in files) {
					TreeNode node = new TreeNode(file.Name);
					// Archive nodes are tagged "archive" for drag handling and keyed by file name.
					node.Tag = "archive";
					node.Name = file.Name;
					treArchives.Nodes[0].Nodes.Add( node );
				}
				
				treArchives.Nodes[0].ExpandAll();
				
				// переустановка выбранного элемента
				treArchives.SelectedNode = treArchives.Nodes[0].Nodes.ContainsKey(oldArchive) ? treArchives.Nodes[0].Nodes[oldArchive] : treArchives.Nodes[0];
				
				bool unsupportedVersion;
				// Inspecting the selection here also sets the format flags; the
				// unsupported-version result itself is not used.
				txtArchiveInfo.Text = GetCurrentArchiveFileInfo(out unsupportedVersion, string.Empty);
				
			} catch {
			} finally {
				treArchives.EndUpdate();
			}
		} // RefreshArchiveFileList
		
		/// <summary>
		/// Возвращает имя текущего архива
		/// </summary>
		private string GetCurrentArchiveFileName() {
			// Level 1 is an archive node; the root or no selection gives an empty string.
			if (treArchives.SelectedNode != null) {
				if (treArchives.SelectedNode.Level == 1) {
					return treArchives.SelectedNode.Text;
				}
			}
			return string.Empty;
		} // GetCurrentArchiveFileName
		
		/// <summary>
		/// Возвращает примерную информацию о текущем архиве
		/// </summary>
		private string GetCurrentArchiveFileInfo(out bool unsupportedVersion, string fileName) {
			
            // Both flags are reset first, so every path but the accepted .ini branch leaves
            // m_VDStandartArchiveFormat false. When the root is selected and no file is given, the
            // prompt text is returned and m_ErrorArchiveFormat keeps its previous value.
            m_VDStandartArchiveFormat = false;
            unsupportedVersion = false;
            if (string.IsNullOrEmpty(fileName) && treArchives.SelectedNode != null && treArchives.SelectedNode.Level == 0) {
				return ResourceLoaderStr.GetString("ManageDB_txtArchiveInfo_Select");
			}
			
			// An explicit file name comes from drag and drop; otherwise the selected archive in
			// the current folder is used.
			string archiveName = string.IsNullOrEmpty(fileName) ? Path.Combine(treArchives.Nodes[0].Text, GetCurrentArchiveFileName()) : fileName;
			
			// An explicit file, or a selected file that no longer exists, reloads the list. That
			// reload calls this method again for the selection, and this call then goes on with
			// archiveName and overwrites the flags.
			if (!string.IsNullOrEmpty(fileName) || !File.Exists(archiveName)) {
				RefreshArchiveFileList();
				m_VDStandartArchiveFormat = false;
			}
			
			// Read returns null when the zip has no usable backup.xml; then the .ini based format
			// is tried below.
			ArchiveInfoReader reader = new ArchiveInfoReader(archiveName);
			ArchiveInfo archiveInfo = reader.Read(out unsupportedVersion);
			
			// A missing info marks the archive as an error; when info exists, the error flag
			// follows the unsupported-version result instead.
			m_ErrorArchiveFormat = archiveInfo == null;
			
			if (archiveInfo != null) {
				
				m_ErrorArchiveFormat = unsupportedVersion;
				// Sizes are shown in megabytes with at most one decimal: 1572864 bytes shows as
				// "1.5" and 1048576 as "1". The units are printed as their integer value.
				return String.Format(ResourceLoaderStr.GetString("ManageDB_txtArchiveInfo_Info"),
					archiveInfo.ArchiveCreationDate,
					archiveInfo.Comment,
					(archiveInfo.ArchiveFileSize / 1024.0 / 1024.0).ToString("0.#"),
					archiveInfo.DatabaseVersion,
					(archiveInfo.DatabaseSize / 1024.0 / 1024.0).ToString("0.#"),
					(int)archiveInfo.DatabaseCalcNotation,
					archiveInfo.ProgramVersion, 
					unsupportedVersion ? ResourceLoaderStr.GetString("ManageDB_txtArchiveInfo_UnsupportedVersion") : ""); 
			
			} else {
				
                // Archives in the .ini format start as unsupported. They are accepted only when
                // CompatibleMajor is at least 22, the archive language is ENU or RUS, and the
                // program is not running in ENU with an archive of another language. Running RUS
                // with an ENU archive is accepted; running ENU with a RUS archive gets the
                // language message.
                VDStandartArchiveInfoReader vdsReader = new VDStandartArchiveInfoReader(archiveName);
                if (vdsReader.IsVDStandartArchive) {
                    unsupportedVersion = true;
                    if (vdsReader.CompatibleMajor >= 22) {
                            if ((vdsReader.LangID == (int)LangID.ENU) || (vdsReader.LangID == (int)LangID.RUS)) {
                                if ((CommonLocaleInfo.GetVdeRunningLanguage() == (int)LangID.ENU) && (CommonLocaleInfo.GetVdeRunningLanguage() != vdsReader.LangID)) {
                                    return ResourceLoaderStr.GetString("ManageDB_txtArchiveInfo_VDSArchiveIncompatibleLanguage");
                                } else {
                                    // Acceptance clears both error indicators, selects the .ini
                                    // restore path and keeps the archive's units for RestoreDB.
                                    m_ErrorArchiveFormat = false;
                                    unsupportedVersion = false;
                                    m_VDStandartArchiveFormat = true;
                                    m_VDStandartArchiveCalcNotation = vdsReader.CalcNotation;
                                    return String.Format(ResourceLoaderStr.GetString("ManageDB_txtArchiveInfo_VDSArchive"), vdsReader.Major, vdsReader.Minor);
                                }
                            }
                    }
                    // Rejected .ini archives keep m_ErrorArchiveFormat true from above, so restore
                    // stays disabled.
                    return ResourceLoaderStr.GetString("ManageDB_txtArchiveInfo_VDSArchiveIncompatibleVersion");
                }
                // Neither format was recognised; the error flag is already true.
                return ResourceLoaderStr.GetString("ManageDB_txtArchiveInfo_Error");
			}
			
		} // GetCurrentArchiveFileInfo
		
		#endregion
		
		#region UsersForm Handling

		/// <summary>
		/// Set by AddGroupToListView to the id of the last group whose rights contain "A"; it stays
		/// Guid.Empty until groups are loaded.
		/// </summary>
		private Guid m_adminGroupGuid = Guid.Empty;
		/// <summary>
		/// A fresh random id per window, used for the synthetic third-party client group and its
		/// single user row, so the user handlers can tell these apart from server groups.
		/// </summary>
		private readonly Guid m_sqlClientGuid = Guid.NewGuid();

		
		/// <summary>
		/// Culture-sensitive comparison of account names, used to sort each group's user list.
		/// </summary>
		private static int CompareByName(UserInfoDO x, UserInfoDO y) {
			return x.Name.CompareTo(y.Name);
		}  // CompareByName
		
		/// <summary>
		/// Sorts groups with longer rights strings first, so "ARSWEM" comes before "RS"; List.Sort
		/// is not stable, so groups of equal length may come in any order.
		/// </summary>
		private static int CompareByRights(GroupInfoDO x, GroupInfoDO y) {
			if( x.GroupRights.Length > y.GroupRights.Length ) {
				return -1;
			} else if( x.GroupRights.Length < y.GroupRights.Length ) {
				return 1;
			} else {
				return 0;
			}
		}// CompareGroupDOByRights

		/// <summary>
		/// Builds the users tab only for a user whose rights contain "A"; otherwise the tab is
		/// removed from the control, and this method never adds it back.
		/// </summary>
		private void InitializeUsersTabData() {
			try {
				
				bool isCurrentUserAdmin = false;
				if (MainForm.TheForm.UserRights != null) {
					isCurrentUserAdmin = MainForm.TheForm.UserRights.Contains("A");
				}
				
				if (!isCurrentUserAdmin) {
					
					tabControl.TabPages.Remove(tbpUsers);
					
				} else {
					
					// ListView.Clear removes columns as well as items, so both columns are added
					// again on every call; a width of -2 sizes the second column to fit its
					// header.
					lstvPolicy.Clear();
					lstvPolicy.Columns.Add(ResourceLoaderStr.GetString("ManageDB_User"), 200, HorizontalAlignment.Left);
					lstvPolicy.Columns.Add(ResourceLoaderStr.GetString("ManageDB_LocalConnPolicy"), -2, HorizontalAlignment.Left);

					lstvUserGroups.BeginUpdate();
					lstvUserGroups.Clear();
					
					List<GroupInfoDO> groupsList = MainForm.CurConnectController.GetGroupsList();
					
					// Groups with the most rights come first.
					groupsList.Sort( CompareByRights );
					
					for (int i = 0; i < groupsList.Count; i++) {
						GroupInfoDO groupInfoDO = groupsList[i];
						// Подсветка по выделению
						AddGroupToListView(groupInfoDO, true);
					}

					// A synthetic group with empty rights and the window's own id is appended
					// after the server's groups to represent third-party clients.
					GroupInfoDO sqlGroupInfo = new GroupInfoDO();
					sqlGroupInfo.GroupID = m_sqlClientGuid;
					sqlGroupInfo.GroupName = ResourceLoaderStr.GetString("ManageDB_ThirdPartySQLClient");
					sqlGroupInfo.GroupRights = "";

					AddGroupToListView(sqlGroupInfo, true);
					
					lstvUserGroups.EndUpdate();
				}
				
			} catch (VDException ex) {
				MainForm.TreatVDException(ex);
			}
			
		} // InitializeUsersTabData

		/// <summary>
		/// Admin groups (rights with "A") and the synthetic group get the single-user icon, all
		/// others the group icon. The admin group's id is stored here for the user handlers.
		/// </summary>
		private void AddGroupToListView(GroupInfoDO groupInfoDO, bool Selected) {

			ListViewItem item = new ListViewItem(groupInfoDO.GroupName, 0);
			
			if( groupInfoDO.GroupRights.Contains("A") ) 
			{
				m_adminGroupGuid = groupInfoDO.GroupID;
				item.ImageKey = "User";
			} else if( groupInfoDO.GroupID == m_sqlClientGuid ) {
				item.ImageKey = "User";
			} else {
				item.ImageKey = "Users";
			}
			
			item.Selected = Selected;
			item.Tag = groupInfoDO;
			
			lstvUserGroups.Items.Add( item );
		} // AddGroupToListView

		/// <summary>
		/// The second column tells whether the account is marked as having no local password.
		/// </summary>
		private void AddUserToListView(UserInfoDO userInfoDO, bool Selected) {

            ListViewItem item = new ListViewItem( userInfoDO.Name, 0 );

			item.ImageKey = "User";

			item.Selected = Selected;
			
			if ( userInfoDO.IsNotLocalPassword ) {
				item.SubItems.Add(ResourceLoaderStr.GetString("ManageDB_IsNotLocalPassword"));
			} else {
				item.SubItems.Add(ResourceLoaderStr.GetString("ManageDB_IsLocalPassword"));
			}
			
            item.Tag = userInfoDO;

            lstvPolicy.Items.Add(item);
			
		} // AddUserToListView
		
		/// <summary>
		/// The synthetic row gets a UserInfoDO with the window's client id, which
		/// EditUser_CmdExecuteHandler uses to pick the third-party branch. Its second column is
		/// marked as not applicable.
		/// </summary>
		private void AddSQLUserToListView(string UserName, bool Selected) {

            ListViewItem item = new ListViewItem(UserName, 0);

			item.ImageKey = "User";

			item.Selected = Selected;

            UserInfoDO uInfo = new UserInfoDO();
            uInfo.Name = UserName;
            uInfo.GroupID = m_sqlClientGuid;
            item.Tag = uInfo;

            lstvPolicy.Items.Add(item);
			item.SubItems.Add(ResourceLoaderStr.GetString("ManageDB_NotApplicableLocalPassword"));
			
		} // AddSQLUserToListView

        /// <summary>
        /// Adds an account to the selected group, but only to an ordinary group; for the admin or
        /// synthetic group the command does nothing. A null result from AddUser means the name is
        /// already taken.
        /// </summary>
        private void AddUser_CmdExecuteHandler(Command cmd) {

            try {
                GroupInfoDO groupInfoDO = null;
                if (lstvUserGroups.SelectedItems.Count > 0) {
                    ListViewItem item = lstvUserGroups.SelectedItems[0];
                    groupInfoDO = item.Tag as GroupInfoDO;
                }

                if ((groupInfoDO.GroupID != m_adminGroupGuid)
                    && (groupInfoDO.GroupID != m_sqlClientGuid)) {

					// Starts with an empty name and passes true as the third argument.
					DlgAddUser dlgAdd = new DlgAddUser(string.Format(ResourceLoaderStr.GetString("ManageDB_CreateNewUser"), groupInfoDO.GroupName), "", true);
					if (dlgAdd.ShowDialog() == DialogResult.OK) {

						MainForm.UseWaitCursorForLongOperation();

						UserInfoDO userInfoDO = MainForm.CurConnectController.AddUser(dlgAdd.UserName, dlgAdd.Password, groupInfoDO.GroupID, dlgAdd.IsNoLocalPassword);
						if (userInfoDO != null) {
							// Подсветка по выделению
							AddUserToListView(userInfoDO, true);
						} else {
							MessageBox.Show(ResourceLoaderStr.GetString("ManageDB_UserWithSameNameAlreadyExists"), ResourceLoaderStr.GetString("InformationText"), MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
					}
				}
            } catch (VDException ex) {
                MainForm.TreatVDException(ex);
            }
		} // AddUser_CmdExecuteHandler
		
		private void AddUser_CmdUpdateHandler(Command cmd) {
			UpdateButtons();
		} // AddUser_CmdUpdateHandler

        /// <summary>
        /// Editing goes one of three ways depending on the account's group id: admin accounts can
        /// be renamed and get a new password, ordinary accounts get a password change only, and the
        /// synthetic row reconfigures the program's server user.
        /// </summary>
        private void EditUser_CmdExecuteHandler(Command cmd) {
			
			if (lstvPolicy.SelectedItems.Count == 0)
                return;
            try {
                ListViewItem item = lstvPolicy.SelectedItems[0];
                UserInfoDO userInfoDO = item.Tag as UserInfoDO;
				

				if (userInfoDO.GroupID == m_adminGroupGuid) {
					
					DlgAddUser dlgAdd = new DlgAddUser(ResourceLoaderStr.GetString("ManageDB_ChangeAdmin"), userInfoDO.Name, userInfoDO.IsNotLocalPassword);
					if (dlgAdd.ShowDialog() == DialogResult.OK) {
						
						MainForm.UseWaitCursorForLongOperation();
						
						userInfoDO.Name = dlgAdd.UserName;
						// The inner catch turns a login already in use into a warning; any other
						// VDException reaches the outer handler.
						try {
							userInfoDO = MainForm.CurConnectController.ChangeAdmin(userInfoDO, dlgAdd.Password, dlgAdd.IsNoLocalPassword);
							if (userInfoDO != null) {
								// Clearing sub items also drops the one that holds the item text,
								// so the text and the policy column are set again afterwards.
								item.SubItems.Clear();
								item.Text = userInfoDO.Name;
								item.ImageKey = "User";
								item.Selected = true;
								if (userInfoDO.IsNotLocalPassword) {
									item.SubItems.Add(ResourceLoaderStr.GetString("ManageDB_IsNotLocalPassword"));
								} else {
									item.SubItems.Add(ResourceLoaderStr.GetString("ManageDB_IsLocalPassword"));
								}
								item.Tag = userInfoDO;
							}
						} catch (VDESLoginIsInUse) {
							MessageBox.Show(MainForm.TheForm, string.Format(ResourceLoaderStr.GetString("ManageDB_LoginIsAlreadyExists"), dlgAdd.UserName), ResourceLoaderStr.GetString("WarningText"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
						}
					}
					
				} else if (userInfoDO.GroupID != m_sqlClientGuid) {
					
					// Ordinary accounts keep their name; only the password and the
					// no-local-password setting change.
					DlgChangePassword dlg = new DlgChangePassword(string.Format(ResourceLoaderStr.GetString("ManageDB_ChangePasswordUser"), userInfoDO.Name), userInfoDO.IsNotLocalPassword);
					if (dlg.ShowDialog() == DialogResult.OK) {

						MainForm.UseWaitCursorForLongOperation();

						userInfoDO = MainForm.CurConnectController.ChangeUser(userInfoDO, dlg.Password, dlg.IsNoLocalPassword);
						item.SubItems.Clear();
						item.Text = userInfoDO.Name;
						item.ImageKey = "User";
						item.Selected = true;
						if (userInfoDO.IsNotLocalPassword) {
							item.SubItems.Add(ResourceLoaderStr.GetString("ManageDB_IsNotLocalPassword"));
						} else {
							item.SubItems.Add(ResourceLoaderStr.GetString("ManageDB_IsLocalPassword"));
						}
						item.Tag = userInfoDO;
					}
				} else {
					
					// The third-party change needs confirmation; a false result from SetPrgUser
					// shows a warning and refreshes the event log icon.
					if (MessageBox.Show(MainForm.TheForm, ResourceLoaderStr.GetString("ManageDB_ChangeThirdPartySQLClient"),  ResourceLoaderStr.GetString("WarningText"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) {
						return;
					}

					MainForm.UseWaitCursorForLongOperation();

					if (!MainForm.CurConnectController.SetPrgUser()) {
						MessageBox.Show(MainForm.TheForm, ResourceLoaderStr.GetString("ManageDB_EditSQLUserHasErrors"),  ResourceLoaderStr.GetString("WarningText"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
						MainForm.UpdateEventLogIcon();
					}
				}

			} catch (VDException ex) {
				MainForm.TreatVDException(ex);
            }
        } // EditUser_CmdExecuteHandler

		private void EditUser_CmdUpdateHandler(Command cmd) {
			UpdateButtons();
		} // EditUser_CmdUpdateHandler

		/// <summary>
		/// Deletes the selected account after a confirmation defaulting to No, then moves the
		/// selection up one row. Deleting row 2 selects row 1; deleting row 0 selects the new row 0
		/// if any rows remain.
		/// </summary>
		private void DeleteUser_CmdExecuteHandler(Command cmd) {

			if (lstvPolicy.SelectedItems.Count == 0)
                return;
            try {
                ListViewItem item = lstvPolicy.SelectedItems[0];
                UserInfoDO userInfoDO = item.Tag as UserInfoDO;

				if (MessageBox.Show(MainForm.TheForm, ResourceLoaderStr.GetString("ManageDB_QueryDeleteUserAccount_Text"), ResourceLoaderStr.GetString("ManageDB_QueryDeleteUserAccount_Title"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes) {
					return;
				}

				MainForm.UseWaitCursorForLongOperation();

				MainForm.CurConnectController.DeleteUser(userInfoDO);
				
				int index = item.Index;
				lstvPolicy.Items.Remove(item);
				
				if (index > 0) {
					lstvPolicy.Items[index-1].Selected = true;
					lstvPolicy.Items[index-1].Focused = true;
				} else if (lstvPolicy.Items.Count > 0) {
					lstvPolicy.Items[0].Selected = true;
					lstvPolicy.Items[0].Focused = true;
				}

			} catch (VDException ex) {
				MainForm.TreatVDException(ex);
            }
		} // DeleteUser_CmdExecuteHandler
		
		private void DeleteUser_CmdUpdateHandler(Command cmd) {
			UpdateButtons();
		} // DeleteUser_CmdUpdateHandler

		/// <summary>
		/// Exports the program's server user commands to a file the user picks. The lines are
		/// joined by line breaks with none after the last one, so ["a","b","c"] is written as three
		/// lines without a trailing newline.
		/// </summary>
		private void ExportUser_CmdExecuteHandler(Command cmd) {

			try {
				string fileName = "";
				
				// диалог выбора файла сохранения
				using (SaveFileDialog dlg = new SaveFileDialog()) {
					dlg.CheckPathExists = true;
					dlg.AddExtension = true;
					dlg.OverwritePrompt = true;
					dlg.Title = ResourceLoaderStr.GetString("ManageDB_ExportUserAccount_Title");
					dlg.Filter = ResourceLoaderStr.GetString("ManageDB_ExportUserAccount_FileTypes");
					if (dlg.ShowDialog() != DialogResult.OK || string.IsNullOrEmpty(dlg.FileName)) {
						return;
					}
					fileName = dlg.FileName;
				}

				// Repaints the window so the closed dialog's area is redrawn before the wait.
				Refresh();

				MainForm.UseWaitCursorForLongOperation();
				
				string[] arrODBCCmd = MainForm.CurConnectController.GetPrgUser();
				// A null or empty result is reported as a failed export and nothing is written.
				if (arrODBCCmd == null || arrODBCCmd.Length == 0) {
					MessageBox.Show(MainForm.TheForm, ResourceLoaderStr.GetString("ManageDB_ExportUserAccount_Failed"), ResourceLoaderStr.GetString("ManageDB_ExportUserAccount_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					MainForm.UpdateEventLogIcon();
					return;
				}
					
				// StreamWriter opened on a path writes UTF-8 without a byte order mark and
				// replaces an existing file, which the dialog has already confirmed.
				using (StreamWriter sw = new StreamWriter( fileName )) {
					for(int i = 0; i < arrODBCCmd.Length-1; ++i) {
						sw.WriteLine( arrODBCCmd[i] );
					}
					sw.Write( arrODBCCmd[arrODBCCmd.Length-1] );
				}

				MessageBox.Show(MainForm.TheForm, string.Format(ResourceLoaderStr.GetString("ManageDB_ExportUserAccount_OK"), fileName), ResourceLoaderStr.GetString("ManageDB_ExportUserAccount_Title"), MessageBoxButtons.OK, MessageBoxIcon.Information);
				
				
			} catch (VDException ex) {
				MainForm.TreatVDException(ex);
            }
		} // ExportUser_CmdExecuteHandler

		private void ExportUser_CmdUpdateHandler(Command cmd) {
			UpdateButtons();
		} // ExportUser_CmdUpdateHandler

        /// <summary>
        /// On group selection, builds the rights description and lists the group's accounts. Right
        /// letters are described in the fixed order R, S, W, E, M, A whatever their order in the
        /// string, so "WR" gives the prefix, then the R text, then the W text.
        /// </summary>
        private void lstvUserGroups_SelectedIndexChanged( object sender, EventArgs e ) {
            try {
				
                if ( lstvUserGroups.SelectedItems.Count > 0 ) {
					
                    ListViewItem item = lstvUserGroups.SelectedItems[0];
                    
					GroupInfoDO groupInfoDO = item.Tag as GroupInfoDO;
					
					// An item without a group object ends here before anything is cleared.
					if (groupInfoDO == null) return;
					
					txtShortDescription.Text = "";
					
					// Only groups with some rights get the prefix; the synthetic group has empty
					// rights and gets an empty description.
					if (groupInfoDO.GroupRights != "") {
						txtShortDescription.Text = ResourceLoaderStr.GetString("ManageDB_Rights");
					}
					
					if (groupInfoDO.GroupRights.Contains("R")) {
						txtShortDescription.Text += ResourceLoaderStr.GetString("ManageDB_R");
					}
					if (groupInfoDO.GroupRights.Contains("S")) {
						txtShortDescription.Text += ResourceLoaderStr.GetString("ManageDB_S");
					}
					if (groupInfoDO.GroupRights.Contains("W")) {
						txtShortDescription.Text += ResourceLoaderStr.GetString("ManageDB_W");
					}
					if (groupInfoDO.GroupRights.Contains("E")) {
						txtShortDescription.Text += ResourceLoaderStr.GetString("ManageDB_E");
					}
                    if (groupInfoDO.GroupRights.Contains("M")) {
                        txtShortDescription.Text += ResourceLoaderStr.GetString("ManageDB_M");
                    }
					if (groupInfoDO.GroupRights.Contains("A")) {
						txtShortDescription.Text += ResourceLoaderStr.GetString("ManageDB_A");
					}
					
					lstvPolicy.BeginUpdate();
					lstvPolicy.Items.Clear();

                    if (groupInfoDO.GroupID != m_sqlClientGuid) {
                        // The full account list is fetched on each selection and filtered by group
                        // id on the client.
                        List<UserInfoDO> userInfoDOList = MainForm.CurConnectController.GetUsersList();

                        userInfoDOList.Sort(CompareByName);

                        for (int i = 0; i < userInfoDOList.Count; i++) {
                            UserInfoDO userInfoDO = userInfoDOList[i];

                            if (groupInfoDO.GroupID == userInfoDO.GroupID) {
                                // Выделение по подсветке
                                AddUserToListView(userInfoDO, true);
                            }
                        }
                    } else {
                        // The synthetic group always shows one row named like the group itself.
                        AddSQLUserToListView(ResourceLoaderStr.GetString("ManageDB_ThirdPartySQLClient"), true);
                    }
					lstvPolicy.EndUpdate();
					
					UpdateButtons();
				} else {
					// With nothing selected both panes are emptied; the command state is left to
					// UpdateButtons through the commands' update handlers.
					txtShortDescription.Text = "";
					lstvPolicy.Items.Clear();
				}
			}  catch (VDException ex) {
             	MainForm.TreatVDException(ex);
            }
        } // lstvUserGroups_SelectedIndexChanged

		/// <summary>
		/// Sets each user tool bar button's Enabled and the matching menu item's Visible in one
		/// chained assignment. Ordinary group: add always, edit and delete when an account is
		/// selected. Admin group: edit only. Synthetic group: edit and export.
		/// </summary>
		private void UpdateButtons() {
			
			GroupInfoDO groupInfoDO = null;
			
			if (lstvUserGroups.SelectedItems.Count > 0) {
				ListViewItem item = lstvUserGroups.SelectedItems[0];
				groupInfoDO = item.Tag as GroupInfoDO;
			}

			if ( !Visible || groupInfoDO == null ) {
			
				// A hidden window or no selected group turns every action off and hides the
				// context menu.
				butAddUser.Enabled = mnuAddUser.Visible = false;
				butEditUser.Enabled = mnuEditUser.Visible = false;
			    butDeleteUser.Enabled = mnuDeleteUser.Visible = false;
			    butExportUser.Enabled = mnuExportUser.Visible = false;
			    
			    cmnuUsers.Visible = false;
			    
			    return;
			    
			}
			
			bool isListSelected = lstvPolicy.SelectedItems.Count > 0;
					
			if (groupInfoDO.GroupID != m_adminGroupGuid && groupInfoDO.GroupID != m_sqlClientGuid) {
				
				butAddUser.Enabled = mnuAddUser.Visible = true;
				butEditUser.Enabled = mnuEditUser.Visible = isListSelected;
				butDeleteUser.Enabled = mnuDeleteUser.Visible = isListSelected;
				butExportUser.Enabled = mnuExportUser.Visible = false;
				
			} else if (groupInfoDO.GroupID == m_adminGroupGuid) {
				
				butAddUser.Enabled = mnuAddUser.Visible = false;
				butEditUser.Enabled = mnuEditUser.Visible = isListSelected;
				butDeleteUser.Enabled = mnuDeleteUser.Visible = false;
				butExportUser.Enabled = mnuExportUser.Visible = false;
				
			} else if (groupInfoDO.GroupID == m_sqlClientGuid) {
				
				butAddUser.Enabled = mnuAddUser.Visible = false;
				butEditUser.Enabled = mnuEditUser.Visible = isListSelected;
				butDeleteUser.Enabled = mnuDeleteUser.Visible = false;
				butExportUser.Enabled = mnuExportUser.Visible = isListSelected;
				
			}
			
			// The context menu is hidden when add, edit and delete are all hidden, even if export
			// alone is visible.
			if (!mnuAddUser.Visible && !mnuEditUser.Visible && !mnuDeleteUser.Visible) {
				cmnuUsers.Visible = false;
				return;
			}
			
			if (!cmnuUsers.Visible) {
				cmnuUsers.Visible = true;
			}
		
		} // UpdateButtons

		#endregion
		
		#region Tab Control Handling

		/// <summary>
		/// Swaps the main form's tool strip on tab changes: leaving a tab unbinds the strip kept in
		/// its Tag, and selecting binds the one kept in the Tag of the selected tab.
		/// </summary>
		private void tabControl_Deselecting(object sender, TabControlCancelEventArgs e) {
			MainForm.TheForm.UnbindToolStrip(tabControl.SelectedTab.Tag as ToolStrip);
		}

		private void tabControl_Selecting(object sender, TabControlCancelEventArgs e) {
			MainForm.TheForm.BindToolStrip(tabControl.SelectedTab.Tag as ToolStrip);
		} // tabControl_Selecting
		
		#endregion
		
		#region Buttons' Action Handling
		
		/// <summary>
		/// Shared by the folder tool bar button and the archive menu item. On OK the new folder is
		/// saved to Settings and the archive list reloaded.
		/// </summary>
		private void tbbChangeFolder_Click(object sender, EventArgs e) {
			
			if (m_ArchiveFolderDialog.ShowDialog(MainForm.TheForm) != DialogResult.OK) {
				return;
			}
			
			// Repaints the area left by the closed dialog before the wait cursor appears.
			Update();
			
			MainForm.UseWaitCursorForLongOperation();
			
			Settings.Default.ManageDB_ArchiveFolder = m_ArchiveFolderDialog.SelectedPath;
			RefreshArchiveFileList();
		} 
		
		#endregion
		
		#region Trees' Selecting Item Handling

		/// <summary>
		/// Обновляет содержимое панели и контекстного меню списка БД
		/// в зависимости от того, база данных или сервер выделен
		/// </summary>
		private void SelectDatabaseListItem() {
			
			// The root node gets the server menu and caption; any database node gets the database
			// menu and caption. The info box is filled for whichever node is selected.
			ContextMenuStrip cms = cmnuDatabases;
			string lblCaption = "ManageDB_lblDatabaseInfo.Text";
			
			if (treDatabases.SelectedNode.Level == 0) {
				
				cms = cmnuDBMS;
				lblCaption = "ManageDB_lblDatabaseInfo.Text2";
				
			}

			treDatabases.ContextMenuStrip = cms;
			lblDatabaseInfo.Text = ResourceLoaderStr.GetString(lblCaption);
			txtDatabaseInfo.Text = GetCurrentDbInfo();

		} // SelectDatabaseListItem

		/// <summary>
		/// Loading database info goes to the server, so the wait cursor is shown first.
		/// </summary>
		private void treDatabases_AfterSelect(object sender, TreeViewEventArgs e) {
			
			MainForm.UseWaitCursorForLongOperation();
			
			SelectDatabaseListItem();

		} // treDatabases_AfterSelected

		/// <summary>
		/// Inspecting an archive opens the zip file, so the wait cursor is shown first; the
		/// inspection also updates the restore flags.
		/// </summary>
		private void treArchives_AfterSelect(object sender, TreeViewEventArgs e) {
			
			MainForm.UseWaitCursorForLongOperation();

			bool unsupportedVer;
			txtArchiveInfo.Text = GetCurrentArchiveFileInfo(out unsupportedVer, string.Empty);
			
		} // treArchives_AfterSelected

		#endregion
		
		#region DB & Archives Lists Context Menu Handling
		
		/// <summary>
		/// The server and database refresh menu items both run this handler.
		/// </summary>
		private void mnuRefreshDb_Click(object sender, EventArgs e) {
			
			MainForm.UseWaitCursorForLongOperation();
			
			RefreshDatabaseList();
		} // mnuRefresh_Click

		/// <summary>
		/// Reloads the archive list and re-inspects the selected archive.
		/// </summary>
		private void mnuRefreshArchives_Click(object sender, EventArgs e) {
			
			MainForm.UseWaitCursorForLongOperation();
			
			RefreshArchiveFileList();

		} // mnuMenuArcRefresh_Click

		#endregion
		
		#region TreeNode Drag & Drop Handling

		/// <summary>
		/// Обработка события щелчка мыши по элементу дерева
		/// </summary>
			private void treView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e) {

				// A right click selects the node under the pointer, so the context menu and the
				// commands act on that node.
				if(e.Button == MouseButtons.Right) {
					TreeView source = sender as TreeView;
					TreeNode selection = source.GetNodeAt(e.Location);
					source.SelectedNode = selection;
				}
		} // treView_NodeMouseClick

			/// <summary>
			/// Функция позволяет операцию Drag по отношению к TreeNode
			/// </summary>
			private void treeLists_ItemDrag(object sender, ItemDragEventArgs e) {
				
				// Only nodes with a Tag can be dragged, which excludes both roots and databases
				// whose info failed. The dragged node is selected and its command's update handler
				// run right away, so the command's Enabled state is current when
				// treeLists_DragDrop checks it.
				if (e.Item is TreeNode) {
					TreeNode draggedTreeNode = e.Item as TreeNode;
					if (draggedTreeNode.Tag != null) {
						switch (draggedTreeNode.Tag.ToString()) {
							case "database":
								treDatabases.SelectedNode = draggedTreeNode;
								FileArchiveDB_CmdUpdateHandler(MainFormCommands["FileArchiveDB"]);
								break;
							case "archive":
								treArchives.SelectedNode = draggedTreeNode;
								FileRestoreDB_CmdUpdateHandler(MainFormCommands["FileRestoreDB"]);
								break;
							default:
								break;
						}
						DoDragDrop(e.Item, DragDropEffects.Copy);
					}
				}
			} // treeLists_ItemDrag

			/// <summary>
			/// Функция позволяет операцию DragDROP по отношению к treeListsFiles
			/// </summary>
			private void treeListsFiles_DragEnter(object sender, DragEventArgs e) {
				// The archive tree accepts dragged tree nodes or exactly one dropped folder;
				// several items, or a single file rather than a folder, are refused.
				if (e.Data != null) {
					if ( e.Data.GetDataPresent( "FileDrop" )
						 || e.Data.GetDataPresent("System.Windows.Forms.TreeNode")
					   	) {
						IDataObject iData = e.Data;
						object fileDropData = iData.GetData( "FileDrop" );
						if(null != fileDropData) {
							string[] files = fileDropData as string[];
							if(null == files || files.Length != 1) {
								e.Effect = DragDropEffects.None;
								return;
							}
							string theName = files[0];
							if(!Directory.Exists( theName )) {
								e.Effect = DragDropEffects.None;
								return;
							}
							e.Effect = DragDropEffects.Copy;
						}
						e.Effect = DragDropEffects.Copy;
						return;
					}
				}
				e.Effect = DragDropEffects.None;
			} // treeListsFiles_DragEnter
			
			/// <summary>
			/// Функция позволяет операцию DragDROP по отношению к treeListsDatabases
			/// </summary>
			private void treeListsDatabases_DragEnter( object sender, DragEventArgs e ) {
				// The database tree accepts dragged tree nodes or exactly one dropped file whose
				// extension is ".zip" in any letter case.
				if ( e.Data != null ) {
					if ( e.Data.GetDataPresent( "FileDrop" )
						 || e.Data.GetDataPresent("System.Windows.Forms.TreeNode")
					) {
						IDataObject iData = e.Data;
						object fileDropData = iData.GetData( "FileDrop" );
						if(null != fileDropData) {
							string[] files = fileDropData as string[];
							if(null == files || files.Length != 1) {
								e.Effect = DragDropEffects.None;
								return;
							}
							string theName = files[0];
							if( string.Compare( Path.GetExtension( theName ), ".zip", true ) != 0 ) {
								e.Effect = DragDropEffects.None;
								return;
							}
							e.Effect = DragDropEffects.Copy;
						}
						e.Effect = DragDropEffects.Copy;
						return;
					}
				}
				e.Effect = DragDropEffects.None;
			} // treeListsDatabases_DragEnter

			/// <summary>
			/// Обработка событий функции DragDrop у деревьев
			/// </summary>
			private void treeLists_DragDrop( object sender, DragEventArgs e ) {
				
				#region Вариант DragDrop деревьев
				
				// A database node dropped on a tree other than the database tree starts a backup;
				// an archive node dropped on a tree other than the archive tree starts a restore.
				// Dropping a node on its own tree does nothing, and null is passed because the
				// handlers don't use their argument.
				if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode", false))
				{
					TreeNode dropppedTreeNode = (TreeNode)e.Data.GetData("System.Windows.Forms.TreeNode");
					if (dropppedTreeNode.Tag != null) {
						switch (dropppedTreeNode.Tag.ToString()) {
							case "database":
								if (MainFormCommands.Contains("FileArchiveDB") && MainFormCommands["FileArchiveDB"].Enabled) {
									if (sender is TreeView && (sender as TreeView).Name != "treDatabases") {
										FileArchiveDB_CmdExecuteHandler(null);
									}
								}
								break;
							case "archive":
								if (MainFormCommands.Contains("FileRestoreDB") && MainFormCommands["FileRestoreDB"].Enabled) {
									if (sender is TreeView && (sender as TreeView).Name != "treArchives") {
										FileRestoreDB_CmdExecuteHandler(null);
									}
								}
								break;
							default:
								break;
						}
					}
				}

				#endregion

				#region Вариант DragDrop файлов

				// For dropped files only the first path is used: an archive file is inspected and
				// restored, a folder becomes the archive folder.
				if (e.Data.GetDataPresent( DataFormats.FileDrop, false ))
				{
					IDataObject iData = e.Data;
					object dataFileZip = iData.GetData(DataFormats.FileDrop);

					string[] archiveFiles = dataFileZip as string[];

					if( archiveFiles == null || archiveFiles.Length == 0 ) {
						return;
					}

					// Brings the main form to the front, since the drop may come from another
					// application.
					MainForm.TheForm.Activate();
						
					string fileName = archiveFiles[0];
					
					if (File.Exists(fileName)) {
						
						bool unsupportedVer;
						// Inspecting the explicit file reloads the archive list and sets the
						// format flags that the delayed restore will use.
						string fileInfo = GetCurrentArchiveFileInfo(out unsupportedVer, fileName);
						
						// Unreadable or too-new archives are refused with the inspection text as
						// the message.
						if (unsupportedVer || m_ErrorArchiveFormat) {
							
							MessageBox.Show(this, fileInfo, ResourceLoaderStr.GetString("ManageDB_QueryDatabaseName_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
							return;
						}
						
						object[] parameters = new object[] {fileName};
						
						// The restore is posted with BeginInvoke so that its dialog opens after
						// the drop event has returned.
						BeginInvoke(new DragFilesDelegate(DragFilesDelegateMethod), parameters);
						
					} else if (Directory.Exists(fileName)) {
						
						Update();
						
						MainForm.UseWaitCursorForLongOperation();
						
						// A dropped folder is handled like a folder chosen in the dialog.
						Settings.Default.ManageDB_ArchiveFolder = fileName;
						RefreshArchiveFileList();
					}
				}

				#endregion

			} // treeLists_DragDrop
		
        #region BeginInvoke parameters passing

        /// <summary>
        /// Класс делегата для передачи параметров в асинхронные вызовы конкретных функций
        /// </summary>
        private delegate void DragFilesDelegate(string fileName);

        #endregion
			
			/// <summary>
			/// Функция привлекает внимание пользователя к действиям при операции DragDrop для файла
			/// </summary>
			private void DragFilesDelegateMethod(string fileName) {

				// Restores a dropped archive file in the same way as
				// FileRestoreDB_CmdExecuteHandler, with the same reserved names. The format flags
				// it passes are the ones set by the inspection in treeLists_DragDrop.
				string recommendedName = Path.GetFileNameWithoutExtension( fileName );
				
				TreeNodeCollection nodes = treDatabases.Nodes[0].Nodes;
	            List<string> existingNames = new List<string>(nodes.Count);
	            foreach (TreeNode node in nodes) {
	                existingNames.Add(node.Text);
	            }
	            // The literal name "VDEServer" is refused as a target database name.
	            existingNames.Add( "VDEServer" );
				
				if( DlgQueryName.Show(
	                this, 
					ResourceLoaderStr.GetString("ManageDB_QueryDatabaseName_Title"), 
					ResourceLoaderStr.GetString("ManageDB_QueryDatabaseName_Hint"),
					existingNames, 
					ResourceLoaderStr.GetString("ManageDB_QueryDatabaseName_Stub"), 
					ref recommendedName
					) != DialogResult.OK) {
					return;
				}
				
	            try {
					
					MainForm.CurConnectController.RestoreDB(recommendedName, fileName, m_VDStandartArchiveFormat, m_VDStandartArchiveCalcNotation);

					RefreshDatabaseList();
					
					if (treDatabases.Nodes[0].Nodes.ContainsKey(recommendedName)) {
						treDatabases.SelectedNode = treDatabases.Nodes[0].Nodes[recommendedName];
					}
					
                    MainForm.UpdateEventLogIcon();
                } catch (VDException ex) {
	                // On failure the archive list is reloaded before the error is shown.
	                RefreshArchiveFileList();
	                MainForm.TreatVDException(ex);
	            }
			} // DragFilesDelegateMethod
		
		#endregion
			
		#region Windows Form Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components;

		protected ToolStrip tbrManageDb;
		private ToolStripButton butClearDb;
		private ToolStripButton butDeleteDb;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton butChangeFolderForDb;
		
		/// <summary>
		/// Its start path is set only by the constructor's fallback; after that the dialog keeps
		/// the last folder chosen.
		/// </summary>
		private FolderBrowserDialog m_ArchiveFolderDialog;
        
		private TabControl tabControl;
        private TabPage tbpUsers;
		private TabPage tbpDatabases;

        private Panel panArchives;
        private Panel panBetween;
        private Panel panDatabases;

        /// <summary>
        /// Its root node is created in InitializeComponent and stays at index 0.
        /// </summary>
        private TreeView treDatabases;
		private Label lblDatabases;
        private TextBox txtDatabaseInfo;
        private Label lblDatabaseInfo;
        private TreeView treArchives;
        
        private Label lblArchiveInfo;
        private TextBox txtArchiveInfo;
        private Label lblArchives;
        
		private Splitter splDatabases;
		
        private Button butArchive;
        private Button butRestore;

		protected ToolStrip tbrModeToolbar;
		protected ToolStrip tbrManageUsers;
        
		private ToolStripButton butAddUser;
		private ToolStripButton butEditUser;
		private ToolStripButton butDeleteUser;
		private ContextMenuStrip cmnuArchives;
		private ContextMenuStrip cmnuDatabases;
        private ToolStripMenuItem mnuRefreshArchives;
        private ToolStripMenuItem mnuRefreshDb;
        private ToolStripMenuItem mnuClearDb;
        private ToolStripMenuItem mnuDeleteDb;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripMenuItem mnuChangeFolderForArchives;
		private ToolStripSeparator toolStripSeparator3;
		
		private ToolTip tipButtons;
		
		private Panel panUserGroups;
		private Label lblUserGroups;
		
		private ListView lstvUserGroups;
		
		private TextBox txtShortDescription;
		
		private ListView lstvPolicy;
        private Splitter splUsers;
        private Label lblShortDescription;
		
		private ContextMenuStrip cmnuUsers;
		private ToolStripMenuItem mnuAddUser;
		private ToolStripMenuItem mnuEditUser;
		private ToolStripMenuItem mnuDeleteUser;
		
		private ToolStripMenuItem mnuRestore;
		
		private ToolStripSeparator toolStripMenuItem2;
		private ToolStripMenuItem mnuBackup;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripSeparator toolStripSeparator4;
		private ToolStripSeparator toolStripSeparator5;
		private ToolStripMenuItem mnuExportUser;
		private ToolStripButton butExportUser;
		
		private ToolStripMenuItem mnuOpenWithMode;
		private ToolStripMenuItem mnuAnalysis;
		private ToolStripMenuItem mnuConfig;
		private ToolStripMenuItem mnuRealtime;

        private ContextMenuStrip cmnuDBMS;
		private ToolStripMenuItem mnuSetServerProps;
		private ToolStripMenuItem mnuRefreshDBMS;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            // Disposes the container that owns the context menus and the tool tip.
            if ( disposing ) {
                if ( components != null ) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		/// <summary>
		/// Builds and lays out the controls and wires their events: both trees share the DragDrop,
		/// ItemDrag and NodeMouseClick handlers but have their own DragEnter, the folder button and
		/// menu item share one click handler, and both refresh items of the database tree go to
		/// mnuRefreshDb_Click. The three tool bars start hidden and undocked.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModeWindowManageDB));
			System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Имя текущей папки");
			System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("Имя текущего сервера");
			this.tbrManageDb = new System.Windows.Forms.ToolStrip();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.butClearDb = new System.Windows.Forms.ToolStripButton();
			this.butDeleteDb = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.butChangeFolderForDb = new System.Windows.Forms.ToolStripButton();
			this.m_ArchiveFolderDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tbpDatabases = new System.Windows.Forms.TabPage();
			this.panArchives = new System.Windows.Forms.Panel();
			this.treArchives = new System.Windows.Forms.TreeView();
			this.cmnuArchives = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuRestore = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuChangeFolderForArchives = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuRefreshArchives = new System.Windows.Forms.ToolStripMenuItem();
			this.lblArchiveInfo = new System.Windows.Forms.Label();
			this.txtArchiveInfo = new System.Windows.Forms.TextBox();
			this.lblArchives = new System.Windows.Forms.Label();
			this.panBetween = new System.Windows.Forms.Panel();
			this.butRestore = new System.Windows.Forms.Button();
			this.butArchive = new System.Windows.Forms.Button();
			this.splDatabases = new System.Windows.Forms.Splitter();
			this.panDatabases = new System.Windows.Forms.Panel();
			this.treDatabases = new System.Windows.Forms.TreeView();
			this.lblDatabaseInfo = new System.Windows.Forms.Label();
			this.txtDatabaseInfo = new System.Windows.Forms.TextBox();
			this.lblDatabases = new System.Windows.Forms.Label();
			this.tbpUsers = new System.Windows.Forms.TabPage();
			this.lstvPolicy = new System.Windows.Forms.ListView();
			this.cmnuUsers = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuAddUser = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuEditUser = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDeleteUser = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuExportUser = new System.Windows.Forms.ToolStripMenuItem();
			this.splUsers = new System.Windows.Forms.Splitter();
			this.panUserGroups = new System.Windows.Forms.Panel();
			this.lstvUserGroups = new System.Windows.Forms.ListView();
			this.lblUserGroups = new System.Windows.Forms.Label();
			this.lblShortDescription = new System.Windows.Forms.Label();
			this.txtShortDescription = new System.Windows.Forms.TextBox();
			this.cmnuDatabases = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuBackup = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuOpenWithMode = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuAnalysis = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuRealtime = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuConfig = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuClearDb = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDeleteDb = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuRefreshDb = new System.Windows.Forms.ToolStripMenuItem();
			this.tbrManageUsers = new System.Windows.Forms.ToolStrip();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.butAddUser = new System.Windows.Forms.ToolStripButton();
			this.butEditUser = new System.Windows.Forms.ToolStripButton();
			this.butDeleteUser = new System.Windows.Forms.ToolStripButton();
			this.butExportUser = new System.Windows.Forms.ToolStripButton();
			this.tbrModeToolbar = new System.Windows.Forms.ToolStrip();
			this.tipButtons = new System.Windows.Forms.ToolTip(this.components);
			this.cmnuDBMS = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuSetServerProps = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuRefreshDBMS = new System.Windows.Forms.ToolStripMenuItem();
			System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
			toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.tbrManageDb.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.tbpDatabases.SuspendLayout();
			this.panArchives.SuspendLayout();
			this.cmnuArchives.SuspendLayout();
			this.panBetween.SuspendLayout();
			this.panDatabases.SuspendLayout();
			this.tbpUsers.SuspendLayout();
			this.cmnuUsers.SuspendLayout();
			this.panUserGroups.SuspendLayout();
			this.cmnuDatabases.SuspendLayout();
			this.tbrManageUsers.SuspendLayout();
			this.cmnuDBMS.SuspendLayout();
			this.SuspendLayout();
			// 
			// img16x16
			// 
			this.img16x16.TransparentColor = System.Drawing.Color.Fuchsia;
			// 
			// toolStripSeparator6
			// 
			toolStripSeparator6.Name = "toolStripSeparator6";
			toolStripSeparator6.Size = new System.Drawing.Size(210, 6);
			// 
			// tbrManageDb
			// 
			this.tbrManageDb.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.tbrManageDb.Dock = System.Windows.Forms.DockStyle.None;
			this.tbrManageDb.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tbrManageDb.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator5,
            this.butClearDb,
            this.butDeleteDb,
            this.toolStripSeparator1,
            this.butChangeFolderForDb});
			this.tbrManageDb.Location = new System.Drawing.Point(72, 263);
			this.tbrManageDb.Name = "tbrManageDb";
			this.tbrManageDb.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.tbrManageDb.ShowItemToolTips = false;
			this.tbrManageDb.Size = new System.Drawing.Size(283, 46);
			this.tbrManageDb.TabIndex = 4;
			this.tbrManageDb.Visible = false;
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(6, 46);
			// 
			// butClearDb
			// 
			this.butClearDb.Image = ((System.Drawing.Image)(resources.GetObject("butClearDb.Image")));
			this.butClearDb.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.butClearDb.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.butClearDb.Name = "butClearDb";
			this.butClearDb.Size = new System.Drawing.Size(96, 43);
			this.butClearDb.Text = "Очистить";
			this.butClearDb.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			// 
			// butDeleteDb
			// 
			this.butDeleteDb.Image = ((System.Drawing.Image)(resources.GetObject("butDeleteDb.Image")));
			this.butDeleteDb.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.butDeleteDb.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.butDeleteDb.Name = "butDeleteDb";
			this.butDeleteDb.Size = new System.Drawing.Size(87, 43);
			this.butDeleteDb.Text = "Удалить";
			this.butDeleteDb.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 46);
			// 
			// butChangeFolderForDb
			// 
			this.butChangeFolderForDb.Image = ((System.Drawing.Image)(resources.GetObject("butChangeFolderForDb.Image")));
			this.butChangeFolderForDb.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.butChangeFolderForDb.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.butChangeFolderForDb.Name = "butChangeFolderForDb";
			this.butChangeFolderForDb.Size = new System.Drawing.Size(85, 43);
			this.butChangeFolderForDb.Text = "Обзор...";
			this.butChangeFolderForDb.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.butChangeFolderForDb.Click += new System.EventHandler(this.tbbChangeFolder_Click);
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tbpDatabases);
			this.tabControl.Controls.Add(this.tbpUsers);
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.Location = new System.Drawing.Point(0, 0);
			this.tabControl.Margin = new System.Windows.Forms.Padding(4);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(805, 533);
			this.tabControl.TabIndex = 0;
			this.tabControl.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl_Selecting);
			this.tabControl.Deselecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl_Deselecting);
			// 
			// tbpDatabases
			// 
			this.tbpDatabases.BackColor = System.Drawing.Color.Transparent;
			this.tbpDatabases.Controls.Add(this.panArchives);
			this.tbpDatabases.Controls.Add(this.panBetween);
			this.tbpDatabases.Controls.Add(this.splDatabases);
			this.tbpDatabases.Controls.Add(this.panDatabases);
			this.tbpDatabases.Location = new System.Drawing.Point(4, 25);
			this.tbpDatabases.Margin = new System.Windows.Forms.Padding(4);
			this.tbpDatabases.Name = "tbpDatabases";
			this.tbpDatabases.Padding = new System.Windows.Forms.Padding(4);
			this.tbpDatabases.Size = new System.Drawing.Size(797, 504);
			this.tbpDatabases.TabIndex = 0;
			this.tbpDatabases.Text = "Базы данных";
			this.tbpDatabases.UseVisualStyleBackColor = true;
			// 
			// panArchives
			// 
			this.panArchives.Controls.Add(this.treArchives);
			this.panArchives.Controls.Add(this.lblArchiveInfo);
			this.panArchives.Controls.Add(this.txtArchiveInfo);
			this.panArchives.Controls.Add(this.lblArchives);
			this.panArchives.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panArchives.Location = new System.Drawing.Point(667, 4);
			this.panArchives.Margin = new System.Windows.Forms.Padding(4);
			this.panArchives.Name = "panArchives";
			this.panArchives.Size = new System.Drawing.Size(126, 496);
			this.panArchives.TabIndex = 8;
			// 
			// treArchives
			// 
			this.treArchives.AllowDrop = true;
			this.treArchives.ContextMenuStrip = this.cmnuArchives;
			this.treArchives.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treArchives.HideSelection = false;
			this.treArchives.Location = new System.Drawing.Point(0, 23);
			this.treArchives.Margin = new System.Windows.Forms.Padding(4);
			this.treArchives.Name = "treArchives";
			treeNode1.Name = "Node0";
			treeNode1.Text = "Имя текущей папки";
			this.treArchives.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1});
			this.treArchives.Size = new System.Drawing.Size(126, 229);
			this.treArchives.TabIndex = 0;
			this.treArchives.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeLists_DragDrop);
			this.treArchives.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treArchives_AfterSelect);
			this.treArchives.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeListsFiles_DragEnter);
			this.treArchives.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treView_NodeMouseClick);
			this.treArchives.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeLists_ItemDrag);
			// 
			// cmnuArchives
			// 
			this.cmnuArchives.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuRestore,
            this.toolStripMenuItem2,
            this.mnuChangeFolderForArchives,
            this.toolStripSeparator3,
            this.mnuRefreshArchives});
			this.cmnuArchives.Name = "cmnuArchives";
			this.cmnuArchives.Size = new System.Drawing.Size(231, 100);
			// 
			// mnuRestore
			// 
			this.mnuRestore.Name = "mnuRestore";
			this.mnuRestore.Size = new System.Drawing.Size(230, 28);
			this.mnuRestore.Text = "Развернуть";
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(227, 6);
			// 
			// mnuChangeFolderForArchives
			// 
			this.mnuChangeFolderForArchives.Name = "mnuChangeFolderForArchives";
			this.mnuChangeFolderForArchives.Size = new System.Drawing.Size(230, 28);
			this.mnuChangeFolderForArchives.Text = "Выбор папки...";
			this.mnuChangeFolderForArchives.Click += new System.EventHandler(this.tbbChangeFolder_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(227, 6);
			// 
			// mnuRefreshArchives
			// 
			this.mnuRefreshArchives.Name = "mnuRefreshArchives";
			this.mnuRefreshArchives.ShortcutKeys = System.Windows.Forms.Keys.F5;
			this.mnuRefreshArchives.Size = new System.Drawing.Size(230, 28);
			this.mnuRefreshArchives.Text = "Обновить";
			this.mnuRefreshArchives.Click += new System.EventHandler(this.mnuRefreshArchives_Click);
			// 
			// lblArchiveInfo
			// 
			this.lblArchiveInfo.AutoEllipsis = true;
			this.lblArchiveInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.lblArchiveInfo.Location = new System.Drawing.Point(0, 252);
			this.lblArchiveInfo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblArchiveInfo.Name = "lblArchiveInfo";
			this.lblArchiveInfo.Padding = new System.Windows.Forms.Padding(0, 6, 0, 4);
			this.lblArchiveInfo.Size = new System.Drawing.Size(126, 26);
			this.lblArchiveInfo.TabIndex = 10;
			this.lblArchiveInfo.Text = "Информация по выбранному архиву:";
			// 
			// txtArchiveInfo
			// 
			this.txtArchiveInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.txtArchiveInfo.Location = new System.Drawing.Point(0, 278);
			this.txtArchiveInfo.Margin = new System.Windows.Forms.Padding(4);
			this.txtArchiveInfo.Multiline = true;
			this.txtArchiveInfo.Name = "txtArchiveInfo";
			this.txtArchiveInfo.ReadOnly = true;
			this.txtArchiveInfo.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
			this.txtArchiveInfo.Size = new System.Drawing.Size(126, 218);
			this.txtArchiveInfo.TabIndex = 9;
			// 
			// lblArchives
			// 
			this.lblArchives.AutoEllipsis = true;
			this.lblArchives.BackColor = System.Drawing.Color.Transparent;
			this.lblArchives.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblArchives.Location = new System.Drawing.Point(0, 0);
			this.lblArchives.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblArchives.Name = "lblArchives";
			this.lblArchives.Padding = new System.Windows.Forms.Padding(0, 4, 0, 4);
			this.lblArchives.Size = new System.Drawing.Size(126, 23);
			this.lblArchives.TabIndex = 8;
			this.lblArchives.Text = "Папка архивов Вибродизайнер-Эксперт:";
			// 
			// panBetween
			// 
			this.panBetween.Controls.Add(this.butRestore);
			this.panBetween.Controls.Add(this.butArchive);
			this.panBetween.Dock = System.Windows.Forms.DockStyle.Left;
			this.panBetween.Location = new System.Drawing.Point(584, 4);
			this.panBetween.Margin = new System.Windows.Forms.Padding(4);
			this.panBetween.Name = "panBetween";
			this.panBetween.Size = new System.Drawing.Size(83, 496);
			this.panBetween.TabIndex = 6;
			// 
			// butRestore
			// 
			this.butRestore.Location = new System.Drawing.Point(8, 96);
			this.butRestore.Margin = new System.Windows.Forms.Padding(4);
			this.butRestore.Name = "butRestore";
			this.butRestore.Size = new System.Drawing.Size(64, 54);
			this.butRestore.TabIndex = 1;
			this.butRestore.Text = "<--";
			this.butRestore.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.butRestore.UseVisualStyleBackColor = true;
			// 
			// butArchive
			// 
			this.butArchive.Location = new System.Drawing.Point(8, 34);
			this.butArchive.Margin = new System.Windows.Forms.Padding(4);
			this.butArchive.Name = "butArchive";
			this.butArchive.Size = new System.Drawing.Size(64, 54);
			this.butArchive.TabIndex = 0;
			this.butArchive.Text = "-->";
			this.butArchive.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.butArchive.UseVisualStyleBackColor = true;
			// 
			// splDatabases
			// 
			this.splDatabases.Location = new System.Drawing.Point(580, 4);
			this.splDatabases.Margin = new System.Windows.Forms.Padding(4);
			this.splDatabases.MinExtra = 125;
			this.splDatabases.MinSize = 125;
			this.splDatabases.Name = "splDatabases";
			this.splDatabases.Size = new System.Drawing.Size(4, 496);
			this.splDatabases.TabIndex = 9;
			this.splDatabases.TabStop = false;
			// 
			// panDatabases
			// 
			this.panDatabases.Controls.Add(this.treDatabases);
			this.panDatabases.Controls.Add(this.lblDatabaseInfo);
			this.panDatabases.Controls.Add(this.txtDatabaseInfo);
			this.panDatabases.Controls.Add(this.lblDatabases);
			this.panDatabases.Dock = System.Windows.Forms.DockStyle.Left;
			this.panDatabases.Location = new System.Drawing.Point(4, 4);
			this.panDatabases.Margin = new System.Windows.Forms.Padding(4);
			this.panDatabases.Name = "panDatabases";
			this.panDatabases.Size = new System.Drawing.Size(576, 496);
			this.panDatabases.TabIndex = 7;
			// 
			// treDatabases
			// 
			this.treDatabases.AllowDrop = true;
			this.treDatabases.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treDatabases.HideSelection = false;
			this.treDatabases.Location = new System.Drawing.Point(0, 23);
			this.treDatabases.Margin = new System.Windows.Forms.Padding(4);
			this.treDatabases.Name = "treDatabases";
			treeNode2.Name = "Node0";
			treeNode2.Text = "Имя текущего сервера";
			this.treDatabases.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode2});
			this.treDatabases.Size = new System.Drawing.Size(576, 229);
			this.treDatabases.TabIndex = 0;
			this.treDatabases.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeLists_DragDrop);
			this.treDatabases.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treDatabases_AfterSelect);
			this.treDatabases.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeListsDatabases_DragEnter);
			this.treDatabases.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treView_NodeMouseClick);
			this.treDatabases.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeLists_ItemDrag);
			// 
			// lblDatabaseInfo
			// 
			this.lblDatabaseInfo.AutoEllipsis = true;
			this.lblDatabaseInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.lblDatabaseInfo.Location = new System.Drawing.Point(0, 252);
			this.lblDatabaseInfo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblDatabaseInfo.Name = "lblDatabaseInfo";
			this.lblDatabaseInfo.Padding = new System.Windows.Forms.Padding(0, 6, 0, 4);
			this.lblDatabaseInfo.Size = new System.Drawing.Size(576, 26);
			this.lblDatabaseInfo.TabIndex = 6;
			this.lblDatabaseInfo.Text = "Информация по выбранной базе данных:";
			// 
			// txtDatabaseInfo
			// 
			this.txtDatabaseInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.txtDatabaseInfo.Location = new System.Drawing.Point(0, 278);
			this.txtDatabaseInfo.Margin = new System.Windows.Forms.Padding(4);
			this.txtDatabaseInfo.Multiline = true;
			this.txtDatabaseInfo.Name = "txtDatabaseInfo";
			this.txtDatabaseInfo.ReadOnly = true;
			this.txtDatabaseInfo.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
			this.txtDatabaseInfo.Size = new System.Drawing.Size(576, 218);
			this.txtDatabaseInfo.TabIndex = 5;
			this.txtDatabaseInfo.WordWrap = false;
			// 
			// lblDatabases
			// 
			this.lblDatabases.AutoEllipsis = true;
			this.lblDatabases.BackColor = System.Drawing.Color.Transparent;
			this.lblDatabases.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblDatabases.Location = new System.Drawing.Point(0, 0);
			this.lblDatabases.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblDatabases.Name = "lblDatabases";
			this.lblDatabases.Padding = new System.Windows.Forms.Padding(0, 4, 0, 4);
			this.lblDatabases.Size = new System.Drawing.Size(576, 23);
			this.lblDatabases.TabIndex = 1;
			this.lblDatabases.Text = "Список баз данных Вибродзайнер-Эксперт:";
			// 
			// tbpUsers
			// 
			this.tbpUsers.BackColor = System.Drawing.Color.Transparent;
			this.tbpUsers.Controls.Add(this.lstvPolicy);
			this.tbpUsers.Controls.Add(this.splUsers);
			this.tbpUsers.Controls.Add(this.panUserGroups);
			this.tbpUsers.Location = new System.Drawing.Point(4, 25);
			this.tbpUsers.Margin = new System.Windows.Forms.Padding(4);
			this.tbpUsers.Name = "tbpUsers";
			this.tbpUsers.Padding = new System.Windows.Forms.Padding(4);
			this.tbpUsers.Size = new System.Drawing.Size(797, 504);
			this.tbpUsers.TabIndex = 1;
			this.tbpUsers.Text = "Пользователи";
			this.tbpUsers.UseVisualStyleBackColor = true;
			// 
			// lstvPolicy
			// 
			this.lstvPolicy.ContextMenuStrip = this.cmnuUsers;
			this.lstvPolicy.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstvPolicy.FullRowSelect = true;
			this.lstvPolicy.HideSelection = false;
			this.lstvPolicy.Location = new System.Drawing.Point(379, 4);
			this.lstvPolicy.Margin = new System.Windows.Forms.Padding(4);
			this.lstvPolicy.MultiSelect = false;
			this.lstvPolicy.Name = "lstvPolicy";
			this.lstvPolicy.Size = new System.Drawing.Size(414, 496);
			this.lstvPolicy.TabIndex = 3;
			this.lstvPolicy.UseCompatibleStateImageBehavior = false;
			this.lstvPolicy.View = System.Windows.Forms.View.Details;
			// 
			// cmnuUsers
			// 
			this.cmnuUsers.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAddUser,
            this.mnuEditUser,
            this.mnuDeleteUser,
            this.mnuExportUser});
			this.cmnuUsers.Name = "cmnuUsers";
			this.cmnuUsers.Size = new System.Drawing.Size(241, 116);
			// 
			// mnuAddUser
			// 
			this.mnuAddUser.Name = "mnuAddUser";
			this.mnuAddUser.Size = new System.Drawing.Size(240, 28);
			this.mnuAddUser.Text = "Добавить";
			// 
			// mnuEditUser
			// 
			this.mnuEditUser.Name = "mnuEditUser";
			this.mnuEditUser.Size = new System.Drawing.Size(240, 28);
			this.mnuEditUser.Text = "Изменить";
			// 
			// mnuDeleteUser
			// 
			this.mnuDeleteUser.Name = "mnuDeleteUser";
			this.mnuDeleteUser.Size = new System.Drawing.Size(240, 28);
			this.mnuDeleteUser.Text = "Удалить";
			// 
			// mnuExportUser
			// 
			this.mnuExportUser.Name = "mnuExportUser";
			this.mnuExportUser.Size = new System.Drawing.Size(240, 28);
			this.mnuExportUser.Text = "Экспортировать";
			// 
			// splUsers
			// 
			this.splUsers.BackColor = System.Drawing.SystemColors.Control;
			this.splUsers.Location = new System.Drawing.Point(375, 4);
			this.splUsers.Margin = new System.Windows.Forms.Padding(4);
			this.splUsers.MinExtra = 250;
			this.splUsers.MinSize = 250;
			this.splUsers.Name = "splUsers";
			this.splUsers.Size = new System.Drawing.Size(4, 496);
			this.splUsers.TabIndex = 2;
			this.splUsers.TabStop = false;
			// 
			// panUserGroups
			// 
			this.panUserGroups.Controls.Add(this.lstvUserGroups);
			this.panUserGroups.Controls.Add(this.lblUserGroups);
			this.panUserGroups.Controls.Add(this.lblShortDescription);
			this.panUserGroups.Controls.Add(this.txtShortDescription);
			this.panUserGroups.Dock = System.Windows.Forms.DockStyle.Left;
			this.panUserGroups.Location = new System.Drawing.Point(4, 4);
			this.panUserGroups.Margin = new System.Windows.Forms.Padding(4);
			this.panUserGroups.Name = "panUserGroups";
			this.panUserGroups.Size = new System.Drawing.Size(371, 496);
			this.panUserGroups.TabIndex = 0;
			// 
			// lstvUserGroups
			// 
			this.lstvUserGroups.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstvUserGroups.FullRowSelect = true;
			this.lstvUserGroups.HideSelection = false;
			this.lstvUserGroups.Location = new System.Drawing.Point(0, 23);
			this.lstvUserGroups.Margin = new System.Windows.Forms.Padding(4);
			this.lstvUserGroups.MultiSelect = false;
			this.lstvUserGroups.Name = "lstvUserGroups";
			this.lstvUserGroups.ShowItemToolTips = true;
			this.lstvUserGroups.Size = new System.Drawing.Size(371, 343);
			this.lstvUserGroups.TabIndex = 1;
			this.lstvUserGroups.UseCompatibleStateImageBehavior = false;
			this.lstvUserGroups.View = System.Windows.Forms.View.List;
			this.lstvUserGroups.SelectedIndexChanged += new System.EventHandler(this.lstvUserGroups_SelectedIndexChanged);
			// 
			// lblUserGroups
			// 
			this.lblUserGroups.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblUserGroups.Location = new System.Drawing.Point(0, 0);
			this.lblUserGroups.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblUserGroups.Name = "lblUserGroups";
			this.lblUserGroups.Padding = new System.Windows.Forms.Padding(0, 4, 0, 4);
			this.lblUserGroups.Size = new System.Drawing.Size(371, 23);
			this.lblUserGroups.TabIndex = 0;
			this.lblUserGroups.Text = "User groups";
			// 
			// lblShortDescription
			// 
			this.lblShortDescription.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.lblShortDescription.Location = new System.Drawing.Point(0, 366);
			this.lblShortDescription.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblShortDescription.Name = "lblShortDescription";
			this.lblShortDescription.Padding = new System.Windows.Forms.Padding(0, 4, 0, 4);
			this.lblShortDescription.Size = new System.Drawing.Size(371, 20);
			this.lblShortDescription.TabIndex = 9;
			// 
			// txtShortDescription
			// 
			this.txtShortDescription.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.txtShortDescription.Location = new System.Drawing.Point(0, 386);
			this.txtShortDescription.Margin = new System.Windows.Forms.Padding(4);
			this.txtShortDescription.MaxLength = 1024;
			this.txtShortDescription.Multiline = true;
			this.txtShortDescription.Name = "txtShortDescription";
			this.txtShortDescription.ReadOnly = true;
			this.txtShortDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtShortDescription.Size = new System.Drawing.Size(371, 110);
			this.txtShortDescription.TabIndex = 8;
			// 
			// cmnuDatabases
			// 
			this.cmnuDatabases.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuBackup,
            this.mnuOpenWithMode,
            this.toolStripMenuItem1,
            this.mnuClearDb,
            this.mnuDeleteDb,
            this.toolStripSeparator2,
            this.mnuRefreshDb});
			this.cmnuDatabases.Name = "cmnuDatabases";
			this.cmnuDatabases.Size = new System.Drawing.Size(264, 156);
			this.cmnuDatabases.Text = "-";
			// 
			// mnuBackup
			// 
			this.mnuBackup.Name = "mnuBackup";
			this.mnuBackup.Size = new System.Drawing.Size(263, 28);
			this.mnuBackup.Text = "Архивировать...";
			// 
			// mnuOpenWithMode
			// 
			this.mnuOpenWithMode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAnalysis,
            this.mnuRealtime,
            this.mnuConfig});
			this.mnuOpenWithMode.Name = "mnuOpenWithMode";
			this.mnuOpenWithMode.Size = new System.Drawing.Size(263, 28);
			this.mnuOpenWithMode.Text = "Открыть в режиме";
			// 
			// mnuAnalysis
			// 
			this.mnuAnalysis.Name = "mnuAnalysis";
			this.mnuAnalysis.Size = new System.Drawing.Size(268, 28);
			this.mnuAnalysis.Text = "Анализ";
			// 
			// mnuRealtime
			// 
			this.mnuRealtime.Name = "mnuRealtime";
			this.mnuRealtime.Size = new System.Drawing.Size(268, 28);
			this.mnuRealtime.Text = "Реальное время";
			// 
			// mnuConfig
			// 
			this.mnuConfig.Name = "mnuConfig";
			this.mnuConfig.Size = new System.Drawing.Size(268, 28);
			this.mnuConfig.Text = "Конфигурирование";
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(260, 6);
			// 
			// mnuClearDb
			// 
			this.mnuClearDb.Name = "mnuClearDb";
			this.mnuClearDb.Size = new System.Drawing.Size(263, 28);
			this.mnuClearDb.Text = "Очистить";
			// 
			// mnuDeleteDb
			// 
			this.mnuDeleteDb.Name = "mnuDeleteDb";
			this.mnuDeleteDb.ShortcutKeys = System.Windows.Forms.Keys.Delete;
			this.mnuDeleteDb.Size = new System.Drawing.Size(263, 28);
			this.mnuDeleteDb.Text = "Удалить";
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(260, 6);
			// 
			// mnuRefreshDb
			// 
			this.mnuRefreshDb.Name = "mnuRefreshDb";
			this.mnuRefreshDb.ShortcutKeys = System.Windows.Forms.Keys.F5;
			this.mnuRefreshDb.Size = new System.Drawing.Size(263, 28);
			this.mnuRefreshDb.Text = "Обновить";
			this.mnuRefreshDb.Click += new System.EventHandler(this.mnuRefreshDb_Click);
			// 
			// tbrManageUsers
			// 
			this.tbrManageUsers.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.tbrManageUsers.Dock = System.Windows.Forms.DockStyle.None;
			this.tbrManageUsers.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tbrManageUsers.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator4,
            this.butAddUser,
            this.butEditUser,
            this.butDeleteUser,
            this.butExportUser});
			this.tbrManageUsers.Location = new System.Drawing.Point(72, 369);
			this.tbrManageUsers.Name = "tbrManageUsers";
			this.tbrManageUsers.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.tbrManageUsers.ShowItemToolTips = false;
			this.tbrManageUsers.Size = new System.Drawing.Size(376, 46);
			this.tbrManageUsers.TabIndex = 8;
			this.tbrManageUsers.Visible = false;
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 46);
			// 
			// butAddUser
			// 
			this.butAddUser.Image = ((System.Drawing.Image)(resources.GetObject("butAddUser.Image")));
			this.butAddUser.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.butAddUser.Name = "butAddUser";
			this.butAddUser.Size = new System.Drawing.Size(97, 43);
			this.butAddUser.Text = "Добавить";
			this.butAddUser.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			// 
			// butEditUser
			// 
			this.butEditUser.Image = ((System.Drawing.Image)(resources.GetObject("butEditUser.Image")));
			this.butEditUser.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.butEditUser.Name = "butEditUser";
			this.butEditUser.Size = new System.Drawing.Size(99, 43);
			this.butEditUser.Text = "Изменить";
			this.butEditUser.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			// 
			// butDeleteUser
			// 
			this.butDeleteUser.Image = ((System.Drawing.Image)(resources.GetObject("butDeleteUser.Image")));
			this.butDeleteUser.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.butDeleteUser.Name = "butDeleteUser";
			this.butDeleteUser.Size = new System.Drawing.Size(87, 43);
			this.butDeleteUser.Text = "Удалить";
			this.butDeleteUser.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			// 
			// butExportUser
			// 
			this.butExportUser.Image = ((System.Drawing.Image)(resources.GetObject("butExportUser.Image")));
			this.butExportUser.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.butExportUser.Name = "butExportUser";
			this.butExportUser.Size = new System.Drawing.Size(84, 43);
			this.butExportUser.Text = "Экспорт";
			this.butExportUser.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			// 
			// tbrModeToolbar
			// 
			this.tbrModeToolbar.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.tbrModeToolbar.Dock = System.Windows.Forms.DockStyle.None;
			this.tbrModeToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tbrModeToolbar.Location = new System.Drawing.Point(72, 322);
			this.tbrModeToolbar.Name = "tbrModeToolbar";
			this.tbrModeToolbar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.tbrModeToolbar.ShowItemToolTips = false;
			this.tbrModeToolbar.Size = new System.Drawing.Size(102, 25);
			this.tbrModeToolbar.TabIndex = 7;
			this.tbrModeToolbar.Visible = false;
			// 
			// cmnuDBMS
			// 
			this.cmnuDBMS.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSetServerProps,
            toolStripSeparator6,
            this.mnuRefreshDBMS});
			this.cmnuDBMS.Name = "cmnuDBMS";
			this.cmnuDBMS.Size = new System.Drawing.Size(214, 88);
			// 
			// mnuSetServerProps
			// 
			this.mnuSetServerProps.Name = "mnuSetServerProps";
			this.mnuSetServerProps.Size = new System.Drawing.Size(213, 28);
			this.mnuSetServerProps.Text = "Настроить...";
			// 
			// mnuRefreshDBMS
			// 
			this.mnuRefreshDBMS.Name = "mnuRefreshDBMS";
			this.mnuRefreshDBMS.ShortcutKeys = System.Windows.Forms.Keys.F5;
			this.mnuRefreshDBMS.Size = new System.Drawing.Size(213, 28);
			this.mnuRefreshDBMS.Text = "Обновить";
			this.mnuRefreshDBMS.Click += new System.EventHandler(this.mnuRefreshDb_Click);
			// 
			// ModeWindowManageDB
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.Controls.Add(this.tbrModeToolbar);
			this.Controls.Add(this.tbrManageUsers);
			this.Controls.Add(this.tbrManageDb);
			this.Controls.Add(this.tabControl);
			this.Margin = new System.Windows.Forms.Padding(5);
			this.Name = "ModeWindowManageDB";
			this.Size = new System.Drawing.Size(805, 533);
			this.tbrManageDb.ResumeLayout(false);
			this.tbrManageDb.PerformLayout();
			this.tabControl.ResumeLayout(false);
			this.tbpDatabases.ResumeLayout(false);
			this.panArchives.ResumeLayout(false);
			this.panArchives.PerformLayout();
			this.cmnuArchives.ResumeLayout(false);
			this.panBetween.ResumeLayout(false);
			this.panDatabases.ResumeLayout(false);
			this.panDatabases.PerformLayout();
			this.tbpUsers.ResumeLayout(false);
			this.cmnuUsers.ResumeLayout(false);
			this.panUserGroups.ResumeLayout(false);
			this.panUserGroups.PerformLayout();
			this.cmnuDatabases.ResumeLayout(false);
			this.tbrManageUsers.ResumeLayout(false);
			this.tbrManageUsers.PerformLayout();
			this.cmnuDBMS.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

        }
		
		#endregion
		
		#region Archive Info Classes
		
		/// <summary>
		/// Immutable record built only by ArchiveInfoReader.LoadArchiveInfo from an archive's
		/// backup.xml and the archive file's length.
		/// </summary>
		private sealed class ArchiveInfo {
			private readonly DateTime m_ArchiveCreationDate;
			private readonly long m_ArchiveFileSize;
			private readonly long m_DatabaseVersion;
			private readonly long m_DatabaseSize;
			private readonly CalcNotations m_DatabaseCalcNotation;
			private readonly Version m_ProgramVersion;
			private readonly string m_Comment;


			public ArchiveInfo(
				DateTime archiveCreationDate,
				long archiveFileSize,
				long databaseVersion,
				long databaseSize,
				CalcNotations databaseCalcNotation,
				Version programVersion,
				string comment) {

				m_ArchiveCreationDate = archiveCreationDate;
				m_ArchiveFileSize = archiveFileSize;
				m_DatabaseVersion = databaseVersion;
				m_DatabaseSize = databaseSize;
				m_DatabaseCalcNotation = databaseCalcNotation;
				m_ProgramVersion = programVersion;
				m_Comment = comment;
			}

            public DateTime ArchiveCreationDate { get { return m_ArchiveCreationDate; } }
			public long ArchiveFileSize { get { return m_ArchiveFileSize; } }
			public long DatabaseVersion { get { return m_DatabaseVersion; } }
			public long DatabaseSize { get { return m_DatabaseSize; } }
			public CalcNotations DatabaseCalcNotation { get { return m_DatabaseCalcNotation; } }
			public Version ProgramVersion { get { return m_ProgramVersion; } }
			public string Comment { get { return m_Comment; } }
		} // ArchiveInfo

		/// <summary>
		/// Класс загружает информацию о резервной копии
		/// </summary>
		private sealed class ArchiveInfoReader {
			
			/// <summary>
			/// Entry names are compared exactly, so only an entry named "backup.xml" at the root of
			/// the zip, in this letter case, is read.
			/// </summary>
			private const string s_ArchiveFileInfoName = "backup.xml";

			/// <summary>
			/// XPath paths of the three elements that LoadArchiveInfo reads; each must exist for
			/// the info to load.
			/// </summary>
			private const string s_DatabaseInfo = "VDEDatabaseInfo/Database";
			private const string s_ProgramInfo = "VDEDatabaseInfo/Backup/Program";
			private const string s_BackupInfo = "VDEDatabaseInfo/Backup";

			// Наибольшая поддерживаемая версия структуры базы данных
			private const long s_MaxSupportedBaseVersion = 118;

			/// <summary>
			/// Full path of the zip to read, taken from GetCurrentArchiveFileInfo.
			/// </summary>
			private readonly string m_PathToArchiveFile;

			
			public ArchiveInfoReader(string pathToArchiveFile) {
				m_PathToArchiveFile = pathToArchiveFile;
			}

			/// <summary>
			/// Scans the zip for backup.xml, reads that one entry into memory and parses it. Any
			/// exception gives unsupportedVersion true with a null result, which
			/// GetCurrentArchiveFileInfo treats as not being this format.
			/// </summary>
			public ArchiveInfo Read(out bool unsupportedVersion) {
				unsupportedVersion = false;
				ArchiveInfo info = null;
				try {
					using (FileStream template_file_stream = File.OpenRead(m_PathToArchiveFile)) {
						using (ZipInputStream zip_input_stream = new ZipInputStream(template_file_stream)) {
							
							while (true) {
								ZipEntry entry = zip_input_stream.GetNextEntry();
								if (entry == null)
									break;
									
								if (entry.Name != s_ArchiveFileInfoName) {
									continue;
								}

								using (MemoryStream fileInfoStream = new MemoryStream()) {
									// The entry is copied in chunks because its uncompressed size
									// is not read beforehand.
									byte[] buffer = new byte[65535]; 
									int nBytes;
									while ((nBytes = zip_input_stream.Read(buffer, 0, buffer.Length)) > 0) {
										fileInfoStream.Write(buffer, 0, nBytes);
									}
									fileInfoStream.Seek(0, SeekOrigin.Begin);
									
									XmlDocument doc = new XmlDocument();
									// With no resolver, loading the document does not fetch
									// external entities or DTDs it references.
									doc.XmlResolver = null;
									doc.Load(fileInfoStream);

									// The archive size comes from the file on disk, not from the
									// XML.
									info = LoadArchiveInfo(doc, new FileInfo(m_PathToArchiveFile), out unsupportedVersion);
								}
								break;
							} // while(true)
						}
					}
					
				} catch {
					unsupportedVersion = true;
				}
				return info;
			} // Read

			/// <summary>
			/// All three parts must load or the result is null. The unsupported-version flag from
			/// the database part is passed back even when a later part fails.
			/// </summary>
			private static ArchiveInfo LoadArchiveInfo(XmlNode doc, FileInfo fileInfo, out bool unsupportedVersion) {
				long version;
				long size;
				CalcNotations calcNotation;
				if (!GetDatabaseInfo(doc, out version, out size, out calcNotation, out unsupportedVersion)) {
					return null;
				}

				System.Version progVersion;
				if (!GetProgrammInfo(doc, out progVersion)) {
					return null;
				}

				DateTime backupDate;
				string backupComment;
				if (!GetBackupInfo(doc, out backupDate, out backupComment)) {
					return null;
				}
				
				return new ArchiveInfo(backupDate, fileInfo.Length, version, size, calcNotation, progVersion, backupComment);
			} // LoadArchiveInfo
			
			/// <summary> Возвращает информацию о структуре базы данных, на основе которой была
			/// создана резервная копия
			/// </summary>
			private static bool GetDatabaseInfo(XmlNode doc, out long version, out long size, out CalcNotations calcNotation, out bool unsupportedVersion) {
				// Defaults returned whenever reading fails.
				version = -1;
				size = -1;
				calcNotation = CalcNotations.Metric;
				unsupportedVersion = false;
				
				try {

					if (doc == null) {
						return false;
					}
					
					XmlNode databaseNode = doc.SelectSingleNode(s_DatabaseInfo);
					if (databaseNode == null) {
						return false;
					}

					XmlAttribute verAttr = databaseNode.Attributes["Version"];
					// A missing attribute throws on .Value and is caught as failure. A version
					// above the supported maximum only sets the flag and still returns true, so
					// 119 gives unsupportedVersion true with the info kept.
					long ver = Convert.ToInt64(verAttr.Value);
					if (s_MaxSupportedBaseVersion < ver) {
						unsupportedVersion = true;
					}
					
					// размер в базе может отличаться от размера в архиве
					XmlAttribute sizeAttr = databaseNode.Attributes["Size"];
					long templSize = Convert.ToInt64(sizeAttr.Value);

					XmlAttribute notationAttr = databaseNode.Attributes["Notation"];
					// Enum.Parse is case-sensitive here and also accepts a numeric string.
					CalcNotations notation = (CalcNotations)Enum.Parse(typeof(CalcNotations), notationAttr.Value);
					
					version = ver;
					size = templSize;
					calcNotation = notation;

				} catch {
					return false;
				}

				return true;

			} // GetDatabaseInfo

			/// <summary> Возвращает информацию о создавшей ее версии программы
			/// </summary>
			private static bool GetProgrammInfo(XmlNode doc, out Version version) {
				// The program version is made from three integer attributes, so 3, 2 and 15 give
				// 3.2.15.
				version = null;
				
				try {
					
					if (doc == null) {
						return false;
					}
					
					XmlNode programNode = doc.SelectSingleNode(s_ProgramInfo);
					if (programNode == null) {
						return false;
					}

					XmlAttribute vMajAttr = programNode.Attributes["VersionMajor"];
					int vMaj = Convert.ToInt32(vMajAttr.Value);

					XmlAttribute vMinAttr = programNode.Attributes["VersionMinor"];
					int vMin = Convert.ToInt32(vMinAttr.Value);

					XmlAttribute vRAttr = programNode.Attributes["VersionRelease"];
					int vR = Convert.ToInt32(vRAttr.Value);

					version = new System.Version(vMaj, vMin, vR);

				} catch {
					return false;
				}

				return true;
			} // GetProgrammInfo

			/// <summary> Возвращает информацию о дате создания резервной копии
			/// </summary>
			private static bool GetBackupInfo(XmlNode doc, out DateTime date, out string comment) {
				// Zero ticks, the same as DateTime.MinValue, is the default when reading fails.
				date = DateTime.FromBinary(0);
                comment = "";
				
				if (doc == null) {
					return false;
				}
				
				try {
					
					XmlNode backupInfoNode = doc.SelectSingleNode(s_BackupInfo);
					if (backupInfoNode == null) {
						return false;
					}

					XmlAttribute dateAttr = backupInfoNode.Attributes["Date"];
					// The date is parsed with the current culture's rules.
					DateTime backupDate = Convert.ToDateTime( dateAttr.Value );

					XmlAttribute commentAttr = backupInfoNode.Attributes["Comment"];
					// The comment attribute is optional and defaults to an empty string.
					if( commentAttr != null ) {
						comment = commentAttr.Value;
					}

					date = backupDate;

				} catch {
					return false;
				}

				return true;
			} // GetBackupInfo
		} // ArchiveInfoReader
		
		/// <summary>
		/// Reads the first .ini entry of a zip, in any folder, into a temporary file and takes its
		/// version, language and unit keys from the VD_ContainerVersion section. Any failure keeps
		/// the fields that were not yet read at -1; when Major or Minor is -1, IsVDStandartArchive
		/// is false.
		/// </summary>
		private sealed class VDStandartArchiveInfoReader {

			#region VDStandart container handling

			/// <summary>
			/// Binds the Windows profile-string function; with DllImport's default character set
			/// the ANSI variant is called.
			/// </summary>
			[DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
			private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
			
			#endregion

			/// <summary>
			/// -1 means "not read"; the properties below report these values as they stand.
			/// </summary>
			private readonly int m_Major = -1;
			private readonly int m_Minor = -1;
			private readonly int m_LangID = -1;
			private readonly int m_CompatibleMajor = -1;
			private readonly CalcNotations m_CalcNotation = CalcNotations.Metric;

			public VDStandartArchiveInfoReader( string archiveName ) {
                string tempFile = "";
				try {
                    using (FileStream fileStream = File.OpenRead(archiveName)) {
                        using (ZipInputStream stream = new ZipInputStream(fileStream)) {
                            while (true) {
                                ZipEntry entry = stream.GetNextEntry();
                                if (entry == null)
                                    break;

                                // The extension test is case-insensitive because it is made on the
                                // upper-cased name.
                                if (Path.GetExtension(entry.Name).ToUpper() != ".INI") {
                                    continue;
                                }

                                FileCache fcache = new FileCache( CacheMode.System );
                                // A temporary path from the system file cache; the finally block
                                // deletes it.
                                tempFile = fcache.GetTempFileNameInCache;

                                using (FileStream tempstream = File.Create(tempFile)) {

                                    byte[] buffer = new byte[65535];
                                    int nBytes;
                                    while ((nBytes = stream.Read(buffer, 0, buffer.Length)) > 0) {
                                        tempstream.Write(buffer, 0, nBytes);
                                    }
                                }

                                {
                                    string buffer = ReadString(tempFile, "VD_ContainerVersion", "Major");
                                    // A missing key returns an empty string, which Convert.ToInt32
                                    // rejects, so the rest of the reading stops there. If Major
                                    // and Minor are read but LangID is missing, the archive counts
                                    // as this format with CompatibleMajor -1, and
                                    // GetCurrentArchiveFileInfo reports an incompatible version.
                                    m_Major = Convert.ToInt32(buffer);

                                    buffer = ReadString(tempFile, "VD_ContainerVersion", "Minor");
                                    m_Minor = Convert.ToInt32(buffer);

                                    buffer = ReadString(tempFile, "VD_ContainerVersion", "LangID");
                                    m_LangID = Convert.ToInt32(buffer);

                                    buffer = ReadString(tempFile, "VD_ContainerVersion", "CompatibleMajor");
                                    m_CompatibleMajor = Convert.ToInt32(buffer);

                                    buffer = ReadString(tempFile, "VD_ContainerVersion", "SystemOfUnits");
                                    // SystemOfUnits 2 selects English units; any other number
                                    // keeps Metric.
                                    m_CalcNotation = CalcNotations.Metric;
                                    int calcNotation = Convert.ToInt32(buffer);
                                    if (calcNotation == 2) {
                                        m_CalcNotation = CalcNotations.English;
                                    }
                                }
                                
                                // Only the first .ini entry is read.
                                break;
                            }
                        }
                    }
				} catch {
				} finally {
                    // Runs on success and on failure, so the extracted copy is removed in both
                    // cases.
                    if (!string.IsNullOrEmpty(tempFile)) {
                        File.Delete(tempFile);
                    }
				}
			} // VDStandartArchiveInfoReader

			/// <summary>
			/// True when both version numbers were read from the .ini entry.
			/// </summary>
			public bool IsVDStandartArchive { get { return ((m_Major != -1) && (m_Minor != -1)); } }
			public int Major { get { return m_Major; } }
			public int Minor { get { return m_Minor; } }
			public int LangID { get { return m_LangID; } }
			public int CompatibleMajor { get { return m_CompatibleMajor; } }
			public CalcNotations CalcNotation { get { return m_CalcNotation; } }

			#region VDStandart container handling

            /// <summary>
            /// Reads one key into a 255-character buffer with an empty default, so a missing key
            /// gives an empty string and longer values come back cut to fit the buffer.
            /// </summary>
            private static string ReadString(string fileName, string section, string key) {
                StringBuilder sb = new StringBuilder(255);
                GetPrivateProfileString(section, key, string.Empty, sb, 255, fileName);
                return sb.ToString();
			}
			
			#endregion
		} // VDStandartArchiveInfoReader
		
		#endregion
	}
}
