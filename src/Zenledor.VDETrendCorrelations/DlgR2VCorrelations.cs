/*
 * A dialog that shows mode parameters against vibration parameters in dgvCorrelations and lists
 * fixed parameters in dgvFixations. It hands both grids and the fixed-slice count to BaseForm
 * through overridden properties. Ticking or unticking the check-box column raises FixationAdded or
 * FixationDeleted, and finishing an edit in the fixations grid raises FixationChanged. Code in
 * this class computes no values; it only sets up texts and turns grid events into these row
 * events.
 */
using System;
using System.Windows.Forms;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;

namespace Zenledor.VDETrendCorrelations
{
    #region Instructions
    /////////////////////////////////////////////////////////////
    //                        How it looks
    /////////////////////////////////////////////////////////////
    //   --------------------------------------------------
    //  |  +-----------+--------+--------+--------+-------+ |
    //  |  | Режимный  | Фикса- | Вибро- | Вал    |       | |
    //  |  | параметр  | ция    | параметр 1     |       | |
    //  |  | ----------+--------+--------+--------+-------| |
    //  |  |           |        |        |        |       | |
    //  |  |                  ...                         | |
    //  |  |           |        |        |        |       | |
    //  |  |           |        |        |        |       | |
    //  |  +-----------+--------+--------+--------+-------+ |
    //  |                                                  |
    //  |  Расчет с фиксацией параметров на квази-постоянном уровне: |
    //  |   -----------------------------------------------|
    //  |  +-----------+---------+---------+-------+-------+ |
    //  |  | Режимный  | Среднее | Минимум |Мак-  |Уровень| | 
    //  |  | параметр  |         |         |симум |       | | 
    //  |  | ----------+---------+---------+------+-------+ | 
    //  |  |           |          ...          |       | | 
    //  |  |           |          ...          |       | | 
    //  |  |           |          ...          |       | | 
    //  |  +-----------+-----------------------+-------+ | 
    //  |                                                 | 
    //  |  Число срезов трендов, удовлетворяющих всем фиксациям: ---| 
    //  |                                                        |
    //  |     [ Закрыть ]                                        |
    //  |                                                        |
    //   ----------------------------------------------------
    /////////////////////////////////////////////////////////////
    #endregion
    internal partial class DlgR2VCorrelations : BaseForm
    {
        public DlgR2VCorrelations(MachineNode machineNode, RefTableUnits units,
                                  DateTime from, DateTime to)
            : base(machineNode, CorrType.RV, units, from, to)
        {
            // Must run before the lines below, because it creates every control they touch; the
            // designer's fixed texts are then replaced by resource strings.
            InitializeComponent();
            Text = ResourceLoaderStr.GetString("DlgR2VCorrelationsText");
            butClose.Text = ResourceLoaderStr.GetString("butCloseText");
            colParamName.HeaderText = "";
            colFixation.HeaderText = ResourceLoaderStr.GetString("colFixationHeaderText");
            colFixation.ToolTipText = ResourceLoaderStr.GetString("colFixationToolTipText");
            // Without the blank new-row placeholder, dgvFixations.RowCount equals the number of
            // real fixations, which the limit check in dgvCorrelations_CellContentClick depends
            // on.
            dgvFixations.AllowUserToAddRows = false;
            colFixParameter.HeaderText = "";
            colFixAvg.HeaderText = ResourceLoaderStr.GetString("colFixAvgHeaderText");
            colFixAvg.ToolTipText = ResourceLoaderStr.GetString("colFixAvgToolTipText");
            colFixMin.HeaderText = ResourceLoaderStr.GetString("colFixMinHeaderText");
            colFixMin.ToolTipText = ResourceLoaderStr.GetString("colFixMinToolTipText");
            colFixMax.HeaderText = ResourceLoaderStr.GetString("colFixMaxHeaderText");
            colFixMax.ToolTipText = ResourceLoaderStr.GetString("colFixMaxToolTipText");
            colFixLevel.HeaderText = ResourceLoaderStr.GetString("colFixLevelHeaderText");
            colFixLevel.ToolTipText = ResourceLoaderStr.GetString("colFixLevelToolTipText");
            colFixDelta.HeaderText = ResourceLoaderStr.GetString("colFixDeltaHeaderText");
            colFixDelta.ToolTipText = ResourceLoaderStr.GetString("colFixDeltaToolTipText");
            colFixAmount.HeaderText = ResourceLoaderStr.GetString("colFixAmountHeaderText");
            colFixAmount.ToolTipText = ResourceLoaderStr.GetString("colFixAmountToolTipText");
            lblFixations.Text = ResourceLoaderStr.GetString("lblFixationsText");
            lblFixAmount.Text = ResourceLoaderStr.GetString("lblFixAmountText");
            // Runs after lblFixAmount gets its resource text, so the auto-sized label's Right
            // reflects the new width and the number sits right after it.
            lblFixAmountNum.Left = lblFixAmount.Right;
            lblFixAmountNum.Font = new System.Drawing.Font(lblFixAmountNum.Font, System.Drawing.FontStyle.Bold);
        }

        #region Properties
        override protected DataGridView Dgv
        {
            get { return dgvCorrelations; }
        }

        override protected DataGridView DgvFix
        {
            get { return dgvFixations; }
        }

        /// <summary>
        /// Parses the label text, so it throws FormatException while the label still holds the
        /// designer's "---"; read it only after a number has been written there.
        /// </summary>
        override protected Int32 FixedCount
        {
            get { return Convert.ToInt32(lblFixAmountNum.Text); }
        }
        #endregion

        #region Events
        /// <summary>
        /// The handlers below invoke these events directly, so each needs a subscriber before the
        /// user clicks or edits the grids.
        /// </summary>
        public event EventHandler<DataGridViewRowEventArgs> FixationAdded;
        public event EventHandler<DataGridViewRowEventArgs> FixationDeleted;
        public event EventHandler<DataGridViewRowEventArgs> FixationChanged; 
        #endregion

        #region Event-Handlers
        /// <summary>
        /// The column is read-only, so this handler sets the check value itself. An empty (null) or
        /// false cell means the click ticks it. With fewer than two rows, nothing happens. A tick
        /// is refused once the fixations grid has one row fewer than the correlations grid, so at
        /// least one parameter stays free: with 4 correlation rows and 3 fixations, ticking is
        /// ignored but unticking still works.
        /// </summary>
        private void dgvCorrelations_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            #region Условия выхода из обработчика
            // Если текущая ячейка не CheckBox
            if (!(dgvCorrelations.CurrentCell is DataGridViewCheckBoxCell)) return;
            // Если чек-бокс выставляем
            Boolean bCheck = ((DataGridViewCheckBoxCell)dgvCorrelations.CurrentCell).Value == null ||
                !((Boolean)((DataGridViewCheckBoxCell)dgvCorrelations.CurrentCell).Value);
            // В таблице только 1 корреляционная зависимость
            if (dgvCorrelations.RowCount < 2) return;
            // Если нет свободной строки вибропараметра для фиксации
            if (bCheck && dgvCorrelations.RowCount - 1 == dgvFixations.RowCount) return;
            #endregion

            #region Собственно обработка
            // В таблице 2 и более корреляционных зависимостей
            if (bCheck)
            {
                ((DataGridViewCheckBoxCell)dgvCorrelations.CurrentCell).Value = true;
                // Raised after the value is set, so subscribers already see the row as ticked.
                FixationAdded(this, new DataGridViewRowEventArgs(dgvCorrelations.CurrentRow));
            }
            else
            {
                ((DataGridViewCheckBoxCell)dgvCorrelations.CurrentCell).Value = false;
                FixationDeleted(this, new DataGridViewRowEventArgs(dgvCorrelations.CurrentRow));
            }
            #endregion
        }

        /// <summary>
        /// Wired to CellEndEdit, so it fires once per finished edit. Header clicks (row -1) and the
        /// parameter-name column 0 are skipped, and the row passed on is CurrentRow.
        /// </summary>
        private void dgvFixations_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Выход из обработчика
            if (e.RowIndex < 0 || e.ColumnIndex < 1) return;

            // Обработка события
            FixationChanged(this, new DataGridViewRowEventArgs(dgvFixations.CurrentRow));
        }
        #endregion
    }
}
