// Stand-in for the portable device domain object type library (PDObjects_DomainObjectsLib), whose
// interop assembly is not here: only the members the callers use.
namespace PDObjects_DomainObjectsLib
{
	public class CoAstdDict_RegionPropClass : IAstdDict_RegionProp
	{
		public float HighAlarmLevel { get; set; }
		public float HighWarningLevel { get; set; }
	}
}
