// Stand-in for Crystal Reports for .NET (CrystalDecisions.*), an outside product no package registry
// serves: only the members the callers use. No report engine is behind it.
namespace CrystalDecisions.CrystalReports.Engine
{
	/// <summary>
	/// A section of a layout.
	/// </summary>
	public class Section
	{
	}
}
