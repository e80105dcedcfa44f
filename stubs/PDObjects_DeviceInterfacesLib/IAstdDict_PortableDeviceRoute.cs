// Stand-in for the portable device interfaces type library (PDObjects_DeviceInterfacesLib), whose
// interop assembly is not here: only the members the callers use.
using System;

namespace PDObjects_DeviceInterfacesLib
{
	/// <summary>
	/// A route of a portable device, known by its id.
	/// </summary>
	public interface IAstdDict_PortableDeviceRoute
	{
		Guid GetID();
	}
}
