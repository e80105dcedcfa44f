// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	public interface IAstdDict_SpectrumProp : IAstdDict_SignalProp
	{
		float LowFrequency { get; set; }
		float HighFrequency { get; set; }
		int Lines { get; set; }
		IOLEIntEnum WindowType { get; }
		IOLEIntEnum ValueType { get; }
	}
}
