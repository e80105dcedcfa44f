// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
using System.Runtime.InteropServices;

namespace ASTD_TrendsView
{
	/// <summary>
	/// Header of a trend family: where it belongs (company, plant, shop, machine, model), its own
	/// id and name, and its data header.
	/// </summary>
	public struct tFamilyHeader
	{
		public uint fCompanyID;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
		public ushort[] fCompanyName;
		public uint fPLantID;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
		public ushort[] fPlantName;
		public uint fShopID;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
		public ushort[] fShopName;
		public uint fMachineID;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
		public ushort[] fMachineName;
		public uint fModelID;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
		public ushort[] fModelName;
		public uint fFamilyID;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
		public ushort[] fFamilyName;
		public tFamilyDataHeader fDataHeader;
	}
}
