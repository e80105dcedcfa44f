// Stand-in for the portable device domain object type library (PDObjects_DomainObjectsLib), whose
// interop assembly is not here: only the members the callers use.
namespace PDObjects_DomainObjectsLib
{
	public class CoAstdDict_WavePropClass : IAstdDict_WaveProp2, IAstdDict_SignalProp
	{
		private readonly CoAstdDict_AveragingClass m_Averaging = new CoAstdDict_AveragingClass();
		private readonly OLEIntEnumClass m_UnitType = new OLEIntEnumClass();

		public object Averaging
		{
			get { return m_Averaging; }
		}

		public IOLEIntEnum UnitType
		{
			get { return m_UnitType; }
		}

		public float LowFrequency { get; set; }
		public float HighFrequency { get; set; }
		public int Samples { get; set; }
	}
}
