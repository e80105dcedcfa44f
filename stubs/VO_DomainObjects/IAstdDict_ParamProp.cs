// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
namespace VO_DomainObjects
{
	/// <summary>
	/// Properties of a parameter: its description and unit.
	/// </summary>
	public interface IAstdDict_ParamProp
	{
		IAstdDict_Description Description { get; set; }
		IEN_UNIT_TYPES UnitType { get; set; }
	}
}
