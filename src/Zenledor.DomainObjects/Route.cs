/*
 * Stores the settings of a portable-device route: the device type it is for, and whether rotations
 * and the regime are entered and the route file is sent automatically; each setter goes through
 * the base SetValue.
 */
using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// A route of a portable device.
	/// </summary>
	[Serializable]
	public class Route : Description
	{
		/// <summary>
		/// Holds the DataSourceTypes value 0 until a device type is set.
		/// </summary>
		private DataSourceTypes m_DeviceTypeID;
		private bool m_IsRotationsInput;
		private bool m_IsRegimeInput;
		private bool m_IsAutoSendRouteFile;

		public DataSourceTypes DeviceTypeID
		{
			get { return m_DeviceTypeID; }
			set { SetValue(ref m_DeviceTypeID, value); }
		}

		public bool IsRotationsInput
		{
			get { return m_IsRotationsInput; }
			set { SetValue(ref m_IsRotationsInput, value); }
		}

		public bool IsRegimeInput
		{
			get { return m_IsRegimeInput; }
			set { SetValue(ref m_IsRegimeInput, value); }
		}

		public bool IsAutoSendRouteFile
		{
			get { return m_IsAutoSendRouteFile; }
			set { SetValue(ref m_IsAutoSendRouteFile, value); }
		}
	}
}
