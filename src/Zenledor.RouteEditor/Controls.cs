/*
 * Static helpers for WinForms DataGridView controls. One sets a grid's height from its header and
 * row heights. The others each build one kind of column with shared defaults: a fresh cell style,
 * sorting off, the requested width and a minimum width of 20. Each appends the column to the
 * grid's Columns and returns it so the caller can configure it further. Both classes are abstract
 * and hold only static methods, so they are used without an instance.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Zenledor.RouteEditor
{
	#region Ctrl helpers

	internal abstract class CtrlAjust
	{
		/// <summary>
		/// Adjust size to content
		/// </summary>
		/// <param name="grid">Grid</param>
		public static void FitHeightByContent(DataGridView grid)
		{
			// The total starts from the header height, or from 1 when headers are hidden. For
			// example, a 23-pixel header and three 22-pixel rows give 23 + 66 = 89, and the same
			// rows without headers give 67.
			int size = 0;
			if (grid.ColumnHeadersVisible)
				size += grid.ColumnHeadersHeight;
			else
				size += 1;

			// Each entry in Rows is added at its own Height, including the new-row placeholder
			// when the grid shows one. With no rows only the header term remains.
			for (int i = 0; i < grid.RowCount; i++)
				size += grid.Rows[i].Height;
      
			grid.Height = size;
		} // public static void FitHeightByContent(DataGridView grid)
	}

	#endregion Ctrl helpers

	#region DataGridView behavior class

	internal abstract class DataGridViewBehavior
	{
		/// <summary>
		/// Add DataGridViewTextBoxExtColumn to DataGridView
		/// </summary>
		/// <param name="grid">DataGridView</param>
		/// <param name="width">Width</param>
		public static DataGridViewTextBoxExtColumn AddTextBoxColumn(
			DataGridView Grid, 
			int Width)
		{
			DataGridViewTextBoxExtColumn ResColumn = new DataGridViewTextBoxExtColumn();
			ResColumn.DefaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
			ResColumn.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			// A null cell value is formatted as null rather than as the style's default empty
			// string.
			ResColumn.DefaultCellStyle.NullValue = null;
			ResColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			ResColumn.Width = Width;
			ResColumn.MinimumWidth = 20;
			Grid.Columns.Add(ResColumn);

			return ResColumn;
		} // public static DataGridViewTextBoxExtColumn AddTextBoxColumn(DataGridView grid, int width)

		/// <summary>
		/// Add DataGridViewImageExtColumn to DataGridView
		/// </summary>
		/// <param name="grid">DataGridView</param>
		/// <param name="width">Width</param>
		public static DataGridViewImageExtColumn AddImageColumn(
			DataGridView Grid, 
			int Width)
		{
			DataGridViewImageExtColumn ResColumn = new DataGridViewImageExtColumn();
			ResColumn.DefaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
			ResColumn.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			// A 1x1 bitmap is shown for null image values instead of the image column's default
			// placeholder picture. Each call allocates its own bitmap.
			ResColumn.DefaultCellStyle.NullValue = new System.Drawing.Bitmap(1, 1);
			// Image cells are read-only, unlike the text, grid and combo columns built here.
			ResColumn.ReadOnly = true;
			ResColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			ResColumn.Width = Width;
			ResColumn.MinimumWidth = 20;
			Grid.Columns.Add(ResColumn);

			return ResColumn;
		} // public static DataGridViewImageExtColumn AddImageColumn(DataGridView grid, int width)
	
		/// <summary>
		/// Add DataGridViewGridColumn to DataGridView
		/// </summary>
		/// <param name="grid">DataGridView</param>
		/// <param name="width">Width</param>
		public static DataGridViewGridColumn AddGridColumn(
			DataGridView Grid, 
			int Width)
		{
			DataGridViewGridColumn ResColumn = new DataGridViewGridColumn();
			ResColumn.DefaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
			ResColumn.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			ResColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			ResColumn.Width = Width;
			ResColumn.MinimumWidth = 20;
			Grid.Columns.Add(ResColumn);

			return ResColumn;
		} // public static DataGridViewGridColumn AddGridColumn(DataGridView grid, int width)

		public static DataGridViewComboBoxColumn AddComboBoxColumn(
			DataGridView Grid, 
			int Width)
		{
			DataGridViewComboBoxColumn ResColumn = new DataGridViewComboBoxColumn();
			ResColumn.DefaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
			ResColumn.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			// The drop-down button is drawn only in the current cell; the other cells of this
			// column look like plain text.
			ResColumn.DisplayStyleForCurrentCellOnly = true;
			ResColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			ResColumn.Width = Width;
			ResColumn.MinimumWidth = 20;
			Grid.Columns.Add(ResColumn);

			return ResColumn;
		} // public static DataGridViewComboBoxColumn AddComboBoxColumn(DataGridView grid, int width)

	} // internal abstract class DataGridViewBehavior

	#endregion DataGridView behavior class
}
