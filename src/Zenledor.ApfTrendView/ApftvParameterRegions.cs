/*
 * Flag set naming four warning and alarm levels, one bit each, so any combination fits in one
 * value; zero means none is set.
 */
using System;

namespace Zenledor.ApfTrendView
{
	[System.Flags]
	[System.Runtime.InteropServices.Guid("CF1F08DC-1BC3-4a69-A269-0C7A194CDB13")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public enum ApftvParameterRegions
	{
		HighWarningLevel = 0x00000001,
		HighAlarmLevel = 0x00000002,
		LowWarningLevel =  0x00000004,
		LowAlarmLevel = 0x00000008,
	}
}
