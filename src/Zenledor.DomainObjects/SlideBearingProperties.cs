using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// A slide bearing watched by proximity transducers: its clearance and the two transducer
	/// reference values.
	/// </summary>
	[Serializable]
	public class SlideBearingProperties : Description
	{
		private float m_Clearance;
		private float m_TrnsRefValue1;
		private float m_TrnsRefValue2;
		private bool m_TheNearerShaftTheGreaterTrnsValue;

		public SlideBearingProperties()
		{
		}

		public float Clearance
		{
			get { return m_Clearance; }
			set { SetValue(ref m_Clearance, value); }
		}

		public float TrnsRefValue1
		{
			get { return m_TrnsRefValue1; }
			set { SetValue(ref m_TrnsRefValue1, value); }
		}

		public float TrnsRefValue2
		{
			get { return m_TrnsRefValue2; }
			set { SetValue(ref m_TrnsRefValue2, value); }
		}

		/// <summary>
		/// True when the transducer value grows as the shaft comes nearer.
		/// </summary>
		public bool TheNearerShaftTheGreaterTrnsValue
		{
			get { return m_TheNearerShaftTheGreaterTrnsValue; }
			set { SetValue(ref m_TheNearerShaftTheGreaterTrnsValue, value); }
		}
	}
}
