// Stand-in for the portable device domain object type library (PDObjects_DomainObjectsLib), whose
// interop assembly is not here: only the members the callers use.
namespace PDObjects_DomainObjectsLib
{
	public class CoAstdDict_BandPropClass : IAstdDict_BandProp
	{
		private readonly OLEIntEnumClass m_BandType = new OLEIntEnumClass();
		private readonly OLEIntEnumClass m_ValueType = new OLEIntEnumClass();
		private readonly OLEIntEnumClass m_UnitType = new OLEIntEnumClass();
		private readonly OLEIntEnumClass m_CentralFreqType = new OLEIntEnumClass();

		public IOLEIntEnum BandType
		{
			get { return m_BandType; }
		}

		public IOLEIntEnum ValueType
		{
			get { return m_ValueType; }
		}

		public IOLEIntEnum UnitType
		{
			get { return m_UnitType; }
		}

		public IOLEIntEnum CentralFreqType
		{
			get { return m_CentralFreqType; }
		}

		public float CentralFreqValue { get; set; }
		public float LowBandRange { get; set; }
		public float HighBandRange { get; set; }
		public int OrderNumber { get; set; }
	}
}
