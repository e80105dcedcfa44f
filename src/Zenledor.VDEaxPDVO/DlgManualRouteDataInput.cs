using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;

namespace Zenledor.VDEaxPDVO
{
    /// <summary>
    /// Displays a dialog that shows entered/retrieved machine rotation parameters </summary>
    /// <remarks>
    /// The dialog allows to edit the values and to modify the route data stored in DB. </remarks>
    internal sealed partial class DlgManualRouteDataInput : Form
    {
        /// <summary> dialog displays this structure </summary>
        private readonly HMData m_HMData;
        /// <summary> displayed next to the label "Route in device:" </summary>
        private readonly string m_RouteName;
        /// <summary> allows to restore the primary values
        /// during the dialog stay in memory </summary>
        private float[] m_OriginalValues;
        /// <summary> Provides dialog with the localized CUnits display </summary>
        private readonly RefTable m_RefTable;

        /// <summary>
        /// Constructor </summary>
        /// <param name="hmData">NULL is invalid</param>
        /// <param name="refTable">NULL is invalid</param>
        /// <param name="routeName">device route</param>
        public DlgManualRouteDataInput(HMData hmData, RefTable refTable, string routeName)
        {
            m_HMData = hmData;
            m_RefTable = refTable;
            m_RouteName = routeName;

            InitializeComponent();

            m_OriginalValues = null;
        }

        /// <summary>
        /// Loads the form and all its contents </summary>
        private void DlgManualRouteDataInput_Load(Object sender, EventArgs e)
        {
            LocalizeAndLoadImages();

            // create DataGrid columns
            CreateDataGridColumns();

            for (int iCounter1 = 0, iCounter1Top = m_HMData.DataGroupDO.Entrys; iCounter1 < iCounter1Top; iCounter1++)
                for (int iCounter2 = 0, iCounter2Top = m_HMData.DataGroupDO[iCounter1].MachineData.Entrys;
                        iCounter2 < iCounter2Top; iCounter2++)
                    for (int iCounter3 = 0, iCounter3Top = m_HMData.DataGroupDO[iCounter1].MachineData[iCounter2].Data.Entrys;
                            iCounter3 < iCounter3Top; iCounter3++)
                    {
                        // One row per parameter, in group, machine, parameter order;
                        // m_OriginalValues and the restore button depend on this row order staying
                        // unchanged after load.
                        int i = this.dgwMachineParamsData.Rows.Add();

                        // fill the DataSource with the data
                        IHMMachineDataDO hmmd = m_HMData.DataGroupDO[iCounter1].MachineData[iCounter2];
                        IHMDataDO parameterData = hmmd.Data[iCounter3];
                        // The row keeps the parameter object itself, so butOK_Click writes back
                        // into m_HMData without searching for it.
                        this.dgwMachineParamsData.Rows[i].Tag =
                            m_HMData.DataGroupDO[iCounter1].MachineData[iCounter2].Data[iCounter3];
                        this.dgwMachineParamsData.Rows[i].Cells[0].Value = hmmd.MachineName;
                        this.dgwMachineParamsData.Rows[i].Cells[1].Value = parameterData.ParameterName;

                        // unit abbreviation for the current unit type
                        var unitType = (UnitTypes)parameterData.MeasuredUnits;
                        var isHaveData = parameterData.IsHaveData;
                        var value = parameterData.Value;
                        var unit = m_RefTable.UnitsTables.GetUnit (unitType);

                        // A unit type of -1 or an unknown unit shows an empty unit cell.
                        var unitAbbreviation = unitType == UnitTypes.Undefined || unit == null ? String.Empty : unit.UnitNameAbbrev;
                        // Values of unit type 202 are shown multiplied by 60, e.g. 25 becomes
                        // 1500. OK divides the shown value back by 60 before storing it.
                        if (unitType == UnitTypes.RPM)
                        {
                            value = value * CommonConstants.RPMToHzRatio;    
                        }
                        

                        // Parameters without data show "-"; this marker is what the later steps
                        // test for.
                        this.dgwMachineParamsData.Rows[i].Cells[2].Value = (isHaveData
                            ? (value.ToString("R", Thread.CurrentThread.CurrentCulture))
                            : "-");
                        this.dgwMachineParamsData.Rows[i].Cells[3].Value = unitAbbreviation;
                    }

            // save the original numbers from the DB
            m_OriginalValues = new Single[this.dgwMachineParamsData.RowCount];
            
            for (int iCounter = 0; iCounter < m_OriginalValues.Length; iCounter++)
            {
                // Reads back the shown text, so a restored value of unit 202 is already multiplied
                // by 60. TryParse uses the current culture, the same one used to format, and
                // leaves 0 on failure.
                if (this.dgwMachineParamsData.Rows[iCounter].Cells[2].Value.ToString() == "-")
                    m_OriginalValues[iCounter] = Single.NaN;
                else
                    Single.TryParse(this.dgwMachineParamsData.Rows[iCounter].Cells[2].Value.ToString(),
                        out m_OriginalValues[iCounter]);
            }
        }

        /// <summary>
        /// Creates our DataGrid structure for both # columns
        ///  Machine / Parameters Name / Value / Unit </summary>
        private void CreateDataGridColumns()
        {
            DataGridViewTextBoxColumn textboxColumn1 = new DataGridViewTextBoxColumn();
            // initialize the header
            textboxColumn1.Name = ResourceLoaderStr.GetString("colText_Machine");
            textboxColumn1.HeaderText = ResourceLoaderStr.GetString("colText_Machine");
            // Columns are filled by index in the load loop, not by data binding, so the index
            // order 0..3 must match the Insert positions below.
            textboxColumn1.DataPropertyName = "";
            // cannot be sorted
            textboxColumn1.SortMode = DataGridViewColumnSortMode.NotSortable;
            textboxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            // not editable and appears smoky
            textboxColumn1.ReadOnly = true;
            textboxColumn1.CellTemplate.Style.BackColor = Color.FromName("Control");
            textboxColumn1.HeaderCell.Style.WrapMode = DataGridViewTriState.False;
            textboxColumn1.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            textboxColumn1.CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
            // insert the column into the DataGrid
            this.dgwMachineParamsData.Columns.Insert(0, textboxColumn1);

            DataGridViewTextBoxColumn textboxColumn2 = new DataGridViewTextBoxColumn();
            // initialize the header
            textboxColumn2.Name = ResourceLoaderStr.GetString("colText_ParamName");
            textboxColumn2.HeaderText = ResourceLoaderStr.GetString("colText_ParamName");
            textboxColumn2.DataPropertyName = "";
            // cannot be sorted
            textboxColumn2.SortMode = DataGridViewColumnSortMode.NotSortable;
            textboxColumn2.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            // not editable
            textboxColumn2.ReadOnly = true;
            textboxColumn2.CellTemplate.Style.BackColor = Color.FromName("Control");
            textboxColumn2.HeaderCell.Style.WrapMode = DataGridViewTriState.False;
            textboxColumn2.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            textboxColumn2.CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
            // insert the column into the DataGrid
            this.dgwMachineParamsData.Columns.Insert(1, textboxColumn2);

            // The value column is the only editable one; index 2 is used for it throughout the
            // dialog.
            DataGridViewTextBoxColumn textboxColumn3 = new DataGridViewTextBoxColumn();
            // initialize the header
            textboxColumn3.Name = ResourceLoaderStr.GetString("colText_Value");
            textboxColumn3.HeaderText = ResourceLoaderStr.GetString("colText_Value");
            textboxColumn3.DataPropertyName = "";
            // cannot be sorted
            textboxColumn3.SortMode = DataGridViewColumnSortMode.NotSortable;
            textboxColumn3.HeaderCell.Style.WrapMode = DataGridViewTriState.False;
            textboxColumn3.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            textboxColumn3.CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            // insert the column into the DataGrid
            this.dgwMachineParamsData.Columns.Insert(2, textboxColumn3);

            DataGridViewTextBoxColumn textboxColumn4 = new DataGridViewTextBoxColumn();
            // initialize the header
            textboxColumn4.Name = ResourceLoaderStr.GetString("colText_MeasUnit");
            textboxColumn4.HeaderText = ResourceLoaderStr.GetString("colText_MeasUnit");
            textboxColumn4.DataPropertyName = "";
            // cannot be sorted
            textboxColumn4.SortMode = DataGridViewColumnSortMode.NotSortable;
            textboxColumn4.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            // not editable
            textboxColumn4.ReadOnly = true;
            textboxColumn4.CellTemplate.Style.BackColor = Color.FromName("Control");
            textboxColumn4.HeaderCell.Style.WrapMode = DataGridViewTriState.False;
            textboxColumn4.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            textboxColumn4.CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
            // insert the column into the DataGrid
            this.dgwMachineParamsData.Columns.Insert(3, textboxColumn4);
        }

        private void LocalizeAndLoadImages()
        {
            Text = ResourceLoaderStr.GetString("dlgText_ManualRouteInput");
            picIcon.Image = SystemIcons.Information.ToBitmap();
            butOK.Text = ResourceLoaderStr.GetString("btnText_OK");
            butBackToPrimaryValues.Text = ResourceLoaderStr.GetString("btnText_CancelChanges");
            butOmitManualInput.Text = ResourceLoaderStr.GetString("btnText_OmitManualInput");
            lblInfoMsg.Text = ResourceLoaderStr.GetString("lblText_InfoText");
            lblRoute.Text = ResourceLoaderStr.GetString("lblText_DeviceRoute");
            // With no route name given, a localized default text is shown.
            lblRouteName.Text = string.IsNullOrEmpty(m_RouteName)
                                  ? ResourceLoaderStr.GetString("lblText_DeviceRouteName")
                                  : m_RouteName;
        }

        private void dgwMachineParamsData_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Only the value column is checked; the error text keeps the cell marked and disables
            // OK through CellValidated.
            if (e.ColumnIndex == 2)
            {
                // validate the entered values
                this.dgwMachineParamsData.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText =
                    !ValidateParameterValue(e)
                        ? ResourceLoaderStr.GetString("editError_IncorrectDataEntered")
                        : string.Empty;
            }
        }

        private void butBackToPrimaryValues_Click(object sender, EventArgs e)
        {
            // Math.Min guards against the row count differing from the saved array.
            int iCount = Math.Min(this.dgwMachineParamsData.RowCount, m_OriginalValues.Length);
            for (int iCounter = 0; iCounter < iCount; iCounter++)
            {
                // if any error occures, the user may cancel his changes
                this.butOK.Enabled = true;

                this.dgwMachineParamsData.Rows[iCounter].Cells[2].ErrorText = String.Empty;
                // NaN never compares equal with ==, so CompareTo is used, which treats NaN as
                // equal to NaN.
                if (m_OriginalValues[iCounter].CompareTo(Single.NaN) == 0)
                    this.dgwMachineParamsData.Rows[iCounter].Cells[2].Value = "-";
                else
                    this.dgwMachineParamsData.Rows[iCounter].Cells[2].Value = m_OriginalValues[iCounter];
            }
        }

        private void dgwMachineParamsData_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            bool bValid = true;

            // OK is enabled only while every value cell has a value and no error text.
            for (int iCounter = 0; iCounter < this.dgwMachineParamsData.Rows.Count; iCounter++)
            {
                // if one value is empty or one error occured, validation fails
                if (dgwMachineParamsData.Rows[iCounter].Cells[2].Value == null ||
                     dgwMachineParamsData.Rows[iCounter].Cells[2].ErrorText != String.Empty)
                {
                    bValid = false;
                    break;
                }
            }

            // Rounds a valid entry to two decimals after the cell is left, e.g. 12.3456 becomes
            // 12.35.
            if (bValid && (e.ColumnIndex == 2))
            {
                DataGridViewCell cell = this.dgwMachineParamsData.CurrentCell;
                if ((cell.Value != null) && (cell.Value.ToString() != "-"))
                    cell.Value = Math.Round((Double) Single.Parse(cell.Value.ToString()), 2);
            }

            this.butOK.Enabled = bValid;
        }

        /// <summary>
        /// Tests whether the parameter value conforms to the float number conventions.
        /// '-' is also valid </summary>
        private static bool ValidateParameterValue(DataGridViewCellValidatingEventArgs e)
        {
            float result;
            // "-" means no value; anything else must parse as a float in the current culture.
            return e.FormattedValue.ToString() == "-" ||
                   Single.TryParse(e.FormattedValue.ToString(), out result);
        }

        private void butOK_Click(object sender, EventArgs e)
        {
            // assign the values to the data structure
            for (int iCounter = 0; iCounter < this.dgwMachineParamsData.RowCount; iCounter++)
            {
                // Rows still showing "-" are skipped, so their data keeps its previous value and
                // IsHaveData state.
                if (this.dgwMachineParamsData.Rows[iCounter].Cells[2].Value.ToString() != "-")
                {
                    IHMDataDO dataDO = (IHMDataDO) this.dgwMachineParamsData.Rows[iCounter].Tag;
                    // Convert.ToSingle takes a float from a restored row, a double from a rounded
                    // row, or a string in the current culture.
                    dataDO.Value = Convert.ToSingle(this.dgwMachineParamsData.Rows[iCounter].Cells[2].Value);
                    if ((UnitTypes)dataDO.MeasuredUnits == UnitTypes.RPM)
                        dataDO.Value = dataDO.Value / CommonConstants.RPMToHzRatio;
                    dataDO.IsHaveData = true;
                }
            }
        }
    }
}
