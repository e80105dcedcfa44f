// Stand-in for Crystal Reports for .NET (CrystalDecisions.*), an outside product no package registry
// serves: only the members the callers use. No report engine is behind it.
namespace CrystalDecisions.Shared
{
	/// <summary>
	/// The options of an export (named by the callers only as the owner of the toolbox bitmap).
	/// </summary>
	public class ExportOptions
	{
	}
}
