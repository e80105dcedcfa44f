// Stand-in for the portable device interfaces type library (PDObjects_DeviceInterfacesLib), whose
// interop assembly is not here: only the members the callers use.
using System.Runtime.InteropServices;

namespace PDObjects_DeviceInterfacesLib
{
	/// <summary>
	/// The coclass interface: "new AstdDict_PortableDeviceRouteData()" makes a AstdDict_PortableDeviceRouteDataClass.
	/// The interface id is the stand-in's own.
	/// </summary>
	[ComImport, Guid("ef6b77c5-097b-48e3-9db8-0539627af486"), CoClass(typeof(AstdDict_PortableDeviceRouteDataClass))]
	public interface AstdDict_PortableDeviceRouteData : IAstdDict_PortableDeviceRouteData
	{
	}
}
