// Stand-in for the portable device interfaces type library (PDObjects_DeviceInterfacesLib), whose
// interop assembly is not here: only the members the callers use.
using System;

namespace PDObjects_DeviceInterfacesLib
{
	/// <summary>
	/// A route sent to a device: its id, name and options, and its points (an object array).
	/// Options are bytes, 1 for yes and 0 for no.
	/// </summary>
	public interface IAstdDict_PortableDeviceRouteData : IAstdCommon_ObjectRefArray, IAstdDict_PortableDeviceRoute
	{
		void SetID(Guid id);
		void SetRouteName(string bstrName);
		void SetCustomRegimeParameters(byte bCustom);
		void SetCustomRotationFrequency(byte bCustom);
		void SetAutoSendRouteFile(byte bAutoSend);
		void SetSoftwareVersion(uint nVersion);
	}
}
