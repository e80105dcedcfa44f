using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// A band relative to a rotation frequency: the multiplier of the rotation frequency, the
	/// number of the rotation (tacho channel) and the order number of its phase parameter.
	/// </summary>
	[Serializable]
	public class RelBandProperties : BandProperties
	{
		private float m_Multiplier;
		private int m_RotationNumber;
		private int m_PhaseId;

		public RelBandProperties()
		{
		}

		public float Multiplier
		{
			get { return m_Multiplier; }
			set { SetValue(ref m_Multiplier, value); }
		}

		public int RotationNumber
		{
			get { return m_RotationNumber; }
			set { SetValue(ref m_RotationNumber, value); }
		}

		public int PhaseId
		{
			get { return m_PhaseId; }
			set { SetValue(ref m_PhaseId, value); }
		}

		protected override void CopyTo(ParameterProperties target)
		{
			base.CopyTo(target);
			RelBandProperties relBand = (RelBandProperties)target;
			relBand.m_Multiplier = m_Multiplier;
			relBand.m_RotationNumber = m_RotationNumber;
			relBand.m_PhaseId = m_PhaseId;
		}

		/// <summary>
		/// Also takes the multiplier, rotation number and phase when source is a relative band.
		/// </summary>
		public override void CopyDomainProperties(ParameterProperties source)
		{
			base.CopyDomainProperties(source);
			RelBandProperties relBand = source as RelBandProperties;
			if (relBand != null)
			{
				Multiplier = relBand.m_Multiplier;
				RotationNumber = relBand.m_RotationNumber;
				PhaseId = relBand.m_PhaseId;
			}
		}
	}
}
