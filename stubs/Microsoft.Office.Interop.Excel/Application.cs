// Stand-in for the Excel primary interop assembly (Microsoft.Office.Interop.Excel), which no package
// registry serves: only the members the callers use. No Excel is behind it.
namespace Microsoft.Office.Interop.Excel
{
	using System.Runtime.InteropServices;

	/// <summary>
	/// The application as the interop assembly declares it, so that new Application() makes an
	/// ApplicationClass.
	/// </summary>
	[ComImport]
	[Guid("000208D5-0000-0000-C000-000000000046")]
	[CoClass(typeof(ApplicationClass))]
	public interface Application : _Application
	{
	}
}
