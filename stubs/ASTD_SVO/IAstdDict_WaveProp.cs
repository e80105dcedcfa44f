// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	public interface IAstdDict_WaveProp : IAstdDict_SignalProp
	{
		float LowFrequency { get; set; }
		float HighFrequency { get; set; }
		int Samples { get; set; }
	}
}
