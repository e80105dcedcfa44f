// Stand-in for the portable device domain object type library (PDObjects_DomainObjectsLib), whose
// interop assembly is not here: only the members the callers use.
namespace PDObjects_DomainObjectsLib
{
	public class CoAstdDict_ParamPropClass : IAstdDict_ParamProp
	{
		private readonly CoAstdDict_DescriptionClass m_Description = new CoAstdDict_DescriptionClass();
		private readonly OLEIntEnumClass m_UnitType = new OLEIntEnumClass();

		public object Description
		{
			get { return m_Description; }
		}

		public IOLEIntEnum UnitType
		{
			get { return m_UnitType; }
		}
	}
}
