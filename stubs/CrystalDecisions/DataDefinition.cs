// Stand-in for Crystal Reports for .NET (CrystalDecisions.*), an outside product no package registry
// serves: only the members the callers use. No report engine is behind it.
namespace CrystalDecisions.CrystalReports.Engine
{
	/// <summary>
	/// The report's data definition: its parameter fields.
	/// </summary>
	public class DataDefinition
	{
		private readonly ParameterFieldDefinitions m_ParameterFields = new ParameterFieldDefinitions();

		internal DataDefinition()
		{
		}

		public ParameterFieldDefinitions ParameterFields
		{
			get { return m_ParameterFields; }
		}
	}
}
