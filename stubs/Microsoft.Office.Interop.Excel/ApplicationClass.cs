// Stand-in for the Excel primary interop assembly (Microsoft.Office.Interop.Excel), which no package
// registry serves: only the members the callers use. No Excel is behind it.
namespace Microsoft.Office.Interop.Excel
{
	using System.Globalization;

	/// <summary>
	/// The application coclass. It is a plain object, not a COM one, so Marshal.ReleaseComObject
	/// refuses it, which the callers take as Excel not being installed. It keeps what is set on it;
	/// its separators are those of the current culture.
	/// </summary>
	public class ApplicationClass : Application
	{
		private readonly Workbooks m_Workbooks = new Workbooks();

		public bool Visible { get; set; }
		public bool DisplayAlerts { get; set; }
		public bool AlertBeforeOverwriting { get; set; }
		public int UILanguage { get; set; }

		public Workbooks Workbooks
		{
			get { return m_Workbooks; }
		}

		/// <summary>
		/// The sheets of the active (last added) workbook.
		/// </summary>
		public Sheets Worksheets
		{
			get { return m_Workbooks.Active == null ? null : m_Workbooks.Active.Worksheets; }
		}

		public object get_International(object Index)
		{
			NumberFormatInfo format = CultureInfo.CurrentCulture.NumberFormat;
			switch ((XlApplicationInternational)Index)
			{
				case XlApplicationInternational.xlDecimalSeparator:
					return format.NumberDecimalSeparator;
				case XlApplicationInternational.xlThousandsSeparator:
					return format.NumberGroupSeparator;
				default:
					return null;
			}
		}

		public void Quit()
		{
		}
	}
}
