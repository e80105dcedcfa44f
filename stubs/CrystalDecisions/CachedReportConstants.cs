// Stand-in for Crystal Reports for .NET (CrystalDecisions.*), an outside product no package registry
// serves: only the members the callers use. No report engine is behind it.
namespace CrystalDecisions.ReportSource
{
	using System;

	/// <summary>
	/// Constants of the report cache.
	/// </summary>
	public class CachedReportConstants
	{
		public static readonly TimeSpan DEFAULT_TIMEOUT = new TimeSpan(0, 6, 0);
	}
}
