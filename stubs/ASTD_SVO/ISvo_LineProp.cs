// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// Line settings of the view. ActiveSignalColor is a Win32 COLORREF (0x00BBGGRR).
	/// </summary>
	public interface ISvo_LineProp
	{
		uint ActiveSignalColor { get; }
	}
}
