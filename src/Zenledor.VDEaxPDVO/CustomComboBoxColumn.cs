/*
 * Makes a DataGrid text column edit its cells through a ComboBox laid over the cell in place of
 * the column's text box. Edit fills the combo by raising GetCBBItems, places it over the cell and
 * keeps the row and CurrencyManager in fields for later. A user change to the selection or text
 * sets m_IsEditing. Leaving the combo, or Commit, turns the selected item or typed text into an
 * ItemForCombobox and stores it, which raises DataChanged. m_IsBlockEditing stops the combo events
 * that Edit's own assignments raise from counting as user edits.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Zenledor.VDEaxPDVO
{
	/// <summary>
	/// Цей клас має зв'зок з ItemForCombobox.
	/// </summary>
	public class CustomComboBoxColumn : DataGridTextBoxColumn
	{
		/// <summary>
		/// Items is the combo's own item collection, so handlers fill it directly for the row being
		/// edited.
		/// </summary>
		public class GetCBBItemsEventArgs : EventArgs
		{
			public readonly ComboBox.ObjectCollection Items;
			public readonly int RowNum;
			public readonly string ColumnName;
			
			public GetCBBItemsEventArgs(ComboBox.ObjectCollection items, int rownum, string columnName)
			{
				Items = items;
				ColumnName = columnName;
				RowNum = rownum;
			}
		}

		#region DataChanged event
		/// <summary>
		/// Carries the item just stored in the row, together with the combo's item list.
		/// </summary>
		public class DataChangedEventArgs : EventArgs
		{
			public readonly ComboBox.ObjectCollection Items;
			public readonly ItemForCombobox CItem;
			public readonly int RowNum;
			public readonly string ColumnName;
			
			public DataChangedEventArgs(ComboBox.ObjectCollection items, ItemForCombobox citem, int rownum, string columnName)
			{
				Items = items;
				CItem = citem;
				ColumnName = columnName;
				RowNum = rownum;
			}
		}
		public delegate void DataChangedEventHandler(object sender, DataChangedEventArgs args);
		#endregion

		#region GetCBBItems event
		public delegate void GetCBBItemsEventHandler(object sender, GetCBBItemsEventArgs args);
		#endregion
		
		#region member vars
		/// <summary>
		/// Row and source are captured by Edit and used later by LeaveComboBox and Commit.
		/// </summary>
		private int m_RowNum;
		private CurrencyManager m_Source;
		private bool m_IsEditing;
		/// <summary>
		/// True only while Edit runs, so TextChanged and SelectionChangeCommitted raised by Edit's
		/// own assignments are ignored.
		/// </summary>
		private bool m_IsBlockEditing;
		private ComboBox ColumnComboBox;
		#endregion
		
		public CustomComboBoxColumn(ComboBoxStyle dropDownStyle): base()
		{
			Initialize(dropDownStyle);
		}

		
		/// <summary>
		/// Location and Size here are placeholders; Edit replaces them with the cell bounds.
		/// </summary>
		private void Initialize(ComboBoxStyle dropDownStyle)
		{
			ColumnComboBox = new ComboBox();
			ColumnComboBox.DropDownStyle = dropDownStyle;
			ColumnComboBox.FormattingEnabled = true;
			ColumnComboBox.Location = new System.Drawing.Point(284, 48);
			ColumnComboBox.Name = "ColumnCombobox";
			ColumnComboBox.Size = new System.Drawing.Size(121, 21);
			ColumnComboBox.TabIndex = 23;
			ColumnComboBox.FlatStyle = FlatStyle.Flat;
			ColumnComboBox.SelectionChangeCommitted += new EventHandler(ComboStartEditing);
			ColumnComboBox.TextChanged += new EventHandler(ComboStartEditing);
			ColumnComboBox.Leave += new EventHandler(LeaveComboBox);
			ColumnComboBox.SelectedValueChanged += new EventHandler(LeaveComboBox);
		}
		
		/// <summary>
		/// base.Edit runs first so TextBox holds the cell text. Items are requested before the
		/// lookup so FindStringExact searches the filled list. Edit does not clear Items, so
		/// handlers receive whatever the previous edit left. When the text has no exact match,
		/// SelectedIndex becomes -1 and Text keeps the raw string.
		/// </summary>
		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
		{
			if (m_IsBlockEditing) return;
			m_IsBlockEditing = true;
			base.Edit(source, rowNum, bounds, readOnly, instantText, cellIsVisible);
			GetCBBItemsEventArgs e = new GetCBBItemsEventArgs(ColumnComboBox.Items, rowNum, MappingName);
			OnGetCBBItems(e);
			m_RowNum = rowNum;
			m_Source = source;
			ColumnComboBox.Parent = TextBox.Parent;
			ColumnComboBox.Location = new Point(bounds.X, bounds.Y);
			ColumnComboBox.Size = new Size (bounds.Width, bounds.Height);
			ColumnComboBox.SelectedIndex = ColumnComboBox.FindStringExact(TextBox.Text);
			ColumnComboBox.Text = TextBox.Text;
			TextBox.Visible = false;
			ColumnComboBox.Visible = true;
			ColumnComboBox.BringToFront();
			ColumnComboBox.Focus();
			m_IsBlockEditing = false;
		}
		
		
		/// <summary>
		/// ColumnStartedEditing marks the cell dirty, so the grid calls Commit afterwards.
		/// </summary>
		private void ComboStartEditing(object sender, EventArgs e)
		{
			if (m_IsBlockEditing) return;
			m_IsEditing = true;
			base.ColumnStartedEditing((Control)sender);
		}
		
		/// <summary>
		/// A selected item is stored as is. Otherwise the typed text is matched with
		/// FindStringExact, which ignores case, so typing "pump" reuses an item shown as "Pump".
		/// Unmatched text becomes a new item with a new Guid and is appended to the list. The combo
		/// is hidden even when nothing was edited.
		/// </summary>
		private void LeaveComboBox(object sender, EventArgs e)
		{
			if (this.m_IsEditing)
			{
				if (ColumnComboBox.SelectedItem != null)
				{
					System.Diagnostics.Debug.Assert(ColumnComboBox.SelectedItem is ItemForCombobox, "Items in combobox should be of type ItemForCombobox");
					SetColumnValueAtRow(m_Source, m_RowNum, ColumnComboBox.SelectedItem);
				}
				else //if user has input his own phrase
				{
					int index;
					if ((index = ColumnComboBox.FindStringExact(ColumnComboBox.Text)) == -1) {
						//new phrase
						ItemForCombobox item = new ItemForCombobox(ColumnComboBox.Text);
						SetColumnValueAtRow(m_Source, m_RowNum, item);
						ColumnComboBox.Items.Add(item);
					} else {
						SetColumnValueAtRow(m_Source, m_RowNum, ColumnComboBox.Items[index]);
					}
				}
				m_IsEditing = false;
				// Repaints the cell so it shows the new value.
				this.Invalidate();
			}
			ColumnComboBox.Hide();
		}
		
		#region commitChanges
		
		//
		// Edit, SetColumnValueAtRow, GetColumnValueAtRow and Commit are
		// overridden to plug in the combo box editing support.
		//
		
		//
		// Stores the value and raises the DataChanged event.
		//
		protected override void SetColumnValueAtRow(CurrencyManager source, int rowNum, object value)
		{
			object obj = value;
			base.SetColumnValueAtRow(source, rowNum, obj);
			// The value must be an ItemForCombobox or null; any other type throws
			// InvalidCastException here, after the base class has already stored it.
			DataChangedEventArgs e = new DataChangedEventArgs(ColumnComboBox.Items, (ItemForCombobox)obj, rowNum, this.MappingName);
			OnDataChanged(e);
		}
		
		//
		// Returns the value stored by the base class.
		//
		protected override object GetColumnValueAtRow(CurrencyManager source, int rowNum)
		{
			return base.GetColumnValueAtRow(source, rowNum);
		}
		
		//
		// Stores the current selection of the ComboBox, or the typed text
		// as a new item.
		//
		protected override bool Commit(CurrencyManager dataSource, int rowNum)
		{
			// Resolves the value the same way LeaveComboBox does. m_IsEditing is cleared first so
			// a later Leave does not write again. Commit always returns true, so the grid never
			// sees a failed commit.
			if (m_IsEditing)
			{
				m_IsEditing = false;
				if (ColumnComboBox.SelectedItem != null)
				{
					System.Diagnostics.Debug.Assert(ColumnComboBox.SelectedItem is ItemForCombobox, "Items in combobox should be of type ItemForCombobox"); 
					SetColumnValueAtRow(dataSource, rowNum, ColumnComboBox.SelectedItem);
				}
				else //if user has input his own phrase
				{
					int index;
					if ((index = ColumnComboBox.FindStringExact(ColumnComboBox.Text)) == -1) {
						//new phrase
						ItemForCombobox item = new ItemForCombobox(ColumnComboBox.Text);
						SetColumnValueAtRow(dataSource, m_RowNum, item);
						ColumnComboBox.Items.Add(item);
					} else {
						SetColumnValueAtRow(m_Source, m_RowNum, ColumnComboBox.Items[index]);
					}
				}
			}
			return true;
		}
		#endregion
		
		#region events
		public event GetCBBItemsEventHandler GetCBBItems;
		protected virtual void OnGetCBBItems(GetCBBItemsEventArgs e)
		{
			if (GetCBBItems != null) {
				GetCBBItems(this, e);
			}
		}
		
		public event DataChangedEventHandler DataChanged;
		
		protected virtual void OnDataChanged(DataChangedEventArgs e)
		{
			if (DataChanged != null) {
				DataChanged(this, e);
			}
		}
		#endregion
	}
}
