// Stand-in for the portable device interfaces type library (PDObjects_DeviceInterfacesLib), whose
// interop assembly is not here: only the members the callers use.
namespace PDObjects_DeviceInterfacesLib
{
	/// <summary>
	/// A route as a device reports it.
	/// </summary>
	public interface AstdDict_PortableDeviceRoute : IAstdDict_PortableDeviceRoute
	{
	}
}
