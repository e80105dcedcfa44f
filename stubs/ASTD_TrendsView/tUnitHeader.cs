// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
using System.Runtime.InteropServices;

namespace ASTD_TrendsView
{
	/// <summary>
	/// Header of a unit (axis group). Bits of fields tell which limits are set: 0x01 fUnitMin,
	/// 0x02 fUnitMax.
	/// </summary>
	public struct tUnitHeader
	{
		public uint fUnitID;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public ushort[] fUnitName;
		public ushort fields;
		public float fUnitMin;
		public float fUnitMax;
	}
}
