/*
 * The analysis-mode window, built on ModeWindow1DB, adds a plants tab to the structure side, data
 * and configuration tabs to the property side, and a warning panel along the bottom. While a
 * database is attached, it listens for time-interval changes and for double-clicks on the main
 * form's mode label. Each settings change is sent to a new AnalysisModeController and turned into
 * warning text that lists the active restrictions. Double-clicking the warning hides it and moves
 * its text into the label's tooltip. Double-clicking the label brings the panel back.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Zenledor.VDEConnectivity;
using Zenledor.VDEAppControllers;

namespace Zenledor.VDE
{
	/// <summary>
	/// Окно режима анализа
	/// </summary>
	internal class ModeWindowAnalysis : ModeWindow1DB
	{
		TabPage tpgAnalysisPlants;
		TabPage tpgAnalysisConfigPages;
		StructPageAnalysis uscStructPageAnalysis;
		TabPage tpgAnalysisDataPages;

		TabControl tabConfigs; // настройки контроллера
		TabControl tabDatas;  // наборы данных

		Panel panTimeIntervalWarning;
		Label lblTimeIntervalWarning;


        IContainer components;

		public ModeWindowAnalysis() : base()
		{
			//
			// Необходимый для конструктора вызов
			//
			InitializeComponent();
		}

		// Событие изменения интервала времени
		void TimeIntervalChangedEventHandler(object sender, System.EventArgs e)
		{
			// The interval always comes from CurrentDBUserSettings. The show modes sent to the
			// controller come from the sender when it is a DatabaseUserSettings, and otherwise
			// from the current settings too, as when the handler is called with this.
			TimeIntervalForDataAnalysis oNewTimeInterval = CurrentDBUserSettings.TimeInterval;

			DatabaseUserSettings oUserSettings = (sender as DatabaseUserSettings) ?? CurrentDBUserSettings;

			// передаем алгоритмическому ядру
			UserSettingsDO oUSDO = new UserSettingsDO();
			oUSDO.TimeInterval = oNewTimeInterval;
			oUSDO.ShowModeForSignals = oUserSettings.ShowModeForSignals;
			oUSDO.ShowModeForTrendsAndParameters = oUserSettings.ShowModeForTrendsAndParameters;
			// A new controller is created on every call, over the main form's current connection.
			AnalysisModeController aAMC = new AnalysisModeController(MainForm.CurConnectController);
			aAMC.SetUserSettings(oUSDO);

			// This opening warning text is kept, and each active restriction adds its part after
			// it.
			string sText = string.Format(ResourceLoaderStr.GetString("MsgUsingTimeInterval_Warning"));

			bool bTurnOnWarning = false;

			// Only the date section sets this flag, so a line break goes only between the date
			// text and the first show-mode text after it.
			bool bAfterPrevText = false;

			// With AllData nothing is restricted by time, so no date range is shown.
			if ( oNewTimeInterval.IntervalType != TimeIntervalForDataAnalysisTypes.AllData )
			{
				// предупреждение об ограничении времени
				bTurnOnWarning = true;

				sText += string.Format(ResourceLoaderStr.GetString("MsgUsingTimeInterval_Date"), oNewTimeInterval.Begin.ToShortDateString(), oNewTimeInterval.End.ToShortDateString());
				if ( ! oNewTimeInterval.UseForAlarmsDisplay )
				{
					sText += "  " + ResourceLoaderStr.GetString("MsgUsingTimeInterval_AllAlarms");
				}

				bAfterPrevText = true;
			}

			if ( CurrentDBUserSettings.ShowModeForSignals != InspectionsShowMode.AllRecords )
			{
				if ( bAfterPrevText )
				{
					sText += "\n";
					bAfterPrevText = false;
				}
				// предупреждение о скрытии сигналов
				bTurnOnWarning = true;

				// Show modes other than AllRecords, Running and Stopped still turn the warning on,
				// but add no text.
				switch ( CurrentDBUserSettings.ShowModeForSignals )
				{
					case InspectionsShowMode.Running :
						sText += string.Format("{0} {1}", ResourceLoaderStr.GetString("MsgUsingTimeInterval_Signals"), ResourceLoaderStr.GetString("MsgUsingTimeInterval_Running"));
						break;
					case InspectionsShowMode.Stopped :
						sText += string.Format("{0} {1}", ResourceLoaderStr.GetString("MsgUsingTimeInterval_Signals"), ResourceLoaderStr.GetString("MsgUsingTimeInterval_Stopped"));
						break;
				}
			}
			if ( CurrentDBUserSettings.ShowModeForTrendsAndParameters != InspectionsShowMode.AllRecords )
			{
				if ( bAfterPrevText )
				{
					sText += "\n";
					bAfterPrevText = false;
				}
				// предупреждение о скрытии трендов
				bTurnOnWarning = true;

				switch ( CurrentDBUserSettings.ShowModeForTrendsAndParameters )
				{
					case InspectionsShowMode.Running :
						sText += string.Format("{0} {1}", ResourceLoaderStr.GetString("MsgUsingTimeInterval_Trends"), ResourceLoaderStr.GetString("MsgUsingTimeInterval_Running"));
						break;
					case InspectionsShowMode.Stopped :
						sText += string.Format("{0} {1}", ResourceLoaderStr.GetString("MsgUsingTimeInterval_Trends"), ResourceLoaderStr.GetString("MsgUsingTimeInterval_Stopped"));
						break;
				}
			}

			// The text is stored even when the panel stays hidden, because the label double-click
			// later copies it into the tooltip.
			lblTimeIntervalWarning.Text = sText;

			if ( bTurnOnWarning )
			{
				panTimeIntervalWarning.Show();
			}
			else
			{
				panTimeIntervalWarning.Hide();
			}

			Refresh();
		}

		void lblTimeIntervalWarningMouseDoubleClick(object sender, MouseEventArgs e)
		{
			panTimeIntervalWarning.Hide();

			// The suffix on the mode label marks that the warning was folded away, and the label's
			// double-click handler checks for it.
			MainForm.TheForm.lblCurrentMode.Text = ModeName + " " + ResourceLoaderStr.GetString("MsgUsingTimeInterval_lblCurrentMode_Plus");
			MainForm.TheForm.lblCurrentMode.ToolTipText = lblTimeIntervalWarning.Text;
		}
		// переключение режима отображения/скрытия предупреждения о не всех данных
		void MainForm_lblCurrentModeMouseDoubleClick(object sender, System.EventArgs e)
		{
			// A label showing plain ModeName means the warning was never folded, so there is
			// nothing to restore.
			if ( MainForm.TheForm.lblCurrentMode.Text == ModeName ) return;

			// Rebuilds the text and shows the panel again if any restriction still applies.
			TimeIntervalChangedEventHandler(this, System.EventArgs.Empty);

			Reset_MainForm_lblCurrentMode();
		}
		void Reset_MainForm_lblCurrentMode()
		{
			MainForm.TheForm.lblCurrentMode.Text = ModeName;
			MainForm.TheForm.lblCurrentMode.ToolTipText = "";
		}

		// панель инструментов
		public override ToolStrip MainToolbar
		{
			get { return null; }
		}

		protected override void BeginWorkWithCurrentDB()
		{
			// The handlers are hooked up and the handler is run once, so the warning matches the
			// settings before the base class starts work.
			MainForm.TheForm.lblCurrentMode.DoubleClick += new EventHandler(MainForm_lblCurrentModeMouseDoubleClick);
			Reset_MainForm_lblCurrentMode();
			CurrentDBUserSettings.TimeIntervalChanged += TimeIntervalChangedEventHandler;
			TimeIntervalChangedEventHandler(this, EventArgs.Empty);

			ShaftCLWindow.InitializeWindow();
			TndSpecCascadeWindow.InitializeWindow();

			base.BeginWorkWithCurrentDB();
		}

		protected override bool TryEndWorkWithCurrentDB(bool dbDetached)
		{
			// Cleanup runs only when the base class agrees to end work; otherwise the
			// subscriptions and windows stay active.
			bool result = base.TryEndWorkWithCurrentDB(dbDetached);
			if ( result )
			{
				ShaftCLWindow.FinalizeWindow();
				TndSpecCascadeWindow.FinalizeWindow();

				// Removing a new delegate instance works because delegates compare equal by target
				// and method.
				MainForm.TheForm.lblCurrentMode.DoubleClick -= new EventHandler(MainForm_lblCurrentModeMouseDoubleClick);
				Reset_MainForm_lblCurrentMode();
				CurrentDBUserSettings.TimeIntervalChanged -= TimeIntervalChangedEventHandler;
				panTimeIntervalWarning.Hide();
			}
			return result;
		}

		/// <summary> загрузка изображений, объявление переменных, 
		/// связанных с ресурсами 
		/// </summary>
		protected override void LocalizeAndLoadImages()
		{
			//	Строковые ресурсы
			m_sModeTextName = ResourceLoaderStr.GetString("tmnuModeAnalysisText");
			tpgAnalysisPlants.Text = ResourceLoaderStr.GetString("tpgAnalysisPlantsText");
			tpgAnalysisDataPages.Text = ResourceLoaderStr.GetString("tpgAnalysisDataPagesText");
			tpgAnalysisConfigPages.Text = ResourceLoaderStr.GetString("tpgAnalysisConfigPagesText");

			// Clearing first means repeated localization leaves a single ModeAnalysis image in
			// each list.
			img16x16.Images.Clear();
			img16x16.Images.Add(@"ModeAnalysis", (Bitmap) ResourceLoaderGra.GetBitmap(@"ModeAnalysis"));

			img24x24.Images.Clear();
			img24x24.Images.Add(@"ModeAnalysis", (Bitmap) ResourceLoaderGra.GetBitmap(@"ModeAnalysis"));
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
		private void InitializeComponent()
		{
			this.tpgAnalysisPlants = new System.Windows.Forms.TabPage();
			this.tpgAnalysisConfigPages = new System.Windows.Forms.TabPage();
			this.tpgAnalysisDataPages = new System.Windows.Forms.TabPage();
			this.uscStructPageAnalysis = new StructPageAnalysis();
			this.tabConfigs = new System.Windows.Forms.TabControl();
			this.tabDatas = new System.Windows.Forms.TabControl();
			this.panTimeIntervalWarning = new System.Windows.Forms.Panel();
			this.lblTimeIntervalWarning = new System.Windows.Forms.Label();
			this.panStructures.SuspendLayout();
			tabStructPages.SuspendLayout();
			this.panProperties.SuspendLayout();
			tabPropPages.SuspendLayout();
			this.tpgAnalysisPlants.SuspendLayout();
			this.tpgAnalysisConfigPages.SuspendLayout();
			this.tpgAnalysisDataPages.SuspendLayout();
			this.panTimeIntervalWarning.SuspendLayout();
			this.SuspendLayout();
			//
			// panStructures
			//
			this.panStructures.Size = new System.Drawing.Size(227, 333);

			this.tabStructPages.Controls.Add(this.tpgAnalysisPlants);
			this.tabStructPages.Size = new System.Drawing.Size(227, 333);
			this.splStructToProp.Size = new System.Drawing.Size(3, 333);

			this.panProperties.Size = new System.Drawing.Size(380, 333);
			tabPropPages.Alignment = TabAlignment.Bottom;
			tabPropPages.Controls.Add(this.tpgAnalysisDataPages);
			tabPropPages.Controls.Add(this.tpgAnalysisConfigPages);
			tabPropPages.Size = new System.Drawing.Size(380, 333);
			//
			// img16x16
			//
			this.img16x16.TransparentColor = System.Drawing.Color.Fuchsia;
			//
			// tpgAnalysisPlants
			//
			this.tpgAnalysisPlants.BackColor = System.Drawing.Color.Transparent;
			this.tpgAnalysisPlants.Controls.Add(this.uscStructPageAnalysis);
			this.tpgAnalysisPlants.Location = new System.Drawing.Point(4, 22);
			this.tpgAnalysisPlants.Name = "tpgAnalysisPlants";
			this.tpgAnalysisPlants.Padding = new System.Windows.Forms.Padding(3);
			this.tpgAnalysisPlants.Size = new System.Drawing.Size(219, 307);
			this.tpgAnalysisPlants.TabIndex = 0;
			this.tpgAnalysisPlants.Text = "Предприятия";
			this.tpgAnalysisPlants.UseVisualStyleBackColor = true;
			//
			// uscStructPageAnalysis
			//
			this.uscStructPageAnalysis.AllowDrop = true;
			this.uscStructPageAnalysis.Dock = System.Windows.Forms.DockStyle.Fill;
			this.uscStructPageAnalysis.Location = new System.Drawing.Point(3, 3);
			this.uscStructPageAnalysis.Name = "uscStructPageAnalysis";
			this.uscStructPageAnalysis.Size = new System.Drawing.Size(213, 301);
			this.uscStructPageAnalysis.TabIndex = 0;
			//
			// tpgAnalysisConfigPages
			//
			this.tpgAnalysisConfigPages.BackColor = System.Drawing.SystemColors.Control;
			this.tpgAnalysisConfigPages.Controls.Add(this.tabConfigs);
			this.tpgAnalysisConfigPages.Location = new System.Drawing.Point(4, 4);
			this.tpgAnalysisConfigPages.Name = "tpgAnalysisConfigPages";
			this.tpgAnalysisConfigPages.Padding = new System.Windows.Forms.Padding(3);
			this.tpgAnalysisConfigPages.Size = new System.Drawing.Size(372, 340);
			this.tpgAnalysisConfigPages.TabIndex = 0;
			this.tpgAnalysisConfigPages.Text = "Конфигурация";
			//
			// tabConfigs
			//
			this.tabConfigs.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabConfigs.ImageList = this.img16x16;
			this.tabConfigs.Location = new System.Drawing.Point(3, 3);
			this.tabConfigs.Name = "tabConfigs";
			this.tabConfigs.SelectedIndex = 0;
			this.tabConfigs.Size = new System.Drawing.Size(366, 334);
			this.tabConfigs.TabIndex = 0;
			//
			// tpgAnalysisDataPages
			//
			this.tpgAnalysisDataPages.BackColor = System.Drawing.SystemColors.Control;
			this.tpgAnalysisDataPages.Controls.Add(this.tabDatas);
			this.tpgAnalysisDataPages.Location = new System.Drawing.Point(4, 4);
			this.tpgAnalysisDataPages.Name = "tpgAnalysisDataPages";
			this.tpgAnalysisDataPages.Padding = new System.Windows.Forms.Padding(3);
			this.tpgAnalysisDataPages.Size = new System.Drawing.Size(372, 306);
			this.tpgAnalysisDataPages.TabIndex = 1;
			this.tpgAnalysisDataPages.Text = "Данные";
			//
			//tabDatas
			//
			this.tabDatas.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabDatas.ImageList = img16x16;
			this.tabDatas.Location = new System.Drawing.Point(3, 3);
			this.tabDatas.Name = "tabDatas";
			this.tabDatas.SelectedIndex = 0;
			this.tabDatas.Size = new System.Drawing.Size(366, 300);
			this.tabDatas.TabIndex = 0;
			//
			// panTimeIntervalWarning
			//
			this.panTimeIntervalWarning.AutoSize = true;
			this.panTimeIntervalWarning.BackColor = System.Drawing.SystemColors.Info;
			this.panTimeIntervalWarning.Controls.Add(this.lblTimeIntervalWarning);
			this.panTimeIntervalWarning.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panTimeIntervalWarning.Location = new System.Drawing.Point(0, 333);
			this.panTimeIntervalWarning.Name = "panTimeIntervalWarning";
			this.panTimeIntervalWarning.Size = new System.Drawing.Size(610, 34);
			this.panTimeIntervalWarning.TabIndex = 4;
			this.panTimeIntervalWarning.Visible = false;
			//
			// lblTimeIntervalWarning
			//
			this.lblTimeIntervalWarning.AutoSize = true;
			this.lblTimeIntervalWarning.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblTimeIntervalWarning.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblTimeIntervalWarning.Location = new System.Drawing.Point(0, 0);
			this.lblTimeIntervalWarning.Name = "lblTimeIntervalWarning";
			this.lblTimeIntervalWarning.Padding = new System.Windows.Forms.Padding(0, 3, 0, 5);
			this.lblTimeIntervalWarning.Size = new System.Drawing.Size(441, 34);
			this.lblTimeIntervalWarning.TabIndex = 0;
			this.lblTimeIntervalWarning.Text = "Внимание! Анализируются и отображаются данные за период с AAAAAA по BBBBBB.\r\nПоследние сработавшие уставки отображаются по всем данным.";
			this.lblTimeIntervalWarning.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lblTimeIntervalWarningMouseDoubleClick);
			//
			// ModeWindowAnalysis
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Controls.Add(this.panTimeIntervalWarning);
			this.Name = "ModeWindowAnalysis";
			this.Controls.SetChildIndex(this.panTimeIntervalWarning, 0);
			this.Controls.SetChildIndex(this.panStructures, 0);
			this.Controls.SetChildIndex(this.splStructToProp, 0);
			this.Controls.SetChildIndex(this.panProperties, 0);
			this.panStructures.ResumeLayout(false);
			tabStructPages.ResumeLayout(false);
			this.panProperties.ResumeLayout(false);
			tabPropPages.ResumeLayout(false);
			this.tpgAnalysisPlants.ResumeLayout(false);
			this.tpgAnalysisConfigPages.ResumeLayout(false);
			this.tpgAnalysisDataPages.ResumeLayout(false);
			this.panTimeIntervalWarning.ResumeLayout(false);
			this.panTimeIntervalWarning.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
