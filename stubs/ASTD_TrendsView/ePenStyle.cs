// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
namespace ASTD_TrendsView
{
	/// <summary>
	/// Line styles; callers pass the GDI pen style codes (PS_SOLID 0, PS_DASH 1, PS_DOT 2, ...)
	/// as numbers.
	/// </summary>
	public enum ePenStyle
	{
		enPSSolid = 0,
	}
}
