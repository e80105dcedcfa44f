// Stand-in for the Excel primary interop assembly (Microsoft.Office.Interop.Excel), which no package
// registry serves: only the members the callers use. No Excel is behind it.
namespace Microsoft.Office.Interop.Excel
{
	public class Workbooks
	{
		internal _Workbook Active { get; private set; }

		/// <summary>
		/// A new workbook with one empty worksheet, which becomes the active one.
		/// </summary>
		public _Workbook Add(object Template)
		{
			Active = new _Workbook();
			return Active;
		}
	}
}
