// Stand-in for the ActiveX wrapper of the trends view (AxASTD_TrendsView), which is not here:
// only the members the callers use.
namespace AxASTD_TrendsView
{
	/// <summary>
	/// Handler for OnScaleX. sender is the host control.
	/// </summary>
	public delegate void ITrendsViewXEvents_OnScaleXEventHandler(object sender, ITrendsViewXEvents_OnScaleXEvent e);
}
