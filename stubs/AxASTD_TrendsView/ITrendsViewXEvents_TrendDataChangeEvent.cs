// Stand-in for the ActiveX wrapper of the trends view (AxASTD_TrendsView), which is not here:
// only the members the callers use.
namespace AxASTD_TrendsView
{
	/// <summary>
	/// Arguments of TrendDataChange: isTrendCh when the active trend changed (curGrName names it),
	/// isTimeArg when the argument vArg changed.
	/// </summary>
	public class ITrendsViewXEvents_TrendDataChangeEvent
	{
		public bool isTrendCh;
		public string curGrName;
		public bool isTimeArg;
		public double vArg;

		public ITrendsViewXEvents_TrendDataChangeEvent(bool isTrendCh, string curGrName, bool isTimeArg, double vArg)
		{
			this.isTrendCh = isTrendCh;
			this.curGrName = curGrName;
			this.isTimeArg = isTimeArg;
			this.vArg = vArg;
		}
	}
}
