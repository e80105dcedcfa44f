// Stand-in for the portable device interfaces type library (PDObjects_DeviceInterfacesLib), whose
// interop assembly is not here: only the members the callers use.
using System;

namespace PDObjects_DeviceInterfacesLib
{
	/// <summary>
	/// Keeps the route's points and the values set on it.
	/// </summary>
	public class AstdDict_PortableDeviceRouteDataClass : AstdCommon_ObjectRefArrayClass, AstdDict_PortableDeviceRouteData
	{
		private Guid m_ID;

		public string RouteName { get; private set; }
		public byte CustomRegimeParameters { get; private set; }
		public byte CustomRotationFrequency { get; private set; }
		public byte AutoSendRouteFile { get; private set; }
		public uint SoftwareVersion { get; private set; }

		public void SetID(Guid id)
		{
			m_ID = id;
		}

		public Guid GetID()
		{
			return m_ID;
		}

		public void SetRouteName(string bstrName)
		{
			RouteName = bstrName;
		}

		public void SetCustomRegimeParameters(byte bCustom)
		{
			CustomRegimeParameters = bCustom;
		}

		public void SetCustomRotationFrequency(byte bCustom)
		{
			CustomRotationFrequency = bCustom;
		}

		public void SetAutoSendRouteFile(byte bAutoSend)
		{
			AutoSendRouteFile = bAutoSend;
		}

		public void SetSoftwareVersion(uint nVersion)
		{
			SoftwareVersion = nVersion;
		}
	}
}
