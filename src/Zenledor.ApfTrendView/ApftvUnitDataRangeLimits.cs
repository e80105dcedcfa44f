/*
 * Two-bit flag set, FixedMin and FixedMax, which combine freely; zero means neither flag is set.
 */
using System;

namespace Zenledor.ApfTrendView
{
	[System.Flags]
	[System.Runtime.InteropServices.Guid("2B41B59A-3433-48e9-8DE6-23C4388469E0")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public enum ApftvUnitDataRangeLimits
	{
		FixedMin = 0x00000001,
		FixedMax = 0x00000002
	}
}
