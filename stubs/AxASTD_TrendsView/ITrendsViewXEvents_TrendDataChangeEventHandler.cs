// Stand-in for the ActiveX wrapper of the trends view (AxASTD_TrendsView), which is not here:
// only the members the callers use.
namespace AxASTD_TrendsView
{
	/// <summary>
	/// Handler for TrendDataChange. sender is the host control.
	/// </summary>
	public delegate void ITrendsViewXEvents_TrendDataChangeEventHandler(object sender, ITrendsViewXEvents_TrendDataChangeEvent e);
}
