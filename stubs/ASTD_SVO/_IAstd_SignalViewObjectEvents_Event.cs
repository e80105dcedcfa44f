// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// The view's events as the type library's event interface offers them.
	/// </summary>
	public interface _IAstd_SignalViewObjectEvents_Event
	{
		event _IAstd_SignalViewObjectEvents_activeSignalChangedEventHandler activeSignalChanged;
	}
}
