using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Settings of a long signal recording: frequency range and number of samples.
	/// </summary>
	[Serializable]
	public class LongSignalProperties : SignalProperties
	{
		private float m_LowFrequency;
		private float m_HighFrequency;
		private int m_Samples;

		public LongSignalProperties()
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

		protected override void CopyTo(ParameterProperties target)
		{
			base.CopyTo(target);
			LongSignalProperties longSignal = (LongSignalProperties)target;
			longSignal.m_LowFrequency = m_LowFrequency;
			longSignal.m_HighFrequency = m_HighFrequency;
			longSignal.m_Samples = m_Samples;
		}

		/// <summary>
		/// Also takes the frequency range and samples when source is a long signal.
		/// </summary>
		public override void CopyDomainProperties(ParameterProperties source)
		{
			base.CopyDomainProperties(source);
			LongSignalProperties longSignal = source as LongSignalProperties;
			if (longSignal != null)
			{
				LowFrequency = longSignal.m_LowFrequency;
				HighFrequency = longSignal.m_HighFrequency;
				Samples = longSignal.m_Samples;
			}
		}
	}
}
