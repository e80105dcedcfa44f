// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// A synchronisation wave of a tacho: its values at the given resolution.
	/// </summary>
	public interface IAstdDict_SynhroWave_Data
	{
		int TachoNum { get; set; }
		int Resolution { get; set; }
		IOLEIntArray Val { get; }
	}
}
