// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
namespace VO_DomainObjects
{
	/// <summary>
	/// Keeps the description and unit set on it; until they are set it holds empty ones.
	/// </summary>
	public class CoAstdDict_ParamPropClass : CoAstdDict_ParamProp
	{
		public CoAstdDict_ParamPropClass()
		{
			Description = new CoAstdDict_DescriptionClass();
			UnitType = new CoEN_UNIT_TYPESClass();
		}

		public IAstdDict_Description Description { get; set; }
		public IEN_UNIT_TYPES UnitType { get; set; }
	}
}
