/*
 * One trend sample: a float value with an OK flag. Sorting orders samples by value alone.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.DeviceTrendView
{
    [ComVisible(true)]
    public struct DtvTrendData : IComparable<DtvTrendData>
    {
        public float m_Data;
        public bool m_OK;

		#region IComparable<DtvTrendData> Members

		/// <summary>
		/// Ignores m_OK. float.CompareTo ranks NaN below every other value and treats two NaNs as
		/// equal.
		/// </summary>
		public int CompareTo(DtvTrendData other)
		{
			return this.m_Data.CompareTo(other.m_Data);
		}

		#endregion
	}
}
