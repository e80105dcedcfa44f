// Stand-in for the Excel primary interop assembly (Microsoft.Office.Interop.Excel), which no package
// registry serves: only the members the callers use. No Excel is behind it.
namespace Microsoft.Office.Interop.Excel
{
	/// <summary>
	/// A range of cells that keeps what is set on it.
	/// </summary>
	public class Range
	{
		private readonly Borders m_Borders = new Borders();
		private readonly Font m_Font = new Font();
		private readonly Interior m_Interior = new Interior();

		public object Value2 { get; set; }
		public object HorizontalAlignment { get; set; }
		public object VerticalAlignment { get; set; }
		public object NumberFormat { get; set; }
		public object ColumnWidth { get; set; }
		public bool Merged { get; private set; }

		public Borders Borders
		{
			get { return m_Borders; }
		}

		public Font Font
		{
			get { return m_Font; }
		}

		public Interior Interior
		{
			get { return m_Interior; }
		}

		public Range Columns
		{
			get { return this; }
		}

		public Range EntireColumn
		{
			get { return this; }
		}

		public Range EntireRow
		{
			get { return this; }
		}

		public object Insert([System.Runtime.InteropServices.Optional] object Shift, [System.Runtime.InteropServices.Optional] object CopyOrigin)
		{
			return null;
		}

		/// <summary>
		/// The cells keep no values, so nothing is ever found.
		/// </summary>
		public Range Find(object What)
		{
			return null;
		}

		/// <summary>
		/// The cell at the given row and column of the range.
		/// </summary>
		public object this[object RowIndex, object ColumnIndex]
		{
			get { return new Range(); }
		}

		public object BorderAround(object LineStyle, XlBorderWeight Weight, XlColorIndex ColorIndex, [System.Runtime.InteropServices.Optional] object Color)
		{
			return null;
		}

		public void Merge(object Across)
		{
			Merged = true;
		}

		public object AutoFit()
		{
			return null;
		}
	}
}
