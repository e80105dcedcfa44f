// Stand-in for the portable device interfaces type library (PDObjects_DeviceInterfacesLib), whose
// interop assembly is not here: only the members the callers use.
namespace PDObjects_DeviceInterfacesLib
{
	/// <summary>
	/// Kinds of data source (device or data file). The native values are not known here; these are
	/// distinct.
	/// </summary>
	public enum EN_DATA_SOURCES_tag
	{
		DATA_SOURCE_UNDEFINED = 0,
		ASTD30_APFC_FILE = 1,
		ASTD30_APFK_FILE = 2,
		ASTD30_APFM_FILE = 3,
		ASTD30_APFB_FILE = 4,
		ASTD30_APFD_FILE = 5,
		DS_DALLAS_1000 = 6,
		DS_STD_3300 = 7,
		DS_STD_3400 = 8,
		DS_STD_3500 = 9,
		DS_STD_4200 = 10,
	}
}
