// Stand-in for the Excel primary interop assembly (Microsoft.Office.Interop.Excel), which no package
// registry serves: only the members the callers use. No Excel is behind it.
namespace Microsoft.Office.Interop.Excel
{
	public interface _Application
	{
		bool Visible { get; set; }
		bool DisplayAlerts { get; set; }
		bool AlertBeforeOverwriting { get; set; }
		int UILanguage { get; set; }
		Workbooks Workbooks { get; }
		Sheets Worksheets { get; }
		object get_International(object Index);
		void Quit();
	}
}
