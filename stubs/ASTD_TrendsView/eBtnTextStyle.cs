// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
namespace ASTD_TrendsView
{
	/// <summary>
	/// Where toolbar buttons show their text. The native values are not known here; these are
	/// distinct.
	/// </summary>
	public enum eBtnTextStyle
	{
		TEXT_STYLE_NONE = 0,
		TEXT_STYLE_RIGHT = 1,
		TEXT_STYLE_BOTTOM = 2,
	}
}
