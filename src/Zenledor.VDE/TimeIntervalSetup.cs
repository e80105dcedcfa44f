/*
 * A WinForms control that turns the user's choice of analysis interval into a
 * TimeIntervalForDataAnalysis value and back. The constructor sets the localized texts and binds
 * the three unit combos to lists of TimeUnitTypeEntry, where TypeId is the combo value and
 * TypeName is the text shown. RadioButtonCheckedChanged keeps the pickers and sub-options enabled
 * only for the option that is checked. Each change to nudRecent rewrites the cboRecent texts so
 * the noun form fits the count. The property getter reads the controls into a new object, and the
 * setter checks the matching options and loads the stored values.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDE {
	/// <summary>
	/// Panel for choosing the analysis interval: all data, a fixed date range, or a span tied to
	/// today (the last N units, from the start of the current unit, or current plus the previous
	/// full unit). It also holds the option to use that interval for the alarms display.
	/// </summary>
	internal class TimeIntervalSetup : UserControl {
		// для panel1
		#region Вспомогательный класс TimeUnitTypeEntry
		private sealed class TimeUnitTypeEntry {
			/// <summary>
			/// The combo's ValueMember. It never changes, so the selection can be found again by
			/// this value after the texts are rewritten.
			/// </summary>
			private readonly TimeIntervalUnitTypes m_TypeId;
			/// <summary>
			/// This is left mutable so RefreshStringsIn_cboRecent can swap the shown text in place
			/// without building new entries.
			/// </summary>
			private string m_TypeName;

			public TimeUnitTypeEntry(TimeIntervalUnitTypes typeId, string typeName) {
				m_TypeId = typeId;
				m_TypeName = typeName;
			}

			public TimeIntervalUnitTypes TypeId {
				get { return m_TypeId; }
			}

			public string TypeName {
				get { return m_TypeName; }
				set { m_TypeName = value; }
			}

		}
		#endregion

		private System.ComponentModel.IContainer components = null;
		private DateTimePicker dtmIntervalBegin;
		private DateTimePicker dtmIntervalEnd;
		private GroupBox grpDBSettings;
		private RadioButton rdoAllData;
		private Label lblEnd;
		private Label lblBegin;
		private RadioButton rdoCurrent;
		private RadioButton rdoInterval;
		private Panel panel1;
		private NumericUpDown nudRecent;
		private ComboBox cboPrevFull;
		private ComboBox cboCurBegin;
		private ComboBox cboRecent;
		private RadioButton rdoCurrent_PrevFull;
		private RadioButton rdoCurrent_CurBegin;
		private RadioButton rdoCurrent_Recent;
		private Label lblHLine;
		private CheckBox chkUseForAlarmsDisplay;

		// конструктор
		public TimeIntervalSetup() {
			// This creates every control and field that the steps below use, so it must run first.
			InitializeComponent();

			// At design time resource strings and combo data are not loaded.
			if (DesignMode) {
				return;
			}

			// Only the end picker is moved to today. The begin picker keeps the value the designer
			// gave it.
			dtmIntervalEnd.Value = DateTime.Now;

			// отображаемые строки
			grpDBSettings.Text = ResourceLoaderStr.GetString("TimeIntervalSetupDlg_RadioGroup");
			rdoAllData.Text = ResourceLoaderStr.GetString("TimeIntervalSetupDlg_rdoAllData");
			rdoInterval.Text = ResourceLoaderStr.GetString("TimeIntervalSetupDlg_rdoInterval");
			lblBegin.Text = ResourceLoaderStr.GetString("TimeIntervalSetupDlg_Interval_begin");
			lblEnd.Text = ResourceLoaderStr.GetString("TimeIntervalSetupDlg_Interval_end");
			rdoCurrent.Text = ResourceLoaderStr.GetString("TimeIntervalSetupDlg_rdoCurrent");
			rdoCurrent_Recent.Text = ResourceLoaderStr.GetString("TimeIntervalSetupDlg_rdoCurrent_Recent");
			rdoCurrent_CurBegin.Text = ResourceLoaderStr.GetString("TimeIntervalSetupDlg_rdoCurrent_CurBegin");
			rdoCurrent_PrevFull.Text = ResourceLoaderStr.GetString("TimeIntervalSetupDlg_rdoCurrent_PrevFull");
			// кобошон для cboRecent
			ArrayList ar = new ArrayList();
			ar.Add(new TimeUnitTypeEntry(TimeIntervalUnitTypes.Day, ResourceLoaderStr.GetString("TimeIntervalSetupDlg_Current_Recent_day1")));
			ar.Add(new TimeUnitTypeEntry(TimeIntervalUnitTypes.Month, ResourceLoaderStr.GetString("TimeIntervalSetupDlg_Current_Recent_month1")));
			ar.Add(new TimeUnitTypeEntry(TimeIntervalUnitTypes.Year, ResourceLoaderStr.GetString("TimeIntervalSetupDlg_Current_Recent_year1")));
			// The bound list takes the place of the placeholder Items that InitializeComponent
			// added to cboRecent.
			cboRecent.DataSource = ar;
			cboRecent.DisplayMember = "TypeName";
			// Because ValueMember is TypeId, SelectedValue returns a TimeIntervalUnitTypes value,
			// which the property getter casts directly.
			cboRecent.ValueMember = "TypeId";
			// SelectedIndex 0 gives each combo a valid SelectedValue, which the getter casts
			// without a null check.
			cboRecent.SelectedIndex = 0;
			// кобошон для cboCurBegin
			ar = new ArrayList();
			// cboCurBegin and cboPrevFull offer only Month and Year. Only cboRecent has Day.
			ar.Add(new TimeUnitTypeEntry(TimeIntervalUnitTypes.Month, ResourceLoaderStr.GetString("TimeIntervalSetupDlg_Current_CurBegin_month")));
			ar.Add(new TimeUnitTypeEntry(TimeIntervalUnitTypes.Year, ResourceLoaderStr.GetString("TimeIntervalSetupDlg_Current_CurBegin_year")));
			cboCurBegin.DataSource = ar;
			cboCurBegin.DisplayMember = "TypeName";
			cboCurBegin.ValueMember = "TypeId";
			cboCurBegin.SelectedIndex = 0;
			// кобошон для cboPrevFull
			ar = new ArrayList();
			ar.Add(new TimeUnitTypeEntry(TimeIntervalUnitTypes.Month, ResourceLoaderStr.GetString("TimeIntervalSetupDlg_Current_PrevFull_month")));
			ar.Add(new TimeUnitTypeEntry(TimeIntervalUnitTypes.Year, ResourceLoaderStr.GetString("TimeIntervalSetupDlg_Current_PrevFull_year")));
			cboPrevFull.DataSource = ar;
			cboPrevFull.DisplayMember = "TypeName";
			cboPrevFull.ValueMember = "TypeId";
			cboPrevFull.SelectedIndex = 0;

			chkUseForAlarmsDisplay.Text = ResourceLoaderStr.GetString("TimeIntervalSetupDlg_UseForAlarmsDisplay");
		}
	
		/// <summary>
		/// Shared handler for all radio buttons. The sub-options under rdoCurrent are usable only
		/// while rdoCurrent is checked, and each combo or counter only while its own sub-option is
		/// usable and checked.
		/// </summary>
		private void RadioButtonCheckedChanged(object sender, EventArgs e) {
			// для dtmIntervalBegin dtmIntervalEnd
			dtmIntervalBegin.Enabled = rdoInterval.Checked;
			dtmIntervalEnd.Enabled = rdoInterval.Checked;
			// для panel1
			rdoCurrent_Recent.Enabled = rdoCurrent.Checked;
			rdoCurrent_CurBegin.Enabled = rdoCurrent.Checked;
			rdoCurrent_PrevFull.Enabled = rdoCurrent.Checked;
			// nudRecent and cboRecent both belong to rdoCurrent_Recent.
			nudRecent.Enabled = rdoCurrent_Recent.Checked && rdoCurrent_Recent.Enabled;
			cboRecent.Enabled = rdoCurrent_Recent.Checked && rdoCurrent_Recent.Enabled;
			cboCurBegin.Enabled = rdoCurrent_CurBegin.Checked && rdoCurrent_CurBegin.Enabled;
			cboPrevFull.Enabled = rdoCurrent_PrevFull.Checked && rdoCurrent_PrevFull.Enabled;
		}

		private void RefreshStringsIn_cboRecent() {
			// обновление фразы-описания для элементов в cboRecent
			// моцион с окончаниями слов
			string template = "TimeIntervalSetupDlg_Current_Recent_{0}";
			// The designer limits nudRecent to 1–999, so the reduction below starts from that
			// range.
			decimal value = nudRecent.Value;
			// Reduces the count to the range that picks the noun form. Example: 112 → 12 and 121 →
			// 21 → 1, and 25 → 5.
			if (value > 100) {
				value = (value - 1) % 100 + 1; // отрезаем все начиная с сотен
			}
			if (value > 20) {
				// More traces: 11 is not above 20 and stays 11, giving the "5-20" form. 22 becomes
				// 2, giving "2-4". 30 becomes 10, giving "5-20".
				value = (value - 1) % 10 + 1; // отрезаем все начиная с десятков
			}
			// After the reduction, 1 gives the "1" form, 2–4 the "2-4" form, and 5–20 (or 0 from a
			// round ten) the "5-20" form.
			if (value == 1) {
				// The suffix goes after the {0} placeholder, so the unit is filled in before it.
				// With a count of 1 and the unit day this yields the same ..._day1 key the
				// constructor uses.
				template += "1";
			} else if (value < 5) {
				template += "2-4";
			} else {
				template += "5-20";
			}

			// This is the list the constructor bound. Its entries are changed in place, not
			// replaced.
			ArrayList ar = cboRecent.DataSource as ArrayList;
			string key;
			TimeUnitTypeEntry entry;
			foreach (Object o in ar) {
				key = "";
				entry = o as TimeUnitTypeEntry;

				// cboRecent holds only the Day, Month and Year entries, so each entry matches one
				// of these cases.
				switch (entry.TypeId) {
				case TimeIntervalUnitTypes.Day:
					key = string.Format(template, "day");
					break;
				case TimeIntervalUnitTypes.Month:
					key = string.Format(template, "month");
					break;
				case TimeIntervalUnitTypes.Year:
					key = string.Format(template, "year");
					break;
				}


				entry.TypeName = ResourceLoaderStr.GetString(key);
			}
			// Rebinding through null makes the combo reread the changed TypeName values. The
			// selected item is identified by TypeId, which is unchanged.
			object selected = cboRecent.SelectedValue;
			cboRecent.DataSource = null;
			cboRecent.DataSource = ar;
			cboRecent.DisplayMember = "TypeName";
			cboRecent.ValueMember = "TypeId";
			// The selection is put back only if there was one before the rebind.
			if (selected != null) {
				cboRecent.SelectedValue = selected;
			}
		}

		/// <summary>
		/// This runs on every count change, including the assignment made by the property setter.
		/// </summary>
		private void nudRecent_ValueChanged(object sender, EventArgs e) {
			RefreshStringsIn_cboRecent();
		}

		// параметры интервала
		public TimeIntervalForDataAnalysis TimeIntervalForDataAnalysis { 
			get {
				// Each read builds a new object, so the caller gets a snapshot that later edits to
				// the control do not change.
				TimeIntervalForDataAnalysis tiDataAnalysis = new TimeIntervalForDataAnalysis();
				// When rdoCurrent is checked with no sub-option chosen, IntervalType is left at
				// its default.
				if (rdoAllData.Checked) {
					// 1. ВСЕ ДАННЫЕ
					tiDataAnalysis.IntervalType = TimeIntervalForDataAnalysisTypes.All;
				} else if (rdoInterval.Checked) {
					// 2. УКАЗАННЫЙ ИНТЕРВАЛ
					tiDataAnalysis.IntervalType = TimeIntervalForDataAnalysisTypes.SpecifiedInterval;
					tiDataAnalysis.Begin = dtmIntervalBegin.Value;
					// Begin keeps the picker's time of day, but End is moved to the last tick of
					// its date. For example, 15:20 on a given day becomes 23:59:59.9999999 on that
					// same day.
					DateTime end = dtmIntervalEnd.Value;
					// считаем, что в интервал входят результаты всего указанного дня, включая последние часы
					end = end.Subtract(end.TimeOfDay);	// отрезаем часть, обозначающую начало дня
					end = end.AddDays(1);	// добавляем один день
					end = end.AddTicks(-1); // отрезаем один тик, чтобы теоретически не попасть в начало следующего дня
					tiDataAnalysis.End = end;
				} else if (rdoCurrent_Recent.Checked) {
					// 3.	ТЕКУЩИЙ / ЗА ПОСЛЕДНИЕ
					tiDataAnalysis.IntervalType = TimeIntervalForDataAnalysisTypes.CurrentAndRecent;
					// nudRecent is limited to 1–999, so the value fits in ushort.
					tiDataAnalysis.RecentUnitCount = (ushort)nudRecent.Value;
					tiDataAnalysis.UnitType = (TimeIntervalUnitTypes)cboRecent.SelectedValue;
				} else if (rdoCurrent_CurBegin.Checked) {
					// 4.	ТЕКУЩИЙ / С НАЧАЛА ТЕКУЩЕГО
					tiDataAnalysis.IntervalType = TimeIntervalForDataAnalysisTypes.CurrentAndFromCurrentBegin;
					tiDataAnalysis.UnitType = (TimeIntervalUnitTypes)cboCurBegin.SelectedValue;
				} else if (rdoCurrent_PrevFull.Checked) {
					// 5.	ТЕКУЩИЙ И ЗА ПРЕДЫДУЩИЙ
					tiDataAnalysis.IntervalType = TimeIntervalForDataAnalysisTypes.CurrentAndPrevious;
					tiDataAnalysis.UnitType = (TimeIntervalUnitTypes)cboPrevFull.SelectedValue;
				}

				// The alarms flag is copied whatever interval type was chosen.
				tiDataAnalysis.UseForAlarmsDisplay = chkUseForAlarmsDisplay.Checked;

				return tiDataAnalysis;
			}
			set {
				// An IntervalType not handled here leaves every radio button as it was. Only the
				// alarms checkbox below is updated.
				switch (value.IntervalType) {
				case TimeIntervalForDataAnalysisTypes.All:
					// Checking a radio button clears the others in grpDBSettings and raises
					// RadioButtonCheckedChanged, which refreshes which controls are enabled.
					rdoAllData.Checked = true;
					break;
				case TimeIntervalForDataAnalysisTypes.SpecifiedInterval:
					rdoInterval.Checked = true;
					// DateTimePicker throws ArgumentOutOfRangeException if Begin or End is earlier
					// than the MinDate set in InitializeComponent.
					dtmIntervalBegin.Value = value.Begin;
					// The stored End is the last tick of its day, and the picker shows that same
					// date.
					dtmIntervalEnd.Value = value.End;
					break;
				case TimeIntervalForDataAnalysisTypes.CurrentAndRecent:
					// rdoCurrent must be checked first, or RadioButtonCheckedChanged leaves the
					// sub-option controls disabled.
					rdoCurrent.Checked = true;
					// The sub-options sit in panel1, which is a separate radio group. Checking one
					// does not uncheck the top-level options, so rdoCurrent has to be set as well.
					rdoCurrent_Recent.Checked = true;
					// Setting the count raises ValueChanged, which rebuilds the cboRecent strings
					// before the unit is selected.
					nudRecent.Value = value.RecentUnitCount;
					cboRecent.SelectedValue = value.UnitType;
					break;
				case TimeIntervalForDataAnalysisTypes.CurrentAndFromCurrentBegin:
					rdoCurrent.Checked = true;
					rdoCurrent_CurBegin.Checked = true;
					// The stored UnitType is matched against TypeId, and this combo holds only
					// Month and Year.
					cboCurBegin.SelectedValue = value.UnitType;
					break;
				case TimeIntervalForDataAnalysisTypes.CurrentAndPrevious:
					rdoCurrent.Checked = true;
					rdoCurrent_PrevFull.Checked = true;
					cboPrevFull.SelectedValue = value.UnitType;
					break;
				}

				// The alarms flag is restored for every interval type.
				chkUseForAlarmsDisplay.Checked = value.UseForAlarmsDisplay;
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// This is designer layout. Outside design mode the constructor replaces the placeholder
		/// texts and cboRecent items set here. At start rdoAllData and rdoCurrent_Recent are
		/// checked, and every dependent picker, combo and counter is disabled to match rdoAllData.
		/// </summary>
		private void InitializeComponent() {
			this.dtmIntervalBegin = new System.Windows.Forms.DateTimePicker();
			this.dtmIntervalEnd = new System.Windows.Forms.DateTimePicker();
			this.grpDBSettings = new System.Windows.Forms.GroupBox();
			this.lblHLine = new System.Windows.Forms.Label();
			this.chkUseForAlarmsDisplay = new System.Windows.Forms.CheckBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.nudRecent = new System.Windows.Forms.NumericUpDown();
			this.cboPrevFull = new System.Windows.Forms.ComboBox();
			this.cboCurBegin = new System.Windows.Forms.ComboBox();
			this.cboRecent = new System.Windows.Forms.ComboBox();
			this.rdoCurrent_PrevFull = new System.Windows.Forms.RadioButton();
			this.rdoCurrent_CurBegin = new System.Windows.Forms.RadioButton();
			this.rdoCurrent_Recent = new System.Windows.Forms.RadioButton();
			this.lblEnd = new System.Windows.Forms.Label();
			this.lblBegin = new System.Windows.Forms.Label();
			this.rdoCurrent = new System.Windows.Forms.RadioButton();
			this.rdoInterval = new System.Windows.Forms.RadioButton();
			this.rdoAllData = new System.Windows.Forms.RadioButton();
			this.grpDBSettings.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudRecent)).BeginInit();
			this.SuspendLayout();
			// 
			// dtmIntervalBegin
			// 
			this.dtmIntervalBegin.Enabled = false;
			this.dtmIntervalBegin.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtmIntervalBegin.Location = new System.Drawing.Point(64, 73);
			this.dtmIntervalBegin.MinDate = new System.DateTime(1980, 1, 1, 0, 0, 0, 0);
			this.dtmIntervalBegin.Name = "dtmIntervalBegin";
			this.dtmIntervalBegin.Size = new System.Drawing.Size(100, 21);
			this.dtmIntervalBegin.TabIndex = 3;
			this.dtmIntervalBegin.Value = new System.DateTime(1980, 1, 1, 0, 0, 0, 0);
			// 
			// dtmIntervalEnd
			// 
			this.dtmIntervalEnd.Enabled = false;
			this.dtmIntervalEnd.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtmIntervalEnd.Location = new System.Drawing.Point(188, 73);
			this.dtmIntervalEnd.MinDate = new System.DateTime(1980, 1, 1, 0, 0, 0, 0);
			this.dtmIntervalEnd.Name = "dtmIntervalEnd";
			this.dtmIntervalEnd.Size = new System.Drawing.Size(100, 21);
			this.dtmIntervalEnd.TabIndex = 5;
			this.dtmIntervalEnd.Value = new System.DateTime(2008, 12, 31, 0, 0, 0, 0);
			// 
			// grpDBSettings
			// 
			this.grpDBSettings.Controls.Add(this.lblHLine);
			this.grpDBSettings.Controls.Add(this.chkUseForAlarmsDisplay);
			this.grpDBSettings.Controls.Add(this.panel1);
			this.grpDBSettings.Controls.Add(this.lblEnd);
			this.grpDBSettings.Controls.Add(this.lblBegin);
			this.grpDBSettings.Controls.Add(this.rdoCurrent);
			this.grpDBSettings.Controls.Add(this.rdoInterval);
			this.grpDBSettings.Controls.Add(this.rdoAllData);
			this.grpDBSettings.Controls.Add(this.dtmIntervalBegin);
			this.grpDBSettings.Controls.Add(this.dtmIntervalEnd);
			this.grpDBSettings.Location = new System.Drawing.Point(0, 0);
			this.grpDBSettings.Name = "grpDBSettings";
			this.grpDBSettings.Size = new System.Drawing.Size(308, 256);
			this.grpDBSettings.TabIndex = 0;
			this.grpDBSettings.TabStop = false;
			this.grpDBSettings.Text = "_Настройки интервала для текущей базы данных: ";
			// 
			// lblHLine
			// 
			this.lblHLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblHLine.Location = new System.Drawing.Point(7, 217);
			this.lblHLine.Name = "lblHLine";
			this.lblHLine.Size = new System.Drawing.Size(294, 2);
			this.lblHLine.TabIndex = 9;
			this.lblHLine.Text = "---";
			// 
			// chkUseForAlarmsDisplay
			// 
			this.chkUseForAlarmsDisplay.Location = new System.Drawing.Point(10, 219);
			this.chkUseForAlarmsDisplay.Name = "chkUseForAlarmsDisplay";
			this.chkUseForAlarmsDisplay.Size = new System.Drawing.Size(292, 34);
			this.chkUseForAlarmsDisplay.TabIndex = 8;
			this.chkUseForAlarmsDisplay.Text = "_Использовать данный интервал для отображения\r\nпоследних сработавших уставок на дереве БД";
			this.chkUseForAlarmsDisplay.UseVisualStyleBackColor = true;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.nudRecent);
			this.panel1.Controls.Add(this.cboPrevFull);
			this.panel1.Controls.Add(this.cboCurBegin);
			this.panel1.Controls.Add(this.cboRecent);
			this.panel1.Controls.Add(this.rdoCurrent_PrevFull);
			this.panel1.Controls.Add(this.rdoCurrent_CurBegin);
			this.panel1.Controls.Add(this.rdoCurrent_Recent);
			this.panel1.Location = new System.Drawing.Point(10, 127);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(292, 83);
			this.panel1.TabIndex = 7;
			// 
			// nudRecent
			// 
			this.nudRecent.Enabled = false;
			this.nudRecent.Location = new System.Drawing.Point(150, 3);
			this.nudRecent.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
			this.nudRecent.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.nudRecent.Name = "nudRecent";
			this.nudRecent.Size = new System.Drawing.Size(41, 21);
			this.nudRecent.TabIndex = 15;
			this.nudRecent.Value = new decimal(new int[] { 1, 0, 0, 0 });
			this.nudRecent.ValueChanged += new System.EventHandler(this.nudRecent_ValueChanged);
			// 
			// cboPrevFull
			// 
			this.cboPrevFull.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboPrevFull.Enabled = false;
			this.cboPrevFull.FormattingEnabled = true;
			this.cboPrevFull.Location = new System.Drawing.Point(200, 56);
			this.cboPrevFull.Name = "cboPrevFull";
			this.cboPrevFull.Size = new System.Drawing.Size(78, 21);
			this.cboPrevFull.TabIndex = 20;
			// 
			// cboCurBegin
			// 
			this.cboCurBegin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboCurBegin.Enabled = false;
			this.cboCurBegin.FormattingEnabled = true;
			this.cboCurBegin.Location = new System.Drawing.Point(200, 29);
			this.cboCurBegin.Name = "cboCurBegin";
			this.cboCurBegin.Size = new System.Drawing.Size(78, 21);
			this.cboCurBegin.TabIndex = 18;
			// 
			// cboRecent
			// 
			this.cboRecent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboRecent.Enabled = false;
			this.cboRecent.FormattingEnabled = true;
			this.cboRecent.Items.AddRange(new object[] {
				"_дней",
				"_месяцев",
				"_лет"});
			this.cboRecent.Location = new System.Drawing.Point(200, 2);
			this.cboRecent.Name = "cboRecent";
			this.cboRecent.Size = new System.Drawing.Size(78, 21);
			this.cboRecent.TabIndex = 16;
			// 
			// rdoCurrent_PrevFull
			// 
			this.rdoCurrent_PrevFull.AutoSize = true;
			this.rdoCurrent_PrevFull.Enabled = false;
			this.rdoCurrent_PrevFull.Location = new System.Drawing.Point(19, 57);
			this.rdoCurrent_PrevFull.Name = "rdoCurrent_PrevFull";
			this.rdoCurrent_PrevFull.Size = new System.Drawing.Size(112, 17);
			this.rdoCurrent_PrevFull.TabIndex = 19;
			this.rdoCurrent_PrevFull.TabStop = true;
			this.rdoCurrent_PrevFull.Text = "_за предыдущий";
			this.rdoCurrent_PrevFull.UseVisualStyleBackColor = true;
			this.rdoCurrent_PrevFull.CheckedChanged += new System.EventHandler(this.RadioButtonCheckedChanged);
			// 
			// rdoCurrent_CurBegin
			// 
			this.rdoCurrent_CurBegin.AutoSize = true;
			this.rdoCurrent_CurBegin.Enabled = false;
			this.rdoCurrent_CurBegin.Location = new System.Drawing.Point(19, 30);
			this.rdoCurrent_CurBegin.Name = "rdoCurrent_CurBegin";
			this.rdoCurrent_CurBegin.Size = new System.Drawing.Size(128, 17);
			this.rdoCurrent_CurBegin.TabIndex = 17;
			this.rdoCurrent_CurBegin.TabStop = true;
			this.rdoCurrent_CurBegin.Text = "_с начала текущего";
			this.rdoCurrent_CurBegin.UseVisualStyleBackColor = true;
			this.rdoCurrent_CurBegin.CheckedChanged += new System.EventHandler(this.RadioButtonCheckedChanged);
			// 
			// rdoCurrent_Recent
			// 
			this.rdoCurrent_Recent.AutoSize = true;
			this.rdoCurrent_Recent.Checked = true;
			this.rdoCurrent_Recent.Enabled = false;
			this.rdoCurrent_Recent.Location = new System.Drawing.Point(19, 3);
			this.rdoCurrent_Recent.Name = "rdoCurrent_Recent";
			this.rdoCurrent_Recent.Size = new System.Drawing.Size(99, 17);
			this.rdoCurrent_Recent.TabIndex = 14;
			this.rdoCurrent_Recent.TabStop = true;
			this.rdoCurrent_Recent.Text = "_за последние";
			this.rdoCurrent_Recent.UseVisualStyleBackColor = true;
			this.rdoCurrent_Recent.CheckedChanged += new System.EventHandler(this.RadioButtonCheckedChanged);
			// 
			// lblEnd
			// 
			this.lblEnd.AutoSize = true;
			this.lblEnd.Location = new System.Drawing.Point(167, 77);
			this.lblEnd.Name = "lblEnd";
			this.lblEnd.Size = new System.Drawing.Size(19, 13);
			this.lblEnd.TabIndex = 4;
			this.lblEnd.Text = "по";
			// 
			// lblBegin
			// 
			this.lblBegin.Location = new System.Drawing.Point(26, 77);
			this.lblBegin.Name = "lblBegin";
			this.lblBegin.Size = new System.Drawing.Size(32, 13);
			this.lblBegin.TabIndex = 2;
			this.lblBegin.Text = "_с";
			this.lblBegin.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// rdoCurrent
			// 
			this.rdoCurrent.AutoSize = true;
			this.rdoCurrent.Location = new System.Drawing.Point(10, 104);
			this.rdoCurrent.Name = "rdoCurrent";
			this.rdoCurrent.Size = new System.Drawing.Size(179, 17);
			this.rdoCurrent.TabIndex = 6;
			this.rdoCurrent.Text = "_С привязкой к текущей дате";
			this.rdoCurrent.UseVisualStyleBackColor = true;
			this.rdoCurrent.CheckedChanged += new System.EventHandler(this.RadioButtonCheckedChanged);
			// 
			// rdoInterval
			// 
			this.rdoInterval.AutoSize = true;
			this.rdoInterval.Location = new System.Drawing.Point(10, 46);
			this.rdoInterval.Name = "rdoInterval";
			this.rdoInterval.Size = new System.Drawing.Size(207, 17);
			this.rdoInterval.TabIndex = 1;
			this.rdoInterval.Text = "_В указанном промежутке времени:";
			this.rdoInterval.UseVisualStyleBackColor = true;
			this.rdoInterval.CheckedChanged += new System.EventHandler(this.RadioButtonCheckedChanged);
			// 
			// rdoAllData
			// 
			this.rdoAllData.AutoSize = true;
			this.rdoAllData.Checked = true;
			this.rdoAllData.Location = new System.Drawing.Point(10, 19);
			this.rdoAllData.Name = "rdoAllData";
			this.rdoAllData.Size = new System.Drawing.Size(90, 17);
			this.rdoAllData.TabIndex = 0;
			this.rdoAllData.TabStop = true;
			this.rdoAllData.Text = "_Все данные";
			this.rdoAllData.UseVisualStyleBackColor = true;
			this.rdoAllData.CheckedChanged += new System.EventHandler(this.RadioButtonCheckedChanged);
			// 
			// TimeIntervalSetup
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grpDBSettings);
			this.Name = "TimeIntervalSetup";
			this.Size = new System.Drawing.Size(315, 263);
			this.grpDBSettings.ResumeLayout(false);
			this.grpDBSettings.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudRecent)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
