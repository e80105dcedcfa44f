/*
 * A WinForms user control that lists rolling-bearing records from a DbHelper in a read-only grid
 * and runs add, edit, delete, import and export against the database. The constructor picks
 * columns and multi-select from DbHelper.CurrentSource, then binds the grid through bindingSource
 * to m_BearingDataTable, the single table that RefreshData fills and the record methods change.
 * Add, edit and delete each open a DbHelper transaction, write the table back, increment the
 * database version and commit, and on an exception roll back and reject the row changes. Grid
 * clicks and the context menu mostly just raise the public events, so the host decides what
 * happens. Owner should be set before data work starts, because wait cursors, dialogs and error
 * boxes use it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;

namespace Zenledor.RBDatabaseProcessor
{
    internal partial class RBDatabaseViewer : UserControl
    {
        #region Events
        /// <summary>
        /// Raised from CurrentCellChanged, so it also fires when SetCurrentRow moves the current
        /// cell after an add.
        /// </summary>
        public event EventHandler SelectedChanged;
        /// <summary>
        /// When this has a subscriber, a double click on a data row raises it instead of opening
        /// the built-in edit dialog.
        /// </summary>
        public event EventHandler SelectedDoubleClick;
        /// <summary>
        /// The three record events are raised only by the context menu items; the control does not
        /// call RecordAdd, RecordEdit or RecordDelete itself in response.
        /// </summary>
        public event EventHandler OnRecordAdd;
        public event EventHandler OnRecordEdit;
        public event EventHandler OnRecordDelete;
        #endregion

        /// <summary>
        /// Parent window for the wait cursor, dialogs and message boxes; ExceptionHandler and
        /// FileImport read its Text, so it must not be null when they run.
        /// </summary>
        private Control m_Owner;
        private DbHelper m_DbHelper;
        private IRBEvents m_Events;
        /// <summary>
        /// The same object is set as bindingSource.DataSource in the constructor, so changes made
        /// through either reference show up in the grid.
        /// </summary>
        private DataTable m_BearingDataTable = new DataTable();
        /// <summary>
        /// Cleared when the user ticks the "do not ask" box in the delete prompt; it is never set
        /// back for the lifetime of this control.
        /// </summary>
        private bool m_ShowOnDeleteBearingsMessage = true;

        public RBDatabaseViewer(DbHelper dbHelper, IRBEvents events)
        {
            InitializeComponent();

            m_DbHelper = dbHelper;
            m_Events = events;

            this.tsmiAdd.Text = ResourceLoaderStr.GetString("Add");
            this.tsmiEdit.Text = ResourceLoaderStr.GetString("Edit");
            this.tsmiDelete.Text = ResourceLoaderStr.GetString("Delete");

            AddTextBoxColumn("FieldBearingName", "NAME", 110);
            // The column set depends on the source: when CurrentSource is 1 the SOURCE column is
            // shown and ADDITIONAL_NAME is left out, for any other value the reverse.
            if (m_DbHelper.CurrentSource != 1) AddTextBoxColumn("FieldBearingNameAdd", "ADDITIONAL_NAME", 110);
            AddTextBoxColumn("FieldManufacturerName", "MANUFACTURER_NAME", 100);
            AddTextBoxColumn("FieldTypeName", "ROLLING_BEARING_TYPE_NAME", 170);
            if (m_DbHelper.CurrentSource == 1) AddTextBoxColumn("FieldTypeIsUser", "SOURCE", 65);
            AddTextBoxColumn("FieldTypeComment", "COMMENT", 90);
            AddTextBoxColumn("FieldTypeBPFI", "BPFI", 80);
            AddTextBoxColumn("FieldTypeBPFO", "BPFO", 80);
            AddTextBoxColumn("FieldTypeBSF", "BSF", 80);
            AddTextBoxColumn("FieldTypeFTF", "FTF", 80);
            AddTextBoxColumn("FieldTypeInnerRingDiameter", "INNER_RING_DIAMETER", 50);
            AddTextBoxColumn("FieldTypeOuterRingDiameter", "OUTER_RING_DIAMETER", 50);
            AddTextBoxColumn("FieldTypeContactAngle", "CONTACT_ANGLE", 50);
            AddTextBoxColumn("FieldTypeRollingElementsDiameter", "ROLLING_ELEMENTS_DIAMETER", 50);
            AddTextBoxColumn("FieldTypeRollingElementsNumber", "ROLLING_ELEMENTS_NUMBER", 50);

            // Bound after the columns are added; AutoGenerateColumns is off, so only the columns
            // created above appear, matched to table fields by DataPropertyName.
            bindingSource.DataSource = m_BearingDataTable;

            // Several rows can be selected, and so deleted at once, only when CurrentSource is 0.
            dataGridView.MultiSelect = m_DbHelper.CurrentSource == 0;

            tsslDataGridViewHint.Text = null;
            tsslCounterStatistic.Text = null;
        }

        #region Public Properties

        public Control Owner
        {
            get
            {
                return m_Owner;
            }
            set
            {
                m_Owner = value;
            }
        }

        public DbHelper DbHelper
        {
            get
            {
                return m_DbHelper;
            }
        }
        #endregion

        #region Public Methods

        public object GetSelected()
        {
            return GetCurrentRow();
        }

        /// <summary>
        /// Reads the SOURCE field of the current row and returns -1 when there is no current row.
        /// </summary>
        public int GetSelectedSource()
        {
            DataRow dataRow = GetCurrentRow();
            if (dataRow != null)
                return Convert.ToInt32(dataRow["SOURCE"]);
            return -1;
        }
        /// <summary>
        /// Builds one entry per grid column for a column-settings view: Name is the field name,
        /// Text the header, and Hint is the "_Hint" resource for the column's Tag, blanked when it
        /// reads the same as the header.
        /// </summary>
        public GridColumnData[] GetColumnsData()
        {
            List<GridColumnData> result = new List<GridColumnData>();
            for (int i = 0; i < dataGridView.ColumnCount; i++)
            {
                DataGridViewColumn dataGridViewColumn = dataGridView.Columns[i];
                GridColumnData columnData = new GridColumnData();
                columnData.Name = dataGridViewColumn.Name;
                columnData.Text = dataGridViewColumn.HeaderText;
                columnData.Hint = dataGridViewColumn.Tag as string;
                if (columnData.Hint != null)
                    columnData.Hint = ResourceLoaderStr.GetString(columnData.Hint + "_Hint");
                if (columnData.Text == columnData.Hint) 
                    columnData.Hint = String.Empty;
                columnData.Visible = dataGridViewColumn.Visible;
                result.Add(columnData);
            }
            return result.ToArray();
        }
        /// <summary>
        /// Matches entries to columns by Name; entries whose name has no column are skipped, and
        /// only Visible is applied.
        /// </summary>
        public void SetColumnsData(GridColumnData[] columnsData)
        {
            if (columnsData == null) return;
            for (int i = 0; i < columnsData.Length; i++)
            {
                DataGridViewColumn dataGridViewColumn = dataGridView.Columns[columnsData[i].Name];
                if (dataGridViewColumn != null)
                    dataGridViewColumn.Visible = columnsData[i].Visible;
            }
        }

        public ManufacturerRecordV1 GetSelectedManufacturer(ComboBox cboManufacturer)
        {
            // Returns null for the leading "all" string entry, because only an item whose exact
            // runtime type is ManufacturerRecordV1 counts.
            if (cboManufacturer.SelectedItem != null)
            {
                if (cboManufacturer.SelectedItem.GetType() == typeof(ManufacturerRecordV1))
                    return (ManufacturerRecordV1)cboManufacturer.SelectedItem;
            }
            return null;
        }

        public TypeRecordV1 GetSelectedType(ComboBox cboType)
        {
            if (cboType.SelectedItem != null)
            {
                if (cboType.SelectedItem.GetType() == typeof(TypeRecordV1))
                {
                    return (TypeRecordV1)cboType.SelectedItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the manufacturer list with a localized "all" entry at index 0 and selects the
        /// entry whose MANUFACTURER_ID equals manufacturerId, which must be a boxed int. With a
        /// null id the current selection's id is kept, so if id 7 was selected and still exists, it
        /// is selected again; an id not found falls back to index 0.
        /// </summary>
        public void FillManufacturers(object manufacturerId, ComboBox cboManufacturer, ComboBox cboType)
        {
            ManufacturerRecordV1[] manufacturers = m_DbHelper.GetRBManufacturers();
            ManufacturerRecordV1 manufacturer = null;

            if (manufacturerId == null)
            {
                manufacturer = cboManufacturer.SelectedItem as ManufacturerRecordV1;
                if (manufacturer != null)
                    manufacturerId = manufacturer.MANUFACTURER_ID;
            }

            cboManufacturer.BeginUpdate();
            cboManufacturer.Items.Clear();
            cboManufacturer.Items.Add(ResourceLoaderStr.GetString("AllManufacturers"));
            cboManufacturer.Items.AddRange(manufacturers);
            if (manufacturerId != null)
            {
                bool manufacturerFinded = false;
                for (int i = 0; i < cboManufacturer.Items.Count; i++)
                {
                    manufacturer = cboManufacturer.Items[i] as ManufacturerRecordV1;
                    if (manufacturer != null)
                    {
                        if (manufacturer.MANUFACTURER_ID == (int)manufacturerId)
                        {
                            cboManufacturer.SelectedIndex = i;
                            manufacturerFinded = true;
                            break;
                        }
                    }
                }
                if (!manufacturerFinded)
                    manufacturerId = null;
            }
            if (manufacturerId == null) cboManufacturer.SelectedIndex = 0;
            cboManufacturer.EndUpdate();

            // The types list always follows the new manufacturer choice; passing null keeps the
            // previously selected type if it is present for that manufacturer.
            if (cboType != null)
                FillTypes(null, cboType, cboManufacturer);
        }

        /// <summary>
        /// Same selection rules as FillManufacturers, keyed by ROLLING_BEARING_TYPE_ID. When the
        /// "all manufacturers" entry is selected, no types are loaded and the list holds only the
        /// "all types" entry.
        /// </summary>
        public void FillTypes(object typeId, ComboBox cboType, ComboBox cboManufacturer)
        {
            TypeRecordV1[] types = null;
            ManufacturerRecordV1 manufacturer = GetSelectedManufacturer(cboManufacturer);
            if (manufacturer != null)
                types = m_DbHelper.GetRBTypes(manufacturer.MANUFACTURER_ID);

            TypeRecordV1 type = null;
            if (typeId == null)
            {
                type = cboType.SelectedItem as TypeRecordV1;
                if (type != null)
                    typeId = type.ROLLING_BEARING_TYPE_ID;
            }

            cboType.BeginUpdate();
            cboType.Items.Clear();
            cboType.Items.Add(ResourceLoaderStr.GetString("AllTypes"));
            // types stays null when no manufacturer is selected, so the guard prevents adding a
            // null range.
            if (types != null) cboType.Items.AddRange(types);
            if (typeId != null)
            {
                bool typeFinded = false;
                for (int i = 0; i < cboType.Items.Count; i++)
                {
                    type = cboType.Items[i] as TypeRecordV1;
                    if (type != null)
                    {
                        if (type.ROLLING_BEARING_TYPE_ID == (int)typeId)
                        {
                            cboType.SelectedIndex = i;
                            typeFinded = true;
                            break;
                        }
                    }
                }
                if (!typeFinded)
                    typeId = null;
            }
            if (typeId == null) cboType.SelectedIndex = 0;
            cboType.EndUpdate();
        }

        /// <summary>
        /// Asks DbHelper to fill the bound table using the filter, with forceUpdate passed through,
        /// then refreshes the counter in the status bar.
        /// </summary>
        public void RefreshData(bool forceUpdate, string filter)
        {
            try
            {
                using (WaitCursor waitCursor = new WaitCursor(Owner))
                {
                    m_DbHelper.SelectRollingBearings(bindingSource.DataSource, filter, forceUpdate);
                    UpdateCounterStatistic();
                }
            }
            catch (Exception ex)
            {
                // Wrapping in RBException sends load errors to the IRBEvents sink when one is set,
                // instead of a message box.
                ExceptionHandler(new RBException(ex));
            }
        }

        /// <summary>
        /// Returns true when no exception was thrown, including when the user cancels the dialog;
        /// false means the bound source was not a DataTable or the save failed.
        /// </summary>
        public bool RecordAdd(int manufacturerId, int typeId)
        {
            DataTable dataSource = bindingSource.DataSource as DataTable;
            bool result = false;

            if (dataSource != null)
            {
                // The new row is detached until the dialog is accepted, so a cancelled add leaves
                // the table untouched.
                DataRow bearingDataRow = dataSource.NewRow();
                bearingDataRow["MANUFACTURER_ID"] = manufacturerId;
                bearingDataRow["ROLLING_BEARING_TYPE_ID"] = typeId;

                try
                {
                    m_DbHelper.BeginTransaction();

                    FormBearingParams paramsDialog = new FormBearingParams(m_DbHelper, 
                        FormBearingParams.Mode.Add, bearingDataRow);
                    DialogResult modalResult = paramsDialog.ShowDialog(this);

                    // Any dialog result other than Cancel is treated as acceptance.
                    if (modalResult != DialogResult.Cancel)
                    {
                        // The row must be in its table before UpdateRollingBearing, which writes
                        // the whole table's pending changes rather than a single row.
                        dataSource.Rows.Add(bearingDataRow);
                        m_DbHelper.UpdateRollingBearing(bearingDataRow.Table);
                        m_DbHelper.IncDatabaseVersion();
                        m_DbHelper.TransactionCommit();
                    }
                    else
                    {
                        m_DbHelper.TransactionRollback();
                    }

                    if (modalResult != DialogResult.Cancel)
                    {
                        // Runs only after a successful commit, marking the row unchanged so the
                        // next table update does not insert it again.
                        bearingDataRow.AcceptChanges();
                        // Moving the current cell to the new row also raises SelectedChanged.
                        SetCurrentRow(bearingDataRow);
                        UpdateCounterStatistic();
                    }

                    result = true;
                }
                catch (Exception ex)
                {
                    // RejectChanges undoes the row's pending state so a failed save leaves nothing
                    // waiting to be written by a later update.
                    bearingDataRow.RejectChanges();
                    m_DbHelper.TransactionRollback();
                    ExceptionHandler(ex);
                }
            }
            return result;
        }

        /// <summary>
        /// Edit and delete are allowed only when the current row's SOURCE equals CurrentSource;
        /// with no current row the source is -1, so this is false unless CurrentSource is also -1.
        /// </summary>
        public bool GetRecordChangesEnabled()
        {
            int selectedSource = GetSelectedSource();
            return selectedSource == m_DbHelper.CurrentSource;
        }

        /// <summary>
        /// The dialog edits the current row in place; the result has the same meaning as in
        /// RecordAdd, true unless there is no current row or an exception occurs.
        /// </summary>
        public bool RecordEdit()
        {
            DataRow dataRow = GetCurrentRow();
            bool result = false;

            if (dataRow != null)
            {
                try
                {
                    m_DbHelper.BeginTransaction();

                    FormBearingParams paramsDialog = new FormBearingParams(m_DbHelper, 
                        FormBearingParams.Mode.Edit, dataRow);
                    DialogResult modalResult = paramsDialog.ShowDialog(this);

                    if (modalResult != DialogResult.Cancel)
                    {
                        m_DbHelper.UpdateRollingBearing(dataRow.Table);
                        m_DbHelper.IncDatabaseVersion();
                        m_DbHelper.TransactionCommit();
                    }
                    else
                    {
                        m_DbHelper.TransactionRollback();
                    }

                    if (modalResult != DialogResult.Cancel)
                        dataRow.AcceptChanges();
                    
                    result = true;
                }
                catch (Exception ex)
                {
                    dataRow.RejectChanges();
                    m_DbHelper.TransactionRollback();
                    ExceptionHandler(ex);
                }
            }
            return result;
        }

        public bool RecordDelete()
        {
            // Button 0 of the Yes/No prompt is the default, and any return other than 0 aborts the
            // delete with false; the "do not ask" checkbox is read only after the user answers.
            if (m_ShowOnDeleteBearingsMessage)
            {
                MessageBoxEx.Parameters param = new MessageBoxEx.Parameters();
                param.Caption = Form.ActiveForm.Text;
                param.Text = ResourceLoaderStr.GetString("DeleteBearings");
                param.Buttons = MessageBoxEx.Btns_YesNo;
                param.ButtonIndex = 0;
                param.CheckBox = ResourceLoaderStr.GetString("NotAskAnyMore");
                param.Icon = MessageBoxIcon.Question;
                if (MessageBoxEx.Show(Owner, param) != 0)
                    return false;
                m_ShowOnDeleteBearingsMessage = !param.CheckBoxChecked;
            }

            // With MultiSelect off (any source other than 0) this holds at most the one selected
            // row.
            DataGridViewSelectedRowCollection col = dataGridView.SelectedRows;
            List<DataRow> deletedRows = new List<DataRow>();
            bool result = false;
            using (WaitCursor waitCursor = new WaitCursor(Owner))
            {
                try
                {
                    // Rows are first marked deleted in the table and remembered, so that one table
                    // update removes them all and a failure can restore each of them.
                    for (int i = 0; i < col.Count; i++)
                    {
                        DataRowView dataRowView = col[i].DataBoundItem as DataRowView;
                        if (dataRowView != null && dataRowView.Row != null)
                        {
                            deletedRows.Add(dataRowView.Row);
                            dataRowView.Row.Delete();
                        }
                    }

                    m_DbHelper.BeginTransaction();
                    // The whole table is sent, so every pending change in it is written, not only
                    // the deletions made here.
                    m_DbHelper.UpdateRollingBearing(m_BearingDataTable);
                    m_DbHelper.IncDatabaseVersion();
                    m_DbHelper.TransactionCommit();

                    UpdateCounterStatistic();
                    result = true;
                }
                catch (Exception ex)
                {
                    // Restoring the marked rows brings them back into the grid after a failed
                    // commit.
                    foreach (DataRow deletedRow in deletedRows)
                        deletedRow.RejectChanges();
                    m_DbHelper.TransactionRollback();
                    ExceptionHandler(ex);
                }
            }
            // Selects the row that is current after the deletion so the grid shows a highlighted
            // row again.
            if (dataGridView.CurrentRow != null)
                dataGridView.CurrentRow.Selected = true;
            return result;
        }

        /// <summary>
        /// Returns true whenever the user picked a file, even if the import then failed and an
        /// error was shown; false only when the file dialog was not confirmed with OK.
        /// </summary>
        public bool FileImport()
        {
            ofdImport.Filter = "*.zip|*.zip";
            if (ofdImport.ShowDialog(Owner) == DialogResult.OK)
            {
                ZipReader zipReader = null;
                using (WaitCursor waitCursor = new WaitCursor(Owner))
                {
                    try
                    {
                        // Reads the zip file's stream into an in-memory data set before anything
                        // is written to the database.
                        zipReader = new ZipReader(ofdImport.FileName);
                        BinaryFileSerializer binarySerializer = new BinaryFileSerializer(m_DbHelper, zipReader.GetStream());
                        DbBinaryData importData = binarySerializer.ReadToMemory();
                        // With CurrentSource 1 only bearings whose SOURCE is 1 are imported; a
                        // file with none of them raises an exception that is caught below and
                        // shown to the user.
                        if (m_DbHelper.CurrentSource == 1)
                        {
                            List<BearingRecordV1> importBearings = new List<BearingRecordV1>();
                            BearingRecordV1[] bearingList = importData.Bearings;
                            for (int i = 0; i < bearingList.Length; i++)
                            {
                                if (bearingList[i].SOURCE == 1)
                                    importBearings.Add(bearingList[i]);
                            }
                            importData.Bearings = importBearings.ToArray();
                            if (!(importData.Bearings.Length > 0))
                                throw new Exception(ResourceLoaderStr.GetString("FileNotContainsUserBearings"));
                        }
                        DbImportData dbImportData = new DbImportData(m_DbHelper);
                        dbImportData.Import(importData, Owner, true);
                        // The format gets the inserted and updated counts from the import plus a
                        // literal 0 as its third argument.
                        string message = String.Format(ResourceLoaderStr.GetString("FileImportStatistic"),
                            dbImportData.Statistics.Inserted, dbImportData.Statistics.Updated, 0);
                        MessageBox.Show(Owner, message, Owner.Text);
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler(ex);
                    }
                }
                // Disposed after the wait cursor scope ends; it stays null when opening the file
                // failed, so nothing is disposed then.
                if (zipReader != null) zipReader.Dispose();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes all manufacturers and all types (GetRBTypes with null), plus the rows currently
        /// held in the bound table, which are those loaded by the last RefreshData.
        /// </summary>
        public void FileExport()
        {
            sfdExport.Filter = "*.zip|*.zip";
            if (sfdExport.ShowDialog(Owner) != DialogResult.OK)
                return;
            ZipWriter zipWriter = null;
            using (WaitCursor waitCursor = new WaitCursor(Owner))
            {
                try
                {
                    zipWriter = new ZipWriter(sfdExport.FileName);
                    BinaryFileSerializer binarySerializer = new BinaryFileSerializer(m_DbHelper,zipWriter.GetStream());
                    binarySerializer.WriteFromDb(m_DbHelper.GetRBManufacturers(), m_DbHelper.GetRBTypes(null), m_BearingDataTable);
                }
                catch (Exception ex)
                {
                    ExceptionHandler(ex);
                }
            }
            if (zipWriter != null) zipWriter.Dispose();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Creates a text column and registers it in the grid; the return value is not used by the
        /// constructor.
        /// </summary>
        private DataGridViewColumn AddTextBoxColumn(string resourceName, string fieldName, int width)
        {
            DataGridViewColumn column = new DataGridViewTextBoxColumn();
            AddColumn(column, resourceName, fieldName, width);
            return column;
        }

        /// <summary>
        /// The column's Name and DataPropertyName are both the table field name, so lookups by name
        /// such as "SOURCE" find it; Tag keeps the resource name used for header and hint lookups.
        /// </summary>
        private void AddColumn(DataGridViewColumn column, string resourceName, string fieldName, int width)
        {
            column.Name = fieldName;
            column.HeaderText = ResourceLoaderStr.GetString(resourceName);
            column.DataPropertyName = fieldName;
            column.Width = width;
            column.Tag = resourceName;
            dataGridView.Columns.Add(column);
        }


        /// <summary>
        /// Shows the number of rows loaded into the table next to the total count from the
        /// database, for example 12 of 340 after a filtered refresh.
        /// </summary>
        private void UpdateCounterStatistic()
        {
            tsslCounterStatistic.Text = String.Format(ResourceLoaderStr.GetString("BearingCounterStatistic"),
                m_BearingDataTable.Rows.Count, m_DbHelper.GetRollingBearingCount(null));
        }

        /// <summary>
        /// Returns null when there is no current row or the current row is not backed by a
        /// DataRowView.
        /// </summary>
        private DataRow GetCurrentRow()
        {
            if (dataGridView.CurrentRow == null) return null;
            DataRowView dataRowView = dataGridView.CurrentRow.DataBoundItem as DataRowView;
            if (dataRowView != null)
                return dataRowView.Row;
            return null;
        }
        /// <summary>
        /// Finds the grid row bound to the given DataRow by a linear scan and makes its first cell
        /// current; nothing happens if the row is not shown.
        /// </summary>
        private void SetCurrentRow(DataRow dataRow)
        {
            foreach (DataGridViewRow gridRow in dataGridView.Rows)
            {
                DataRowView dataRowView = gridRow.DataBoundItem as DataRowView;
                if (dataRowView == null)
                    continue;
                if (dataRowView.Row == dataRow)
                {
                    dataGridView.CurrentCell = gridRow.Cells[0];
                    break;
                }
            }
        }
        #endregion

        #region Event Handling Methods
        /// <summary>
        /// Replaces the numeric SOURCE value with text: 0 becomes the catalog label and any other
        /// int the user label. The column exists only when CurrentSource is 1, so the handler
        /// returns at once for other sources.
        /// </summary>
        private void dataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            DataGridViewColumn sourceColumn = dataGridView.Columns["SOURCE"];
            if (sourceColumn == null) return;
            if (e.ColumnIndex != sourceColumn.Index) return;
            if (!(e.Value is int)) return;
            if ((int)e.Value == 0)
                e.Value = ResourceLoaderStr.GetString("FieldTypeIsUser_ValueCatalog");
            else
                e.Value = ResourceLoaderStr.GetString("FieldTypeIsUser_ValueUser");
            // Setting FormattingApplied stops the grid from formatting the value further.
            e.FormattingApplied = true;
        }

        private void dataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A negative row index means the header was double-clicked, which does nothing.
            if (e.RowIndex < 0) return;

            if (SelectedDoubleClick != null)
            {
                SelectedDoubleClick(this, new EventArgs());
            }
            else
            {
                if (GetRecordChangesEnabled())
                    RecordEdit();
            }
        }

        private void dataGridView_CurrentCellChanged(object sender, EventArgs e)
        {
            if (this.SelectedChanged != null)
                this.SelectedChanged(this, new EventArgs());
        }

        /// <summary>
        /// The hint text comes from the column Tag set in AddColumn with "_Hint" appended; columns
        /// without a string Tag clear the hint.
        /// </summary>
        private void dataGridView_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            string fieldTag = null;
            if (e.ColumnIndex >= 0 && e.ColumnIndex < dataGridView.ColumnCount)
                fieldTag = dataGridView.Columns[e.ColumnIndex].Tag as string;
            if (fieldTag != null)
                tsslDataGridViewHint.Text = ResourceLoaderStr.GetString(fieldTag + "_Hint");
            else
                tsslDataGridViewHint.Text = null;
        }

        private void dataGridView_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            tsslDataGridViewHint.Text = null;
        }

        /// <summary>
        /// Right-clicking a column header shows no menu. A right click on a data cell first makes
        /// that cell current, so the edit check below tests the clicked row; a click on empty grid
        /// area shows the menu with only Add enabled.
        /// </summary>
        private void dataGridView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right) return;
            DataGridView.HitTestInfo hitTestInfo = dataGridView.HitTest(e.X, e.Y);

            if (hitTestInfo.ColumnIndex >= 0 && hitTestInfo.RowIndex < 0) return;
            DataGridViewCell cell = null;
            if (hitTestInfo.ColumnIndex >= 0 && hitTestInfo.RowIndex >= 0)
                cell = dataGridView[hitTestInfo.ColumnIndex, hitTestInfo.RowIndex];
            if (cell != null)
                dataGridView.CurrentCell = cell;

            bool enabled = cell != null && GetRecordChangesEnabled();
            tsmiEdit.Enabled = enabled;
            tsmiDelete.Enabled = enabled;
            cmnuGrid.Show(dataGridView, e.X, e.Y);
        }

        /// <summary>
        /// The menu items only raise the matching events; a listener has to call RecordAdd,
        /// RecordEdit or RecordDelete.
        /// </summary>
        private void tsmiAdd_Click(object sender, EventArgs e)
        {
            if (this.OnRecordAdd != null) this.OnRecordAdd(this, new EventArgs());
        }

        private void tsmiEdit_Click(object sender, EventArgs e)
        {
            if (this.OnRecordEdit != null) this.OnRecordEdit(this, new EventArgs());
        }

        private void tsmiDelete_Click(object sender, EventArgs e)
        {
            if (this.OnRecordDelete != null) this.OnRecordDelete(this, new EventArgs());
        }

        /// <summary>
        /// RBException goes to the events sink when one is set. Everything else is shown in a
        /// warning box captioned with the active form's text, or the owner's when no form is
        /// active.
        /// </summary>
        private void ExceptionHandler(Exception exception)
        {
            // RBException is used only by RefreshData, so errors from the other methods always
            // reach the message box.
            if (exception is RBException && m_Events != null)
                m_Events.OnUnhandledException(exception);
            else
                MessageBoxHelper.Show(Owner, Form.ActiveForm != null ? Form.ActiveForm.Text : Owner.Text, exception, MessageBoxIcon.Warning);
        }
        #endregion
    }
}
