/*
 * Contract for a float minimum and maximum plus an ApftvUnitDataRangeLimits flag set over the two
 * of them.
 */
using System;

namespace Zenledor.ApfTrendView
{
	[System.Runtime.InteropServices.Guid("A2417215-F0E0-470c-9F0B-400064C373E9")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public interface IApftvUnitDataRangeLimits
	{
		float DataRangeMin { get; set; }
		float DataRangeMax	{ get; set; }
		ApftvUnitDataRangeLimits ActiveDataRangeLimits { get; set; }
	}
}
