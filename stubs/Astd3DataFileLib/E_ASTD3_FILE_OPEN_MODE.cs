// Stand-in for the maker's native ASTD-3 data file type library (Astd3DataFileLib), whose interop
// assembly is not here: only the members the callers use.
namespace Astd3DataFileLib
{
	/// <summary>
	/// How a data file is opened. The names are the ones Astd3DataFilesBase.Open switches on.
	/// </summary>
	public enum E_ASTD3_FILE_OPEN_MODE
	{
		/// <summary>No file is open.</summary>
		E_ASTD3_FILE_OPEN_NOUSE = 0,
		/// <summary>An existing file, read only; nothing is written back.</summary>
		E_ASTD3_FILE_OPEN_READ = 1,
		/// <summary>An existing file, read and written back on close.</summary>
		E_ASTD3_FILE_OPEN_READ_WRITE = 2,
		/// <summary>A new file, stamped with the default header when opened.</summary>
		E_ASTD3_FILE_OPEN_CREATE = 3,
		/// <summary>A new file whose header the caller sets.</summary>
		E_ASTD3_FILE_OPEN_CREATE_ALWAYS = 4,
		E_ASTD3_FOM_READ_ONLY = E_ASTD3_FILE_OPEN_READ
	}
}
