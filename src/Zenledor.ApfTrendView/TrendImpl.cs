/*
 * Holds one series: a parameter descriptor, an array of times and an array of samples, all null
 * until set. Setters store the caller's references, so later edits to a passed array show through
 * the trend.
 */
using System;

namespace Zenledor.ApfTrendView
{
	[Serializable]
	[System.Runtime.InteropServices.Guid("4468C303-227C-49f3-AB12-11BC6351C3BA")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public sealed class TrendImpl : IApftvTrend, System.ICloneable
	{
		private IApftvParameterDescriptor m_ParameterDescriptor = null;
		private DateTime[] m_TimeArray = null;
		private ApftvTrendData[] m_DataArray = null;

		#region IApftvTrend-Members
		IApftvParameterDescriptor IApftvTrend.ParameterDescriptor
		{
			get {	return (m_ParameterDescriptor); }
			set { 	m_ParameterDescriptor = value; }
		}
		DateTime[] IApftvTrend.TimeArray
		{
			get { return (m_TimeArray); }
			set { 	m_TimeArray = value; }
		}
		ApftvTrendData[] IApftvTrend.DataArray
		{
			get { return (m_DataArray); }
			set { m_DataArray = value; }
		}
		#endregion

		#region ICloneable-Members
		/// <summary>
		/// Null members stay null in the copy. Array.Clone is shallow, but DateTime and
		/// ApftvTrendData are value types, so the copied arrays share no elements with the
		/// originals.
		/// </summary>
		object ICloneable.Clone()
		{
			TrendImpl neu = new TrendImpl();

			if ( m_ParameterDescriptor != null )
			{
				neu.m_ParameterDescriptor = (m_ParameterDescriptor as ICloneable).Clone()
					as IApftvParameterDescriptor;
			}
			if ( m_TimeArray != null )
			{
				neu.m_TimeArray = (DateTime[])m_TimeArray.Clone();
			}
			if ( m_DataArray != null )
			{
				neu.m_DataArray = (ApftvTrendData[])m_DataArray.Clone();
			}

			return (neu);
		}
		#endregion
	}
}
