// Stand-in for Crystal Reports for .NET (CrystalDecisions.*), an outside product no package registry
// serves: only the members the callers use. No report engine is behind it.
namespace CrystalDecisions.CrystalReports.Engine
{
	using CrystalDecisions.Shared;

	/// <summary>
	/// The formatting engine: there is none, so no page is ever formatted.
	/// </summary>
	public class FormatEngine
	{
		public int GetLastPageNumber(ReportPageRequestContext reqContext)
		{
			return 0;
		}
	}
}
