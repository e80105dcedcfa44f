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
		E_ASTD3_FOM_READ_ONLY = E_ASTD3_FILE_OPEN_READ,
		AOM_Write = E_ASTD3_FILE_OPEN_CREATE,
		APF_FO_READONLY = E_ASTD3_FILE_OPEN_READ,
		ASTD3FILE_OPEN_WRITE = E_ASTD3_FILE_OPEN_CREATE,
		ASTD3_FILE_CREATE = E_ASTD3_FILE_OPEN_CREATE,
		ASTD3_FILE_CREATE_NEW = E_ASTD3_FILE_OPEN_CREATE,
		ASTD3_FILE_OPEN_MODE_CREATE = E_ASTD3_FILE_OPEN_CREATE,
		ASTD3_FILE_OPEN_MODE_READ = E_ASTD3_FILE_OPEN_READ,
		ASTD3_FILE_OPEN_READ_ONLY = E_ASTD3_FILE_OPEN_READ,
		ASTD3_FOM_READ = E_ASTD3_FILE_OPEN_READ,
		ASTD3_FOPEN_READ = E_ASTD3_FILE_OPEN_READ,
		ASTD_CREATE = E_ASTD3_FILE_OPEN_CREATE,
		ASTD_FILE_CREATE_MODE = E_ASTD3_FILE_OPEN_CREATE,
		ASTD_FILE_NEW_MODE = E_ASTD3_FILE_OPEN_CREATE,
		ASTD_READ_ONLY = E_ASTD3_FILE_OPEN_READ,
		EFO_APPEND = E_ASTD3_FILE_OPEN_READ_WRITE,
		EFO_CREATE = E_ASTD3_FILE_OPEN_CREATE,
		EFO_READ = E_ASTD3_FILE_OPEN_READ,
		E_ASTD3_FILE_OPEN_MODE_CREATE = E_ASTD3_FILE_OPEN_CREATE,
		E_ASTD3_FILE_OPEN_MODE_RDONLY = E_ASTD3_FILE_OPEN_READ,
		FOM_READ = E_ASTD3_FILE_OPEN_READ,
		OM_VDEAPF_DONT_ALLOW_ERRS_MODE = E_ASTD3_FILE_OPEN_READ_WRITE,
		OM_VDEBB_DONT_ALLOW_ERRS_MODE = E_ASTD3_FILE_OPEN_READ_WRITE,
		OPEN_READ = E_ASTD3_FILE_OPEN_READ,
		aom_Read = E_ASTD3_FILE_OPEN_READ
	}
}
