// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// The full signal view interface; the long signal view does not offer it.
	/// </summary>
	public interface IAstd_SignalViewObject : IAstd_SignalViewObjectBase
	{
		void initStorage(IStorage pUserPropStorage, IStorage pViewPropStorage);
		void setActiveSignal(int nSignalId);
		void allowAddDragDrop(bool fAllow);
		void allowDeleteDragDrop(bool fAllow);
		void showPopupMenu(bool fShow);
		void setGraphPanelMinHeight(int lHeight);
		void setSignalListMinHeight(int lHeight);
		void getSystemOfUnits(out EN_CALC_NOTATIONS_tag pnSystemId);
		void getSignalSortType(out uint pdwType, out bool pfDateTimeAsc, out bool pfRunSpeedAsc);
		int getViewSignalType();
		void getSpectrumCursorProp(out bool pfShow, out bool pfFixed, out bool pfSpecial);
		void setSpectrumCursorProp(bool fShow, bool fFixed, bool fSpecial);
		void getWaveCursorProp(out bool pfShow, out bool pfFixed, out bool pfSpecial);
		void setWaveCursorProp(bool fShow, bool fFixed, bool fSpecial);
		void getSpectrumLabelProp(out bool pfShowArg, out bool pfShowVal, out bool pfShowComments, out bool pfHorz);
		void setSpectrumLabelProp(bool fShowArg, bool fShowVal, bool fShowComments, bool fHorz);
		void getWaveLabelProp(out bool pfShowArg, out bool pfShowVal, out bool pfShowComments, out bool pfHorz);
		void setWaveLabelProp(bool fShowArg, bool fShowVal, bool fShowComments, bool fHorz);
		void getExtremumParams(out bool pfCalcMax, out bool pfCurGrOnly, out int pnExtremumCnt);
		void setExtremumParams(bool fCalcMax, bool fCurGrOnly, int nExtremumCnt);
		void getSpectrumAxeXType(out uint pdwScaleType, out uint pdwFreqType);
		void setSpectrumAxeXType(uint dwScaleType, uint dwFreqType);
		uint getSpectrumAxeYType();
		void setSpectrumAxeYType(uint dwScaleType);
		uint getSpectrumViewType();
		void setSpectrumViewType(uint dwSpectrumView);
		void getProfileParams(out bool pfShowProfile, out int pnBandWidth);
		void getExtraLinesParams(out bool pfShowSpectrumMask, out bool pfShowAbsoluteBands, out bool pfShowRelativeBands, out bool pfShowFeatureFreqs, out bool pfShowFeatureFreqLabels);
		void getWaveParams(out bool pfShowOriginalWave, out bool pfShowFilters);
		void setWaveParams(bool fShowOriginalWave, bool fShowFilters);
		void isRunSpeedInHz(out bool pfInHz);
		void setRunSpeedInHz(bool fInHz);
		void enablePhaseMarks(bool fShow);
	}
}
