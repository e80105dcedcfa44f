// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
namespace ASTD_TrendsView
{
	/// <summary>
	/// Raised when the trends or the argument shown change: isTrendCh when the active trend
	/// changed (curGrName names it), isTimeArg when the argument vArg changed.
	/// </summary>
	public delegate void ITrendsViewXEvents_TrendDataChangeEventHandler(bool isTrendCh, string curGrName, bool isTimeArg, double vArg);
}
