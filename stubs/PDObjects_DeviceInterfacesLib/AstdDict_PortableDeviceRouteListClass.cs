// Stand-in for the portable device interfaces type library (PDObjects_DeviceInterfacesLib), whose
// interop assembly is not here: only the members the callers use.
namespace PDObjects_DeviceInterfacesLib
{
	/// <summary>
	/// Keeps the routes added to it, the device kind and serial number set on it; its program
	/// version is 0, no device having reported one.
	/// </summary>
	public class AstdDict_PortableDeviceRouteListClass : AstdCommon_ObjectRefArrayClass, AstdDict_PortableDeviceRouteList
	{
		private EN_DATA_SOURCES_tag m_Type;
		private uint m_DeviceNumber;
		private uint m_ProgramVersion;

		public void SetType(EN_DATA_SOURCES_tag nType)
		{
			m_Type = nType;
		}

		public void SetDeviceNumber(uint nNumber)
		{
			m_DeviceNumber = nNumber;
		}

		EN_DATA_SOURCES_tag IAstdDict_PortableDeviceInfo.GetType()
		{
			return m_Type;
		}

		public uint GetDeviceNumber()
		{
			return m_DeviceNumber;
		}

		public uint GetProgramVersion()
		{
			return m_ProgramVersion;
		}
	}
}
