// Stand-in for the portable device domain object type library (PDObjects_DomainObjectsLib), whose
// interop assembly is not here: only the members the callers use.
namespace PDObjects_DomainObjectsLib
{
	public class CoAstdDict_TransducerPropClass : IAstdDict_TransducerProp
	{
		private readonly OLEIntEnumClass m_UnitType = new OLEIntEnumClass();

		public float Sensivity { get; set; }
		public float Displacement { get; set; }

		public IOLEIntEnum UnitType
		{
			get { return m_UnitType; }
		}
	}
}
