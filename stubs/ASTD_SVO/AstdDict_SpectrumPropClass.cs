// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	public class AstdDict_SpectrumPropClass : AstdDict_SignalPropClass, IAstdDict_SpectrumProp
	{
		private readonly OLEIntEnumClass m_WindowType = new OLEIntEnumClass();
		private readonly OLEIntEnumClass m_ValueType = new OLEIntEnumClass();

		public float LowFrequency { get; set; }
		public float HighFrequency { get; set; }
		public int Lines { get; set; }

		public IOLEIntEnum WindowType
		{
			get { return m_WindowType; }
		}

		public IOLEIntEnum ValueType
		{
			get { return m_ValueType; }
		}
	}
}
