// Stand-in for Crystal Reports for .NET (CrystalDecisions.*), an outside product no package registry
// serves: only the members the callers use. No report engine is behind it.
namespace CrystalDecisions.CrystalReports.Engine
{
	/// <summary>
	/// The report's layout; with no layout file loaded it holds no sections.
	/// </summary>
	public class ReportDefinition
	{
		private readonly Sections m_Sections = new Sections();

		public Sections Sections
		{
			get { return m_Sections; }
		}
	}
}
