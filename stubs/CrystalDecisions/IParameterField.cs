// Stand-in for Crystal Reports for .NET (CrystalDecisions.*), an outside product no package registry
// serves: only the members the callers use. No report engine is behind it.
namespace CrystalDecisions.Shared
{
	/// <summary>
	/// A parameter field of a report, known by its name.
	/// </summary>
	public interface IParameterField
	{
		string ParameterFieldName { get; }
	}
}
