// Stand-in for Crystal Reports for .NET (CrystalDecisions.*), an outside product no package registry
// serves: only the members the callers use. No report engine is behind it.
namespace CrystalDecisions.CrystalReports.Engine
{
	using CrystalDecisions.Shared;

	/// <summary>
	/// One parameter field: its name, the (sub)report it belongs to and the value set on it.
	/// </summary>
	public class ParameterFieldDefinition : IParameterField
	{
		internal ParameterFieldDefinition(string name, string reportName)
		{
			ParameterFieldName = name;
			ReportName = reportName;
		}

		public string ParameterFieldName { get; internal set; }
		public string ReportName { get; internal set; }
		public object CurrentValue { get; internal set; }
	}
}
