// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
using System;

namespace ASTD_TrendsView
{
	/// <summary>
	/// Font style bits, combined with |; normal is none of them.
	/// </summary>
	[Flags]
	public enum eFontStyle
	{
		TEXT_STYLE_NORMAL = 0,
		TEXT_STYLE_BOLD = 1,
		TEXT_STYLE_ITALIC = 2,
		TEXT_STYLE_UNDERLINE = 4,
		TEXT_STYLE_STRIKE_OUT = 8,
	}
}
