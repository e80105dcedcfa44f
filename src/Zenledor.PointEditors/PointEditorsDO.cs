/*
 * Holds serializable data objects for the point editors: bounds and defaults that limit what
 * channel and parameter settings may be chosen, plus the edited trees of channels, signals and
 * parameters. The bounds classes are mostly plain property bags whose references start null until
 * assigned. PEHighFrequenciesRelatedDO differs: it fills two lists and a dictionary together,
 * keyed by high frequency. The editable classes share one cloning pattern: the ICloneable Clone
 * creates an empty instance of the concrete type and passes it to a typed Clone(destination)
 * overload. That overload assigns each field the result of Cloner.Clone, with derived signal
 * classes calling the base overload first.
 */
using System;
using System.Collections.Generic;

using Zenledor.DomainObjects;

namespace Zenledor.PointEditors
{
	#region Repetitive Reference Type item

	/// <summary>
	/// A named reference item with a full name, short name, abbreviation and integer ID; ID starts
	/// at 0 and nothing else is initialised.
	/// </summary>
	[Serializable]
	public class PERefTItem
	{
		string m_Name;
		string m_ShortName;
		string m_Abbrev;
		int m_ID = 0;

		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public string ShortName
		{
			get { return m_ShortName; }
			set { m_ShortName = value; }
		}

		public string Abbrev
		{
			get { return m_Abbrev; }
			set { m_Abbrev = value; }
		}

		public int ID
		{
			get { return m_ID; }
			set { m_ID = value; }
		}
	}

	#endregion

	#region Channel - Param/Envelope/Wave/Spectrum

	#region Channels,Waves,Envelopes boundaries and defaults

	/// <summary>
	/// Pairs the envelope and wave bounds for a channel with an XY-directions flag; both bounds
	/// references stay null until assigned.
	/// </summary>
	[Serializable]
	public class PEChannelBoundsAndDefaultsDO
	{
		PEChannelEnvelopeBoundsAndDefaultsDO m_EnvelopeBD;
		PEChannelWaveBoundsAndDefaultsDO m_WaveBD;
		bool m_DirectionsXYAvailable;

		public PEChannelEnvelopeBoundsAndDefaultsDO EnvelopeBD
		{
			get { return m_EnvelopeBD; }
			set { m_EnvelopeBD = value; }
		}

		public PEChannelWaveBoundsAndDefaultsDO WaveBD
		{
			get { return m_WaveBD; }
			set { m_WaveBD = value; }
		}

		public bool DirectionsXYAvailable
		{
			get { return m_DirectionsXYAvailable; }
			set { m_DirectionsXYAvailable = value; }
		}
	}

	/// <summary>
	/// Envelope bounds and defaults: each list holds the choices offered for one setting, and
	/// DefaultProperties holds the starting values. Nothing here checks that the default appears in
	/// the matching list or that the lists are non-null.
	/// </summary>
	[Serializable]
	public class PEChannelEnvelopeBoundsAndDefaultsDO
	{
		#region Private and protected members

		List<UnitTypes> m_Units;
		List<int> m_Samples;
		List<float> m_HighFrequencies;
		List<SyncTypes> m_SyncTypes;
		List<PEFilterDO> m_Filters;
		EnvelopeProperties m_DefaultProperties;
		List<WindowTypes> m_SpectrumWndTypes;
		List<AverageTypes> m_SpectrumAvgTypes;
		List<int> m_SpectrumAvgPercents;

		#endregion

		#region Public methods

		public List<UnitTypes> Units
		{
			get { return m_Units; }
			set { m_Units = value; }
		}

		public List<int> Samples
		{
			get { return m_Samples; }
			set { m_Samples = value; }
		}

		public List<float> HighFrequencies
		{
			get { return m_HighFrequencies; }
			set { m_HighFrequencies = value; }
		}

		public List<SyncTypes> SyncTypes
		{
			get { return m_SyncTypes; }
			set { m_SyncTypes = value; }
		}

		public List<PEFilterDO> Filters
		{
			get { return m_Filters; }
			set { m_Filters = value; }
		}

		public EnvelopeProperties DefaultProperties
		{
			get { return m_DefaultProperties; }
			set { m_DefaultProperties = value; }
		}

		public List<WindowTypes> SpectrumWndTypes
		{
			get { return m_SpectrumWndTypes; }
			set { m_SpectrumWndTypes = value; }
		}

		public List<AverageTypes> SpectrumAvgTypes
		{
			get { return m_SpectrumAvgTypes; }
			set { m_SpectrumAvgTypes = value; }
		}

		public List<int> SpectrumAvgPercents
		{
			get { return m_SpectrumAvgPercents; }
			set { m_SpectrumAvgPercents = value; }
		}

		#endregion
	}

	/// <summary>
	/// Wave counterpart of the envelope bounds, adding averaging choices and a maximum average
	/// count, an orbit flag, and per-high-frequency related data. As with the envelope class, every
	/// reference starts null.
	/// </summary>
	[Serializable]
	public class PEChannelWaveBoundsAndDefaultsDO
	{
		#region Private and protected members

		List<UnitTypes> m_Units;
		List<int> m_Samples;
		List<float> m_HighFrequencies;
		PEHighFrequenciesRelatedDO m_HighFrequenciesRelated;
		List<SyncTypes> m_SyncTypes;
		List<AverageTypes> m_AvgTypes;
		int m_AvgMaxNumber;
		WaveProperties m_DefaultProperties;
		bool m_CanCreateOrbit;
		List<WindowTypes> m_SpectrumWndTypes;
		List<AverageTypes> m_SpectrumAvgTypes;
		List<int> m_SpectrumAvgPercents;

		#endregion

		#region Public methods

		public List<UnitTypes> Units
		{
			get { return m_Units; }
			set { m_Units = value; }
		}

		public List<int> Samples
		{
			get { return m_Samples; }
			set { m_Samples = value; }
		}

		public List<float> HighFrequencies
		{
			get { return m_HighFrequencies; }
			set { m_HighFrequencies = value; }
		}

		public PEHighFrequenciesRelatedDO HighFrequenciesRelated
		{
			get { return m_HighFrequenciesRelated; }
			set { m_HighFrequenciesRelated = value; }
		}

		public List<SyncTypes> SyncTypes
		{
			get { return m_SyncTypes; }
			set { m_SyncTypes = value; }
		}

		public List<AverageTypes> AvgTypes
		{
			get { return m_AvgTypes; }
			set { m_AvgTypes = value; }
		}

		public int AvgMaxNumber
		{
			get { return m_AvgMaxNumber; }
			set { m_AvgMaxNumber = value; }
		}

		public WaveProperties DefaultProperties
		{
			get { return m_DefaultProperties; }
			set { m_DefaultProperties = value; }
		}

		public bool CanCreateOrbit
		{
			get { return m_CanCreateOrbit; }
			set { m_CanCreateOrbit = value; }
		}

		public List<WindowTypes> SpectrumWndTypes
		{
			get { return m_SpectrumWndTypes; }
			set { m_SpectrumWndTypes = value; }
		}

		public List<AverageTypes> SpectrumAvgTypes
		{
			get { return m_SpectrumAvgTypes; }
			set { m_SpectrumAvgTypes = value; }
		}

		public List<int> SpectrumAvgPercents
		{
			get { return m_SpectrumAvgPercents; }
			set { m_SpectrumAvgPercents = value; }
		}
		#endregion
	}

	#endregion

	#region Filter

	/// <summary>
	/// A frequency pair for one filter; the setters accept any floats and don't check that
	/// LowFrequency is below HighFrequency.
	/// </summary>
	[Serializable]
	public class PEFilterDO
	{
		float m_HighFrequency;
		float m_LowFrequency;

		public float HighFrequency
		{
			get { return m_HighFrequency; }
			set { m_HighFrequency = value; }
		}

		public float LowFrequency
		{
			get { return m_LowFrequency; }
			set { m_LowFrequency = value; }
		}
	}

	#endregion

	#region High Frequencies Related

	/// <summary>
	/// Maps each high frequency to a unit type and a lower frequency, and also keeps those two
	/// values in parallel lists in insertion order. While only Add changes them, Units[i] and
	/// LowerFrequencies[i] come from the same Add call.
	/// </summary>
	[Serializable]
	public class PEHighFrequenciesRelatedDO
	{
		#region Private and protected members

		List<UnitTypes> m_Units = new List<UnitTypes>();
		List<float> m_LowerFrequencies = new List<float>();
		/// <summary>
		/// Keys are compared by exact float equality, so 1000f and 1000.0001f are separate entries;
		/// lookups must use the same float value that was passed to Add.
		/// </summary>
		Dictionary<float, PEHighFrequencyRelatedDO> m_HighFreqenciesRelated = new Dictionary<float, PEHighFrequencyRelatedDO>();

		#endregion

		#region Public methods

		public List<UnitTypes> Units
		{
			get { return m_Units; }
		}

		public List<float> LowerFrequencies
		{
			get { return m_LowerFrequencies; }
		}

		/// <summary>
		/// The duplicate check runs before any collection is touched, so a rejected call leaves all
		/// three unchanged. For example, Add(1000, u, 10) followed by Add(1000, u, 20) throws on
		/// the second call, and both lists keep one entry.
		/// </summary>
		public void Add(float highFrequency, UnitTypes unitType, float lowerFrequency)
		{
			if (m_HighFreqenciesRelated.ContainsKey(highFrequency))
			{
				throw new Exception("High frequency exist!");
			}
			
			m_Units.Add(unitType);
			m_LowerFrequencies.Add(lowerFrequency);
			m_HighFreqenciesRelated.Add(highFrequency, new PEHighFrequencyRelatedDO(unitType, lowerFrequency));
		}

		/// <summary>
		/// Uses the Dictionary indexer, so a high frequency never passed to Add throws
		/// KeyNotFoundException rather than returning a default; GetLowFrequency behaves the same
		/// way.
		/// </summary>
		public UnitTypes GetUnitType(float highFrequency)
		{
			return m_HighFreqenciesRelated[highFrequency].UnitType;
		}

		public float GetLowFrequency(float highFrequency)
		{
			return m_HighFreqenciesRelated[highFrequency].LowerFrequency;
		}

		#endregion
	}

	/// <summary>
	/// An immutable unit-type and lower-frequency pair stored per high frequency; both values are
	/// fixed by the public constructor and have no setters.
	/// </summary>
	[Serializable]
	class PEHighFrequencyRelatedDO
	{
		#region Private and protected members

		UnitTypes m_UnitType;
		float m_LowerFrequency;

		#endregion

		#region Public methods

		public UnitTypes UnitType
		{
			get { return m_UnitType; }
		}

		public float LowerFrequency
		{
			get { return m_LowerFrequency; }
		}

		#endregion

		#region Construction

		public PEHighFrequencyRelatedDO(UnitTypes unitType, float lowerFrequency)
		{
			this.m_UnitType = unitType;
			this.m_LowerFrequency = lowerFrequency;
		}

		private PEHighFrequencyRelatedDO()
		{
		}

		#endregion
	}

	#endregion
	#endregion

	#region Param - Param/Envelope/Wave/Spectrum

	#region Parameters,Waves,Envelopes boundaries and defaults

	/// <summary>
	/// Parameter-editor limits and defaults: at most 48 parameters and 1 rotation, with wave and
	/// envelope editing both allowed, unless overwritten. The four nested bounds objects start
	/// null.
	/// </summary>
	[Serializable]
	public class PEParamBoundsAndDefaultsDO
	{
		int m_MaxParametersCount = 48;
		int m_MaxRotationNumber = 1;
		bool m_CanEditWaveParams = true;
		bool m_CanEditEnvelopeParams = true;
		PEParamSignalBoundsAndDefaultsDO m_WaveBD;
		PEParamSignalBoundsAndDefaultsDO m_EnvelopeBD;
		PEParamSpectrumBoundsAndDefaultsDO m_SpectrumBD;
		PEParamSpectrumBoundsAndDefaultsDO m_EnvelopeSpectrumBD;

		public int MaxParametersCount
		{
			get { return m_MaxParametersCount; }
			set { m_MaxParametersCount = value; }
		}

		public int MaxRotationNumber
		{
			get { return m_MaxRotationNumber; }
			set { m_MaxRotationNumber = value; }
		}

		public bool CanEditWaveParams
		{
			get { return m_CanEditWaveParams; }
			set { m_CanEditWaveParams = value; }
		}

		public bool CanEditEnvelopeParams
		{
			get { return m_CanEditEnvelopeParams; }
			set { m_CanEditEnvelopeParams = value; }
		}

		public PEParamSignalBoundsAndDefaultsDO WaveBD
		{
			get { return m_WaveBD; }
			set { m_WaveBD = value; }
		}

		public PEParamSignalBoundsAndDefaultsDO EnvelopeBD
		{
			get { return m_EnvelopeBD; }
			set { m_EnvelopeBD = value; }
		}

		public PEParamSpectrumBoundsAndDefaultsDO SpectrumBD
		{
			get { return m_SpectrumBD; }
			set { m_SpectrumBD = value; }
		}

		public PEParamSpectrumBoundsAndDefaultsDO EnvelopeSpectrumBD
		{
			get { return m_EnvelopeSpectrumBD; }
			set { m_EnvelopeSpectrumBD = value; }
		}
	}

	/// <summary>
	/// Default settings for each calculated parameter kind on a signal. Peak, peak-peak, crest,
	/// skewness, kurtosis and both equivalent-peak kinds also carry a list of in-band defaults.
	/// Average and WaveRms have only a single default and no band list.
	/// </summary>
	[Serializable]
	public class PEParamSignalBoundsAndDefaultsDO
	{
		List<UnitTypes> m_ParameterUnits;
		List<UnitTypes> m_FormulaUnits;
		PECalcParameterDO m_AverageDefaultProperties;
		PECalcParameterDO m_PeakDefaultProperties;
		List<PEBandDO> m_PeakInBandDefaultProperties;
		PECalcParameterDO m_PeakPeakDefaultProperties;
		List<PEBandDO> m_PeakPeakInBandDefaultProperties;
		PECalcParameterDO m_CrestDefaultProperties;
		List<PEBandDO> m_CrestInBandDefaultProperties;
		PECalcParameterDO m_SkewnessDefaultProperties;
		List<PEBandDO> m_SkewnessInBandDefaultProperties;
		PECalcParameterDO m_KurtosisDefaultProperties;
		List<PEBandDO> m_KurtosisInBandDefaultProperties;
		PECalcParameterDO m_EqPeakDefaultProperties;
		List<PEBandDO> m_EqPeakInBandDefaultProperties;
		PECalcParameterDO m_EqPeakPeakDefaultProperties;
		List<PEBandDO> m_EqPeakPeakInBandDefaultProperties;
		PECalcParameterDO m_WaveRmsDefaultProperties;
		PEMonitoringFormulaDO m_FormulaDefaultProperties;

		public List<UnitTypes> ParameterUnits
		{
			get { return m_ParameterUnits; }
			set { m_ParameterUnits = value; }
		}

		public List<UnitTypes> FormulaUnits
		{
			get { return m_FormulaUnits; }
			set { m_FormulaUnits = value; }
		}

		public PECalcParameterDO AverageDefaultProperties
		{
			get { return m_AverageDefaultProperties; }
			set { m_AverageDefaultProperties = value; }
		}

		public PECalcParameterDO PeakDefaultProperties
		{
			get { return m_PeakDefaultProperties; }
			set { m_PeakDefaultProperties = value; }
		}

		public List<PEBandDO> PeakInBandDefaultProperties
		{
			get { return m_PeakInBandDefaultProperties; }
			set { m_PeakInBandDefaultProperties = value; }
		}

		public PECalcParameterDO PeakPeakDefaultProperties
		{
			get { return m_PeakPeakDefaultProperties; }
			set { m_PeakPeakDefaultProperties = value; }
		}

		public List<PEBandDO> PeakPeakInBandDefaultProperties
		{
			get { return m_PeakPeakInBandDefaultProperties; }
			set { m_PeakPeakInBandDefaultProperties = value; }
		}

		public PECalcParameterDO CrestDefaultProperties
		{
			get { return m_CrestDefaultProperties; }
			set { m_CrestDefaultProperties = value; }
		}

		public List<PEBandDO> CrestInBandDefaultProperties
		{
			get { return m_CrestInBandDefaultProperties; }
			set { m_CrestInBandDefaultProperties = value; }
		}

		public PECalcParameterDO SkewnessDefaultProperties
		{
			get { return m_SkewnessDefaultProperties; }
			set { m_SkewnessDefaultProperties = value; }
		}

		public List<PEBandDO> SkewnessInBandDefaultProperties
		{
			get { return m_SkewnessInBandDefaultProperties; }
			set { m_SkewnessInBandDefaultProperties = value; }
		}

		public PECalcParameterDO KurtosisDefaultProperties
		{
			get { return m_KurtosisDefaultProperties; }
			set { m_KurtosisDefaultProperties = value; }
		}

		public List<PEBandDO> KurtosisInBandDefaultProperties
		{
			get { return m_KurtosisInBandDefaultProperties; }
			set { m_KurtosisInBandDefaultProperties = value; }
		}

		public PECalcParameterDO EqPeakDefaultProperties
		{
			get { return m_EqPeakDefaultProperties; }
			set { m_EqPeakDefaultProperties = value; }
		}

		public List<PEBandDO> EqPeakInBandDefaultProperties
		{
			get { return m_EqPeakInBandDefaultProperties; }
			set { m_EqPeakInBandDefaultProperties = value; }
		}

		public PECalcParameterDO EqPeakPeakDefaultProperties
		{
			get { return m_EqPeakPeakDefaultProperties; }
			set { m_EqPeakPeakDefaultProperties = value; }
		}

		public List<PEBandDO> EqPeakPeakInBandDefaultProperties
		{
			get { return m_EqPeakPeakInBandDefaultProperties; }
			set { m_EqPeakPeakInBandDefaultProperties = value; }
		}

		public PECalcParameterDO WaveRmsDefaultProperties
		{
			get { return m_WaveRmsDefaultProperties; }
			set { m_WaveRmsDefaultProperties = value; }
		}

		public PEMonitoringFormulaDO FormulaDefaultProperties
		{
			get { return m_FormulaDefaultProperties; }
			set { m_FormulaDefaultProperties = value; }
		}
	}

	/// <summary>
	/// Spectrum band defaults: one PEBandDO template for each band kind, plus the units offered.
	/// All five references start null.
	/// </summary>
	[Serializable]
	public class PEParamSpectrumBoundsAndDefaultsDO
	{
		#region Private and protected members

		List<UnitTypes> m_Units;
		PEBandDO m_AbsBandDefaultProperties;
		PEBandDO m_RelHzBandDefaultProperties;
		PEBandDO m_RelPercentBandDefaultProperties;
		PEBandDO m_RemainderBandDefaultProperties;

		#endregion

		#region Public methods

		public List<UnitTypes> Units
		{
			get { return m_Units; }
			set { m_Units = value; }
		}

		public PEBandDO AbsBandDefaultProperties
		{
			get { return m_AbsBandDefaultProperties; }
			set { m_AbsBandDefaultProperties = value; }
		}

		public PEBandDO RelHzBandDefaultProperties
		{
			get { return m_RelHzBandDefaultProperties; }
			set { m_RelHzBandDefaultProperties = value; }
		}

		public PEBandDO RelPercentBandDefaultProperties
		{
			get { return m_RelPercentBandDefaultProperties; }
			set { m_RelPercentBandDefaultProperties = value; }
		}

		public PEBandDO RemainderBandDefaultProperties
		{
			get { return m_RemainderBandDefaultProperties; }
			set { m_RemainderBandDefaultProperties = value; }
		}
		
		#endregion
	}

	#endregion

	#region Channel

	/// <summary>
	/// Root of the edited channel data: model point properties plus a list of signals, each signal
	/// holding its own channels.
	/// </summary>
	[Serializable]
	public class PEChannelsDO : ICloneable
	{
		ModelPointProperties m_Properties;
		List<PESignalDO> m_Signals;

		/// <summary>
		/// Overwrites both members of destination, which must not be null. The signal list goes
		/// through Cloner.Clone typed as the abstract PESignalDO, so how each wave or envelope
		/// entry is copied depends on Cloner.
		/// </summary>
		public void Clone(PEChannelsDO destination)
		{
			destination.Properties = Cloner.Clone<ModelPointProperties>(this.Properties);
			destination.Signals = Cloner.Clone<PESignalDO>(this.Signals);
		}

		#region ICloneable Members

		/// <summary>
		/// Virtual, so a derived type can create its own instance; this version always creates a
		/// PEChannelsDO and fills it through the typed overload.
		/// </summary>
		public virtual object Clone()
		{
			PEChannelsDO clone = new PEChannelsDO();
			this.Clone(clone);
			return clone;
		}
		#endregion

		public ModelPointProperties Properties
		{
			get { return m_Properties; }
			set { m_Properties = value; }
		}

		public List<PESignalDO> Signals
		{
			get { return m_Signals; }
			set { m_Signals = value; }
		}
	}

	/// <summary>
	/// Base for wave and envelope signals. SignalType is readonly and set only by each derived
	/// constructor, so a clone gets its type from the constructor that created it, not by copying.
	/// </summary>
	[Serializable]
	public abstract class PESignalDO : ICloneable
	{
		#region Private and protected members

		readonly SignalTypes m_SignalType;
		List<PEChannelDO> m_Channels;

		#endregion

		#region Construction

		public PESignalDO(SignalTypes signalType)
		{
			m_SignalType = signalType;
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Copies only Channels. SignalType cannot be assigned after construction, and the derived
		/// Properties are copied by the derived overloads, which call this method first.
		/// </summary>
		public void Clone(PESignalDO destination)
		{
			destination.Channels = Cloner.Clone<PEChannelDO>(this.Channels);
		}

		public SignalTypes SignalType
		{
			get { return m_SignalType; }
		}

		public List<PEChannelDO> Channels
		{
			get { return m_Channels; }
			set { m_Channels = value; }
		}

		#endregion

		#region ICloneable Members

		/// <summary>
		/// Abstract because the base cannot create an instance of itself; each derived class
		/// creates its own type and fills it.
		/// </summary>
		public abstract object Clone();
		#endregion
	}

	/// <summary>
	/// Wave signal: the base channel list plus WaveProperties, with SignalType fixed to Wave.
	/// </summary>
	[Serializable]
	public class PEWaveDO : PESignalDO
	{
		#region Private and protected members

		WaveProperties m_Properties;

		#endregion

		#region Construction

		public PEWaveDO()
			: base(SignalTypes.Wave)
		{
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Overloads the base method rather than overriding it. base.Clone resolves to the
		/// PESignalDO overload, so Channels are copied before Properties.
		/// </summary>
		public void Clone(PEWaveDO destination)
		{
			base.Clone(destination);
			destination.Properties = Cloner.Clone<WaveProperties>(this.Properties);
		}

		#region ICloneable Members

		public override object Clone()
		{
			PEWaveDO clone = new PEWaveDO();
			this.Clone(clone);
			return clone;
		}
		#endregion

		public WaveProperties Properties
		{
			get { return m_Properties; }
			set { m_Properties = value; }
		}

		#endregion
	}

	/// <summary>
	/// Envelope signal: the base channel list plus EnvelopeProperties, with SignalType fixed to
	/// Envelope.
	/// </summary>
	[Serializable]
	public class PEEnvelopeDO : PESignalDO
	{
		#region Private and protected members

		EnvelopeProperties m_Properties;

		#endregion

		#region Construction

		public PEEnvelopeDO()
			: base(SignalTypes.Envelope)
		{
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Same order as the wave version: the base overload copies Channels, then Properties are
		/// assigned.
		/// </summary>
		public void Clone(PEEnvelopeDO destination)
		{
			base.Clone(destination);
			destination.Properties = Cloner.Clone<EnvelopeProperties>(this.Properties);
		}

		#region ICloneable Members

		public override object Clone()
		{
			PEEnvelopeDO clone = new PEEnvelopeDO();
			this.Clone(clone);
			return clone;
		}
		#endregion

		public EnvelopeProperties Properties
		{
			get { return m_Properties; }
			set { m_Properties = value; }
		}

		#endregion
	}

	/// <summary>
	/// One channel entry, holding only its ChannelProperties; cloning assigns that single member
	/// through Cloner.
	/// </summary>
	[Serializable]
	public class PEChannelDO : ICloneable
	{
		ChannelProperties m_Properties;

		public void Clone(PEChannelDO destination)
		{
			destination.Properties = Cloner.Clone<ChannelProperties>(this.Properties);
		}

		#region ICloneable Members

		public virtual object Clone()
		{
			PEChannelDO clone = new PEChannelDO();
			this.Clone(clone);
			return clone;
		}
		#endregion

		public ChannelProperties Properties
		{
			get { return m_Properties; }
			set { m_Properties = value; }
		}
	}

	#endregion

	#region Parameter

	/// <summary>
	/// Root of the edited parameter data: one PESignalParametersDO entry per signal, copied as a
	/// list by Clone.
	/// </summary>
	[Serializable]
	public class PEParametersDO : ICloneable
	{
		List<PESignalParametersDO> m_SignalParameters;

		public void Clone(PEParametersDO destination)
		{
			destination.SignalParameters = Cloner.Clone<PESignalParametersDO>(this.SignalParameters);
		}

		#region ICloneable Members

		public virtual object Clone()
		{
			PEParametersDO clone = new PEParametersDO();
			this.Clone(clone);
			return clone;
		}
		#endregion

		public List<PESignalParametersDO> SignalParameters
		{
			get { return m_SignalParameters; }
			set { m_SignalParameters = value; }
		}
	}

	/// <summary>
	/// Base for per-signal parameter sets, holding bands, calculated parameters and monitoring
	/// formulas. SignalType is readonly and supplied by the derived constructor, as in PESignalDO.
	/// </summary>
	[Serializable]
	public abstract class PESignalParametersDO : ICloneable
	{
		#region Private and protected members

		readonly SignalTypes m_SignalType;
		List<PEBandDO> m_Bands;
		List<PECalcParameterDO> m_CalcParameters;
		List<PEMonitoringFormulaDO> m_Formulas;

		#endregion

		#region Construction

		public PESignalParametersDO(SignalTypes signalType)
		{
			m_SignalType = signalType;
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Copies the three lists through Cloner; SignalType comes from the new instance's
		/// constructor, and derived Properties are copied by the derived overload after this call.
		/// </summary>
		public void Clone(PESignalParametersDO destination)
		{
			destination.Bands = Cloner.Clone<PEBandDO>(this.Bands);
			destination.CalcParameters = Cloner.Clone<PECalcParameterDO>(this.CalcParameters);
			destination.Formulas = Cloner.Clone<PEMonitoringFormulaDO>(this.Formulas);
		}

		public SignalTypes SignalType
		{
			get { return m_SignalType; }
		}

		public List<PEBandDO> Bands
		{
			get { return m_Bands; }
			set { m_Bands = value; }
		}

		public List<PECalcParameterDO> CalcParameters
		{
			get { return m_CalcParameters; }
			set { m_CalcParameters = value; }
		}

		public List<PEMonitoringFormulaDO> Formulas
		{
			get { return m_Formulas; }
			set { m_Formulas = value; }
		}

		#endregion

		#region ICloneable Members

		public abstract object Clone();
		#endregion
	}

	/// <summary>
	/// Wave parameter set: the base lists plus WaveProperties. Its Clone overload calls the base
	/// overload first, then copies Properties.
	/// </summary>
	[Serializable]
	public class PEWaveParametersDO : PESignalParametersDO
	{
		#region Private and protected members

		WaveProperties m_Properties;

		#endregion

		#region Construction

		public PEWaveParametersDO()
			: base(SignalTypes.Wave)
		{
		}

		#endregion

		#region Public methods

		public void Clone(PEWaveParametersDO destination)
		{
			base.Clone(destination);
			destination.Properties = Cloner.Clone<WaveProperties>(this.Properties);
		}

		#region ICloneable Members

		public override object Clone()
		{
			PEWaveParametersDO clone = new PEWaveParametersDO();
			this.Clone(clone);
			return clone;
		}
		#endregion

		public WaveProperties Properties
		{
			get { return m_Properties; }
			set { m_Properties = value; }
		}

		#endregion
	}

	#endregion
	#endregion
}
