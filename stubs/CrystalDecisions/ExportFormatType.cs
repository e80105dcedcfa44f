// Stand-in for Crystal Reports for .NET (CrystalDecisions.*), an outside product no package registry
// serves: only the members the callers use. No report engine is behind it.
namespace CrystalDecisions.Shared
{
	/// <summary>
	/// The formats a report exports to.
	/// </summary>
	public enum ExportFormatType
	{
		NoFormat = 0,
		RichText = 2,
		WordForWindows = 3,
		Excel = 4,
		PortableDocFormat = 5,
	}
}
