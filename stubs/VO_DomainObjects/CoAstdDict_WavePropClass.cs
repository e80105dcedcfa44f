// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
namespace VO_DomainObjects
{
	public class CoAstdDict_WavePropClass : CoAstdDict_WaveProp
	{
		private readonly CoEN_UNIT_TYPESClass m_UnitType = new CoEN_UNIT_TYPESClass();

		public IEN_UNIT_TYPES UnitType
		{
			get { return m_UnitType; }
		}

		public int Samples { get; set; }
		public float LowFrequency { get; set; }
		public float HighFrequency { get; set; }
	}
}
