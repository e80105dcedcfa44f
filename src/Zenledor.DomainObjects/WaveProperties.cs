using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Settings of a waveform measurement: frequency range, number of samples, averaging, and the
	/// spectrum calculated from it. The spectrum belongs to the wave: it is made with it, cloned
	/// with it and counts in its change flag.
	/// </summary>
	[Serializable]
	public class WaveProperties : SignalProperties
	{
		/// <summary>
		/// Sampling rate to upper frequency ratio of the acquisition.
		/// </summary>
		private const float SAMPLING_RATIO = 2.56F;

		private float m_LowFrequency;
		private float m_HighFrequency;
		private int m_Samples;
		private AverageTypes m_AverageType;
		private SyncTypes m_AverageSyncType;
		private int m_AverageNumber;
		private float m_AverageAttenuation;
		private SpectrumProperties m_Spectrum = new SpectrumProperties();

		public WaveProperties()
		{
		}

		public float LowFrequency
		{
			get { return m_LowFrequency; }
			set { SetValue(ref m_LowFrequency, value); }
		}

		public float HighFrequency
		{
			get { return m_HighFrequency; }
			set { SetValue(ref m_HighFrequency, value); }
		}

		public int Samples
		{
			get { return m_Samples; }
			set { SetValue(ref m_Samples, value); }
		}

		public AverageTypes AverageType
		{
			get { return m_AverageType; }
			set { SetValue(ref m_AverageType, value); }
		}

		public SyncTypes AverageSyncType
		{
			get { return m_AverageSyncType; }
			set { SetValue(ref m_AverageSyncType, value); }
		}

		public int AverageNumber
		{
			get { return m_AverageNumber; }
			set { SetValue(ref m_AverageNumber, value); }
		}

		public float AverageAttenuation
		{
			get { return m_AverageAttenuation; }
			set { SetValue(ref m_AverageAttenuation, value); }
		}

		/// <summary>
		/// Time between two samples, in seconds: the wave is sampled at 2.56 times its upper
		/// frequency. Zero while no upper frequency is set.
		/// </summary>
		public float Dt
		{
			get
			{
				if (m_HighFrequency <= 0)
				{
					return 0;
				}
				return 1.0F / (SAMPLING_RATIO * m_HighFrequency);
			}
		}

		public SpectrumProperties Spectrum
		{
			get { return m_Spectrum; }
		}

		public override bool IsChanged
		{
			get { return base.IsChanged || (m_Spectrum != null && m_Spectrum.IsChanged); }
		}

		public override void ResetChangeFlag()
		{
			base.ResetChangeFlag();
			if (m_Spectrum != null)
			{
				m_Spectrum.ResetChangeFlag();
			}
		}

		protected override void CopyTo(ParameterProperties target)
		{
			base.CopyTo(target);
			WaveProperties wave = (WaveProperties)target;
			wave.m_LowFrequency = m_LowFrequency;
			wave.m_HighFrequency = m_HighFrequency;
			wave.m_Samples = m_Samples;
			wave.m_AverageType = m_AverageType;
			wave.m_AverageSyncType = m_AverageSyncType;
			wave.m_AverageNumber = m_AverageNumber;
			wave.m_AverageAttenuation = m_AverageAttenuation;
			wave.m_Spectrum = m_Spectrum == null ? null : (SpectrumProperties)m_Spectrum.Clone();
		}

		/// <summary>
		/// Also takes the wave settings when source is a wave; the spectrum is not copied.
		/// </summary>
		public override void CopyDomainProperties(ParameterProperties source)
		{
			base.CopyDomainProperties(source);
			WaveProperties wave = source as WaveProperties;
			if (wave != null)
			{
				LowFrequency = wave.m_LowFrequency;
				HighFrequency = wave.m_HighFrequency;
				Samples = wave.m_Samples;
				AverageType = wave.m_AverageType;
				AverageSyncType = wave.m_AverageSyncType;
				AverageNumber = wave.m_AverageNumber;
				AverageAttenuation = wave.m_AverageAttenuation;
			}
		}
	}
}
