// Stand-in for the ActiveX wrappers of the signal and spectrum view (AxASTD_SVO), which is not
// here: only the members the callers use.
namespace AxASTD_SVO
{
	/// <summary>
	/// Handler for activeSignalChanged. sender is the host control.
	/// </summary>
	public delegate void _IAstd_SignalViewObjectEvents_activeSignalChangedEventHandler(object sender, _IAstd_SignalViewObjectEvents_activeSignalChangedEvent e);
}
