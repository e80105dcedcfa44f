// Stand-in for the Excel primary interop assembly (Microsoft.Office.Interop.Excel), which no package
// registry serves: only the members the callers use. No Excel is behind it.
namespace Microsoft.Office.Interop.Excel
{
	public enum XlBorderWeight
	{
		xlMedium = -4138,
		xlThin = 2
	}
}
