// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
namespace ASTD_TrendsView
{
	/// <summary>
	/// Settings of the argument zone. Colours are Win32 COLORREF values.
	/// </summary>
	public interface IArgZoneProp
	{
		void showArgZone(bool fShow);
		void setArgFont(string bstrName, int nHeight, byte bStyle, int nColor);
		void setArgBkColor(int nColor);
		void setArgBkTransparent(bool fTransparent);
		void setDateFormat(string bstrFormat);
		void setTimeFormat(string bstrFormat);
		void showMSec(bool fShow);
	}
}
