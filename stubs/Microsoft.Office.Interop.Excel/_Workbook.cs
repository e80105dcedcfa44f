// Stand-in for the Excel primary interop assembly (Microsoft.Office.Interop.Excel), which no package
// registry serves: only the members the callers use. No Excel is behind it.
namespace Microsoft.Office.Interop.Excel
{
	/// <summary>
	/// A workbook; nothing is written anywhere when it is closed.
	/// </summary>
	public class _Workbook
	{
		private readonly Sheets m_Worksheets = new Sheets();

		public _Workbook()
		{
			m_Worksheets.Add(null, null, 1, XlSheetType.xlWorksheet);
		}

		internal Sheets Worksheets
		{
			get { return m_Worksheets; }
		}

		public Sheets Sheets
		{
			get { return m_Worksheets; }
		}

		public bool Saved { get; set; }

		/// <summary>
		/// Nothing is written: there is no Excel to write the file.
		/// </summary>
		public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword,
			object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution,
			object AddToMru, object TextCodepage, object TextVisualLayout, object Local)
		{
		}

		public void Close(object SaveChanges, object Filename, object RouteWorkbook)
		{
		}
	}
}
