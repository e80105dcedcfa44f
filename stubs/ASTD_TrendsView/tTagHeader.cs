// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
using System.Runtime.InteropServices;

namespace ASTD_TrendsView
{
	/// <summary>
	/// Header of a trend (tag): its id and name, its unit, and its levels. Bits of fields tell
	/// which levels are set: 0x01 warning high, 0x02 alarm high, 0x04 warning low, 0x08 alarm low.
	/// </summary>
	public struct tTagHeader
	{
		public uint fTagID;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
		public ushort[] fTagName;
		public uint fUnitID;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public ushort[] fUnitName;
		public ushort fields;
		public float fWarningLevelHigh;
		public float fAlarmLevelHigh;
		public float fWarningLevelLow;
		public float fAlarmLevelLow;
		public int fIntMin;
		public int fIntMax;
		public float fFloatMin;
		public float fFloatMax;
	}
}
