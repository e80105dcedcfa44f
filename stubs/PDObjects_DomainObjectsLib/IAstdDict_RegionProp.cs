// Stand-in for the portable device domain object type library (PDObjects_DomainObjectsLib), whose
// interop assembly is not here: only the members the callers use.
namespace PDObjects_DomainObjectsLib
{
	/// <summary>
	/// Levels of a band or parameter.
	/// </summary>
	public interface IAstdDict_RegionProp
	{
		float HighAlarmLevel { get; set; }
		float HighWarningLevel { get; set; }
	}
}
