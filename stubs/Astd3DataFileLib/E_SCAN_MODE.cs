// Stand-in for the maker's native ASTD-3 data file type library (Astd3DataFileLib), whose interop
// assembly is not here: only the members the callers use.
namespace Astd3DataFileLib
{
	/// <summary>
	/// How the component scans the records of a file it opens.
	/// </summary>
	public enum E_SCAN_MODE
	{
		E_SCAN_NO_SORTED = 0,
		E_SCAN_SORTED = 1
	}
}
