/*
 * Holds a float minimum and maximum, both 0 at first, and an ApftvUnitDataRangeLimits flag set
 * that starts with no flags; setters store values without checking that the minimum is at most the
 * maximum.
 */
using System;

namespace Zenledor.ApfTrendView
{
	[Serializable]
	[System.Runtime.InteropServices.Guid("3BCA6F68-282D-46e0-A335-0A65BDED0FD7")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public sealed class UnitDataRangeLimitsImpl : IApftvUnitDataRangeLimits, System.ICloneable
	{
		private float m_DataRangeMin = 0.0F;
		private float m_DataRangeMax = 0.0F;
		/// <summary>
		/// Flags combine with |, e.g. FixedMin | FixedMax is 0x1 | 0x2 = 0x3, both set.
		/// </summary>
		private ApftvUnitDataRangeLimits m_ActiveDataRangeLimits;

		#region IApftvUnitDataRangeLimits-Members

		float IApftvUnitDataRangeLimits.DataRangeMin
		{
			get { return (m_DataRangeMin); }
			set { m_DataRangeMin = value; }
		}

		float IApftvUnitDataRangeLimits.DataRangeMax
		{
			get { return (m_DataRangeMax); }
			set { m_DataRangeMax = value; }
		}

		ApftvUnitDataRangeLimits IApftvUnitDataRangeLimits.ActiveDataRangeLimits
		{
			get { return (m_ActiveDataRangeLimits); }
			set { m_ActiveDataRangeLimits = value; }
		}
		#endregion

		#region ICloneable-Members
		/// <summary>
		/// Every field is a value type, so the copy is independent of this instance.
		/// </summary>
		object ICloneable.Clone()
		{
			UnitDataRangeLimitsImpl neu = new UnitDataRangeLimitsImpl();

			neu.m_DataRangeMin = m_DataRangeMin;
			neu.m_DataRangeMax = m_DataRangeMax;
			neu.m_ActiveDataRangeLimits = m_ActiveDataRangeLimits;

			return (neu);
		}
		#endregion
	}
}
