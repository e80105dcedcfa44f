using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// A model of an online (stationary) monitoring device: its type, software version and
	/// manufacturer.
	/// </summary>
	[Serializable]
	public class OnlineDeviceProperties : Description
	{
		private DataSourceTypes m_DeviceType;
		private string m_Version = string.Empty;
		private string m_Manufacturer = string.Empty;

		public OnlineDeviceProperties()
		{
		}

		public DataSourceTypes DeviceType
		{
			get { return m_DeviceType; }
			set { SetValue(ref m_DeviceType, value); }
		}

		public string Version
		{
			get { return m_Version; }
			set { SetValue(ref m_Version, value); }
		}

		public string Manufacturer
		{
			get { return m_Manufacturer; }
			set { SetValue(ref m_Manufacturer, value); }
		}
	}
}
