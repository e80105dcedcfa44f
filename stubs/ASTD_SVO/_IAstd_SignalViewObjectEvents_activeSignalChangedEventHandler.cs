// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// Raised when another signal becomes the active one.
	/// </summary>
	public delegate void _IAstd_SignalViewObjectEvents_activeSignalChangedEventHandler(ISvo_Signal pSignal);
}
