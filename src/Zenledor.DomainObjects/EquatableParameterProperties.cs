using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Compares the parameter properties it wraps with those of another wrapper, by what defines
	/// the parameter rather than by its identity. Floating point settings are equal when they
	/// differ by less than AccuracyComparison.
	/// </summary>
	[Serializable]
	public class EquatableParameterProperties
	{
		private static float s_AccuracyComparison = 0.01F;

		private readonly ParameterProperties m_Properties;

		public EquatableParameterProperties(ParameterProperties properties)
		{
			m_Properties = properties;
		}

		/// <summary>
		/// Tolerance for comparing limits, frequencies and multipliers.
		/// </summary>
		public static float AccuracyComparison
		{
			get { return s_AccuracyComparison; }
			set { s_AccuracyComparison = value; }
		}

		public ParameterProperties Properties
		{
			get { return m_Properties; }
		}

		/// <summary>
		/// Less than AccuracyComparison apart; NaN equals nothing.
		/// </summary>
		public static bool AccuracyEquals(float value1, float value2)
		{
			if (float.IsNaN(value1) || float.IsNaN(value2))
			{
				return false;
			}
			return Math.Abs(value1 - value2) < s_AccuracyComparison;
		}

		/// <summary>
		/// What identifies a parameter among the parameters of one channel: value type and unit;
		/// for bands the band type and both limits by magnitude; for relative bands the multiplier.
		/// Identifiers, names and order numbers are not compared.
		/// </summary>
		public bool EqualsBySmartPropSet(EquatableParameterProperties other)
		{
			if (other == null || m_Properties == null || other.m_Properties == null)
			{
				return false;
			}
			ParameterProperties a = m_Properties;
			ParameterProperties b = other.m_Properties;
			if (a.ParameterValueType != b.ParameterValueType
				|| a.UnitType != b.UnitType)
			{
				return false;
			}
			BandProperties bandA = a as BandProperties;
			BandProperties bandB = b as BandProperties;
			if ((bandA == null) != (bandB == null))
			{
				return false;
			}
			if (bandA == null)
			{
				return true;
			}
			if (bandA.BandType != bandB.BandType
				|| !AccuracyEquals(Math.Abs(bandA.LowBandRange), Math.Abs(bandB.LowBandRange))
				|| !AccuracyEquals(Math.Abs(bandA.HighBandRange), Math.Abs(bandB.HighBandRange)))
			{
				return false;
			}
			RelBandProperties relA = bandA as RelBandProperties;
			RelBandProperties relB = bandB as RelBandProperties;
			if ((relA == null) != (relB == null))
			{
				return false;
			}
			if (relA != null && !AccuracyEquals(relA.Multiplier, relB.Multiplier))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// EqualsBySmartPropSet plus the class of the properties, the calculated flag, data type and
		/// size, for relative bands the rotation number, and for remainder bands the excluded
		/// bands, pairwise in order.
		/// </summary>
		public bool EqualsByFullPropSet(EquatableParameterProperties other)
		{
			if (!EqualsBySmartPropSet(other))
			{
				return false;
			}
			ParameterProperties a = m_Properties;
			ParameterProperties b = other.m_Properties;
			if (a.GetType() != b.GetType()
				|| a.IsCalculated != b.IsCalculated
				|| a.DataType != b.DataType
				|| a.DataSize != b.DataSize)
			{
				return false;
			}
			RelBandProperties relA = a as RelBandProperties;
			if (relA != null && relA.RotationNumber != ((RelBandProperties)b).RotationNumber)
			{
				return false;
			}
			RemBandProperties remA = a as RemBandProperties;
			if (remA != null)
			{
				RemBandProperties remB = (RemBandProperties)b;
				if (remA.RelBandCount != remB.RelBandCount)
				{
					return false;
				}
				for (int i = 0; i < remA.RelBandCount; i++)
				{
					if (!new EquatableParameterProperties(remA.GetRelBand(i)).EqualsByFullPropSet(new EquatableParameterProperties(remB.GetRelBand(i))))
					{
						return false;
					}
				}
			}
			return true;
		}
	}
}
