/*
 * Lists a machine's inspection events on the left and shows the parameter values of the selected
 * events side by side in a grid on the right, where they can be edited, saved or exported to CSV.
 * LoadDataFrom fetches a dictionary of event Guid to values from an AnalysisModeController, and
 * LoadInspectionsList turns it into list items tagged with those Guids. A selection change only
 * sets m_NeedRefreshGrid; Application_Idle then calls CreateColumns and LoadParameterValues to
 * rebuild the grid. Grid columns 0 and 1 hold name and unit, and each later column holds one event
 * with its Guid in Tag. Each value cell keeps a ParameterSettingsID in Tag, which the formatting,
 * painting and edit handlers use as the key into that event's Parameters. Edits change
 * m_Parameters in place and set m_ValuesChanged, which turns Save on and Report off until
 * SaveParameters writes the whole dictionary back.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;

using Zenledor.AstdGUITools;
using Zenledor.VDECommon;
using Zenledor.VDECommonGUI;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;

using Zenledor.VDE.Properties;
using Zenledor.VDEAppControllers;


#endregion

namespace Zenledor.VDE
{
	/// <summary>
	/// A DataPage whose overrides LoadDataFrom, FreeDataLoaded, SaveDataTo and MakeReadOnly are the
	/// hooks through which the host drives the page's life cycle.
	/// </summary>
	internal class DPMachineParamValues : DataPage
	{
		#region private fields

		/// <summary>
		/// Resource key of the page caption, kept with IconResName as public statics for the code
		/// that builds the page.
		/// </summary>
		public static string CaptionResName = "DPMachineParamValues_Title";
		public static string IconResName = "ParametersTable";

		/// <summary>
		/// Set by LoadDataFrom when it receives a MachineParametersNode; its
		/// ParentMachine.Identifier keys both the data fetch and the last-viewed-inspection
		/// setting, so those paths need it non-null.
		/// </summary>
		private MachineParametersNode m_MachineParametersNode = null;

		/// <summary>
		/// Null until the first non-empty load, then replaced by each non-empty load; an empty
		/// result leaves the previous dictionary in place. Grid edits change the DO objects inside
		/// it directly.
		/// </summary>
		private Dictionary<Guid, MachineEventParametersValuesDO> m_Parameters;
        private AnalysisModeController m_AnalysisModeController;

        /// <summary>
        /// Read from Settings in LoadDataFrom and written back in FreeDataLoaded; true puts events
        /// in list order, false reverses them.
        /// </summary>
        private bool m_IsInspListSortOrderAscending;
        /// <summary>
        /// True only while ListViewTools.QuickChangeSort reorders the list; CreateColumns returns
        /// at once while it is set.
        /// </summary>
        private bool m_IsItemPrograSelecting;
        /// <summary>
        /// Set by CellEndEdit only when a stored value really changes, cleared only by a successful
        /// SaveParameters.
        /// </summary>
        private bool m_ValuesChanged = false;
		/// <summary>
		/// Starts true and becomes false in MakeReadOnly only when the user rights contain "W"; new
		/// event columns copy it into their ReadOnly.
		/// </summary>
		private bool m_ReadOnly = true;

		/// <summary>
		/// Нужно ли обновить таблицу.
		/// </summary>
		private bool m_NeedRefreshGrid = false;
		/// <summary>
		/// Словарь с иконками для отображения параметров.
		/// </summary>
		private readonly Dictionary<string, Icon> m_IconsListParameters = new Dictionary<string, Icon>();
		/// <summary>
		/// Список иконок для отображения типа события (работа/остой и т.д.)
		/// </summary>
		private readonly ImageList m_IconsListEvents = new ImageList();

		#endregion

		#region constructor

		/// <summary>
		/// Builds the designer controls, registers the Save and Report commands, applies user
		/// rights and loads localized text and images.
		/// </summary>
		public DPMachineParamValues()
		{
			InitializeComponent();

			// Only the two designer columns exist here; CreateColumns re-adds these same column
			// objects, so they keep the bold header after each rebuild.
			foreach (DataGridViewColumn col in dgvParameters.Columns)
				col.HeaderCell.Style.Font = new Font(dgvParameters.Font, FontStyle.Bold);

			// Each command pairs an execute handler with an update handler that sets cmd.Enabled,
			// and the toolbar button listed in CommandInstances is tied to it.
			m_PageCmdController.Commands.Add(new Command("Save",
				CmdSaveInspections_Execute, CmdSaveInspections_Update));
			m_PageCmdController.Commands["Save"].CommandInstances.Add(new object[] { tsbSave });

			m_PageCmdController.Commands.Add(new Command("Report",
				CmdReport_Execute, CmdReport_Update));
			m_PageCmdController.Commands["Report"].CommandInstances.Add(new object[] { tsbPrint });

			// At this point the grid has only its two designer columns, so this call just sets
			// m_ReadOnly from the user rights.
			MakeReadOnly();

			lstvEvents.SmallImageList = m_IconsListEvents;

			// The grid rebuild waits for idle time, so a burst of ItemSelectionChanged events from
			// one user action leads to a single CreateColumns call.
			Application.Idle += Application_Idle;

			// LocalizeAndLoadImages marks tsEditing.Tag when done, so any later call returns
			// without adding the icons a second time.
			LocalizeAndLoadImages();
		}

		#endregion

		#region private properties

        /// <summary>
        /// Per-machine entry in the user settings holding the Guid of the event last selected;
        /// LoadInspectionsList reselects it, FreeDataLoaded and SaveParameters store it.
        /// </summary>
        private Guid CurrentLastViewedInspection
        {
            get
            {
                return ModeWindow1DB.CurrentDBUserSettings.LastViewedInspection[m_MachineParametersNode.ParentMachine.Identifier];
            }
            set
            {
                ModeWindow1DB.CurrentDBUserSettings.LastViewedInspection[m_MachineParametersNode.ParentMachine.Identifier] = value;
            }
        }

		#endregion

		#region event handlers

		/// <summary>
		/// The list is reloaded only after a confirmed and successful save, so it shows what was
		/// stored.
		/// </summary>
		private void CmdSaveInspections_Execute(Command cmd)
		{
			if (SaveParameters())
			{
				LoadInspectionsList();
			}
		}

		private void CmdSaveInspections_Update(Command cmd)
		{
			cmd.Enabled = m_ValuesChanged;
		}



		/// <summary>
		/// Asks for a file name and writes the grid as CSV with a header block describing where the
		/// machine sits in the plant hierarchy.
		/// </summary>
		private void CmdReport_Execute(Command cmd)
		{
			using (SaveFileDialog saveFile = new SaveFileDialog())
			{
				saveFile.CheckPathExists = true;
				saveFile.AddExtension = true;
				saveFile.Filter = ResourceLoaderStr.GetString("DataGridExportCVS_FileFilter");

				if (saveFile.ShowDialog() != DialogResult.OK || string.IsNullOrEmpty(saveFile.FileName))
					return;

				// Walks up the node tree from the machine to its organization to fill the header
				// block.
				MachineNode machine = m_MachineParametersNode.ParentMachine;
				WorkShopNode workShop = machine.ParentWorkShop;
				MachineModelNode machineModel = machine.ModelMachine;
				PlantNode plant = workShop.ParentPlant;
				OrganizationNode org = plant.ParentOrganization;

				// Fifteen single-cell rows: a title, five label/value pairs (organization, plant,
				// workshop, model, machine), a data label, the parameter count, the event count
				// and an empty row. The event count leaves out the name and unit columns, so a
				// grid of 5 columns reports 3 inspections.
				string[,] addInfo = new string[15, 1]{
					{ResourceLoaderStr.GetString("RegimeParameters_TableName")},
					{ResourceLoaderStr.GetString("RegimeParameters_OrganizationName")},{org.NodeName},
					{ResourceLoaderStr.GetString("RegimeParameters_PlantName")},{plant.NodeName},
					{ResourceLoaderStr.GetString("RegimeParameters_WorkShopName")},{workShop.NodeName},
					{ResourceLoaderStr.GetString("RegimeParameters_ModelMachineName")},{machineModel.NodeName},
					{ResourceLoaderStr.GetString("RegimeParameters_MachineName")},{machine.NodeName},
					{ResourceLoaderStr.GetString("RegimeParameters_DataName")},
					{ResourceLoaderStr.GetString("RegimeParameters_ParamCountName") + ": " + dgvParameters.RowCount},
					{ResourceLoaderStr.GetString("RegimeParameters_InspCountName") + ": " + (dgvParameters.ColumnCount - 2)},
					{""}};

				bool result;
				// Any exception from the export is treated the same as Export2Csv returning false,
				// so the user sees the error message instead of a crash.
				try
				{
					result = DataGridExporter.Export2Csv(dgvParameters, saveFile.FileName, addInfo);
				}
				catch
				{
					result = false;
				}

				if (result)
					MessageBox.Show(string.Format(ResourceLoaderStr.GetString("RegimeParameters_ExportSuccessfully"), saveFile.FileName),
						ResourceLoaderStr.GetString("InformationText"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				else
					MessageBox.Show(string.Format(ResourceLoaderStr.GetString("RegimeParameters_ExportError"), saveFile.FileName),
						ResourceLoaderStr.GetString("ErrorText"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		private void CmdReport_Update(Command cmd)
		{
			// Report is allowed only when nothing is left unsaved, at least one event column
			// exists and the grid has rows.
			cmd.Enabled = !this.m_ValuesChanged & (dgvParameters.ColumnCount > 2) & (dgvParameters.RowCount > 0);
		}

		/// <summary>
		/// Runs each time the message loop goes idle; the flag is cleared after the attempt, so one
		/// rebuild serves all the selection changes since the last idle.
		/// </summary>
		void Application_Idle(object sender, EventArgs e)
		{
			if (m_NeedRefreshGrid)
			{
				CreateColumns();
			}
			m_NeedRefreshGrid = false;
		}

		/// <summary>
		/// Raised by the user settings when the analysis time interval changes; the list is
		/// refetched for the new interval.
		/// </summary>
		private void TimeIntervalChangedEventHandler(object sender, EventArgs e)
		{
			LoadInspectionsList();
		}

		#endregion

		#region protected methods

		/// <summary>
		/// A null tsEditing means the designer controls are not built yet; a non-null Tag means
		/// this work has already run, because the method sets that Tag near its end.
		/// </summary>
		protected override void LocalizeAndLoadImages()
		{
			if (tsEditing == null)
				return;
			if (tsEditing.Tag != null)
				return;

            lstvEvents.Columns[0].Text = ResourceLoaderStr.GetString("DPPointSignals_DateTime");
			col_Name.HeaderText = ResourceLoaderStr.GetString("DPMachineParamValues_ColValueName");
			col_ValueType.HeaderText = ResourceLoaderStr.GetString("DPMachineParamValues_ColValueType");

			// Секция с иконками в списке регистратор/Стоп

			Icon imgWork = ResourceLoaderGra.GetIcon("RegimeParameter1");
			Icon imgStop = ResourceLoaderGra.GetIcon("MachineStopped");
			// Event icon keys are a base key plus an optional "_Warning" or "_Alarm" suffix, the
			// same strings LoadInspectionsList builds from regime and alarm status, e.g. a stopped
			// event with a danger status gives "RegimeParameter1_Stopped_Alarm".
			m_IconsListEvents.Images.Add("RegimeParameter1", imgWork);
			m_IconsListEvents.Images.Add("RegimeParameter1_Alarm", IconTools.CombineIcons(new Icon[] { imgWork, ResourceLoaderGra.GetIcon("ExclamationAlarm") }, imgWork.Size));
			m_IconsListEvents.Images.Add("RegimeParameter1_Warning", IconTools.CombineIcons(new Icon[] { imgWork, ResourceLoaderGra.GetIcon("ExclamationWarning") }, imgWork.Size));

			m_IconsListEvents.Images.Add("RegimeParameter1_Stopped", imgStop);
			m_IconsListEvents.Images.Add("RegimeParameter1_Stopped_Alarm", IconTools.CombineIcons(new Icon[] { imgStop, ResourceLoaderGra.GetIcon("ExclamationAlarm") }, imgStop.Size));
			m_IconsListEvents.Images.Add("RegimeParameter1_Stopped_Warning", IconTools.CombineIcons(new Icon[] { imgStop, ResourceLoaderGra.GetIcon("ExclamationWarning") }, imgStop.Size));


			// Иконки для параметров

			string iconTypeKeyName;
			// Each signal type gets three keys: its name alone, name plus "Disabled" and name plus
			// "Browned"; dgvParameters_CellPainting builds these same keys from
			// SignalType.ToString().
			Icon iconUsual;

			// канальные
			iconTypeKeyName = SignalTypes.Channel.ToString();
			iconUsual = ResourceLoaderGra.GetIcon("PointPar");
			m_IconsListParameters.Add(iconTypeKeyName, iconUsual);
			m_IconsListParameters.Add(iconTypeKeyName + "Disabled", IconTools.DisableIcon(iconUsual));
			m_IconsListParameters.Add(iconTypeKeyName + "Browned", IconTools.FulvousIcon(iconUsual));

			// Фтф-ные
			iconTypeKeyName = SignalTypes.Generated.ToString();
			iconUsual = ResourceLoaderGra.GetIcon("RotationFreq");
			m_IconsListParameters.Add(iconTypeKeyName, iconUsual);
			m_IconsListParameters.Add(iconTypeKeyName + "Disabled", IconTools.DisableIcon(iconUsual));
			m_IconsListParameters.Add(iconTypeKeyName + "Browned", IconTools.FulvousIcon(iconUsual));


			// Секици с иконками тулбара
			Color imageTransparentColor = tsbSave.ImageTransparentColor;

			// Both lists are emptied before refilling so their keys stay unique.
			img16x16.Images.Clear();
			img24x24.Images.Clear();

			// The toolbar bitmap is cut into 16x16 images, the first two being Save and Print; a
			// strip with fewer than two images leaves img16x16 empty. The 24x24 block below does
			// the same at the larger size.
			ImageList bigImageList = new ImageList();
			{
				bigImageList.ImageSize = new Size(16, 16);
				bigImageList.Images.AddStrip(ResourceLoaderGra.GetBitmap("ToolbarMachineParamValues"));

				int count = bigImageList.Images.Count;
				if (count >= 2)
				{
					img16x16.TransparentColor = imageTransparentColor;
					img16x16.Images.Add("MachineParamValuesSave", bigImageList.Images[0]);
					img16x16.Images.Add("MachineParamValuesPrint", bigImageList.Images[1]);
				}
			}
			{
				bigImageList = new ImageList();
				bigImageList.ImageSize = new Size(24, 24);
				bigImageList.Images.AddStrip(ResourceLoaderGra.GetBitmap("ToolbarMachineParamValues_24x24"));

				int count = bigImageList.Images.Count;
				if (count >= 2)
				{
					img24x24.TransparentColor = imageTransparentColor;
					img24x24.Images.Add("MachineParamValuesSave", bigImageList.Images[0]);
					img24x24.Images.Add("MachineParamValuesPrint", bigImageList.Images[1]);
				}
			}

			tsbSave.ToolTipText = ResourceLoaderStr.GetString("DPMachineParamValues_SaveHint");
			tsbPrint.ToolTipText = ResourceLoaderStr.GetString("DPMachineParamValues_ReportHint");

			tsbSave.Text = ResourceLoaderStr.GetString("DPMachineParamValues_SaveText");
			tsbPrint.Text = ResourceLoaderStr.GetString("DPMachineParamValues_ReportText");

			// Keeping both icon sizes in the Tag lets toolbar code switch sizes, and a non-null
			// Tag also stops this method from running again.
			ToolBarIcons toolBarIcons = new ToolBarIcons(img16x16, img24x24);

			tsEditing.Tag = toolBarIcons;
			tsEditing.ImageList = img16x16;

			tsbSave.ImageKey = "MachineParamValuesSave";
			tsbPrint.ImageKey = "MachineParamValuesPrint";
		}

		#endregion

		#region public fields

		#endregion

		#region public methods

		public override ToolStrip MainToolbar
		{
			get
			{
				return tsEditing;
			}
		}

		/// <summary>
		/// Each load gets a fresh controller and subscribes to TimeIntervalChanged; FreeDataLoaded
		/// removes that subscription, so loads and frees must come in pairs. A data object of any
		/// other type loads nothing.
		/// </summary>
		public override void LoadDataFrom(object dataObject)
		{
            m_AnalysisModeController = new AnalysisModeController(MainForm.CurConnectController);

            ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged += TimeIntervalChangedEventHandler;

            m_IsInspListSortOrderAscending = Settings.Default.InspectionList_IsSortOrderAscending;

			if (dataObject is MachineParametersNode)
			{
				this.m_MachineParametersNode = dataObject as MachineParametersNode;

				LoadInspectionsList();
			}
		}

		/// <summary>
		/// Stores the sort direction and the selected event before dropping the controller and
		/// clearing the values dictionary.
		/// </summary>
		public override void FreeDataLoaded()
		{
			m_NeedRefreshGrid = false;

            ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged -= TimeIntervalChangedEventHandler;

			Settings.Default.InspectionList_IsSortOrderAscending = m_IsInspListSortOrderAscending;

            if (lstvEvents.SelectedItems.Count != 0)
            {
                CurrentLastViewedInspection = (Guid)lstvEvents.SelectedItems[0].Tag;
            }

			this.m_AnalysisModeController = null;
			if (m_Parameters != null)
				m_Parameters.Clear();
		}

		/// <summary>
		/// Reports success in every case, including a read-only page, a declined save dialog or a
		/// failed save; the passed object is not used.
		/// </summary>
		public override bool SaveDataTo(object dataObject)
		{
			if (m_ReadOnly)
				return true;

			SaveParameters();

			return true;
		}

		/// <summary>
		/// Write access comes from a "W" in the user rights; only the event columns from index 2 on
		/// are switched, the name and unit columns stay read-only.
		/// </summary>
		public override void MakeReadOnly()
		{
			m_ReadOnly = true;
			if ((MainForm.TheForm.UserRights != null) && (MainForm.TheForm.UserRights.Contains("W")))
				m_ReadOnly = false;

			if (dgvParameters.Columns.Count > 2)
			{
				for (int j = 2; j < dgvParameters.Columns.Count; j++)
					dgvParameters.Columns[j].ReadOnly = m_ReadOnly;
			}
		}

		#endregion

		#region private methods

		/// <summary>
		/// Fetches the values for the machine and fills the event list; on an empty result it shows
		/// a message and returns, leaving the list, the grid and m_Parameters as they were.
		/// </summary>
		private void LoadInspectionsList()
		{
			try
			{
				Dictionary<Guid, MachineEventParametersValuesDO> parameters = m_AnalysisModeController.GetMachineParamValues(m_MachineParametersNode.ParentMachine.Identifier);

				if (parameters.Count == 0)
				{
					string emptyTableMessage;

                    // NoAnalysis means no interval filter, so the message says there is no data at
                    // all; otherwise it names the interval's start and end dates.
                    if (ModeWindow1DB.CurrentDBUserSettings.TimeInterval.IntervalType == TimeIntervalForDataAnalysisTypes.NoAnalysis)
					{
						emptyTableMessage = ResourceLoaderStr.GetString("MsgNoDataAtAll");
					}
					else
					{
						emptyTableMessage = string.Format(ResourceLoaderStr.GetString("MsgNoDataForInterval"),
                            ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin.ToShortDateString(),
                            ModeWindow1DB.CurrentDBUserSettings.TimeInterval.End.ToShortDateString());
					}

					ShowHideMessageLabel(this, emptyTableMessage);

					return;
				}

				m_Parameters = parameters;

				lstvEvents.BeginUpdate();

				lstvEvents.Items.Clear();
                ListViewHeaderImages.SetHeaderSortImage(lstvEvents, 0, m_IsInspListSortOrderAscending);

				foreach (KeyValuePair<Guid, MachineEventParametersValuesDO> param in m_Parameters)
				{
					// Ascending appends each event and descending inserts it at the top, so
					// dictionary order A, B, C shows as A, B, C or as C, B, A.
					int index = m_IsInspListSortOrderAscending ? lstvEvents.Items.Count : 0;
					string insStr = CommonRoutines.DateTimeToString(param.Value.EventTime);
					ListViewItem item = lstvEvents.Items.Insert(index, insStr);
					item.Tag = param.Key;
					if (!string.IsNullOrEmpty(param.Value.Comment))
						item.ToolTipText = ResourceLoaderStr.GetString("DPMachineParamValues_CommentsTitle") + ":\n" + param.Value.Comment;

					// Регистратор или стоп?
					if (param.Value.MachineRegime == MachineRegimeTypes.Stop)
						item.ImageKey = "RegimeParameter1_Stopped";
					else
						item.ImageKey = "RegimeParameter1";

					// Регистратор с тревогой или предупреждением?
					switch (param.Value.AlarmID)
					{
						case EventStatusTypes.PreAlarmValue:
						case EventStatusTypes.PreAlarmOscill:
							item.ImageKey += "_Warning";
							break;
						case EventStatusTypes.DangerValue:
						case EventStatusTypes.DangerOscill:
							item.ImageKey += "_Alarm";
							break;
						default:
							break;
					}

					// Reselects the event last viewed on this machine; each selection raises
					// ItemSelectionChanged, which schedules the grid rebuild.
					if (CurrentLastViewedInspection == param.Key)
					{
						item.Selected = true;
						item.Focused = true;
					}
				}

				ShowHideMessageLabel(this, "");
				// A width of -2 makes the ListView size the column to fill its header width.
				lstvEvents.Columns[0].Width = -2;

				// When the last viewed event is not in the new list, the top item is selected so
				// the grid is never left empty; the list is known to hold at least one item here.
				if (lstvEvents.SelectedItems.Count == 0)
				{
					lstvEvents.Items[0].Selected = true;
					lstvEvents.Items[0].Focused = true;
				}
				lstvEvents.SelectedItems[0].EnsureVisible();
			}
			catch (VDException exc)
			{
				MainForm.TreatVDException(exc);
			}
			finally
			{
				// EndUpdate runs even after an exception so the list does not stay frozen.
				if (lstvEvents != null && !lstvEvents.IsDisposed)
					lstvEvents.EndUpdate();
			}
		}

		/// <summary>
		/// Fills the grid rows once columns exist: names and units come from the first event
		/// column, then each event column's values are laid in by position. Rows match by
		/// enumeration order, so each event's Parameters must list the same parameters in the same
		/// order.
		/// </summary>
		private void LoadParameterValues()
		{
			dgvParameters.Rows.Clear();

			if (dgvParameters.Columns.Count <= 2)
				return;
			if (m_Parameters.Count <= 0)
				return;

			// Берем 1-й элемент
			MachineEventParametersValuesDO paramValues = m_Parameters[(Guid)dgvParameters.Columns[2].Tag];

			// Грузим названия параметров...
			foreach (KeyValuePair<Guid, MachineParameterDO> point in paramValues.Parameters)
			{
				int rowIndex = dgvParameters.Rows.Add();
				DataGridViewRow row = dgvParameters.Rows[rowIndex];
				row.Cells[col_Name.Index].Value = point.Value.Name;
				// The unit column shows the abbreviation of the unit found from UnitTypeID.
				row.Cells[col_ValueType.Index].Value = RefTable.UnitsTables.GetUnit((UnitTypes)point.Value.UnitTypeID).UnitNameAbbrev;
			}

			// Теперь грузим значения
			for (int i = 2; i < dgvParameters.Columns.Count; i++)
			{
				Guid eventValuesKey = (Guid)dgvParameters.Columns[i].Tag;
				paramValues = m_Parameters[eventValuesKey];

				int rowIndex = 0;
				foreach (KeyValuePair<Guid, MachineParameterDO> value in paramValues.Parameters)
				{
					DataGridViewRow row = dgvParameters.Rows[rowIndex];
					// A missing value is stored in the cell as "-", which the painting code also
					// checks for.
					if ((value.Value.Value != null) && (value.Value.Value.HasValue))
						row.Cells[i].Value = value.Value.Value;
					else
						row.Cells[i].Value = "-";
					// This settings ID is the key the formatting, painting and edit handlers use
					// to find the parameter in that event's Parameters.
					row.Cells[i].Tag = value.Value.ParameterSettingsID;

					rowIndex++;
				}
			}
		}

		/// <summary>
		/// Does nothing when the list is already in the requested order; otherwise flips the stored
		/// direction and reverses the list with m_IsItemPrograSelecting held true.
		/// </summary>
		private void SetSignalsSorting(SortOrder sortOrder)
		{
			if (m_IsInspListSortOrderAscending == (sortOrder == SortOrder.Ascending))
				return;

			m_IsInspListSortOrderAscending = (sortOrder == SortOrder.Ascending);

			try
			{
				m_IsItemPrograSelecting = true;

				ListViewTools.QuickChangeSort(lstvEvents, m_IsInspListSortOrderAscending);
			}
			finally
			{
				m_IsItemPrograSelecting = false;
			}
		}

		/// <summary>
		/// Saves only after DlgSaveMachineParameters returns Yes. On a VDException the error is
		/// reported, false is returned and the change flags stay set so Save remains enabled. On
		/// success the flags are cleared and other views are told the data changed.
		/// </summary>
		private bool SaveParameters()
		{
			if (DlgSaveMachineParameters.ShowIfNeeded(this) != DialogResult.Yes)
				return false;

			if (lstvEvents.SelectedItems.Count != 0)
			{
				CurrentLastViewedInspection = (Guid)lstvEvents.SelectedItems[0].Tag;
			}

			try
			{
				m_AnalysisModeController.SetMachineParamValues(m_Parameters);
			}
			catch (VDException exc)
			{
				MainForm.TreatVDException(exc);
				return false;
			}

			this.m_ValuesChanged = false;
			IsChanged = false;
			OnExternalDataChanged(EventArgs.Empty);
			return true;
		}

		#endregion

		#region UI event handlers

		/// <summary>
		/// Only flags the rebuild; Application_Idle does the work once the selection has settled.
		/// </summary>
		private void lstvEvents_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			m_NeedRefreshGrid = true;
		}

		/// <summary>
		/// Any column click flips the sort direction.
		/// </summary>
		private void lstvEvents_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			if (m_IsInspListSortOrderAscending)
				SetSignalsSorting(SortOrder.Descending);
			else
				SetSignalsSorting(SortOrder.Ascending);
		}

		/// <summary>
		/// Custom drawing for the name column and the value cells; header rows and a grid without
		/// event columns use default painting.
		/// </summary>
		private void dgvParameters_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			if (e.RowIndex < 0)
				return;

			if (dgvParameters.Columns.Count <= 2)
				return;

			// The name cell icon is recomputed on every paint: every event cell "-" gives the
			// Disabled icon, only the last event cell "-" gives Browned, otherwise the plain icon.
			// With values 5, "-", "-" across three events the result is Browned.
			if (e.ColumnIndex == col_Name.Index)
			{
				// Перерисовываем ячейку всегда - чтобы менялась иконка при отображении/скрытии параметра

				Guid valuesSetId = (Guid)dgvParameters.Columns[2].Tag;
				Guid settingsId = (Guid)dgvParameters.Rows[e.RowIndex].Cells[2].Tag;

				Color resultTextColor = dgvParameters.ForeColor;

				int lastInspectionColumnIndex = dgvParameters.Columns.Count - 1;
				bool isCellValueHidden = object.Equals(dgvParameters.Rows[e.RowIndex].Cells[lastInspectionColumnIndex].Value, "-");
				bool isCellValueDisabled = true;
				for (int columnIndex = 2; columnIndex <= lastInspectionColumnIndex; columnIndex++)
				{
					isCellValueDisabled &= object.Equals(dgvParameters.Rows[e.RowIndex].Cells[columnIndex].Value, "-");
				}
				// The signal type is read from the first event column's parameter, found through
				// the settings ID in that row's column 2 cell.
				string paramIconKeySuffix = m_Parameters[valuesSetId].Parameters[settingsId].SignalType.ToString();
				if (isCellValueDisabled)
					paramIconKeySuffix += "Disabled";
				else if (isCellValueHidden)
					paramIconKeySuffix += "Browned";
				Icon paramIcon = Icon.FromHandle(m_IconsListParameters[paramIconKeySuffix].Handle);

				// Paints background and borders but not the content, so the icon and the shifted
				// text can be drawn by hand.
				e.Paint(e.CellBounds, e.PaintParts & ~(DataGridViewPaintParts.ContentForeground));
				e.Graphics.DrawIcon(paramIcon, e.CellBounds.Left, e.CellBounds.Top + (e.CellBounds.Height - paramIcon.Height) / 2 - 1);

				Rectangle r2 = e.CellBounds;
				// Text starts one pixel right of the icon and loses that width so it still ends at
				// the cell's right edge.
				int left = paramIcon.Width + 1;
				r2.Offset(left, -1);
				r2.Width = r2.Width - left;

				TextRenderer.DrawText(e.Graphics, e.FormattedValue.ToString(), dgvParameters.Font, r2, resultTextColor, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
				e.Handled = true;

				return;
			}

			// Рисуем значения точек тревоги...
			if (e.ColumnIndex > 1)
			{
				Guid eventValuesKey = (Guid)dgvParameters.Columns[e.ColumnIndex].Tag;
				Guid settingKey = (Guid)dgvParameters.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag;

				// Selected value cells fall back to default painting, so the selection color shows
				// instead of the alarm color.
				if ((e.State & DataGridViewElementStates.Selected) != 0)
					return;

				e.Paint(e.CellBounds, e.PaintParts & ~(DataGridViewPaintParts.ContentForeground));

				// Отрисовка окрашенного фона ячейки
				EventStatusTypes eventStatus = m_Parameters[eventValuesKey].Parameters[settingKey].AlarmID;
				Brush backbrush = SystemBrushes.Window;
				switch (eventStatus)
				{
					case EventStatusTypes.PreAlarmOscill:
					case EventStatusTypes.PreAlarmValue:
						backbrush = Brushes.Yellow;
						break;
					case EventStatusTypes.DangerOscill:
					case EventStatusTypes.DangerValue:
						backbrush = Brushes.Red;
						break;
					default:
						break;
				}
				Rectangle r = new Rectangle(e.CellBounds.Location, new Size(e.CellBounds.Width - 1, e.CellBounds.Height - 1));
				e.Graphics.FillRectangle(backbrush, r);


				// А тут рисуем текст - в DGV не получается нормально прорисовать tooltip (выравнивание, отступы)
				Rectangle textRect = e.CellBounds;

				string formattedValueStr = e.FormattedValue.ToString();
				TextFormatFlags textFormat = TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter | TextFormatFlags.PreserveGraphicsClipping;

				// "-" is centered and numbers right-aligned by the draw flags here, not by the
				// cell style.
				if (formattedValueStr == "-")  // из-за того что cellStile.Alignment в данном событии иногда не срабатывает...
					textFormat |= TextFormatFlags.HorizontalCenter;
				else
					textFormat |= TextFormatFlags.Right;

				TextRenderer.DrawText(e.Graphics, e.FormattedValue.ToString(), dgvParameters.Font, textRect, dgvParameters.ForeColor, textFormat);
				e.Handled = true;
			}
		}

		/// <summary>
		/// Display text always comes from m_Parameters, not from the cell's stored value, so an
		/// input the edit handler rejects shows the old value again. Formatting waits while a
		/// rebuild is pending.
		/// </summary>
		private void dgvParameters_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (m_NeedRefreshGrid)
				return;

			// Значения для параметров
			if (e.ColumnIndex > 1 && e.RowIndex >= 0)
			{
				Guid eventValuesKey = (Guid)dgvParameters.Columns[e.ColumnIndex].Tag;
				Guid settingKey = (Guid)dgvParameters.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag;

				float? value = m_Parameters[eventValuesKey].Parameters[settingKey].Value;

				string format = "";
				if (value != null)
				{
					// Decimals shrink as magnitude grows: 1234.4 shows as "1234", 56.789 as
					// "56.79", 3.14159 as "3.142" and 0.5 as "0.5000".
					if (Math.Abs(value.Value) >= 1000f)
						format = "{0:0.}";
					else if (Math.Abs(value.Value) >= 100f)
						format = "{0:0.0}";
					else if (Math.Abs(value.Value) >= 10f)
						format = "{0:0.00}";
					else if (Math.Abs(value.Value) >= 1f)
						format = "{0:0.000}";
					else
						format = "{0:0.0000}"; // дробные числа
				}
				e.Value = (value == null) ? "-" : String.Format(format, value);
				e.CellStyle.Alignment = (value == null) ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleRight;
			}
		}

		/// <summary>
		/// Writes an edited cell back into m_Parameters and raises the change flags only when the
		/// stored value really differs.
		/// </summary>
		private void dgvParameters_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			// Значения для параметров
			if (e.ColumnIndex > 1)
			{
				Guid eventValuesKey = (Guid)dgvParameters.Columns[e.ColumnIndex].Tag;
				Guid settingKey = (Guid)dgvParameters.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag;

				string strNewValue = "-";
				if (dgvParameters.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null)
					strNewValue = dgvParameters.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();

				float? newValue;
				// An empty cell or "-" clears the value; it counts as a change only when a value
				// was there before.
				if (strNewValue == "-")
				{
					float? curValue = m_Parameters[eventValuesKey].Parameters[settingKey].Value;
					if (curValue != null)
					{
						m_ValuesChanged = true;
						IsChanged = true;
					}

					m_Parameters[eventValuesKey].Parameters[settingKey].Value = null;
				}
				else
				{
					float? curValue = m_Parameters[eventValuesKey].Parameters[settingKey].Value;

					// The current value is the fallback: if parsing throws, the catch below leaves
					// newValue unchanged.
					newValue = curValue; // уже есть

					UnitTypes target = (UnitTypes)m_Parameters[eventValuesKey].Parameters[settingKey].UnitTypeID;
					try
					{
						// Millisecond and time-between units reject negatives by throwing into the
						// same catch, so typing "-5" there keeps the old value.
						if (target == UnitTypes.MilliSeconds || target == UnitTypes.TimeBetween)
						{
							float? converted = new float?(Convert.ToSingle(strNewValue));

							if (converted < 0
								&& converted.HasValue)
								throw new Exception();

							newValue = converted;
						}
						else
						{
							newValue = new float?(Convert.ToSingle(strNewValue));
						}
					}
					catch { }  // автоматом используем значение по умочанию

					if (curValue != newValue)
					{
						m_Parameters[eventValuesKey].Parameters[settingKey].Value = newValue;
						m_ValuesChanged = true;
						IsChanged = true;
					}
				}

				// Repaints the name cell because its icon depends on which event cells are "-".
				dgvParameters.InvalidateCell(col_Name.Index, e.RowIndex);
			}
		}

		/// <summary>
		/// Refits the event column to the list's new width.
		/// </summary>
		private void splitter_SplitterMoved(object sender, SplitterEventArgs e)
		{
			lstvEvents.Columns[0].Width = -2;
		}

		/// <summary>
		/// The list is owner-drawn, so items are drawn by the shared helper, which also marks items
		/// that have a comment tooltip.
		/// </summary>
		private void lstvEvents_DrawItem(object sender, DrawListViewItemEventArgs e)
		{
			ListViewTools.CustomDrawItem(sender, e);
			ListViewTools.DrawItemToolTipMarker(e);
		}

		private void lstvEvents_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
		{
			e.DrawDefault = true;
		}

		/// <summary>
		/// Name and unit widths are saved on their own. Resizing any event column gives every event
		/// column the same width and saves it. Each width set here raises this handler again, but
		/// the targets already share that width, so the nested calls change nothing more.
		/// </summary>
		private void dgvParameters_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
		{
			if (e.Column.Index < 2)
			{
				if (e.Column.Index == 0)
				{
					Settings.Default.DPMachineParamValues_ColumnWidth_Name = e.Column.Width;
				}
				else
				{
					Settings.Default.DPMachineParamValues_ColumnWidth_Unit = e.Column.Width;
				}
				return;
			}

			for (int i = 2; i < dgvParameters.ColumnCount; i++)
			{
				if (i != e.Column.Index)
				{
					dgvParameters.Columns[i].Width = e.Column.Width;
				}
			}
			Settings.Default.DPMachineParamValues_ColumnWidth_Value = e.Column.Width;
		}

		/// <summary>
		/// Rebuilds the grid from the current list selection: name and unit first, then one column
		/// per selected event ordered by EventTime ascending whatever the list's sort direction.
		/// </summary>
		private void CreateColumns()
		{
			if (m_IsItemPrograSelecting)
				return;

			dgvParameters.SuspendLayout();

            dgvParameters.Columns.Clear();

			// Removing and re-adding the designer columns keeps their style and settings while
			// giving them saved widths.
			col_Name.Width = Settings.Default.DPMachineParamValues_ColumnWidth_Name;
			dgvParameters.Columns.Add(col_Name);

			col_ValueType.Width = Settings.Default.DPMachineParamValues_ColumnWidth_Unit;
			dgvParameters.Columns.Add(col_ValueType);

			SortedDictionary<DateTime, ListViewItem> sortedItems = new SortedDictionary<DateTime, ListViewItem>();
			foreach (ListViewItem item in lstvEvents.SelectedItems)
			{
				sortedItems.Add(m_Parameters[(Guid)item.Tag].EventTime, item);
			}
			foreach (ListViewItem item in sortedItems.Values)
			{
				// Each event column carries the event Guid in Tag and the list text as its name,
				// and starts with the saved value width and the page's read-only state.
				DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
				column.Tag = item.Tag;
				column.Name = item.Text;
				column.AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
				column.MinimumWidth = 40;
				column.Width = Settings.Default.DPMachineParamValues_ColumnWidth_Value;
				column.SortMode = DataGridViewColumnSortMode.NotSortable;
				column.ReadOnly = m_ReadOnly;
				dgvParameters.Columns.Add(column);
			}

			LoadParameterValues();

			dgvParameters.ResumeLayout();
		}

		#endregion

		#region Dispose and generated code

		/// <summary>
		/// Disposes the designer container, which owns the image lists created with it.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Container the designer passes to components that need disposing with the page.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStrip tsEditing;
		private System.Windows.Forms.ToolStripButton tsbSave;
		private System.Windows.Forms.ListView lstvEvents;
		private System.Windows.Forms.ColumnHeader col_EventsList;
		private System.Windows.Forms.DataGridView dgvParameters;
		private System.Windows.Forms.Splitter splitter;
		private System.Windows.Forms.DataGridViewTextBoxColumn col_Name;
		private System.Windows.Forms.DataGridViewTextBoxColumn col_ValueType;
		private System.Windows.Forms.ImageList img16x16;
		private System.Windows.Forms.ImageList img24x24;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private ToolStripButton tsbPrint;

		#region InitializeComponent code
		/// <summary>
		/// Designer layout: toolbar on top, owner-drawn event list docked left, splitter, and a
		/// grid filling the rest whose frozen, read-only name and unit columns are the ones
		/// CreateColumns re-adds. The two items placed in the list here are removed when
		/// LoadInspectionsList clears it.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DPMachineParamValues));
			System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("1");
			System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("2");
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			this.tsEditing = new System.Windows.Forms.ToolStrip();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbSave = new System.Windows.Forms.ToolStripButton();
            this.tsbPrint = new System.Windows.Forms.ToolStripButton();
			this.lstvEvents = new System.Windows.Forms.ListView();
			this.col_EventsList = new System.Windows.Forms.ColumnHeader();
			this.dgvParameters = new System.Windows.Forms.DataGridView();
			this.col_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.col_ValueType = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.splitter = new System.Windows.Forms.Splitter();
			this.img16x16 = new System.Windows.Forms.ImageList(this.components);
			this.img24x24 = new System.Windows.Forms.ImageList(this.components);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.tsEditing.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvParameters)).BeginInit();
			this.SuspendLayout();
			// 
			// tsEditing
			// 
            this.tsEditing.AllowMerge = false;
            this.tsEditing.Dock = System.Windows.Forms.DockStyle.None;
			this.tsEditing.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tsEditing.ImageScalingSize = new System.Drawing.Size(24, 24);
			this.tsEditing.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator1,
            this.tsbSave,
            this.tsbPrint});
            this.tsEditing.Location = new System.Drawing.Point(0, 0);
            this.tsEditing.Name = "tsEditing";
            this.tsEditing.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tsEditing.Size = new System.Drawing.Size(220, 44);
			this.tsEditing.TabIndex = 14;
			this.tsEditing.Text = "tsEditing";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 44);
			// 
			// tsbSave
			// 
			this.tsbSave.AutoSize = false;
			this.tsbSave.Image = ((System.Drawing.Image)(resources.GetObject("tsbSave.Image")));
			this.tsbSave.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbSave.Name = "tsbSave";
            this.tsbSave.Size = new System.Drawing.Size(90, 41);
			this.tsbSave.Text = "Сохранить";
			this.tsbSave.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // tsbPrint
            // 
            this.tsbPrint.AutoSize = false;
            this.tsbPrint.Image = ((System.Drawing.Image)(resources.GetObject("tsbPrint.Image")));
            this.tsbPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbPrint.Name = "tsbPrint";
            this.tsbPrint.Size = new System.Drawing.Size(90, 41);
            this.tsbPrint.Text = "Отчет";
            this.tsbPrint.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			// 
			// lstvEvents
			// 
			this.lstvEvents.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.col_EventsList});
			this.lstvEvents.Dock = System.Windows.Forms.DockStyle.Left;
			this.lstvEvents.HideSelection = false;
			listViewItem1.StateImageIndex = 0;
			listViewItem2.StateImageIndex = 0;
			this.lstvEvents.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2});
			this.lstvEvents.Location = new System.Drawing.Point(0, 0);
			this.lstvEvents.Name = "lstvEvents";
			this.lstvEvents.OwnerDraw = true;
			this.lstvEvents.ShowItemToolTips = true;
			this.lstvEvents.Size = new System.Drawing.Size(150, 503);
			this.lstvEvents.TabIndex = 16;
			this.lstvEvents.UseCompatibleStateImageBehavior = false;
			this.lstvEvents.View = System.Windows.Forms.View.Details;
			this.lstvEvents.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.lstvEvents_DrawColumnHeader);
			this.lstvEvents.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.lstvEvents_DrawItem);
			this.lstvEvents.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lstvEvents_ColumnClick);
			this.lstvEvents.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lstvEvents_ItemSelectionChanged);
			// 
			// col_EventsList
			// 
			this.col_EventsList.Text = "123";
			this.col_EventsList.Width = 120;
			// 
			// dgvParameters
			// 
			this.dgvParameters.AllowUserToAddRows = false;
			this.dgvParameters.AllowUserToDeleteRows = false;
			this.dgvParameters.AllowUserToResizeRows = false;
			this.dgvParameters.BackgroundColor = System.Drawing.SystemColors.Control;
			this.dgvParameters.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.dgvParameters.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
			this.dgvParameters.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvParameters.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.col_Name,
            this.col_ValueType});
			this.dgvParameters.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgvParameters.EnableHeadersVisualStyles = false;
			this.dgvParameters.Location = new System.Drawing.Point(153, 0);
			this.dgvParameters.MultiSelect = false;
			this.dgvParameters.Name = "dgvParameters";
			this.dgvParameters.RowHeadersVisible = false;
			this.dgvParameters.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.dgvParameters.Size = new System.Drawing.Size(571, 503);
			this.dgvParameters.TabIndex = 17;
			this.dgvParameters.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvParameters_CellFormatting);
			this.dgvParameters.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvParameters_CellEndEdit);
			this.dgvParameters.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dgvParameters_CellPainting);
			this.dgvParameters.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dgvParameters_ColumnWidthChanged);
			// 
			// col_Name
			// 
            this.col_Name.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.WindowText;
			this.col_Name.DefaultCellStyle = dataGridViewCellStyle1;
			this.col_Name.Frozen = true;
			this.col_Name.HeaderText = "Name";
			this.col_Name.MinimumWidth = 50;
			this.col_Name.Name = "col_Name";
			this.col_Name.ReadOnly = true;
			this.col_Name.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// col_ValueType
			// 
            this.col_ValueType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.WindowText;
			this.col_ValueType.DefaultCellStyle = dataGridViewCellStyle2;
			this.col_ValueType.Frozen = true;
			this.col_ValueType.HeaderText = "Type";
			this.col_ValueType.MinimumWidth = 40;
			this.col_ValueType.Name = "col_ValueType";
			this.col_ValueType.ReadOnly = true;
			this.col_ValueType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// splitter
			// 
			this.splitter.Location = new System.Drawing.Point(150, 0);
			this.splitter.MinExtra = 200;
			this.splitter.MinSize = 70;
			this.splitter.Name = "splitter";
			this.splitter.Size = new System.Drawing.Size(3, 503);
			this.splitter.TabIndex = 18;
			this.splitter.TabStop = false;
			this.splitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter_SplitterMoved);
			// 
			// img16x16
			// 
			this.img16x16.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.img16x16.ImageSize = new System.Drawing.Size(16, 16);
			this.img16x16.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// img24x24
			// 
			this.img24x24.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.img24x24.ImageSize = new System.Drawing.Size(24, 24);
			this.img24x24.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// DPMachineParamValues
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.dgvParameters);
			this.Controls.Add(this.splitter);
			this.Controls.Add(this.lstvEvents);
			this.Controls.Add(this.tsEditing);
			this.Name = "DPMachineParamValues";
			this.Size = new System.Drawing.Size(724, 503);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.tsEditing.ResumeLayout(false);
			this.tsEditing.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvParameters)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion
	}
}
