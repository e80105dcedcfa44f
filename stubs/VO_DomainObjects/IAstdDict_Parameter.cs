// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
namespace VO_DomainObjects
{
	/// <summary>
	/// A parameter's properties and its value.
	/// </summary>
	public interface IAstdDict_Parameter
	{
		IAstdDict_ParamProp ParamProperties { get; set; }
		float ParamData { get; set; }
	}
}
