// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
namespace VO_DomainObjects
{
	/// <summary>
	/// Keeps the properties and value set on it; until they are set it holds empty properties.
	/// </summary>
	public class CoAstdDict_ParameterClass : CoAstdDict_Parameter
	{
		public CoAstdDict_ParameterClass()
		{
			ParamProperties = new CoAstdDict_ParamPropClass();
		}

		public IAstdDict_ParamProp ParamProperties { get; set; }
		public float ParamData { get; set; }
	}
}
