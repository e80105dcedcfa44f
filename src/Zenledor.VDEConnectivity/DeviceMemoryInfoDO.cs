/*
 * Serializable holder for three device memory sizes in megabytes: full, free and used. It does not
 * derive from BaseDO, and the values are stored as given, with nothing keeping free plus used
 * equal to full.
 */
using System;

using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDEConnectivity
{
	[Serializable]
	public class DeviceMemoryInfoDO
	{
		#region Construction

		public DeviceMemoryInfoDO()
		{
		}

		#endregion // Construction


		#region Public Properties

		public UInt32 DeviceMemoryFullInMb
		{
			set { m_DeviceMemoryFullInMb = value; }
			get { return m_DeviceMemoryFullInMb; }
		}

		public UInt32 DeviceMemoryFreeInMb
		{
			set { m_DeviceMemoryFreeInMb = value; }
			get { return m_DeviceMemoryFreeInMb; }
		}

		public UInt32 DeviceMemoryUsedInMb
		{
			set { m_DeviceMemoryUsedInMb = value; }
			get { return m_DeviceMemoryUsedInMb; }
		}

		#endregion // Public Properties
		
		private UInt32 m_DeviceMemoryFullInMb;
		private UInt32 m_DeviceMemoryFreeInMb;
		private UInt32 m_DeviceMemoryUsedInMb;
	}
}
