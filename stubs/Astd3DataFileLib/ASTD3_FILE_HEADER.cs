// Stand-in for the maker's native ASTD-3 data file type library (Astd3DataFileLib), whose interop
// assembly is not here: only the members the callers use.
namespace Astd3DataFileLib
{
	/// <summary>
	/// The header of a data file: the code page of its strings and the 8-byte tag of its data type.
	/// </summary>
	public struct ASTD3_FILE_HEADER
	{
		public uint CodePage;
		public byte[] DataType;
	}
}
