// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// The signal view, drawing nothing. It keeps its settings and data like the base view, and the
	/// id given to setActiveSignal. It raises no events, as nobody picks a signal in it.
	/// </summary>
	public class Astd_SignalViewObjectClass : Astd_SignalViewObjectBaseClass, IAstd_SignalViewObject, _IAstd_SignalViewObjectEvents_Event
	{
		private bool m_SpectrumCursorShow, m_SpectrumCursorFixed, m_SpectrumCursorSpecial;
		private bool m_WaveCursorShow, m_WaveCursorFixed, m_WaveCursorSpecial;
		private bool m_SpectrumLabelArg, m_SpectrumLabelVal, m_SpectrumLabelComments, m_SpectrumLabelHorz;
		private bool m_WaveLabelArg, m_WaveLabelVal, m_WaveLabelComments, m_WaveLabelHorz;
		private bool m_ExtremumCalcMax, m_ExtremumCurGrOnly;
		private int m_ExtremumCount;
		private uint m_SpectrumAxeXScaleType, m_SpectrumAxeXFreqType, m_SpectrumAxeYScaleType;
		private uint m_SpectrumViewType;
		private bool m_ShowOriginalWave, m_ShowFilters;
		private bool m_RunSpeedInHz;

		public event _IAstd_SignalViewObjectEvents_activeSignalChangedEventHandler activeSignalChanged;

		public int ActiveSignalId { get; private set; }
		public bool AddDragDropAllowed { get; private set; }
		public bool DeleteDragDropAllowed { get; private set; }
		public bool PopupMenuShown { get; private set; }
		public int GraphPanelMinHeight { get; private set; }
		public int SignalListMinHeight { get; private set; }
		public bool PhaseMarksEnabled { get; private set; }

		public void initStorage(IStorage pUserPropStorage, IStorage pViewPropStorage)
		{
		}

		public void setActiveSignal(int nSignalId)
		{
			ActiveSignalId = nSignalId;
		}

		public void allowAddDragDrop(bool fAllow)
		{
			AddDragDropAllowed = fAllow;
		}

		public void allowDeleteDragDrop(bool fAllow)
		{
			DeleteDragDropAllowed = fAllow;
		}

		public void showPopupMenu(bool fShow)
		{
			PopupMenuShown = fShow;
		}

		public void setGraphPanelMinHeight(int lHeight)
		{
			GraphPanelMinHeight = lHeight;
		}

		public void setSignalListMinHeight(int lHeight)
		{
			SignalListMinHeight = lHeight;
		}

		public void getSystemOfUnits(out EN_CALC_NOTATIONS_tag pnSystemId)
		{
			pnSystemId = m_SystemOfUnits;
		}

		void IAstd_SignalViewObject.getSignalSortType(out uint pdwType, out bool pfDateTimeAsc, out bool pfRunSpeedAsc)
		{
			pdwType = m_SortType;
			pfDateTimeAsc = m_SortDateTimeAsc;
			pfRunSpeedAsc = m_SortRunSpeedAsc;
		}

		public int getViewSignalType()
		{
			return m_ViewSignalType;
		}

		public void getSpectrumCursorProp(out bool pfShow, out bool pfFixed, out bool pfSpecial)
		{
			pfShow = m_SpectrumCursorShow;
			pfFixed = m_SpectrumCursorFixed;
			pfSpecial = m_SpectrumCursorSpecial;
		}

		public void setSpectrumCursorProp(bool fShow, bool fFixed, bool fSpecial)
		{
			m_SpectrumCursorShow = fShow;
			m_SpectrumCursorFixed = fFixed;
			m_SpectrumCursorSpecial = fSpecial;
		}

		public void getWaveCursorProp(out bool pfShow, out bool pfFixed, out bool pfSpecial)
		{
			pfShow = m_WaveCursorShow;
			pfFixed = m_WaveCursorFixed;
			pfSpecial = m_WaveCursorSpecial;
		}

		public void setWaveCursorProp(bool fShow, bool fFixed, bool fSpecial)
		{
			m_WaveCursorShow = fShow;
			m_WaveCursorFixed = fFixed;
			m_WaveCursorSpecial = fSpecial;
		}

		public void getSpectrumLabelProp(out bool pfShowArg, out bool pfShowVal, out bool pfShowComments, out bool pfHorz)
		{
			pfShowArg = m_SpectrumLabelArg;
			pfShowVal = m_SpectrumLabelVal;
			pfShowComments = m_SpectrumLabelComments;
			pfHorz = m_SpectrumLabelHorz;
		}

		public void setSpectrumLabelProp(bool fShowArg, bool fShowVal, bool fShowComments, bool fHorz)
		{
			m_SpectrumLabelArg = fShowArg;
			m_SpectrumLabelVal = fShowVal;
			m_SpectrumLabelComments = fShowComments;
			m_SpectrumLabelHorz = fHorz;
		}

		public void getWaveLabelProp(out bool pfShowArg, out bool pfShowVal, out bool pfShowComments, out bool pfHorz)
		{
			pfShowArg = m_WaveLabelArg;
			pfShowVal = m_WaveLabelVal;
			pfShowComments = m_WaveLabelComments;
			pfHorz = m_WaveLabelHorz;
		}

		public void setWaveLabelProp(bool fShowArg, bool fShowVal, bool fShowComments, bool fHorz)
		{
			m_WaveLabelArg = fShowArg;
			m_WaveLabelVal = fShowVal;
			m_WaveLabelComments = fShowComments;
			m_WaveLabelHorz = fHorz;
		}

		public void getExtremumParams(out bool pfCalcMax, out bool pfCurGrOnly, out int pnExtremumCnt)
		{
			pfCalcMax = m_ExtremumCalcMax;
			pfCurGrOnly = m_ExtremumCurGrOnly;
			pnExtremumCnt = m_ExtremumCount;
		}

		public void setExtremumParams(bool fCalcMax, bool fCurGrOnly, int nExtremumCnt)
		{
			m_ExtremumCalcMax = fCalcMax;
			m_ExtremumCurGrOnly = fCurGrOnly;
			m_ExtremumCount = nExtremumCnt;
		}

		public void getSpectrumAxeXType(out uint pdwScaleType, out uint pdwFreqType)
		{
			pdwScaleType = m_SpectrumAxeXScaleType;
			pdwFreqType = m_SpectrumAxeXFreqType;
		}

		public void setSpectrumAxeXType(uint dwScaleType, uint dwFreqType)
		{
			m_SpectrumAxeXScaleType = dwScaleType;
			m_SpectrumAxeXFreqType = dwFreqType;
		}

		public uint getSpectrumAxeYType()
		{
			return m_SpectrumAxeYScaleType;
		}

		public void setSpectrumAxeYType(uint dwScaleType)
		{
			m_SpectrumAxeYScaleType = dwScaleType;
		}

		public uint getSpectrumViewType()
		{
			return m_SpectrumViewType;
		}

		public void setSpectrumViewType(uint dwSpectrumView)
		{
			m_SpectrumViewType = dwSpectrumView;
		}

		public void getProfileParams(out bool pfShowProfile, out int pnBandWidth)
		{
			pfShowProfile = m_ShowProfile;
			pnBandWidth = m_ProfileBandWidth;
		}

		public void getExtraLinesParams(out bool pfShowSpectrumMask, out bool pfShowAbsoluteBands, out bool pfShowRelativeBands, out bool pfShowFeatureFreqs, out bool pfShowFeatureFreqLabels)
		{
			pfShowSpectrumMask = m_ShowSpectrumMask;
			pfShowAbsoluteBands = m_ShowAbsoluteBands;
			pfShowRelativeBands = m_ShowRelativeBands;
			pfShowFeatureFreqs = m_ShowFeatureFreqs;
			pfShowFeatureFreqLabels = m_ShowFeatureFreqLabels;
		}

		public void getWaveParams(out bool pfShowOriginalWave, out bool pfShowFilters)
		{
			pfShowOriginalWave = m_ShowOriginalWave;
			pfShowFilters = m_ShowFilters;
		}

		public void setWaveParams(bool fShowOriginalWave, bool fShowFilters)
		{
			m_ShowOriginalWave = fShowOriginalWave;
			m_ShowFilters = fShowFilters;
		}

		public void isRunSpeedInHz(out bool pfInHz)
		{
			pfInHz = m_RunSpeedInHz;
		}

		public void setRunSpeedInHz(bool fInHz)
		{
			m_RunSpeedInHz = fInHz;
		}

		public void enablePhaseMarks(bool fShow)
		{
			PhaseMarksEnabled = fShow;
		}
	}
}
