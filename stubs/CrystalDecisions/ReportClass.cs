// Stand-in for Crystal Reports for .NET (CrystalDecisions.*), an outside product no package registry
// serves: only the members the callers use. No report engine is behind it.
namespace CrystalDecisions.CrystalReports.Engine
{
	/// <summary>
	/// Base of the typed report classes; the layout is named by ResourceName.
	/// </summary>
	public class ReportClass : ReportDocument
	{
		public virtual string ResourceName
		{
			get { return null; }
			set { }
		}
	}
}
