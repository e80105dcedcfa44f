using System;
using System.Drawing;
using System.Windows.Forms;
using Zenledor.VDEAppControllers;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;
using Zenledor.VDE.Properties;

namespace Zenledor.VDE
{
	/// <summary>
	/// Базовый класс ModeWindow1DB, моделирующий базовый функционал
    /// главного рабочего режимного окна, в котором можно работать с одной БД,
    /// открытой для чтения.
	/// </summary>
	internal class ModeWindow1DB : ModeWindow
	{
		/// <summary>
		/// Static, so every mode window shares one settings object; it holds whichever database was
		/// loaded last.
		/// </summary>
		private static readonly DatabaseUserSettings m_CurrentDBUserSettings =
			new DatabaseUserSettings();

        private Guid m_CurrentDBId = Guid.Empty;
        protected DBTreeControl m_CurrentDBTree = null;
		/// <summary>
		/// Static cache shared by all mode windows; it is cleared whenever work with a database
		/// begins or ends, so the next read of RefTable asks the current device again.
		/// </summary>
		protected static RefTable m_RefTable = null;

        private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.Panel panStructures;
        protected System.Windows.Forms.TabControl tabStructPages;
        protected System.Windows.Forms.Splitter splStructToProp;
        protected System.Windows.Forms.Panel panProperties;
        protected System.Windows.Forms.TabControl tabPropPages;

        /// <summary>
        /// Конструктор.
        /// </summary>
		public ModeWindow1DB()
		{
			InitializeComponent();
        }

        /// <summary>
        /// Инициализация дочернего окна данными. Окно создается только для БД,
        /// открытых на чтение.
        /// </summary>
        public sealed override void InitializeData()
        {
            // -1 marks a width never saved; the designer width is recorded instead of being
            // overwritten.
            if (Settings.Default.ModeWindow1DB_DBStructWidth == -1)
            {
                Settings.Default.ModeWindow1DB_DBStructWidth = this.panStructures.Width;
            }
            else
            {
                this.panStructures.Width = Settings.Default.ModeWindow1DB_DBStructWidth;
            }

            if (m_frmMainForm.IsDBOpened)
            {
                // The root node identifier keys both the stored user settings and the
                // repair-dialog suppression flag, so it must be set before those two calls.
                this.m_CurrentDBId = ((StructNode)m_frmMainForm.CurrentDBRootNode).Identifier;

                // Settings are loaded before the repair check because that check reads the
                // per-database suppression flag from them.
                LoadUserSettingsForCurrentDB();
                RepairCurrentDbSqlProperties();
                // The window is shown and painted before the long start of work so the user sees
                // it while the wait cursor is up.
                this.Show();
                this.Refresh();

                MainForm.UseWaitCursorForLongOperation();
                BeginWorkWithCurrentDB();
            }
            else
            {
                // A hidden window is later treated by TryFinalizeData as having nothing to finish.
                this.Hide();
            }
        }

        /// <summary>
        /// Попытка финализации дочернего окна. Попытка закончить рабочий
        /// процесс с текущей БД.
        /// </summary>
        /// <returns>true, если удалось закончить рабочий процесс; false, иначе.</returns>
        public sealed override bool TryFinalizeData()
        {
            // Nothing was started for a hidden window, so finishing always succeeds.
            if (!this.Visible)
            {
                return true;
            }

            // If the database is no longer open, the page is told it was detached.
            if (!TryEndWorkWithCurrentDB(!m_frmMainForm.IsDBOpened))
            {
                // The page refused to stop; the database id, visibility and settings are left
                // untouched so work can go on.
                return false;
            }

            if (m_frmMainForm.IsDBOpened)
            {
                // Settings are saved only while the database is still open; after a detach they
                // are dropped.
                SaveUserSettingsForCurrentDB();
            }

            this.m_CurrentDBId = Guid.Empty;

            this.Hide();

            // The panel width is stored on every successful finish so InitializeData restores it
            // next time.
            Settings.Default.ModeWindow1DB_DBStructWidth = this.panStructures.Width;

            return true;
        }

        /// <summary>
        /// Обновление изображений в команде, отвечающей за выбор диапазона
        /// страгивания.
        /// </summary>
        public sealed override void UpdateToolBarLook()
        {
            StructPage page = null;
            // A structure page is expected as the first control of the selected tab; any other
            // content is ignored.
            if ((null != this.tabStructPages.SelectedTab) && (0 < this.tabStructPages.SelectedTab.Controls.Count))
            {
                page = this.tabStructPages.SelectedTab.Controls[0] as StructPage;
            }

            if (null == page)
            {
                return;
            }

            page.UpdateToolBarLook();
        }

        /// <summary>
        /// Инициализация основных команд.
        /// </summary>
        protected override void InitializeMainCommands()
        {
            MainFormCommands["ViewStructure"].AddHandlers(
                new Zenledor.AstdGUITools.Command.ExecuteHandler(this.ViewTree_CmdExecuteHandler),
                new Zenledor.AstdGUITools.Command.UpdateHandler(this.ViewTree_CmdUpdateHandler));

            MainFormCommands["TreeShow"].AddHandlers(
                new Zenledor.AstdGUITools.Command.ExecuteHandler(this.ViewTree_CmdExecuteHandler),
                new Zenledor.AstdGUITools.Command.UpdateHandler(this.TreeShow_CmdUpdateHandler));

            MainFormCommands["TreeHide"].AddHandlers(
                new Zenledor.AstdGUITools.Command.ExecuteHandler(this.ViewTree_CmdExecuteHandler),
                new Zenledor.AstdGUITools.Command.UpdateHandler(this.TreeHide_CmdUpdateHandler));

			MainFormCommands["TreeBack"].AddHandlers(
				new Zenledor.AstdGUITools.Command.ExecuteHandler(this.TreeBack_CmdExecuteHandler),
				new Zenledor.AstdGUITools.Command.UpdateHandler(this.TreeBack_CmdUpdateHandler));

			MainFormCommands["TreeForward"].AddHandlers(
				new Zenledor.AstdGUITools.Command.ExecuteHandler(this.TreeForward_CmdExecuteHandler),
				new Zenledor.AstdGUITools.Command.UpdateHandler(this.TreeForward_CmdUpdateHandler));

			MainFormCommands["TreeUp"].AddHandlers(
				new Zenledor.AstdGUITools.Command.ExecuteHandler(this.TreeUp_CmdExecuteHandler),
				new Zenledor.AstdGUITools.Command.UpdateHandler(this.TreeUp_CmdUpdateHandler));

            MainFormCommands["SettingsData"].AddHandlers(
                new Zenledor.AstdGUITools.Command.ExecuteHandler(this.SettingsData_CmdExecuteHandler),
                new Zenledor.AstdGUITools.Command.UpdateHandler(this.SettingsData_CmdUpdateHandler));
		}

        /// <summary>
        /// Финализация основных команд.
        /// </summary>
        protected override void FinalizeMainCommands()
        {
            MainFormCommands["ViewStructure"].RemoveHandlers(
                new Zenledor.AstdGUITools.Command.ExecuteHandler(this.ViewTree_CmdExecuteHandler),
                new Zenledor.AstdGUITools.Command.UpdateHandler(this.ViewTree_CmdUpdateHandler));

            MainFormCommands["TreeShow"].RemoveHandlers(
                new Zenledor.AstdGUITools.Command.ExecuteHandler(this.ViewTree_CmdExecuteHandler),
                new Zenledor.AstdGUITools.Command.UpdateHandler(this.TreeShow_CmdUpdateHandler));

            MainFormCommands["TreeHide"].RemoveHandlers(
                new Zenledor.AstdGUITools.Command.ExecuteHandler(this.ViewTree_CmdExecuteHandler),
                new Zenledor.AstdGUITools.Command.UpdateHandler(this.TreeHide_CmdUpdateHandler));

            MainFormCommands["TreeBack"].RemoveHandlers(
                new Zenledor.AstdGUITools.Command.ExecuteHandler(this.TreeBack_CmdExecuteHandler),
                new Zenledor.AstdGUITools.Command.UpdateHandler(this.TreeBack_CmdUpdateHandler));

            MainFormCommands["TreeForward"].RemoveHandlers(
                new Zenledor.AstdGUITools.Command.ExecuteHandler(this.TreeForward_CmdExecuteHandler),
                new Zenledor.AstdGUITools.Command.UpdateHandler(this.TreeForward_CmdUpdateHandler));

            MainFormCommands["TreeUp"].RemoveHandlers(
                new Zenledor.AstdGUITools.Command.ExecuteHandler(this.TreeUp_CmdExecuteHandler),
                new Zenledor.AstdGUITools.Command.UpdateHandler(this.TreeUp_CmdUpdateHandler));

            MainFormCommands["SettingsData"].RemoveHandlers(
                new Zenledor.AstdGUITools.Command.ExecuteHandler(this.SettingsData_CmdExecuteHandler),
                new Zenledor.AstdGUITools.Command.UpdateHandler(this.SettingsData_CmdUpdateHandler));
        }

        /// <summary>
        /// Обработчик события выполнения команды отображения структуры БД.
        /// </summary>
        /// <param name="cmd">Экземпляр команды.</param>
		private void ViewTree_CmdExecuteHandler(Zenledor.AstdGUITools.Command cmd)
		{
            // Layout is suspended so the panel and splitter change visibility in one pass.
            this.SuspendLayout();
            this.panStructures.Visible = !this.panStructures.Visible;
            this.splStructToProp.Visible = this.panStructures.Visible;
            this.ResumeLayout();
        }

        /// <summary>
        /// Обработчик события обновления состояния команд, связанных с
        /// отображением и сокрытием панели структуры БД.
        /// </summary>
        /// <param name="cmd">Экземпляр команды.</param>
		private void ViewTree_CmdUpdateHandler(Zenledor.AstdGUITools.Command cmd)
		{
            cmd.Visible = this.Visible;
            cmd.Enabled = this.Visible;

            if (this.Visible)
            {
                // Checked is only refreshed while the window is visible; otherwise the previous
                // value drives the Show/Hide pair below.
                cmd.Checked = this.panStructures.Visible;
            }

            // MainToolbar may be null; layout of its parent is suspended only when it exists.
            if (null != MainToolbar)
            {
                MainToolbar.Parent.SuspendLayout();
            }
            // Exactly one of TreeShow and TreeHide is visible, picked by whether the structure
            // panel is shown.
            cmd.Manager.Commands["TreeShow"].Visible = !cmd.Checked;
            cmd.Manager.Commands["TreeHide"].Visible = cmd.Checked;
            if (null != MainToolbar)
            {
                MainToolbar.Parent.ResumeLayout();
            }
        }

        /// <summary>
        /// Обработчик события обновления состояния команды отображения панели
        /// структуры БД.
        /// </summary>
        /// <param name="cmd">Экземпляр команды.</param>
        private void TreeShow_CmdUpdateHandler(Zenledor.AstdGUITools.Command cmd)
		{
			cmd.Enabled = this.Visible;
		}

        /// <summary>
        /// Обработчик события обновления состояния команды сокрытия панели
        /// структуры БД.
        /// </summary>
        /// <param name="cmd">Экземпляр команды.</param>
		private void TreeHide_CmdUpdateHandler(Zenledor.AstdGUITools.Command cmd)
		{
			cmd.Enabled = this.Visible;
		}

        /// <summary>
        /// Обработчик события выполнения команды отображения параметров БД.
        /// </summary>
        /// <param name="cmd">Экземпляр команды.</param>
        private void SettingsData_CmdExecuteHandler(Zenledor.AstdGUITools.Command cmd)
        {
            DatabaseSettings dlgSettings = new DatabaseSettings();
            dlgSettings.TimeInterval = m_CurrentDBUserSettings.TimeInterval;
            dlgSettings.ShowModeForSignals = m_CurrentDBUserSettings.ShowModeForSignals;
            dlgSettings.ShowModeForTrendsAndParameters = m_CurrentDBUserSettings.ShowModeForTrendsAndParameters;
            dlgSettings.ShowModeNamesPointsForTree = m_CurrentDBUserSettings.ShowModeNamesPointForTree;
            dlgSettings.ShowModeNamesPointsForTrend = m_CurrentDBUserSettings.ShowModeNamesPointForTrend;

            // Cancel leaves the shared settings unchanged.
            if (DialogResult.OK != dlgSettings.ShowDialog())
            {
                return;
            }

            this.Refresh();
            MainForm.UseWaitCursorForLongOperation();

            // The dialog values are copied only after OK; they are written to storage later, when
            // the window finishes with an open database.
            m_CurrentDBUserSettings.ShowModeForSignals = dlgSettings.ShowModeForSignals;
            m_CurrentDBUserSettings.ShowModeForTrendsAndParameters = dlgSettings.ShowModeForTrendsAndParameters;
            m_CurrentDBUserSettings.TimeInterval = dlgSettings.TimeInterval;
            m_CurrentDBUserSettings.ShowModeNamesPointForTree = dlgSettings.ShowModeNamesPointsForTree;
            m_CurrentDBUserSettings.ShowModeNamesPointForTrend = dlgSettings.ShowModeNamesPointsForTrend;
        }

        /// <summary>
        /// Обработчик события обновления состояния команды отображения
        /// параметров БД.
        /// </summary>
        /// <param name="cmd">Экземпляр команды.</param>
        private void SettingsData_CmdUpdateHandler(Zenledor.AstdGUITools.Command cmd)
        {
            // Only the analysis mode window shows this command, although all mode windows register
            // it.
            cmd.Visible = this is ModeWindowAnalysis;
            cmd.Enabled = m_frmMainForm.IsDBOpened;
        }

        /// <summary>
        /// Обработчик события выполнения команды навигации назад по дереву.
        /// </summary>
        /// <param name="cmd">Экземпляр команды.</param>
        private void TreeBack_CmdExecuteHandler(Zenledor.AstdGUITools.Command cmd)
        {
            if (null != this.m_CurrentDBTree)
            {
                this.m_CurrentDBTree.NavigateBackward();
            }
        }

        /// <summary>
        /// Обработчик события обновления состояния команды навигации назад по
        /// дереву.
        /// </summary>
        /// <param name="cmd">Экземпляр команды.</param>
        private void TreeBack_CmdUpdateHandler(Zenledor.AstdGUITools.Command cmd)
        {
            cmd.Visible = true;
            // Navigation commands stay visible but are disabled while no tree is active.
            cmd.Enabled = (null != this.m_CurrentDBTree) && this.m_CurrentDBTree.CanNavigateBackward();
        }

        /// <summary>
        /// Обработчик события выполнения команды навигации вперед по дереву.
        /// </summary>
        /// <param name="cmd">Экземпляр команды.</param>
        private void TreeForward_CmdExecuteHandler(Zenledor.AstdGUITools.Command cmd)
        {
            if (null != this.m_CurrentDBTree)
            {
                this.m_CurrentDBTree.NavigateForward();
            }
        }

        /// <summary>
        /// Обработчик события обновления состояния команды навигации вперед по
        /// дереву.
        /// </summary>
        /// <param name="cmd">Экземпляр команды.</param>
        private void TreeForward_CmdUpdateHandler(Zenledor.AstdGUITools.Command cmd)
        {
            cmd.Visible = true;
            cmd.Enabled = (null != this.m_CurrentDBTree) && this.m_CurrentDBTree.CanNavigateForward();
        }

        /// <summary>
        /// Обработчик события выполнения команды навигации на уровень выше по
        /// дереву.
        /// </summary>
        /// <param name="cmd">Экземпляр команды.</param>
        private void TreeUp_CmdExecuteHandler(Zenledor.AstdGUITools.Command cmd)
        {
            if (null != this.m_CurrentDBTree)
            {
                this.m_CurrentDBTree.NavigateUp();
            }
        }

        /// <summary>
        /// Обработчик события обновления состояния команды навигации на
        /// уровень выше по дереву.
        /// </summary>
        /// <param name="cmd">Экземпляр команды.</param>
        private void TreeUp_CmdUpdateHandler(Zenledor.AstdGUITools.Command cmd)
        {
            cmd.Visible = true;
            cmd.Enabled = (null != this.m_CurrentDBTree) && this.m_CurrentDBTree.CanNavigateUp();
        }

        private void LoadUserSettingsForCurrentDB()
        {
            try
            {
                m_CurrentDBUserSettings.LoadSettingsForDB(this.m_CurrentDBId);
            }
            catch (Exception exc)
            {
                // A load failure is reported and work goes on with whatever the settings object
                // already held.
                MainForm.TreatVDException(new VDException(exc, ResourceLoaderStr.GetString("DatabaseUserSettings_LoadOperation"),
                    MessageType.Error, -1, "VDE.exe", ResourceLoaderStr.GetString("DatabaseUserSettings_LoadError_File"), "", "",
                    ReportType.stack, DetailType.minimal));
            }
        }

        private void SaveUserSettingsForCurrentDB()
        {
            try
            {
                m_CurrentDBUserSettings.SaveSettingsForDB(this.m_CurrentDBId);
            }
            catch (Exception exc)
            {
                // A save failure is reported without stopping the finish of the window.
                MainForm.TreatVDException(new VDException(exc, ResourceLoaderStr.GetString("DatabaseUserSettings_SaveOperation"),
                    MessageType.Error, -1, "VDE.exe", ResourceLoaderStr.GetString("DatabaseUserSettings_SaveError_File"), "", "",
                    ReportType.stack, DetailType.minimal));
            }
        }

        /// <summary>
        /// Проверяет свойства sql соединения с БД и выводит диалог о восстановлении
        /// свойств sql соединения с БД в случае неудачной проверки.
        /// </summary>
        private void RepairCurrentDbSqlProperties()
        {
            VDEConnectionController cntrl = MainForm.CurConnectController;
            
            if (null == cntrl)
            {
                return;
            }

              //проверка поддерживает ли прибор интерфейс работы со свойствами sql соединения
            if(!((ConnectionController)cntrl).CheckImplementationInterfaces( new string[1] { typeof(IDbSqlPropertiesManager).ToString()} )[0])
            {
                return;     //интерфейс не поддерживается - ничего делать не нужно
            }

            if(cntrl.CheckCurrentDbSqlProperties())
            {
                return;     //свойства sql соединения верны - ничего делать не нужно
            }

            // The suppression flag is per database, keyed by its identifier.
            if(m_CurrentDBUserSettings.DontShowRepairDbSqlPropertiesDialog[this.m_CurrentDBId])
            {
                return;     //диалог о восстановлении свойств был отменен в предыдущих сеансах работы
            }

            using(DlgRepairDbSqlProperties dlg = new DlgRepairDbSqlProperties())
            {
			    //Выводим диалог о восстановлении
                DialogResult resDif = dlg.ShowDialog(MainForm.TheForm as IWin32Window);
                // The choice to stop asking is stored even when the user declines the repair, and
                // it is persisted only when the settings are saved on finish.
                m_CurrentDBUserSettings.DontShowRepairDbSqlPropertiesDialog[this.m_CurrentDBId] = dlg.DontShowThisDialog;

                if(resDif == DialogResult.Yes)
                {//Выполняем восстановление
                    cntrl.RepairCurrentDbSqlProperties();
                }
            }
        }

        /// <summary>
        /// Уведомление об открытии рабочей страницы в главном окне.
        /// </summary>
        /// <remarks>Эта функция предназначена для вызова из функции <see cref = "BeginWorkWithCurrentDB"/></remarks>
        protected void BeginWorkWithSelectedStructPage()
        {
            this.tabStructPages.Refresh();
            MainForm.UseWaitCursorForLongOperation();

            StructPage page = null;
            if ((null != this.tabStructPages.SelectedTab) && (0 < this.tabStructPages.SelectedTab.Controls.Count))
            {
                page = this.tabStructPages.SelectedTab.Controls[0] as StructPage;
            }

            if (null == page)
            {
                return;
            }

            // The page gets its context before its tree is taken and before BeginWork, which may
            // rely on that context.
            page.InitializeContext(this.tabPropPages, this.m_frmMainForm);
            this.m_CurrentDBTree = page.NavigableTree;

            page.BeginWork();
        }

        /// <summary>
        /// Попытка уведомить страницу структуры БД, выбранную пользователем,
        /// об окончании с ней работы страницы в главном окне.
        /// </summary>
        /// <remarks>Эта функция предназначена для вызова из функции <see cref = "TryEndWorkWithCurrentDB"/></remarks>
        /// <returns>true, если уведомление было успешным; false, иначе.</returns>
        protected bool TryEndWorkWithSelectedStructPage(bool dbDetached)
        {
            StructPage page = null;
            if ((null != this.tabStructPages.SelectedTab) && (0 < this.tabStructPages.SelectedTab.Controls.Count))
            {
                page = this.tabStructPages.SelectedTab.Controls[0] as StructPage;
            }

            if (null == page)
            {
                return true;
            }

            // A page that refuses leaves the navigation history and current tree intact.
            if (!page.TryEndWork(dbDetached))
            {
                return false;
            }

            if (null != this.m_CurrentDBTree)
            {
                // History is cleared before dropping the tree so Back and Forward cannot reach
                // nodes of a finished session.
                this.m_CurrentDBTree.ClearNavigationHistory();
                this.m_CurrentDBTree = null;
            }

            return true;
        }

        /// <summary>
        /// Уведомление об открытии БД в дочернем окне, действия главного окна.
        /// </summary>
        protected virtual void BeginWorkWithCurrentDB()
        {
            m_RefTable = null;

            // Device capabilities are refreshed and the main menu adjusted before the structure
            // page starts, so the page sees the current device.
            DeviceCapabilitiesSupport.DataBaseReconnected();

            this.m_frmMainForm.CorrectMainMenuForDevCap();

            this.Refresh();
            BeginWorkWithSelectedStructPage();
        }

        /// <summary>
        /// Попытка уведомить дочернее окно об окончании работы с БД,
        /// действия главного окна.
        /// </summary>
        /// <param name="dbDetached">true, если БД была отключена; false, иначе.</param>
        /// <returns>true, если уведомление было успешным; false, иначе.</returns>
        protected virtual bool TryEndWorkWithCurrentDB(bool dbDetached)
		{
            if (!TryEndWorkWithSelectedStructPage(dbDetached))
            {
                return false;
            }

            // The reference table is cleared only after the page agrees to stop; a refusal keeps
            // the cached table.
            m_RefTable = null;

			return true;
		}

        /// <summary>
        /// Таблица библиотек измерений, возвращаемая приборно-зависимым
        /// контроллером для текущего прибора.
        /// </summary>
		public static RefTable RefTable
		{
			get
			{
				if (null == m_RefTable)
				{
					// Built lazily from the current controller on first read after a reset; a null
					// controller is not checked here.
					object objRef = ((ConnectionController)MainForm.CurConnectController).GetReferenceTable();
					m_RefTable = DeviceCapabilitiesSupport.GetRefTable(objRef);
				}

				return m_RefTable;
			}
		}

        /// <summary>
        /// Пользовательские настройки для текущей БД.
        /// </summary>
		public static DatabaseUserSettings CurrentDBUserSettings
		{
			get
			{
				return m_CurrentDBUserSettings;
			}
		}

        #region Component Designer generated code

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">true, если управляемые ресурсы должны быть освобождены; иначе false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Требуемый метод для поддержки конструктора - не изменяйте
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.panStructures = new System.Windows.Forms.Panel();
            this.tabStructPages = new System.Windows.Forms.TabControl();
            this.splStructToProp = new System.Windows.Forms.Splitter();
            this.panProperties = new System.Windows.Forms.Panel();
            this.tabPropPages = new System.Windows.Forms.TabControl();
            this.panStructures.SuspendLayout();
            this.panProperties.SuspendLayout();
            this.SuspendLayout();
            // 
            // panStructures
            // 
            this.panStructures.Controls.Add(this.tabStructPages);
            this.panStructures.Dock = System.Windows.Forms.DockStyle.Left;
            this.panStructures.Location = new System.Drawing.Point(0, 0);
            this.panStructures.Name = "panStructures";
            this.panStructures.Size = new System.Drawing.Size(227, 367);
            this.panStructures.TabIndex = 0;
            // 
            // tabStructPages
            // 
            this.tabStructPages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabStructPages.Location = new System.Drawing.Point(0, 0);
            this.tabStructPages.Name = "tabStructPages";
            this.tabStructPages.SelectedIndex = 0;
            this.tabStructPages.Size = new System.Drawing.Size(227, 367);
            this.tabStructPages.TabIndex = 4;
            // 
            // splStructToProp
            // 
            this.splStructToProp.Location = new System.Drawing.Point(227, 0);
            this.splStructToProp.MinExtra = 100;
            this.splStructToProp.MinSize = 100;
            this.splStructToProp.Name = "splStructToProp";
            this.splStructToProp.Size = new System.Drawing.Size(3, 367);
            this.splStructToProp.TabIndex = 1;
            this.splStructToProp.TabStop = false;
            // 
            // panProperties
            // 
            this.panProperties.Controls.Add(this.tabPropPages);
            this.panProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panProperties.Location = new System.Drawing.Point(230, 0);
            this.panProperties.Name = "panProperties";
            this.panProperties.Size = new System.Drawing.Size(380, 367);
            this.panProperties.TabIndex = 2;
            // 
            // tabPropPages
            // 
            this.tabPropPages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabPropPages.ImageList = img16x16;
            this.tabPropPages.Location = new System.Drawing.Point(0, 0);
            this.tabPropPages.Name = "tabPropPages";
            this.tabPropPages.SelectedIndex = 0;
            this.tabPropPages.Size = new System.Drawing.Size(380, 367);
            this.tabPropPages.TabIndex = 5;
            // 
            // ModeWindow1DB
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.panProperties);
            this.Controls.Add(this.splStructToProp);
            this.Controls.Add(this.panStructures);
            this.Name = "ModeWindow1DB";
            this.Size = new System.Drawing.Size(610, 367);
            this.panStructures.ResumeLayout(false);
            this.panProperties.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
