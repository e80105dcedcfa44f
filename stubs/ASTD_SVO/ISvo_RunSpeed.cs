// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// The run speed of one tacho (by its ident) while a signal was measured.
	/// </summary>
	public interface ISvo_RunSpeed
	{
		int Ident { get; set; }
		float RunSpeed { get; set; }
	}
}
