// Stand-in for the Excel primary interop assembly (Microsoft.Office.Interop.Excel), which no package
// registry serves: only the members the callers use. No Excel is behind it.
namespace Microsoft.Office.Interop.Excel
{
	public class Font
	{
		public object Bold { get; set; }
		public object Italic { get; set; }
		public object Color { get; set; }
	}
}
