/*
 * Collects the parameters of an inspection export: data format (DAT, ZIP-compressed DAT or XLS),
 * which inspections (last, all or a date/time interval) and where to store them (one file, or
 * several files in a folder with sub-options). Load restores the previous choices from
 * Properties.Settings.Default and then switches rule enforcement on. Each radio and checkbox
 * handler sets m_Rules to Suspend while it toggles dependent controls, then back to Enforce, and
 * calls EnforceRules to reconcile the allowed combinations. The storage folder and file name live
 * in the settings and are shared by the browse handlers, the two TextChanged handlers,
 * UpdateExtension and Destination. FormClosing writes the final choices back, so callers read
 * Destination and the other public properties after the dialog has closed.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Zenledor.VDEFacade;
using Zenledor.Astd3DataFiles;

namespace Zenledor.VDE
{
	partial class DlgInspectionsExportParams : Form
	{
		#region Служебные методы
		/// <summary>
		/// Gates the XLS format: the constructor disables the Excel radio with it, and
		/// setFileFormat uses it to replace a remembered XLS choice.
		/// </summary>
		private static bool IsExcelInstalled()
		{
			return Astd3VDInspectionFile.IsExcelInstalled();
		}

		/// <summary>
		/// The dialogs and the four pickers are built in code rather than in InitializeComponent;
		/// setExportRange configures the pickers and adds them to m_pnlExportContent.
		/// </summary>
		private readonly FolderBrowserDialog m_dlgBrowseForFolder;
		private readonly SaveFileDialog m_sfdBrowseForFile;
		private readonly DateTimePicker m_dtpDataFrom;
		private readonly DateTimePicker m_dtpDataTo;
		private readonly DateTimePicker m_dtpTimeFrom;
		private readonly DateTimePicker m_dtpTimeTo;
		/// <summary>
		/// Start and end values given to the pickers, taken from the remembered range and clamped
		/// to the current database interval in setExportRange.
		/// </summary>
		private DateTime m_BeginDBInterval;
		private DateTime m_EndDBInterval;

		/// <summary>
		/// When true and the range is the last inspection, EnforceRules forces single-file storage
		/// and disables the folder option.
		/// </summary>
		private readonly bool m_bSpotNodeIsMachine;
		/// <summary>
		/// While Suspend, EnforceRules returns at once; handlers set Suspend before changing
		/// controls whose own events would call EnforceRules, and Enforce again before their final
		/// call.
		/// </summary>
		RulesGuard m_Rules;
		/// <summary>
		/// When non-empty, Load stores it as the remembered file name, so it replaces the one from
		/// the previous export.
		/// </summary>
		private readonly string m_singleExportFileName;

		enum RulesGuard
		{
			Suspend,
			Enforce
		}
		#endregion // Служебные методы

		#region Конструкторы
		/// <summary>
		/// The arguments are stored before InitializeComponent so they are set before any
		/// designer-wired event can run; the readonly dialogs and pickers must be created here in
		/// the constructor.
		/// </summary>
		public DlgInspectionsExportParams(bool selectedNodeIsMachine, string singleExportFileName)
		{
			m_bSpotNodeIsMachine = selectedNodeIsMachine;
			m_singleExportFileName = singleExportFileName;

			InitializeComponent();

			m_dlgBrowseForFolder = new FolderBrowserDialog();
			m_sfdBrowseForFile = new SaveFileDialog();
			m_dtpDataFrom = new DateTimePicker();
			m_dtpDataTo = new DateTimePicker();
			m_dtpTimeFrom = new DateTimePicker();
			m_dtpTimeTo = new DateTimePicker();

			m_rdoEXCELFormat.Enabled = IsExcelInstalled();
		}
		#endregion // Конструкторы

		#region Работа с формой

		#region Загрузка и выгрузка формы
		/// <summary>
		/// Order matters: rules are suspended, the folder and file boxes are filled, texts are
		/// localized, then format, range and storage are restored from the settings, and
		/// EnforceRules runs last with all three in place.
		/// </summary>
		private void DlgInspectionsExportParams_Load(object sender, EventArgs e)
		{
			if (!string.IsNullOrEmpty(m_singleExportFileName))
			{
				Properties.Settings.Default.ExportInspections_Storage_File = m_singleExportFileName;
			}

			m_Rules = RulesGuard.Suspend;

			string storageFolder = Properties.Settings.Default.ExportInspections_Storage_Folder;
			// A missing or vanished folder falls back to the process's current directory so the
			// folder box and Destination never start out pointing nowhere.
			if (string.IsNullOrEmpty(storageFolder) || !Directory.Exists(storageFolder))
			{
				Properties.Settings.Default.ExportInspections_Storage_Folder = Directory.GetCurrentDirectory();
			}

			string sFolder = Properties.Settings.Default.ExportInspections_Storage_Folder;
			string sFile = Properties.Settings.Default.ExportInspections_Storage_File;

			// With no remembered file name the file box stays empty, which keeps OK disabled in
			// single-file mode.
			m_txtFileName.Text = (!string.IsNullOrEmpty(sFile)) ? Path.Combine(sFolder, sFile) : "";
			m_txtFolderName.Text = Properties.Settings.Default.ExportInspections_Storage_Folder;

			m_chkMakeMonthlySubFolders.Checked = Properties.Settings.Default.ExportInspections_Storage_MakeMonthlyFolders;

			#region Локализация контролов на форме

			Text = ResourceLoaderStr.GetString("InspFileExportDlg_Title");
			m_butOk.Text = ResourceLoaderStr.GetString("butOKText");
			m_butCancel.Text = ResourceLoaderStr.GetString("butCancelText");

			m_lblFormatToExport.Text = ResourceLoaderStr.GetString("InspFileExportDlg_Section_FormatToExport");
			m_rdoDATFormat.Text = ResourceLoaderStr.GetString("InspFileExportDlg_FormatToExport_rdo1");
			m_rdoEXCELFormat.Text = ResourceLoaderStr.GetString("InspFileExportDlg_FormatToExport_rdo2");
			m_chkZIPArchive.Text = ResourceLoaderStr.GetString("InspFileExportDlg_FormatToExport_chk1");

			m_lblContentToExport.Text = ResourceLoaderStr.GetString("InspFileExportDlg_Section_ContentToExport");
			m_rdoLastInspection.Text = ResourceLoaderStr.GetString("InspFileExportDlg_ContentToExport_rdo1");
			m_rdoAllInspections.Text = ResourceLoaderStr.GetString("InspFileExportDlg_ContentToExport_rdo2");
			m_rdoRangeInspectios.Text = ResourceLoaderStr.GetString("InspFileExportDlg_ContentToExport_rdo3");
			m_lblFrom.Text = ResourceLoaderStr.GetString("InspFileExportDlg_ContentToExport_From_lbl");
			m_lblTo.Text = ResourceLoaderStr.GetString("InspFileExportDlg_ContentToExport_To_lbl");

			m_lblSaveAs.Text = ResourceLoaderStr.GetString("InspFileExportDlg_Section_SaveAs");
			m_butBrowseForFile.Text = ResourceLoaderStr.GetString("InspFileExportDlg_SaveAsContent_BrowseForFile_but");
			m_butBrowseForFolder.Text = ResourceLoaderStr.GetString("InspFileExportDlg_SaveAsContent_BrowseForFolder_but");
			m_rdoSingleFile.Text = ResourceLoaderStr.GetString("InspFileExportDlg_SaveAsContent_rdo1");
			m_rdoSeveralFilesInFolder.Text = ResourceLoaderStr.GetString("InspFileExportDlg_SaveAsContent_rdo2");
			m_chkMakeMonthlySubFolders.Text = ResourceLoaderStr.GetString("InspFileExportDlg_SaveAs_chk1");

			m_rdoAllMachineInspToOneFile.Text = ResourceLoaderStr.GetString("InspFileExportDlg_SaveAsSubContent_rdo1");
			m_rdoSingleMachineInspToOneFile.Text = ResourceLoaderStr.GetString("InspFileExportDlg_SaveAsSubContent_rdo2");
			#endregion
			
			// With AddExtension the save dialog appends the extension of the selected filter when
			// the user types a bare name.
			m_sfdBrowseForFile.AddExtension = true;
			m_sfdBrowseForFile.ValidateNames = true;

			// The settings hold plain integers; a value matching no enum member falls to the
			// default branch of each set method.
			setFileFormat((ExportDataFormat)Properties.Settings.Default.ExportInspections_Format_ID);
			setExportRange((ExportRange)Properties.Settings.Default.ExportInspections_Range_ID);
			setExportStorageOption((ExportStorageOption)Properties.Settings.Default.ExportInspections_Storage_ID);

			m_Rules = RulesGuard.Enforce;
			EnforceRules();
		}

		/// <summary>
		/// Runs on every close, OK or Cancel alike. The file setting keeps only the name part; the
		/// folder comes from the folder box, except in single-file mode where the file path's
		/// directory wins, so a file box of C:\Exp\a.dat yields folder C:\Exp and file a.dat. The
		/// interval is saved even when not used.
		/// </summary>
		private void DlgInspectionsExportParams_FormClosing(object sender, FormClosingEventArgs e)
		{
			Properties.Settings.Default.ExportInspections_Format_ID = (int)FileFormat;
			Properties.Settings.Default.ExportInspections_Range_ID = (int)ExportedRange;
			Properties.Settings.Default.ExportInspections_Storage_ID = (int)StorageOption;

			if (!string.IsNullOrEmpty(m_txtFileName.Text))
			{
				Properties.Settings.Default.ExportInspections_Storage_File = Path.GetFileName(m_txtFileName.Text);
			}
			Properties.Settings.Default.ExportInspections_Storage_Folder = m_txtFolderName.Text;
			if (m_rdoSingleFile.Checked && !string.IsNullOrEmpty(m_txtFileName.Text) &&
				!string.IsNullOrEmpty(Path.GetDirectoryName(m_txtFileName.Text)))
			{
				Properties.Settings.Default.ExportInspections_Storage_Folder = Path.GetDirectoryName(m_txtFileName.Text);
			}

			Properties.Settings.Default.ExportInspections_Storage_MakeMonthlyFolders = m_chkMakeMonthlySubFolders.Checked;

			Properties.Settings.Default.ExportInspections_Range_From = fromDateTime;
			Properties.Settings.Default.ExportInspections_Range_To = toDateTime;
		}
		#endregion

		#region Работа с контролами
		/// <summary>
		/// Built from the settings rather than the text boxes, so it reflects what FormClosing
		/// stored: folder plus file name in single-file mode, the folder alone otherwise.
		/// </summary>
		public string Destination
		{
			get 
			{
				if (StorageOption == ExportStorageOption.SingleFile)
				{
					return Path.Combine(
						Properties.Settings.Default.ExportInspections_Storage_Folder,
						Properties.Settings.Default.ExportInspections_Storage_File);
				}
				else
				{
					return Properties.Settings.Default.ExportInspections_Storage_Folder;
				}
			}
		}

		/// <summary>
		/// ZIP means the DAT radio plus the ZIP checkbox; with the Excel radio checked the checkbox
		/// is ignored; with neither radio checked the result is DAT.
		/// </summary>
		public ExportDataFormat FileFormat
		{
			get
			{
				ExportDataFormat format = ExportDataFormat.DAT;
				if (m_rdoDATFormat.Checked && m_chkZIPArchive.Checked) format =
					ExportDataFormat.ZIP;
				else if (m_rdoDATFormat.Checked) format =
					ExportDataFormat.DAT;
				else if (m_rdoEXCELFormat.Checked) format =
					ExportDataFormat.XLS;
				return format;
			}
		}

		/// <summary>
		/// A remembered XLS turns into ZIP when Excel is absent, and an unknown value also becomes
		/// ZIP; the DAT case leaves the ZIP checkbox as it is.
		/// </summary>
		private void setFileFormat(ExportDataFormat subject)
		{
			if (!IsExcelInstalled() && (subject == ExportDataFormat.XLS))
				subject = ExportDataFormat.ZIP;

			switch (subject)
			{
				case ExportDataFormat.DAT:
					m_rdoDATFormat.Checked = true;
					break;
				case ExportDataFormat.ZIP:
					m_rdoDATFormat.Checked = true;
					m_chkZIPArchive.Checked = true;
					break;
				case ExportDataFormat.XLS:
					m_rdoEXCELFormat.Checked = true;
					break;
				default:
					m_rdoDATFormat.Checked = true;
					m_chkZIPArchive.Checked = true;
					break;
			}
		}

		/// <summary>
		/// With no radio checked the result is LastInspection.
		/// </summary>
		public ExportRange ExportedRange
		{
			get
			{
				ExportRange range = ExportRange.LastInspection;
				if (m_rdoAllInspections.Checked) range =
					ExportRange.AllInspections;
				else if (m_rdoLastInspection.Checked) range =
					ExportRange.LastInspection;
				else if (m_rdoRangeInspectios.Checked) range =
					ExportRange.RangeInspections;
				return range;
			}
		}

		/// <summary>
		/// Besides selecting the range radio, this is where the four pickers get their limits,
		/// formats and positions, so it must run before fromDateTime or toDateTime are read.
		/// </summary>
		private void setExportRange(ExportRange subject)
		{
			switch (subject)
			{
				case ExportRange.LastInspection:
					m_rdoLastInspection.Checked = true;
					break;
				case ExportRange.AllInspections:
					m_rdoAllInspections.Checked = true;
					break;
				case ExportRange.RangeInspections:
					m_rdoRangeInspectios.Checked = true;
					break;
				default:
					m_rdoLastInspection.Checked = true;
					break;
			}

			PerformLayout();

			#region Настройка DateTimePicker's
			// определить их макс диапазон
			m_BeginDBInterval = Properties.Settings.Default.ExportInspections_Range_From;
			// A remembered start outside the database interval is replaced by the interval's
			// begin; the end is treated the same way with the interval's end, and if the result is
			// still inverted both take the full interval.
			if(Properties.Settings.Default.ExportInspections_Range_From <
				ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin ||
				Properties.Settings.Default.ExportInspections_Range_From >
				ModeWindow1DB.CurrentDBUserSettings.TimeInterval.End)
			{
				m_BeginDBInterval = ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin;
			}
			m_EndDBInterval = Properties.Settings.Default.ExportInspections_Range_To;
			if (Properties.Settings.Default.ExportInspections_Range_To >
				ModeWindow1DB.CurrentDBUserSettings.TimeInterval.End ||
				Properties.Settings.Default.ExportInspections_Range_To <
				ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin)
			{
				m_EndDBInterval = ModeWindow1DB.CurrentDBUserSettings.TimeInterval.End;
			}
			if (m_BeginDBInterval > m_EndDBInterval)
			{
				m_BeginDBInterval = ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin;
				m_EndDBInterval = ModeWindow1DB.CurrentDBUserSettings.TimeInterval.End;
			}
			// date from
			m_dtpDataFrom.MinDate = ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin;
			// Every picker is limited to the whole database interval, not to the clamped values,
			// so the user can widen the range again.
			m_dtpDataFrom.MaxDate = ModeWindow1DB.CurrentDBUserSettings.TimeInterval.End; 
			m_dtpDataFrom.CustomFormat = Application.CurrentCulture.DateTimeFormat.ShortDatePattern;
			m_dtpDataFrom.Format = DateTimePickerFormat.Custom;
			m_dtpDataFrom.TabIndex = 3;
			m_dtpDataFrom.Name = "m_dtpDataFrom";
			m_dtpDataFrom.Location = new System.Drawing.Point(74, 77);
			m_dtpDataFrom.Size = new System.Drawing.Size(100, 21);
			// Assigning a Value outside MinDate..MaxDate throws; the exception is swallowed and
			// the picker keeps whatever value it had.
			try { m_dtpDataFrom.Value = m_BeginDBInterval; }
			catch { }
			// time from
			m_dtpTimeFrom.MinDate = ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin;
			m_dtpTimeFrom.MaxDate = ModeWindow1DB.CurrentDBUserSettings.TimeInterval.End;
			// Date and time pickers receive the same DateTime; the date picker shows only its date
			// and the time picker only its time, and fromDateTime recombines them.
			m_dtpTimeFrom.CustomFormat = Application.CurrentCulture.DateTimeFormat.LongTimePattern;
			m_dtpTimeFrom.Format = DateTimePickerFormat.Custom;
			m_dtpTimeFrom.TabIndex = 4;
			m_dtpTimeFrom.Name = "m_dtpTimeFrom";
			m_dtpTimeFrom.Location = new System.Drawing.Point(183, 77);
			m_dtpTimeFrom.Size = new System.Drawing.Size(78, 17);
			m_dtpTimeFrom.ShowUpDown = true;
			try { m_dtpTimeFrom.Value = m_BeginDBInterval; }
			catch { }
			// date to
			m_dtpDataTo.MinDate = ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin;
			m_dtpDataTo.MaxDate = ModeWindow1DB.CurrentDBUserSettings.TimeInterval.End;
			m_dtpDataTo.CustomFormat = Application.CurrentCulture.DateTimeFormat.ShortDatePattern;
			m_dtpDataTo.Format = DateTimePickerFormat.Custom;
			m_dtpDataTo.TabIndex = 5;
			m_dtpDataTo.Name = "m_dtpDataTo";
			m_dtpDataTo.Location = new System.Drawing.Point(74, 105);
			m_dtpDataTo.Size = new System.Drawing.Size(100, 21);
			try { m_dtpDataTo.Value = m_EndDBInterval; }
			catch { }
			//time to
			m_dtpTimeTo.MinDate = ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin;
			m_dtpTimeTo.MaxDate = ModeWindow1DB.CurrentDBUserSettings.TimeInterval.End;
			m_dtpTimeTo.CustomFormat = Application.CurrentCulture.DateTimeFormat.LongTimePattern;
			m_dtpTimeTo.Format = DateTimePickerFormat.Custom;
			m_dtpTimeTo.TabIndex = 6;
			m_dtpTimeTo.Name = "m_dtpTimeTo";
			m_dtpTimeTo.Location = new System.Drawing.Point(183, 105);
			m_dtpTimeTo.Size = new System.Drawing.Size(78, 17);
			m_dtpTimeTo.ShowUpDown = true;
			try { m_dtpTimeTo.Value = m_EndDBInterval; }
			catch { }

			// Positions match m_lblFrom and m_lblTo on the same panel, so the rows read label,
			// date, time.
			m_pnlExportContent.SuspendLayout();
			this.m_pnlExportContent.Controls.Add(this.m_dtpDataFrom);
			this.m_pnlExportContent.Controls.Add(this.m_dtpTimeFrom);
			this.m_pnlExportContent.Controls.Add(this.m_dtpDataTo);
			this.m_pnlExportContent.Controls.Add(this.m_dtpTimeTo);
			m_pnlExportContent.ResumeLayout(true);
			#endregion
		}

		/// <summary>
		/// Single file is also returned when the folder radio is checked but neither sub-option is.
		/// </summary>
		public ExportStorageOption StorageOption
		{
			get
			{
				ExportStorageOption option = ExportStorageOption.SingleFile;
				if (m_rdoSingleFile.Checked) option =
					ExportStorageOption.SingleFile;
				else if (m_rdoSeveralFilesInFolder.Checked &&
					m_rdoAllMachineInspToOneFile.Checked) option =
					ExportStorageOption.AllMachineInspToOneFile;
				else if (m_rdoSeveralFilesInFolder.Checked &&
					m_rdoSingleMachineInspToOneFile.Checked) option =
					ExportStorageOption.SingleMachineInspToOneFile;
				return option;
			}
		}

		/// <summary>
		/// Even in single-file mode a sub-option is preselected, so switching to the folder mode
		/// later starts with one chosen.
		/// </summary>
		private void setExportStorageOption(ExportStorageOption subject)
		{
			switch (subject)
			{
				case ExportStorageOption.SingleFile:
					m_rdoSingleFile.Checked = true;
					m_rdoAllMachineInspToOneFile.Checked = true;
					break;
				case ExportStorageOption.AllMachineInspToOneFile:
					m_rdoSeveralFilesInFolder.Checked = true;
					m_rdoAllMachineInspToOneFile.Checked = true;
					break;
				case ExportStorageOption.SingleMachineInspToOneFile:
					m_rdoSeveralFilesInFolder.Checked = true;
					m_rdoSingleMachineInspToOneFile.Checked = true;
					break;
				default:
					m_rdoSingleFile.Checked = true;
					m_rdoAllMachineInspToOneFile.Checked = true;
					break;
			}
		}

		/// <summary>
		/// Rewrites the extension of the remembered file name to match FileFormat, e.g. report.dat
		/// becomes report.zip when ZIP is ticked. Path.ChangeExtension returns an empty name
		/// unchanged, and the check keeps the box from showing just a folder path. Setting the box
		/// fires txtFileName_TextChanged.
		/// </summary>
		private void UpdateExtension()
		{
			string fileExtension = ".dat";
			switch (FileFormat)
			{
				case ExportDataFormat.DAT:
					fileExtension = ".dat";
					break;
				case ExportDataFormat.ZIP:
					fileExtension = ".zip";
					break;
				case ExportDataFormat.XLS:
					fileExtension = ".xls";
					break;
			}
			Properties.Settings.Default.ExportInspections_Storage_File =
				Path.ChangeExtension(Properties.Settings.Default.ExportInspections_Storage_File, fileExtension);

			if (!string.IsNullOrEmpty(Properties.Settings.Default.ExportInspections_Storage_File))
			{
				m_txtFileName.Text = Path.Combine(
					Properties.Settings.Default.ExportInspections_Storage_Folder,
					Properties.Settings.Default.ExportInspections_Storage_File);
			}
		}

		public bool CreateMonthlyFolders
		{
			get
			{
				return m_chkMakeMonthlySubFolders.Checked;
			}
		}

		/// <summary>
		/// Takes year, month and day from the date picker and hour, minute and second from the time
		/// picker; milliseconds are dropped. A date picker on day D and a time picker at 14:30:05
		/// give D 14:30:05.
		/// </summary>
		private DateTime fromDateTime
		{
			get
			{
				DateTime dt = m_dtpDataFrom.Value;
				return new DateTime(
					dt.Year,
					m_dtpDataFrom.Value.Month,
					m_dtpDataFrom.Value.Day,
					m_dtpTimeFrom.Value.Hour,
					m_dtpTimeFrom.Value.Minute,
					m_dtpTimeFrom.Value.Second);
			}
		}

		private DateTime toDateTime
		{
			get
			{
				DateTime dt = m_dtpDataTo.Value;
				return new DateTime(
					dt.Year,
					m_dtpDataTo.Value.Month,
					m_dtpDataTo.Value.Day,
					m_dtpTimeTo.Value.Hour,
					m_dtpTimeTo.Value.Minute,
					m_dtpTimeTo.Value.Second);
			}
		}

		/// <summary>
		/// All inspections gives MinValue..MaxValue, last inspection gives MaxValue for both ends,
		/// and only the interval choice reads the pickers.
		/// </summary>
		public DateTime RangeFrom
		{
			get
			{
				if (m_rdoAllInspections.Checked) return DateTime.MinValue;
				else if (m_rdoLastInspection.Checked) return DateTime.MaxValue;
				return fromDateTime;
			}
		}

		public DateTime RangeTo
		{
			get
			{
				if (m_rdoAllInspections.Checked) return DateTime.MaxValue;
				else if (m_rdoLastInspection.Checked) return DateTime.MaxValue;
				return toDateTime;

			}
		}

		/// <summary>
		/// Starts in the remembered folder with the remembered name and a filter matching the
		/// current format. OverwritePrompt is off because butOk_Click asks about an existing file
		/// itself. Cancel changes nothing; on OK the path is split into the folder and file
		/// settings before the box is set, and EnforceRules can then enable OK.
		/// </summary>
		private void butBrowseForFile_Click(object sender, EventArgs e)
		{
			m_sfdBrowseForFile.InitialDirectory =
				Properties.Settings.Default.ExportInspections_Storage_Folder;
			m_sfdBrowseForFile.FileName =
				Properties.Settings.Default.ExportInspections_Storage_File;
			m_sfdBrowseForFile.OverwritePrompt = false;
			m_sfdBrowseForFile.Title =
				ResourceLoaderStr.GetString("InspFileExport_SaveAsDlg_Title");
			
			if (m_rdoDATFormat.Checked)
			{
				m_sfdBrowseForFile.Filter = ResourceLoaderStr.GetString(m_chkZIPArchive.Checked?
						"InspFileExport_SaveAsDlg_Filter_DATZIP": "InspFileExport_SaveAsDlg_Filter_DAT");
			}
			else
			{
				m_sfdBrowseForFile.Filter =
					ResourceLoaderStr.GetString("InspFileExport_SaveAsDlg_Filter_XLS");
			}

			if (m_sfdBrowseForFile.ShowDialog(this) != DialogResult.OK) return;
			Properties.Settings.Default.ExportInspections_Storage_Folder = Path.GetDirectoryName(m_sfdBrowseForFile.FileName);
			Properties.Settings.Default.ExportInspections_Storage_File = Path.GetFileName(m_sfdBrowseForFile.FileName);
			m_txtFileName.Text = m_sfdBrowseForFile.FileName;

			m_Rules = RulesGuard.Enforce;
			EnforceRules();
		}

		/// <summary>
		/// The folder setting is written before the text box, because txtFolderName_TextChanged
		/// rebuilds the file path from the settings.
		/// </summary>
		private void butBrowseForFolder_Click(object sender, EventArgs e)
		{
			m_dlgBrowseForFolder.SelectedPath = Properties.Settings.Default.ExportInspections_Storage_Folder;
			m_dlgBrowseForFolder.ShowNewFolderButton = true;

			if (m_dlgBrowseForFolder.ShowDialog(this) != DialogResult.OK) return;
			Properties.Settings.Default.ExportInspections_Storage_Folder = m_dlgBrowseForFolder.SelectedPath;
			m_txtFolderName.Text = m_dlgBrowseForFolder.SelectedPath;
		}
		#endregion

		/// <summary>
		/// Rules, in order: single file is disabled and the folder option forced whenever the range
		/// is not the last inspection, and for XLS also when the node is not a machine; last
		/// inspection on a machine node forces single file; folder mode with XLS forces one
		/// inspection per file; in single-file mode OK needs a file name. Example: XLS, last
		/// inspection, non-machine node gives folder mode with one inspection per file.
		/// </summary>
		private void EnforceRules()
		{
			if (m_Rules == RulesGuard.Suspend) return;
			
			PerformLayout();
			SuspendLayout();

			if ((FileFormat == ExportDataFormat.XLS && (
					!m_bSpotNodeIsMachine || ExportedRange != ExportRange.LastInspection
					)) || ExportedRange != ExportRange.LastInspection)
			{
				m_rdoSeveralFilesInFolder.Checked = true;
				m_rdoSingleFile.Enabled = false;
			}
			else
			{
				m_rdoSingleFile.Enabled = true;
			}

			if (ExportedRange == ExportRange.LastInspection && m_bSpotNodeIsMachine)
			{
				m_rdoSingleFile.Checked = true;
				m_rdoSeveralFilesInFolder.Enabled = false;
			}
			else
			{
				m_rdoSeveralFilesInFolder.Enabled = true;
			}

			if (m_rdoSeveralFilesInFolder.Checked)
			{
				if (FileFormat == ExportDataFormat.XLS)
				{
					m_rdoSingleMachineInspToOneFile.Checked = true;
					m_rdoAllMachineInspToOneFile.Enabled = false;
				}
				else
				{
					// Re-enables the all-in-one-file option after an earlier XLS choice disabled
					// it, following the folder radio's state.
					m_rdoAllMachineInspToOneFile.Enabled = m_rdoSeveralFilesInFolder.Enabled;
				}
			}

			if (m_rdoSingleFile.Checked)
			{
				m_butOk.Enabled = !String.IsNullOrEmpty(m_txtFileName.Text);
			}
			else
			{
				m_butOk.Enabled = true;
			}

			ResumeLayout(true);
		}

		/// <summary>
		/// The OK button carries no DialogResult, so the dialog closes only when one is set here.
		/// An existing target file in single-file mode needs confirmation with No as default;
		/// answering No keeps the dialog open.
		/// </summary>
		private void butOk_Click(object sender, EventArgs e)
		{
			if (File.Exists(m_txtFileName.Text) && m_rdoSingleFile.Checked)
			{
				if (MessageBox.Show(
					this,
					string.Format(ResourceLoaderStr.GetString("InspFileExport_FileExistsText"), Path.GetFileName(m_txtFileName.Text)),
					ResourceLoaderStr.GetString("InspFileExport_FileExistsCaption"),
					MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2)
					== DialogResult.Yes)
				{
					DialogResult = DialogResult.OK;
				}
			}
			else
			{
				DialogResult = DialogResult.OK;
			}
		}

		/// <summary>
		/// Fires on both check and uncheck; the interval controls are enabled only while this radio
		/// is not checked.
		/// </summary>
		private void rdoLastInspection_CheckedChanged(object sender, EventArgs e)
		{
			m_Rules = RulesGuard.Suspend;
			bool rangeEnabled = !(sender as RadioButton).Checked;
			m_lblFrom.Enabled = rangeEnabled;
			m_dtpDataFrom.Enabled = rangeEnabled;
			m_dtpTimeFrom.Enabled = rangeEnabled;
			m_lblTo.Enabled = rangeEnabled;
			m_dtpDataTo.Enabled = rangeEnabled;
			m_dtpTimeTo.Enabled = rangeEnabled;
			m_Rules = RulesGuard.Enforce;
			EnforceRules();
		}

		/// <summary>
		/// Same pattern as the last-inspection handler: the interval controls are disabled while
		/// all inspections is checked.
		/// </summary>
		private void rdoAllInspections_CheckedChanged(object sender, EventArgs e)
		{
			m_Rules = RulesGuard.Suspend;
			bool rangeEnabled = !(sender as RadioButton).Checked;
			m_lblFrom.Enabled = rangeEnabled;
			m_dtpDataFrom.Enabled = rangeEnabled;
			m_dtpTimeFrom.Enabled = rangeEnabled;
			m_lblTo.Enabled = rangeEnabled;
			m_dtpDataTo.Enabled = rangeEnabled;
			m_dtpTimeTo.Enabled = rangeEnabled;
			m_Rules = RulesGuard.Enforce;
			EnforceRules();
		}

		/// <summary>
		/// The inverse pattern: the interval controls are enabled only while this radio is checked.
		/// </summary>
		private void rdoRangeInspectios_CheckedChanged(object sender, EventArgs e)
		{
			m_Rules = RulesGuard.Suspend;
			bool rangeEnabled = (sender as RadioButton).Checked;
			m_lblFrom.Enabled = rangeEnabled;
			m_dtpDataFrom.Enabled = rangeEnabled;
			m_dtpTimeFrom.Enabled = rangeEnabled;
			m_lblTo.Enabled = rangeEnabled;
			m_dtpDataTo.Enabled = rangeEnabled;
			m_dtpTimeTo.Enabled = rangeEnabled;
			m_Rules = RulesGuard.Enforce;
			EnforceRules();
		}

		/// <summary>
		/// File controls follow this radio and folder controls, sub-options and the monthly
		/// checkbox take the opposite state; rdoSeveralFilesInFolder_CheckedChanged mirrors it.
		/// </summary>
		private void rdoSingleFile_CheckedChanged(object sender, EventArgs e)
		{
			m_Rules = RulesGuard.Suspend;
			bool fileSelected = (sender as RadioButton).Checked;
			m_txtFileName.Enabled = fileSelected;
			m_butBrowseForFile.Enabled = fileSelected;
			m_txtFolderName.Enabled = !fileSelected;
			m_butBrowseForFolder.Enabled = !fileSelected;
			m_rdoAllMachineInspToOneFile.Enabled = !fileSelected;
			m_rdoSingleMachineInspToOneFile.Enabled = !fileSelected;
			m_chkMakeMonthlySubFolders.Enabled = !fileSelected;
			m_Rules = RulesGuard.Enforce;
			EnforceRules();
		}

		private void rdoSeveralFilesInFolder_CheckedChanged(object sender, EventArgs e)
		{
			m_Rules = RulesGuard.Suspend;
			bool folderSelected = (sender as RadioButton).Checked;
			m_txtFileName.Enabled = !folderSelected;
			m_butBrowseForFile.Enabled = !folderSelected;
			m_txtFolderName.Enabled = folderSelected;
			m_butBrowseForFolder.Enabled = folderSelected;
			m_rdoAllMachineInspToOneFile.Enabled = folderSelected;
			m_rdoSingleMachineInspToOneFile.Enabled = folderSelected;
			m_chkMakeMonthlySubFolders.Enabled = folderSelected;
			m_Rules = RulesGuard.Enforce;
			EnforceRules();
		}

		/// <summary>
		/// Refreshes the folder box from the settings; if that changes its text,
		/// txtFolderName_TextChanged in turn rebuilds the file path from the settings.
		/// </summary>
		private void txtFileName_TextChanged(object sender, EventArgs e)
		{
			m_pnlSaveAsContent.SuspendLayout();

			m_txtFolderName.Text = Properties.Settings.Default.ExportInspections_Storage_Folder;

			m_pnlSaveAsContent.ResumeLayout(true);
		}

		private void txtFolderName_TextChanged(object sender, EventArgs e)
		{
			m_pnlSaveAsContent.SuspendLayout();

			// With no remembered file name the file box is left untouched, so it does not show a
			// bare folder path.
			if (!String.IsNullOrEmpty(Properties.Settings.Default.ExportInspections_Storage_File))
			{
				m_txtFileName.Text = Path.Combine(
					Properties.Settings.Default.ExportInspections_Storage_Folder,
					Properties.Settings.Default.ExportInspections_Storage_File);
			}

			m_pnlSaveAsContent.ResumeLayout(true);
		}

		/// <summary>
		/// The ZIP checkbox is usable only with the DAT format; the extension follows the new
		/// format.
		/// </summary>
		private void rdoDATFormat_CheckedChanged(object sender, EventArgs e)
		{
			m_Rules = RulesGuard.Suspend;
			bool formatSelected = (sender as RadioButton).Checked;
			m_chkZIPArchive.Enabled = formatSelected;
			UpdateExtension();
			m_Rules = RulesGuard.Enforce;
			EnforceRules();
		}

		private void rdoEXCELFormat_CheckedChanged(object sender, EventArgs e)
		{
			m_Rules = RulesGuard.Suspend;
			bool formatSelected = (sender as RadioButton).Checked;
			m_chkZIPArchive.Enabled = !formatSelected;
			// Clearing the ZIP tick leaves DAT uncompressed if the user switches back, and fires
			// chkZIPArchive_CheckedChanged, which updates the extension too.
			m_chkZIPArchive.Checked = false;
			UpdateExtension();
			m_Rules = RulesGuard.Enforce;
			EnforceRules();
		}

		/// <summary>
		/// Only the extension changes here; EnforceRules distinguishes XLS alone, so DAT versus ZIP
		/// needs no reconciliation.
		/// </summary>
		private void chkZIPArchive_CheckedChanged(object sender, EventArgs e)
		{
			UpdateExtension();
		}
		#endregion // Работа с формой
	}
}
