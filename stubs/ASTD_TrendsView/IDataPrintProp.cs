// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
namespace ASTD_TrendsView
{
	/// <summary>
	/// How the data is printed; as IDataScreenProp, and whether the family header is printed.
	/// </summary>
	public interface IDataPrintProp
	{
		void setBackColor_prn(int nColor);
		void setAxeColor_prn(int nColor);
		void setAxeTextProp_prn(int nColor, int nHeight);
		void setFrameColor_prn(int nColor);
		void setGrid_prn(bool fGrid);
		void setActiveTrendWidth_prn(int nWidth);
		void setNonActiveTrendWidth_prn(int nWidth);
		void setLevelLineProp_prn(int nColor, int nWidth, ePenStyle style);
		void setApprLineProp_prn(int nWidth, ePenStyle style);
		void setPrognosLineProp_prn(int nWidth, ePenStyle style);
		void setTrendsProp_prn(int[] colors, int[] styles);
		void setFamilyHeader_prn(bool fPrint);
	}
}
