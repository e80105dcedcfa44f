/*
 * Edits a DataGridViewGridCell whose value holds an array of values by showing them in an inner
 * single-column DataGridView, one per row. PrepareEditingControlForEdit reads the owning cell's
 * ExtGridValue, rebuilds the column as a combo box or text box, splits the control height among
 * the rows, loads them through FillGridValues and picks the start row from the mouse entry point.
 * Inner grid events reach the hosting grid only when it is an REDataGridView: value changes, key
 * presses and current-row changes. OwningCell must be set before preparation, and rows are
 * reloaded from its value after each edit ends and after each key press.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using Zenledor.DomainObjects;

namespace Zenledor.RouteEditor
{
	/// <summary>
	/// Класс для визуализации компонента для редактирования множественного поля Route Editor.
	/// Класс реализует функциональность методов входящего интерфейса IDataGridViewEditingControl
	/// </summary>
	internal class DataGridViewGridCellControl : UserControl, IDataGridViewEditingControl
	{

        private IContainer components;
        private DataGridView dataGridView;
		/// <summary>
		/// Метод вызывается системой подавления. Высвобождает занимаемые компонентом ресурсы.
		/// </summary>
		/// <param name="disposing">булевый параметр: истина - необходимо высвободить занимаемые компонентом ресурсы.</param>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (this.components != null) 
				{
					this.components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// The inner grid has no headers, scroll bars or user row adding, deleting or resizing, and
        /// only one cell can be selected at a time; the six handlers wired here are the only link
        /// between the inner grid and the hosting grid.
        /// </summary>
        private void InitializeComponent()
        {
            this.dataGridView = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToResizeColumns = false;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dataGridView.ColumnHeadersVisible = false;
            this.dataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
            this.dataGridView.Location = new System.Drawing.Point(41, 26);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridView.Size = new System.Drawing.Size(219, 115);
            this.dataGridView.TabIndex = 1;
            this.dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellValueChanged);
            this.dataGridView.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridView_CellBeginEdit);
            this.dataGridView.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridView_CellValidating);
            this.dataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellEndEdit);
            this.dataGridView.CurrentCellChanged += new System.EventHandler(this.dataGridView_CurrentCellChanged);
            this.dataGridView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridView_KeyDown);
            // 
            // DataGridViewGridCellControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView);
            this.Name = "DataGridViewGridCellControl";
            this.Size = new System.Drawing.Size(318, 205);
            this.Resize += new System.EventHandler(this.ComboBoxMultipleCellControl_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);

        }

		/// <summary>
		/// Initializes a new instance of DataGridViewGridCellControl.
		/// </summary>
		public DataGridViewGridCellControl()
		{
            InitializeComponent();
		}

		/// <summary>
		/// Формат навигации по столбцам списочного поля таблицы.
		/// </summary>
		private DataGridViewGridCell.ExtGridValue m_ValuesData = null;

		/// <summary>
		/// Ячейка, которой принадлежит редактор.
		/// </summary>
		public DataGridViewGridCell OwningCell;

		/// <summary>
		/// Позиция курсора мыши при входе в режим редактирования.
		/// </summary>
		public Point EnterMousePosition;

		/// <summary>
		/// Событие изменения размера компонента: обеспечивает корректное визуальное отображение состава компонента.
		/// </summary>
		/// <param name="sender">object отправитель события.</param>
		/// <param name="e">EventArgs параметры события.</param>
		private void ComboBoxMultipleCellControl_Resize(object sender, EventArgs e)
		{
			// The inner grid is placed one pixel above the top edge and made two pixels taller
			// than the client area, so one pixel row at the top and one at the bottom fall outside
			// the control.
			if (null != this.OwningCell)
			{
				Rectangle bounds = this.OwningCell.GetCellContentBounds();
				this.dataGridView.Left = 0;
				this.dataGridView.Top = -1;
				this.dataGridView.Width = this.ClientRectangle.Width;
				this.dataGridView.Height = this.ClientRectangle.Height+2;
			}
		}

		#region интерфейс IDataGridViewEditingControl
		/// <summary>
		/// Метод IDataGridViewEditingControl.ApplyCellStyleToEditingControl
		/// Применяет стиль для редактора ячейки
		/// </summary>
		/// <param name="dataGridViewCellStyle">DataGridViewCellStyle стиль для применения</param>
		public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
		{
		    // The edit mode is copied from the hosting grid so inner cells start editing under the
		    // same rule; the style is wrapped in a new DataGridViewCellStyle, so the inner grid
		    // does not share the passed instance.
		    this.dataGridView.EditMode = this.EditingControlDataGridView.EditMode;
		    this.dataGridView.Font = dataGridViewCellStyle.Font;
		    this.dataGridView.DefaultCellStyle = new DataGridViewCellStyle(dataGridViewCellStyle);
		}

		/// <summary>
		/// Свойство IDataGridViewEditingControl.EditingControlDataGridView
		/// </summary>
		public DataGridView EditingControlDataGridView
		{
			get {return this.m_EditingControlDataGridView;}
			set {this.m_EditingControlDataGridView = value;}
		}
		private DataGridView m_EditingControlDataGridView = null;

		/// <summary>
		/// Свойство IDataGridViewEditingControl.EditingControlFormattedValue
		/// </summary>
		public object EditingControlFormattedValue
		{
		    // Always null, and assignments are ignored: the edited data travels through the owning
		    // cell's ExtGridValue and the sub-cell notifications, not through this property or
		    // GetEditingControlFormattedValue.
		    get {return null;}
		    set {}
		}

		/// <summary>
		/// Свойство IDataGridViewEditingControl.EditingControlRowIndex
		/// </summary>
		public int EditingControlRowIndex
		{
			get {return this.m_EditingControlRowIndex;}
			set {this.m_EditingControlRowIndex = value;}
		}
		private int m_EditingControlRowIndex = 0;

        private object m_EditingValue;

		/// <summary>
		/// Свойство IDataGridViewEditingControl.EditingControlValueChanged
		/// </summary>
		public bool EditingControlValueChanged
		{
			get {return this.m_EditingControlValueChanged;}
			set {this.m_EditingControlValueChanged = value;}
		}
		private bool m_EditingControlValueChanged = false;

		/// <summary>
		/// Метод IDataGridViewEditingControl.EditingControlWantsInputKey
		/// Метод определяет обрабатывает ли элемент управления указанную клавишу. 
		/// </summary>
		/// <param name="keyData"></param>
		/// <param name="dataGridViewWantsInputKey"></param>
		/// <returns></returns>
        public bool EditingControlWantsInputKey
        (
            Keys keyData,
            bool dataGridViewWantsInputKey
        )
        {
            // Masking with KeyCode drops modifiers, so Shift+Up is handled like Up.
            switch(keyData & Keys.KeyCode)
            {
                // At the first row Up, and at the last row Down, the answer is the opposite of
                // dataGridViewWantsInputKey; every other key and row passes it through unchanged.
                // Example: three rows, current row 2, Down with dataGridViewWantsInputKey true
                // returns false.
                case Keys.Up :
                    if (this.dataGridView != null &&
                        this.dataGridView.CurrentCell != null && 
                        this.dataGridView.CurrentCell.RowIndex == 0)
                    {
                        return !dataGridViewWantsInputKey;
                    }
                    return dataGridViewWantsInputKey;
                case Keys.Down :
                    if (this.dataGridView != null &&
                        this.dataGridView.CurrentCell != null && 
                        this.dataGridView.CurrentCell.RowIndex >= this.dataGridView.RowCount - 1)
                    {
                        return !dataGridViewWantsInputKey;
                    }
                    return dataGridViewWantsInputKey;
            }
            return dataGridViewWantsInputKey;
        }

		/// <summary>
		/// Свойство IDataGridViewEditingControl.EditingPanelCursor
		/// </summary>
		public Cursor EditingPanelCursor 
		{
		    get {return base.Cursor;}
		}

		/// <summary>
		/// Метод IDataGridViewEditingControl.GetEditingControlFormattedValue
		/// Метод получения данных ячейки.
		/// </summary>
		/// <param name="context">DataGridViewDataErrorContexts контекст ошибки.</param>
		/// <returns>object данные ячейки.</returns>
		public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return this.EditingControlFormattedValue;
        }

		/// <summary>
		/// Свойство IDataGridViewEditingControl.RepositionEditingControlOnValueChange
		/// </summary>
		public bool RepositionEditingControlOnValueChange
		{
			get {return false;}
		}

		/// <summary>
		/// Метод IDataGridViewEditingControl.PrepareEditingControlForEdit
		/// Метод подготовки компонента к редактированию.
		/// </summary>
		/// <param name="selectAll">bool будет ли использоваться "перевыделение".</param>
		public void PrepareEditingControlForEdit(bool selectAll)
        {
            // Assigns m_ValuesData here and again in FillGridValues; a null OwningCell throws at
            // this line.
            this.m_ValuesData = this.OwningCell.Value as DataGridViewGridCell.ExtGridValue;
            if(this.m_ValuesData != null && this.m_ValuesData.Values != null)
            {
                // The column is rebuilt on every preparation, so the cell type can differ from the
                // previous edit.
                this.dataGridView.Columns.Clear();
                if (m_ValuesData.Type == DataGridViewGridCell.CellsType.ComboBox)
                {
                    DataGridViewComboBoxExtColumn comboboxColumn = 
                        new DataGridViewComboBoxExtColumn();
                    comboboxColumn.DisplayStyleForCurrentCellOnly = true;
                    comboboxColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                    
                    this.dataGridView.Columns.Add(comboboxColumn);
                }
                else
                {
                    DataGridViewTextBoxExtColumn textboxColumn = 
                        new DataGridViewTextBoxExtColumn();
                    textboxColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                    this.dataGridView.Columns.Add(textboxColumn);
                    textboxColumn.Width = this.dataGridView.Width;
                }
                
                // The guard avoids division by zero for an empty array. Example: client height 44
                // and three values give (44 + 1) / 3 = 15 pixels per row, using integer division.
                if (m_ValuesData.Values.Length > 0)
                    this.dataGridView.RowTemplate.Height = (this.ClientRectangle.Height + 1) / m_ValuesData.Values.Length;
                    
                this.FillGridValues();
                if (this.dataGridView.RowCount > 0)
                {
                    // EnterMousePosition is converted with PointToClient, so it is taken as screen
                    // coordinates. Example: a client Y of 31 with 15-pixel rows selects row 31 /
                    // 15 = 2. A negative coordinate selects row 0, while a point below the last
                    // row leaves the current cell unchanged.
                    if (EnterMousePosition.X >= 0 && EnterMousePosition.Y >= 0)
                    {
                        Point point = PointToClient(EnterMousePosition);
                        int rowIndex = point.Y / this.dataGridView.RowTemplate.Height;

                        if (rowIndex >= 0 && rowIndex < this.dataGridView.RowCount)
                        {
                            dataGridView.CurrentCell = dataGridView[0, rowIndex];
                            return;
                        }
                    }
                    else
                        dataGridView.CurrentCell = dataGridView[0, 0];
                }
            }
            else
                FillGridValues();
        }

		/// <summary>
		/// Метод определения номера подредактируемой записи.
		/// </summary>
		/// <returns>индекс подредактируемой записи.</returns>
		public int CurrentRowIndex
		{
			get
			{
				// Returns -1 when the inner grid has no current cell.
				if (this.dataGridView.CurrentCell!=null)
					return this.dataGridView.CurrentCell.RowIndex;
				else
					return -1;
			}
		}
		#endregion интерфейс IDataGridViewEditingControl

        /// <summary>
        /// Проверка валидности выбранных данных.
        /// </summary>
        /// <param name="columnIndex">int номер столбца.</param>
        /// <param name="rowIndex">int номер строки.</param>
        /// <param name="formattedValue">object отображаемое в поле значение.</param>
		/// <returns>bool результат проверки.</returns>
        private bool NotifyCellValidating(int columnIndex, int rowIndex, object formattedValue)
        {
            // Returns true unless the hosting REDataGridView cancels the sub-cell validation. Work
            // is done only while the inner cell is in edit mode and the value differs from
            // m_EditingValue, so the CellValueChanged and CellValidating calls for the same value
            // notify the host only once.
            bool retVal = true;
            DataGridViewCell cell = dataGridView[columnIndex, rowIndex];
            if(cell.IsInEditMode &&
               !object.Equals(m_EditingValue, formattedValue))
            {
                // The baseline is updated before the host is asked, so an identical value is not
                // reported again even after a cancel.
                m_EditingValue = formattedValue;
                // With a hosting grid of any other type nothing is notified and the method returns
                // true.
                REDataGridView reDataGridView = EditingControlDataGridView as REDataGridView;
                if(reDataGridView != null)
                {
                    // The hosting grid's current cell is marked dirty, and the event carries its
                    // column and row plus the inner row index and the new formatted value.
                    EditingControlDataGridView.NotifyCurrentCellDirty(true);
                    DataGridViewSubCellValidatingEventArgs e = 
                        new DataGridViewSubCellValidatingEventArgs(reDataGridView.CurrentCell.ColumnIndex, 
                        reDataGridView.CurrentCell.RowIndex,
                        rowIndex, formattedValue);
                    reDataGridView.NotifySubCellValidating(this, e);
                        
                    if(e.Cancel)
                    {
                        // On cancel the inner cell is marked dirty, the result is the negation of
                        // the inner grid's dirty flag, and the edit is then ended.
                        this.dataGridView.NotifyCurrentCellDirty(true);
                        retVal = !this.dataGridView.IsCurrentCellDirty;
                        this.dataGridView.EndEdit();
                    }
                    else
                        dataGridView_CurrentCellChanged(this, new EventArgs());
                }
            }
            return retVal;
        }

		/// <summary>
		/// Заполнить таблицу значениями.
		/// </summary>
        private void FillGridValues()
        {
            // The owning cell's value is read again, so the rows always mirror its current array;
            // a null value or a null array leaves zero rows.
            this.m_ValuesData = this.OwningCell.Value as DataGridViewGridCell.ExtGridValue;
            if(this.m_ValuesData != null && this.m_ValuesData.Values != null)
            {
                this.dataGridView.RowCount = this.m_ValuesData.Values.Length;
                for(int i = 0; i < this.m_ValuesData.Values.Length; i++)
                {
                    // Each row takes its read-only flag from the matching value.
                    this.dataGridView[0, i].ReadOnly = m_ValuesData.Values[i].ReadOnly;
                    if (m_ValuesData.Type == DataGridViewGridCell.CellsType.ComboBox)
                    {
                        // Expects column 0 to be the combo column built by
                        // PrepareEditingControlForEdit for the same cell type; otherwise the cast
                        // yields null. The items are cleared and refilled once for each row.
                        DataGridViewComboBoxExtColumn comboboxColumn = this.dataGridView.Columns[0] as DataGridViewComboBoxExtColumn;
                        comboboxColumn.Items.Clear();
                        // With a null or empty drop-down list the row is made read-only, since it
                        // has no choices to offer.
                        if (this.m_ValuesData.DropDownList != null && 
                            this.m_ValuesData.DropDownList.Count > 0)
                            comboboxColumn.Items.AddRange(this.m_ValuesData.DropDownList.ToArray());
                        else
                            this.dataGridView[0, i].ReadOnly = true;
                    }                   
                    // The combo items are in place before the cell's value is assigned.
                    this.dataGridView[0, i].Value = this.m_ValuesData.Values[i];                   
                }
            }
            else
                this.dataGridView.RowCount = 0;
        }

		/// <summary>
		/// Делегат события окончания редактирования данных в подтаблице.
		/// </summary>
		private void dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Once an inner edit ends, the rows are reloaded from the owning cell, so the inner
            // grid shows whatever the cell's value now holds.
            FillGridValues();
        }

		/// <summary>
		/// Делегат события начала редактирования данных в подтаблице.
		/// </summary>
		private void dataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Stores the value at edit start as the baseline that NotifyCellValidating compares
            // against.
            m_EditingValue = dataGridView[e.ColumnIndex, e.RowIndex].FormattedValue;
        }

		/// <summary>
		/// Делегат события проверки данных в подтаблице.
		/// </summary>
		private void dataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // The inner edit is cancelled when the host rejects the value.
            e.Cancel = !NotifyCellValidating(e.ColumnIndex, e.RowIndex, e.FormattedValue);
        }

		/// <summary>
		/// Делегат события изменения данных в подтаблице.
		/// </summary>
		private void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Value changes go through the same check as validation, but the result is ignored
            // here.
            NotifyCellValidating(e.ColumnIndex, e.RowIndex, dataGridView[e.ColumnIndex, e.RowIndex].EditedFormattedValue);
        }

		/// <summary>
		/// Делегат события нажатия клавиши в подтаблице.
		/// </summary>
		private void dataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys are forwarded with the inner row index, or -1 when there is no current cell.
            // The rows are then reloaded from the owning cell's value.
            REDataGridView reDataGridView = EditingControlDataGridView as REDataGridView;
            if(reDataGridView != null)
            {
                int rowIndex = -1;
                if(dataGridView.CurrentCell != null)
                    rowIndex = dataGridView.CurrentCell.RowIndex;

                DataGridViewSubCellKeyEventArgs keyEvent = new DataGridViewSubCellKeyEventArgs(e.KeyData, rowIndex);
                reDataGridView.NotifySubCellKeyDown(this, keyEvent);
                FillGridValues();                
            }
        }

		/// <summary>
		/// Делегат события изменения текущей ячейки в подтаблице.
		/// </summary>
		private void dataGridView_CurrentCellChanged(object sender, EventArgs e)
        {
            REDataGridView reDataGridView = EditingControlDataGridView as REDataGridView;
            if(reDataGridView != null)
            {
                int currentRowIndex = -1;
                if(dataGridView.CurrentCell != null)
                    currentRowIndex = dataGridView.CurrentCell.RowIndex;                
                EventArgs e1 = new EventArgs();
                // The host is notified with empty event args; it can read the inner row through
                // CurrentRowIndex.
                reDataGridView.NotifyCurrentSubCellChanged(this, e1);
            }
        }
    }
}
