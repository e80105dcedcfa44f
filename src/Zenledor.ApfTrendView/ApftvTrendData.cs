/*
 * Value-type sample pairing a float with a bool, ordered by the float alone so an array of samples
 * sorts by value.
 */
using System;

namespace Zenledor.ApfTrendView
{
	[System.Runtime.InteropServices.ComVisible(true)]
	public struct ApftvTrendData : IComparable<ApftvTrendData>
	{
		public float m_Data;
		public bool m_OK;

		public int CompareTo(ApftvTrendData other)
		{
			// m_OK is ignored, so samples with equal m_Data compare equal; float.CompareTo places
			// NaN before every number.
			return this.m_Data.CompareTo(other.m_Data);
		}
	}
}
