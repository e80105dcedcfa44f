// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// A signal view that draws nothing (the long signal view offers only this interface). It keeps
	/// its settings and the machines loaded into it; storages are not read or written.
	/// </summary>
	public class Astd_SignalViewObjectBaseClass : IAstd_SignalViewObjectBase
	{
		private readonly Svo_ViewPropClass m_ScreenViewProp = new Svo_ViewPropClass();
		private readonly Svo_MachineArrayClass m_Data = new Svo_MachineArrayClass();
		private readonly System.Collections.Generic.Dictionary<int, bool> m_UsedSignalTypes = new System.Collections.Generic.Dictionary<int, bool>();
		protected uint m_SortType;
		protected bool m_SortDateTimeAsc;
		protected bool m_SortRunSpeedAsc;
		protected int m_ViewSignalType;
		protected EN_CALC_NOTATIONS_tag m_SystemOfUnits;
		protected bool m_ShowSpectrumMask;
		protected bool m_ShowAbsoluteBands;
		protected bool m_ShowRelativeBands;
		protected bool m_ShowFeatureFreqs;
		protected bool m_ShowFeatureFreqLabels;
		protected bool m_ShowProfile;
		protected int m_ProfileBandWidth;
		private int m_ViewUnitType;

		public ISvo_ViewProp ScreenViewProp
		{
			get { return m_ScreenViewProp; }
		}

		public ushort Language { get; private set; }
		public bool LargeImages { get; private set; }
		public uint BtnTextStyle { get; private set; }
		public uint ViewPanels { get; private set; }
		public int SignalListDefaultHeight { get; private set; }
		public uint AllowedActions { get; private set; }
		public double[] TransParamsToDb { get; private set; }
		public int[] DefaultFourierProps { get; private set; }
		public bool IsShutDown { get; private set; }

		/// <summary>
		/// Whether useSignalType allowed a signal type; null for a type it was not told about.
		/// </summary>
		public bool? IsSignalTypeUsed(int nSignalType)
		{
			bool used;
			return m_UsedSignalTypes.TryGetValue(nSignalType, out used) ? used : (bool?)null;
		}

		public void setLanguage(ushort wLangID)
		{
			Language = wLangID;
		}

		public void setImageSize(bool fLarge)
		{
			LargeImages = fLarge;
		}

		public void setBtnTextStyle(uint dwStyle)
		{
			BtnTextStyle = dwStyle;
		}

		public void showViewPanels(uint dwPanelSet)
		{
			ViewPanels = dwPanelSet;
		}

		public void setSignalListDefaultHeight(int lHeight)
		{
			SignalListDefaultHeight = lHeight;
		}

		public void allowActions(uint dwActionSet)
		{
			AllowedActions = dwActionSet;
		}

		public void getSignalSortType(ref uint pdwType, ref bool pfDateTimeAsc, ref bool pfRunSpeedAsc)
		{
			pdwType = m_SortType;
			pfDateTimeAsc = m_SortDateTimeAsc;
			pfRunSpeedAsc = m_SortRunSpeedAsc;
		}

		public void setSignalSortType(uint dwType, bool fDateTimeAsc, bool fRunSpeedAsc)
		{
			m_SortType = dwType;
			m_SortDateTimeAsc = fDateTimeAsc;
			m_SortRunSpeedAsc = fRunSpeedAsc;
		}

		public void useSignalType(int nSignalType, bool fUse)
		{
			m_UsedSignalTypes[nSignalType] = fUse;
		}

		public void setViewSignalType(int nSignalType)
		{
			m_ViewSignalType = nSignalType;
		}

		public void setViewUnitType(int nUnitType)
		{
			m_ViewUnitType = nUnitType;
		}

		public int getViewUnitType()
		{
			return m_ViewUnitType;
		}

		public void setSystemOfUnits(EN_CALC_NOTATIONS_tag nSystemId)
		{
			m_SystemOfUnits = nSystemId;
		}

		public void setTransParamsToDb(double rDbRefLevel, double rVelocityRefLevel, double rAccelerationRefLevel, double rDbFactor)
		{
			TransParamsToDb = new double[] { rDbRefLevel, rVelocityRefLevel, rAccelerationRefLevel, rDbFactor };
		}

		public void setExtraLinesParams(bool fShowSpectrumMask, bool fShowAbsoluteBands, bool fShowRelativeBands, bool fShowFeatureFreqs, bool fShowFeatureFreqLabels)
		{
			m_ShowSpectrumMask = fShowSpectrumMask;
			m_ShowAbsoluteBands = fShowAbsoluteBands;
			m_ShowRelativeBands = fShowRelativeBands;
			m_ShowFeatureFreqs = fShowFeatureFreqs;
			m_ShowFeatureFreqLabels = fShowFeatureFreqLabels;
		}

		public void setProfileParams(bool fShowProfile, int nBandWidth)
		{
			m_ShowProfile = fShowProfile;
			m_ProfileBandWidth = nBandWidth;
		}

		public void loadDefaultFourierProps(int nSamples, int nLines, int nOverlap, int nAverages, int nWindowType)
		{
			DefaultFourierProps = new int[] { nSamples, nLines, nOverlap, nAverages, nWindowType };
		}

		public void loadViewProp(IStorage pStorage)
		{
		}

		public void saveViewProp(IStorage pStorage)
		{
		}

		public void loadUserProp(IStorage pStorage)
		{
		}

		public void saveUserProp(IStorage pStorage)
		{
		}

		public ISvo_Update beginUpdate()
		{
			return new Svo_UpdateClass();
		}

		public ISvo_MachineArray getData()
		{
			return m_Data;
		}

		public void shutDown()
		{
			IsShutDown = true;
		}
	}
}
