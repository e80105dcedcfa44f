// Stand-in for the maker's native ASTD-3 data file type library (Astd3DataFileLib), whose interop
// assembly is not here: only the members the callers use.
namespace Astd3DataFileLib
{
	/// <summary>
	/// The format version of the file: the one a new file is written with, and the one an opened
	/// file holds.
	/// </summary>
	public interface IAstd3FileInnerInfo
	{
		void SetCurrentVersion(uint version);
		void GetCurrentVersion(ref uint version);
	}
}
