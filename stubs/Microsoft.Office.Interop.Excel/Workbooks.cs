// Stand-in for the Excel primary interop assembly (Microsoft.Office.Interop.Excel), which no package
// registry serves: only the members the callers use. No Excel is behind it.
namespace Microsoft.Office.Interop.Excel
{
	public class Workbooks
	{
		internal Workbook Active { get; private set; }

		/// <summary>
		/// A new workbook with one empty worksheet, which becomes the active one.
		/// </summary>
		public Workbook Add([System.Runtime.InteropServices.Optional] object Template)
		{
			Active = new Workbook();
			return Active;
		}

		/// <summary>
		/// Opens a workbook file; with no Excel behind it, nothing is read from the file: the
		/// workbook holds one empty worksheet, and becomes the active one.
		/// </summary>
		public Workbook Open(string Filename)
		{
			Active = new Workbook();
			return Active;
		}
	}
}
