// Stand-in for the maker's native ASTD-3 data file type library (Astd3DataFileLib), whose interop
// assembly is not here: only the members the callers use.
namespace Astd3DataFileLib
{
	/// <summary>
	/// Where the data of a file belongs: system, organization, plant, division and workshop, each
	/// with its code and its name (zero-terminated 8-bit text).
	/// </summary>
	public struct ASTD3_SYSTEM_ID
	{
		public uint SystemCode;
		public sbyte[] SystemName;
		public uint OrganizationCode;
		public sbyte[] OrganizationName;
		public uint PlantCode;
		public sbyte[] PlantName;
		public uint DivisionCode;
		public sbyte[] DivisionName;
		public uint WorkShopCode;
		public sbyte[] WorkShopName;
	}
}
