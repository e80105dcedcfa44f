// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
namespace ASTD_TrendsView
{
	/// <summary>
	/// Settings of the trend list. Fonts are given by name, height and style bits (eFontStyle).
	/// </summary>
	public interface ITrendsListProp
	{
		void setTrendFont(string bstrName, int nHeight, byte bStyle);
		void setUnitFont(string bstrName, int nHeight, byte bStyle);
		void setDataFont(string bstrName, int nHeight, byte bStyle);
		void setDataLength(int nLength);
		void setMinListHeight(int nHeight);
		void setMinListWidth(int nWidth);
		void setListBottom(bool fBottom);
		void showCheckBoxes(bool fShow);
	}
}
