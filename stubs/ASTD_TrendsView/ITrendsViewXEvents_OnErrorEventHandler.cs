// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
namespace ASTD_TrendsView
{
	/// <summary>
	/// Raised when the view reports a warning or an error.
	/// </summary>
	public delegate void ITrendsViewXEvents_OnErrorEventHandler(TRENDVIEW_ERROR_TYPES type, string bstOperation, int hrCode, string bstMessage);
}
