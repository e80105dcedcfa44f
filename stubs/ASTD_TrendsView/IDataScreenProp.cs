// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
namespace ASTD_TrendsView
{
	/// <summary>
	/// How the data is drawn on screen. Colours are Win32 COLORREF values; setTrendsProp_scr takes
	/// a colour and a line style per trend.
	/// </summary>
	public interface IDataScreenProp
	{
		void setBackColor_scr(int nColor);
		void setAxeColor_scr(int nColor);
		void setAxeTextProp_scr(int nColor, int nHeight);
		void setFrameColor_scr(int nColor);
		void setGrid_scr(bool fGrid);
		void setActiveTrendWidth_scr(int nWidth);
		void setNonActiveTrendWidth_scr(int nWidth);
		void setLevelLineProp_scr(int nColor, int nWidth, ePenStyle style);
		void setApprLineProp_scr(int nWidth, ePenStyle style);
		void setPrognosLineProp_scr(int nWidth, ePenStyle style);
		void setTrendsProp_scr(int[] colors, int[] styles);
	}
}
