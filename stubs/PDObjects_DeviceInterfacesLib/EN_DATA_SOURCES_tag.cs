// Stand-in for the portable device interfaces type library (PDObjects_DeviceInterfacesLib), whose
// interop assembly is not here: only the members the callers use.
namespace PDObjects_DeviceInterfacesLib
{
	/// <summary>
	/// Kinds of data source (device or data file). The native values are not known here; each kind
	/// takes the value of the same kind in Zenledor.DomainObjects.DataSourceTypes, since the callers
	/// cast one to the other. STD-3400 and STD-3500 have no kind there and take values outside it.
	/// </summary>
	public enum EN_DATA_SOURCES_tag
	{
		DATA_SOURCE_UNDEFINED = -1,
		ASTD30_APFC_FILE = 47,
		ASTD30_APFK_FILE = 49,
		ASTD30_APFM_FILE = 50,
		ASTD30_APFB_FILE = 46,
		ASTD30_APFD_FILE = 48,
		DS_DALLAS_1000 = 51,
		DS_STD_3300 = 19,
		DS_STD_3400 = 1001,
		DS_STD_3500 = 1002,
		DS_STD_4200 = 87,
	}
}
