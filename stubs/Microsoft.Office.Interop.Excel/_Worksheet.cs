// Stand-in for the Excel primary interop assembly (Microsoft.Office.Interop.Excel), which no package
// registry serves: only the members the callers use. No Excel is behind it.
namespace Microsoft.Office.Interop.Excel
{
	/// <summary>
	/// A worksheet: its ranges keep what is set on them and nothing is drawn.
	/// </summary>
	public class _Worksheet
	{
		public string Name { get; set; }

		internal Sheets Parent { get; set; }

		public Range Cells
		{
			get { return new Range(); }
		}

		/// <summary>
		/// Takes the sheet out of its workbook.
		/// </summary>
		public void Delete()
		{
			Parent.Remove(this);
		}

		public Range UsedRange
		{
			get { return new Range(); }
		}

		public Range get_Range(object Cell1, object Cell2)
		{
			return new Range();
		}

		public void Activate()
		{
		}
	}
}
