// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	public interface IAstdDict_EnvelopeProp : IAstdDict_WaveProp
	{
		/// <summary>
		/// Appends one filter pass band.
		/// </summary>
		void AddFilter(float rLowFrequency, float rHighFrequency);
	}
}
