// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
using System;

namespace ASTD_TrendsView
{
	/// <summary>
	/// Parameter level regions, as the bits callers test in a parameter's active regions (the same
	/// bits as in tTagHeader.fields).
	/// </summary>
	[Flags]
	public enum EN_PARAM_REGION_tag
	{
		WARN_HIGH = 0x01,
		ALARM_HIGH = 0x02,
		WARN_LOW = 0x04,
		ALARM_LOW = 0x08,
	}
}
