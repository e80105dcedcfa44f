// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// The signal view's own interface, which the long signal view offers too. Settings are set
	/// directly; data is changed between beginUpdate and ISvo_Update.Commit.
	/// </summary>
	public interface IAstd_SignalViewObjectBase
	{
		ISvo_ViewProp ScreenViewProp { get; }
		void setLanguage(ushort wLangID);
		void setImageSize(bool fLarge);
		void setBtnTextStyle(uint dwStyle);
		void showViewPanels(uint dwPanelSet);
		void setSignalListDefaultHeight(int lHeight);
		void allowActions(uint dwActionSet);
		void getSignalSortType(ref uint pdwType, ref bool pfDateTimeAsc, ref bool pfRunSpeedAsc);
		void setSignalSortType(uint dwType, bool fDateTimeAsc, bool fRunSpeedAsc);
		void useSignalType(int nSignalType, bool fUse);
		void setViewSignalType(int nSignalType);
		void setViewUnitType(int nUnitType);
		int getViewUnitType();
		void setSystemOfUnits(EN_CALC_NOTATIONS_tag nSystemId);
		/// <summary>
		/// Reference levels for showing values in decibels, and the decibel factor.
		/// </summary>
		void setTransParamsToDb(double rDbRefLevel, double rVelocityRefLevel, double rAccelerationRefLevel, double rDbFactor);
		void setExtraLinesParams(bool fShowSpectrumMask, bool fShowAbsoluteBands, bool fShowRelativeBands, bool fShowFeatureFreqs, bool fShowFeatureFreqLabels);
		void setProfileParams(bool fShowProfile, int nBandWidth);
		/// <summary>
		/// The Fourier settings the view uses by default for the signals it transforms.
		/// </summary>
		void loadDefaultFourierProps(int nSamples, int nLines, int nOverlap, int nAverages, int nWindowType);
		void loadViewProp(IStorage pStorage);
		void saveViewProp(IStorage pStorage);
		void loadUserProp(IStorage pStorage);
		void saveUserProp(IStorage pStorage);
		ISvo_Update beginUpdate();
		ISvo_MachineArray getData();
		void shutDown();
	}
}
