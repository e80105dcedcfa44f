// Stand-in for the ActiveX wrapper of the trends view (AxASTD_TrendsView), which no part holds:
// only the members the callers use.
namespace AxASTD_TrendsView
{
	/// <summary>
	/// The trends view host the parts create; it adds nothing to AxTrendsViewX.
	/// </summary>
	public class AxTrendsViewXWrapper : AxTrendsViewX
	{
	}
}
