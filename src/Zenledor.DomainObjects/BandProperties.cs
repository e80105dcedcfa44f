using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// A parameter measured in a frequency band: the band type and its low and high limits.
	/// </summary>
	[Serializable]
	public class BandProperties : ParameterProperties
	{
		private BandTypes m_BandType;
		private float m_LowBandRange;
		private float m_HighBandRange;

		public BandProperties()
		{
		}

		public BandTypes BandType
		{
			get { return m_BandType; }
			set { SetValue(ref m_BandType, value); }
		}

		public float LowBandRange
		{
			get { return m_LowBandRange; }
			set { SetValue(ref m_LowBandRange, value); }
		}

		public float HighBandRange
		{
			get { return m_HighBandRange; }
			set { SetValue(ref m_HighBandRange, value); }
		}

		protected override void CopyTo(ParameterProperties target)
		{
			base.CopyTo(target);
			BandProperties band = (BandProperties)target;
			band.m_BandType = m_BandType;
			band.m_LowBandRange = m_LowBandRange;
			band.m_HighBandRange = m_HighBandRange;
		}

		/// <summary>
		/// Also takes the band type and limits when source is a band.
		/// </summary>
		public override void CopyDomainProperties(ParameterProperties source)
		{
			base.CopyDomainProperties(source);
			BandProperties band = source as BandProperties;
			if (band != null)
			{
				BandType = band.m_BandType;
				LowBandRange = band.m_LowBandRange;
				HighBandRange = band.m_HighBandRange;
			}
		}
	}
}
