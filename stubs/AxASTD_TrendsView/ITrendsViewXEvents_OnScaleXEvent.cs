// Stand-in for the ActiveX wrapper of the trends view (AxASTD_TrendsView), which is not here:
// only the members the callers use.
namespace AxASTD_TrendsView
{
	/// <summary>
	/// Arguments of OnScaleX: the argument range now shown (OLE automation dates for time).
	/// </summary>
	public class ITrendsViewXEvents_OnScaleXEvent
	{
		public double dBegin;
		public double dEnd;

		public ITrendsViewXEvents_OnScaleXEvent(double dBegin, double dEnd)
		{
			this.dBegin = dBegin;
			this.dEnd = dEnd;
		}
	}
}
