// Stand-in for the portable device interfaces type library (PDObjects_DeviceInterfacesLib), whose
// interop assembly is not here: only the members the callers use.
using System.Runtime.InteropServices;

namespace PDObjects_DeviceInterfacesLib
{
	/// <summary>
	/// The coclass interface: "new AstdDict_PortableDeviceRouteList()" makes a AstdDict_PortableDeviceRouteListClass.
	/// The interface id is the stand-in's own.
	/// </summary>
	[ComImport, Guid("2508361c-bc0d-4e29-8246-8e4dbac3bd44"), CoClass(typeof(AstdDict_PortableDeviceRouteListClass))]
	public interface AstdDict_PortableDeviceRouteList : IAstdDict_PortableDeviceRouteList
	{
	}
}
