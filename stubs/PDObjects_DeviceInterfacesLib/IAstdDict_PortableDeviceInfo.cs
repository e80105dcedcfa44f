// Stand-in for the portable device interfaces type library (PDObjects_DeviceInterfacesLib), whose
// interop assembly is not here: only the members the callers use.
namespace PDObjects_DeviceInterfacesLib
{
	/// <summary>
	/// Which portable device: its kind, serial number and program version.
	/// </summary>
	public interface IAstdDict_PortableDeviceInfo
	{
		EN_DATA_SOURCES_tag GetType();
		uint GetDeviceNumber();
		uint GetProgramVersion();
	}
}
