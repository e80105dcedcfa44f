/*
 * Edits the list of monitoring formulas of a machine model in a grid, one row per formula with its
 * name, unit, formula text and optional limit values. LoadDataFrom finds the model node from
 * whichever node type it receives and fills the rows. Cell validation events check names and
 * limits as they are typed and keep any failing cell in m_ErrCell. SaveDataTo writes the rows
 * back: it updates existing formulas by the Guid kept in the row Tag, adds untagged rows as new
 * formulas, and then commits. The add, duplicate, delete, edit-formula and comment commands are
 * shared by the toolbar and the context menu, and every one of them is disabled while a cell holds
 * an error; comments live in the Tag of the name cell.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zenledor.AstdGUITools;
using Zenledor.DomainObjects;
using Zenledor.VDECommonGUI;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;

namespace Zenledor.VDE
{
	/// <summary>
	/// Настройка формул вычисления контролируемых величин исполнительного механизма.
	/// </summary>
	internal partial class DPMachineFormulas : DataPage
	{
		public static string CaptionResName = "DPMachineFormulas_PageCaption";
		public static string IconResName = "MonitoringFormulas";

		/// <summary>
		/// Resource key of the title above the table; MakeReadOnly swaps it for the read-only
		/// title, so a later localization pass keeps the right text.
		/// </summary>
		private string m_ResEditorTableTitle = "DPMachineFormulas_TableTitle";
		/// <summary>
		/// Created on the first formula edit and reused afterwards; BeforeDestroy disposes it.
		/// </summary>
		private MonitoringFormulaEditor m_MFormulaEditor;
		private Icon m_FormulaIcon;
		/// <summary>
		/// Tree of unit groups and units that is attached to the unit column's combo box while a
		/// unit cell is being edited.
		/// </summary>
		private readonly DropDownTreeViewSelector m_DropDownTreeView = new DropDownTreeViewSelector();
		/// <summary>
		/// Flat list of every unit of the current notation, bound as the data source of the unit
		/// column.
		/// </summary>
		private readonly ArrayList m_AllUnitsList = new ArrayList();
		/// <summary>
		/// Model whose formulas are shown; set by LoadDataFrom, and its identifier is passed to the
		/// formula editor.
		/// </summary>
		private MachineModelNode m_MachineModelNode;
		/// <summary>
		/// Upper limit on rows for the add and duplicate commands, and on the numbers tried when
		/// making a standard name.
		/// </summary>
		private const int FormulasMaxCount = 200;
		/// <summary>
		/// Cell that last failed validation, or null; while it is set, every command is disabled
		/// and IsDataError reports an error.
		/// </summary>
		private DataGridViewCell m_ErrCell;
		/// <summary>
		/// True only while ClearDataGrid empties the grid, so that CellValidating skips rows that
		/// are being removed.
		/// </summary>
		private bool m_DataGridClearing;
		private bool m_ReadOnly;

		#region Конструктор, деструктор, обработчики событий и команд

		public DPMachineFormulas()
		{
			InitializeComponent();

			// The toolbar buttons start disabled; the commands registered below carry Update
			// handlers that decide when they are enabled.
			tsbAdd.Enabled = false;
			tsbDelete.Enabled = false;
			tsbDuplicate.Enabled = false;
			tsbEditFormula.Enabled = false;

			// Rows come only from the add and duplicate commands and from loading, never from the
			// grid's blank new row.
			dgvFormulas.AllowUserToAddRows = false;

			if (BackColor == Color.Transparent) BackColor = Color.FromKnownColor(KnownColor.Control);

			// шрифт всех заголовков будет таким: жирный, как в родном контейнере
			foreach (DataGridViewColumn dgvcol in dgvFormulas.Columns)
				dgvcol.HeaderCell.Style.Font = new Font(dgvFormulas.Font, FontStyle.Bold);

			// Any added, removed or edited row goes to the page's change handler; MakeReadOnly
			// unhooks these three handlers again.
			dgvFormulas.RowsAdded += DataChangedEventHandler;
			dgvFormulas.RowsRemoved += DataChangedEventHandler;
			dgvFormulas.CellValueChanged += DataChangedEventHandler;

			// Each command is bound to both its toolbar button and its context menu item, so one
			// Update handler governs both; the comment command exists only in the menu.
			m_PageCmdController.Commands.Add(new Command("Add", CmdAdd_Execute, CmdAdd_Update));
			m_PageCmdController.Commands["Add"].CommandInstances.Add(tsbAdd);
			m_PageCmdController.Commands["Add"].CommandInstances.Add(mnuAdd);

			m_PageCmdController.Commands.Add(new Command("Duplicate", CmdDuplicate_Execute, CmdDuplicate_Update));
			m_PageCmdController.Commands["Duplicate"].CommandInstances.Add(tsbDuplicate);
			m_PageCmdController.Commands["Duplicate"].CommandInstances.Add(mnuDuplicate);

			m_PageCmdController.Commands.Add(new Command("Delete", CmdDelete_Execute, CmdDelete_Update));
			m_PageCmdController.Commands["Delete"].CommandInstances.Add(tsbDelete);
			m_PageCmdController.Commands["Delete"].CommandInstances.Add(mnuDelete);

			m_PageCmdController.Commands.Add(new Command("EditFormula", CmdEditFormula_Execute, CmdEditFormula_Update));
			m_PageCmdController.Commands["EditFormula"].CommandInstances.Add(tsbEditFormula);
			m_PageCmdController.Commands["EditFormula"].CommandInstances.Add(mnuEditFormula);

			m_PageCmdController.Commands.Add(new Command("Comment", CmdComment_Execute, CmdComment_Update));
			m_PageCmdController.Commands["Comment"].CommandInstances.Add(mnuComment);

			InitializeMeasureUnitsSelection();
			LocalizeAndLoadImages();
		}

		/// <summary>
		/// Ищем элемент коллекции контролируемых величин с таким именем (если не меняем
		/// имени данного редактируемого параметра).
		/// </summary>
		/// <param name="name">Имя параметра (контролируемой величины).</param>
		/// <param name="exceptRowIndex">Строка, которую не надо учитывать.</param>
		/// <returns>Индекс первого такого элемента, или -1.</returns>
		private int GridContainsFormulaName(string name, int exceptRowIndex)
		{
			// Names are compared with ordinary case-sensitive string equality; pass -1 as
			// exceptRowIndex to check every row, or a row's own index so it does not match itself
			// while being renamed.
			foreach (DataGridViewRow dgvr in dgvFormulas.Rows)
			{
				if (name == (string)dgvr.Cells[col_Name.Index].Value && dgvr.Index != exceptRowIndex)
					return dgvr.Index;
			}
			return -1;
		}

		/// <summary>
		/// Формируем следующее стандартное имя для формулы.
		/// </summary>
		/// <returns>Следующее свободное стандартное имя.</returns>
		private string FirstFreeStdFormulaName()
		{
			string sNameBase = ResourceLoaderStr.GetString("DPMachineFormulas_FormulaNameBase");

			// Tries the base followed by 1, then 2, and so on up to 200, and returns the first
			// name not found in any row; with a base of F and rows named F 1 and F 2, the result
			// is F 3.
			for (int i = 1; i <= FormulasMaxCount; i++)
			{
				string sName = String.Concat(sNameBase, " ", i);
				if (GridContainsFormulaName(sName, -1) == -1) return sName;
			}
			// Reached only when all 200 numbers are taken, in which case the first number is
			// returned.
			return String.Concat(sNameBase, " ", 1);
		}

		/// <summary>
		/// Appends a row with default values and returns it. Its Tag stays null, which is how
		/// SaveDataTo later recognizes it as a new formula. The displayed number is the new row
		/// index plus one, so the first row shows 1.
		/// </summary>
		private DataGridViewRow AddNewFormulaRow()
		{
			int r = dgvFormulas.Rows.Add();
			DataGridViewRow dgvr = dgvFormulas.Rows[r];

			dgvr.Cells[col_Number.Index].Value = r + 1;
			dgvr.Cells[col_Name.Index].Value = FirstFreeStdFormulaName();
			// The value is a UnitTypes member, matching the ValueMember of the unit column.
			dgvr.Cells[col_Unit.Index].Value = UnitTypes.mms;
			dgvr.Cells[col_Formula.Index].Value = "Result = 0";

			return dgvr;
		}

		private void ClearDataGrid()
		{
			m_DataGridClearing = true;
			dgvFormulas.Rows.Clear();
			// The error cell belonged to a removed row, so it is forgotten; otherwise the commands
			// would stay disabled after reloading.
			m_ErrCell = null;
			m_DataGridClearing = false;
		}

		/// <summary>
		/// Инициализируем компонент выбора единиц измерения из единого драбда со всеми измерениями.
		/// </summary>
		private void InitializeMeasureUnitsSelection()
		{
			// One loop builds both the tree and the flat list: one top node per unit group, and
			// one child per unit in the current notation, keyed and labelled by its abbreviation
			// and tagged with its UnitID.
			TreeNodeCollection nodesColl = m_DropDownTreeView.TreeView.Nodes;
			nodesColl.Clear();

			m_AllUnitsList.Clear();

			RefTableUnits rtu = RefTable.UnitsTables;
			CalcNotations cNotation = rtu.GetCurrentNotation();
			RefTableUnitGroup[] uGrArr = rtu.GetAllGroups();
			foreach (RefTableUnitGroup uGr in uGrArr)
			{
				TreeNode uNode = nodesColl.Add(uGr.UnitGroupName);
				RefTableUnit[] unitsArr = rtu.GetUnits(cNotation, uGr.GroupId);

				foreach (RefTableUnit un in unitsArr)
				{
					uNode.Nodes.Add(un.UnitNameAbbrev, un.UnitNameAbbrev).Tag = un.UnitID;
					m_AllUnitsList.Add(new RefTableUnitEntry(un));
				}
			}

			// The combo column shows the abbreviation and stores the UnitTypes value, which
			// SaveDataTo casts straight back to UnitTypes.
			col_Unit.DataSource = m_AllUnitsList;
			col_Unit.DisplayMember = "UnitNameAbbrev";
			col_Unit.ValueMember = "UnitID";
		}

		/// <param name="curColIndex">Индекс текущей колонки в гриде.</param>
		/// <param name="curFormattedCellValue">Форматированное значение редактируемой ячейки.</param>
		private bool ValidateAbsParameterRegions(int curColIndex, object curFormattedCellValue)
		{
			// Checks one of the four limit columns against its neighbours in the current row, so
			// that the order А- < П- < П+ < А+ holds. A dash or empty text means no value and
			// always passes. Example: with П- at 10 and П+ at 20, entering 15 in А+ fails because
			// 15 is not above 20, while 25 passes.
			string strValue = curFormattedCellValue.ToString();
			if (strValue.Equals("-") || String.IsNullOrEmpty(strValue)) return true;

			float floatValue;
			if (!Single.TryParse(strValue, out floatValue)) return false;
			// The new value is rounded to three decimals before the comparisons, which is how
			// CellValidated will store it.
			floatValue = (float)Math.Round(floatValue, 3);

			object objValue = null;
			if (curColIndex == col_AM.Index)
			{
				// проверяем А- < П-
				objValue = dgvFormulas.CurrentRow.Cells[col_PM.Index].Value;
				// A neighbouring cell that is empty imposes no limit, so a lone value in any of
				// these columns is accepted.
				if (objValue != null) return (floatValue < Single.Parse(objValue.ToString()));
			}
			else if (curColIndex == col_PM.Index)
			{
				// проверяем А- < П-
				objValue = dgvFormulas.CurrentRow.Cells[col_AM.Index].Value;
				// П- must lie strictly between А- and П+, checked only against whichever of them
				// is set.
				if (objValue != null && floatValue <= Single.Parse(objValue.ToString())) return false;

				// проверяем П+ < П-
				objValue = dgvFormulas.CurrentRow.Cells[col_PP.Index].Value;
				if (objValue != null && floatValue >= Single.Parse(objValue.ToString())) return false;
			}
			else if (curColIndex == col_PP.Index)
			{
				// проверяем П+ < П-
				objValue = dgvFormulas.CurrentRow.Cells[col_PM.Index].Value;
				// П+ must lie strictly between П- and А+.
				if (objValue != null && floatValue <= Single.Parse(objValue.ToString())) return false;

				// проверяем А+ < П+
				objValue = dgvFormulas.CurrentRow.Cells[col_AP.Index].Value;
				if (objValue != null && floatValue >= Single.Parse(objValue.ToString())) return false;
			}
			else if (curColIndex == col_AP.Index)
			{
				// проверяем А+ < П+
				objValue = dgvFormulas.CurrentRow.Cells[col_PP.Index].Value;
				if (objValue != null) return (floatValue > Single.Parse(objValue.ToString()));
			}
			return true;
		}

		/// <param name="curColIndex">Индекс текущей колонки в гриде.</param>
		/// <param name="curCellValue">Форматированное значение редактируемой ячейки.</param>
		private bool ValidateRelParameterRegions(int curColIndex, object curCellValue)
		{
			// Checks the D, s and interval columns, where a dash means the value is being cleared.
			// Clearing D while s is empty, or s while D is empty, also clears the interval. The
			// interval itself may be cleared only when both D and s are empty.
			string strValue = curCellValue.ToString();

			object objValue_D = dgvFormulas.CurrentRow.Cells[col_D.Index].Value;
			object objValue_S = dgvFormulas.CurrentRow.Cells[col_S.Index].Value;
			object objValue_T = dgvFormulas.CurrentRow.Cells[col_T.Index].Value;

			if (strValue.Equals("-"))
			{
				if (curColIndex == col_D.Index)
				{
					if (objValue_S == null) dgvFormulas.CurrentRow.Cells[col_T.Index].Value = null;
					return true;
				}
				if (curColIndex == col_S.Index)
				{
					if (objValue_D == null) dgvFormulas.CurrentRow.Cells[col_T.Index].Value = null;
					return true;
				}
				if (curColIndex == col_T.Index)
				{
					return (objValue_D == null && objValue_S == null);
				}
			}

			// Accepted ranges are: D from -10000000000 to 10000000000, s from 0.1 to 999, and the
			// interval a whole number from 1 to 1000. Text that does not parse fails, including
			// empty text, which is not treated like a dash here.
			if (curColIndex == col_D.Index)
			{
				Single floatValue;
				if (!Single.TryParse(strValue, out floatValue)) return false;
				return (floatValue >= -10000000000f && floatValue <= 10000000000f);
			}
			if (curColIndex == col_S.Index)
			{
				Single floatValue;
				if (!Single.TryParse(strValue, out floatValue)) return false;
				return (floatValue >= 0.1f && floatValue <= 999f);
			}
			if (curColIndex == col_T.Index)
			{
				int intValue;
				if (!Int32.TryParse(strValue, out intValue)) return false;
				return (intValue > 0 && intValue <= 1000);
			}
			// Any other column is rejected.
			return false;
		}

        /// <summary>
        /// Fills the limit cells of a row from the regions of a formula node; an absent region
        /// type, or a level whose Have flag is off, leaves its cell empty.
        /// </summary>
        private void SetGridFormulaRegions(DataGridViewRow row, ParamRegionsNode regions)
        {
            // The warning region supplies the four level columns: the low and high alarm levels go
            // to А- and А+, and the low and high warning levels go to П- and П+.
            ParamRegionNode pri = regions[ParamRegionTypes.Warning];
            if (pri != null)
            {
                ParamRegionProperties prProps = pri.PRProperties;
                if (prProps.HaveLowAlarmLevel)
                    row.Cells[col_AM.Index].Value = prProps.LowAlarmLevel;
                if (prProps.HaveHighAlarmLevel)
                    row.Cells[col_AP.Index].Value = prProps.HighAlarmLevel;
                if (prProps.HaveLowWarningLevel)
                    row.Cells[col_PM.Index].Value = prProps.LowWarningLevel;
                if (prProps.HaveHighWarningLevel)
                    row.Cells[col_PP.Index].Value = prProps.HighWarningLevel;
            }
            pri = regions[ParamRegionTypes.Absolute];
            if (pri != null)
            {
                // The absolute and relative regions keep their value in HighWarningLevel and their
                // interval in seconds; dividing by 3600 and then 24 gives days, so 604800 becomes
                // 7. Both regions share the one interval column, and when both exist, the relative
                // region's interval is the one left in the cell.
                row.Cells[col_D.Index].Value = pri.PRProperties.HighWarningLevel;
                AbsDiffParamRegionProperties pr = (AbsDiffParamRegionProperties)pri.PRProperties;
                row.Cells[col_T.Index].Value = pr.TimeInterval / 3600 / 24;
            }
            pri = regions[ParamRegionTypes.Relative];
            if (pri != null)
            {
                row.Cells[col_S.Index].Value = pri.PRProperties.HighWarningLevel;
                RelDiffParamRegionProperties pr = (RelDiffParamRegionProperties)pri.PRProperties;
                row.Cells[col_T.Index].Value = pr.TimeInterval / 3600 / 24;
            }
        }

        /// <summary>
        /// Does the reverse of SetGridFormulaRegions: writes the row's limit cells into the regions
        /// node, creating a region when any of its cells holds a value and deleting it when none
        /// do. The casts need the cells to hold a boxed float and, for the interval, a boxed int,
        /// which is what CellValidated stores after each edit.
        /// </summary>
        private void GetGridFormulaRegions(DataGridViewRow row, ParamRegionsNode regions)
        {
            object objPP = row.Cells[col_PP.Index].Value;
            object objAP = row.Cells[col_AP.Index].Value;
            object objPM = row.Cells[col_PM.Index].Value;
            object objAM = row.Cells[col_AM.Index].Value;
            object objD = row.Cells[col_D.Index].Value;
            object objS = row.Cells[col_S.Index].Value;
            object objT = row.Cells[col_T.Index].Value;

            if (objPP != null || objAP != null || objPM != null || objAM != null)
            {
                ParamRegionNode pri = regions[ParamRegionTypes.Warning];
                if (pri == null) pri = regions.AddParamRegion(new ParamRegionProperties());
                ParamRegionProperties prProperties = pri.PRProperties;
                // Each level sets its Have flag when its cell has a value and clears it when the
                // cell is empty; the level itself is assigned only when it differs.
                if (objAM != null)
                {
                    if (!prProperties.HaveLowAlarmLevel) prProperties.HaveLowAlarmLevel = true;
                    if (prProperties.LowAlarmLevel != (float)objAM)
                        prProperties.LowAlarmLevel = (float)objAM;
                }
                else prProperties.HaveLowAlarmLevel = false;
                if (objAP != null)
                {
                    if (!prProperties.HaveHighAlarmLevel) prProperties.HaveHighAlarmLevel = true;
                    if (prProperties.HighAlarmLevel != (float)objAP)
                        prProperties.HighAlarmLevel = (float)objAP;
                }
                else prProperties.HaveHighAlarmLevel = false;
                if (objPM != null)
                {
                    if (!prProperties.HaveLowWarningLevel) prProperties.HaveLowWarningLevel = true;
                    if (prProperties.LowWarningLevel != (float)objPM)
                        prProperties.LowWarningLevel = (float)objPM;
                }
                else prProperties.HaveLowWarningLevel = false;
                if (objPP != null)
                {
                    if (!prProperties.HaveHighWarningLevel) prProperties.HaveHighWarningLevel = true;
                    if (prProperties.HighWarningLevel != (float)objPP)
                        prProperties.HighWarningLevel = (float)objPP;
                }
                else prProperties.HaveHighWarningLevel = false;
                // The properties are assigned back to the region only when IsChanged reports a
                // difference, so an unedited row leaves the region untouched.
                if (prProperties.IsChanged)
                    pri.PRProperties = prProperties;
            }
            else
            {
                regions.DeleteParamRegion(ParamRegionTypes.Warning);
            }

            if (objD != null)
            {
                ParamRegionNode pri = regions[ParamRegionTypes.Absolute];
                if (pri == null) pri = regions.AddParamRegion(new AbsDiffParamRegionProperties());
                AbsDiffParamRegionProperties prProperties = pri.PRProperties as AbsDiffParamRegionProperties;
                if (prProperties.HighWarningLevel != (float)objD)
                    prProperties.HighWarningLevel = (float)objD;
                // Converts days back to seconds: an interval of 7 gives 7 * 24 * 3600 = 604800.
                // The interval cell is expected to hold a value here, because validation does not
                // let it be cleared while D or s is set, and CellValidated fills in 7 when it is
                // empty.
                int timeInterval = ((int)objT) * 24 * 3600;
                if (prProperties.TimeInterval != timeInterval)
                    prProperties.TimeInterval = timeInterval;
                if (prProperties.IsChanged)
                    pri.PRProperties = prProperties;
            }
            else
            {
                regions.DeleteParamRegion(ParamRegionTypes.Absolute);
            }

            if (objS != null)
            {
                ParamRegionNode pri = regions[ParamRegionTypes.Relative];
                if (pri == null) pri = regions.AddParamRegion(new RelDiffParamRegionProperties());
                RelDiffParamRegionProperties prProperties = pri.PRProperties as RelDiffParamRegionProperties;
                if (prProperties.HighWarningLevel != (float)objS)
                    prProperties.HighWarningLevel = (float)objS;
                int timeInterval = ((int)objT) * 24 * 3600;
                if (prProperties.TimeInterval != timeInterval)
                    prProperties.TimeInterval = timeInterval;
                if (prProperties.IsChanged)
                    pri.PRProperties = prProperties;
            }
            else
            {
                regions.DeleteParamRegion(ParamRegionTypes.Relative);
            }
        }

		/// <summary>
		/// Opens the formula editor on the current row's formula text and, after OK on an editable
		/// page, stores the result back; an empty result is stored as null.
		/// </summary>
		private void EditCurrentFormula()
		{
			// The editor is built once, with the model identifier and read-only flag in force at
			// that moment, and is reused for every later edit.
			if (m_MFormulaEditor == null)
			{
				MainForm.UseWaitCursorForLongOperation();
				m_MFormulaEditor = new MonitoringFormulaEditor(m_MachineModelNode.Identifier, SignalTypes.Unknown, m_ReadOnly);
			}

			DataGridViewCell dgvcFormula = dgvFormulas.CurrentRow.Cells[col_Formula.Index];
			if (dgvcFormula.Value == null) m_MFormulaEditor.FormulaText = "";
			else m_MFormulaEditor.FormulaText = dgvcFormula.Value.ToString();

			if (m_MFormulaEditor.ShowDialog(this) == DialogResult.OK)
			{
				// In read-only mode the dialog can be closed with OK, but nothing is written.
				if (m_ReadOnly) return;
				if (String.IsNullOrEmpty(m_MFormulaEditor.FormulaText)) dgvcFormula.Value = null;
				else dgvcFormula.Value = m_MFormulaEditor.FormulaText;
			}
		}

		private void CmdAdd_Execute(Command cmd)
		{
			// The name cell of the new row becomes current, so the standard name can be typed over
			// right away.
			dgvFormulas.CurrentCell = AddNewFormulaRow().Cells[col_Name.Index];

			// перерисовываем, чтобы контрол не сделал валидацию строки, которую он ещё не видел в зкрантом виде
			Application.RaiseIdle(EventArgs.Empty);
		}

		private void CmdAdd_Update(Command cmd)
		{
			// Adding is blocked at 200 rows, while a cell is being edited, and while a validation
			// error is pending.
			cmd.Enabled = (dgvFormulas.RowCount < FormulasMaxCount) &&
				!dgvFormulas.IsCurrentCellInEditMode && m_ErrCell == null;
		}

		/// <summary>
		/// Copies the current row into a new row, except for the number and name columns (indices 0
		/// and 1), which keep the values AddNewFormulaRow gave them. The comment in the name cell's
		/// Tag is copied too. The row Tag is not copied, so the copy is saved as a new formula.
		/// </summary>
		private void CmdDuplicate_Execute(Command cmd)
		{
			DataGridViewRow dgvr = AddNewFormulaRow();
			for (int i = 2; i < dgvFormulas.ColumnCount; i++)
				dgvr.Cells[i].Value = dgvFormulas.CurrentRow.Cells[i].Value;

			dgvr.Cells[col_Name.Index].Tag = dgvFormulas.CurrentRow.Cells[col_Name.Index].Tag;

			dgvFormulas.CurrentCell = dgvr.Cells[col_Name.Index];

			// перерисовываем, чтобы контрол не сделал валидацию строки, которую он ещё не видел в зкрантом виде
			Application.RaiseIdle(EventArgs.Empty);
		}

		private void CmdDuplicate_Update(Command cmd)
		{
			// Same conditions as Add, plus a current row to copy from.
			cmd.Enabled = (dgvFormulas.RowCount < FormulasMaxCount) &&
				!dgvFormulas.IsCurrentCellInEditMode && dgvFormulas.CurrentRow != null && m_ErrCell == null;
		}

		private void CmdDelete_Execute(Command cmd)
		{
			dgvFormulas.Rows.Remove(dgvFormulas.CurrentRow);
			// Renumbers the number column (index 0) after removal, so deleting row 2 of 4 turns
			// the numbers 1, 3, 4 into 1, 2, 3.
			foreach (DataGridViewRow dgvr in dgvFormulas.Rows)
				dgvr.Cells[0].Value = dgvr.Index + 1;

			// перерисовываем, чтобы контрол не сделал валидацию строки, которую он ещё не видел в зкрантом виде
			Application.RaiseIdle(EventArgs.Empty);
		}

		private void CmdDelete_Update(Command cmd)
		{
			// Needs a current row, no edit in progress and no pending error.
			cmd.Enabled = dgvFormulas.CurrentRow != null && !dgvFormulas.IsCurrentCellInEditMode && m_ErrCell == null;
		}

		private void CmdEditFormula_Execute(Command cmd)
		{
			EditCurrentFormula();
		}

		private void CmdEditFormula_Update(Command cmd)
		{
			// Available only from the formula column, and not while a validation error is pending.
			cmd.Enabled = dgvFormulas.CurrentCell != null &&
				dgvFormulas.CurrentCell.OwningColumn == col_Formula && m_ErrCell == null;
		}

		/// <summary>
		/// Edits the comment of the current formula, which is kept as text in the Tag of its name
		/// cell; the dialog title is the formula name.
		/// </summary>
		private void CmdComment_Execute(Command cmd)
		{
			CommentDlg dialog = new CommentDlg();
			dialog.Text = dgvFormulas.CurrentRow.Cells[col_Name.Index].Value.ToString();
			dialog.txtComment.Clear();
			DataGridViewCell dgvCell = dgvFormulas.CurrentRow.Cells[col_Name.Index];
			if (dgvCell.Tag != null) dialog.txtComment.Text = dgvCell.Tag.ToString();

			if (dialog.ShowDialog(this) == DialogResult.OK)
			{
				// Clearing the text removes the comment, and with it the red corner mark that
				// CellPainting draws.
				if (String.IsNullOrEmpty(dialog.txtComment.Text)) dgvCell.Tag = null;
				else dgvCell.Tag = dialog.txtComment.Text;

				// здесь нет изменения ячейки, поэтому должны вызвать тот же метод который вызывает выставление свойства
				DataChangedEventHandler(this, EventArgs.Empty);
			}
			// Repaints the grid so the corner mark follows the new comment.
			dgvFormulas.Refresh();
		}

		private void CmdComment_Update(Command cmd)
		{
			cmd.Enabled = dgvFormulas.CurrentRow != null && !dgvFormulas.IsCurrentCellInEditMode && m_ErrCell == null;
		}

		private void dgvFormulas_CurrentCellChanged(object sender, EventArgs e)
		{
			// The column Tag holds the hint text loaded by LocalizeAndLoadImages; it is shown
			// under the grid for the current column, and the line is blanked when there is none.
			if (dgvFormulas.CurrentCell != null && dgvFormulas.CurrentCell.OwningColumn.Tag != null)
				lblColumnDescr.Text = dgvFormulas.CurrentCell.OwningColumn.Tag.ToString();
			else
				lblColumnDescr.Text = "";
		}

		private void dgvFormulas_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			// Only the unit column gets the tree drop-down; its editing control is a ComboBox, so
			// the cast holds there.
			if (dgvFormulas.CurrentCell.OwningColumn != col_Unit) return;

			ComboBox cb = (ComboBox)e.Control;
			m_DropDownTreeView.AttachToComboBox(cb);
		}

		private void dgvFormulas_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
		{
			// Shows the comment as a balloon tip at the mouse on entering a name cell that has
			// one; row -1 is the header row and is skipped.
			if (e.ColumnIndex == col_Name.Index && e.RowIndex != -1)
			{
				DataGridViewCell dgvCell = dgvFormulas.Rows[e.RowIndex].Cells[col_Name.Index];
				if (dgvCell.Tag != null)
				{
					tipComment.Show(dgvCell.Tag.ToString(), this, PointToClient(Control.MousePosition));
				}
			}
		}

		private void dgvFormulas_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
		{
			// Showing an empty text takes the tip away whenever the mouse leaves any cell.
			tipComment.Show("", this, PointToClient(Control.MousePosition));
		}

		private void dgvFormulas_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			// Goes through the EditFormula command's enabled state, so a double click is ignored
			// while an error is pending.
			if (e.ColumnIndex == col_Formula.Index && m_PageCmdController.Commands["EditFormula"].Enabled)
				EditCurrentFormula();
		}

		private void dgvFormulas_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			// The cell in error keeps its raw text, since that text may not parse as a number.
			if (m_ErrCell != null && m_ErrCell.ColumnIndex == e.ColumnIndex
				&& m_ErrCell.RowIndex == e.RowIndex) return;

			if (e.ColumnIndex == col_Formula.Index)
			{
				if (e.Value != null)
				{
					string strFormula = e.Value.ToString();
					// A multi-line formula is shown by its first line only; for example, "a =
					// 2\r\nResult = a" appears as "a = 2 ...".
					int firstBreak = strFormula.IndexOfAny(new char[] { '\r', '\n' });
					if (firstBreak > -1)
					{
						e.Value = strFormula.Substring(0, firstBreak) + " ...";
					}
					e.FormattingApplied = true;
				}
			}
			else if (e.ColumnIndex >= col_PP.Index && e.ColumnIndex <= col_S.Index)
			{
				// The limit columns from П+ to s (indices 4 to 9) show three decimals and the
				// interval column shows none; empty cells keep the dash set as the column
				// NullValue.
				if (e.Value != null)
				{
					e.Value = Single.Parse(e.Value.ToString()).ToString("N3");
					e.FormattingApplied = true;
				}
			}
			else if (e.ColumnIndex == col_T.Index)
			{
				if (e.Value != null)
				{
					e.Value = Single.Parse(e.Value.ToString()).ToString("N0");
					e.FormattingApplied = true;
				}
			}
		}

		/// <summary>
		/// Validates the cell being left. On failure it marks the cell with the error text and
		/// stores it in m_ErrCell; a cell that passes clears both. The number, unit and formula
		/// columns are never cancelled here.
		/// </summary>
		private void dgvFormulas_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			// Skipped while the grid is being cleared.
			if (m_DataGridClearing) return;

			if (e.ColumnIndex == col_Name.Index)
			{
				// A name must be non-empty and not used by any other row.
				e.Cancel = (GridContainsFormulaName((string)e.FormattedValue, e.RowIndex) != -1) ||
					String.IsNullOrEmpty((string)e.FormattedValue);
			}
			else if (e.ColumnIndex >= col_PP.Index && e.ColumnIndex <= col_AM.Index) // редактируемые уставки
			{
				// Columns 4 to 7 are the four limit levels; columns 8 to 10 are D, s and the
				// interval.
				e.Cancel = !ValidateAbsParameterRegions(e.ColumnIndex, e.FormattedValue);
			}
			else if (e.ColumnIndex >= col_D.Index && e.ColumnIndex <= col_T.Index) // редактируемые уставки
			{
				e.Cancel = !ValidateRelParameterRegions(e.ColumnIndex, e.FormattedValue);
			}

			// The cell is looked up by the event's row and column, so this step also resets the
			// error state for columns that have no check.
			DataGridViewCell dgvCell = dgvFormulas.Rows[e.RowIndex].Cells[e.ColumnIndex];
			if (e.Cancel)
			{
				m_ErrCell = dgvCell;
				dgvCell.ErrorText = ResourceLoaderStr.GetString("IncorrectDataText");
				dgvFormulas.EndEdit(); // этот метод отменяет ввод и делает валидацию пустого значения этой же колонки
			}
			else
			{
				dgvCell.ErrorText = "";
				m_ErrCell = null;
			}

			// чтобы не зацикливаться при покидании формы
			if (!CausesValidation) e.Cancel = false;
		}

		/// <summary>
		/// Normalizes the committed value: empty text becomes null, limit values become floats
		/// rounded to three decimals, and the interval becomes an int. These are the types
		/// GetGridFormulaRegions casts to.
		/// </summary>
		private void dgvFormulas_CellValidated(object sender, DataGridViewCellEventArgs e)
		{
			DataGridViewCell dgvCell = dgvFormulas.CurrentCell;
			if (dgvCell == m_ErrCell) return; // здесь при незавершении ввода может быть ошибка преобразования к типу float

			if (e.ColumnIndex >= col_PP.Index && e.ColumnIndex <= col_S.Index &&
							!(dgvCell.Value is float) && String.IsNullOrEmpty(dgvCell.Value as string))
			{
				dgvCell.Value = null;
			}

			if (e.ColumnIndex >= col_PP.Index && e.ColumnIndex <= col_AM.Index)
			{
				// For example, 1.23456 is stored as 1.235.
				if (dgvCell.Value != null) dgvCell.Value = (float)Math.Round(Single.Parse(dgvCell.Value.ToString()), 3);
			}
			else if (e.ColumnIndex >= col_D.Index && e.ColumnIndex <= col_S.Index)
			{
				if (dgvCell.Value != null) dgvCell.Value = (float)Math.Round(Single.Parse(dgvCell.Value.ToString()), 3);

				DataGridViewRow dgvr = dgvFormulas.CurrentRow;
				// Setting D or s while the interval is empty gives the interval a default of 7,
				// which GetGridFormulaRegions turns into seven days in seconds.
				if (dgvr.Cells[col_T.Index].Value == null &&
						(dgvr.Cells[col_D.Index].Value != null || dgvr.Cells[col_S.Index].Value != null))
				{
					dgvr.Cells[col_T.Index].Value = 7;
				}
			}
			else if (e.ColumnIndex == col_T.Index)
			{
				if (dgvCell.Value != null) dgvCell.Value = (int)Int32.Parse(dgvCell.Value.ToString());
			}
		}

		/// <summary>
		/// Draws name cells by hand: first the normal background and border without the error icon,
		/// then the formula icon at the left, the name after it, and a red triangle in the top
		/// right corner when the formula has a comment.
		/// </summary>
		private void dgvFormulas_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			if (e.ColumnIndex == col_Name.Index && e.RowIndex > -1)
			{
				e.Paint(e.CellBounds, e.PaintParts & ~(DataGridViewPaintParts.ErrorIcon));

				// The icon is centred vertically, one pixel higher than centre.
				e.Graphics.DrawIcon(m_FormulaIcon, e.CellBounds.Left,
					e.CellBounds.Top + (e.CellBounds.Height - m_FormulaIcon.Height) / 2 - 1);

				Rectangle textBounds = e.CellBounds;
				// The text starts one pixel right of the icon and is cut with an ellipsis when it
				// does not fit.
				int widthOffset = m_FormulaIcon.Width + 1;
				textBounds.Offset(widthOffset, -1);
				textBounds.Width -= widthOffset;

				TextFormatFlags textFormatFlags = TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter;
				TextRenderer.DrawText(e.Graphics, e.FormattedValue.ToString(), dgvFormulas.Font,
					textBounds, dgvFormulas.ForeColor, textFormatFlags);

				if (dgvFormulas.Rows[e.RowIndex].Cells[col_Name.Index].Tag != null)
				{
					// The triangle spans five pixels along the top edge and down the right edge.
					Point[] trianglePoints = new Point[]
						{
							new Point(e.CellBounds.Right - 6, e.CellBounds.Top),
							new Point(e.CellBounds.Right - 1, e.CellBounds.Top),
							new Point(e.CellBounds.Right - 1, e.CellBounds.Top + 5)
						};
					e.Graphics.FillPolygon(Brushes.Red, trianglePoints);
				}

				// Marks the cell as painted so the grid does not draw it again over the custom
				// drawing.
				e.Handled = true;
			}
		}

		#endregion

		#region Методы класса DataPage

		protected override void LocalizeAndLoadImages()
		{
			#region Локализация

			lblEditorTitle.Text = ResourceLoaderStr.GetString(m_ResEditorTableTitle);
			tipComment.ToolTipTitle = ResourceLoaderStr.GetString("CommentText");
			m_FormulaIcon = ResourceLoaderGra.GetIcon("MonitoringFormula");

			// Menu item texts come from keys built from the item name; for example, mnuAdd reads
			// DPMachineFormulas_mnuAddText. Separators are skipped.
			foreach (object menuItem in cmnuEditing.Items)
			{
				if (menuItem is ToolStripMenuItem) ((ToolStripMenuItem)menuItem).Text = ResourceLoaderStr.GetString(
					"DPMachineFormulas_" + ((ToolStripMenuItem)menuItem).Name + "Text");
			}

			foreach (DataGridViewColumn dgvCol in dgvFormulas.Columns)
			{
				// Column names drop their first four characters, the col_ prefix, so col_PP reads
				// DPMachineFormulas_colPP for the header and DPMachineFormulas_colPP_Hint for the
				// hint kept in the column Tag.
				string sColName = dgvCol.Name.Substring(4);
				dgvCol.HeaderText = ResourceLoaderStr.GetString("DPMachineFormulas_col" + sColName);
				dgvCol.Tag = ResourceLoaderStr.GetString("DPMachineFormulas_col" + sColName + "_Hint");
			}

			// The page is marked unchanged after relabelling.
			IsChanged = false;

			#endregion

			// The toolbar Tag is set at the end of this method, so the image part runs only on the
			// first call; later calls only relabel.
			if (tsEditing == null) return;

			// проверяем, что картинки были загружены
			if (tsEditing.Tag != null) return;

			Color colorMask = tsbAdd.ImageTransparentColor;

			img16x16.Images.Clear();
			img24x24.Images.Clear();
			ImageList tmpIL = new ImageList();

			#region Подключение иконок

			tmpIL.ImageSize = new Size(16, 16);
			// The bitmap strip is cut into 16-pixel squares. Its first four images are taken in
			// order as add, duplicate, delete and edit; a strip with fewer than four leaves the
			// list empty.
			tmpIL.Images.AddStrip(ResourceLoaderGra.GetBitmap("ToolbarMachineFormulas"));
			int imgCount = tmpIL.Images.Count;
			if (imgCount >= 4)
			{
				img16x16.TransparentColor = colorMask;
				img16x16.Images.Add("MachineFormulasAdd", tmpIL.Images[0]);
				img16x16.Images.Add("MachineFormulasDuplicate", tmpIL.Images[1]);
				img16x16.Images.Add("MachineFormulasDelete", tmpIL.Images[2]);
				img16x16.Images.Add("MachineFormulasEdit", tmpIL.Images[3]);
			}

			tmpIL = new ImageList();
			tmpIL.ImageSize = new Size(24, 24);
			// The same steps are repeated for the 24-pixel strip.
			tmpIL.Images.AddStrip(ResourceLoaderGra.GetBitmap("ToolbarMachineFormulas_24x24"));
			imgCount = tmpIL.Images.Count;
			if (imgCount >= 4)
			{
				img24x24.TransparentColor = colorMask;
				img24x24.Images.Add("MachineFormulasAdd", tmpIL.Images[0]);
				img24x24.Images.Add("MachineFormulasDuplicate", tmpIL.Images[1]);
				img24x24.Images.Add("MachineFormulasDelete", tmpIL.Images[2]);
				img24x24.Images.Add("MachineFormulasEdit", tmpIL.Images[3]);
			}

			#endregion

			#region Локализация кнопок панели инструментов

			tsbAdd.Text = ResourceLoaderStr.GetString("mnuEditAddText");
			tsbDuplicate.Text = ResourceLoaderStr.GetString("mnuEditDuplicateText");
			tsbDelete.Text = ResourceLoaderStr.GetString("mnuEditDeleteText");
			tsbEditFormula.Text = ResourceLoaderStr.GetString("DPMachineFormulas_butEditFormulaText");

			#endregion

			#region Назначение панели инструментов и иконок по умолчанию

			// Both icon sizes are kept in the toolbar Tag; the toolbar starts with the 16-pixel
			// list.
			ToolBarIcons toolBarIcons = new ToolBarIcons(img16x16, img24x24);
			tsEditing.Tag = toolBarIcons;

			tsEditing.ImageList = img16x16;
			tsbAdd.ImageKey = "MachineFormulasAdd";
			tsbDuplicate.ImageKey = "MachineFormulasDuplicate";
			tsbDelete.ImageKey = "MachineFormulasDelete";
			tsbEditFormula.ImageKey = "MachineFormulasEdit";

			#endregion
		}

		public override ToolStrip MainToolbar
		{
			// A read-only page offers no toolbar.
			get { return m_ReadOnly ? null : tsEditing; }
		}

		/// <summary>
		/// Switches the page to viewing only: it hides the toolbar, retitles the table, greys and
		/// locks the grid, removes the context menu and stops reacting to grid changes.
		/// </summary>
		public override void MakeReadOnly()
		{
			// Read by the formula editor when it is first created, and by EditCurrentFormula to
			// discard edits.
			m_ReadOnly = true;
			tsEditing.Visible = false;

			m_ResEditorTableTitle = "DPMachineFormulas_TableReadonlyTitle";
			lblEditorTitle.Text = ResourceLoaderStr.GetString(m_ResEditorTableTitle);

			DataGridViewCellStyle dgvcs = new DataGridViewCellStyle();
			dgvcs.BackColor = s_ColorReadOnlyCell;

			// как в отчётах выключаем возможность и саму компоненту быть редактируемой
			dgvFormulas.ReadOnly = true;

			// отключаем контекстное меню для компоненты
			dgvFormulas.ContextMenuStrip = null;

			// выставляем серый цвет ячеек по умолчанию в компоненте
			dgvFormulas.DefaultCellStyle = dgvcs;

			// чтобы не реагировал на никакие действия, его нельзя полностью выключить
			dgvFormulas.RowsAdded -= DataChangedEventHandler;
			dgvFormulas.RowsRemoved -= DataChangedEventHandler;
			dgvFormulas.CellValueChanged -= DataChangedEventHandler;

			// Hides the combo box, so units appear as plain text and cannot be picked.
			col_Unit.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing; // чтобы нельзя было выбрать
		}

		public override bool IsDataError()
		{
			// An error is reported exactly while a failed cell is pending.
			return (m_ErrCell != null);
		}

		/// <summary>
		/// Accepts a machine model, a machine, the formula collection or a single formula, and
		/// finds the model from each; anything else leaves the grid empty. A single formula fills
		/// one row; otherwise every formula of the model is shown.
		/// </summary>
		public override void LoadDataFrom(object dataObject)
		{
			ClearDataGrid();

			IsChanged = false;

			m_MachineModelNode = dataObject as MachineModelNode;
			MachineNode machineNode = dataObject as MachineNode;
			MonitoringFormulasNode formulasNode = dataObject as MonitoringFormulasNode;
			MonitoringFormulaNode formulaNode = dataObject as MonitoringFormulaNode;

			if (formulasNode != null) m_MachineModelNode = formulasNode.ParentMachineModel;
			if (formulaNode != null) m_MachineModelNode = formulaNode.ParentMachineModel;

			if (m_MachineModelNode == null && machineNode == null) return;
			// A machine is reached through its model.
			if (m_MachineModelNode == null) m_MachineModelNode = machineNode.ModelMachine;
			if (m_MachineModelNode == null) return;

			MonitoringFormulasNode monFormNodes = m_MachineModelNode.MonitoringFormulas;
			if (monFormNodes.Count == 0) return;

			// Rows are created first and then filled by position, because each formula goes to the
			// row given by its order number minus one, whatever order the collection yields them
			// in; order numbers are expected to run from 1 to the count.
			if (formulaNode != null) dgvFormulas.Rows.Add(1);
			else dgvFormulas.Rows.Add(monFormNodes.Count);

			foreach (KeyValuePair<Guid, MonitoringFormulaNode> nodeKVPair in monFormNodes)
			{
				if (formulaNode != null && formulaNode.Identifier != nodeKVPair.Value.Identifier) continue;

				MonitoringFormulaProperties monFormProperties = nodeKVPair.Value.MFProperties;
				int rowNumber = (formulaNode != null) ? 0 : monFormProperties.OrderNumer - 1;
				DataGridViewRow dgvr = dgvFormulas.Rows[rowNumber];
				// The row Tag keeps the formula identifier, which SaveDataTo uses to match the row
				// to its node.
				dgvr.Tag = monFormProperties.Identifier;
				dgvr.Cells[col_Number.Index].Value = monFormProperties.OrderNumer;
				dgvr.Cells[col_Name.Index].Value = monFormProperties.Name;
				if (!String.IsNullOrEmpty(monFormProperties.Comments))
					dgvr.Cells[col_Name.Index].Tag = monFormProperties.Comments;
				dgvr.Cells[col_Unit.Index].Value = monFormProperties.UnitType;
				dgvr.Cells[col_Formula.Index].Value = monFormProperties.Formula;

				SetGridFormulaRegions(dgvr, nodeKVPair.Value.ParamRegions);
			}

			// Adding and filling rows raises the change handler, so the flag is reset once loading
			// is done.
			IsChanged = false;
		}

		/// <summary>
		/// Writes the rows into the model's formula collection in three passes and then commits;
		/// any object other than a machine model is ignored and reported as success.
		/// </summary>
		public override bool SaveDataTo(object dataObject)
		{
			MachineModelNode machineModelNode = dataObject as MachineModelNode;
			if (machineModelNode == null) return true;
			MonitoringFormulasNode formulasNode = machineModelNode.MonitoringFormulas;

			// отбираем то, что запомнилось до изменения формы редактора
			Dictionary<Guid, DataGridViewRow> rowHashInit = new Dictionary<Guid, DataGridViewRow>();
			// First pass: rows loaded from the model have an identifier in their Tag and are set
			// aside by it. Untagged rows, which come from Add or Duplicate, are created as new
			// formulas numbered by their row position, and their regions are written at once.
			for (int i = 0; i < dgvFormulas.RowCount; i++)
			{
				DataGridViewRow dgvr = dgvFormulas.Rows[i];
				if (dgvr.Tag != null)
				{
					rowHashInit.Add((Guid)dgvr.Tag, dgvr);
					continue;
				}

				MonitoringFormulaProperties monFormProperties = new MonitoringFormulaProperties();
				monFormProperties.OrderNumer = i + 1;
				monFormProperties.Name = dgvr.Cells[col_Name.Index].Value.ToString();
				if (dgvr.Cells[col_Name.Index].Tag != null)
					monFormProperties.Comments = dgvr.Cells[col_Name.Index].Tag.ToString();
				monFormProperties.UnitType = (UnitTypes)dgvr.Cells[col_Unit.Index].Value;
				monFormProperties.Formula = "";
				if (dgvr.Cells[col_Formula.Index].Value != null)
					monFormProperties.Formula = dgvr.Cells[col_Formula.Index].Value.ToString();

				MonitoringFormulaNode monFormNode = formulasNode.AddMonitoringFormula(monFormProperties);

				GetGridFormulaRegions(dgvr, monFormNode.ParamRegions);
			}

			// удаляем отсутствующие данные
			foreach (KeyValuePair<Guid, MonitoringFormulaNode> nodeKVPair in formulasNode)
			{
				// Second pass: each node of the collection whose key is not among the set-aside
				// identifiers is passed to DeleteMonitoringFormula, so formulas whose rows were
				// deleted are removed.
				bool removeNode = true;
				foreach (Guid unitKey in rowHashInit.Keys)
				{
					if (unitKey != nodeKVPair.Key) continue;
					removeNode = false;
					break;
				}

				if (removeNode) formulasNode.DeleteMonitoringFormula(nodeKVPair.Key);
			}

			// перезаписываем то, что запомнилось при работе формы
			foreach (KeyValuePair<Guid, DataGridViewRow> rowKVPair in rowHashInit)
			{
				// Third pass: each set-aside row updates its node. Order number, name, comment,
				// unit and formula are assigned only when they differ, and the properties are
				// written back only when something changed.
				MonitoringFormulaNode monFormNode = formulasNode[rowKVPair.Key];
				DataGridViewRow dgvr = rowKVPair.Value;
				MonitoringFormulaProperties monFormProperties = monFormNode.MFProperties;
				// The order number follows the current row position, so after row 1 is deleted,
				// the former row 2 is saved with number 1.
				int orderNumber = dgvr.Index + 1;
				if (monFormProperties.OrderNumer != orderNumber)
					monFormProperties.OrderNumer = orderNumber;
				string monFormName = dgvr.Cells[col_Name.Index].Value.ToString();
				if (monFormProperties.Name != monFormName)
					monFormProperties.Name = monFormName;
				// A missing comment is saved as an empty string.
				string monFormComment = "";
				if (dgvr.Cells[col_Name.Index].Tag != null)
					monFormComment = dgvr.Cells[col_Name.Index].Tag.ToString();
				if (monFormProperties.Comments != monFormComment)
					monFormProperties.Comments = monFormComment;
				UnitTypes monFormUnitType = (UnitTypes)dgvr.Cells[col_Unit.Index].Value;
				if (monFormProperties.UnitType != monFormUnitType)
					monFormProperties.UnitType = monFormUnitType;
				string monFormFormula = "";
				if (dgvr.Cells[col_Formula.Index].Value != null)
					monFormFormula = dgvr.Cells[col_Formula.Index].Value.ToString();
				if (monFormProperties.Formula != monFormFormula)
					monFormProperties.Formula = monFormFormula;
				if (monFormProperties.IsChanged)
					monFormNode.MFProperties = monFormProperties;

				GetGridFormulaRegions(dgvr, monFormNode.ParamRegions);
			}

			// Commit is called once, after all three passes.
			formulasNode.Commit();

			return true;
		}

		public override void FreeDataLoaded()
		{
			// Unlike LoadDataFrom, this leaves m_MachineModelNode as it was.
			ClearDataGrid();

			IsChanged = false;
		}

		public override void BeforeDestroy()
		{
			// The formula editor exists only if a formula was edited.
			if (m_MFormulaEditor != null)
				m_MFormulaEditor.Dispose();

			base.BeforeDestroy();
		}

		#endregion

		/// <summary>
		/// Wraps a unit for data binding, exposing the two properties the unit column uses as
		/// DisplayMember and ValueMember.
		/// </summary>
		private sealed class RefTableUnitEntry
		{
			private readonly RefTableUnit m_UnitRef;

			public RefTableUnitEntry(RefTableUnit unitRef)
			{
				m_UnitRef = unitRef;
			}

			public string UnitNameAbbrev
			{
				get { return m_UnitRef.UnitNameAbbrev; }
			}

			public UnitTypes UnitID
			{
				get { return m_UnitRef.UnitID; }
			}
		}
	}
}
