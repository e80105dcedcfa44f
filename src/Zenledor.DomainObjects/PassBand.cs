using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// A pass band of the envelope filter, from LowFrequency to HighFrequency. A value type: a copy
	/// put in a list or an envelope does not change with the original.
	/// </summary>
	[Serializable]
	public struct PassBand
	{
		private float m_LowFrequency;
		private float m_HighFrequency;

		public float LowFrequency
		{
			get { return m_LowFrequency; }
			set { m_LowFrequency = value; }
		}

		public float HighFrequency
		{
			get { return m_HighFrequency; }
			set { m_HighFrequency = value; }
		}
	}
}
