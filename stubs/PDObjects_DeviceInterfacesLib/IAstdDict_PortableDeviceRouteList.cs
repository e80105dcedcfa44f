// Stand-in for the portable device interfaces type library (PDObjects_DeviceInterfacesLib), whose
// interop assembly is not here: only the members the callers use.
namespace PDObjects_DeviceInterfacesLib
{
	/// <summary>
	/// The routes (an object array) of one device; the device is told by its kind and serial
	/// number.
	/// </summary>
	public interface IAstdDict_PortableDeviceRouteList : IAstdCommon_ObjectRefArray, IAstdDict_PortableDeviceInfo
	{
		void SetType(EN_DATA_SOURCES_tag nType);
		void SetDeviceNumber(uint nNumber);
	}
}
