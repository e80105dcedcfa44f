// Stand-in for Crystal Reports for .NET (CrystalDecisions.*), an outside product no package registry
// serves: only the members the callers use. No report engine is behind it.
namespace CrystalDecisions.Shared
{
	/// <summary>
	/// The context of a page request to the formatting engine.
	/// </summary>
	public class ReportPageRequestContext : RequestContext
	{
	}
}
