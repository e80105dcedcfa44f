/*
 * Contract for one series: a parameter descriptor, an array of DateTime values and an array of
 * ApftvTrendData samples.
 */
using System;

namespace Zenledor.ApfTrendView
{
	[System.Runtime.InteropServices.Guid("FC5F1AA9-D673-4495-A718-3E7F9E6811DE")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public interface IApftvTrend
	{
		IApftvParameterDescriptor ParameterDescriptor{get; set;}
		DateTime[] TimeArray{get; set;}
		ApftvTrendData[] DataArray{get; set;}

	}
}
