// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
using System.Collections.Generic;

namespace ASTD_TrendsView
{
	/// <summary>
	/// A trends view that draws nothing. It keeps the family loaded into it, which trends are
	/// hidden, the argument range asked for and every setting given to it (see GetSetting); it
	/// reads and writes no storage and raises no events, as nobody works in it.
	/// </summary>
	public class TrendsViewXClass : TrendsViewX, ITrendsFamily, ITrendsListProp, ITrendsFamilyProp, IToolBarProp,
		IArgZoneProp, ITndGraph, ITndLines, ITndLabels, IDataScreenProp, IDataPrintProp, IDragDropProp, IViewProp,
		IUserProp
	{
		private readonly Dictionary<string, object[]> m_Settings = new Dictionary<string, object[]>();
		private readonly List<uint> m_HiddenTrends = new List<uint>();
		private IOLEFamilyData m_Family;
		private double m_ArgBegin;
		private double m_ArgEnd;

		public event ITrendsViewXEvents_FamilyDataChangeEventHandler FamilyDataChange;
		public event ITrendsViewXEvents_TrendDataChangeEventHandler TrendDataChange;
		public event ITrendsViewXEvents_OnErrorEventHandler OnError;

		public ushort Language { get; private set; }
		public bool IsFinalized { get; private set; }

		/// <summary>
		/// The arguments of the last call of the setter named name, or null when it was not
		/// called.
		/// </summary>
		public object[] GetSetting(string name)
		{
			object[] args;
			m_Settings.TryGetValue(name, out args);
			return args;
		}

		private void Remember(string name, params object[] args)
		{
			m_Settings[name] = args;
		}

		public void init(object pViewPropStorage, ushort wLangID, UnitPropArray pUnitProps, object pUserPropStorage)
		{
			Language = wLangID;
		}

		public void finalize()
		{
			IsFinalized = true;
		}

		public void SetArgRange(double dBegin, double dEnd)
		{
			m_ArgBegin = dBegin;
			m_ArgEnd = dEnd;
		}

		public void GetArgCurrentRange(out double pdBegin, out double pdEnd)
		{
			pdBegin = m_ArgBegin;
			pdEnd = m_ArgEnd;
		}

		/// <summary>
		/// Shows the family, all its trends visible.
		/// </summary>
		public void loadFamily(IOLEFamilyData pFamily)
		{
			m_Family = pFamily;
			m_HiddenTrends.Clear();
		}

		public void getFamily(out object ppFamily)
		{
			ppFamily = m_Family;
		}

		/// <summary>
		/// Adds the trend to the family shown.
		/// </summary>
		public void addTrend(Trend pTrend)
		{
			m_Family.AddTrend(pTrend);
		}

		public void deleteTag(uint dwTagID)
		{
			m_Family.RemoveTrend(dwTagID);
			m_HiddenTrends.Remove(dwTagID);
		}

		public void deleteTrends(TagID_Array pTagIDs)
		{
			for (int i = 0; i < pTagIDs.OLE_GetCount(); i++)
			{
				deleteTag(pTagIDs.get_OLE_GetAt(i));
			}
		}

		/// <summary>
		/// Drops the family shown.
		/// </summary>
		public void clearData()
		{
			m_Family = null;
			m_HiddenTrends.Clear();
		}

		public void showTrend(uint dwTagID, bool fShow)
		{
			m_HiddenTrends.Remove(dwTagID);
			if (!fShow)
			{
				m_HiddenTrends.Add(dwTagID);
			}
		}

		/// <summary>
		/// The ids of the family's trends that are not hidden, in the family's order; an empty
		/// array when no family is shown.
		/// </summary>
		public void getShowingTrends(out object ppTagIDs)
		{
			TagID_Array ids = new TagID_ArrayClass();
			if (m_Family != null)
			{
				for (uint i = 0; i < m_Family.TagCount; i++)
				{
					uint id = m_Family.get_TrendByIndex((ushort)i).Header.Data.fTagID;
					if (!m_HiddenTrends.Contains(id))
					{
						ids.OLE_Add(id);
					}
				}
			}
			ppTagIDs = ids;
		}

		public void setTrendFont(string bstrName, int nHeight, byte bStyle)
		{
			Remember("setTrendFont", bstrName, nHeight, bStyle);
		}

		public void setUnitFont(string bstrName, int nHeight, byte bStyle)
		{
			Remember("setUnitFont", bstrName, nHeight, bStyle);
		}

		public void setDataFont(string bstrName, int nHeight, byte bStyle)
		{
			Remember("setDataFont", bstrName, nHeight, bStyle);
		}

		public void setDataLength(int nLength)
		{
			Remember("setDataLength", nLength);
		}

		public void setMinListHeight(int nHeight)
		{
			Remember("setMinListHeight", nHeight);
		}

		public void setMinListWidth(int nWidth)
		{
			Remember("setMinListWidth", nWidth);
		}

		public void setListBottom(bool fBottom)
		{
			Remember("setListBottom", fBottom);
		}

		public void showCheckBoxes(bool fShow)
		{
			Remember("showCheckBoxes", fShow);
		}

		public void allowSetLimits(bool fAllow)
		{
			Remember("allowSetLimits", fAllow);
		}

		public void setBtnTextStyle(eBtnTextStyle style)
		{
			Remember("setBtnTextStyle", style);
		}

		public void setLargeImages(bool fLarge)
		{
			Remember("setLargeImages", fLarge);
		}

		public void showBtns(int nBtnSet)
		{
			Remember("showBtns", nBtnSet);
		}

		public void showToolBar(bool fShow)
		{
			Remember("showToolBar", fShow);
		}

		public void showArgZone(bool fShow)
		{
			Remember("showArgZone", fShow);
		}

		public void setArgFont(string bstrName, int nHeight, byte bStyle, int nColor)
		{
			Remember("setArgFont", bstrName, nHeight, bStyle, nColor);
		}

		public void setArgBkColor(int nColor)
		{
			Remember("setArgBkColor", nColor);
		}

		public void setArgBkTransparent(bool fTransparent)
		{
			Remember("setArgBkTransparent", fTransparent);
		}

		public void setDateFormat(string bstrFormat)
		{
			Remember("setDateFormat", bstrFormat);
		}

		public void setTimeFormat(string bstrFormat)
		{
			Remember("setTimeFormat", bstrFormat);
		}

		public void showMSec(bool fShow)
		{
			Remember("showMSec", fShow);
		}

		public void setActiveTrend(uint dwTagID)
		{
			Remember("setActiveTrend", dwTagID);
		}

		public void setFixedCursor(bool fFixed)
		{
			Remember("setFixedCursor", fFixed);
		}

		public void showLevelLines(bool fShow)
		{
			Remember("showLevelLines", fShow);
		}

		public void showApproximationLine(bool fShow)
		{
			Remember("showApproximationLine", fShow);
		}

		public void showPrognosisLine(bool fShow)
		{
			Remember("showPrognosisLine", fShow);
		}

		public void showLabelArg(bool fShow)
		{
			Remember("showLabelArg", fShow);
		}

		public void showLabelValue(bool fShow)
		{
			Remember("showLabelValue", fShow);
		}

		public void setLabelDirection(bool fHorizontal)
		{
			Remember("setLabelDirection", fHorizontal);
		}

		public void setBackColor_scr(int nColor)
		{
			Remember("setBackColor_scr", nColor);
		}

		public void setAxeColor_scr(int nColor)
		{
			Remember("setAxeColor_scr", nColor);
		}

		public void setAxeTextProp_scr(int nColor, int nHeight)
		{
			Remember("setAxeTextProp_scr", nColor, nHeight);
		}

		public void setFrameColor_scr(int nColor)
		{
			Remember("setFrameColor_scr", nColor);
		}

		public void setGrid_scr(bool fGrid)
		{
			Remember("setGrid_scr", fGrid);
		}

		public void setActiveTrendWidth_scr(int nWidth)
		{
			Remember("setActiveTrendWidth_scr", nWidth);
		}

		public void setNonActiveTrendWidth_scr(int nWidth)
		{
			Remember("setNonActiveTrendWidth_scr", nWidth);
		}

		public void setLevelLineProp_scr(int nColor, int nWidth, ePenStyle style)
		{
			Remember("setLevelLineProp_scr", nColor, nWidth, style);
		}

		public void setApprLineProp_scr(int nWidth, ePenStyle style)
		{
			Remember("setApprLineProp_scr", nWidth, style);
		}

		public void setPrognosLineProp_scr(int nWidth, ePenStyle style)
		{
			Remember("setPrognosLineProp_scr", nWidth, style);
		}

		public void setTrendsProp_scr(int[] colors, int[] styles)
		{
			Remember("setTrendsProp_scr", colors, styles);
		}

		public void setBackColor_prn(int nColor)
		{
			Remember("setBackColor_prn", nColor);
		}

		public void setAxeColor_prn(int nColor)
		{
			Remember("setAxeColor_prn", nColor);
		}

		public void setAxeTextProp_prn(int nColor, int nHeight)
		{
			Remember("setAxeTextProp_prn", nColor, nHeight);
		}

		public void setFrameColor_prn(int nColor)
		{
			Remember("setFrameColor_prn", nColor);
		}

		public void setGrid_prn(bool fGrid)
		{
			Remember("setGrid_prn", fGrid);
		}

		public void setActiveTrendWidth_prn(int nWidth)
		{
			Remember("setActiveTrendWidth_prn", nWidth);
		}

		public void setNonActiveTrendWidth_prn(int nWidth)
		{
			Remember("setNonActiveTrendWidth_prn", nWidth);
		}

		public void setLevelLineProp_prn(int nColor, int nWidth, ePenStyle style)
		{
			Remember("setLevelLineProp_prn", nColor, nWidth, style);
		}

		public void setApprLineProp_prn(int nWidth, ePenStyle style)
		{
			Remember("setApprLineProp_prn", nWidth, style);
		}

		public void setPrognosLineProp_prn(int nWidth, ePenStyle style)
		{
			Remember("setPrognosLineProp_prn", nWidth, style);
		}

		public void setTrendsProp_prn(int[] colors, int[] styles)
		{
			Remember("setTrendsProp_prn", colors, styles);
		}

		public void setFamilyHeader_prn(bool fPrint)
		{
			Remember("setFamilyHeader_prn", fPrint);
		}

		public void enableDragDropAdd(bool fEnable)
		{
			Remember("enableDragDropAdd", fEnable);
		}

		public void enableDragDropDelete(bool fEnable)
		{
			Remember("enableDragDropDelete", fEnable);
		}

		public void loadProp(object pStorage)
		{
		}

		public void saveProp(object pStorage)
		{
		}

		public void editProp(object pStorage)
		{
		}

		public void loadUserProp(object pStorage)
		{
		}

		public void saveUserProp(object pStorage)
		{
		}
	}
}
