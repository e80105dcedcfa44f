/*
 * Envelope spectrum settings sit on top of the common parameter properties and are copied along
 * two routes. CopyTo, used by Clone, copies the base fields and then these eight settings into a
 * new object of the same class. CopyDomainProperties takes the base settings from any parameter,
 * but takes these eight only from an envelope spectrum. Both routes end in CopySpectrumSettings.
 */
using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Settings of the spectrum calculated from an envelope: frequency range, number of lines,
	/// window, overlap and averaging. The spectrum type is held in DataType.
	/// </summary>
	[Serializable]
	public class EnvelopeSpectrumProperties : ParameterProperties
	{
		private float m_LowFrequency;
		private float m_HighFrequency;
		private int m_Lines;
		private WindowTypes m_WindowType;
		private float m_OverlapValue;
		private AverageTypes m_AverageType;
		private SyncTypes m_AverageSyncType;
		private int m_AverageNumber;

		public EnvelopeSpectrumProperties()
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

		public int Lines
		{
			get { return m_Lines; }
			set { SetValue(ref m_Lines, value); }
		}

		public WindowTypes WindowType
		{
			get { return m_WindowType; }
			set { SetValue(ref m_WindowType, value); }
		}

		/// <summary>
		/// Overlap of the averaged blocks, in percent.
		/// </summary>
		public float OverlapValue
		{
			get { return m_OverlapValue; }
			set { SetValue(ref m_OverlapValue, value); }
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

		protected override void CopyTo(ParameterProperties target)
		{
			base.CopyTo(target);
			// The cast needs target to be an EnvelopeSpectrumProperties; Clone meets this by
			// creating its copy from this object's own class.
			CopySpectrumSettings(this, (EnvelopeSpectrumProperties)target);
		}

		/// <summary>
		/// Also takes the spectrum settings when source is of this kind.
		/// </summary>
		public override void CopyDomainProperties(ParameterProperties source)
		{
			base.CopyDomainProperties(source);
			EnvelopeSpectrumProperties spectrum = source as EnvelopeSpectrumProperties;
			// For a source of any other class, the base settings are still taken but this object's
			// spectrum settings stay as they were.
			if (spectrum != null)
			{
				CopySpectrumSettings(spectrum, this);
			}
		}

		/// <summary>
		/// Reads the source's fields directly but writes through the target's property setters, so
		/// each value goes through the target's SetValue instead of straight into its fields.
		/// </summary>
		private static void CopySpectrumSettings(EnvelopeSpectrumProperties source, EnvelopeSpectrumProperties target)
		{
			target.LowFrequency = source.m_LowFrequency;
			target.HighFrequency = source.m_HighFrequency;
			target.Lines = source.m_Lines;
			target.WindowType = source.m_WindowType;
			target.OverlapValue = source.m_OverlapValue;
			target.AverageType = source.m_AverageType;
			target.AverageSyncType = source.m_AverageSyncType;
			target.AverageNumber = source.m_AverageNumber;
		}
	}
}
