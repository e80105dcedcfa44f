// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	public class AstdDict_WavePropClass : AstdDict_SignalPropClass, IAstdDict_WaveProp
	{
		public float LowFrequency { get; set; }
		public float HighFrequency { get; set; }
		public int Samples { get; set; }
	}
}
