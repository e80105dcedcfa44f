// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
namespace ASTD_TrendsView
{
	/// <summary>
	/// Kinds of message the view reports through OnError. The native values are not known here;
	/// these are distinct.
	/// </summary>
	public enum TRENDVIEW_ERROR_TYPES
	{
		en_TRENDVIEW_Error_Message = 0,
		en_TRENDVIEW_Warning_Message = 1,
	}
}
