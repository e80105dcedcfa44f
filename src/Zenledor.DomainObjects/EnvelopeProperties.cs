using System;
using System.Collections.Generic;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Settings of an envelope measurement: frequency range, number of samples, averaging, the pass
	/// bands of the envelope filter (in the order they were added) and the envelope spectrum. The
	/// spectrum belongs to the envelope: it is made with it, cloned with it and counts in its
	/// change flag.
	/// </summary>
	[Serializable]
	public class EnvelopeProperties : SignalProperties
	{
		private float m_LowFrequency;
		private float m_HighFrequency;
		private int m_Samples;
		private AverageTypes m_AverageType;
		private SyncTypes m_AverageSyncType;
		private int m_AverageNumber;
		private float m_AverageAttenuation;
		private List<PassBand> m_Filters = new List<PassBand>();
		private EnvelopeSpectrumProperties m_EnvelopeSpectrum = new EnvelopeSpectrumProperties();

		public EnvelopeProperties()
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

		public EnvelopeSpectrumProperties EnvelopeSpectrum
		{
			get { return m_EnvelopeSpectrum; }
		}

		#region Filters

		public int FiltersCount
		{
			get { return m_Filters.Count; }
		}

		public PassBand GetFilter(int index)
		{
			return m_Filters[index];
		}

		/// <summary>
		/// Adds a copy of the pass band at the end.
		/// </summary>
		public void AddFilter(PassBand filter)
		{
			List<PassBand> filters = new List<PassBand>(m_Filters);
			filters.Add(filter);
			SetValue(ref m_Filters, filters);
		}

		public void DeleteFilter(int index)
		{
			List<PassBand> filters = new List<PassBand>(m_Filters);
			filters.RemoveAt(index);
			SetValue(ref m_Filters, filters);
		}

		#endregion

		public override bool IsChanged
		{
			get { return base.IsChanged || (m_EnvelopeSpectrum != null && m_EnvelopeSpectrum.IsChanged); }
		}

		public override void ResetChangeFlag()
		{
			base.ResetChangeFlag();
			if (m_EnvelopeSpectrum != null)
			{
				m_EnvelopeSpectrum.ResetChangeFlag();
			}
		}

		protected override void CopyTo(ParameterProperties target)
		{
			base.CopyTo(target);
			EnvelopeProperties envelope = (EnvelopeProperties)target;
			CopyEnvelopeSettings(this, envelope);
			envelope.m_EnvelopeSpectrum = m_EnvelopeSpectrum == null ? null : (EnvelopeSpectrumProperties)m_EnvelopeSpectrum.Clone();
		}

		/// <summary>
		/// Also takes the envelope settings and filters when source is an envelope; the envelope
		/// spectrum is not copied.
		/// </summary>
		public override void CopyDomainProperties(ParameterProperties source)
		{
			base.CopyDomainProperties(source);
			EnvelopeProperties envelope = source as EnvelopeProperties;
			if (envelope != null)
			{
				CopyEnvelopeSettings(envelope, this);
			}
		}

		private static void CopyEnvelopeSettings(EnvelopeProperties source, EnvelopeProperties target)
		{
			target.LowFrequency = source.m_LowFrequency;
			target.HighFrequency = source.m_HighFrequency;
			target.Samples = source.m_Samples;
			target.AverageType = source.m_AverageType;
			target.AverageSyncType = source.m_AverageSyncType;
			target.AverageNumber = source.m_AverageNumber;
			target.AverageAttenuation = source.m_AverageAttenuation;
			target.SetValue(ref target.m_Filters, new List<PassBand>(source.m_Filters));
		}
	}
}
