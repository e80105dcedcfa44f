// Stand-in for the ActiveX wrapper of the trends view (AxASTD_TrendsView), which is not here:
// only the members the callers use.
namespace AxASTD_TrendsView
{
	/// <summary>
	/// The trends view host the trend views create; it adds nothing to AxTrendsViewX.
	/// </summary>
	public class AxTrendsViewXWrapper : AxTrendsViewX
	{
	}
}
